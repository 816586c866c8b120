/*
 * Builds a list of embark caravans, each with a revealed-race count, a set of races, villagers
 * drawn from those races, starting goods and embark effects. Generate creates the caravans one at
 * a time and passes the ones already built to GenerateCaravan, so each new race set and revealed
 * count can be checked against earlier caravans. One seeded Random serves every draw, so the same
 * seed and amount give the same caravans as long as the order of draws stays the same.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rendania.Buildings;
using Rendania.Model;
using Rendania.Model.Configs;
using Rendania.Model.Meta;
using Rendania.Model.State;

namespace Rendania.Services.Meta {
public class CaravanGenerator : Serviceable {
	/// <summary>
	/// Number of attempts to find a value that differs from earlier caravans before settling for an
	/// unchecked draw.
	/// </summary>
	private const int MaxRandomTries = 10;
	
	private readonly int amount;
	private readonly Random rng;

	private EmbarkConfig Config => Serviceable.Settings.embarkConfig;

	public CaravanGenerator(int seed, int amount) {
		this.amount = amount;
		rng = new Random(seed);
	}

	public List<EmbarkCaravanState> Generate() {
		var caravans = new List<EmbarkCaravanState>();

		for (int i = 0; i < amount; i++)
			caravans.Add(GenerateCaravan(caravans));

		return caravans;
	}

	/// <summary>
	/// All steps share rng, so reordering them changes what a given seed produces; races must exist
	/// before villagers are drawn from them.
	/// </summary>
	private EmbarkCaravanState GenerateCaravan(List<EmbarkCaravanState> current) {
		var state = new EmbarkCaravanState();
		state.revealedRaces = GetUniqueRevealedRaces(current);
		state.races = GenerateUniqueRaces(current);
		state.villagers = GenerateVillagerFrom(state.races, state.revealedRaces);
		state.embarkGoods = GenerateGoods();
		state.embarkEffects = GenerateEffects();

		return state;
	}

	private int GetUniqueRevealedRaces(List<EmbarkCaravanState> current) {
		for (int i = 0; i < MaxRandomTries; i++) {
			// Next(1, 3) yields only 1 or 2, so from the third caravan on no unique value remains
			// and the loop falls through to the final draw.
			var generated = rng.Next(1, 3);
			
			if (IsUnique(generated, current))
				return generated;
		}

		return rng.Next(1, 3);
	}

	private bool IsUnique(int revealedRaces, List<EmbarkCaravanState> current) {
		foreach (var entry in current)
			if (revealedRaces == entry.revealedRaces)
				return false;

		return true;
	}

	private List<string> GenerateVillagerFrom(List<string> races, int revealedRaces) {
		// Keeps the first revealedRaces entries of a shuffled copy and picks each villager from
		// those, so repeats occur: races [A,B,C] with 2 revealed might keep [C,A] and give
		// villagers C, C, A.
		var possibleRaces = races.ShuffleToNew(rng).Take(revealedRaces);
		var racesAmount = Config.embarkVillagersAmount.Random(rng);
		var villagers = new List<string>();
		
		for (int i = 0; i < racesAmount; i++)
			villagers.Add(possibleRaces.RandomElement(rng));
		
		return villagers;
	}

	private List<string> GenerateUniqueRaces(List<EmbarkCaravanState> current) {
		for (int i = 0; i < MaxRandomTries; i++) {
			var generated = GetRandomRaces();

			if (AreUnique(generated, current))
				return generated;
		}

		return GetRandomRaces();
	}

	private bool AreUnique(List<string> races, List<EmbarkCaravanState> current) {
		foreach (var entry in current)
			if (AreRacesSame(races, entry.races))
				return false;

		return true;
	}

	/// <summary>
	/// Compares position by position over toPick's length; this works because GetRandomRaces sorts
	/// each pick by race order, so equal sets line up.
	/// </summary>
	private bool AreRacesSame(List<string> toPick, List<string> picked) {
		for (int i = 0; i < toPick.Count; i++) {
			if (toPick[i] != picked[i])
				return false;
		}
		
		return true;
	}

	private List<string> GetRandomRaces() =>
		Serviceable.Settings.Races
				   .ShuffleToNew(rng)
				   .Where(Serviceable.MetaConditionsService.IsUnlocked)
				   .Take(Serviceable.Settings.gameplayRaces)
				   .OrderBy(r => r.order)
				   .Select(r => r.Name)
				   .ToList();

	public List<Good> GenerateGoods() =>
		Config.caravanGoodsAlwaysIncluded.Select(g => g.ToGood())
			  .Concat(GetMetaEmbarkGoods())
			  .Concat(
				  Config.caravanGoodsRandomized
						.SelectMany(table => table.GetRandom(rng))
			  )
			  .Unify()
			  .Select(MultiplyByEmbarkFactor)
			  .OrderBy(g => Serviceable.Settings
									   .GetGood(g.name)
									   .category.order)
			  .ToList();

	public List<string> GenerateEffects() =>
		Config.caravanEffectsRandomized
			  .SelectMany(table => table.GetRandom(rng))
			  .Select(e => e.Name)
			  .ToList();

	private Good MultiplyByEmbarkFactor(Good raw) =>
		new Good(
			raw.name,
			Serviceable.MetaPerksService.GetEmbarkGoodsAmount(raw.amount)
		);

	private IEnumerable<Good> GetMetaEmbarkGoods() =>
		Serviceable.MetaStateService.Content
				   .caravanGoods
				   .Select(pair => new Good(pair.Key, pair.Value));
}
}
