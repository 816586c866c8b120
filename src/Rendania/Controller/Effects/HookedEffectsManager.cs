/*
 * Keeps hooked-effect states in the saved list and sends each hook to the one monitor registered
 * for its hook type. The constructor registers every saved state again and publishes itself as the
 * preview provider. `Add` seeds each hook's progress from its monitor before registering it.
 * `Remove` unregisters the hooks and calls `Remove` on every hooked effect once per recorded
 * firing. The preview getters forward to the monitor for the hook's type, and `Dispose` disposes
 * every monitor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rendania.Model.Effects;
using Rendania.Services;

namespace Rendania.Controller.Effects
{
    // The hooked effects in play: each hook of an applied hooked effect is watched by the monitor of its type, which fires
    // the effect's hooked effects. Their states are kept in the game state, and watched again when a game is loaded.
    public class HookedEffectsManager : Serviceable, IHookedEffectsPreviewProvider, IDisposable
    {
        /// <summary>
        /// One monitor instance per hook type is shared by all effects. A hook whose type has no
        /// entry here makes `GetMonitor` throw `KeyNotFoundException`.
        /// </summary>
        readonly Dictionary<HookLogicType, IHookMonitor> monitors = new Dictionary<HookLogicType, IHookMonitor>
        {
            { HookLogicType.GameTimePassed, new GameTimePassedMonitor() },
            { HookLogicType.SeasonChange, new SeasonChangeMonitor() },
            { HookLogicType.HostilityLevelChangedHook, new HostilityLevelChangedMonitor() },
            { HookLogicType.GladeDiscovered, new GladeDiscoveredMonitor() },
            { HookLogicType.CystRemoved, new CystRemovedMonitor() },
            { HookLogicType.VillagersAmount, new VillagersAmountMonitor() },
        };

        /// <summary>
        /// The list lives in the game state, so adding and removing here changes what is saved.
        /// </summary>
        List<HookedEffectState> States => StateService.HookedEffects.activeEffects;

        public HookedEffectsManager()
        {
            // Saved states store only the effect's name, so the model is looked up in `Settings`
            // and cast back before its hooks are watched again.
            foreach (var state in States)
                Monitor((HookedEffectModel)Settings.GetEffect(state.model), state);

            GameBlackboardService.HookedEffectsPreviewProvider.Value = this;
        }

        public void Add(HookedEffectModel model)
        {
            var state = new HookedEffectState(model);
            // `state.hooks[i]` belongs to `model.hooks[i]`; the two are paired by index here, in
            // `Monitor` and in `Remove`.
            for (var i = 0; i < model.hooks.Length; i++)
            {
                // Starting progress comes from the monitor for this hook's type, so for example a
                // villagers hook begins at the remainder of the current villager count.
                state.hooks[i].progress = GetInitProgress(model.hooks[i]);
                state.hooks[i].progressFloat = GetInitProgressFloat(model.hooks[i]);
            }

            States.Add(state);
            Monitor(model, state);
        }

        void Monitor(HookedEffectModel model, HookedEffectState state)
        {
            for (var i = 0; i < model.hooks.Length; i++)
                GetMonitor(model.hooks[i]).Monitor(state.hooks[i], model.hooks[i], model, state);
        }

        // the hooks stop, and what they fired is taken back
        public void Remove(HookedEffectModel model)
        {
            // States are matched by model name. An effect with no state is ignored.
            var state = States.FirstOrDefault(e => e.model == model.Name);
            if (state == null)
                return;

            States.Remove(state);
            for (var i = 0; i < model.hooks.Length; i++)
            {
                GetMonitor(model.hooks[i]).Remove(state.hooks[i]);
                // Every firing is undone separately. With `firedAmount` 3 and two hooked effects,
                // `Remove` is called six times.
                for (var fired = 0; fired < state.hooks[i].firedAmount; fired++)
                    foreach (var effect in model.hookedEffects)
                        effect.Remove();
            }
        }

        IHookMonitor GetMonitor(HookLogic hook) => monitors[hook.Type];

        public int GetFiredAmountPreview(HookLogic model) => GetMonitor(model).GetFiredAmountPreview(model);
        public float GetInitFloatAmount(HookLogic model) => GetMonitor(model).GetInitFloatAmount(model);
        public int GetInitAmount(HookLogic model) => GetMonitor(model).GetInitAmount(model);
        public int GetInitProgress(HookLogic model) => GetMonitor(model).GetInitProgress(model);
        public float GetInitProgressFloat(HookLogic model) => GetMonitor(model).GetInitProgressFloat(model);

        public void Dispose()
        {
            foreach (var monitor in monitors.Values)
                monitor.Dispose();
        }
    }
}
