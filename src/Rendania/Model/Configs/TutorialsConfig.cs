using DG.Tweening;
using Rendania.Model.Meta;
using Rendania.WorldMap;
using UnityEngine;

namespace Rendania.Model.Configs
{
    [CreateAssetMenu(menuName = "Rendania/Configs/Tutorials")]
    public class TutorialsConfig : SO
    {
        [Header("Tutorial I - Game Settings")]
        public BiomeModel tutorial1Biome;

        public Vector3Int tutorial1Field;
        public int        tutorial1Seed;
        public LocaText   tutorial1TownName;

        public GoodRef[]                 Tutorial1Goods;
        public MetaRewardModel[] Tutorial1Rewards;
        public MetaCurrencyRef[]         Tutorial1CurrencyRewards;

        [Header("Tutorial I - Times")]
        public float cameraControlLinger      = 1f;
        public float woodDuration = 8f;

        [Header("Tutorial II - Farm")]
        public Vector3 farmMovementPosition;

        [Header("Tutorial II - Game Settings")]
        public BiomeModel tutorial2Biome;

        public Vector3Int tutorial2Field;
        public int        tutorial2Seed;
        public LocaText   tutorial2TownName;

        public GoodRef[]                 Tutorial2Goods;
        public MetaRewardModel[] Tutorial2Rewards;
        public MetaCurrencyRef[]         Tutorial2CurrencyRewards;

        [Header("World Tutorial - World")]
        public CapitalUpgradeModel firstUpgrade;
        /// <summary>
        /// initialWorldMapSeed and postTutorialWorldMapSeed are separate values, so changing one
        /// leaves the other untouched.
        /// </summary>
        public int                 initialWorldMapSeed;
        public int                 postTutorialWorldMapSeed;

        public Vector3 worldIntroInitialCameraPosition;
        public Vector3 worldIntroTargetCameraPosition;

        [Header("Tutorial II - Resolve")]
        public float resolvePreDelay = 1f;

        /// <summary>
        /// Delay and duration default to 3 and 8 for low resolve and to 8 and 8 for high resolve;
        /// the bar animation uses 1 with InOutSine.
        /// </summary>
        public float                    lowResolveDelay            = 3f;
        public float                    lowResolveDuration         = 8f;
        public float                    highResolveDelay           = 8f;
        public float                    highResolveDuration        = 8f;
        public float                    resolveBarAnimationDuration = 1f;
        /// <summary>
        /// Ease values come from DOTween and select the easing curve of the matching animation.
        /// </summary>
        public Ease                     resolveBarAnimationEase     = Ease.InOutSine;

        [Header("Tutorial II - Needs")]
        public float                    needsInitialDelay          = 8f;
        public float                    needsPanelHideDelay        = 8f;
        public float                    needsEndDelay              = 3f;

        public float                    farmMovementDuration = 1f;
        public Ease                     farmMovementEase     = Ease.InOutSine;

        public float                    worldIntroMovementDelay    = 2f;
        public float                    worldIntroMovementDuration = 1f;
        public Ease                     worldIntroMovementEase     = Ease.InOutSine;

        public float                    worldEmbarkIntroInputReleaseDelay = 2f;

        // Read More Topics
        [Header("Read More Topics")]
        public float tut1EndTopicsDelay;
        public WikiTopic[] tut1EndTopics;

        public float tut2EndTopicsDelay;
        public WikiTopic[] tut2EndTopics;
        /// <summary>
        /// Unlike the two tutorial arrays, thirdGameTopics has no paired delay.
        /// </summary>
        public WikiTopic[] thirdGameTopics;

        public WikiTopic   traderTopic;
        public WikiTopic   storageTopic;
        public WikiTopic   relicTopic;
        public WikiTopic   blightTopic;

        [Header("Read More World Topics")]
        public WikiTopic factionTopic;
        public WikiTopic tradeRoutesTopic;
        public WikiTopic consumptionControlTopic;
        public WikiTopic[] worldInitialTopics;
    }
}
