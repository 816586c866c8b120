/*
 * Maps each difficulty to the set of biome configs used on it. Lookups go through a lazily built
 * dictionary, and the last entry serves as the fallback.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Rendania.Model.Configs
{
    [CreateAssetMenu(menuName = "Rendania/Configs/Biome Difficulty")]
    public class BiomeDifficultyConfig : SO
    {
        public List<BiomeDifficultyData> difficultiesData;

        Dictionary<DifficultyModel, BiomeDifficultyData> difficultiesCache;

        public BiomeDifficultyData GetDataFor(DifficultyModel difficulty)
        {
            // The dictionary is built once, on the first lookup. Entries added to difficultiesData
            // afterwards are not seen, and two entries with the same difficulty make ToDictionary
            // throw.
            difficultiesCache ??= difficultiesData.ToDictionary(d => d.difficulty, d => d);

            if (!difficultiesCache.ContainsKey(difficulty))
            {
                // An unknown difficulty falls back to the last entry, so the final list entry acts
                // as the default for any difficulty not listed.
                return difficultiesData.Last();
            }

            return difficultiesCache[difficulty];
        }
        
        void AddNewDifficulty()
        {
            // Appends the current last entry again, so a new difficulty starts out with the same
            // settings as the last one.
            difficultiesData.Add(difficultiesData.Last());
            SetAsDirty();
        }
    }


    [System.Serializable]
    public class BiomeDifficultyData
    {
        public DifficultyModel             difficulty;
        public Controller.Generator.BiomGenerationModel      generation;
        public BiomeOrdersConfig           orders;
        public HostilityDifficulty         hostility;
        public BiomeBlueprintsConfig       blueprints;
        public BiomeReputationConfig       reputation;
    }
}
