/*
 * Gameplay memory kept across games: an active game flag, daily progress, the last picked
 * difficulty, recent maps per biome, limits by key, and played world effects.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using Vector3Int = UnityEngine.Vector3Int;

namespace Rendania.Model.State
{
    public class MetaGameplayState
    {
        public bool hasActiveGame;

        public long lastFinishedDaily;

        // Last picked difficulty to use in another game
        public int lastPickedDifficlty          = int.MinValue;
        public List<string> finishedDailyDifficulties = new List<string>();

        /// <summary>
        /// Each key holds its own list, so a new biome entry needs its list created before anything
        /// is added.
        /// </summary>
        public Dictionary<string, List<string>> lastBiomMaps = new Dictionary<string, List<string>>();
        public Dictionary<string, int> workshopsGlobalLimits  = new Dictionary<string, int>();
        public Dictionary<string, int> internalStoragesLimits = new Dictionary<string, int>();
        public List<string> playedWorldEffects                = new List<string>();
    }
}
