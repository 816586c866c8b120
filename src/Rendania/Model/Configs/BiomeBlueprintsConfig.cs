/*
 * Asset describing how blueprints are offered in a biome: weighted building sets per range, a
 * weighted wildcard pool, reroll pricing and altar charges. Add and AddActive are inspector
 * helpers that merge the transient toAdd buildings into the wildcard pool and then re-sort the
 * pool by weight.
 */
using System;
using System.Linq;
using Rendania.Buildings;
using QFSW.QC.Utilities;
using UnityEngine;

namespace Rendania.Model.Configs
{
    [CreateAssetMenu(menuName = "Rendania/Configs/Biome Blueprints")]
    public class BiomeBlueprintsConfig : SO
    {
        public int           forcedWildcards;
        
        [Header("Settings")]
        public bool          allowDuplicates       = true;
        public bool          useWildcardsToFill    = true;
        public int           rerollCostIncrease = 10;
        [Header("Reroll")]
        public GoodRef       rerollCost;
        [Header("Blueprints")]
        public BlueprintsRange[] blueprints;
        public BuildingWeightedChance[] wildcards;
        [Header("Altar")]
        public int[]         altarCharges;
        [Header("Inspector Helpers")]
        [Space(20)]
        [NonSerialized] BuildingModel[] toAdd;

        public void Add()
        {
            // New wildcards get only their building set. Existing entries, duplicates included,
            // are kept as they are.
            wildcards = wildcards.Concat(toAdd.Select(b => new BuildingWeightedChance(){building = b}).ToList())
                                 .ToArray();
            Sort();
        }

        public void AddActive()
        {
            // Unlike Add, this filters the whole merged list. Inactive buildings are dropped, and
            // for a building listed more than once only the first occurrence survives, so existing
            // entries win over new ones.
            wildcards = wildcards.Concat(toAdd.Select(b => new BuildingWeightedChance(){building = b}).ToList())
                                 .Where(bc => bc.building.isActive)
                                 .DistinctBy(bc => bc.building)
                                 .ToArray();
            Sort();
        }

        void Sort()
        {
            // Sorts ascending by Weight. OrderBy is stable, so weights 50, 10, 50, 30 become 10,
            // 30, 50, 50, with the two 50s kept in their original order.
            wildcards = wildcards.OrderBy(r => r.Weight).ToArray();
        }
    }
    
    
    [Serializable]
    public class BlueprintsRange
    {
        public Vector2Int        range;
        public BuildingsWeightedContainer[] sets;
    }
}
