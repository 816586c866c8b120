/*
 * Shows a gatherer hut. Show runs the shared production setup, fills the storage and recipe
 * buttons, then refreshes once. When moving recipes is enabled in the client prefs, buttons are
 * sorted by priority. A priority change then rebuilds them and plays a particle on the recipe's
 * new button showing which way it moved. Each OnUpdate advances the hut's production before
 * rebuilding one slot per entry in Workers. Hide unpicks the hut before the base hide.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rendania.Characters.Villagers;
using Rendania.Model;
using Rendania.View;
using UnityEngine;

namespace Rendania.Buildings.UI {
public class GathererHutPanel : ProductionBuildingPanel {
    public static GathererHutPanel Instance;
    [SerializeField] BuildingStoragePanel storagePanel;
    [SerializeField] List<GathererHutProductionSlot> productionSlots;
    [SerializeField] List<GathererHutRecipeSlot> recipesButtons;

    GathererHut hut;

    void Awake() {
        Instance = this;
    }

    public void Show(GathererHut gathererHut) {
        SetUpProductionBuilding(gathererHut);
        hut = gathererHut;
        SetUpStoragePanel();
        SetUpRecipes();
        OnUpdate();
    }

    void SetUpStoragePanel() {
        storagePanel.SetUp(hut.ProductionStorage);
    }

    void SetUpRecipes() {
        var i = 0;
        foreach (var recipe in GetOrderedRecipes()) {
            GetOrCreate(recipesButtons, i++).SetUp(hut, recipe, OnPrioChanged);
        }

        HideRest(recipesButtons, i);
    }

    void OnPrioChanged(RecipeState state) {
        // The old position must be read before SetUpRecipes, because rebuilding assigns states to
        // buttons in the new order.
        var previous = recipesButtons.FindIndex(r => r.State == state);
        SetUpRecipes();
        // The new position comes from the same ordering used to lay out the buttons. Example: a
        // recipe at index 2 whose priority now sorts first gets current 0. Since 2 > 0, the
        // moved-right particle plays on button 0. Equal indices play nothing.
        var current = Array.IndexOf(GetOrderedRecipes().ToArray(), state);
        if (previous > current) {
            recipesButtons[current].ShowMovedRightParticle();
        }

        if (previous < current) {
            recipesButtons[current].ShowMovedLeftParticle();
        }
    }

    IEnumerable<RecipeState> GetOrderedRecipes() {
        if (ClientPrefsService.MovingRecipesEnabled.Value) {
            // OrderByDescending is a stable sort, so recipes with equal priority keep their stored
            // order.
            return hut.state.recipes.OrderByDescending(o => o.prio);
        }

        return hut.state.recipes;
    }

    protected override void OnUpdate() {
        UpdateSlots();
    }

    void UpdateSlots() {
        UpdateProduction();
        UpdateProductionSlots();
    }

    void UpdateProduction() {
        // Production is advanced before the slots read it, as in the other production panels.
        hut.UpdateProduction();
    }

    void UpdateProductionSlots() {
        var i = 0;
        foreach (var id in hut.Workers) {
            GetOrCreate(productionSlots, i++).UpdateSlot(hut, GetWorker(id));
        }

        HideRest(productionSlots, i);
    }

    Gatherer GetWorker(int id) {
        return id > 0 ? VillagersService.GetVillager(id).GetRole<Gatherer>() : null;
    }

    public override void Hide() {
        // Uses the hut from the last Show call, and runs before the base hide.
        hut.Unpick();
        base.Hide();
    }

    protected override void ShowProductionFinished(int index, int multiplier) {
        GetOrCreate(productionSlots, index).ShowProductionFinished(multiplier);
    }

    protected override void EditorSetUp() {
        base.EditorSetUp();
        EnsureComponent(storagePanel, out storagePanel, "Content/StoragePanel");
        EnsureArray(productionSlots, out productionSlots);
        EnsureArray(recipesButtons, out recipesButtons);
    }
}
}
