/*
 * Watches game signals and advances the progress of every hook registered for each signal. Each
 * monitor subscribes in its constructor and adds the subscription to `disposables`, so disposing
 * the monitor ends its events. The game-time monitor builds up frame time and fires once per full
 * interval. The season, hostility, glade and cyst monitors pass a count to the base class's
 * `Count` on each event. The villagers monitor recomputes progress and the fired total from the
 * current villager count on every change, and again when a hook is first monitored.
 * `GetInitAmount` gives the present value of the watched quantity.
 */
using Rendania.Model;
using Rendania.Model.Effects;
using Rendania.Model.State;
using UniRx;

namespace Rendania.Controller.Effects
{
    public class GameTimePassedMonitor : HookMonitor<GameTimePassedHook>
    {
        public GameTimePassedMonitor() =>
            RXService.EveryUpdate().Subscribe(_ => OnUpdate()).AddTo(disposables);

        void OnUpdate()
        {
            foreach (var (state, hook) in Hooks)
            {
                // Frame time builds up in `progressFloat`, which is seeded from the monitor's
                // `GetInitProgressFloat` when the effect is added.
                state.progressFloat += GameTimeService.DeltaTime;
                if (state.progressFloat < hook.model.seconds)
                    continue;

                // Subtracting the interval, rather than resetting to zero, keeps the overshoot.
                // With `seconds` 10, progress 9.5 and a delta of 1, progress reaches 10.5, the
                // hook fires, and 0.5 carries over. A hook fires at most once per frame.
                state.progressFloat -= hook.model.seconds;
                Fire(state, hook);
            }
        }

        /// <summary>
        /// The int version truncates the same game time that the float version returns.
        /// </summary>
        public override int GetInitAmount(HookLogic model) => (int)GameTime;
        public override float GetInitFloatAmount(HookLogic model) => GameTime;
    }

    public class SeasonChangeMonitor : HookMonitor<SeasonChangeHook>
    {
        public SeasonChangeMonitor() =>
            CalendarService.OnSeasonChanged.Subscribe(OnSeasonChanged).AddTo(disposables);

        void OnSeasonChanged(Season season)
        {
            // Only hooks set to the season just entered count, by one each.
            foreach (var (state, hook) in Hooks)
                if (hook.model.season == season)
                    Count(state, hook, 1);
        }

        /// <summary>
        /// For this monitor the starting amount is the current calendar year.
        /// </summary>
        public override int GetInitAmount(HookLogic model) => CalendarService.Year;
    }

    public class HostilityLevelChangedMonitor : HookMonitor<HostilityLevelChangedHook>
    {
        public HostilityLevelChangedMonitor() =>
            HostilityService.OnLevelUp.Subscribe(_ => OnLevelUp()).AddTo(disposables);

        void OnLevelUp()
        {
            foreach (var (state, hook) in Hooks)
                Count(state, hook, 1);
        }

        public override int GetInitAmount(HookLogic model) => HostilityService.Level.Value;
    }

    public class GladeDiscoveredMonitor : HookMonitor<GladeDiscoveredHook>
    {
        /// <summary>
        /// Glades rejected by `IsNotInitialGlade` are filtered out before the handler, so they
        /// never count.
        /// </summary>
        public GladeDiscoveredMonitor() =>
            GladesService.OnGladeRevealed.Where(GladesService.IsNotInitialGlade).Subscribe(_ => OnGladeRevealed()).AddTo(disposables);

        void OnGladeRevealed()
        {
            foreach (var (state, hook) in Hooks)
                Count(state, hook, hook.model.amount);
        }

        public override int GetInitAmount(HookLogic model) => StateService.Stats.discoveredGlades;
    }

    public class CystRemovedMonitor : HookMonitor<CystRemovedHook>
    {
        public CystRemovedMonitor() =>
            GameBlackboardService.OnBlightCystBurned.Subscribe(_ => OnCystBurned()).AddTo(disposables);

        void OnCystBurned()
        {
            foreach (var (state, hook) in Hooks)
                Count(state, hook, hook.model.amount);
        }

        public override int GetInitAmount(HookLogic model) => StateService.Stats.cystsBurned;
    }

    public class VillagersAmountMonitor : HookMonitor<VillagersAmountHook>
    {
        public VillagersAmountMonitor() =>
            VillagersService.OnVillagersChanged.Subscribe(_ => OnVillagersChanged()).AddTo(disposables);

        public override void Monitor(HookState state, HookLogic model, HookedEffectModel effectModel, HookedEffectState effectState)
        {
            // The base registration comes first, so the recount below already includes the new
            // hook and matches the current villager count at once.
            base.Monitor(state, model, effectModel, effectState);
            OnVillagersChanged();
        }

        void OnVillagersChanged()
        {
            foreach (var (state, hook) in Hooks)
            {
                // Progress and the fired total are both derived from scratch from the current
                // count. With `amount` 5 and 12 villagers, progress is 12 % 5 = 2 and the total
                // passed to `FireFor` is 12 / 5 = 2.
                state.progress = GetInitProgress(hook.model);
                FireFor(state, hook, GetFiredAmountPreview(hook.model));
            }
        }

        /// <summary>
        /// The hook's `amount` is the divisor here and in `GetInitProgress`, so it must not be
        /// zero.
        /// </summary>
        public override int GetFiredAmountPreview(HookLogic model) => GetInitAmount(model) / ((VillagersAmountHook)model).amount;
        public override int GetInitProgress(HookLogic model) => GetInitAmount(model) % ((VillagersAmountHook)model).amount;
        public override int GetInitAmount(HookLogic model) => VillagersService.VillagerCount;
    }
}
