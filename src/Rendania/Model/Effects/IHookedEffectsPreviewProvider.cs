/*
 * Gives preview and initial values per hook model in int and float forms; IHookMonitor declares
 * the same five signatures.
 */
namespace Rendania.Model.Effects
{
    public interface IHookedEffectsPreviewProvider
    {
        int GetFiredAmountPreview(HookLogic model);
        float GetInitFloatAmount(HookLogic model);
        int GetInitAmount(HookLogic model);
        int GetInitProgress(HookLogic model);
        float GetInitProgressFloat(HookLogic model);
    }
}
