/*
 * Turns a building-context effect into an explosion request. OnApply looks up the building from
 * contextId and publishes an ExplosionRequest centred on it through the game blackboard, so this
 * class destroys nothing itself. The request carries the effect instance, so its range, speed,
 * delay and destroy flags travel with it to whatever handles the stream. PreviewStart and
 * PreviewEnd form a pair: the first asks for an area of radius range around the building to be
 * shown, and the second releases it.
 */
using Rendania.Buildings;
using Rendania.Controller.Buildings;
using Rendania.Controller.Events;
using Rendania.Services;
using UnityEngine;

namespace Rendania.Model.Effects.Events
{
  /// <summary>
  /// Explodes selected tiles around a building instantly or over provided time.
  /// </summary>
  [CreateAssetMenu(menuName = "Rendania/Effects/Explosion")]
  public class ExplosionEffectModel : EffectModel
  {
    public ExplosionParticle effect;
    public LocaText villagerDeathReason;
    public float delay;
    public bool killVillagers = true;
    public bool destroyBuildings = true;
    public bool destroyDeposits = true;
    public bool destroyResources = true;
    public float range = 6f;
    public float speed = 10f;

    public override bool IsPerk => false;
    /// <summary>
    /// The range value fills the {0} slot of the localized description, as GetDescriptionInfo
    /// documents.
    /// </summary>
    protected override string FormatedDescription => TryFormat(description.Text, range);
    protected override string GetDescriptionInfo => "{0} - range";

    protected override void OnApply(EffectContextType contextType, int contextId)
    {
      if (!IsSupportedContext(contextType, EffectContextType.Building)) {
        return;
      }

      // The building may have been removed before the effect applies; in that case only a warning
      // is logged and nothing explodes.
      if (SO.BuildingsService.HasBuilding(contextId)) {
        Explode(SO.BuildingsService.GetBuilding(contextId).Center);
      } else {
        Log.Warning($"{this} building context no longer exist!");
      }
    }

    private void Explode(Vector3 position)
    {
      SO.GameBlackboardService.OnExplosionRequested.OnNext(new ExplosionRequest(
        this,
        position
      ));
    }

    protected override void OnRemove(EffectContextType contextType, int contextId) { }

    public override void PreviewStart(EffectContextType contextType, int contextId)
    {
      if (!IsGameActive) {
        return;
      }

      if (!IsSupportedContext(contextType, EffectContextType.Building)) {
        return;
      }

      // Every PreviewStart should be matched by a PreviewEnd with the same contextId so the shown
      // area is released.
      SO.GameBlackboardService.OnBuildingAreaRequested.OnNext(new AreaRequest(
        SO.BuildingsService.GetBuilding(contextId),
        range
      ));
    }

    public override void PreviewEnd(EffectContextType contextType, int contextId)
    {
      if (!IsGameActive) {
        return;
      }

      if (!IsSupportedContext(contextType, EffectContextType.Building)) {
        return;
      }

      SO.GameBlackboardService.OnBuildingAreaReleased.OnNext(SO.BuildingsService.GetBuilding(contextId));
    }

    public override string GetAmountText() => null;
    protected override Sprite GetDefaultIcon() => overrideIcon;
    protected override Color GetTypeColor() => Settings.RewardColorExplosion;
    public override bool HasImpactOn(BuildingModel building) => false;
  }

  public class ExplosionRequest
  {
    /// <summary>
    /// Reference back to the effect, so handlers of the request can read all of its settings.
    /// </summary>
    public ExplosionEffectModel effect;
    public Vector3 center;

    public ExplosionRequest(ExplosionEffectModel effect, Vector3 center)
    {
      this.effect = effect;
      this.center = center;
    }
  }
}
