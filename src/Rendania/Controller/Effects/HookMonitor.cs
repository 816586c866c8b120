using System.Collections.Generic;
using System.Linq;
using Rendania.Model.Effects;
using Rendania.Services;
using UniRx;

namespace Rendania.Controller.Effects
{
    // Watches the game for one kind of hook; each time a hook it monitors fires, the hooked effects of its effect apply.
    public abstract class HookMonitor<T> : Serviceable, IHookMonitor where T : HookLogic
    {
        /// <summary>
        /// Pairs a hook's model, cast to this monitor's type, with the hooked effect it belongs to.
        /// </summary>
        protected class Hook
        {
            public T model;
            public HookedEffectModel effect;
        }

        /// <summary>
        /// Keyed by hook state; monitoring the same state again replaces its entry.
        /// </summary>
        readonly Dictionary<HookState, Hook> hooks = new Dictionary<HookState, Hook>();
        protected readonly CompositeDisposable disposables = new CompositeDisposable();

        // a copy: firing applies effects, which may add or remove hooks
        protected List<KeyValuePair<HookState, Hook>> Hooks => hooks.ToList();

        /// <summary>
        /// The cast throws if the model is not of this monitor's type T.
        /// </summary>
        public virtual void Monitor(HookState state, HookLogic model, HookedEffectModel effectModel, HookedEffectState effectState) =>
            hooks[state] = new Hook { model = (T)model, effect = effectModel };

        public void Remove(HookState state) => hooks.Remove(state);

        public void Dispose() => disposables.Dispose();

        protected void Fire(HookState state, Hook hook)
        {
            // Counted before applying, so FireFor and the manager's Remove know how many
            // applications to take back.
            state.firedAmount++;
            foreach (var effect in hook.effect.hookedEffects)
                effect.Apply();
        }

        // a hook that counts: it fires once the count reaches the step, and counts anew
        protected void Count(HookState state, Hook hook, int step)
        {
            state.progress++;
            if (state.progress < step)
                return;

            // Reset to 0 rather than reduced; with step 3 the hook fires on the 3rd, 6th and 9th
            // event.
            state.progress = 0;
            Fire(state, hook);
        }

        // a hook on an amount: fired once for each full step the amount holds, taken back as the amount falls
        protected void FireFor(HookState state, Hook hook, int times)
        {
            // Example: fired 1 and times 3 fires twice; later times 1 removes the effects twice,
            // leaving fired at 1.
            while (state.firedAmount < times)
                Fire(state, hook);

            for (; state.firedAmount > times; state.firedAmount--)
                foreach (var effect in hook.effect.hookedEffects)
                    effect.Remove();
        }

        // a new hook fires at once as many times as what is there already makes it, and starts from no progress
        public virtual int GetFiredAmountPreview(HookLogic model) => 0;
        public virtual int GetInitProgress(HookLogic model) => 0;
        public virtual float GetInitProgressFloat(HookLogic model) => 0f;

        // what the hook counts, as it is when the hook starts
        public abstract int GetInitAmount(HookLogic model);
        /// <summary>
        /// Defaults to the whole-number amount for hooks that count whole units.
        /// </summary>
        public virtual float GetInitFloatAmount(HookLogic model) => GetInitAmount(model);
    }
}
