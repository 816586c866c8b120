/*
 * Shows a collector's storage, recipe toggles and one production slot per worker entry. Show runs
 * the shared production-building setup and stores the collector. It then fills the storage, recipe
 * slots and tabs before the first OnUpdate. OnUpdate refreshes the collector's production and
 * redraws the worker slots, and Awake stores the panel in the static Instance field.
 */
using System.Collections.Generic;
using Rendania.Characters.Villagers;
using UnityEngine;

namespace Rendania.Buildings.UI
{
  public class CollectorPanel : ProductionBuildingPanel
  {
    public static CollectorPanel Instance;
    [SerializeField]
    private BuildingStoragePanel storagePanel;
    [SerializeField]
    private List<CollectorProductionSlot> productionSlots;
    [SerializeField]
    private List<CollectorRecipeSlot> recipesButtons;
    private Collector current;

    protected void Awake() => CollectorPanel.Instance = this;

    public void Show(Collector collector)
    {
      SetUpProductionBuilding((ProductionBuilding) collector);
      current = collector;
      SetUpStoragePanel();
      SetUpProductionButtons();
      SetUpTabs();
      OnUpdate();
    }

    private void SetUpStoragePanel() => storagePanel.SetUp(current.ProductionStorage);

    private void SetUpProductionButtons()
    {
      int index = 0;
      // One recipe slot is filled per recipe state, in order, and the spare slots are hidden.
      foreach (RecipeState recipe in current.state.recipes)
        this.GetOrCreate<CollectorRecipeSlot>(recipesButtons, index++).SetUp(current, recipe);
      this.HideRest<CollectorRecipeSlot>(recipesButtons, index);
    }

    protected override void OnUpdate()
    {
      UpdateProduction();
      UpdateProductionSlots();
    }

    private void UpdateProduction() => current.UpdateProduction();

    private void UpdateProductionSlots()
    {
      int index = 0;
      // An id of 0 or less gives a null worker, and UpdateSlot hides that slot, so hidden slots
      // can sit between visible ones.
      foreach (int id in current.Workers)
        this.GetOrCreate<CollectorProductionSlot>(productionSlots, index++).UpdateSlot(current, GetWorker(id));
      this.HideRest<CollectorProductionSlot>(productionSlots, index);
    }

    private CollectorWorker GetWorker(int id) => id <= 0 ? null : GameMB.VillagersService.GetVillager(id).GetRole<CollectorWorker>();

    /// <summary>
    /// The index is a slot position, and GetOrCreate adds the slot when the list is shorter.
    /// </summary>
    protected override void ShowProductionFinished(int index, int multiplier) => this.GetOrCreate<CollectorProductionSlot>(productionSlots, index).ShowProductionFinished(multiplier);

    protected override void EditorSetUp()
    {
      base.EditorSetUp();
      this.EnsureComponent<BuildingStoragePanel>(storagePanel, out storagePanel, "Content/StoragePanel");
      this.EnsureArray<CollectorProductionSlot>(productionSlots, out productionSlots);
      this.EnsureArray<CollectorRecipeSlot>(recipesButtons, out recipesButtons);
    }
  }
}
