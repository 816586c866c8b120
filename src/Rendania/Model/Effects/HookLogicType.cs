/*
 * Serializable hook logic kinds, each pinned to an explicit number running 0 to 36 without gaps,
 * so a stored integer keeps naming the same member even if entries are reordered or inserted.
 */
using System;

namespace Rendania.Model.Effects
{
    [Serializable]
    public enum HookLogicType
    {
        /// <summary>
        /// Zero, so an unset serialized field or default(HookLogicType) reads as None.
        /// </summary>
        None = 0,
        VillagerDeath = 1,
        GoodProduced = 2,
        ReputationGained = 3,
        ReputationPenaltyGained = 4,
        GladeDiscovered = 5,
        GameTimePassed = 6,
        SeasonChange = 7,
        RelicResolved = 8,
        TraderValueSold = 9,
        HostilityLevelChangedHook = 10,
        NaturalResourceDepleted = 11,
        NeedFulfilled = 12,
        VillagersAmount = 13,
        ProfessionTagAmount = 14,
        TradeRouteCollected = 15,
        TradeRouteStarted = 16,
        TradeTownStandingLeveledUp = 17,
        HubLeveledUp = 18,
        CystRemoved = 19,
        CystsAmount = 20,
        OngoingHearthCorruption = 21,
        BuildingsWithBlightLevel = 22,
        YearChange = 23,
        UniqueBuildingsOwned = 24,
        TraderArrival = 25,
        DepositDepleted = 26,
        ReputationPointGained = 27,
        GoodStoredAmount = 28,
        RelicsInProgress = 29,
        NewcomersAccepted = 30,
        EnginesAmount = 31,
        WaterUsed = 32,
        GoodProducedByCategory = 33,
        WaterTankFull = 34,
        ExpectedCorruption = 35,
        GoodProducedByList = 36,
    }
}
