/*
 * Shows an extractor building. Show stores the extractor in current, runs the shared
 * production-building setup and fills the fixed water info: icon, produced amount and production
 * time. It then runs one OnUpdate pass at once, so the slots and tank bar are filled before the
 * next refresh. Each OnUpdate first asks the extractor to advance its production, then rebuilds
 * one slot per entry in Workers and redraws the tank bar. The tooltip, background-sound and
 * finished-production callbacks all read current, so they depend on Show having run first.
 */
using System.Collections.Generic;
using Rendania.Characters.Villagers;
using Rendania.Model;
using Rendania.Model.Sound;
using Rendania.View.HUD;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.Buildings.UI {
public class ExtractorPanel : ProductionBuildingPanel {
    public static ExtractorPanel Instance;
    [SerializeField] TMP_Text waterCounter;
    [SerializeField] TMP_Text timeCounter;
    [SerializeField] Image waterIcon;
    [SerializeField] WaterTankBar tankBar;
    [SerializeField] SimpleTooltipRemoteTrigger waterTrigger;
    [SerializeField] List<ExtractorProductionSlot> productionSlots;

    /// <summary>
    /// Extractor from the last Show call; every refresh, tooltip and sound method here reads it.
    /// </summary>
    Extractor current;

    void Awake() {
        Instance = this;
    }

    protected override void Start() {
        base.Start();
        StartTriggers();
    }

    void StartTriggers() {
        waterTrigger.SetUp(GetWaterTooltipHeader, GetWaterTooltipDesc);
    }

    public void Show(Extractor extractor) {
        current = extractor;
        SetUpProductionBuilding(extractor);
        SetUpWater();
        // Filling the dynamic parts here lets the panel show correct slots and tank level on the
        // first frame.
        OnUpdate();
    }

    void SetUpWater() {
        waterIcon.sprite = GetWater().roundIcon;
        waterCounter.text = current.model.producedAmount.ToString();
        timeCounter.text = RichTextService.GetMinSecTimer(current.model.productionTime);
    }

    protected override void OnUpdate() {
        UpdateProduction();
        UpdateProductionSlots();
        UpdateTankBar();
    }

    void UpdateProduction() {
        // Production is advanced before the slots are rebuilt, so the progress they read belongs
        // to this refresh.
        current.UpdateProduction();
    }

    void UpdateProductionSlots() {
        // i is the workplace index passed to each slot. Slots are reused or created up to the
        // worker count, and any left over are hidden. Example: with three workplaces, slots 0 to 2
        // are updated and any slot from 3 on is hidden.
        var i = 0;
        foreach (var id in current.Workers) {
            GetOrCreate(productionSlots, i).UpdateSlot(current, i, GetWorker(id));
            i++;
        }

        HideRest(productionSlots, i);
    }

    void UpdateTankBar() {
        tankBar.SetUp(GetWater());
    }

    WaterModel GetWater() {
        return current.GetWaterType();
    }

    Geologist GetWorker(int id) {
        // An id of zero or less marks an empty workplace and yields null, which the slot hides
        // unless that workplace is automated.
        return id > 0 ? VillagersService.GetVillager(id).GetRole<Geologist>() : null;
    }

    protected override void ShowProductionFinished(int index, int multiplier) {
        GetOrCreate(productionSlots, index).ShowProductionFinished(multiplier);
    }

    string GetWaterTooltipHeader() {
        return current.GetWaterType().GetNameWithIcon();
    }

    string GetWaterTooltipDesc() {
        return current.GetWaterType().description.Text;
    }

    protected override SoundModel GetBackgroundSound() {
        // The null-conditional gives no sound when the water type has no extractor loop
        // configured.
        return current.GetWaterType().extractorPaneLoop?.GetNext();
    }

    protected override void EditorSetUp() {
        base.EditorSetUp();
        EnsureComponent(waterIcon, out waterIcon, "Content/WaterPanel/Water/Mask/Icon");
        EnsureComponent(waterTrigger, out waterTrigger, "Content/WaterPanel/Water");
        EnsureComponent(waterCounter, out waterCounter, "Content/WaterPanel/Water/Amount/Counter");
        EnsureComponent(tankBar, out tankBar, "Content/WaterPanel/TankBar");
        EnsureComponent(timeCounter, out timeCounter, "Content/WaterPanel/Time");
        EnsureArray(productionSlots, out productionSlots);
    }
}
}
