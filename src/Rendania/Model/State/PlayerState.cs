/*
 * Defines the serializable data for a game's stats, active effects, engine clock, camera, trade,
 * reputation and cornerstone picks, newcomers, hostility, seasonal effects and glades, together
 * with a Newtonsoft.Json dictionary converter. Dictionaries keyed by HostilitySource are written
 * as arrays of key/value pairs by DictionaryConverter and read back into dictionaries.
 * OnDeserialized hooks in EffectsState and HostilityState then rebuild those dictionaries with
 * HostilitySourceComparer. Rate multipliers start at 1 and additive bonuses at 0, so a fresh
 * EffectsState changes nothing. The pick states expose IPickState properties marked JsonIgnore, so
 * only their backing fields are saved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Rendania.Buildings;
using Rendania.Characters.Villagers;
using Rendania.Controller.Generator;
using Rendania.Controller.Utils.Unity;
using Rendania.Model.Orders;
using Rendania.View.HUD;
using Rendania.WorldMap;
using Newtonsoft.Json;
using UnityEngine;

namespace Rendania.Model.State
{
    /// <summary>
    /// Counters for one game. Numbers start at 0 and collections start empty.
    /// </summary>
    public class GameStats
    {
        public int discoveredGlades;
        public float goodsSoldInAmbers;
        public float tradeValueInAmbers;
        public int discoveredDangerousGlades;
        public int discoveredForbiddenGlades;
        public float maxReputationPenalty;
        public int deadVillagers;
        public int leftVillagers;
        public int resourcesRemoved;
        public int depositsRemoved;
        public int tradeRoutesStarted;
        public int tradeRoutesCollected;
        public int cystsSpawned;
        public int cystsRemoved;
        public int cystsBurned;
        public int wildcardsGained;

        /// <summary>
        /// String-keyed tallies. A key that has never been counted is absent rather than 0, so
        /// reading it with the indexer throws KeyNotFoundException; callers need TryGetValue or
        /// ContainsKey first.
        /// </summary>
        public Dictionary<string, int> producedGoods = new Dictionary<string, int>();
        public Dictionary<string, int> producedCycles = new Dictionary<string, int>();
        public Dictionary<string, int> satisfiedNeeds = new Dictionary<string, int>();
        public Dictionary<string, int> waterUsed = new Dictionary<string, int>();
        public List<string> relicsResolved = new List<string>();
    }

    /// <summary>
    /// Accumulated modifiers from active effects, mostly string-keyed maps, lists of owner or
    /// effect names, and scalar rates and bonuses. A new instance is neutral: every multiplier is 1
    /// and every additive bonus is 0.
    /// </summary>
    public class EffectsState
    {
        public Dictionary<string, int> rawGoodsProductionBonus = new Dictionary<string, int>();
        public Dictionary<string, float> buildingPercentageProductionBonus = new Dictionary<string, float>();
        public Dictionary<string, float> buildingPercentageExtraProductionBonus = new Dictionary<string, float>();
        public Dictionary<string, float> recipesTagsPercentageProductionBonus = new Dictionary<string, float>();
        public Dictionary<string, float> recipesTagsProductionRateBonus = new Dictionary<string, float>();
        public Dictionary<string, int> professionsBonusCapacity = new Dictionary<string, int>();
        public Dictionary<string, int> buildingRawStorageBonus = new Dictionary<string, int>();
        public Dictionary<string, float> buildingPercentageProductionRateBonus = new Dictionary<string, float>();
        public Dictionary<string, float> traderSellPriceRates = new Dictionary<string, float>();
        public Dictionary<string, int> newcomersRaceBonus = new Dictionary<string, int>();
        public Dictionary<string, float> chanceForExtraConsumption = new Dictionary<string, float>();
        public Dictionary<string, float> chanceForNoConsumption = new Dictionary<string, float>();
        public Dictionary<string, List<string>> villagerPerksForNeeds = new Dictionary<string, List<string>>();
        public Dictionary<string, float> relicsWorkingTimeRateByLabel = new Dictionary<string, float>();
        public Dictionary<string, int> housesBonusCapacity = new Dictionary<string, int>();
        public Dictionary<string, float> relicsExtraRewardsChanceBonusByLabel = new Dictionary<string, float>();

        /// <summary>
        /// DictionaryConverter stores this map as a list of key/value pairs, so each
        /// HostilitySource key is written as a value inside its pair rather than as a JSON property
        /// name.
        /// </summary>
        [JsonConverter(typeof(DictionaryConverter<HostilitySource, int>))]
        public Dictionary<HostilitySource, int> hostilitySourceChanges = new Dictionary<HostilitySource, int>();

        /// <summary>
        /// Same pair-list storage as hostilitySourceChanges. Each value is a list of strings.
        /// </summary>
        [JsonConverter(typeof(DictionaryConverter<HostilitySource, List<string>>))]
        public Dictionary<HostilitySource, List<string>> hostilitySourceBlocks = new Dictionary<HostilitySource, List<string>>();

        public List<Good> goodsPerMinute = new List<Good>();
        public Dictionary<string, int> waterPerMinute = new Dictionary<string, int>();
        public Dictionary<string, float> waterPerMinuteProgress = new Dictionary<string, float>();
        public List<TimedGoodsEffectState> goodsToRemove = new List<TimedGoodsEffectState>();
        public List<string> gladeInfoOwners = new List<string>();
        public List<string> extraGladesEffects = new List<string>();
        public List<string> dangerousGladeInfoBlocksOwners = new List<string>();
        public List<string> pauseBlockOwners = new List<string>();
        public List<string> hearthSacrificeBlockOwners = new List<string>();
        public List<string> villagerDeathEffectBlockOwners = new List<string>();
        public List<string> villagersGlobalPerks = new List<string>();
        public List<string> villagersFoodPerks = new List<string>();
        public List<string> spawnBuildingOnDeathEffects = new List<string>();
        public List<string> spawnDepositOnDeathEffects = new List<string>();
        public List<string> additionalDeathEffects = new List<string>();
        public List<string> traderAssaultExtraConsequence = new List<string>();
        public List<string> traderLocks = new List<string>();
        public List<string> routesLocks = new List<string>();
        public List<string> ordersLocks = new List<string>();

        public List<string> leavingLocks = new List<string>();
        public List<string> reputationFromResolveLocks = new List<string>();
        public List<string> favoringLocks = new List<string>();
        public List<string> consumptionControlLocks = new List<string>();

        public List<string> movingBuildingsLocks = new List<string>();
        public List<string> movingAllBuildingsEnablers = new List<string>();
        public List<string> traderAttackPenaltiesLocks = new List<string>();
        public List<string> seasonChangeLocks = new List<string>();
        public List<string> saveVillagersForGoodsEffects = new List<string>();
        public List<string> lockedEffectsTags = new List<string>();
        /// <summary>
        /// Keyed by string. A new PerkState has stacks 1 and endTime 0, and its name field is
        /// separate from the key.
        /// </summary>
        public Dictionary<string, PerkState> perks = new Dictionary<string, PerkState>();

        /// <summary>
        /// Multipliers default to 1, the neutral value for multiplication. With a default of 0, any
        /// quantity scaled by them would become 0.
        /// </summary>
        public float plantingSpeed = 1;
        public float harvestingSpeed = 1;
        public float fuelConsumptionSpeed = 1;
        public float hearthSacraficeTimeRate = 1;
        public float constructionSpeed = 1;
        public float constructionCost = 1;
        public float relicsWorkingTimeRate = 1;
        public float grassAmountRatio = 1;
        public float drizzleLength = 1;
        public float clearanceleLength = 1;
        public float stormLength = 1;
        public float resolveToReputationRatio = 1;
        public float leavingRate = 1;
        public float newcommersGoodsRate = 1;
        public float traderGlobalSellPriceRate = 1;
        public float tradeRoutesSpeed = 1;
        public float villagersBreakTimeRate = 1;
        public float globalSpeedFactor = 1;
        public float roadsSpeedFactor = 1;
        public float offroadSpeedFacotr = 1;
        public float resolveNegativeChangeRate = 1;
        public float tradersIntervalRate = 1;
        public float newcomersIntervalRate = 1;
        public float enginesBlightRate = 1f;
        /// <summary>
        /// Tick times and additive bonuses default to 0, the neutral value for addition.
        /// </summary>
        public float nextGoodsPerMinTick;
        public float lastWaterPerMinTick;
        public float globalBlightRateBonus;
        public float globalProductionRateBonus;
        public float globalExtraProductionChanceBonus;
        public float relicsBonusDangerousWorkingTimeRate;
        public float relicsExtraRewardsChance;
        public float relicsDangerousExtraRewardsChance;
        public float bonusReputationPenaltyPerReputation;
        public float bonusBuildingsRefundRate;
        public float bonusHearthCorruptionRate;
        public float bonusCystBurningTime;

        /// <summary>
        /// newYearEffectMultiplayer and hungerMultiplier are integer multipliers and start at 1.
        /// The remaining ints below are additive and start at 0.
        /// </summary>
        public int newYearEffectMultiplayer = 1;
        public int globalBonusCapacity;
        public int hungerMultiplier = 1;
        public int bonusWaterTanksCapacity;
        public int bonusHearthRange;
        public int globalStoragesBonusCapacity;
        public int globalHousesBonusCapacity;
        public int hearthBonusHP;
        public int reputationRewardRerollBonusCost;
        public int newcomersBonus;
        public int smallDepositsChargesBonus;
        public int largeDepositsChargesBonus;
        public int bonusTradeRoutes;
        public int bonusReputationRewardsOptions;
        public int bonusSeasonalRewardsOptions;
        public int bonusOrdersOptions;
        public int bonusTimedOrdersAmount;
        public int bonusGracePeriod;
        public int bonusTraderMerchSlots;
        public int bonusTradeRoutesRewards;
        public int bonusTradeRoutesFuel;
        public int wildcardPicks;
        public int bonusCorruptionPerRemovedCyst;
        public int bonusSacrificeStacks;
        
        public bool altarActive;

        /// <summary>
        /// Newtonsoft.Json calls this after filling the object, because it honours
        /// OnDeserializedAttribute. Both hostility maps are rebuilt so that lookups after loading
        /// go through HostilitySourceComparer, whatever comparer the converter's dictionary used. A
        /// map that came back null is skipped and stays null.
        /// </summary>
        [OnDeserialized]
        void OnDeserialized(StreamingContext context)
        {
            if (hostilitySourceChanges is not null)
            {
                // Copies every pair into a new dictionary that uses the comparer. The old instance
                // is replaced, so references taken to it earlier no longer point at the field's
                // contents.
                hostilitySourceChanges = hostilitySourceChanges.ToDictionary(
                    p => p.Key,
                    p => p.Value,
                    new HostilitySourceComparer()
                );
            }
            
            if (hostilitySourceBlocks is not null)
            {
                hostilitySourceBlocks = hostilitySourceBlocks.ToDictionary(
                    p => p.Key,
                    p => p.Value,
                    new HostilitySourceComparer()
                );
            }
        }
    }

    public class EngineState
    {
        public long startTime;
        public float time;
        public float unscaledTime;
        /// <summary>
        /// timeScale has no initializer, so a freshly created EngineState holds 0 here until it is
        /// assigned.
        /// </summary>
        public float timeScale;
        public int lastId;
    }

    public class CameraState
    {
        /// <summary>
        /// Vector3 and Quaternion are Unity structs stored by value. A default Quaternion is all
        /// zeros, not the identity rotation, so rotation must be set before use.
        /// </summary>
        public Vector3 position;
        public Quaternion rotation;
        public float zoom;
    }

    public class ReputationRewardsState
    {
        /// <summary>
        /// Starts at Constants.Vector2IntNone rather than the default (0,0), so a fresh state is
        /// not mistaken for a real range at zero.
        /// </summary>
        public Vector2Int currentRange = Constants.Vector2IntNone;
        public List<string> currentRangeUsedSets = new List<string>();
        public List<string> pickedSets = new List<string>();

        public bool initialReputationPicksGranted;
        public int lastGrantedReputationReward;
        public int lastGrantedPenaltyLowering;

        public int currentRerolls;
        public int picksLeft;
        public int wildPicksLeft;
        public string currentSet;
        public ReputationPickState currentPick;
    }

    /// <summary>
    /// Serializes only isWild, id and options. The IPickState members are JsonIgnore views over
    /// them: Id returns id, OptionsAmount returns options.Count (which throws if options is null),
    /// and Type is always Building.
    /// </summary>
    public class ReputationPickState : IPickState
    {
        public bool isWild;
        public int id;
        public List<ReputationReward> options;

        [JsonIgnore] public int Id { get => id; }
        [JsonIgnore] public int OptionsAmount => options.Count;
        [JsonIgnore] public PickStateType Type => PickStateType.Building;
    }

    public class ReputationReward
    {
        public string building;
        public string set;
    }

    public class GameplayState
    {
        public int year;
        public Season season;
        public SeasonQuarter quarter;

        public float lastSeasonChange;
        public float lastNewcomers;
        public bool finishedTutorial;
        
        public int cornerstonesRerollsLeft;
        public GameDate lastCornerstonePickDate;
        /// <summary>
        /// Starts empty; lastCornerstonePickDate and cornerstonesRerollsLeft have no initializer.
        /// </summary>
        public List<RewardPickState> currentCornerstonePicks = new List<RewardPickState>();
    }

    /// <summary>
    /// Used as a pick state: Id returns id and Type is always Newcomers. OptionsAmount reads
    /// current.Count, and current has no initializer, so calling it before current is assigned
    /// throws.
    /// </summary>
    public class NewcomersState : IPickState
    {
        public int id;
        public float lastNewcomers;
        public float travelProgress;
        public int currentNewcomersSeed;

        public List<NewcomersGroup> current;

        [JsonIgnore] public int Id => id;
        [JsonIgnore] public int OptionsAmount => current.Count;
        [JsonIgnore] public PickStateType Type => PickStateType.Newcomers;
    }

    public class NewcomersGroup
    {
        public Dictionary<string, int> races = new Dictionary<string, int>();
        public List<Good> goods = new List<Good>();

        /// <summary>
        /// Adds amount to the count stored under race.Name, creating the entry at 0 first. An
        /// amount of 0 returns before touching the map, so no empty entry appears. For example,
        /// Add(r) twice gives races[r.Name] == 2, and a later Add(r, -1) leaves 1. A null race
        /// throws when Name is read.
        /// </summary>
        public void Add(RaceModel race, int amount = 1)
        {
            if (amount == 0)
            {
                return;
            }

            if (!races.ContainsKey(race.Name))
            {
                races.Add(race.Name, 0);
            }

            races[race.Name] += amount;
        }
    }

    public class GameObjectivesState
    {
        public bool finished;
        public float reputation;
        public float reputationPenalty;
        /// <summary>
        /// Starts at 1 as a multiplier, while the other objective fields start at 0 or false.
        /// </summary>
        public float reputationPenaltyRate = 1;
        public float gracePeriodLeft;
        public bool hasWon;
        public bool hasLost;
    }

    public class OrdersState
    {
        public List<OrderState> currentOrders;
    }

    public class AltarChargesState
    {
        /// <summary>
        /// villagersAllowed starts true, and lastPickedCharge starts at -1 so a fresh state does
        /// not match a pick of 0. The three string lists start null.
        /// </summary>
        public bool villagersAllowed = true;
        public int lastPickedCharge = -1;
        public List<string> allowedCurrency;
        public List<string> allowedRaces;
        public List<string> currentPick;
    }

    public class TradeState
    {
        public List<string> assaultedTraders = new List<string>();
        public List<RouteState> routes = new List<RouteState>();

        public float lastArrival;
        public float lastDeparture;
        public int forceArrivalUsages;
        public string lastTrader;
        public int progressOffset;
        /// <summary>
        /// visit and tradeTowns have no initializer and are null on a new TradeState, while both
        /// lists above start empty.
        /// </summary>
        public TraderVisitState visit;
        public int unseenCompletedTradeRoutes;
        public List<TradeTownState> tradeTowns;
    }

    public class TradeTownState
    {
        public int distance;
        public string townName;
        public bool hasStaticName;
        public string biome;
        public string faction;
        public int bonusRoutes;
        public int standingLevel;
        public bool isMaxStanding;
        public int currentStandingOffers;
        public int offersForLevelUp;
        public List<TownOfferState> offers = new List<TownOfferState>();
    }

    public class TownOfferState
    {
        public string townName;
        public bool hasStaticName;
        public Good good;
        public int fuel;
        /// <summary>
        /// An offer counts as one unit unless amount is set otherwise. price and fuel start at 0.
        /// </summary>
        public int amount = 1;
        public int price;
        public float travelTime;
        public bool accpeted;
    }

    public class RouteState
    {
        public string townName;
        public bool hasStaticName;
        /// <summary>
        /// good, fuel and price are each a Good value, unlike TownOfferState, where fuel and price
        /// are plain ints.
        /// </summary>
        public Good good;
        public Good fuel;
        public Good price;
        public float travelTime;
        public float startTime;
        public float progress;
    }

    public class TraderVisitState
    {
        public float travelStartTime;
        public float travelRawDuration;
        public float travelProgress;
        public bool forced;
        public string trader;
        public Good[] goods;
        public Dictionary<string, bool> effects;
    }

    public class ResolveEffectState
    {
        /// <summary>
        /// A newly created effect counts as one stack. endTime starts at 0.
        /// </summary>
        public int stacks = 1;
        public float endTime;
    }

    public class PerkState
    {
        public string name;
        public bool hidden;
        public int stacks = 1;
        public float endTime;
    }

    public class TrendsState
    {
        /// <summary>
        /// Both maps start empty. Each array's length is set by whoever adds the entry.
        /// </summary>
        public Dictionary<string, int[]> goodsTrends = new Dictionary<string, int[]>();
        public Dictionary<string, int[]> goodsCategoriesTrends = new Dictionary<string, int[]>();
        public int totalTicks;
        public int indexPointer;
        public float lastUpdate;
    }

    public class SeasonalEffectsState
    {
        public Dictionary<string, SeasonalEffectState> effects = new Dictionary<string, SeasonalEffectState>();
        /// <summary>
        /// Starts null, and each element of the array is itself a list that must be created before
        /// use.
        /// </summary>
        public List<string>[] scheduledToRemove;
    }
    
    public class TwitchGameState
    {
        public List<string> activeEffects = new List<string>();
    }

    public class SeasonalEffectState
    {
        public string model;
        public Season season;
        public int minHostility;
        public SeasonEffectType type;
        public int stacks;
        public float progress;
        public bool isActive;

        /// <summary>
        /// Newtonsoft.Json uses this private parameterless constructor because it carries
        /// JsonConstructor, and then fills every field from the JSON. Without the attribute it
        /// would try the public four-argument constructor instead.
        /// </summary>
        [JsonConstructor]
        private SeasonalEffectState()
        {}

        /// <summary>
        /// Sets only the four identifying fields. stacks, progress and isActive keep their defaults
        /// of 0, 0 and false.
        /// </summary>
        public SeasonalEffectState(string model, Season season, int minHostility, SeasonEffectType type)
        {
            this.model = model;
            this.season = season;
            this.minHostility = minHostility;
            this.type = type;
        }
    }

    public class BlightActivationState
    {
        public bool active;
        public float lastActivationTime;
        public int blightPostLimit = 20;
        /// <summary>
        /// activationOwners starts empty and, being a list, may hold the same owner name more than
        /// once.
        /// </summary>
        public List<string> activationOwners = new List<string>();
    }

    public class HostilityState
    {
        public int level;
        public int points;
        
        [JsonConverter(typeof(DictionaryConverter<HostilitySource, HostilitySourceState>))]
        public Dictionary<HostilitySource, HostilitySourceState> sources;

        /// <summary>
        /// Same post-load step as in EffectsState. sources has no initializer, so a state saved
        /// before sources was assigned loads as null and returns early; otherwise the map is
        /// rebuilt with HostilitySourceComparer.
        /// </summary>
        [OnDeserialized]
        void OnDeserialized(StreamingContext context)
        {
            if (sources is null)
            {
                return;
            }
            
            sources = sources.ToDictionary(
                p => p.Key,
                p => p.Value,
                new HostilitySourceComparer()
            );
        }
    }

    public class HostilitySourceState
    {
        public int points;
        public int sourceAmount;
    }

    public class TimedGoodsEffectState
    {
        public string model;
        public float nextTick;
    }

    /// <summary>
    /// Writes a Dictionary&lt;TKey,TVal&gt; as a JSON array of KeyValuePair entries and reads it
    /// back the same way. Keys are stored as values inside each pair, so their type need not be a
    /// string.
    /// </summary>
    public class DictionaryConverter<TKey, TVal> : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            // Matches only the exact closed Dictionary<TKey,TVal> type, not derived classes or
            // other IDictionary implementations.
            return objectType == typeof(Dictionary<TKey, TVal>);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue,
            JsonSerializer serializer)
        {
            // Loads the whole token and converts it into a list of pairs. A JSON null produces a
            // null list, in which case existingValue is returned unchanged.
            var list = Newtonsoft.Json.Linq.JToken.Load(reader)
                .ToObject<List<KeyValuePair<TKey, TVal>>>();

            if (list is null)
            {
                return existingValue;
            }

            // Uses the default comparer for TKey. If the JSON repeats a key, ToDictionary throws
            // ArgumentException.
            return list.ToDictionary(x => x.Key, x => x.Value);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // Converts the dictionary to a list of pairs, passing the caller's serializer so that
            // its settings also apply to keys and values.
            Newtonsoft.Json.Linq.JToken.FromObject(((Dictionary<TKey, TVal>)value).ToList(), serializer)
                .WriteTo(writer);
        }
    }

    public class GladeExplorationState
    {
        public GladeState glade;
        public float hidingProgress;
    }

    public class GladeState
    {
        public bool wasDiscovered;
        public string model;
        public DangerLevel dangerLevel;
        /// <summary>
        /// Field coordinates are Vector2Int values. This list and the object lists below have no
        /// initializer and start null.
        /// </summary>
        public List<Vector2Int> fields;
        public List<GladeObjectState> rewards;
        public List<Rendania.MapObjects.OreState> ore;
        public List<Rendania.MapObjects.ResourceDepositState> deposits;
        public List<Rendania.MapObjects.SpringState> springs;
        public List<GladeObjectState> buildings;
        public List<GladeObjectState> relics;
    }

    public class GladeObjectState
    {
        public string name;
        public Vector2Int field;
        public bool blocked;
    }
}
