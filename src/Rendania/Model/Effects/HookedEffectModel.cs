/*
 * Applying runs each instant effect in the same context, then registers the model with
 * EffectsService; removing reverses both steps. The hooked effects are not applied here. The
 * description fills its placeholders from descriptionArgs, each computed from this model, and the
 * live preview takes the fired counts of a HookedEffectState. It has an impact on a building when
 * any instant or hooked effect has one.
 */
using System.Linq;
using Rendania.Buildings;
using Rendania.Model.Effects.Hooked;
using UnityEngine;

namespace Rendania.Model.Effects
{
  /// <summary>
  /// Applies instant effects at once and hooked effects each time one of its hooks fires.
  /// </summary>
  [CreateAssetMenu(menuName = "Rendania/Effects/Hooked")]
  public class HookedEffectModel : EffectModel
  {
    [Header("Hooks")]
    public HookLogic[] hooks;
    public EffectModel[] instantEffects;
    public EffectModel[] hookedEffects;

    [Header("Texts")]
    public HookedTextArg[] descriptionArgs;
    public bool hasDynamicStatePreview;
    public LocaText dynamicStatePreview;

    public override bool IsPerk => true;
    /// <summary>
    /// Each arg fills the placeholder of its index, so two args fill {0} and {1}.
    /// </summary>
    protected override string FormatedDescription => TryFormat(description.Text, descriptionArgs.Select(a => a.GetArg(this)).ToArray());
    protected override string GetDescriptionInfo => $"{descriptionArgs.Length} parameters will be taken from Description Args";

    protected override void OnApply(EffectContextType contextType, int contextId)
    {
      foreach (var effect in instantEffects) {
        effect.Apply(contextType, contextId);
      }

      // Only the model is registered, not the context, and it comes after the instant effects have
      // been applied.
      SO.EffectsService.AddHookedEffect(this);
    }

    protected override void OnRemove(EffectContextType contextType, int contextId)
    {
      foreach (var effect in instantEffects) {
        effect.Remove(contextType, contextId);
      }

      // Unregisters after the instant effects have been removed, mirroring OnApply.
      SO.EffectsService.RemoveHookedEffect(this);
    }

    // the preview text gets, for each hook, how many times it has fired
    public string GetDynamicStatePreview(HookedEffectState state) =>
      TryFormat(dynamicStatePreview.Text, state.hooks.Select(h => h.firedAmount.ToString()).ToArray());

    public override string GetAmountText() => null;
    protected override Sprite GetDefaultIcon() => overrideIcon;
    protected override Color GetTypeColor() => GetDefaultColor();
    public override bool HasImpactOn(BuildingModel building) =>
      instantEffects.Concat(hookedEffects).Any(e => e.HasImpactOn(building));
  }
}
