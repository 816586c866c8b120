/*
 * One saved custom game setup: seed, biome and difficulty; blight and reputation settings stored
 * as option indexes; seasonal effect counts; and chosen modifiers, races, trade towns, embark
 * goods and effects.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Rendania.Model.State.CustomGames
{
    public class CustomGameLayout
    {
        public string name;
        public long lastChange;

        public int seed;
        public string biome;
        public int difficultyIndex;
        public bool isBlightActive;

        public int blightFootprintIndex;
        public int blightCorruptionIndex;

        public int reputationIndex;
        public int reputationPenaltyIndex;
        public int reputationPenaltyRateIndex;

        public int positiveSeasonalEffectsAmount;
        public int negativeSeasonalEffectsAmount;

        public List<string> modifiers           = new List<string>();
        public List<string> races               = new List<string>();
        public List<Vector3Int> tradeTowns      = new List<Vector3Int>();
        public List<Good> embarkGoods           = new List<Good>();
        public List<string> embarkEffects       = new List<string>();
        /// <summary>
        /// Unlike the other lists it has no initializer, so it stays null until something assigns
        /// it.
        /// </summary>
        public List<SeasonalEffect> seasonalEffects;
    }
}
