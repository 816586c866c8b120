/*
 * Conditions of one game: seed, map, biome and world field coordinate; difficulty and embark point
 * use; blight and reputation parameters as actual rates and thresholds; seasonal effect counts;
 * and lists of races, villagers, trade towns, goods, effects, buildings and rewards.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Rendania.Model.State
{
    public class MetaConditionsState
    {
        public int seed;
        public string map;
        public string biome;
        public Vector3Int worldField;

        public bool isDailyChallange;
        public bool isCustomGame;

        public string difficulty;
        public int embarkPointsUsed;
        public string blueprintsConfig;

        public bool isBlightActive;
        /// <summary>
        /// These are plain floats here, whereas the custom layout keeps only indexes for the same
        /// blight and reputation settings.
        /// </summary>
        public float blightFootprintRate;
        public float blightCorruptionRate;

        public int reputationToWin;
        public int reputationPenaltyToLoose;
        public float reputationPenaltyPerSec;

        public int positiveSeasonalEffectsAmount;
        public int negativeSeasonalEffectsAmount;

        public List<string> races               = new List<string>();
        public List<string> initialVillagers    = new List<string>();
        public List<Vector3Int> tradeTowns      = new List<Vector3Int>();
        public List<Good> embarkGoods           = new List<Good>();
        public List<string> embarkEffects       = new List<string>();
        public List<string> embarkBuildings     = new List<string>();
        public List<string> earlyEffects        = new List<string>();
        public List<string> lateEffects         = new List<string>();
        public List<MetaCurrency> rewards       = new List<MetaCurrency>();
        /// <summary>
        /// Has no initializer, so it stays null until assigned, unlike the other lists.
        /// </summary>
        public List<SeasonalEffect> seasonalEffects;
    }
}
