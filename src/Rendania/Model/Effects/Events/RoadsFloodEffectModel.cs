/*
 * Publishes itself on the roads-flood stream of the game blackboard; duration and the news
 * settings are read from the effect by whatever handles that stream.
 */
using Rendania.Buildings;
using Rendania.Services.Monitors;
using UnityEngine;

namespace Rendania.Model.Effects.Events
{
  [CreateAssetMenu(menuName = "Rendania/Effects/Roads Flood")]
  public class RoadsFloodEffectModel : EffectModel
  {
    public float duration = 10f;
    public bool publishNews;
    public AlertSeverity newsSeverity = AlertSeverity.Warning;
    public LocaText news;
    public LocaText newsDescription;

    public override bool IsPerk => false;

    protected override void OnApply(EffectContextType contextType, int contextId) {
      SO.GameBlackboardService.OnRoadsFloodRequested.OnNext(this);
    }

    /// <summary>
    /// Removal does nothing, so removing this effect does not undo a flood.
    /// </summary>
    protected override void OnRemove(EffectContextType contextType, int contextId) { }
    public override string GetAmountText() => null;
    protected override Sprite GetDefaultIcon() => overrideIcon;
    protected override Color GetTypeColor() => Settings.RewardColorCommonNegative;
    public override bool HasImpactOn(BuildingModel building) => false;
  }
}
