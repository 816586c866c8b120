/*
 * Builds a fresh conditions state from a generated daily challenge and a difficulty, and chooses
 * the world field itself. CreateConditions replaces the state and then runs the setters in order;
 * the field must be chosen before SetUpTradeTowns, which measures from worldField. Map and
 * fallback-field picks use a Random seeded with the challenge seed, so the same challenge gives
 * the same picks, while Conditions.seed comes from RNG.Int and is not tied to the challenge.
 */
using Rendania.Model;
using System.Linq;

namespace Rendania.WorldMap
{
    public class DailyChallengeConditionsCreator : BaseConditionsCreator
    {
        DailyChallengeData challange;
        DifficultyModel difficulty;

        public DailyChallengeConditionsCreator(DailyChallengeData challange, DifficultyModel difficulty)
        {
            this.challange = challange;
            this.difficulty = difficulty;
        }


        public void CreateConditions()
        {
            // Must run first, because Conditions reads the current state object and every later
            // setter writes into it.
            MetaStateService.State.gameConditions = new Rendania.Model.State.MetaConditionsState();

            SetUpDifficulty();
            // Sets worldField, which SetUpTradeTowns later uses for its distance checks.
            SetUpField(FindBestFieldFor());
            SetUpRaces();
            SetUpModifiers();
            SetUpRewards();
            SetUpEmbarkBonuses();
            SetUpReputation(GetBiome(), difficulty);
            SetUpTradeTowns();
            SetUpBlight(difficulty);
            SetAsChallange();
        }


        void SetUpDifficulty()
        {
            Conditions.difficulty = difficulty.Name;
        }

        void SetAsChallange()
        {
            Conditions.isDailyChallange = true;
        }

        void SetUpRaces()
        {
            Conditions.races = challange.races;
            Conditions.initialVillagers = challange.initialVillagers;
        }

        void SetUpField(UnityEngine.Vector3Int field)
        {
            Conditions.worldField = field;
            Conditions.biome = challange.biome;
            Conditions.map = GetRandomMap();
            Conditions.seed = RNG.Int();
            SaveTownName(field);
        }

        void SetUpModifiers()
        {
            Conditions.earlyEffects = challange.earlyModifiers;
            Conditions.lateEffects = challange.lateModifiers;
        }

        string GetRandomMap()
        {
            // GetRNG returns a newly seeded Random on each call, so this draw is the first value
            // of the challenge-seed sequence and repeats for the same challenge.
            return GetBiome().maps.RandomElement(GetRNG()).Name;
        }

        BiomeModel GetBiome()
        {
            return Settings.GetBiome(challange.biome);
        }

        void SetUpRewards()
        {
            Conditions.rewards = DailyService.GetRewardsFor(difficulty, challange.baseRewards);
        }

        void SetUpEmbarkBonuses()
        {
            Conditions.embarkEffects = challange.embarkEffects;
            Conditions.embarkGoods = challange.embarkGoods;
        }

        /// <summary>
        /// Priority order: first the valid field nearest the origin whose neighbours are all
        /// untaken, then any valid field picked with the seeded Random, then any field at all. For
        /// example, if the valid fields are at distances 2 and 3 and the distance-2 one borders a
        /// taken field, the distance-3 field is returned.
        /// </summary>
        UnityEngine.Vector3Int FindBestFieldFor()
        {
            var validFields = WorldStateService.Fields.Values
               .Where(IsGoodSpotForChallange);
            var closestFields = validFields
                .OrderBy(f => WorldMapUtils.CubicDistanceTo(f.field, UnityEngine.Vector3Int.zero))
                .Where(f => !AnyNeighbourFieldTaken(f.field));

            if (closestFields.Count() > 0)
                return closestFields.First().field;
            if (validFields.Count() > 0)
                return validFields.RandomElement(GetRNG()).field;

            var fallbackField = GetAnyField();

            // If the fallback field holds a city, that city entry is removed from the world state
            // so the challenge can start there.
            if (IsCity(fallbackField))
                WorldStateService.WorldState.cities.Remove(fallbackField);

            return fallbackField;
        }

        bool AnyNeighbourFieldTaken(UnityEngine.Vector3Int cubicPos)
        {
            foreach (UnityEngine.Vector3Int dir in WorldMap.CubicDirections)
                if (IsNeighbourTaken(cubicPos, dir)) return true;
            return false;
        }

        UnityEngine.Vector3Int GetAnyField()
        {
            return WorldStateService.Fields.Values.RandomElement(GetRNG()).field;
        }

        bool IsGoodSpotForChallange(WorldFieldState field)
        {
            // A valid spot is untaken, in the challenge biome, free of objects and at least
            // distance 2 from the origin.
            if (field.taken) return false;
            if (field.biome != challange.biome) return false;
            if (field.HasAnyObject) return false;
            if (IsTooClose(field)) return false;
            return true;
        }

        bool IsTooClose(WorldFieldState field)
        {
            // Distance 0 is the origin itself and distance 1 its ring; both are rejected.
            return WorldMapUtils.CubicDistanceTo(field.field, UnityEngine.Vector3Int.zero) <= 1;
        }

        bool IsCity(UnityEngine.Vector3Int field)
        {
            return WorldStateService.WorldState.cities.ContainsKey(field);
        }

        void SaveTownName(UnityEngine.Vector3Int field)
        {
            WorldStateService.Fields[field].name = WorldStateService.GetRandomTownName();
        }

        System.Random GetRNG()
        {
            return new System.Random(challange.seed);
        }

        bool InBounds(UnityEngine.Vector3Int field, UnityEngine.Vector3Int direction)
        {
            return WorldStateService.WorldState.fields.ContainsKey(field + direction);
        }

        /// <summary>
        /// The InBounds check runs first, so GetField is called only for positions that exist in
        /// the world state's field dictionary.
        /// </summary>
        bool IsNeighbourTaken(UnityEngine.Vector3Int field, UnityEngine.Vector3Int direction)
        {
            return InBounds(field, direction) && WorldStateService.GetField(field + direction).taken;
        }
    }
}
