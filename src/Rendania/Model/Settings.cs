/*
 * Central settings asset. It references every config object and every catalog of game models,
 * along with general tuning values and colors, and offers lookups by name over those catalogs.
 * Each lookup pairs a public array with its own ModelCache and passes that array on every call.
 * Editor tools reach the asset through LoadEditorSettings, which loads it from Resources and keeps
 * it in a static field. Seasonal effects are split over two catalogs, and GetSeasonalEffect
 * chooses between them by name.
 */
using Rendania.Buildings;
using Rendania.Characters.Villagers;
using Rendania.Controller.Generator;
using Rendania.Model.Configs;
using Rendania.Model.Configs.CustomGame;
using Rendania.Model.Goals;
using Rendania.Model.Meta;
using Rendania.Model.Orders;
using Rendania.Model.Trade;
using Rendania.Model.Twitch;
using Rendania.WorldMap;
using Rendania.WorldMap.Model;
using UnityEngine;

namespace Rendania.Model
{
  [CreateAssetMenu(menuName = "Rendania/Settings/Settings")]
  public class Settings : SO
  {
    /// <summary>
    /// Path given to Resources.Load. If the asset is moved or renamed without updating this path,
    /// the load returns null.
    /// </summary>
    public const string ResourcesPath = "Settings";

    /// <summary>
    /// Config assets that other models read through this asset. For example, metaConfig supplies
    /// the experience good that ExpMetaRewardModel uses for its text and icon.
    /// </summary>
    [Header("Configs")]
    public MetaConfig metaConfig;
    public WorldConfig worldConfig;
    public InfluencesConfig influencesConfig;
    public EmbarkConfig embarkConfig;
    public CustomGameConfig customGameConfig;
    public ChallengeConfig challengeConfig;
    public TutorialsConfig tutorialsConfig;
    public TooltipsConfig tooltipsConfig;
    public TipsConfig tipsConfig;
    public LocaConfig locaConfig;
    public VotingConfig votingConfig;
    public SavesSupportConfig savesSupportConfig;
    public PlatformsConfig platformsConfig;
    public PluginsConfig pluginsConfig;
    public TwitchConfig twitchConfig;
    public MonitorsConfig monitorsConfig;
    public OrdersConfig ordersConfig;
    public ResolveConfig resolveConfig;
    public BlightConfig blightConfig;
    public RainpunkConfig rainpunkConfig;
    public AltarConfig altarConfig;
    public TradeRoutesConfig tradeRoutesConfig;
    public AnalyticsConfig analyticsConfig;
    public LogisticConfig logisticConfig;
    public ConditionsConfig conditionsConfig;

    [Header("General")]
    public int gameplayRaces = 3;
    public float backButtonCooldown = 0.2f;
    /// <summary>
    /// These two flags switch refunds for removed buildings and for removed constructions
    /// separately. Both default to on.
    /// </summary>
    public bool RefundRemovedBuilding = true;
    public bool RefundRemovedConstruction = true;
    /// <summary>
    /// The good used as currency in trade.
    /// </summary>
    public GoodModel tradeCurrency;
    public ProfessionModel DefaultProfession;
    public WikiTopic seasonEffectsTopic;
    public LabelModel simpleSeasonEffectsLabel;

    [Header("Rewards Colors")]
    public Color RewardColorCommonPositive;
    public Color RewardColorCommonNegative;
    public Color RewardColorBuildings;
    public Color RewardColorComposite;
    public Color RewardColorExplosion;
    public Color RewardColorFuelRate;
    public Color RewardColorGladeInfo;
    public Color RewardColorNeedPerk;
    public Color RewardColorPositiveResolveEffect;
    public Color RewardColorNegativeResolveEffect;
    public Color RewardColorNewYearEffectMultiplayer;
    public Color RewardColorNewcomersRaceBonus;
    public Color RewardColorPauseBlock;
    public Color RewardColorProductionSpeed;
    public Color RewardColorRawGood;
    public Color RewardColorVillagers;

    [Header("Glades Colors")]
    public Color RewardGladeColor;
    public Color DepositGladeColor;
    public Color ThreatGladeColor;
    public Color DangerousThreatGladeColor;

    [Header("Models")]
    public GoodModel[] Goods;
    public GoodCategoryModel[] GoodsCategories;
    public WaterModel[] Waters;
    public BuildingModel[] Buildings;
    public WorkshopModel[] workshops;
    public RaceModel[] Races;
    public CartModel[] carts;
    public ProfessionModel[] Professions;
    public VillagerPerkModel[] villagersPerks;
    public ResolveEffectModel[] resolveEffects;
    public EffectModel[] effects;
    public AltarEffectModel[] altarEffects;
    public HubTier[] hubsTiers;
    public RelicModel[] relics;
    public OrderModel[] orders;
    public TraderModel[] traders;
    public MetaCurrencyModel[] metaCurrencies;
    public MetaRewardModel[] metaRewards;
    public GoalModel[] goals;
    public WikiTopic[] wikiTopics;
    public TwitchFactionModel[] twitchFactions;

    [Header("Recipes")]
    public WorkshopRecipeModel[] workshopRecipes;
    public FarmRecipeModel[] farmRecipes;
    public CollectorRecipeModel[] collectorRecipes;
    public GathererHutRecipeModel[] gathererHutRecipes;
    public BlightPostRecipeModel[] blightPostRecipes;

    [Header("Seasons")]
    public SimpleSeasonalEffectModel[] simpleSeasonalEffects;
    public ConditionalSeasonalEffectModel[] conditionalSeasonalEffects;

    [Header("World")]
    public BiomeModel[] biomes;
    public MapData[] maps;
    public DifficultyModel[] difficulties;
    public FactionModel[] factions;
    public ModifierModel[] modifiers;
    public ChallangeModifierModel[] challangeModifiers;
    public WorldEventModel[] worldEvents;
    public CapitalStructureModel[] capitalStructures;
    public CapitalUpgradeModel[] capitalUpgrades;

    /// <summary>
    /// Static, so it is shared by every instance. Only LoadEditorSettings assigns it.
    /// </summary>
    static Settings editorSettings;

    /// <summary>
    /// One readonly cache per catalog that is looked up. Each cache is used only with its matching
    /// array, and that array is passed in on every Get or Contains call.
    /// </summary>
    readonly ModelCache<GoodModel> goodsCache = new ModelCache<GoodModel>();
    readonly ModelCache<BuildingModel> buildingsCache = new ModelCache<BuildingModel>();
    readonly ModelCache<WorkshopRecipeModel> workshopRecipesCache = new ModelCache<WorkshopRecipeModel>();
    readonly ModelCache<FarmRecipeModel> farmRecipesCache = new ModelCache<FarmRecipeModel>();
    readonly ModelCache<CollectorRecipeModel> collectorRecipesCache = new ModelCache<CollectorRecipeModel>();
    readonly ModelCache<GathererHutRecipeModel> gathererHutRecipesCache = new ModelCache<GathererHutRecipeModel>();
    readonly ModelCache<BlightPostRecipeModel> blightPostRecipesCache = new ModelCache<BlightPostRecipeModel>();
    readonly ModelCache<RaceModel> racesCache = new ModelCache<RaceModel>();
    readonly ModelCache<CartModel> cartsCache = new ModelCache<CartModel>();
    readonly ModelCache<ProfessionModel> professionsCache = new ModelCache<ProfessionModel>();
    readonly ModelCache<VillagerPerkModel> villagersPerksCache = new ModelCache<VillagerPerkModel>();
    readonly ModelCache<ResolveEffectModel> resolveEffectsCache = new ModelCache<ResolveEffectModel>();
    readonly ModelCache<EffectModel> effectsCache = new ModelCache<EffectModel>();
    readonly ModelCache<AltarEffectModel> altarEffectsCache = new ModelCache<AltarEffectModel>();
    readonly ModelCache<RelicModel> relicsCache = new ModelCache<RelicModel>();
    readonly ModelCache<OrderModel> ordersCache = new ModelCache<OrderModel>();
    readonly ModelCache<TraderModel> tradersCache = new ModelCache<TraderModel>();
    readonly ModelCache<MetaCurrencyModel> metaCurrenciesCache = new ModelCache<MetaCurrencyModel>();
    readonly ModelCache<MetaRewardModel> metaRewardsCache = new ModelCache<MetaRewardModel>();
    readonly ModelCache<GoalModel> goalsCache = new ModelCache<GoalModel>();
    readonly ModelCache<WikiTopic> wikiTopicsCache = new ModelCache<WikiTopic>();
    readonly ModelCache<SimpleSeasonalEffectModel> simpleSeasonalEffectsCache = new ModelCache<SimpleSeasonalEffectModel>();
    readonly ModelCache<ConditionalSeasonalEffectModel> conditionalSeasonalEffectsCache = new ModelCache<ConditionalSeasonalEffectModel>();
    readonly ModelCache<BiomeModel> biomesCache = new ModelCache<BiomeModel>();
    readonly ModelCache<MapData> mapsCache = new ModelCache<MapData>();
    readonly ModelCache<FactionModel> factionsCache = new ModelCache<FactionModel>();
    readonly ModelCache<ModifierModel> modifiersCache = new ModelCache<ModifierModel>();
    readonly ModelCache<ChallangeModifierModel> challangeModifiersCache = new ModelCache<ChallangeModifierModel>();
    readonly ModelCache<WorldEventModel> worldEventsCache = new ModelCache<WorldEventModel>();
    readonly ModelCache<CapitalUpgradeModel> capitalUpgradesCache = new ModelCache<CapitalUpgradeModel>();

    // The settings asset as the editor tools see it, also outside of a running game; reloaded on demand.
    public static Settings LoadEditorSettings(bool forceReload)
    {
      // Loads the asset on the first call or when forced, and otherwise returns the stored one. If
      // the load yields null, the null check triggers another load on the next call.
      if (forceReload || editorSettings == null)
        editorSettings = Resources.Load<Settings>(ResourcesPath);

      return editorSettings;
    }

    /// <summary>
    /// Lookup of a good model by name.
    /// </summary>
    public GoodModel GetGood(string name) => goodsCache.Get(Goods, name);
    /// <summary>
    /// Goes through the Good's name field, so a Good and its name string resolve to the same model.
    /// </summary>
    public GoodModel GetGood(Good good) => GetGood(good.name);
    /// <summary>
    /// Lets callers test whether a good name is present before calling GetGood.
    /// </summary>
    public bool ContainsGood(string name) => goodsCache.Contains(Goods, name);

    /// <summary>
    /// Building models are looked up by name from Buildings.
    /// </summary>
    public BuildingModel GetBuilding(string name) => buildingsCache.Get(Buildings, name);

    /// <summary>
    /// Each recipe getter searches only its own catalog. A farm recipe name passed to
    /// GetWorkshopRecipe is looked up in workshopRecipes.
    /// </summary>
    public WorkshopRecipeModel GetWorkshopRecipe(string name) => workshopRecipesCache.Get(workshopRecipes, name);
    public FarmRecipeModel GetFarmRecipe(string name) => farmRecipesCache.Get(farmRecipes, name);
    public CollectorRecipeModel GetCollectorRecipe(string name) => collectorRecipesCache.Get(collectorRecipes, name);
    public GathererHutRecipeModel GetGathererHutRecipe(string name) => gathererHutRecipesCache.Get(gathererHutRecipes, name);
    public BlightPostRecipeModel GetBlightPostRecipe(string name) => blightPostRecipesCache.Get(blightPostRecipes, name);

    /// <summary>
    /// Race, cart, profession, villager perk and resolve effect lookups each use their own cache.
    /// </summary>
    public RaceModel GetRace(string name) => racesCache.Get(Races, name);
    public CartModel GetCart(string name) => cartsCache.Get(carts, name);
    public ProfessionModel GetProfessionModel(string name) => professionsCache.Get(Professions, name);
    public VillagerPerkModel GetVillagerPerk(string name) => villagersPerksCache.Get(villagersPerks, name);
    /// <summary>
    /// Resolve effects come from their own catalog, separate from the general effects array.
    /// </summary>
    public ResolveEffectModel GetResolveEffect(string name) => resolveEffectsCache.Get(resolveEffects, name);

    /// <summary>
    /// Effect models are looked up by name from the effects catalog.
    /// </summary>
    public EffectModel GetEffect(string name) => effectsCache.Get(effects, name);
    /// <summary>
    /// Membership test over the effects catalog.
    /// </summary>
    public bool ContainsEffect(string name) => effectsCache.Contains(effects, name);

    /// <summary>
    /// Altar effects have their own catalog and cache, apart from the general effects.
    /// </summary>
    public AltarEffectModel GetAltarEffect(string name) => altarEffectsCache.Get(altarEffects, name);
    public bool ContainsAltarEffect(string name) => altarEffectsCache.Contains(altarEffects, name);

    /// <summary>
    /// Relic, order and trader lookups by name.
    /// </summary>
    public RelicModel GetRelic(string name) => relicsCache.Get(relics, name);
    public OrderModel GetOrder(string name) => ordersCache.Get(orders, name);
    public TraderModel GetTrader(string name) => tradersCache.Get(traders, name);

    /// <summary>
    /// Meta currencies come with both a getter and a membership test.
    /// </summary>
    public MetaCurrencyModel GetMetaCurrency(string name) => metaCurrenciesCache.Get(metaCurrencies, name);
    public bool ContainsMetaCurrency(string name) => metaCurrenciesCache.Contains(metaCurrencies, name);

    /// <summary>
    /// MetaRewardModel.Consume and the other reward methods store these names in the meta state.
    /// Callers resolve a stored name back to its model here.
    /// </summary>
    public MetaRewardModel GetMetaReward(string name) => metaRewardsCache.Get(metaRewards, name);
    public bool ContainsMetaReward(string name) => metaRewardsCache.Contains(metaRewards, name);

    /// <summary>
    /// Goal models are looked up by name, and a membership test is offered as well.
    /// </summary>
    public GoalModel GetGoal(string name) => goalsCache.Get(goals, name);
    public bool ContainsGoal(string name) => goalsCache.Contains(goals, name);

    /// <summary>
    /// Wiki topics offer only a membership test; this class has no getter for them.
    /// </summary>
    public bool ContainsWikiTopic(string name) => wikiTopicsCache.Contains(wikiTopics, name);

    /// <summary>
    /// Lookup within the simple seasonal effects only.
    /// </summary>
    public SimpleSeasonalEffectModel GetSimpleSeasonalEffect(string name) =>
      simpleSeasonalEffectsCache.Get(simpleSeasonalEffects, name);

    /// <summary>
    /// Lookup within the conditional seasonal effects only.
    /// </summary>
    public ConditionalSeasonalEffectModel GetConditionalSeasonalEffect(string name) =>
      conditionalSeasonalEffectsCache.Get(conditionalSeasonalEffects, name);

    /// <summary>
    /// Checks the simple catalog first. A name found there returns the simple effect, even if the
    /// conditional catalog also has it. Any other name, including one found in neither catalog,
    /// goes to GetConditionalSeasonalEffect.
    /// </summary>
    public ISeasonalEffectModel GetSeasonalEffect(string name) =>
      simpleSeasonalEffectsCache.Contains(simpleSeasonalEffects, name)
        ? GetSimpleSeasonalEffect(name)
        : GetConditionalSeasonalEffect(name);

    /// <summary>
    /// Biome and map lookups by name.
    /// </summary>
    public BiomeModel GetBiome(string name) => biomesCache.Get(biomes, name);
    public MapData GetMap(string name) => mapsCache.Get(maps, name);

    /// <summary>
    /// Factions come with a getter and a membership test.
    /// </summary>
    public FactionModel GetFaction(string name) => factionsCache.Get(factions, name);
    public bool ContainsFaction(string name) => factionsCache.Contains(factions, name);

    /// <summary>
    /// Modifier, challenge modifier and world event lookups. Each searches its own catalog.
    /// </summary>
    public ModifierModel GetModifier(string name) => modifiersCache.Get(modifiers, name);
    public ChallangeModifierModel GetChallangeModifier(string name) => challangeModifiersCache.Get(challangeModifiers, name);
    public WorldEventModel GetWorldEvent(string name) => worldEventsCache.Get(worldEvents, name);

    /// <summary>
    /// Capital upgrades have a getter and a membership test, unlike capitalStructures.
    /// </summary>
    public CapitalUpgradeModel GetCapitalUpgrade(string name) => capitalUpgradesCache.Get(capitalUpgrades, name);
    /// <summary>
    /// Membership test over capitalUpgrades, using the same cache as GetCapitalUpgrade.
    /// </summary>
    public bool ContainsCapitalUpgrade(string name) => capitalUpgradesCache.Contains(capitalUpgrades, name);
  }
}
