/*
 * A data asset and serializable rules for world generation. It holds a default biome, biome
 * placement rules, weighted modifier and event rules, the world size, and amount ranges for
 * modifiers and events. Modifier and event rules inherit the distance limits of
 * WorldObjectGenerationRule. They implement IWeightable by returning their inspector weight and
 * themselves as the value.
 */
using System;
using Rendania.Model;
using UnityEngine;

namespace Rendania.WorldMap.Model
{
    [CreateAssetMenu(menuName = "Rendania/World/Generation Model")]
    public class WorldGenerationModel : SO
    {
        public BiomeModel defaultBiome;
        public BiomeGenerationRule[] biomesRules;
        public ModifierGenerationRule[] modifiers;
        public WorldEventGenerationRule[] events;
        /// <summary>
        /// The fog renderer reads this size for its mask and shader scale.
        /// </summary>
        public int size = 6;
        public Vector2Int modifiersAmount = new Vector2Int(8, 10);
        public Vector2Int eventsAmount = new Vector2Int(8, 10);
    }

    [Serializable]
    public class BiomeGenerationRule
    {
        public BiomeModel biome;

        [Range(0, 20)]
        public int minDistanceFromCapital = 1;
        [Range(0f, 1f)]
        public float horizontalDistribution = 0.2f;
        [Range(0f, 1f)]
        public float verticalDistribution = 0.3f;
        /// <summary>
        /// Unlike the distributions above, this threshold has no inspector range limit.
        /// </summary>
        public float generationTreshold = 0.79f;
    }
    
    public abstract class WorldObjectGenerationRule
    {
        [Range(0, 20)]
        public int minDistanceFromCapital = 1;
        public int minDistanceFromOthers = 2;
    }

    [Serializable]
    public class ModifierGenerationRule : WorldObjectGenerationRule, IWeightable<ModifierGenerationRule>
    {
        public ModifierModel modifier;

        [Range(1, 100)][SerializeField]
        private int weight = 1;

        public int Weight => weight;
        public ModifierGenerationRule Value => this;
    }

    [Serializable]
    public class WorldEventGenerationRule : WorldObjectGenerationRule, IWeightable<WorldEventGenerationRule>
    {
        public WorldEventModel model;
        
        [Range(1, 100)][SerializeField]
        private int weight = 1;

        public int Weight => weight;
        public WorldEventGenerationRule Value => this;
    }
}
