/*
 * Removes the building the effect was applied to, found from contextId; contexts other than
 * Building are ignored.
 */
using Rendania.Buildings;
using Rendania.Services.Monitors;
using Rendania.Services;
using UnityEngine;

namespace Rendania.Model.Effects.Events
{
  [CreateAssetMenu(menuName = "Rendania/Effects/Remove Building - Self")]
  public class RemoveSelfEffectModel : EffectModel
  {
    public override bool IsPerk => false;
    protected override string FormatedDescription => description.Text;
    protected override string GetDescriptionInfo => "{0} - max amount";

    protected override void OnApply(EffectContextType contextType, int contextId)
    {
      if (!IsSupportedContext(contextType, EffectContextType.Building)) {
        return;
      }

      // The building may already be gone when the effect applies; then a warning is logged and
      // nothing else happens.
      if (!SO.BuildingsService.HasBuilding(contextId)) {
        Log.Warning($"Effect {Name} can't remove building {contextId} as it does not exist anymore!");
        return;
      }
      
      // The building is removed directly here rather than through a blackboard request.
      SO.BuildingsService.GetBuilding(contextId).Remove(false);
    }

    public override string GetAmountText() => null;
    protected override Sprite GetDefaultIcon() => overrideIcon;
    protected override Color GetTypeColor() => Settings.RewardColorCommonNegative;
    public override bool HasImpactOn(BuildingModel building) => false;
  }
}
