/*
 * Lists roadmap features, each with an image, a localized name and a completed flag, under the
 * Standalone Configs menu path rather than Configs.
 */
using System;
using UnityEngine;

namespace Rendania.Model.Configs {
    [CreateAssetMenu(menuName = "Rendania/Standalone Configs/Roadmap")]
    public class RoadmapConfig : SO {
        public RoadmapFeature[] features;
    }

    [Serializable]
    public class RoadmapFeature {
        public Sprite image;
        public LocaText displayName;
        public bool completed;
    }
}
