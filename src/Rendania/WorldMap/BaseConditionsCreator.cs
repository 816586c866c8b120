/*
 * Fills the shared game-conditions state with blight, reputation, blueprint and trade-town
 * settings, for subclasses to call after they install a new conditions object. Conditions reads
 * MetaStateService.GameConditions on every access, so each setter writes into whichever object is
 * current at that moment. SetUpTradeTowns needs Conditions.worldField to be set first, because
 * IsValidTradeTown measures distance from it.
 */
using Rendania.Model;
using Rendania.Model.Configs;
using Rendania.Services;
using System.Linq;
using UnityEngine;

namespace Rendania.WorldMap
{
    public abstract class BaseConditionsCreator : Serviceable
    {
        protected Rendania.Model.State.MetaConditionsState Conditions => MetaStateService.GameConditions;


        protected void SetUpBlight(DifficultyModel difficulty)
        {
            // Blight is active only when the footprint rate is above zero; with a zero rate both
            // rates are still copied, but the flag stays false.
            Conditions.isBlightActive = difficulty.blightFootprintRate > 0;
            Conditions.blightFootprintRate = difficulty.blightFootprintRate;
            Conditions.blightCorruptionRate = difficulty.blightCorruptionRate;
        }

        protected void SetUpReputation(BiomeModel biome, DifficultyModel difficulty)
        {
            var data = GetBiomeDifficultyData(biome, difficulty);
            Conditions.reputationToWin = data.reputation.reputationToWin;
            Conditions.reputationPenaltyToLoose = data.reputation.reputationPenaltyToLoose;
            Conditions.reputationPenaltyPerSec = data.reputation.reputationPenaltyPerSec;
            Conditions.blueprintsConfig = data.blueprints.Name;
        }

        protected void SetUpTradeTowns()
        {
            // Cities come first, then faction target fields, skipping zero targets; because Take
            // applies after the filter, cities fill the maxTowns slots before faction targets do,
            // and duplicates are not removed.
            Conditions.tradeTowns = WorldStateService.Cities.Keys
                .Concat(WorldStateService.WorldState.factions.Values
                    .Where(f => f.targetField != Vector3Int.zero)
                    .Select(f => f.targetField)
                    )
                .Where(IsValidTradeTown)
                .Take(Settings.tradeRoutesConfig.maxTowns)
                .ToList();
        }

        bool IsValidTradeTown(UnityEngine.Vector3Int field)
        {
            // Excludes the embark field itself and anything farther than maxTownDistance; a field
            // at exactly that distance still qualifies.
            return field != Conditions.worldField &&
                !(WorldMapUtils.CubicDistanceTo(field, Conditions.worldField) > Settings.tradeRoutesConfig.maxTownDistance);
        }

        BiomeDifficultyData GetBiomeDifficultyData(BiomeModel biome, DifficultyModel difficulty)
        {
            return biome.difficulty.GetDataFor(difficulty);
        }
    }
}
