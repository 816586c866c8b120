/*
 * Asset holding the global analytics switches and batch size, and the building and profession
 * referenced for first-time-user analytics.
 */
using Rendania.Buildings;
using UnityEngine;

namespace Rendania.Model.Configs
{
    [CreateAssetMenu(menuName = "Rendania/Configs/Analytics")]
    public class AnalyticsConfig : SO
    {
        [Header("Global")]
        public bool forceActive;
        public bool logEvents;
        public int  batchSize = 16;
        
        [Header("Ftue")]
        public BuildingModel ftueBuilding;
        public ProfessionModel ftueProfession;
    }
}
