/*
 * Removes up to amount relics carrying tag. Relics already placed on the map are gathered from the
 * buildings service, shuffled and removed first. If fewer than amount were found, the shortfall is
 * taken from glade states by deleting randomly chosen tagged relic entries from their glade's
 * list.
 */
using Rendania.Buildings;
using Rendania.Model.State;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Rendania.Model.Effects.Events
{
  [CreateAssetMenu(menuName = "Rendania/Effects/Remove Relics By Tag")]
  public class RemoveRelicsByTagEffectModel : EffectModel
  {
    public ModelTag tag;
    public int amount = 3;

    public override bool IsPerk => false;
    protected override string FormatedDescription => GetText(description.key, GetAmountText());
    protected override string GetDescriptionInfo => "{0} - amount";

    protected override void OnApply(EffectContextType contextType, int contextId)
    {
      var removedCount = 0;
      List<Relic> candidates = FindActiveRelicsToRemove();
      
      // Example: with amount 3 and one tagged active relic, that relic is removed and the glades
      // are asked for the remaining 2.
      for (int i = 0; i < amount && i < candidates.Count; i++) {
        candidates[i].Remove(false);
        removedCount++;
      }

      if (removedCount < amount) {
        RemoveFromGlades(amount - removedCount);
      }
    }
    
    private void RemoveFromGlades(int toRemove)
    {
      // Each matching relic state is mapped to the glade that holds it, so that after the keys are
      // shuffled each entry can be removed from the right glade's list.
      Dictionary<GladeObjectState, GladeState> map = new Dictionary<GladeObjectState, GladeState>();
      
      foreach (GladeState gladeState in SO.GladesService.Glades)
      {
        foreach (GladeObjectState relicState in gladeState.relics)
        {
          if (Settings.GetRelic(relicState.name).relicsTags.Contains(tag))
          {
            map.Add(relicState, gladeState);
          }
        }
      }
      
      List<GladeObjectState> shuffledRelics = map.Keys.ToList().Shuffle();
      
      // If the glades hold fewer matches than toRemove, all of them are removed and the rest of
      // the count is dropped.
      for (int i = 0; i < toRemove && i < shuffledRelics.Count; i++)
      {
        map[shuffledRelics[i]].relics.Remove(shuffledRelics[i]);
      }
    }

    private List<Relic> FindActiveRelicsToRemove() => SO.BuildingsService.Relics.Values
      .Where(relic => relic.model.relicsTags.Contains(tag))
      .ToList()
      .Shuffle();
    
    public override string GetAmountText() => amount.ToString();
    protected override Sprite GetDefaultIcon() => overrideIcon;
    protected override Color GetTypeColor() => Settings.RewardColorCommonNegative;
    public override bool HasImpactOn(BuildingModel building) => false;
  }
}
