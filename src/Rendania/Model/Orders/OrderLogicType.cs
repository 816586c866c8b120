/*
 * Serializable order logic kinds, numbered explicitly from 0 to 33 without gaps. Several names
 * match HookLogicType members but not their numbers: RelicResolved is 9 here and 8 there, and
 * WaterUsed is 33 here and 32 there, so casting 9 to HookLogicType gives TraderValueSold.
 */
using System;

namespace Rendania.Model.Orders
{
    [Serializable]
    public enum OrderLogicType
    {
        /// <summary>
        /// Zero, so an unset serialized field reads as None.
        /// </summary>
        None = 0,
        Good = 1,
        BuildingConstruction = 2,
        RaceResolveForTime = 3,
        RaceAmountForTime = 4,
        GladeDiscovery = 5,
        BuildingOwning = 6,
        NeedServed = 7,
        ProfessionAmount = 8,
        RelicResolved = 9,
        TraderValueSold = 10,
        NeedSatisfiedForTime = 11,
        IngredientChanged = 12,
        ProfessionRaceAmount = 13,
        BuildingProduction = 14,
        GoodSold = 15,
        GoodSacraficed = 16,
        NaturalResourceDepleted = 17,
        NoNaturalResourceDepletedForTime = 18,
        TradeRouteFinished = 19,
        TradeTownStandingLeveledUp = 20,
        HubLeveledUp = 21,
        HostilityForTime = 22,
        HostilityBelowForTime = 23,
        CystsAmount = 24,
        CystsRemoved = 25,
        TraderAssault = 26,
        RelicResolvedWithReward = 27,
        StarvingVillagersAmount = 28,
        NeedsNotAllowedForTime = 29,
        DecorationTypeOwning = 30,
        RelicIngredientChanged = 31,
        EnginesAmount = 32,
        WaterUsed = 33,
    }
}
