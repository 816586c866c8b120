/*
 * Collects the numeric modifiers and owner-based blocks that effects grant into the game's
 * EffectsState. Many getters add meta perk bonuses at read time, and the service answers other
 * services about production rates, capacities, speeds, trade, relics, hearth and blight. Grant
 * methods add the given amount to a stored total or per-name entry, and some fire a change
 * subject. Blocks are owner lists: a block holds while any owner remains, and ChangeLock refreshes
 * the reactive flags after each change. On a game not loaded from a save, OnLoading applies the
 * early conditions at once and the late ones after all services finish loading.
 */
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using Rendania.Buildings;
using Rendania.Characters;
using Rendania.Characters.Villagers;
using Rendania.Controller.Effects;
using Rendania.Controller.Generator;
using Rendania.Model;
using Rendania.Model.Effects;
using Rendania.Model.Events;
using Rendania.Model.State;
using Rendania.Model.Trade;
using Rendania.Services.Effects;
using UniRx;
using UnityEngine;

namespace Rendania.Services
{
    // The effects engine: the bonuses, rates and blocks that the effects grant, kept in the game's effects state,
    // and the effects of the game's conditions, applied when a new game starts.
    public class EffectsService : GameService, IEffectsService
    {
        /// <summary>
        /// Carries the building name and the amount of this change, not the resulting capacity.
        /// </summary>
        public Subject<EffectEvent> OnBuildingStorageCapacityChanged { get; } = new Subject<EffectEvent>();
        /// <summary>
        /// Sends only the amount of the change. WildcardPicksChanged sends the new total instead.
        /// </summary>
        public Subject<int> OnBuildingsStorageGlobalCapacityChanged { get; } = new Subject<int>();
        public Subject<int> WildcardPicksChanged { get; } = new Subject<int>();
        /// <summary>
        /// Sends the whole construction cost rate after the change, not the delta.
        /// </summary>
        public Subject<float> OnConstructionCostsChanged { get; } = new Subject<float>();
        public Subject<Unit> OnSacrificeStacksChanged { get; } = new Subject<Unit>();
        /// <summary>
        /// This flag and the three below mirror owner lists in the state. RefreshFlags recomputes
        /// them on load and after every ChangeLock.
        /// </summary>
        public ReactiveProperty<bool> GladeInfo { get; } = new ReactiveProperty<bool>();
        /// <summary>
        /// True while no owner blocks dangerous glade info, which is the reverse sense of the other
        /// three flags.
        /// </summary>
        public ReactiveProperty<bool> DangerousGladeInfo { get; } = new ReactiveProperty<bool>();
        public ReactiveProperty<bool> IsHearthSacrificeBlocked { get; } = new ReactiveProperty<bool>();
        public ReactiveProperty<bool> IsVillagerDeathEffectBlocked { get; } = new ReactiveProperty<bool>();
        public ReactiveProperty<BiomGenerationModel> MapGenerationOverride { get; } = new ReactiveProperty<BiomGenerationModel>();
        public ReactiveProperty<TextAsset> InitialGladeReplacement { get; } = new ReactiveProperty<TextAsset>();

        /// <summary>
        /// These three properties are evaluated on each access, so they always read the state
        /// objects the state services currently hold.
        /// </summary>
        EffectsState State => Serviceable.StateService.Effects;
        MetaPerksState MetaPerks => Serviceable.MetaStateService.Perks;
        MetaConditionsState Conditions => Serviceable.MetaStateService.GameConditions;

        readonly ProductionCalculator productionCalculator = new ProductionCalculator();
        readonly SaveVillagerEffectsHelper saveVillagerHelper = new SaveVillagerEffectsHelper();
        /// <summary>
        /// Stays null until StartHooks runs after all services load. AddHookedEffect and
        /// RemoveHookedEffect dereference it, so they need that to have happened.
        /// </summary>
        HookedEffectsManager hookedEffects;

        protected override IService[] GetDependencies() => new IService[]
        {
            Serviceable.StateService,
            Serviceable.PerksService,
            Serviceable.BiomeService,
        };

        protected override UniTask OnLoading()
        {
            // Runs first so that owner lists already present in the state show up in the reactive
            // flags.
            RefreshFlags();
            AddServicesLoadingCallback(StartHooks);

            // Only a game that was not loaded from a save applies conditions. The early ones apply
            // immediately, during loading; the late ones wait for the all-services-loaded
            // callback.
            if (Serviceable.WasNotLoaded)
            {
                ApplyEarlyConditions();
                AddServicesLoadingCallback(ApplyLateConditions);
            }

            return UniTask.CompletedTask;
        }

        // the hooked effects are watched once every service is loaded (their monitors read what the others hold)
        void StartHooks()
        {
            hookedEffects = new HookedEffectsManager();
            // Disposed together with this service's destroy disposables.
            hookedEffects.AddTo(destroyDisposables);
        }

        /// <summary>
        /// Adding delegates to the manager created in StartHooks.
        /// </summary>
        public void AddHookedEffect(HookedEffectModel model) => hookedEffects.Add(model);

        public void RemoveHookedEffect(HookedEffectModel model) => hookedEffects.Remove(model);

        void RefreshFlags()
        {
            GladeInfo.Value = State.gladeInfoOwners.Count > 0;
            DangerousGladeInfo.Value = State.dangerousGladeInfoBlocksOwners.Count == 0;
            IsHearthSacrificeBlocked.Value = State.hearthSacrificeBlockOwners.Count > 0;
            IsVillagerDeathEffectBlocked.Value = State.villagerDeathEffectBlockOwners.Count > 0;
        }

        // before the map is generated: the effects that change how it is made
        void ApplyEarlyConditions()
        {
            foreach (var effect in GetEarlyConditions())
                effect.Apply();
        }

        void ApplyLateConditions()
        {
            // Applies the meta late effects, the biome's effects, the difficulty modifiers'
            // effects and the embark effects, in that order. Names are resolved through Settings.
            foreach (var effect in GetLateConditions().Concat(Conditions.embarkEffects.Select(Serviceable.Settings.GetEffect)))
                effect.Apply();

            // Blight's initial effects come last, and only when the conditions service reports
            // blight as active.
            if (Serviceable.ConditionsService.IsBlightActive())
                foreach (var effect in Serviceable.Settings.blightConfig.initialEffects)
                    effect.Apply();
        }

        /// <summary>
        /// Meta early effect names are resolved through Settings, then followed by the biome's own
        /// early effects.
        /// </summary>
        IEnumerable<EffectModel> GetEarlyConditions() =>
            Conditions.earlyEffects.Select(Serviceable.Settings.GetEffect).Concat(Serviceable.Biome.earlyEffects);

        IEnumerable<EffectModel> GetLateConditions() =>
            Conditions.lateEffects.Select(Serviceable.Settings.GetEffect)
                .Concat(Serviceable.Biome.effects)
                .Concat(Serviceable.BiomeService.Difficulty.modifiers.Select(m => m.effect));

        /// <summary>
        /// Returns early then late conditions. It does not include the embark or blight effects
        /// that ApplyLateConditions also applies.
        /// </summary>
        public IEnumerable<EffectModel> GetAllConditions() => GetEarlyConditions().Concat(GetLateConditions());

        /// <summary>
        /// Resolves each effect name through Settings to its display name before joining them.
        /// </summary>
        public string GetEffectsDisplayList(List<string> effects) =>
            effects.Select(e => Serviceable.Settings.GetEffect(e).DisplayName).Stringify();

        // GRANTS

        public void GrantRawGoodProduction(string goodName, int amount) => State.rawGoodsProductionBonus.Change(goodName, amount);

        /// <summary>
        /// Percentage, extra-percentage and rate bonuses are kept in separate per-name tables. Only
        /// the rate tables, for buildings and recipe tags, are read by
        /// GetBuildingProductionPreviewRate in this class.
        /// </summary>
        public void GrantBuildingPercentageProduction(string building, float amount) =>
            State.buildingPercentageProductionBonus.Change(building, amount);

        public void GrantBuildingExtraPercentageProduction(string building, float amount) =>
            State.buildingPercentageExtraProductionBonus.Change(building, amount);

        public void GrantRecipesTagPercentageProduction(string recipeTag, float amount) =>
            State.recipesTagsPercentageProductionBonus.Change(recipeTag, amount);

        public void GrantRecipesTagProductionRate(string recipeTag, float amount) =>
            State.recipesTagsProductionRateBonus.Change(recipeTag, amount);

        public void GrantBuildingProductionRate(string building, float amount) =>
            State.buildingPercentageProductionRateBonus.Change(building, amount);

        public void GrantProfessionCapacity(string profession, int amount) => State.professionsBonusCapacity.Change(profession, amount);

        /// <summary>
        /// Storage grants also publish an event so listeners can react at once. Most other grants
        /// only change state that the getters read on demand.
        /// </summary>
        public void GrantBuildingStorageCapacity(string building, int amount)
        {
            State.buildingRawStorageBonus.Change(building, amount);
            OnBuildingStorageCapacityChanged.OnNext(new EffectEvent(building, amount));
        }

        public void GrantBuildingsStorageGlobalCapacity(int amount)
        {
            // Adds to the flat bonus that GetBuildingStorageCapacity adds to every building.
            State.globalStoragesBonusCapacity += amount;
            OnBuildingsStorageGlobalCapacityChanged.OnNext(amount);
        }

        /// <summary>
        /// Adds to the ratio that GetGrassAmount multiplies the base amount by.
        /// </summary>
        public void GrantGrassAmount(float amount) => State.grassAmountRatio += amount;

        /// <summary>
        /// Seasons other than the three listed leave the state unchanged. The stored lengths are
        /// rates that GetSeasonLenght multiplies the base time by.
        /// </summary>
        public void GrantSeasonLength(Season season, float amount)
        {
            switch (season)
            {
                case Season.Drizzle: State.drizzleLength += amount; break;
                case Season.Clearance: State.clearanceleLength += amount; break;
                case Season.Storm: State.stormLength += amount; break;
            }
        }

        /// <summary>
        /// Glade info uses the same owner-list mechanics as the blocks below, but here the list
        /// grants the info.
        /// </summary>
        public void GrantGladeInfo(string owner) => ChangeLock(State.gladeInfoOwners, owner, true);

        public void RemoveGladeInfo(string owner) => ChangeLock(State.gladeInfoOwners, owner, false);

        public void BlockDangerousGladesInfo(string owner) => ChangeLock(State.dangerousGladeInfoBlocksOwners, owner, true);

        public void RemoveDangerousGladeInfoBlock(string owner) => ChangeLock(State.dangerousGladeInfoBlocksOwners, owner, false);

        public void GrantTradeRoutesAmount(int amount) => State.bonusTradeRoutes += amount;

        public void GrantNewcomersBonus(int amount) => State.newcomersBonus += amount;

        public void GrantNewcomersRaceBonus(string race, int amount) => State.newcomersRaceBonus.Change(race, amount);

        public void GrantTraderSellPriceRate(string goodName, float amount) => State.traderSellPriceRates.Change(goodName, amount);

        public void GrantTradersIntervalRate(float amount) => State.tradersIntervalRate += amount;

        /// <summary>
        /// The same source can be added more than once, and each entry yields a glade in
        /// GetExtraGlades.
        /// </summary>
        public void GrantExtraGlade(string source) => State.extraGladesEffects.Add(source);

        /// <summary>
        /// The perk joins the global list and is applied to each villager present at the call. This
        /// loop reaches only those villagers.
        /// </summary>
        public void GrantVillagerPerk(string perk)
        {
            State.villagersGlobalPerks.Add(perk);
            foreach (var villager in Serviceable.VillagersService.Villagers.Values)
                villager.ApplyOtherPerk(Serviceable.Settings.GetVillagerPerk(perk));
        }

        public void RemoveVillagerPerk(string perk)
        {
            // List.Remove drops only the first matching entry, so a perk granted twice stays
            // listed after one removal. It is still removed from every current villager.
            State.villagersGlobalPerks.Remove(perk);
            foreach (var villager in Serviceable.VillagersService.Villagers.Values)
                villager.RemoveOtherPerk(Serviceable.Settings.GetVillagerPerk(perk));
        }

        public void GrantChanceForExtraConsumption(string needCategory, float amount) =>
            State.chanceForExtraConsumption.Change(needCategory, amount);

        public void GrantChanceForNoConsumption(string needCategory, float amount) =>
            State.chanceForNoConsumption.Change(needCategory, amount);

        /// <summary>
        /// Adds the amount to the cost rate and publishes the new rate.
        /// </summary>
        public void GrantConstructionCostRate(float amount)
        {
            State.constructionCost += amount;
            OnConstructionCostsChanged.OnNext(GetConstructionCostRate());
        }

        public void GrantTradeRoutesSpeed(float amount) => State.tradeRoutesSpeed += amount;

        /// <summary>
        /// The dangerous-only bonus is added on top of the general rate for dangerous relics in
        /// GetRelicWorkingTime.
        /// </summary>
        public void GrantRelicsWorkingRate(float amount, bool dangerousOnly)
        {
            if (dangerousOnly)
                State.relicsBonusDangerousWorkingTimeRate += amount;
            else
                State.relicsWorkingTimeRate += amount;
        }

        public void GrantRelicsWorkingRate(float amount, LabelModel label) => State.relicsWorkingTimeRateByLabel.Change(label.Name, amount);

        public void GrantHousesCapacity(int amount, HouseModel house) => State.housesBonusCapacity.Change(house.Name, amount);

        public void GrantGlobalHousesCapacity(int amount) => State.globalHousesBonusCapacity += amount;

        /// <summary>
        /// The dangerous chance is added on top of the general chance for dangerous relics in
        /// GetRelicExtraRewardsChance.
        /// </summary>
        public void GrantRelicsExtraRewardsChance(float amount, bool dangerous)
        {
            if (dangerous)
                State.relicsDangerousExtraRewardsChance += amount;
            else
                State.relicsExtraRewardsChance += amount;
        }

        public void GrantRelicsExtraRewardsChance(float amount, LabelModel relicLabel) =>
            State.relicsExtraRewardsChanceBonusByLabel.Change(relicLabel.Name, amount);

        /// <summary>
        /// Only positive amounts count toward wildcardsGained, so spending picks with a negative
        /// amount leaves the stat unchanged. Subscribers receive the new total.
        /// </summary>
        public void GrantWildcardPick(int amount)
        {
            State.wildcardPicks += amount;
            if (amount > 0)
                Serviceable.StateService.Stats.wildcardsGained += amount;
            WildcardPicksChanged.OnNext(State.wildcardPicks);
        }

        // BLOCKS

        public void BlockPause(string owner) => ChangeLock(State.pauseBlockOwners, owner, true);
        public void RemovePauseBlock(string owner) => ChangeLock(State.pauseBlockOwners, owner, false);

        /// <summary>
        /// Locks that are given a blackboard subject also publish whether any owner remains after
        /// the change.
        /// </summary>
        public void BlockTrade(string owner) => ChangeLock(State.traderLocks, owner, true, Serviceable.GameBlackboardService.OnTraderBlocked);
        public void RemoveTradeBlock(string owner) => ChangeLock(State.traderLocks, owner, false, Serviceable.GameBlackboardService.OnTraderBlocked);

        public void BlockTradeRoutes(string owner) => ChangeLock(State.routesLocks, owner, true, Serviceable.GameBlackboardService.OnRoutesBlocked);
        public void RemoveTradeRoutesBlock(string owner) => ChangeLock(State.routesLocks, owner, false, Serviceable.GameBlackboardService.OnRoutesBlocked);

        public void BlockOrders(string owner) => ChangeLock(State.ordersLocks, owner, true, Serviceable.GameBlackboardService.OnOrdersBlocked);
        public void RemoveOrdersBlock(string owner) => ChangeLock(State.ordersLocks, owner, false, Serviceable.GameBlackboardService.OnOrdersBlocked);

        public void BlockLeaving(string owner) => ChangeLock(State.leavingLocks, owner, true, Serviceable.GameBlackboardService.OnLeavingBlocked);
        public void RemoveLeavingBlock(string owner) => ChangeLock(State.leavingLocks, owner, false, Serviceable.GameBlackboardService.OnLeavingBlocked);

        public void BlockReputationFromResolve(string owner) =>
            ChangeLock(State.reputationFromResolveLocks, owner, true, Serviceable.GameBlackboardService.OnReputationFromResolveBlocked);
        public void RemoveReputationFromResolveBlock(string owner) =>
            ChangeLock(State.reputationFromResolveLocks, owner, false, Serviceable.GameBlackboardService.OnReputationFromResolveBlocked);

        public void BlockFavoring(string owner) => ChangeLock(State.favoringLocks, owner, true, Serviceable.GameBlackboardService.OnFavoringBlocked);
        public void RemoveFavoringBlock(string owner) => ChangeLock(State.favoringLocks, owner, false, Serviceable.GameBlackboardService.OnFavoringBlocked);

        public void BlockConsumptionControl(string owner) =>
            ChangeLock(State.consumptionControlLocks, owner, true, Serviceable.GameBlackboardService.OnConsumptionControlBlocked);
        public void RemoveConsumptionControlBlock(string owner) =>
            ChangeLock(State.consumptionControlLocks, owner, false, Serviceable.GameBlackboardService.OnConsumptionControlBlocked);

        /// <summary>
        /// This lock and the ones below pass no subject, so a change only refreshes the reactive
        /// flags.
        /// </summary>
        public void BlockBuildingsMoving(string owner) => ChangeLock(State.movingBuildingsLocks, owner, true);
        public void RemoveBuildingsMovingBlock(string owner) => ChangeLock(State.movingBuildingsLocks, owner, false);

        /// <summary>
        /// An enabler list with the same owner mechanics as the locks, but a non-empty list turns
        /// moving all buildings on rather than blocking anything.
        /// </summary>
        public void EnableAllBuildingsMoving(string owner) => ChangeLock(State.movingAllBuildingsEnablers, owner, true);
        public void RemoveAllBuildingsMovingEnabler(string owner) => ChangeLock(State.movingAllBuildingsEnablers, owner, false);

        public void BlockTraderAttackPenalties(string owner) => ChangeLock(State.traderAttackPenaltiesLocks, owner, true);
        public void RemoveTraderAttackPenaltiesBlock(string owner) => ChangeLock(State.traderAttackPenaltiesLocks, owner, false);

        public void BlockSeasonChange(string owner) => ChangeLock(State.seasonChangeLocks, owner, true);
        public void RemoveSeasonChangeBlock(string onwer) => ChangeLock(State.seasonChangeLocks, onwer, false);

        public void BlockHearthSacrifice(string owner) => ChangeLock(State.hearthSacrificeBlockOwners, owner, true);
        public void RemoveHearthSacrificeBlock(string owner) => ChangeLock(State.hearthSacrificeBlockOwners, owner, false);

        public void BlockVillagerDeathEffect(string owner) => ChangeLock(State.villagerDeathEffectBlockOwners, owner, true);
        public void RemoveVillagerDeathEffectBlock(string owner) => ChangeLock(State.villagerDeathEffectBlockOwners, owner, false);

        // an owner list: an effect adds its name while it blocks (or grants), removes it when it is removed
        void ChangeLock(List<string> owners, string owner, bool add, Subject<bool> onChanged = null)
        {
            if (add)
                owners.Add(owner);
            else
                owners.Remove(owner);

            RefreshFlags();
            // Sends the lock's state after the change. For example, with two owners and one
            // removed, it still sends true.
            onChanged?.OnNext(owners.Count > 0);
        }

        public bool IsPauseBlocked() => State.pauseBlockOwners.Count > 0;
        public bool IsTradeBlocked() => State.traderLocks.Count > 0;
        public bool AreTradeRoutesBlocked() => State.routesLocks.Count > 0;
        public bool AreOrdersBlocked() => State.ordersLocks.Count > 0;
        public bool IsLeavingBlocked() => State.leavingLocks.Count > 0;
        public bool IsReputationFromResolveBlocked() => State.reputationFromResolveLocks.Count > 0;
        public bool IsFavoringBlocked() => State.favoringLocks.Count > 0;
        public bool IsConsumptionControlBlocked() => State.consumptionControlLocks.Count > 0;
        public bool IsMovingBuildingsBlocked() => State.movingBuildingsLocks.Count > 0;
        public bool IsMovingAllBuildingsEnabled() => State.movingAllBuildingsEnablers.Count > 0;
        public bool AreTraderAttackPenaltiesBlocked() => State.traderAttackPenaltiesLocks.Count > 0;
        public bool IsSeasonChangeBlocked() => State.seasonChangeLocks.Count > 0;
        /// <summary>
        /// altarActive is a plain stored flag, not an owner list.
        /// </summary>
        public bool IsAltarActive() => State.altarActive;

        // PRODUCTION

        public float GetBuildingProductionTime(Building building, RecipeModel recipe, float rawTime) =>
            rawTime / GetBuildingProductionRate(building, recipe);

        public float GetBuildingProductionPreviewTime(BuildingModel buildingModel, RecipeModel recipe, float rawTime) =>
            rawTime / GetBuildingProductionPreviewRate(buildingModel, recipe);

        /// <summary>
        /// A placed building gets the same rate as its model's preview; nothing about the
        /// individual building instance is read.
        /// </summary>
        public float GetBuildingProductionRate(Building building, RecipeModel recipe) =>
            GetBuildingProductionPreviewRate(building.BuildingModel, recipe);

        // 1 plus the bonuses: global (crops grow at the planting speed instead), of the building and of the recipe's tags
        public float GetBuildingProductionPreviewRate(BuildingModel buildingModel, RecipeModel recipe)
        {
            // Farm recipes start from planting speed plus the meta farming bonus, rather than from
            // 1 plus the global bonuses.
            var rate = recipe is FarmRecipeModel
                ? State.plantingSpeed + MetaPerks.farmingBonusRate
                : 1f + State.globalProductionRateBonus + MetaPerks.globalProductionSpeedBonusRate;

            rate += State.buildingPercentageProductionRateBonus.GetSafe(buildingModel.Name);
            // A null recipe gets only the building bonus. Otherwise each tag's bonus is summed,
            // for example 1 + 0.2 global + 0.1 building + 0.15 tag = 1.45.
            if (recipe != null)
                rate += recipe.tags.Sum(t => State.recipesTagsProductionRateBonus.GetSafe(t.Name));

            // The 0.01 floor keeps the time divisions finite when bonuses push the rate to zero or
            // below. At the floor, a 10 s recipe takes 1000 s.
            return Mathf.Max(0.01f, rate);
        }

        /// <summary>
        /// Production amounts are worked out by ProductionCalculator; this service only forwards
        /// the call.
        /// </summary>
        public Good GetProduction(Building building, Good baseProduction) => productionCalculator.GetResult(building, baseProduction);

        public Good GetProduction(Building building, Good baseProduction, RecipeModel recipe, bool isExtra = false) =>
            productionCalculator.GetResult(building, baseProduction, recipe, isExtra);

        /// <summary>
        /// The extra chance defaults to 0 and is passed through to the calculator unchanged.
        /// </summary>
        public int GetProductionMultiplier(Building building, Villager villager, float extraChance = 0) =>
            productionCalculator.GetProductionMultiplier(building, villager, extraChance);

        /// <summary>
        /// Three flat bonuses add up: the per-profession bonus, the global bonus from state, and
        /// the global bonus from meta perks.
        /// </summary>
        public int GetProfessionExtraCapacity(string profession) =>
            State.professionsBonusCapacity.GetSafe(profession) + State.globalBonusCapacity + MetaPerks.globalCapacityBonus;

        public int GetBuildingStorageCapacity(string building) =>
            State.buildingRawStorageBonus.GetSafe(building) + State.globalStoragesBonusCapacity + MetaPerks.globalBuildingStorageBonus;

        /// <summary>
        /// Small deposits read the small bonus and every other size reads the large one; the meta
        /// bonus is added in both cases.
        /// </summary>
        public int GetRawDepositsChargesBonus(DepositType size) =>
            (size == DepositType.Small ? State.smallDepositsChargesBonus : State.largeDepositsChargesBonus) + MetaPerks.rawDepositsChargesBonus;

        // VILLAGERS

        // at least 1: the effects can't make the villagers eat less than one portion
        public int GetHungerMultiplier() => Mathf.Max(1, State.hungerMultiplier);

        public float GetChanceForExtraConsumption(Villager villager, string needCategory) =>
            State.chanceForExtraConsumption.GetSafe(needCategory);

        /// <summary>
        /// Reads the per-category chance. A category with no entry comes from GetSafe, the same as
        /// every other per-name table read here.
        /// </summary>
        public float GetChanceForNoConsumption(string needCategory) => State.chanceForNoConsumption.GetSafe(needCategory);

        /// <summary>
        /// The race's base break time is multiplied by the global break rate, so 10 s at rate 0.8
        /// gives 8 s.
        /// </summary>
        public float GetVillagerBreakTime(Villager villager) => villager.raceModel.breakTime * State.villagersBreakTimeRate;

        /// <summary>
        /// Speed is actor factor × (global factor + meta bonus) × (road factor × roads factor, or
        /// the offroad factor). For example, 1 × (1 + 0.1) × (1.5 × 1) = 1.65 on a road.
        /// </summary>
        public float GetActorSpeed(Actor actor, bool onRoad, float roadFactor) =>
            actor.GetSpeedFactor() * (State.globalSpeedFactor + MetaPerks.globalSpeedBonusRate)
            * (onRoad ? roadFactor * State.roadsSpeedFactor : State.offroadSpeedFacotr);

        public float GetLeavingRate() => State.leavingRate;

        /// <summary>
        /// Both resolve getters scale the base value by a stored multiplier instead of adding to
        /// it.
        /// </summary>
        public float GetResolveToReputationRatio(float baseAmount) => baseAmount * State.resolveToReputationRatio;

        public float GetResolveNegativeChangePerSec(float baseValue) => baseValue * State.resolveNegativeChangeRate;

        /// <summary>
        /// Villager saving is handled by SaveVillagerEffectsHelper, which owns its own rules.
        /// </summary>
        public bool CanSaveVillager() => saveVillagerHelper.CanSaveVillager();

        public void SaveVillager(Villager villager, VillagerLossType lossType, string reasonKey) =>
            saveVillagerHelper.SaveVillager(villager, lossType, reasonKey);

        public int GetNewcomersBonus() => State.newcomersBonus;

        public int GetNewcomersRaceBonus(string race) => State.newcomersRaceBonus.GetSafe(race);

        public float GetNewcomersIntervalRate() => State.newcomersIntervalRate;

        /// <summary>
        /// Newcomer goods rate is the state rate plus the meta bonus.
        /// </summary>
        public float GetNewcomersGoodsRate() => State.newcommersGoodsRate + MetaPerks.newcommersGoodsBonusRate;

        /// <summary>
        /// Model places plus the per-house bonus plus the global bonus: 2 places with +1 and +1
        /// house 4 villagers.
        /// </summary>
        public int GetHouseCapacity(HouseModel house) =>
            house.housingPlaces + State.housesBonusCapacity.GetSafe(house.Name) + State.globalHousesBonusCapacity;

        // MAP AND SEASONS

        public int GetGrassAmount(int baseAmount) =>
            Mathf.RoundToInt(baseAmount * (State.grassAmountRatio + MetaPerks.grassAmountBonusRatio));

        public float GetSeasonLenght(Season season, float baseTime) => baseTime * GetSeasonLengthRate(season);

        /// <summary>
        /// Any season other than Drizzle and Clearance reads the storm rate.
        /// </summary>
        float GetSeasonLengthRate(Season season) => season switch
        {
            Season.Drizzle => State.drizzleLength,
            Season.Clearance => State.clearanceleLength,
            _ => State.stormLength,
        };

        /// <summary>
        /// Each stored source name must resolve to an ExtraGladeEffectModel; any other effect type
        /// makes the cast throw InvalidCastException.
        /// </summary>
        public GladeLevel[] GetExtraGlades() =>
            State.extraGladesEffects.Select(e => ((ExtraGladeEffectModel)Serviceable.Settings.GetEffect(e)).glade).ToArray();

        // TRADE

        public int GetTradeRoutesAmount() => Serviceable.MetaPerksService.GetMetaTradeRoutesLimit() + State.bonusTradeRoutes;

        public float GetTradeRoutesSpeed() => State.tradeRoutesSpeed;

        /// <summary>
        /// Speed divides the base time, so 60 s at speed 1.5 takes 40 s.
        /// </summary>
        public float GetTradeRoutesTravelTime(float baseTime) => baseTime / GetTradeRoutesSpeed();

        public Good GetTradeRoutesRewards(Good baseReward) => baseReward + State.bonusTradeRoutesRewards;

        public Good GetTradeRoutesFuel(Good baseFuel) => (baseFuel + State.bonusTradeRoutesFuel).Clamp();

        public float GetTraderSellPriceFor(string goodName) => GetTraderSellPriceFor(Serviceable.Settings.GetGood(goodName));

        /// <summary>
        /// Sell price is the good's base sell value × (global rate + per-good rate + meta bonus).
        /// For example, 10 × (1 + 0.2 + 0) = 12.
        /// </summary>
        public float GetTraderSellPriceFor(GoodModel good) =>
            good.tradingSellValue
            * (State.traderGlobalSellPriceRate + State.traderSellPriceRates.GetSafe(good.Name) + MetaPerks.traderSellPriceBonusRates);

        public float GetTraderIntervalRate() => State.tradersIntervalRate + MetaPerks.tradersIntervalBonusRate;

        /// <summary>
        /// The trader's own slots plus two flat bonuses, one from state and one from meta perks.
        /// </summary>
        public int GetTraderMerchsAmount(TraderModel trader) =>
            trader.merchandiseSlots + State.bonusTraderMerchSlots + MetaPerks.bonusTraderMerchSlots;

        // BUILDINGS

        public float GetFuelRate() => State.fuelConsumptionSpeed + MetaPerks.fuelConsumptionBonusRate;

        public float GetBurningTime(GoodModel good) => good.burningTime;

        public float GetHearthSacraficeRate() => State.hearthSacraficeTimeRate + MetaPerks.hearthSacraficeTimeBonusRate;

        /// <summary>
        /// Hearth HP is the blight config's base plus the bonus HP from effects.
        /// </summary>
        public int GetHearthMaxHP() => Serviceable.Settings.blightConfig.hearthBaseHP + State.hearthBonusHP;

        public float GetHearthRange(float baseRange) => baseRange + State.bonusHearthRange;

        /// <summary>
        /// Bonus stacks from effects are added to every sacrifice recipe's own maximum.
        /// </summary>
        public int GetMaxStacksFor(HearthSacrificeRecipe recipe) => recipe.maxStacks + State.bonusSacrificeStacks;

        public float GetConstructionRate() => State.constructionSpeed + MetaPerks.constructionSpeedBonusRate;

        /// <summary>
        /// This is the same value that GrantConstructionCostRate publishes.
        /// </summary>
        public float GetConstructionCostRate() => State.constructionCost;

        /// <summary>
        /// Clamped to 0..1, so a 0.9 base with a 0.3 bonus refunds 100%, and negative results
        /// refund nothing.
        /// </summary>
        public float GetBuildingRefundRate(float baseRate) => Mathf.Clamp01(baseRate + State.bonusBuildingsRefundRate);

        public float GetRelicWorkingTime(float baseTime, Relic relic)
        {
            // The rate sums the base rate, the meta bonus and the relic label's bonus. Relics at
            // danger level Dangerous or above also get the dangerous bonus.
            var rate = State.relicsWorkingTimeRate + MetaPerks.relicsWorkingSpeedBonusRate
                       + State.relicsWorkingTimeRateByLabel.GetSafe(relic.model.label.Name);
            if (relic.model.dangerLevel >= DangerLevel.Dangerous)
                rate += State.relicsBonusDangerousWorkingTimeRate;

            // With the 0.01 floor, a 60 s relic at rate 1.2 takes 50 s, and a zero rate gives 6000
            // s.
            return baseTime / Mathf.Max(0.01f, rate);
        }

        public float GetRelicExtraRewardsChance(Relic relic)
        {
            // Built like the working rate but with no meta part and no clamp, so the summed chance
            // can exceed 1.
            var chance = State.relicsExtraRewardsChance + State.relicsExtraRewardsChanceBonusByLabel.GetSafe(relic.model.label.Name);
            if (relic.model.dangerLevel >= DangerLevel.Dangerous)
                chance += State.relicsDangerousExtraRewardsChance;

            return chance;
        }

        // REPUTATION AND ORDERS

        public float GetGracePeriod() =>
            Serviceable.BiomeService.Reputation.baseGracePeriod + State.bonusGracePeriod + MetaPerks.bonusGracePeriod;

        /// <summary>
        /// Both order getters add a flat bonus to the base amount.
        /// </summary>
        public int GetOrdersOptionsAmount(int baseAmount) => baseAmount + State.bonusOrdersOptions;

        public int GetTimedOrdersAmount(int baseAmount) => baseAmount + State.bonusTimedOrdersAmount;

        public int GetWildcardPicksLeft() => State.wildcardPicks;

        // BLIGHT AND RAINPUNK

        public float GetBlightRate() => Serviceable.ConditionsService.GetBlightFootprintRate() * (1f + State.globalBlightRateBonus);

        /// <summary>
        /// Corruption per cyst is the config base × the blight corruption rate × (1 + bonus).
        /// </summary>
        public float GetCorruptionPerCyst() =>
            Serviceable.Settings.blightConfig.corruptioPerCystPerSecond * Serviceable.ConditionsService.GetBlightCoruptionRate()
            * (1f + State.bonusHearthCorruptionRate);

        /// <summary>
        /// Never negative, even when the bonus exceeds the base time.
        /// </summary>
        public float GetCystBurningTime(float baseTime) => Mathf.Max(0f, baseTime + State.bonusCystBurningTime);

        public int GetCorruptionPerRemovedCyst(int baseValue) => baseValue + State.bonusCorruptionPerRemovedCyst;

        public float GetEnginesBlightRate() => State.enginesBlightRate;

        // the more blight the engines make, the less water it takes to spawn a cyst
        public int GetWaterPerCyst() =>
            Mathf.Max(1, Mathf.RoundToInt(Serviceable.Settings.rainpunkConfig.waterPerCyst / Mathf.Max(0.01f, GetEnginesBlightRate())));
    }
}
