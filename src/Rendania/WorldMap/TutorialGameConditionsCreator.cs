/*
 * Builds the meta-game conditions for the first or second tutorial settlement from the tutorials
 * config. Each public Create method installs a new conditions object, then fills in races,
 * difficulty, starting goods, field, biome, map, seed and currency rewards. It then gives the
 * tutorial field its fixed town name and sets reputation. The two methods differ only in which
 * tutorial's config entries they read.
 */
using Rendania.Model;
using Rendania.Model.Configs;
using Rendania.Services;
using System.Linq;
using UnityEngine;

namespace Rendania.WorldMap
{
	public class TutorialGameConditionsCreator : BaseConditionsCreator
	{
		
		private TutorialsConfig Config => Serviceable.Settings.tutorialsConfig;
		public void CreateFirstTutorialConditions()
		{
			// SetUpRaces appends to initialVillagers instead of replacing that list, so the
			// conditions it fills must start empty.
			Serviceable.MetaStateService.State.gameConditions = new Rendania.Model.State.MetaConditionsState();
			SetUpRaces();
			SetUpDifficulty(Config.tutorial1Biome);
			SetUpGoods(Config.Tutorial1Goods);
			SetUpField(Config.tutorial1Biome, Config.tutorial1Field, Config.tutorial1Seed);
			SetUpRewards(Config.Tutorial1CurrencyRewards);
			
			SetUpName(Config.tutorial1Field, Config.tutorial1TownName.key);
			// Reputation uses the same first difficulty entry that SetUpDifficulty wrote into the
			// conditions.
			SetUpReputation(Config.tutorial1Biome, GetDifficulty(Config.tutorial1Biome));
		}
		
		public void CreateSecondTutorialConditions()
		{
			Serviceable.MetaStateService.State.gameConditions = new Rendania.Model.State.MetaConditionsState();
			SetUpRaces();
			SetUpDifficulty(Config.tutorial2Biome);
			SetUpGoods(Config.Tutorial2Goods);
			SetUpField(Config.tutorial2Biome, Config.tutorial2Field, Config.tutorial2Seed);
			SetUpRewards(Config.Tutorial2CurrencyRewards);
			
			SetUpName(Config.tutorial2Field, Config.tutorial2TownName.key);
			SetUpReputation(Config.tutorial2Biome, GetDifficulty(Config.tutorial2Biome));
		}
		
		private void SetUpGoods(GoodRef[] goods)
			=> Conditions.embarkGoods = goods.Select(g => g.ToGood()).ToList();

		private void SetUpRaces()
		{
			// Uses the first gameplayRaces races in Settings order; with a value of 3, only the
			// first three races are used.
			Conditions.races = Serviceable.Settings.Races
				.Take(Serviceable.Settings.gameplayRaces)
				.Select(r => r.Name)
				.ToList();

			// Each race gets three starting villagers, grouped by race; three races give nine
			// entries.
			foreach (var race in Conditions.races)
				for (var i = 0; i < 3; i++)
					Conditions.initialVillagers.Add(race);
		}
		
		private void SetUpDifficulty(BiomeModel biome)
			=> Conditions.difficulty = GetDifficulty(biome).Name;

		/// <summary>
		/// Always takes the biome's first difficulty entry; First throws if difficultiesData is
		/// empty.
		/// </summary>
		private static DifficultyModel GetDifficulty(BiomeModel biome)
			=> biome.difficulty.difficultiesData.First().difficulty;

		private void SetUpField(BiomeModel biome, Vector3Int field, int seed)
		{
			Conditions.worldField = field;
			Conditions.biome = biome.Name;
			// The map is always the biome's first map, and the seed comes from config rather than
			// being rolled.
			Conditions.map = biome.maps.First().Name;
			Conditions.seed = seed;
		}
		
		private void SetUpRewards(MetaCurrencyRef[] rewards)
			=> Conditions.rewards = rewards.Select(r => r.ToCurrency()).ToList();
		
		/// <summary>
		/// Stores the config's name key on the world field and marks the name static.
		/// </summary>
		public void SetUpName(Vector3Int field, string nameKey)
		{
			GetFieldState(field).hasStaticName = true;
			GetFieldState(field).name = nameKey;
		}
		
		private WorldFieldState GetFieldState(Vector3Int field)
			=> Serviceable.WorldStateService.Fields[field];
	}
}
