/*
 * Monitor takes a hook state with its logic model and its hooked effect's model and state; Remove
 * needs the state alone; the five Get signatures match those of IHookedEffectsPreviewProvider.
 */
using Rendania.Model.Effects;

namespace Rendania.Controller.Effects
{
    public interface IHookMonitor
    {
        void Monitor(
            HookState state,
            HookLogic model,
            HookedEffectModel effectModel,
            HookedEffectState effectState);

        void Remove(HookState state);
        void Dispose();
        
        int GetFiredAmountPreview(HookLogic model);
        float GetInitFloatAmount(HookLogic model);
        int GetInitAmount(HookLogic model);
        int GetInitProgress(HookLogic model);
        float GetInitProgressFloat(HookLogic model);
    }
}
