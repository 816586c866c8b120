/*
 * Declares the central effect-modifier contract. Grant methods add bonuses, Block and Remove
 * methods switch owner-tagged restrictions on and off, and Get and Is methods let other systems
 * read the outcome when they compute production, costs, timings or permissions. A few values are
 * exposed as Subjects or ReactiveProperties that can be subscribed to. Most results are read on
 * demand through methods.
 */
using System.Collections.Generic;
using Rendania.Buildings;
using Rendania.Characters.Villagers;
using Rendania.Controller.Generator;
using Rendania.Model;
using Rendania.Model.Effects;
using Rendania.Model.Events;
using UniRx;
using UnityEngine;

namespace Rendania.Services
{
    public interface IEffectsService : IGameService
    {
        /// <summary>
        /// Each Subject carries its changed value as payload, except OnSacrificeStacksChanged,
        /// which carries Unit, so its subscribers must query the new state themselves, for example
        /// through GetMaxStacksFor.
        /// </summary>
        Subject<EffectEvent> OnBuildingStorageCapacityChanged { get; }
        Subject<int> OnBuildingsStorageGlobalCapacityChanged { get; }
        Subject<int> WildcardPicksChanged { get; }
        Subject<float> OnConstructionCostsChanged { get; }
        Subject<Unit> OnSacrificeStacksChanged { get; }
        /// <summary>
        /// These ReactiveProperties push their current value to each new subscriber and notify
        /// again only when the value changes.
        /// </summary>
        ReactiveProperty<bool> GladeInfo { get; }
        ReactiveProperty<bool> DangerousGladeInfo { get; }
        ReactiveProperty<bool> IsHearthSacrificeBlocked { get; }
        ReactiveProperty<bool> IsVillagerDeathEffectBlocked { get; }
        ReactiveProperty<BiomGenerationModel> MapGenerationOverride { get; }
        ReactiveProperty<TextAsset> InitialGladeReplacement { get; }

        /// <summary>
        /// Most Grant methods name their target with a string, such as a good, building, recipe
        /// tag, profession, race or need category, rather than a model object, so the string must
        /// match whatever the implementation looks up.
        /// </summary>
        void GrantRawGoodProduction(string goodName, int amount);
        void GrantBuildingPercentageProduction(string building, float amount);
        void GrantBuildingExtraPercentageProduction(string building, float amount);
        void GrantRecipesTagPercentageProduction(string recipeTag, float amount);
        void GrantRecipesTagProductionRate(string recipeTag, float amount);
        void GrantBuildingProductionRate(string building, float amount);
        void GrantProfessionCapacity(string profession, int amount);
        void GrantBuildingStorageCapacity(string building, int amount);
        void GrantBuildingsStorageGlobalCapacity(int amount);
        void GrantGrassAmount(float amount);
        /// <summary>
        /// GrantSeasonLength is keyed by a Season value instead of a string.
        /// </summary>
        void GrantSeasonLength(Season season, float amount);
        void GrantGladeInfo(string owner);
        void GrantTradeRoutesAmount(int amount);
        void GrantNewcomersBonus(int amount);
        void GrantNewcomersRaceBonus(string race, int amount);
        void GrantTraderSellPriceRate(string goodName, float amount);
        void GrantTradersIntervalRate(float amount);
        void GrantExtraGlade(string source);
        void GrantVillagerPerk(string perk);
        void GrantChanceForExtraConsumption(string needCategory, float amount);
        void GrantChanceForNoConsumption(string needCategory, float amount);
        void GrantConstructionCostRate(float amount);
        void GrantTradeRoutesSpeed(float amount);
        /// <summary>
        /// GrantRelicsWorkingRate and GrantRelicsExtraRewardsChance each have a bool overload and a
        /// LabelModel overload, choosing the relics to affect either by a dangerous flag or by
        /// label.
        /// </summary>
        void GrantRelicsWorkingRate(float amount, bool dangerousOnly);
        void GrantRelicsWorkingRate(float amount, LabelModel label);
        void GrantHousesCapacity(int amount, HouseModel house);
        void GrantGlobalHousesCapacity(int amount);
        void GrantRelicsExtraRewardsChance(float amount, bool dangerous);
        void GrantRelicsExtraRewardsChance(float amount, LabelModel relicLabel);
        void GrantWildcardPick(int amount);
        /// <summary>
        /// Hooked effects are added and removed by HookedEffectModel, unlike the string-owner
        /// blocks that follow.
        /// </summary>
        void AddHookedEffect(HookedEffectModel model);
        void RemoveHookedEffect(HookedEffectModel model);

        /// <summary>
        /// Every Block method here, along with EnableAllBuildingsMoving, GrantGladeInfo and
        /// BlockDangerousGladesInfo, takes an owner string and has a matching Remove method. For
        /// example, BlockPause pairs with RemovePauseBlock. How several owners blocking the same
        /// thing combine is left to the implementation.
        /// </summary>
        void BlockDangerousGladesInfo(string owner);
        void RemoveGladeInfo(string owner);
        void RemoveDangerousGladeInfoBlock(string owner);
        void BlockPause(string owner);
        void RemovePauseBlock(string owner);
        void BlockTrade(string owner);
        void RemoveTradeBlock(string owner);
        void BlockTradeRoutes(string owner);
        void RemoveTradeRoutesBlock(string owner);
        void BlockOrders(string owner);
        void BlockLeaving(string owner);
        void BlockReputationFromResolve(string owner);
        void BlockFavoring(string owner);
        void BlockConsumptionControl(string owner);
        void BlockBuildingsMoving(string owner);
        void EnableAllBuildingsMoving(string owner);
        void BlockTraderAttackPenalties(string owner);
        void BlockSeasonChange(string owner);

        void RemoveOrdersBlock(string owner);
        void RemoveLeavingBlock(string owner);
        void RemoveBuildingsMovingBlock(string owner);
        void RemoveAllBuildingsMovingEnabler(string owner);
        void RemoveReputationFromResolveBlock(string owner);
        void RemoveFavoringBlock(string owner);
        void RemoveConsumptionControlBlock(string owner);
        void RemoveTraderAttackPenaltiesBlock(string owner);
        /// <summary>
        /// These two blocks are read through the IsHearthSacrificeBlocked and
        /// IsVillagerDeathEffectBlocked properties, not through Is methods.
        /// </summary>
        void BlockHearthSacrifice(string owner);
        void BlockVillagerDeathEffect(string owner);
        void RemoveHearthSacrificeBlock(string owner);
        void RemoveVillagerDeathEffectBlock(string owner);
        /// <summary>
        /// RemoveVillagerPerk pairs with GrantVillagerPerk and is keyed by perk name, not by owner.
        /// </summary>
        void RemoveVillagerPerk(string perk);
        void RemoveSeasonChangeBlock(string onwer);

        /// <summary>
        /// The Preview variants take a BuildingModel instead of a placed Building, so they can be
        /// called before any building of that kind exists.
        /// </summary>
        float GetBuildingProductionTime(Building building, RecipeModel recipe, float rawTime);
        float GetBuildingProductionPreviewTime(BuildingModel buildingModel, RecipeModel recipe, float rawTime);
        float GetBuildingProductionRate(Building building, RecipeModel recipe);
        float GetBuildingProductionPreviewRate(BuildingModel buildingModel, RecipeModel recipe);
        /// <summary>
        /// Getters come in two kinds. Some return a rate or bonus that the caller applies itself,
        /// such as GetConstructionRate. Others take the caller's base value and return it adjusted,
        /// such as GetGrassAmount(baseAmount) or GetSeasonLenght(season, baseTime).
        /// </summary>
        int GetProfessionExtraCapacity(string profession);
        int GetBuildingStorageCapacity(string building);
        int GetHungerMultiplier();
        int GetGrassAmount(int baseAmount);
        float GetSeasonLenght(Season season, float baseTime);
        int GetTradeRoutesAmount();
        int GetRawDepositsChargesBonus(DepositType size);
        int GetNewcomersBonus();
        int GetNewcomersRaceBonus(string race);
        /// <summary>
        /// GetTraderSellPriceFor accepts either a good name or a GoodModel.
        /// </summary>
        float GetTraderSellPriceFor(string goodName);
        float GetTraderSellPriceFor(GoodModel good);
        float GetTraderIntervalRate();
        float GetNewcomersIntervalRate();
        float GetResolveToReputationRatio(float baseAmount);
        float GetChanceForExtraConsumption(Villager villager, string needCategory);
        float GetChanceForNoConsumption(string needCategory);
        float GetFuelRate();
        float GetBurningTime(GoodModel good);
        float GetHearthSacraficeRate();
        float GetLeavingRate();
        float GetNewcomersGoodsRate();
        float GetConstructionRate();
        float GetRelicWorkingTime(float baseTime, Relic relic);
        float GetGracePeriod();
        float GetConstructionCostRate();
        float GetBuildingRefundRate(float baseRate);
        float GetTradeRoutesSpeed();
        float GetTradeRoutesTravelTime(float baseTime);
        float GetRelicExtraRewardsChance(Relic relic);
        float GetBlightRate();
        float GetCorruptionPerCyst();
        float GetCystBurningTime(float baseTime);
        float GetResolveNegativeChangePerSec(float baseValue);
        float GetEnginesBlightRate();
        int GetWaterPerCyst();
        int GetOrdersOptionsAmount(int baseAmount);
        int GetTimedOrdersAmount(int baseAmount);
        /// <summary>
        /// TraderModel is written with its namespace because Rendania.Model.Trade is not imported
        /// in this file.
        /// </summary>
        int GetTraderMerchsAmount(Model.Trade.TraderModel trader);
        int GetHouseCapacity(HouseModel house);
        int GetHearthMaxHP();
        float GetHearthRange(float baseRange);
        int GetWildcardPicksLeft();
        int GetCorruptionPerRemovedCyst(int baseValue);
        int GetMaxStacksFor(HearthSacrificeRecipe recipe);
        /// <summary>
        /// These take a base Good and return a Good that the caller uses in place of the base one.
        /// </summary>
        Good GetTradeRoutesRewards(Good baseReward);
        Good GetTradeRoutesFuel(Good baseFuel);

        /// <summary>
        /// Most restrictions are read through these bool methods, which give only the current
        /// answer, so a caller that must react to a change has to call them again.
        /// </summary>
        bool IsPauseBlocked();
        bool IsTradeBlocked();
        bool AreTradeRoutesBlocked();
        bool AreOrdersBlocked();
        bool IsLeavingBlocked();
        bool IsReputationFromResolveBlocked();
        bool IsFavoringBlocked();
        bool IsConsumptionControlBlocked();
        bool IsMovingBuildingsBlocked();
        /// <summary>
        /// IsMovingAllBuildingsEnabled reports an enabler, the opposite sense to the Blocked checks
        /// around it.
        /// </summary>
        bool IsMovingAllBuildingsEnabled();
        bool AreTraderAttackPenaltiesBlocked();
        bool IsSeasonChangeBlocked();
        bool IsAltarActive();
        /// <summary>
        /// CanSaveVillager is a separate query from SaveVillager, which needs the villager, its
        /// loss type and a reason key.
        /// </summary>
        bool CanSaveVillager();

        void SaveVillager(Villager villager, VillagerLossType lossType, string reasonKey);
        Good GetProduction(Building building, Good baseProduction);
        /// <summary>
        /// This overload adds the recipe and an isExtra flag that defaults to false, so callers
        /// that omit the flag get the non-extra case.
        /// </summary>
        Good GetProduction(Building building, Good baseProduction, RecipeModel recipe, bool isExtra = false);
        /// <summary>
        /// The multiplier is an int, and extraChance defaults to 0, so callers that omit it add no
        /// extra chance.
        /// </summary>
        int GetProductionMultiplier(Building building, Villager villager, float extraChance = 0);
        float GetVillagerBreakTime(Villager villager);

        /// <summary>
        /// Speed depends on the actor, on whether it is on a road, and on the road factor passed
        /// in.
        /// </summary>
        float GetActorSpeed(Characters.Actor actor, bool onRoad, float roadFactor);

        GladeLevel[] GetExtraGlades();

        IEnumerable<EffectModel> GetAllConditions();
        /// <summary>
        /// GetEffectsDisplayList turns a list of effect strings into one display string.
        /// </summary>
        string GetEffectsDisplayList(List<string> effects);
    }
}
