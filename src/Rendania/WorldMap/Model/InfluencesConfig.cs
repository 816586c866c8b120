/*
 * Asset holding player-faction presentation, rewards, per-source labels and tooltips, and
 * influence point values. GetSourceModel serves source lookups from a dictionary built from the
 * sources array on first use.
 */
using System.Collections.Generic;
using System.Linq;
using Rendania.Model;
using UnityEngine;

namespace Rendania.WorldMap.Model
{
    [CreateAssetMenu(menuName = "Rendania/Configs/Influences")]
    public class InfluencesConfig : SO
    {
        [Header("Presentation")]
        public Sprite playerFactionIcon;
        public LocaText playerFactionName;
        public Color playerBoundaryColor;
        public Color capitalBoundaryColor;

        [Header("Rewards")] public float[] RewardsForBeatingFactions;

        public InfluenceSourceModel[] sources;

        private Dictionary<InfluenceSource, InfluenceSourceModel> sourcesCache;

        public InfluenceSourceModel GetSourceModel(InfluenceSource source)
        {
            // The cache is built once, so later changes to sources are not seen. ToDictionary
            // throws if two entries share a source, and a source missing from the array makes the
            // indexer throw KeyNotFoundException.
            if (sourcesCache == null) { sourcesCache = sources.ToDictionary(s => s.source, s => s); }
            return sourcesCache[source];
        }

        [Header("Influence")]
        public int influencePerFieldTaken = 10;
        public int influenceForFarthestTownPerFieldDistance = 10;
    }

    [System.Serializable]
    public class InfluenceSourceModel
    {
        public InfluenceSource source;
        public LocaText label;
        public LocaText tooltip;
    }
}
