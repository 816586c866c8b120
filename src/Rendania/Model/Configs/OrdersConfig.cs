/*
 * Holds the icons and localized texts for orders, split into icons, names, objective lines and
 * descriptions, with no logic. Fields in the four groups share prefixes, such as gladeDiscovery
 * with an icon, a name, an objective and a description. Not every prefix appears in every group,
 * so a new order kind may need fields under several headers.
 */
using Rendania.Buildings;
using UnityEngine;

namespace Rendania.Model.Configs {
    [CreateAssetMenu(menuName = "Rendania/Configs/Orders")]
    public class OrdersConfig : SO {
        /// <summary>
        /// None of these sprites carry AllowedNull, unlike the alert icons in MonitorsConfig.
        /// </summary>
        [Header("Icons")]
        public Sprite raceResolveForTimeIcon;
        public Sprite gladeDiscoveryIcon;
        public Sprite dangerousGladeDiscoveryIcon;
        public Sprite forbiddenGladeDiscoveryIcon;
        public Sprite relicResolvedIcon;
        public Sprite dangerousRelicResolvedIcon;
        public Sprite tradeGoodsIcon;
        public Sprite naturalResourceDepletedIcon;
        /// <summary>
        /// The depleted and no-depleted kinds each have an icon, a name and a description, but no
        /// objective.
        /// </summary>
        public Sprite noNaturalResourceDepletedIcon;
        public Sprite tradeRouteFinishedIcon;
        public Sprite tradeTownStandingLeveledUpIcon;
        public Sprite hostilityIcon;
        public Sprite hostilityBelowIcon;
        public Sprite cystsAmountIcon;
        public Sprite cystsRemovedIcon;
        public Sprite traderAssaultIcon;
        public Sprite starvingVillagersIcon;
        /// <summary>
        /// anyWaterUsed has an icon while waterUsed does not, though both have names, objectives
        /// and descriptions.
        /// </summary>
        public Sprite anyWaterUsedIcon;

        /// <summary>
        /// Some names, such as needSatisfiedName and professionAmountLogicName, have no matching
        /// icon. Renaming any field here loses the text stored in existing assets unless the old
        /// name is kept with FormerlySerializedAs.
        /// </summary>
        [Header("Names")]
        public LocaText raceResolveForTimeName;
        public LocaText raceAmountForTimeName;
        public LocaText needSatisfiedName;
        public LocaText needSatisfiedForTimeName;
        public LocaText gladeDiscoveryName;
        public LocaText dangerousGladeDiscoveryName;
        public LocaText forbiddenGladeDiscoveryName;
        public LocaText relicResolvedName;
        public LocaText dangerousRelicResolvedName;
        public LocaText professionAmountLogicName;
        public LocaText professionRaceAmountLogicName;
        public LocaText buildingProductionLogicName;
        public LocaText tradeGoodsName;
        public LocaText sellGoodLogicName;
        public LocaText sacrafuceGoodLogicName;
        public LocaText naturalResourceDepletedLogicName;
        public LocaText noNaturalResourceDepletedLogicName;
        public LocaText tradeRouteFinishedLogicName;
        public LocaText tradeTownStandingLeveledUpLogicName;
        public LocaText hubLeveledUpLogicName;
        public LocaText hostilityLogicName;
        public LocaText hostilityBelowLogicName;
        public LocaText cystsAmountLogicName;
        public LocaText cystsRemovedLogicName;
        public LocaText traderAssaultLogicName;
        public LocaText starvingVillagersName;
        public LocaText enginesAmountName;
        public LocaText anyEnginesAmountName;
        public LocaText waterUsedName;
        public LocaText anyWaterUsedName;
        public LocaText starvingVillagersByRaceName;

        /// <summary>
        /// Only nine prefixes have an objective text.
        /// </summary>
        [Header("Objectives")]
        public LocaText gladeDiscoveryObjective;
        public LocaText dangerousGladeDiscoveryObjective;
        public LocaText forbiddenGladeDiscoveryObjective;
        public LocaText relicResolvedObjective;
        public LocaText dangerousRelicResolvedObjective;
        public LocaText waterUsedObjective;
        public LocaText anyWaterUsedObjective;
        public LocaText enginesAmountObjective;
        public LocaText anyEnginesAmountObjective;

        /// <summary>
        /// Descriptions cover most names, and decorationsOwningDesc has no matching name, icon or
        /// objective here.
        /// </summary>
        [Header("Descriptions")]
        public LocaText raceResolveForTimeDesc;
        public LocaText raceAmountForTimeDesc;
        public LocaText needSatisfiedForTimeDesc;
        public LocaText gladeDiscoveryLogicDesc;
        public LocaText dangerousGladeDiscoveryLogicDesc;
        public LocaText forbiddenGladeDiscoveryLogicDesc;
        public LocaText relicResolvedLogicDesc;
        public LocaText dangerousRelicResolvedLogicDesc;
        public LocaText professionAmountLogicDesc;
        public LocaText professionRaceAmountLogicDesc;
        public LocaText tradeGoodsLogicDesc;
        public LocaText buildingProductionLogicDesc;
        public LocaText sellGoodLogicDesc;
        public LocaText sacrafuceGoodLogicDesc;
        public LocaText naturalResourceDepletedLogicDesc;
        public LocaText noNaturalResourceDepletedLogicDesc;
        public LocaText tradeRouteFinishedLogicDesc;
        public LocaText tradeTownStandingLeveledUpLogicDesc;
        public LocaText hubLeveledUpLogicDesc;
        public LocaText hostilityLogicDesc;
        public LocaText hostilityBelowLogicDesc;
        public LocaText cystsAmountLogicDesc;
        public LocaText cystsRemovedLogicDesc;
        public LocaText traderAssaultLogicDesc;
        public LocaText starvingVillagersDesc;
        public LocaText starvingVillagersByRaceDesc;
        public LocaText decorationsOwningDesc;
        public LocaText enginesAmountDesc;
        public LocaText anyEnginesAmountDesc;
        public LocaText waterUsedDesc;
        public LocaText anyWaterUsedDesc;
    }
}
