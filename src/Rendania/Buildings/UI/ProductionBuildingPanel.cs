/*
 * Base panel for production buildings. It forwards each production-finished event of the shown
 * building to ShowProductionFinished, with the workplace index and multiplier, and starts the tabs
 * when a tabs panel is assigned.
 */
using System;
using UniRx;
using UnityEngine;

namespace Rendania.Buildings.UI {
public abstract class ProductionBuildingPanel : BuildingPanel {
    [SerializeField] BuildingTabsPanel tabsPanel;

    IDisposable productionRoutine;

    protected abstract void ShowProductionFinished(int index, int multiplier);

    protected void SetUpProductionBuilding(ProductionBuilding building) {
        SetUpBuilding(building);
        // Disposing the previous subscription ensures only the shown building's events reach the
        // panel.
        productionRoutine?.Dispose();
        productionRoutine = building.OnProductionFinished
            .Subscribe(finished => ShowProductionFinished(finished.workplace, finished.multiplier));
    }

    protected void SetUpTabs() {
        // The tabs panel is optional. The Unity null check skips it when it is unassigned.
        if (tabsPanel) {
            tabsPanel.StartTabs(this);
        }
    }

    public override void Hide() {
        // Stops receiving events once the panel is hidden.
        productionRoutine?.Dispose();
        productionRoutine = null;
        base.Hide();
    }

    protected override void EditorSetUp() {
        base.EditorSetUp();
        this.EnsureComponent(tabsPanel, out tabsPanel, "Content/Tabs");
    }
}
}
