/*
 * Meta progression asset: the experience good, preparation points, starting buildings and traders,
 * the level list, demo caps, and the base limit of trade routes.
 */
using Rendania.Buildings;
using Rendania.Model.Meta;
using Rendania.Model.Trade;
using UnityEngine;

namespace Rendania.Model.Configs
{
    [CreateAssetMenu(menuName = "Rendania/Configs/Meta")]
    public class MetaConfig : SO
    {
        [Header("Meta Resources")]
        public GoodModel expGood;
        
        [Header("Game Preparation")]
        public int preparationPoints;
        [Space(30)]
        public BuildingModel[] initialBuildings;
        [Space(30)]
        public TraderModel[] initialTraders;
        [Space(30)]
        public LevelModel[] levels;
        
        [Header("Demo Meta")]
        public int maxDemoLevel      = 2;
        public int maxDemoDifficulty = 3;
        
        [Header("Trade Routes")]
        public int baseTradeRoutesLimit = 2;
    }
}
