/*
 * Holds rainpunk settings: a wiki topic, the extractor model, water per cyst and tank capacity
 * (defaults 24 and 50), and the buildings to unlock.
 */
using Rendania.Buildings;
using UnityEngine;

namespace Rendania.Model.Configs {
    [CreateAssetMenu(menuName = "Rendania/Configs/Rainpunk Config")]
    public class RainpunkConfig : SO {
        public WikiTopic rainpunkWikiTopic;
        public ExtractorModel extractor;
        public int waterPerCyst = 24;
        public int tanksCapacity = 50;
        public BuildingModel[] buildingsToUnlock;
    }
}
