/*
 * Carries the player's custom-game choices, from which CustomGameConditionsCreator copies or
 * derives the game conditions.
 */
using System.Collections.Generic;
using Rendania.Model;
using UnityEngine;

namespace Rendania.WorldMap.ConditionsCreator
{
    public class CustomGameRequest
    {
        /// <summary>
        /// Seeds every random choice made while the conditions are built, so equal seeds reproduce
        /// the map and the extra races.
        /// </summary>
        public int seed;
        public BiomeModel biome;
        public DifficultyModel difficulty;
        public List<ModifierData> modifiers;
        public List<RaceModel> races;
        public List<Vector3Int> tradeTowns;
        public List<Good> embarkGoods;
        public List<EffectModel> embarkEffects;
        public string blueprintsConfig;
        public bool isBlightActive;
        public float blightFootprintRate;
        public float blightCorruptionRate;
        public int reputationToWin;
        public int reputationPenaltyToLoose;
        public float reputationPenaltyPerSec;
        public int positiveSeasonalEffectsAmount;
        public int negativeSeasonalEffectsAmount;
        public List<SeasonalEffect> seasonalEffects;
    }

    /// <summary>
    /// A modifier referenced by model name; type picks which settings lookup validates it, and
    /// effect is the name stored in the conditions.
    /// </summary>
    public class ModifierData
    {
        public string model;
        public string effect;
        public bool isPositive;
        public bool isEarly;
        public bool isPicked;
        public ModifierType type;

        /// <summary>
        /// isEarly comes before isPositive in the parameter list, and isPicked is not set here, so
        /// it starts false.
        /// </summary>
        public ModifierData(string model, string effect, bool isEarly, bool isPositive, ModifierType type)
        {
            this.model = model;
            this.effect = effect;
            this.isPositive = isPositive;
            this.isEarly = isEarly;
            this.type = type;
        }
    }
}
