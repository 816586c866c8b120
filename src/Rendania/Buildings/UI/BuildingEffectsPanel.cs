/*
 * Shows the perks whose effects act on one building's model, filling slots in perk order and
 * hiding the slots left over. After filling the slots, the panel locks itself unless the building
 * is finished and at least one slot is active. SetUp has to fill the slots before it sets the
 * lock, because ShouldBeActive reads the slots' active state.
 */
using System.Collections.Generic;
using System.Linq;
using Rendania.Model;
using Rendania.Model.State;
using Rendania.View.HUD.Perks;
using UnityEngine;
using Rendania.View;

namespace Rendania.Buildings.UI
{
  public class BuildingEffectsPanel : GameMB
  {
    [SerializeField] ActivationLock activation;
    [SerializeField] List<PerkSlot> slots;
    [Header("Optional")]
    [SerializeField] EffectsPanelHeightManager heightManager;

    Building building;

    public void SetUp(Building building)
    {
      this.building = building;
      UpdateSlots();
      SetUpActivation(building);
    }

    void SetUpActivation(Building building) =>
      activation.SwitchLock(this, !ShouldBeActive(building));

    public bool ShouldBeActive(Building building)
    {
      // An unfinished building keeps the panel locked even when matching perks exist.
      if (!building.BuildingState.finished) return false;
      return slots.Any(s => s.ActiveSelf);
    }

    void UpdateSlots()
    {
      int index = 0;
      foreach (PerkState perk in StateService.Effects.perks.Values)
      {
        EffectModel effect = MB.Settings.GetEffect(perk.name);
        if (!ShouldDisplay(effect)) continue;
        // The index advances only for perks that are shown. For example, with five perks of which
        // two match, slots 0 and 1 are filled, and the count of 2 goes to HideRest and Resize.
        GetOrCreate(slots, index++).SetUp(perk);
      }
      HideRest(slots, index);
      if (heightManager != null) heightManager.Resize(building, index);
    }

    bool ShouldDisplay(EffectModel effect) =>
      effect.HasImpactOn(building.BuildingModel);

    protected virtual void EditorSetUp()
    {
      this.EnsureArray(slots, out slots);
      this.EnsureComponent(activation, out activation);
    }
  }
}
