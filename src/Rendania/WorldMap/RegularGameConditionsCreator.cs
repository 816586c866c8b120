/*
 * Fills a fresh conditions state from the player's embark choices: the biome, caravan, difficulty,
 * world field and embark points spent. Modifiers come from the world modifiers that influence the
 * field, and rewards come from the economy service. Embark bonuses merge the meta picks with the
 * caravan's items. In debug mode, build settings can override the biome, map and seed. The state
 * is replaced first, and the field is set before trade towns because those are measured from it.
 */
using Rendania.Model;
using Rendania.Services.Meta;
using System.Linq;
using UnityEngine;

namespace Rendania.WorldMap
{
    public class RegularGameConditionsCreator : BaseConditionsCreator
    {
        public void CreateConditions(BiomeModel biome, Rendania.Model.State.EmbarkCaravanState caravan,
            DifficultyModel difficulty, Vector3Int field, int embarkPointsUsed)
        {
            // Replaces any previous conditions so that no values carry over; every setter below
            // writes into this new object.
            MetaStateService.State.gameConditions = new Rendania.Model.State.MetaConditionsState();

            SetUpDifficulty(difficulty);
            SetUpField(biome, field);
            SetUpRaces(caravan);
            SetUpModifiers(field);
            SetUpRewards(field, difficulty);
            SetUpEmbarkBonuses(caravan);
            SetUpPointsUsed(embarkPointsUsed);
            SetUpReputation(biome, difficulty);
            SetUpBlight(difficulty);
            SetUpTradeTowns();
        }


        void SetUpDifficulty(DifficultyModel difficulty)
        {
            Conditions.difficulty = difficulty.Name;
        }

        void SetUpEmbarkBonuses(Rendania.Model.State.EmbarkCaravanState caravan)
        {
            // Buildings come only from meta picks; effects and goods list the meta picks first,
            // then the caravan's, and matching names are not merged.
            Conditions.embarkBuildings = MetaStateService.EmbarkBonuses.buildingsPicked.Select(e => e.name).ToList();
            Conditions.embarkEffects = MetaStateService.EmbarkBonuses.rewardsPicked.Select(e => e.name)
                .Concat(caravan.embarkEffects)
                .ToList();
            Conditions.embarkGoods = MetaStateService.EmbarkBonuses.goodsPicked.Select(g => new Good(g.name, g.amount))
                .Concat(caravan.embarkGoods)
                .ToList();
        }

        void SetUpPointsUsed(int embarkPointsUsed)
        {
            Conditions.embarkPointsUsed = embarkPointsUsed;
        }

        void SetUpField(BiomeModel biome, Vector3Int field)
        {
            Conditions.worldField = field;
            // A debug biome changes only the biome name; GetNextMap still draws from the picked
            // biome's maps.
            Conditions.biome = GetNextBiom(biome);
            Conditions.map = GetNextMap(biome);
            Conditions.seed = GetNextSeed();
        }

        void SetUpRaces(Rendania.Model.State.EmbarkCaravanState caravan)
        {
            Conditions.races = caravan.races.ToList();
            Conditions.initialVillagers = caravan.villagers.ToList();
        }

        void SetUpModifiers(Vector3Int field)
        {
            // Each influencing modifier id is looked up in the settings and sorted into early or
            // late effects by isEarlyEffect.
            Conditions.earlyEffects = WorldStateService.GetModifiersInfluencing(field)
                .Where(m => Settings.GetModifier(m).isEarlyEffect)
                .Select(m => Settings.GetModifier(m).effect.Name)
                .ToList();

            Conditions.lateEffects = WorldStateService.GetModifiersInfluencing(field)
                .Where(m => Settings.GetModifier(m).isEarlyEffect == false)
                .Select(m => Settings.GetModifier(m).effect.Name)
                .ToList();
        }

        void SetUpRewards(Vector3Int field, DifficultyModel difficulty)
        {
            Conditions.rewards = MetaEconomyService.GetCurrenciesFor(field, difficulty);
        }

        string GetNextBiom(BiomeModel picked)
        {
            if (IsDebugMode && Controller.Build.debugBiom != null)
                return Controller.Build.debugBiom.Name;
            return picked.Name;
        }

        string GetNextMap(BiomeModel biom)
        {
            if (IsDebugMode && Controller.Build.debugMap != null)
                return Controller.Build.debugMap.Name;
            return new MapRandomizer(MetaStateService.Gameplay).GetRandomMap(biom);
        }

        int GetNextSeed()
        {
            // A debug seed of 0 equals default and counts as unset, so 0 cannot be forced as a
            // seed.
            if (IsDebugMode && Controller.Build.debugSeed != default)
                return Controller.Build.debugSeed;
            return RNG.Int(0, int.MaxValue);
        }
    }
}
