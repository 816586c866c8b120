/*
 * Shows a camp's settings and workers: five mode toggles, the camp's production storage and one
 * production slot per worker entry. Show first runs the shared production-building setup, then
 * stores the camp and fills each part. OnUpdate refreshes the camp's production and redraws the
 * worker slots. Awake stores the panel in the static Instance field. A mode click changes the
 * camp's mode, can copy it to the other camps and matching constructions, and redraws the toggles.
 */
using System.Collections.Generic;
using Rendania.Characters.Villagers;
using Rendania.View;
using Rendania.View.Cameras;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.Buildings.UI
{
  public class CampPanel : ProductionBuildingPanel
  {
    private CampMode CurrentMode => camp.state.mode;
    public static CampPanel Instance;
    [SerializeField]
    private ToggleButton noneButton;
    [SerializeField]
    private ToggleButton onlyMarked;
    [SerializeField]
    private ToggleButton noGlades;
    [SerializeField]
    private ToggleButton noGladesAndOnlyMarked;
    [SerializeField]
    private ToggleButton onlyMarkedGlades;
    [SerializeField]
    private BuildingStoragePanel storagePanel;
    [SerializeField]
    private List<CampProductionSlot> productionSlots;
    private Camp camp;

    private void Awake()
    {
      CampPanel.Instance = this;
    }

    public void Show(Camp camp)
    {
      SetUpProductionBuilding((ProductionBuilding) camp);
      this.camp = camp;
      SetUpMode();
      SetUpStoragePanel();
      OnUpdate();
    }

    private void SetUpMode()
    {
      SetUpToggle(noneButton, CampMode.None);
      SetUpToggle(onlyMarked, CampMode.OnlyMarked);
      SetUpToggle(noGlades, CampMode.NoGlades);
      SetUpToggle(noGladesAndOnlyMarked, CampMode.NoGladesAndOnlyMarked);
      SetUpToggle(onlyMarkedGlades, CampMode.OnlyMarkedGlades);
    }

    /// <summary>
    /// A toggle is checked only when its mode equals the camp's current mode. The lambda captures
    /// mode and ignores the toggle's new value, so a click always selects that mode.
    /// </summary>
    private void SetUpToggle(ToggleButton toggle, CampMode mode)
    {
      toggle.SetUp(camp.state.mode == mode, (System.Action<bool>) (_ => ModeToggleClicked(mode)));
    }

    private void SetUpStoragePanel() => storagePanel.SetUp(camp.ProductionStorage);

    protected override void OnUpdate() => UpdateSlots();

    private void UpdateSlots()
    {
      UpdateProduction();
      UpdateProductionSlots();
    }

    private void UpdateProduction() => camp.UpdateProduction();

    private void UpdateProductionSlots()
    {
      int index = 0;
      // A worker entry with an id of 0 or less produces a null worker, and UpdateSlot hides the
      // slot at that index. With workers {5, 0, 7}, slots 0 and 2 show villagers and slot 1 is
      // hidden.
      foreach (int id in camp.Workers)
        this.GetOrCreate<CampProductionSlot>(productionSlots, index++).UpdateSlot(camp, GetWorker(id));
      this.HideRest<CampProductionSlot>(productionSlots, index);
    }

    private Forager GetWorker(int id) => id <= 0 ? null : GameMB.VillagersService.GetVillager(id).GetRole<Forager>();

    /// <summary>
    /// GetOrCreate adds the slot when the index is past the end of the current list.
    /// </summary>
    protected override void ShowProductionFinished(int index, int multiplier) => this.GetOrCreate<CampProductionSlot>(productionSlots, index).ShowProductionFinished(multiplier);

    private void ModeToggleClicked(CampMode mode)
    {
      camp.SetMode(mode);
      // Holding the "more" input modifier while clicking copies the new mode to every other camp.
      if (MB.InputService.IsTriggering(MB.InputConfig.InputModifierMore))
        ShareMode();
      // Redrawn so that the toggle that was checked before becomes unchecked.
      SetUpMode();
    }

    private void ShareMode()
    {
      foreach (Camp otherCamp in GameMB.BuildingsService.Camps.Values)
      {
        if (otherCamp != camp)
          otherCamp.SetMode(camp.state.mode);
      }
      foreach (Building building in GameMB.BuildingsService.Constructions.Values)
      {
        // The cast relies on every construction with the camp's building model being a Camp.
        if (building.BuildingModel == camp.BuildingModel && building != camp)
          ((Camp) building).SetMode(camp.state.mode);
      }
    }

    protected override void EditorSetUp()
    {
      base.EditorSetUp();
      this.EnsureComponent<BuildingStoragePanel>(storagePanel, out storagePanel, "Content/StoragePanel");
      this.EnsureComponent<ToggleButton>(noneButton, out noneButton, "Content/SettingsPanel/None");
      this.EnsureComponent<ToggleButton>(onlyMarked, out onlyMarked, "Content/SettingsPanel/OnlyMarked");
      this.EnsureComponent<ToggleButton>(noGlades, out noGlades, "Content/SettingsPanel/NoGlades");
      this.EnsureComponent<ToggleButton>(noGladesAndOnlyMarked, out noGladesAndOnlyMarked, "Content/SettingsPanel/NoGladesAndOnlyMarked");
      this.EnsureComponent<ToggleButton>(onlyMarkedGlades, out onlyMarkedGlades, "Content/SettingsPanel/OnlyMarkedGlades");
      this.EnsureArray<CampProductionSlot>(productionSlots, out productionSlots);
    }
  }
}
