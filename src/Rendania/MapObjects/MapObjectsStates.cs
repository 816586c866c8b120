using UnityEngine;

namespace Rendania.MapObjects
{
    // Saved states of the map objects: those of the world (GameWorldState) and those still hidden in a glade (GladeState).
    public class NaturalResourceState
    {
        /// <summary>
        /// Model name, matched by name against the biome's models when spawned.
        /// </summary>
        public string model;
        public Vector2Int field;
        /// <summary>
        /// Marked for cutting in the harvest mode.
        /// </summary>
        public bool marked;
    }

    public class OreState
    {
        public string model;
        public Vector2Int field;
    }

    public class ResourceDepositState
    {
        public int id;
        public string model;
        public Vector2Int field;
        /// <summary>
        /// Gatherings left; reaching zero asks for the deposit's removal.
        /// </summary>
        public int charges;
        public int priority;
    }

    public class SpringState
    {
        public int id;
        public string water;
        public Vector2Int field;
    }
}
