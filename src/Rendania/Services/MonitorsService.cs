/*
 * Builds one AlertMonitor per watched condition once all services have loaded, then ticks them all
 * once per update interval. It republishes the list of shown alerts whenever a monitor raises or
 * drops one. Each monitor holds closures that query other services on every tick, so conditions
 * are read live; the set of monitors is fixed at start-up by the config, the won-games count, the
 * tutorial and the session's state. The same tick checks the session clock for hourly news, while
 * news about hearths dying down and villagers lost comes from event subscriptions rather than from
 * monitors.
 */
using Cysharp.Threading.Tasks;
using Rendania.Buildings;
using Rendania.Characters.Villagers;
using Rendania.Model;
using Rendania.Model.Configs;
using Rendania.Services.Monitors;
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;

namespace Rendania.Services
{
    // Watches the settlement as the monitors config says and raises its alerts: goods and food running low, missing
    // buildings and workers, production buildings with nothing to work on, hearths, relics, orders and picks
    // waiting, the trader, trade routes, resolve, hostility and blight. A monitor with a number of won games is on
    // until the profile has won that many (and in the tutorials it is forced for). The player may dismiss an alert;
    // it goes when its condition resolves. The news part of the config is published here too.
    public class MonitorsService : GameService, IMonitorsService
    {
        /// <summary>
        /// Seconds between monitor ticks; the show delays in the config are compared against game
        /// time passed to AlertMonitor.Update, not against a count of ticks.
        /// </summary>
        private const float UpdateInterval = 1f;
        private const float SecondsInHour = 3600f;

        /// <summary>
        /// Emits the current alerts, dismissed ones included; a dismissed alert stays in the list
        /// until its monitor resolves it.
        /// </summary>
        public IObservable<List<MonitorAlert>> Alerts => alerts;

        /// <summary>
        /// Starts with an empty list, so subscribers get a non-null value before the first tick.
        /// </summary>
        private readonly ReactiveProperty<List<MonitorAlert>> alerts =
            new ReactiveProperty<List<MonitorAlert>>(new List<MonitorAlert>());
        /// <summary>
        /// Filled once in StartMonitoring; its order is the order of alerts in the published list.
        /// </summary>
        private readonly List<AlertMonitor> monitors = new List<AlertMonitor>();
        /// <summary>
        /// Set by the glade subscription in WatchOrders and never reset, so the too-soon alert can
        /// clear only through the completed-order count.
        /// </summary>
        private bool dangerousGladeRevealed;
        /// <summary>
        /// Whole session hours already accounted for; it starts at the count when monitoring
        /// begins, so hours played earlier are not announced.
        /// </summary>
        private int sessionHours;

        private MonitorsConfig Config => Serviceable.Settings.monitorsConfig;

        protected override UniTask OnLoading()
        {
            // The monitors query many other services, so they are created only after every service
            // has loaded, not during this service's own loading.
            AddServicesLoadingCallback(StartMonitoring);
            return UniTask.CompletedTask;
        }

        private void StartMonitoring()
        {
            // These run once, so what they read now (config flags, won games, tutorial, whether
            // blight is active, the list of races) stays fixed for the rest of the session.
            WatchGoods();
            WatchBuildings();
            WatchWorkplaces();
            WatchHearths();
            WatchRelics();
            WatchOrders();
            WatchPicks();
            WatchSettlement();
            PrepareNews();

            // Ticks start only after every monitor exists, so the first tick already sees the full
            // set.
            Serviceable.RXService.Interval(UpdateInterval, true)
                .Subscribe(_ => UpdateMonitors())
                .AddTo(destroyDisposables);
        }

        private void UpdateMonitors()
        {
            bool changed = false;
            // The compound assignment always evaluates Update, so every monitor is ticked even
            // after another has reported a change; without that, later monitors would miss the
            // tick that starts their delay timer.
            foreach (var monitor in monitors)
                changed |= monitor.Update(Serviceable.GameTime);

            if (changed)
                alerts.Value = monitors.Where(m => m.Alert != null).Select(m => m.Alert).ToList();

            CheckTimeSpent();
        }

        public void DismissAlert(MonitorAlert alert)
        {
            // The alert stays with its monitor and in the list; only the flag changes. A later
            // raise of the same condition creates a fresh MonitorAlert with the flag cleared.
            alert.dismissed = true;
            // The list reference is unchanged, so a plain assignment would not notify; forcing it
            // makes subscribers re-read the dismissed flags.
            alerts.SetValueAndForceNotify(alerts.Value);
        }

        #region Monitors

        private void WatchGoods()
        {
            // Each good alerts below minToAlert and clears only at minToResolve: with 10 and 20, a
            // stock of 15 keeps a shown alert but never raises a new one. The config icon is used
            // when set, otherwise the good's own icon.
            foreach (var config in Config.goodsToMonitor.Where(c => IsActive(c.activeUntilWinGames, c.forceForFirstTut, c.forceForSecondTut)))
                Watch(config.alert, config.description, config.icon ? config.icon : config.good.icon,
                    () => Amount(config.good) < config.minToAlert,
                    shouldResolve: () => Amount(config.good) >= config.minToResolve,
                    args: config.good.displayName.Text);

            // Categories are not filtered by IsActive; each sums the stock of every good carrying
            // the tag, and its text gets no arguments.
            foreach (var config in Config.goodsCategoriesToMonitor)
                Watch(config.alert, config.description, config.icon,
                    () => Amount(g => g.tags.Contains(config.tag)) < config.minToAlert,
                    shouldResolve: () => Amount(g => g.tags.Contains(config.tag)) >= config.minToResolve);

            // Counts all eatable goods in storage together, not any single one.
            Watch(Config.lowFoodAlert, Config.lowFoodDescription, Config.lowFoodIcon,
                () => Amount(g => g.eatable) < Config.lowFoodMinToAlert,
                shouldResolve: () => Amount(g => g.eatable) >= Config.lowFoodMinToResolve);
        }

        private void WatchBuildings()
        {
            // A locked building neither raises nor keeps the alert, because the resolve check
            // treats locked as resolved. Delay, resolve and the name argument are passed by
            // position here.
            foreach (var config in Config.buildingsToMonitorForAmount.Where(c => IsActive(c.activeUntilWinGames, c.forceForFirstTut, c.forceForSecondTut)))
                Watch(config.alert, config.description, config.icon ? config.icon : config.building.icon,
                    () => Serviceable.GameContentService.IsUnlocked(config.building)
                          && Serviceable.BuildingsService.GetBuildingAmount(config.building) < config.minToAlert,
                    config.showDelay,
                    () => !Serviceable.GameContentService.IsUnlocked(config.building)
                          || Serviceable.BuildingsService.GetBuildingAmount(config.building) >= config.minToResolve,
                    config.building.displayName.Text);

            // Watched only once at least minBuildings of the associated building exist; falling
            // below that count resolves the alert just as reaching minToResolve workers does.
            foreach (var config in Config.professionToMonitorForAmount.Where(c => IsActive(c.activeUntilWinGames, c.forceForFirstTut, c.forceForSecondTut)))
                Watch(config.alert, config.description, config.icon,
                    () => Serviceable.BuildingsService.GetBuildingAmount(config.associatedBuilding, false) >= config.minBuildings
                          && Serviceable.VillagersService.GetProfessionCount(config.profession.Name) < config.minToAlert,
                    config.showDelay,
                    () => Serviceable.BuildingsService.GetBuildingAmount(config.associatedBuilding, false) < config.minBuildings
                          || Serviceable.VillagersService.GetProfessionCount(config.profession.Name) >= config.minToResolve,
                    config.profession.displayName.Text);

            // the villagers with no profession build
            if (IsActive(Config.noBuildersActiveUntilWinGames, Config.noBuildersForceForFirstTut, Config.noBuildersForceForSecondTut))
                Watch(Config.noBuildersAlert, Config.noBuildersDescription, Config.noBuildersIcon,
                    () => Serviceable.BuildingsService.Constructions.Count > 0 && Serviceable.VillagersService.GetDefaultProfessionAmount() == 0,
                    Config.noBuildersShowDelay);
        }

        private void WatchWorkplaces()
        {
            // Alerts when any finished gatherer hut has no deposit in range. With no resolve
            // function given, it clears as soon as every finished hut has one.
            Watch(Config.noNearbyDepostAlert, Config.noNearbyDepostDescription, Config.noNearbyDepositIcon,
                () => Finished(Serviceable.BuildingsService.GathererHuts.Values)
                    .Any(h => !Serviceable.DepositsService.Deposits.Values.Any(d => Serviceable.DepositsService.InDistance(h, d))),
                Config.noNearbyDepositDelay);

            Watch(Config.noOreAlert, Config.noOreDescription, Config.noOreIcon,
                () => Finished(Serviceable.BuildingsService.Mines.Values).Any(m => Serviceable.GameServices.OreService.GetOreUnder(m).Length == 0),
                Config.noOreDelay);

            Watch(Config.noNearbyNaturalResourcesAlert, Config.noNearbyNaturalResourcesDescription, Config.noNearbyNaturalResourcesIcon,
                () => Finished(Serviceable.BuildingsService.Camps.Values)
                    .Any(c => !Serviceable.ResourcesService.NaturalResources.Values.Any(r => Serviceable.ResourcesService.InDistance(c, r))),
                Config.noNearbyNaturalResourcesDelay);

            // No delay, so a finished farm with no revealed fields in range alerts on the next
            // tick.
            Watch(Config.noNearbyFieldsAlert, Config.noNearbyFieldsDescription, Config.noNearbyFieldsIcon,
                () => Finished(Serviceable.BuildingsService.Farms.Values).Any(f => f.CountAllReaveleadFieldsInRange() == 0));

            // Needs at least one finished camp, so a settlement without camps never gets this
            // alert, however few trees are marked.
            if (IsActive(Config.noTreesMarkedActiveUntilWinGames, Config.noTreesMarkedForceForFirstTut, Config.noTreesMarkedForceForSecondTut))
                Watch(Config.noTreesMarkedAlert, Config.noTreesMarkedDescription, Config.noTreesMarkedIcon,
                    () => Finished(Serviceable.BuildingsService.Camps.Values).Any() && CountMarkedTrees() == 0,
                    Config.noTreesMarkedShowDelay);

            // Shows from tooManyTreesMarkedMinToShow marked trees and stays until the count drops
            // below tooManyTreesMarkedMinToHide.
            if (IsActive(Config.tooManyTreesMarkedActiveUntilWinGames, Config.tooManyTreesMarkedForceForFirstTut, Config.tooManyTreesMarkedForceForSecondTut))
                Watch(Config.tooManyTreesMarkedAlert, Config.tooManyTreesMarkedDescription, Config.tooManyTreesMarkedIcon,
                    () => CountMarkedTrees() >= Config.tooManyTreesMarkedMinToShow,
                    shouldResolve: () => CountMarkedTrees() < Config.tooManyTreesMarkedMinToHide);
        }

        private void WatchHearths()
        {
            // Raised with no delay when any finished hearth's fire is out.
            Watch(Config.lowFireAlert, Config.lowFireDescription, Config.lowFireIcon,
                () => Finished(Serviceable.BuildingsService.Hearths.Values).Any(h => !h.IsFireOn()));

            Watch(Config.noFirekeeperAlert, Config.noFirekeeperDescription, Config.noFirekeeperIcon,
                () => Finished(Serviceable.BuildingsService.Hearths.Values).Any(h => h.CountWorkers() == 0),
                Config.noFirekeeperShowDelay);
        }

        private void WatchRelics()
        {
            // These three monitors follow a relic through seen, investigation started and
            // investigation finished; with unseenRelicsAlertDangerousOnly set, only dangerous
            // unseen relics count for the first.
            Watch(Config.unseenRelicsAlert, Config.unseenRelicsDescription, Config.unseenRelicsIcon,
                () => Relics.Any(r => !r.state.seen && (!Config.unseenRelicsAlertDangerousOnly || r.model.IsDangerous)),
                Config.unseenRelicsShowDelay);

            Watch(Config.unstartedRelicsAlert, Config.unstartedRelicsDescription, Config.unstartedRelicsIcon,
                () => Relics.Any(r => r.state.seen && !r.state.investigationStarted),
                Config.unstartedRelicsShowDelay);

            if (IsActive(Config.unresolvedRelicsUntilWinGames, Config.unresolvedRelicsForceForFirstTut, Config.unresolvedRelicsForceForSecondTut))
                Watch(Config.unresolvedRelicsAlert, Config.unresolvedRelicsDescription, Config.unresolvedRelicsIcon,
                    () => Relics.Any(r => r.state.investigationStarted && !r.state.investigationFinished),
                    Config.unresolvedRelicsShowDelay);
        }

        private void WatchOrders()
        {
            var orders = Serviceable.OrdersService;

            if (IsActive(Config.noCompletedOrdersActiveUntilWinGames, Config.noCompletedOrdersForceForFirstTut, Config.noCompletedOrdersForceForSecondTut))
                Watch(Config.noCompletedOrdersAlert, Config.noCompletedOrdersDescription, Config.noCompletedOrdersIcon,
                    () => orders.CountCompletedOrders() == 0, Config.noCompletedOrdersShowDelay);

            // Method groups serve directly as the condition, so the orders service is asked on
            // each tick.
            if (IsActive(Config.newOrdersActiveUntilWinGames, Config.newOrdersForceForFirstTut, Config.newOrdersForceForSecondTut))
                Watch(Config.newOrdersAlert, Config.newOrdersDescription, Config.newOrdersIcon,
                    orders.IsAnyOrderUnseen, Config.newOrdersShowDelay);

            if (IsActive(Config.completedOrdersActiveUntilWinGames, Config.completedOrdersForceForFirstTut, Config.completedOrdersForceForSecondTut))
                Watch(Config.completedOrdersAlert, Config.completedOrdersDescription, Config.completedOrdersIcon,
                    orders.IsAnyOrderReadyToComplete, Config.completedOrdersShowDelay);

            Watch(Config.completedTimedOrdersAlert, Config.completedTimedOrdersDescription, Config.completedTimedOrdersIcon,
                orders.IsAnyTimedOrderReadyToComplete, Config.completedTimedOrdersShowDelay);

            // The glade subscription is made only when this alert is active, so glades revealed
            // otherwise never set the flag.
            if (IsActive(Config.dangerousGladeTooSoonActiveUntilWinGames, Config.dangerousGladeTooSoonForceForFirstTut, Config.dangerousGladeTooSoonForceForSecondTut))
            {
                Serviceable.GladesService.OnGladeRevealed
                    .Where(g => Serviceable.GladesService.IsDangerous(g) || Serviceable.GladesService.IsForbidden(g))
                    .Subscribe(_ => dangerousGladeRevealed = true)
                    .AddTo(destroyDisposables);
                // With no resolve function, it clears once completed orders reach
                // dangerousGladeTooSoonMinOrdersToHide; the flag stays set, so that is the only
                // way it clears.
                Watch(Config.dangerousGladeTooSoonAlert, Config.dangerousGladeTooSoonDescription, Config.dangerousGladeTooSoonIcon,
                    () => dangerousGladeRevealed && orders.CountCompletedOrders() < Config.dangerousGladeTooSoonMinOrdersToHide);
            }
        }

        private void WatchPicks()
        {
            if (IsActive(Config.seasonRewardsActiveUntilWinGames, Config.seasonRewardsForceForFirstTut, Config.seasonRewardsForceForSecondTut))
                Watch(Config.seasonRewardsAlert, Config.seasonRewardsDescription, Config.seasonRewardsIcon,
                    () => Serviceable.CornerstonesService.GetCurrentPick() != null, Config.seasonRewardsShowDelay);

            if (IsActive(Config.newcomersActiveUntilWinGames, Config.newcomersForceForFirstTut, Config.newcomersForceForSecondTut))
                Watch(Config.newcomersAlert, Config.newcomersDescription, Config.newcomersIcon,
                    Serviceable.NewcomersService.AreNewcomersWaitning, Config.newcomersShowDelay);

            // Any uncollected reputation reward raises it after the delay.
            if (IsActive(Config.reputationRewardsActiveUntilWinGames, Config.reputationRewardsForceForFirstTut, Config.reputationRewardsForceForSecondTut))
                Watch(Config.reputationRewardsAlert, Config.reputationRewardsDescription, Config.reputationRewardIcon,
                    () => Serviceable.ReputationRewardsService.RewardsToCollect.Value > 0, Config.reputationRewardsShowDelay);
        }

        private void WatchSettlement()
        {
            // One monitor per race, all sharing the low-resolve text filled with the race's name.
            // A foreach variable is fresh per iteration, so each closure keeps its own race.
            foreach (var race in Serviceable.RacesService.Races)
                Watch(Config.lowResolveAlert, Config.lowResolveDescription, race.icon,
                    () => Serviceable.VillagersService.GetRaceAmount(race.Name) > 0
                          && Serviceable.ResolveService.GetResolveFor(race.Name) < Config.lowResolveMinToAlert,
                    shouldResolve: () => Serviceable.VillagersService.GetRaceAmount(race.Name) == 0
                                         || Serviceable.ResolveService.GetResolveFor(race.Name) >= Config.lowResolveMinToResolve,
                    args: race.displayName.Text);

            // Only the won-games limit applies; the tutorials do not force this one.
            if (IsActive(Config.deadlyHostilityActiveUntilWinGames))
                Watch(Config.deadlyHostilityAlert, Config.deadlyHostilityDescription, Config.deadlyHostilityIcon,
                    Serviceable.HostilityService.IsMaxLevel, Config.deadlyHostilityShowDelay);

            // Blight is checked once at start; if it isn't active then, there is no blight monitor
            // for the session.
            if (Serviceable.ConditionsService.IsBlightActive())
                Watch(Config.blightAlert, Config.blightDescription, Config.blightIcon,
                    () => Serviceable.BlightService.GetGlobalCorruptionPerMin() >= Config.corruptionPerMinToAlert);

            // Built directly rather than through Watch because the text and icon depend on
            // whichever trader is present, read when the alert is raised. It has no description
            // and no delay, and clears when the trader leaves.
            monitors.Add(new AlertMonitor(
                Serviceable.TradeService.IsTraderInTheVillage,
                () => CreateAlert(GetText(Config.traderAlert.key, Serviceable.TradeService.GetCurrentTrader().displayName.Text),
                    null, Serviceable.TradeService.GetCurrentTrader().icon),
                0f, null));

            // The null description stays null in Watch instead of being looked up.
            Watch(Config.tradeRouteCompletedAlert, null, Config.tradeRouteCompletedIcon,
                () => Serviceable.TradeRoutesService.CountRoutesToCollect() > 0);
        }

        private void Watch(LocaText alert, LocaText description, Sprite icon, Func<bool> shouldAlert,
            float delay = 0f, Func<bool> shouldResolve = null, params object[] args)
        {
            // Texts are looked up only when the alert is raised, but args are fixed now, such as a
            // good's display name read at start-up.
            monitors.Add(new AlertMonitor(
                shouldAlert,
                () => CreateAlert(GetText(alert.key, args), description == null ? null : GetText(description.key, args), icon),
                delay,
                shouldResolve));
        }

        /// <summary>
        /// showTime uses unscaled time, while the show delays run on game time.
        /// </summary>
        private MonitorAlert CreateAlert(string content, string description, Sprite icon) => new MonitorAlert
        {
            content = content,
            description = description,
            icon = icon,
            showTime = Serviceable.GameTimeService.UnscaledTime
        };

        /// <summary>
        /// On while the profile has won fewer games than the limit: with 3 it is on for 0, 1 and 2
        /// wins. Because &amp;&amp; binds tighter than ||, each force flag applies only in its own
        /// tutorial.
        /// </summary>
        private static bool IsActive(int activeUntilWinGames, bool forceForFirstTut = false, bool forceForSecondTut = false)
            => Serviceable.MetaStateService.Stats.gamesWon < activeUntilWinGames
               || forceForFirstTut && Serviceable.TutorialService.IsFirstTutorial(Serviceable.Biome)
               || forceForSecondTut && Serviceable.TutorialService.IsSecondTutorial(Serviceable.Biome);

        private static int Amount(GoodModel good) => Serviceable.StorageService.GetAmount(good.Name);

        /// <summary>
        /// Sums the stored amount of every good in settings that matches the filter.
        /// </summary>
        private static int Amount(Func<GoodModel, bool> goods) => Serviceable.Settings.Goods.Where(goods).Sum(Amount);

        /// <summary>
        /// Leaves out buildings still under construction.
        /// </summary>
        private static IEnumerable<T> Finished<T>(IEnumerable<T> buildings) where T : Building
            => buildings.Where(b => b.BuildingState.finished);

        private static IEnumerable<Relic> Relics => Serviceable.BuildingsService.Relics.Values;

        private static int CountMarkedTrees() => Serviceable.ResourcesService.NaturalResources.Values.Count(r => r.IsMarked);

        #endregion

        #region News

        private void PrepareNews()
        {
            // Baseline for CheckTimeSpent, taken before the first tick.
            sessionHours = GetSessionHours();

            // Both news sources are event-driven and published as warnings; hearth news carries
            // the hearth.
            if (Config.fireDownActive)
                Serviceable.GameBlackboardService.OnHearthDiedDown
                    .Subscribe(h => Serviceable.NewsService.PublishNews(
                        GetText(Texts.Buildings.Hearth.FireDownAlert), AlertSeverity.Warning, Config.fireDownIcon, h))
                    .AddTo(destroyDisposables);

            // Only removals of villagers who are no longer alive make news.
            if (Config.villagerLossActive)
                Serviceable.VillagersService.OnVillagerRemoved
                    .Where(v => !v.state.isAlive)
                    .Subscribe(VillagerLost)
                    .AddTo(destroyDisposables);
        }

        // the workplace the villager had, if it still stands, is where the news leads
        private void VillagerLost(Villager villager)
        {
            Serviceable.NewsService.PublishNews(
                villager.GetLossText(),
                GetText(Texts.Villagers.LeavingDescriptionKey, GetText(villager.state.lossReasonKey)),
                AlertSeverity.Warning,
                Config.villagerLossIcon,
                Serviceable.BuildingsService.Buildings.GetSafe(villager.state.lastWorkId));
        }

        // every full hour played in this session
        private void CheckTimeSpent()
        {
            // Runs each tick. For example, 7300 seconds gives 2 hours, so if 1 was recorded, news
            // for 2 is published. A jump of several hours gives a single news item with the latest
            // count.
            int hours = GetSessionHours();
            if (!Config.timeSpentActive || hours <= sessionHours)
                return;

            sessionHours = hours;
            Serviceable.NewsService.PublishNews(GetText(Config.timeSpentAlert.key, hours));
        }

        private static int GetSessionHours() =>
            Mathf.FloorToInt(Serviceable.MetaStateService.Stats.timeSpentInCurrentSession / SecondsInHour);

        #endregion
    }
}
