/*
 * Tracks the progress of every active order's objectives by routing game events and a periodic
 * poll to the logic object attached to each objective. Init records the clock and registers orders
 * that are already active. It then subscribes to order lifecycle events, a repeating interval and
 * many gameplay event streams. Each objective sits in one dictionary chosen by its OrderLogicType,
 * and each event handler walks only the dictionaries that can react to it, passing the objective
 * state and the event data to its logic. SlowUpdate hands elapsed game time to the timed logics,
 * then recomputes each order's canCount, completed and complied flags from its timed objectives.
 */
using System;
using System.Collections.Generic;
using Rendania.Buildings;
using Rendania.Characters.Villagers;
using Rendania.MapObjects;
using Rendania.Model;
using Rendania.Model.Orders;
using Rendania.Model.State;
using Rendania.Model.Trade;
using UniRx;

namespace Rendania.Services.Orders
{
    /// <summary>
    /// Every subscription goes into the CompositeDisposable handed to Init, so that shared
    /// container decides when monitoring stops, and Dispose disposes that same container.
    /// </summary>
    public class OrdersMonitor : Serviceable, IDisposable
    {
        /// <summary>
        /// Each objective kind has its own dictionary from objective state to its logic, so a
        /// handler only visits objectives that can react to its event. An objective lands in one
        /// dictionary, chosen by logic.Type when it is added and by objective.type when it is
        /// dropped.
        /// </summary>
        private readonly Dictionary<ObjectiveState, GoodLogic>
            goods = new Dictionary<ObjectiveState, GoodLogic>();

        private readonly Dictionary<ObjectiveState, BuildingConstructionLogic>
            buildingsConstructions = new Dictionary<ObjectiveState, BuildingConstructionLogic>();

        private readonly Dictionary<ObjectiveState, RaceResolveForTimeLogic>
            raceResolves = new Dictionary<ObjectiveState, RaceResolveForTimeLogic>();

        private readonly Dictionary<ObjectiveState, RaceAmountForTimeLogic>
            raceAmounts = new Dictionary<ObjectiveState, RaceAmountForTimeLogic>();

        private readonly Dictionary<ObjectiveState, NeedSatisfiedForTimeLogic>
            needSatisfiedForTime = new Dictionary<ObjectiveState, NeedSatisfiedForTimeLogic>();

        private readonly Dictionary<ObjectiveState, GladeDiscoveryLogic>
            gladesDiscovery = new Dictionary<ObjectiveState, GladeDiscoveryLogic>();

        private readonly Dictionary<ObjectiveState, BuildingOwningLogic>
            buildingOwning = new Dictionary<ObjectiveState, BuildingOwningLogic>();

        private readonly Dictionary<ObjectiveState, NeedServedLogic>
            needServed = new Dictionary<ObjectiveState, NeedServedLogic>();

        private readonly Dictionary<ObjectiveState, ProfessionAmountLogic>
            professionAmount = new Dictionary<ObjectiveState, ProfessionAmountLogic>();

        private readonly Dictionary<ObjectiveState, ProfessionRaceAmountLogic>
            professionRaceAmount = new Dictionary<ObjectiveState, ProfessionRaceAmountLogic>();

        private readonly Dictionary<ObjectiveState, RelicResolvedLogic>
            relicsResolve = new Dictionary<ObjectiveState, RelicResolvedLogic>();

        private readonly Dictionary<ObjectiveState, TraderValueSoldLogic>
            traderValueSold = new Dictionary<ObjectiveState, TraderValueSoldLogic>();

        private readonly Dictionary<ObjectiveState, IngredientChangedLogic>
            ingredientsChanged = new Dictionary<ObjectiveState, IngredientChangedLogic>();

        private readonly Dictionary<ObjectiveState, RelicIngredientChangedLogic>
            relicIngredientsChanged = new Dictionary<ObjectiveState, RelicIngredientChangedLogic>();

        private readonly Dictionary<ObjectiveState, BuildingProductionLogic>
            buildingProduction = new Dictionary<ObjectiveState, BuildingProductionLogic>();

        private readonly Dictionary<ObjectiveState, GoodSoldLogic>
            goodSold = new Dictionary<ObjectiveState, GoodSoldLogic>();

        private readonly Dictionary<ObjectiveState, GoodSacraficedLogic>
            goodSacraficed = new Dictionary<ObjectiveState, GoodSacraficedLogic>();

        private readonly Dictionary<ObjectiveState, NaturalResourceDepletedLogic>
            naturalResourceDepleted = new Dictionary<ObjectiveState, NaturalResourceDepletedLogic>();

        private readonly Dictionary<ObjectiveState, NoNaturalResourceDepletedForTimeLogic>
            noNaturalResourceDepleted = new Dictionary<ObjectiveState, NoNaturalResourceDepletedForTimeLogic>();

        private readonly Dictionary<ObjectiveState, TradeRouteFinishedLogic>
            tradeRouteFinished = new Dictionary<ObjectiveState, TradeRouteFinishedLogic>();

        private readonly Dictionary<ObjectiveState, TradeTownStandingLeveledUpLogic>
            tradeTownStandingLeveledUp = new Dictionary<ObjectiveState, TradeTownStandingLeveledUpLogic>();

        private readonly Dictionary<ObjectiveState, HubLeveledUpLogic>
            hubLeveledUp = new Dictionary<ObjectiveState, HubLeveledUpLogic>();

        private readonly Dictionary<ObjectiveState, HostilityForTimeLogic>
            hostilityForTime = new Dictionary<ObjectiveState, HostilityForTimeLogic>();

        private readonly Dictionary<ObjectiveState, HostilityBelowForTimeLogic>
            hostilityBelowForTime = new Dictionary<ObjectiveState, HostilityBelowForTimeLogic>();

        private readonly Dictionary<ObjectiveState, CystsAmountLogic>
            cystsAmount = new Dictionary<ObjectiveState, CystsAmountLogic>();

        private readonly Dictionary<ObjectiveState, CystsRemovedLogic>
            cystsRemoved = new Dictionary<ObjectiveState, CystsRemovedLogic>();

        private readonly Dictionary<ObjectiveState, TraderAssaultLogic>
            traderAssault = new Dictionary<ObjectiveState, TraderAssaultLogic>();

        private readonly Dictionary<ObjectiveState, RelicResolvedWithRewardLogic>
            relicResolvedWithReward = new Dictionary<ObjectiveState, RelicResolvedWithRewardLogic>();

        private readonly Dictionary<ObjectiveState, StarvingVillagersAmountLogic>
            starvingVillagersAmount = new Dictionary<ObjectiveState, StarvingVillagersAmountLogic>();

        private readonly Dictionary<ObjectiveState, NeedsNotAllowedForTimeLogic>
            needsNotAllowedForTime = new Dictionary<ObjectiveState, NeedsNotAllowedForTimeLogic>();

        private readonly Dictionary<ObjectiveState, DecorationTypeOwningLogic>
            decorationTypeOwning = new Dictionary<ObjectiveState, DecorationTypeOwningLogic>();

        private readonly Dictionary<ObjectiveState, EnginesAmountLogic>
            enginesAmounts = new Dictionary<ObjectiveState, EnginesAmountLogic>();

        private readonly Dictionary<ObjectiveState, WaterUsedLogic>
            waterUsed = new Dictionary<ObjectiveState, WaterUsedLogic>();

        /// <summary>
        /// Holds null until Init assigns the caller's container; this class adds to it but does not
        /// create it.
        /// </summary>
        private CompositeDisposable disposables = default!;
        /// <summary>
        /// Game time at the previous slow update. ReadTime first sets it in Init.
        /// </summary>
        private float lastUpdateTime;
        /// <summary>
        /// Game time elapsed between the last two slow updates, passed as the delta to the timed
        /// logics.
        /// </summary>
        private float updateDelta;

        /// <summary>
        /// Call this once before events flow. A second call would register the current objectives
        /// again, and Dictionary.Add would throw on the duplicate keys. ReadTime runs first so the
        /// first slow-update delta is measured from now rather than from a zero time. Current
        /// orders are registered before the subscriptions so that any value a stream emits while
        /// subscribing reaches those objectives.
        /// </summary>
        public void Init(CompositeDisposable disposables)
        {
            this.disposables = disposables;

            ReadTime();
            MonitorCurrentOrders();
            PrepareForOrders();
            PrepareSlowUpdate();
            PrepareForGoods();
            PrepareForBuildings();
            PrepareForVillagers();
            PrepareForGlades();
            PrepareForRelics();
            PrepareForTrade();
            PrepareForSacrafice();
            PrepareForNaturalResources();
            PrepareForTradeRoutes();
            PrepareForHostility();
            PrepareForBlight();
            PrepareForWaterUsed();
        }

        private void ReadTime() => lastUpdateTime = GameTime;


        /// <summary>
        /// Relic orders enter when started and leave when completed, through the blackboard.
        /// Regular orders enter when picked and leave when completed, through the orders service.
        /// Both paths share MonitorOrder and DropOrder.
        /// </summary>
        private void PrepareForOrders()
        {
            GameBlackboardService.OnRelicOrderStarted.Subscribe(MonitorOrder).AddTo(this.disposables);
            GameBlackboardService.OnRelicOrderCompleted.Subscribe(DropOrder).AddTo(this.disposables);

            OrdersService.OnOrderPicked.Subscribe(MonitorOrder).AddTo(this.disposables);
            OrdersService.OnOrderCompleted.Subscribe(DropOrder).AddTo(this.disposables);
        }

        /// <summary>
        /// Registers orders that are already active when Init runs. Regular orders count only if
        /// picked and not completed; relic orders only if the relic has an order and it is not
        /// completed.
        /// </summary>
        private void MonitorCurrentOrders()
        {
            foreach (var state in StateService.Orders.currentOrders)
            {
                if (state.picked && !state.completed)
                    MonitorOrder(state);
            }

            foreach (var relicState in StateService.Buildings.relics)
            {
                if (relicState.order != null && !relicState.order.completed)
                    MonitorOrder(relicState.order);
            }
        }

        /// <summary>
        /// Resolves the order's model from Settings so that the state can be paired with its
        /// logics.
        /// </summary>
        private void MonitorOrder(OrderState state)
            => MonitorOrder(state, Settings.GetOrder(state.model));


        /// <summary>
        /// Pairs the i-th objective state with the i-th entry of GetLogics, so both must be in the
        /// same order and the logic list must be at least as long as the objective array. Example:
        /// objectives [A, B] register A with logics[0] and B with logics[1]. GetLogics is called
        /// again for every objective.
        /// </summary>
        private void MonitorOrder(OrderState state, OrderModel model)
        {
            var index = 0;
            foreach (var objective in state.objectives)
                MonitorObjective(objective, model.GetLogics(state)[index++]);
        }

        /// <summary>
        /// InitState runs before the switch, so the objective state is prepared even if the Add
        /// that follows throws. Add rejects a key already present, so monitoring an objective twice
        /// without dropping it throws ArgumentException. The as casts give null instead of throwing
        /// when the type tag and the logic class disagree. A new OrderLogicType needs a dictionary,
        /// a case here and a matching case in DropObjective, or it reaches the
        /// NotImplementedException.
        /// </summary>
        private void MonitorObjective(ObjectiveState objective, OrderLogic logic)
        {
            logic.InitState(objective);

            switch (logic.Type)
            {
                case OrderLogicType.Good:
                    goods.Add(objective, logic as GoodLogic);
                    break;

                case OrderLogicType.BuildingConstruction:
                    buildingsConstructions.Add(objective, logic as BuildingConstructionLogic);
                    break;

                case OrderLogicType.RaceResolveForTime:
                    raceResolves.Add(objective, logic as RaceResolveForTimeLogic);
                    break;

                case OrderLogicType.RaceAmountForTime:
                    raceAmounts.Add(objective, logic as RaceAmountForTimeLogic);
                    break;

                case OrderLogicType.NeedSatisfiedForTime:
                    needSatisfiedForTime.Add(objective, logic as NeedSatisfiedForTimeLogic);
                    break;

                case OrderLogicType.GladeDiscovery:
                    gladesDiscovery.Add(objective, logic as GladeDiscoveryLogic);
                    break;

                case OrderLogicType.BuildingOwning:
                    buildingOwning.Add(objective, logic as BuildingOwningLogic);
                    break;

                case OrderLogicType.NeedServed:
                    needServed.Add(objective, logic as NeedServedLogic);
                    break;

                case OrderLogicType.ProfessionAmount:
                    professionAmount.Add(objective, logic as ProfessionAmountLogic);
                    break;

                case OrderLogicType.RelicResolved:
                    relicsResolve.Add(objective, logic as RelicResolvedLogic);
                    break;

                case OrderLogicType.TraderValueSold:
                    traderValueSold.Add(objective, logic as TraderValueSoldLogic);
                    break;

                case OrderLogicType.IngredientChanged:
                    ingredientsChanged.Add(objective, logic as IngredientChangedLogic);
                    break;

                case OrderLogicType.RelicIngredientChanged:
                    relicIngredientsChanged.Add(objective, logic as RelicIngredientChangedLogic);
                    break;

                case OrderLogicType.ProfessionRaceAmount:
                    professionRaceAmount.Add(objective, logic as ProfessionRaceAmountLogic);
                    break;

                case OrderLogicType.BuildingProduction:
                    buildingProduction.Add(objective, logic as BuildingProductionLogic);
                    break;

                case OrderLogicType.GoodSold:
                    goodSold.Add(objective, logic as GoodSoldLogic);
                    break;

                case OrderLogicType.GoodSacraficed:
                    goodSacraficed.Add(objective, logic as GoodSacraficedLogic);
                    break;

                case OrderLogicType.NaturalResourceDepleted:
                    naturalResourceDepleted.Add(objective, logic as NaturalResourceDepletedLogic);
                    break;

                case OrderLogicType.NoNaturalResourceDepletedForTime:
                    noNaturalResourceDepleted.Add(objective, logic as NoNaturalResourceDepletedForTimeLogic);
                    break;

                case OrderLogicType.TradeRouteFinished:
                    tradeRouteFinished.Add(objective, logic as TradeRouteFinishedLogic);
                    break;

                case OrderLogicType.TradeTownStandingLeveledUp:
                    tradeTownStandingLeveledUp.Add(objective, logic as TradeTownStandingLeveledUpLogic);
                    break;

                case OrderLogicType.HubLeveledUp:
                    hubLeveledUp.Add(objective, logic as HubLeveledUpLogic);
                    break;

                case OrderLogicType.HostilityForTime:
                    hostilityForTime.Add(objective, logic as HostilityForTimeLogic);
                    break;

                case OrderLogicType.HostilityBelowForTime:
                    hostilityBelowForTime.Add(objective, logic as HostilityBelowForTimeLogic);
                    break;

                case OrderLogicType.CystsAmount:
                    cystsAmount.Add(objective, logic as CystsAmountLogic);
                    break;

                case OrderLogicType.CystsRemoved:
                    cystsRemoved.Add(objective, logic as CystsRemovedLogic);
                    break;

                case OrderLogicType.TraderAssault:
                    traderAssault.Add(objective, logic as TraderAssaultLogic);
                    break;

                case OrderLogicType.RelicResolvedWithReward:
                    relicResolvedWithReward.Add(objective, logic as RelicResolvedWithRewardLogic);
                    break;

                case OrderLogicType.StarvingVillagersAmount:
                    starvingVillagersAmount.Add(objective, logic as StarvingVillagersAmountLogic);
                    break;

                case OrderLogicType.NeedsNotAllowedForTime:
                    needsNotAllowedForTime.Add(objective, logic as NeedsNotAllowedForTimeLogic);
                    break;

                case OrderLogicType.DecorationTypeOwning:
                    decorationTypeOwning.Add(objective, logic as DecorationTypeOwningLogic);
                    break;

                case OrderLogicType.EnginesAmount:
                    enginesAmounts.Add(objective, logic as EnginesAmountLogic);
                    break;

                case OrderLogicType.WaterUsed:
                    waterUsed.Add(objective, logic as WaterUsedLogic);
                    break;


                default: throw new NotImplementedException(logic.Type.ToString());
            }
        }

        /// <summary>
        /// Takes every objective of the order out of whichever dictionary holds it. From then on,
        /// no event handler or per-logic update loop here reaches those objectives.
        /// </summary>
        private void DropOrder(OrderState order)
        {
            foreach (var objectiveState in order.objectives)
                DropObjective(objectiveState);
        }

        /// <summary>
        /// Picks the dictionary from objective.type, which must equal the logic.Type used when the
        /// objective was added, or the entry stays behind. Dictionary.Remove on an absent key just
        /// returns false, so dropping an order twice, or one never monitored, changes nothing for a
        /// known type. An unknown type throws.
        /// </summary>
        private void DropObjective(ObjectiveState objective)
        {
            switch (objective.type)
            {
                case OrderLogicType.Good:
                    goods.Remove(objective);
                    break;

                case OrderLogicType.BuildingConstruction:
                    buildingsConstructions.Remove(objective);
                    break;

                case OrderLogicType.RaceResolveForTime:
                    raceResolves.Remove(objective);
                    break;

                case OrderLogicType.RaceAmountForTime:
                    raceAmounts.Remove(objective);
                    break;

                case OrderLogicType.GladeDiscovery:
                    gladesDiscovery.Remove(objective);
                    break;

                case OrderLogicType.BuildingOwning:
                    buildingOwning.Remove(objective);
                    break;

                case OrderLogicType.NeedServed:
                    needServed.Remove(objective);
                    break;

                case OrderLogicType.ProfessionAmount:
                    professionAmount.Remove(objective);
                    break;

                case OrderLogicType.RelicResolved:
                    relicsResolve.Remove(objective);
                    break;

                case OrderLogicType.TraderValueSold:
                    traderValueSold.Remove(objective);
                    break;

                case OrderLogicType.NeedSatisfiedForTime:
                    needSatisfiedForTime.Remove(objective);
                    break;

                case OrderLogicType.IngredientChanged:
                    ingredientsChanged.Remove(objective);
                    break;

                case OrderLogicType.RelicIngredientChanged:
                    relicIngredientsChanged.Remove(objective);
                    break;

                case OrderLogicType.ProfessionRaceAmount:
                    professionRaceAmount.Remove(objective);
                    break;

                case OrderLogicType.BuildingProduction:
                    buildingProduction.Remove(objective);
                    break;

                case OrderLogicType.GoodSold:
                    goodSold.Remove(objective);
                    break;

                case OrderLogicType.GoodSacraficed:
                    goodSacraficed.Remove(objective);
                    break;

                case OrderLogicType.NaturalResourceDepleted:
                    naturalResourceDepleted.Remove(objective);
                    break;

                case OrderLogicType.NoNaturalResourceDepletedForTime:
                    noNaturalResourceDepleted.Remove(objective);
                    break;

                case OrderLogicType.TradeRouteFinished:
                    tradeRouteFinished.Remove(objective);
                    break;

                case OrderLogicType.TradeTownStandingLeveledUp:
                    tradeTownStandingLeveledUp.Remove(objective);
                    break;

                case OrderLogicType.HubLeveledUp:
                    hubLeveledUp.Remove(objective);
                    break;

                case OrderLogicType.HostilityForTime:
                    hostilityForTime.Remove(objective);
                    break;

                case OrderLogicType.HostilityBelowForTime:
                    hostilityBelowForTime.Remove(objective);
                    break;

                case OrderLogicType.CystsAmount:
                    cystsAmount.Remove(objective);
                    break;

                case OrderLogicType.CystsRemoved:
                    cystsRemoved.Remove(objective);
                    break;

                case OrderLogicType.TraderAssault:
                    traderAssault.Remove(objective);
                    break;

                case OrderLogicType.RelicResolvedWithReward:
                    relicResolvedWithReward.Remove(objective);
                    break;

                case OrderLogicType.StarvingVillagersAmount:
                    starvingVillagersAmount.Remove(objective);
                    break;

                case OrderLogicType.NeedsNotAllowedForTime:
                    needsNotAllowedForTime.Remove(objective);
                    break;

                case OrderLogicType.DecorationTypeOwning:
                    decorationTypeOwning.Remove(objective);
                    break;

                case OrderLogicType.EnginesAmount:
                    enginesAmounts.Remove(objective);
                    break;

                case OrderLogicType.WaterUsed:
                    waterUsed.Remove(objective);
                    break;

                default: throw new NotImplementedException(objective.type.ToString());
            }
        }

        /// <summary>
        /// Drives SlowUpdate on an RXService interval of .2f. Each tick's delta is measured from
        /// GameTime rather than assumed from the interval length, so timed logics get the game time
        /// that actually elapsed.
        /// </summary>
        private void PrepareSlowUpdate() =>
            RXService.Interval(.2f, true)
                .Subscribe(SlowUpdate)
                .AddTo(disposables);


        /// <summary>
        /// Added and removed goods feed the Good objectives, and every production event feeds the
        /// BuildingProduction objectives.
        /// </summary>
        private void PrepareForGoods()
        {
            GameBlackboardService.GoodAdded.Subscribe(GoodAdded).AddTo(disposables);
            GameBlackboardService.GoodRemoved.Subscribe(GoodRemoved).AddTo(disposables);

            ProductionService.OnAnyProduction.Subscribe(OnAnyProduction).AddTo(disposables);
        }


        private void PrepareForBuildings()
        {
            GameBlackboardService.BuildingFinished.Subscribe(BuildingFinished).AddTo(disposables);
            GameBlackboardService.FinishedBuildingRemoved.Subscribe(BuildingRemoved).AddTo(disposables);
            GameBlackboardService.DecorationFinished.Subscribe(DecorationFinished).AddTo(disposables);
            GameBlackboardService.DecorationRemoved.Subscribe(DecorationRemoved).AddTo(disposables);
        }

        /// <summary>
        /// Only RaceAmountForTime objectives hear about villagers joining or leaving; other
        /// villager-related objectives are polled in SlowUpdate.
        /// </summary>
        private void PrepareForVillagers()
        {
            VillagersService.OnNewVillager.Subscribe(VillagerAdded).AddTo(disposables);
            VillagersService.OnVillagerRemoved.Subscribe(VillagerRemoved).AddTo(disposables);
        }

        /// <summary>
        /// Glades that fail IsNotInitialGlade are filtered out before GladeDiscovered, so only
        /// glades that pass the check reach discovery objectives.
        /// </summary>
        private void PrepareForGlades() =>
            GladesService.OnGladeRevealed
                .Where(GladesService.IsNotInitialGlade)
                .Subscribe(GladeDiscovered)
                .AddTo(disposables);

        private void PrepareForRelics()
            => GameBlackboardService.OnRelicResolved.Subscribe(RelicResolved).AddTo(disposables);

        /// <summary>
        /// The sold value, each individual sold good and trader assaults go to three separate
        /// objective kinds.
        /// </summary>
        private void PrepareForTrade()
        {
            TradeService.OnMerchandiseSold.Subscribe(MerchandiseSold).AddTo(disposables);
            TradeService.OnGoodSold.Subscribe(OnGoodSold).AddTo(disposables);
            TradeService.OnTraderAssaulted.Subscribe(OnTraderAssaulted).AddTo(disposables);
        }

        private void PrepareForBlight()
        {
            GameBlackboardService.OnBlightCystSpawned.Subscribe(OnBlightCystSpawned).AddTo(disposables);
            GameBlackboardService.OnBlightCystBurned.Subscribe(OnBlightCystBurned).AddTo(disposables);
        }

        /// <summary>
        /// Only the level value is pushed here; hostility objectives also receive elapsed time in
        /// UpdateHostility.
        /// </summary>
        private void PrepareForHostility()
        {
            HostilityService.Level.Subscribe(OnHostilityLevelChanged).AddTo(disposables);
        }

        private void PrepareForTradeRoutes()
        {
            // A collected route and a standing level-up feed two different objective kinds.
            TradeRoutesService.OnRouteCollected.Subscribe(OnTradeRouteFinished).AddTo(disposables);
            TradeRoutesService.OnStandingLeveledUp.Subscribe(OnStandingLeveledUp).AddTo(disposables);
        }

        private void PrepareForSacrafice()
        {
            // Sacrificed goods reach only GoodSacraficed objectives.
            GameBlackboardService.OnGoodSacraficed.Subscribe(OnGoodSacraficed).AddTo(disposables);
        }

        private void PrepareForNaturalResources()
        {
            // The removal event carries no data about which resource was removed.
            ResourcesService.OnResourceRemoved.Subscribe(OnResourceRemoved).AddTo(disposables);
        }

        private void PrepareForWaterUsed()
        {
            GameBlackboardService.OnWaterUsed.Subscribe(OnWaterUsed).AddTo(disposables);
        }

        #region Goods
        /// <summary>
        /// The good is not filtered here, so every Good objective sees every added good along with
        /// its own state. The dictionaries are enumerated directly, so a logic callback must not
        /// add or drop objectives during the loop, because a Dictionary throws when it is changed
        /// while being enumerated.
        /// </summary>
        private void GoodAdded(Good good)
        {
            foreach (var pair in goods)
                pair.Value.GoodAdded(pair.Key, good);
        }

        /// <summary>
        /// Removals reach the same Good objectives, so they see goods leaving as well as arriving.
        /// </summary>
        private void GoodRemoved(Good good)
        {
            foreach (var pair in goods)
                pair.Value.GoodRemoved(pair.Key, good);
        }

        private void OnAnyProduction(
            BuildingProductionEvent productionEvent
        )
        {
            // Every production event reaches every BuildingProduction objective, whatever building
            // produced it.
            foreach (var pair in buildingProduction)
                pair.Value.OnAnyProduction(pair.Key, productionEvent);
        }
        #endregion

        #region Buildings
        /// <summary>
        /// Forwards the building's model, not the instance. Construction objectives see only
        /// completions, while owning objectives also receive removals in BuildingRemoved.
        /// </summary>
        private void BuildingFinished(Building building)
        {
            foreach (var pair in buildingsConstructions)
                pair.Value.BuildingFinished(pair.Key, building.BuildingModel);

            foreach (var pair in buildingOwning)
                pair.Value.BuildingFinished(pair.Key, building.BuildingModel);
        }

        /// <summary>
        /// Only owning objectives are told about removals; a construction objective is not told
        /// when a finished building goes away.
        /// </summary>
        private void BuildingRemoved(Building building)
        {
            foreach (var pair in buildingOwning)
                pair.Value.BuildingRemoved(pair.Key, building.BuildingModel);
        }

        /// <summary>
        /// DecorationTypeOwning objectives receive the decoration's model on both completion and
        /// removal.
        /// </summary>
        private void DecorationFinished(Decoration decoration)
        {
            foreach (var pair in decorationTypeOwning)
                pair.Value.DecorationFinished(pair.Key, decoration.model);
        }

        private void DecorationRemoved(Decoration decoration)
        {
            foreach (var pair in decorationTypeOwning)
                pair.Value.DecorationRemoved(pair.Key, decoration.model);
        }
        #endregion

        #region Races
        /// <summary>
        /// Only the villager's race model reaches the logic. The same objectives also receive time
        /// deltas in UpdateRacesAmount.
        /// </summary>
        private void VillagerAdded(Villager villager)
        {
            foreach (var pair in raceAmounts)
                pair.Value.VillagerAdded(pair.Key, villager.raceModel);
        }

        private void VillagerRemoved(Villager villager)
        {
            foreach (var pair in raceAmounts)
                pair.Value.VillagerRemoved(pair.Key, villager.raceModel);
        }
        #endregion

        #region Glades
        private void GladeDiscovered(GladeState glade)
        {
            foreach (var pair in gladesDiscovery)
                pair.Value.GladeDiscovered(pair.Key, glade);
        }
        #endregion

        #region Relics
        /// <summary>
        /// One resolved relic is reported to both relic objective kinds, the plain one and the one
        /// with a reward.
        /// </summary>
        private void RelicResolved(Relic relic)
        {
            foreach (var pair in relicsResolve)
                pair.Value.RelicResolved(pair.Key, relic);

            foreach (var pair in relicResolvedWithReward)
                pair.Value.RelicResolved(pair.Key, relic);
        }
        #endregion

        #region Goods
        /// <summary>
        /// TraderValueSold logic receives only the sold value, not what was sold.
        /// </summary>
        private void MerchandiseSold(float value)
        {
            foreach (var pair in traderValueSold)
                pair.Value.OnMerchandiseSold(pair.Key, value);
        }

        private void OnGoodSold(Good good)
        {
            // Every sold good reaches every GoodSold objective unfiltered.
            foreach (var pair in goodSold)
                pair.Value.GoodSold(pair.Key, good);
        }

        private void OnGoodSacraficed(Good good)
        {
            foreach (var pair in goodSacraficed)
                pair.Value.GoodSacraficed(pair.Key, good);
        }

        /// <summary>
        /// Each removed resource is reported to both NaturalResourceDepleted and
        /// NoNaturalResourceDepletedForTime objectives. The latter also receive elapsed time in
        /// UpdateNoNaturalResourceDepleted.
        /// </summary>
        private void OnResourceRemoved()
        {
            foreach (var pair in naturalResourceDepleted)
                pair.Value.NaturalResourceDepleted(pair.Key);

            foreach (var pair in noNaturalResourceDepleted)
                pair.Value.NaturalResourceDepleted(pair.Key);
        }
        #endregion

        #region TradeRotues
        /// <summary>
        /// Each collected route sends one notification with no route data to every
        /// TradeRouteFinished objective.
        /// </summary>
        private void OnTradeRouteFinished()
        {
            foreach (var pair in tradeRouteFinished)
                pair.Value.TradeRouteFinished(pair.Key);
        }
        #endregion

        #region TradeTown
        /// <summary>
        /// Passes along the trade town whose standing rose, so each objective can check which town
        /// it was.
        /// </summary>
        private void OnStandingLeveledUp(TradeTownState tradeTown)
        {
            foreach (var pair in tradeTownStandingLeveledUp)
                pair.Value.StandingLeveledUp(pair.Key, tradeTown);
        }
        #endregion

        #region Trade
        /// <summary>
        /// The assaulted trader is not forwarded; each TraderAssault objective learns only that an
        /// assault happened.
        /// </summary>
        private void OnTraderAssaulted(TraderModel trader)
        {
            foreach (var pair in traderAssault)
                pair.Value.OnTraderAssaulted(pair.Key);
        }
        #endregion

        #region BlightCysts
        /// <summary>
        /// Spawns are reported only to CystsAmount objectives.
        /// </summary>
        private void OnBlightCystSpawned(BlightCyst cyst)
        {
            foreach (var keyValuePair in cystsAmount)
                keyValuePair.Value.OnCystSpawned(keyValuePair.Key);
        }

        /// <summary>
        /// A burned cyst counts as removed for both CystsAmount and CystsRemoved objectives, so
        /// CystsAmount hears about cysts in both directions.
        /// </summary>
        private void OnBlightCystBurned(BlightCyst cyst)
        {
            foreach (var keyValuePair in cystsAmount)
                keyValuePair.Value.OnCystRemoved(keyValuePair.Key);

            foreach (var keyValuePair in cystsRemoved)
                keyValuePair.Value.OnCystRemoved(keyValuePair.Key);
        }
        #endregion

        #region Blight
        /// <summary>
        /// Both hostility objective kinds receive the same level, and each logic decides how to
        /// judge it.
        /// </summary>
        private void OnHostilityLevelChanged(int level)
        {
            foreach (var keyValuePair in hostilityForTime)
                keyValuePair.Value.HostilityChanged(keyValuePair.Key, level);

            foreach (var keyValuePair in hostilityBelowForTime)
                keyValuePair.Value.HostilityChanged(keyValuePair.Key, level);
        }
        #endregion

        #region Water
        /// <summary>
        /// The workshop that used water is forwarded to every WaterUsed objective.
        /// </summary>
        private void OnWaterUsed(Workshop workshop)
        {
            foreach (var keyValuePair in waterUsed)
                keyValuePair.Value.OnWaterUsed(keyValuePair.Key, workshop);
        }
        #endregion

        #region SlowUpdate
        /// <summary>
        /// Runs on every interval tick. UpdateDelta must come first so that every timed logic in
        /// this pass sees the same fresh delta. UpdateTimedOrders comes last so that the canCount
        /// and completed flags reflect the objective states just updated.
        /// </summary>
        private void SlowUpdate()
        {
            UpdateDelta();

            UpdateRacesResolve();
            UpdateRacesAmount();

            UpdateNeeds();
            UpdateProfessionsAmount();

            UpdateNoNaturalResourceDepleted();

            UpdateHubs();

            UpdateHostility();

            UpdateIngredients();

            UpdateEngines();

            UpdateTimedOrders();
        }

        /// <summary>
        /// Example: lastUpdateTime 10.0 and GameTime 10.2 give updateDelta 0.2, and lastUpdateTime
        /// becomes 10.2. If GameTime has not advanced between ticks, the delta is 0.
        /// </summary>
        private void UpdateDelta()
        {
            this.updateDelta = GameTime - lastUpdateTime;
            this.lastUpdateTime = GameTime;
        }

        private void UpdateRacesResolve()
        {
            // Race resolve objectives have no event subscription, so this timed poll is their only
            // update.
            foreach (var pair in raceResolves)
                pair.Value.Update(pair.Key, updateDelta);
        }

        /// <summary>
        /// Race amount objectives receive both event-driven villager changes and this time delta.
        /// </summary>
        private void UpdateRacesAmount()
        {
            foreach (var pair in raceAmounts)
                pair.Value.Update(pair.Key, updateDelta);
        }

        /// <summary>
        /// NeedServed and StarvingVillagersAmount objectives are polled without a delta.
        /// NeedSatisfiedForTime and NeedsNotAllowedForTime objectives receive elapsed time.
        /// </summary>
        private void UpdateNeeds()
        {
            foreach (var pair in needServed)
                pair.Value.Update(pair.Key);

            foreach (var keyValuePair in needSatisfiedForTime)
                keyValuePair.Value.Update(keyValuePair.Key, updateDelta);

            foreach (var keyValuePair in starvingVillagersAmount)
                keyValuePair.Value.Update(keyValuePair.Key);

            foreach (var keyValuePair in needsNotAllowedForTime)
                keyValuePair.Value.Update(keyValuePair.Key, updateDelta);
        }

        /// <summary>
        /// Profession objectives have no event subscription, so this poll is their only update.
        /// </summary>
        private void UpdateProfessionsAmount()
        {
            foreach (var pair in professionAmount)
                pair.Value.Update(pair.Key);

            foreach (var pair in professionRaceAmount)
                pair.Value.Update(pair.Key);
        }

        private void UpdateNoNaturalResourceDepleted()
        {
            foreach (var pair in noNaturalResourceDepleted)
                pair.Value.Update(pair.Key, updateDelta);
        }

        /// <summary>
        /// HubLeveledUp objectives have no event here and are only polled each tick.
        /// </summary>
        private void UpdateHubs()
        {
            foreach (var pair in hubLeveledUp)
                pair.Value.Update(pair.Key);
        }

        /// <summary>
        /// The delta here complements the level pushed by OnHostilityLevelChanged.
        /// </summary>
        private void UpdateHostility()
        {
            foreach (var keyValuePair in hostilityForTime)
                keyValuePair.Value.Update(keyValuePair.Key, updateDelta);

            foreach (var keyValuePair in hostilityBelowForTime)
                keyValuePair.Value.Update(keyValuePair.Key, updateDelta);
        }

        /// <summary>
        /// Both ingredient objective kinds are polled without a delta and have no event
        /// subscription.
        /// </summary>
        private void UpdateIngredients()
        {
            foreach (var pair in ingredientsChanged)
                pair.Value.Update(pair.Key);


            foreach (var pair in relicIngredientsChanged)
                pair.Value.Update(pair.Key);
        }

        /// <summary>
        /// EnginesAmount objectives are polled each tick without a delta.
        /// </summary>
        private void UpdateEngines()
        {
            foreach (var pair in enginesAmounts)
                pair.Value.Update(pair.Key);
        }
        #endregion

        #region TimedOrders
        /// <summary>
        /// A regular order is checked when it is picked and either has a timed objective or has not
        /// yet complied. A relic order is checked whenever the relic has one that is not completed.
        /// An untimed regular order therefore stops being recomputed once complied is true, while
        /// an order with a timed objective keeps being recomputed.
        /// </summary>
        private void UpdateTimedOrders()
        {
            foreach (var state in StateService.Orders.currentOrders)
            {
                if (state.picked && (state.anyObjectiveTimed || !state.complied))
                    UpdateTimedOrders(state, Settings.GetOrder(state.model));
            }

            foreach (var relicState in StateService.Buildings.relics)
            {
                if (relicState.order != null && !relicState.order.completed)
                    UpdateTimedOrders(relicState.order, Settings.GetOrder(relicState.order.model));
            }
        }

        /// <summary>
        /// Both flags are derived from the current objective and logic state, canCount first and
        /// completion second.
        /// </summary>
        private void UpdateTimedOrders(OrderState state, OrderModel model)
        {
            UpdateIfCanCount(state, model);
            UpdateCompletion(state, model);
        }

        /// <summary>
        /// Sets one shared flag on every objective of the order: true only when each timed
        /// objective is complying. Untimed objectives do not affect it, so an order without timed
        /// objectives always gets true.
        /// </summary>
        private void UpdateIfCanCount(OrderState state, OrderModel model)
        {
            var areAllCompleted = AreAllTimedObjectivesReadyToCount(state, model);

            foreach (var objectiveState in state.objectives)
                objectiveState.canCount = areAllCompleted;
        }

        /// <summary>
        /// Every objective gets the same completed value, so one unfinished timed objective marks
        /// all of them, untimed ones included, as not completed. Example: objectives [untimed,
        /// timed, untimed] where the timed logic's IsCompleted is false give completed false for
        /// all three. complied is only ever set to true here, never cleared.
        /// </summary>
        private void UpdateCompletion(
            OrderState state,
            OrderModel model
        )
        {
            var areAllCompleted = AreAllTimedObjectivesCompleted(state, model);

            foreach (var objectiveState in state.objectives)
                objectiveState.completed = areAllCompleted;

            if (areAllCompleted)
                state.complied = true;
        }

        /// <summary>
        /// Returns false at the first timed objective whose logic reports it unfinished, and skips
        /// untimed logics. An order with no timed logic therefore yields true. Index i pairs
        /// objective and logic the same way as in MonitorOrder.
        /// </summary>
        private bool AreAllTimedObjectivesCompleted(OrderState state, OrderModel model)
        {
            for (var i = 0; i < state.objectives.Length; i++)
            {
                var logic = model.GetLogics(state)[i];

                if (logic.Timed && !logic.IsCompleted(state.objectives[i]))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Walks the objectives the same way as AreAllTimedObjectivesCompleted, but reads each
        /// objective's own complying flag instead of asking the logic.
        /// </summary>
        private bool AreAllTimedObjectivesReadyToCount(OrderState state, OrderModel model)
        {
            for (var i = 0; i < state.objectives.Length; i++)
            {
                var objective = state.objectives[i];
                var logic = model.GetLogics(state)[i];

                if (logic.Timed && !objective.complying)
                    return false;
            }

            return true;
        }
        #endregion


        /// <summary>
        /// Disposes the CompositeDisposable passed to Init, which ends every subscription made here
        /// and anything else the caller added to it. Before Init the field is null, so calling
        /// Dispose first throws NullReferenceException.
        /// </summary>
        public void Dispose() => disposables.Dispose();
    }
}
