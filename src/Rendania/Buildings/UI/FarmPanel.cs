/*
 * Shows a farm. Show runs the shared production-building setup, fills the storage panel and recipe
 * toggles, displays the farm's area in the world and refreshes once. Each OnUpdate rewrites the
 * sown and plowed field counters and rebuilds one slot per entry in Workers. Hide removes the area
 * again before the base hide, so Show and Hide work as a pair. The field-building slot is bound
 * only once the game is ready, and clicking it publishes a construction request for the configured
 * field model.
 */
using System.Collections.Generic;
using Rendania.Characters.Villagers;
using Rendania.Model;
using Rendania.View;
using Rendania.View.HUD;
using TMPro;
using UnityEngine;

namespace Rendania.Buildings.UI {
public class FarmPanel : ProductionBuildingPanel {
    public static FarmPanel Instance;
    [SerializeField] TMP_Text fieldsText;
    [SerializeField] TMP_Text plowedFieldsText;
    [SerializeField] SimpleVerticalResizer recipesResizer;
    [SerializeField] BuildingStoragePanel storagePanel;
    [SerializeField] BuildingSlot slot;
    [SerializeField] FarmfieldModel fieldModel;
    [SerializeField] SimpleTooltipRemoteTrigger plowedFieldsTooltipTrigger;
    [SerializeField] List<FarmRecipeSlot> recipesButtons;
    [SerializeField] List<FarmProductionSlot> productionSlots;

    Farm current;

    void Awake() {
        Instance = this;
    }

    protected override void Start() {
        base.Start();
        SetUpTooltipTrigger();
        CallWhenGameReady(SetUpButtons);
    }

    public void Show(Farm farm) {
        SetUpProductionBuilding(farm);
        // Every step after this line reads current, so it is set before them.
        current = farm;
        SetUpStoragePanel();
        SetUpRecipesButtons();
        SetUpArea();
        OnUpdate();
    }

    void SetUpStoragePanel() {
        storagePanel.SetUp(current.ProductionStorage);
    }

    void SetUpRecipesButtons() {
        var i = 0;
        foreach (var recipe in current.state.recipes) {
            // Buttons follow the order of the farm's recipe states. Afterwards i equals the recipe
            // count, which sizes the recipe panel and hides leftover buttons. Example: five
            // buttons left from a farm with five recipes, then a farm with three, leave buttons 3
            // and 4 hidden.
            GetOrCreate(recipesButtons, i++).SetUp(current, recipe);
        }

        recipesResizer.Resize(i);
        HideRest(recipesButtons, i);
    }

    void SetUpArea() {
        current.ShowArea();
    }

    protected override void OnUpdate() {
        UpdateTexts();
        UpdateProductionSlots();
    }

    void UpdateProductionSlots() {
        var i = 0;
        foreach (var id in current.Workers) {
            // Unlike the extractor slots, no index is passed; an empty workplace gives a null
            // farmer, which the slot hides.
            GetOrCreate(productionSlots, i++).UpdateSlot(current, GetFarmer(id));
        }

        HideRest(productionSlots, i);
    }

    Farmer GetFarmer(int id) {
        // An id of zero or less stands for an unfilled workplace.
        return id > 0 ? VillagersService.GetVillager(id).GetRole<Farmer>() : null;
    }

    void UpdateTexts() {
        // Both counters use the total of revealed fields in range as the second value, e.g. 4 sown
        // of 10 and 6 plowed of 10.
        fieldsText.text = GetText("GameUI_FarmPanel_FieldsCounter", current.CountSownFieldsInRange(),
            current.CountAllReaveleadFieldsInRange());
        plowedFieldsText.text = GetText("GameUI_FarmPanel_PlowedFieldsCounter", current.CountPlownFieldsInRange(),
            current.CountAllReaveleadFieldsInRange());
    }

    void SetUpButtons() {
        // Called through CallWhenGameReady in Start, so the build slot is set up only once the
        // game reports ready.
        slot.SetUp(fieldModel, OnSlotClicked);
    }

    void SetUpTooltipTrigger() {
        plowedFieldsTooltipTrigger.SetUp(GetPlownTooltipHeader, GetPlownTooltipDesc);
    }

    string GetPlownTooltipHeader() {
        return GetText("GameUI_FarmPanel_PlowedFieldsTooltip_Header");
    }

    string GetPlownTooltipDesc() {
        // The extra-production chance is rounded with RoundToPerc and followed by the localized
        // percent sign from TextsService.
        return GetText("GameUI_FarmPanel_PlowedFieldsTooltip_Desc",
            $"{current.model.plowingExtraProductionChance.RoundToPerc()}{TextsService.GetPercentageSign()}");
    }

    void OnSlotClicked(BuildingModel model) {
        // The click does not build anything itself; it pushes the model onto the blackboard stream
        // and leaves construction to its subscribers.
        GameBlackboardService.BuildingConstructionRequested.OnNext(model);
    }

    public override void Hide() {
        // Mirrors ShowArea in Show, using the farm from the last Show call, before the base panel
        // hides.
        current.HideArea();
        base.Hide();
    }

    protected override void ShowProductionFinished(int index, int multiplier) {
        GetOrCreate(productionSlots, index).ShowProductionFinished(multiplier);
    }

    protected override void EditorSetUp() {
        base.EditorSetUp();

        EnsureComponent(fieldsText, out fieldsText, "Content/BuildFieldsPanel/SownFields");
        EnsureComponent(plowedFieldsText, out plowedFieldsText,
            "Content/BuildFieldsPanel/PlownFields");
        EnsureComponent(plowedFieldsTooltipTrigger, out plowedFieldsTooltipTrigger,
            "Content/BuildFieldsPanel/PlownFieldsTooltipTrigger");
        EnsureComponent(slot, out slot, "Content/BuildFieldsPanel/Slot");
        EnsureComponent(storagePanel, out storagePanel, "Content/StoragePanel");
        EnsureComponent(recipesResizer, out recipesResizer, "Content/RecipesPanel");
        EnsureArray(productionSlots, out productionSlots);
        EnsureArray(recipesButtons, out recipesButtons);
    }
}
}
