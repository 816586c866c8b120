/*
 * Holds designer-set data for in-game alerts and news as one asset, with no logic of its own:
 * icons, localized alert and description texts, severities, delays and thresholds. The asset class
 * groups one block of fields per alert under inspector headers. Four serializable entry classes
 * let the goods, good-category, building and profession lists each carry their own thresholds and
 * texts. Within a block the same set of fields recurs (icon, alert text, description, severity,
 * and often a show delay, a win-games count and two tutorial flags), so a new alert usually copies
 * that set.
 */
using System;
using Rendania.Buildings;
using Rendania.Services.Monitors;
using UnityEngine;

namespace Rendania.Model.Configs {
    /// <summary>
    /// CreateAssetMenu lists the type in the editor's Create menu under this path, so the values
    /// live in an asset file and not in code. The defaults below only apply to a newly created
    /// asset; changing them here does not update assets that already exist.
    /// </summary>
    [CreateAssetMenu(menuName = "Rendania/Configs/Monitors")]
    public class MonitorsConfig : SO {
        /// <summary>
        /// Each element carries its own good, thresholds and texts, so monitoring another good
        /// means adding an array element in the asset rather than a field here.
        /// </summary>
        [Header("Goods")]
        public GoodMonitorConfig[] goodsToMonitor;

        /// <summary>
        /// These entries are keyed by a ModelTag rather than a single good, and their type has no
        /// show delay, win-games count or tutorial flags.
        /// </summary>
        public GoodCategoryMonitorConfig[] goodsCategoriesToMonitor;

        [Header("Buildings Amount")]
        public BuildingAmountMonitorConfig[] buildingsToMonitorForAmount;

        [Header("Workers Amount")]
        public ProfessionAmountMonitorConfig[] professionToMonitorForAmount;

        /// <summary>
        /// The deposit, ore and natural-resource blocks each pair a float delay, default 2, with an
        /// optional icon, two texts and a Warning severity.
        /// </summary>
        [Header("Deposit")]
        public float noNearbyDepositDelay = 2;

        /// <summary>
        /// In this class AllowedNull marks only icon sprites, never texts or severities; the News
        /// Icons sprites further down lack it.
        /// </summary>
        [AllowedNull] public Sprite noNearbyDepositIcon;

        public LocaText noNearbyDepostAlert;
        public LocaText noNearbyDepostDescription;
        public AlertSeverity noNearbyDepostSeverity = AlertSeverity.Warning;

        [Header("Ore")]
        public float noOreDelay = 2;

        [AllowedNull] public Sprite noOreIcon;

        public LocaText noOreAlert;
        public LocaText noOreDescription;
        public AlertSeverity noOreSeverity = AlertSeverity.Warning;

        [Header("Deposit")]
        public float noNearbyNaturalResourcesDelay = 2;

        [AllowedNull] public Sprite noNearbyNaturalResourcesIcon;

        public LocaText noNearbyNaturalResourcesAlert;
        public LocaText noNearbyNaturalResourcesDescription;
        public AlertSeverity noNearbyNaturalResourcesSeverity = AlertSeverity.Warning;

        /// <summary>
        /// The farm block has no delay field, unlike the three blocks above.
        /// </summary>
        [Header("Farm")]
        [AllowedNull] public Sprite noNearbyFieldsIcon;

        public LocaText noNearbyFieldsAlert;
        public LocaText noNearbyFieldsDescription;
        public AlertSeverity noNearbyFieldsSeverity = AlertSeverity.Warning;

        [Header("Blight")]
        public float corruptionPerMinToAlert = 400;

        [AllowedNull] public Sprite blightIcon;

        public LocaText blightAlert;
        public LocaText blightDescription;
        public AlertSeverity blightSeverity = AlertSeverity.Warning;

        /// <summary>
        /// The three relic blocks each have a float show delay that defaults to 0; only the
        /// unresolved block adds a win-games count and tutorial flags.
        /// </summary>
        [Header("Relics - Unresolved")]
        [AllowedNull] public Sprite unresolvedRelicsIcon;

        public LocaText unresolvedRelicsAlert;
        public LocaText unresolvedRelicsDescription;
        public AlertSeverity unresolvedRelicsSeverity = AlertSeverity.Warning;
        public float unresolvedRelicsShowDelay;
        public int unresolvedRelicsUntilWinGames;
        public bool unresolvedRelicsForceForFirstTut;
        public bool unresolvedRelicsForceForSecondTut;

        [Header("Relics - Unstarted")]
        [AllowedNull] public Sprite unstartedRelicsIcon;

        /// <summary>
        /// A second delay, default 30, kept apart from the show delay below, which starts at 0.
        /// </summary>
        public float unstartedRelicsNoGoodsDeliveredDelay = 30;
        public LocaText unstartedRelicsAlert;
        public LocaText unstartedRelicsDescription;
        public AlertSeverity unstartedRelicsSeverity = AlertSeverity.Warning;
        public float unstartedRelicsShowDelay;

        [Header("Relics - Unseen")]
        [AllowedNull] public Sprite unseenRelicsIcon;

        public bool unseenRelicsAlertDangerousOnly;
        public LocaText unseenRelicsAlert;
        public LocaText unseenRelicsDescription;
        public AlertSeverity unseenRelicsSeverity = AlertSeverity.Warning;
        public float unseenRelicsShowDelay;

        /// <summary>
        /// The low-fire block has no delay, while the firekeeper block below adds one.
        /// </summary>
        [Header("Hearth - Low Fire")]
        [AllowedNull] public Sprite lowFireIcon;

        public LocaText lowFireAlert;
        public LocaText lowFireDescription;
        public AlertSeverity lowFireSeverity = AlertSeverity.Warning;

        [Header("Hearth - NoFirekeeper")]
        [AllowedNull] public Sprite noFirekeeperIcon;

        public LocaText noFirekeeperAlert;
        public LocaText noFirekeeperDescription;
        public AlertSeverity noFirekeeperSeverity = AlertSeverity.Warning;
        public float noFirekeeperShowDelay;

        /// <summary>
        /// Trader has only an alert text and an Info severity: no icon, description or delay.
        /// </summary>
        [Header("Trader")]
        public LocaText traderAlert;
        public AlertSeverity traderSeverity = AlertSeverity.Info;

        [Header("Food")]
        [AllowedNull] public Sprite lowFoodIcon;

        /// <summary>
        /// Food uses two separate int thresholds, one for alert and one for resolve, so they can
        /// differ; both default to 0.
        /// </summary>
        public int lowFoodMinToAlert;
        public int lowFoodMinToResolve;
        /// <summary>
        /// Holds a building category rather than a building, unlike the toOpen field of the
        /// good-category entries.
        /// </summary>
        public BuildingCategoryModel lowFoodCategoryToOpen;
        public LocaText lowFoodAlert;
        public LocaText lowFoodDescription;
        public AlertSeverity lowFoodSeverity = AlertSeverity.Warning;

        /// <summary>
        /// This block has the full recurring set: icon, texts, severity, a float show delay, an int
        /// win-games count and two tutorial flags. Its numbers and bools default to 0 and false.
        /// </summary>
        [Header("No Builders")]
        [AllowedNull] public Sprite noBuildersIcon;

        public LocaText noBuildersAlert;
        public LocaText noBuildersDescription;
        public AlertSeverity noBuildersSeverity = AlertSeverity.Warning;
        public float noBuildersShowDelay;
        public int noBuildersActiveUntilWinGames;
        public bool noBuildersForceForFirstTut;
        public bool noBuildersForceForSecondTut;

        [Header("No Trees Marked")]
        [AllowedNull] public Sprite noTreesMarkedIcon;

        public LocaText noTreesMarkedAlert;
        public LocaText noTreesMarkedDescription;

        public AlertSeverity noTreesMarkedSeverity = AlertSeverity.Warning;
        public float noTreesMarkedShowDelay;
        public int noTreesMarkedActiveUntilWinGames;
        public bool noTreesMarkedForceForFirstTut;
        public bool noTreesMarkedForceForSecondTut;

        [Header("Too Many Trees Marked")]
        [AllowedNull] public Sprite tooManyTreesMarkedIcon;

        public LocaText tooManyTreesMarkedAlert;
        public LocaText tooManyTreesMarkedDescription;

        public AlertSeverity tooManyTreesMarkedSeverity = AlertSeverity.Warning;
        /// <summary>
        /// Show and hide limits are separate ints here rather than one value; both default to 0,
        /// and this block has no show delay.
        /// </summary>
        public int tooManyTreesMarkedMinToShow;
        public int tooManyTreesMarkedMinToHide;
        public int tooManyTreesMarkedActiveUntilWinGames;
        public bool tooManyTreesMarkedForceForFirstTut;
        public bool tooManyTreesMarkedForceForSecondTut;

        [Header("Dangerous Glade Too Soon")]
        [AllowedNull] public Sprite dangerousGladeTooSoonIcon;

        /// <summary>
        /// Unlike the other blocks, this one sets non-default values: a hide count of five, forced
        /// on for the first tutorial, and Critical severity.
        /// </summary>
        public int dangerousGladeTooSoonMinOrdersToHide = 5;
        public LocaText dangerousGladeTooSoonAlert;
        public bool dangerousGladeTooSoonForceForFirstTut = true;
        public LocaText dangerousGladeTooSoonDescription;
        public AlertSeverity dangerousGladeTooSoonSeverity = AlertSeverity.Critical;
        public int dangerousGladeTooSoonActiveUntilWinGames;
        public bool dangerousGladeTooSoonForceForSecondTut;

        [Header("No Completed Orders")]
        [AllowedNull] public Sprite noCompletedOrdersIcon;

        public LocaText noCompletedOrdersAlert;
        public LocaText noCompletedOrdersDescription;
        public AlertSeverity noCompletedOrdersSeverity = AlertSeverity.Warning;
        public float noCompletedOrdersShowDelay;
        public int noCompletedOrdersActiveUntilWinGames;
        public bool noCompletedOrdersForceForFirstTut;
        public bool noCompletedOrdersForceForSecondTut;

        [Header("New Orders")]
        [AllowedNull] public Sprite newOrdersIcon;

        public LocaText newOrdersAlert;
        public LocaText newOrdersDescription;
        public AlertSeverity newOrdersSeverity = AlertSeverity.Warning;
        public float newOrdersShowDelay;
        public int newOrdersActiveUntilWinGames;
        public bool newOrdersForceForFirstTut;
        public bool newOrdersForceForSecondTut;

        [Header("Completed Orders")]
        [AllowedNull] public Sprite completedOrdersIcon;

        public LocaText completedOrdersAlert;
        public LocaText completedOrdersDescription;

        public AlertSeverity completedOrdersSeverity = AlertSeverity.Warning;
        public float completedOrdersShowDelay;
        public int completedOrdersActiveUntilWinGames;
        public bool completedOrdersForceForFirstTut;
        public bool completedOrdersForceForSecondTut;

        /// <summary>
        /// The timed-orders block defaults to a delay of 5 and Critical severity, and has no
        /// win-games count or tutorial flags.
        /// </summary>
        [Header("Completed Timed Orders")]
        [AllowedNull] public Sprite completedTimedOrdersIcon;

        public LocaText completedTimedOrdersAlert;
        public LocaText completedTimedOrdersDescription;
        public float completedTimedOrdersShowDelay = 5;
        public AlertSeverity completedTimedOrdersSeverity = AlertSeverity.Critical;

        [Header("Season Rewards")]
        [AllowedNull] public Sprite seasonRewardsIcon;

        public LocaText seasonRewardsAlert;
        public LocaText seasonRewardsDescription;
        public AlertSeverity seasonRewardsSeverity = AlertSeverity.Warning;
        public float seasonRewardsShowDelay;
        public int seasonRewardsActiveUntilWinGames;
        public bool seasonRewardsForceForFirstTut;
        public bool seasonRewardsForceForSecondTut;

        [Header("Newcomers")]
        [AllowedNull] public Sprite newcomersIcon;

        public LocaText newcomersAlert;
        public LocaText newcomersDescription;
        public AlertSeverity newcomersSeverity = AlertSeverity.Warning;
        public float newcomersShowDelay;
        public int newcomersActiveUntilWinGames;
        public bool newcomersForceForFirstTut;
        public bool newcomersForceForSecondTut;

        [Header("Reputation Rewards")]
        [AllowedNull] public Sprite reputationRewardIcon;

        public LocaText reputationRewardsAlert;
        public LocaText reputationRewardsDescription;

        public AlertSeverity reputationRewardSeverity = AlertSeverity.Warning;
        public float reputationRewardsShowDelay;
        public int reputationRewardsActiveUntilWinGames;

        public bool reputationRewardsForceForFirstTut;
        public bool reputationRewardsForceForSecondTut;

        /// <summary>
        /// Deadly hostility has a win-games count but no tutorial flags.
        /// </summary>
        [Header("DeadlyHostility")]
        [AllowedNull] public Sprite deadlyHostilityIcon;

        public LocaText deadlyHostilityAlert;
        public LocaText deadlyHostilityDescription;
        public AlertSeverity deadlyHostilitySeverity = AlertSeverity.Warning;
        public float deadlyHostilityShowDelay;
        public int deadlyHostilityActiveUntilWinGames;

        [Header("Resolve")]
        public float lowResolveMinToAlert;

        public float lowResolveMinToResolve;
        public LocaText lowResolveAlert;
        public LocaText lowResolveDescription;
        public AlertSeverity lowResolveSeverity = AlertSeverity.Warning;

        [Header("Trade Routes")]
        [AllowedNull] public Sprite tradeRouteCompletedIcon;

        public LocaText tradeRouteCompletedAlert;
        public AlertSeverity tradeRouteCompletedSeverity = AlertSeverity.Info;

        [Header("News")]
        public bool fireDownActive = true;

        public bool villagerLossActive = true;
        public bool timeSpentActive = true;

        [Header("News Icons")]
        public Sprite fireDownIcon;

        public Sprite villagerLossIcon;
        public Sprite villagerSavedIcon;

        [Header("News Texts")]
        public LocaText timeSpentAlert;

        [Header("News Config")]
        public float dismissNewsInTutorialAfter = 30;
    }

    /// <summary>
    /// Serializable lets Unity store each entry inline in the owning asset's array, so entries have
    /// no asset files of their own and are edited element by element.
    /// </summary>
    [Serializable]
    public class GoodMonitorConfig {
        public GoodModel good;
        [AllowedNull] public Sprite icon;
        public int minToAlert;
        public int minToResolve;
        public int activeUntilWinGames;
        public bool forceForFirstTut;
        public bool forceForSecondTut;
        /// <summary>
        /// Both open targets may be left empty, so one entry can name a building category, a good
        /// category, both or neither.
        /// </summary>
        [AllowedNull] public BuildingCategoryModel categoryToOpen;
        [AllowedNull] public GoodCategoryModel goodCategoryToOpen;

        public LocaText alert;
        public LocaText description;
        public AlertSeverity severity = AlertSeverity.Warning;
    }

    [Serializable]
    public class GoodCategoryMonitorConfig {
        /// <summary>
        /// Keyed by a ModelTag instead of a GoodModel, and it opens a BuildingModel rather than a
        /// category.
        /// </summary>
        public ModelTag tag;
        [AllowedNull] public Sprite icon;
        public int minToAlert;
        public int minToResolve;
        public BuildingModel toOpen;

        public LocaText alert;
        public LocaText description;
        public AlertSeverity severity = AlertSeverity.Warning;
    }

    [Serializable]
    public class BuildingAmountMonitorConfig {
        public BuildingModel building;
        [AllowedNull] public Sprite icon;
        public int minToAlert;
        public int minToResolve;
        public int activeUntilWinGames;
        public bool forceForFirstTut;
        public bool forceForSecondTut;

        public float showDelay;
        /// <summary>
        /// Unlike the optional targets in GoodMonitorConfig, this category carries no AllowedNull
        /// mark; this entry type also has a showDelay.
        /// </summary>
        public BuildingCategoryModel categoryToOpen;

        public LocaText alert;
        public LocaText description;
        public AlertSeverity severity = AlertSeverity.Warning;
    }

    [Serializable]
    public class ProfessionAmountMonitorConfig {
        public ProfessionModel profession;
        public BuildingModel associatedBuilding;
        [AllowedNull] public Sprite icon;
        public int minToAlert;
        public int minToResolve;
        public int activeUntilWinGames;
        public bool forceForFirstTut;
        public bool forceForSecondTut;

        public float showDelay;

        public LocaText alert;
        public LocaText description;
        /// <summary>
        /// Apart from severity, the only entry field here whose default is not 0, false or null.
        /// </summary>
        public int minBuildings = 2;
        public AlertSeverity severity = AlertSeverity.Warning;
    }
}
