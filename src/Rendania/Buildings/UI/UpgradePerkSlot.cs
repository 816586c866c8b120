/*
 * Clickable perk slot for a building upgrade. Start wires the button and tooltip once, and SetUp
 * can be called again to rebind the slot. SetUp stores the building, perk model, upgrade index and
 * click callback, refreshes the icon and amount, clears the highlight and activates the slot. The
 * owner then drives interactability, colour, the completed marker and pick highlighting. A click
 * passes the slot itself back, so the owner can read UpgradeIndex.
 */
using Rendania.Model;
using Rendania.View;
using Rendania.View.HUD;
using Rendania.View.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.Buildings.UI {
public class UpgradePerkSlot : GameMB, ISlot {
    [SerializeField] Image icon;
    [SerializeField] TextPlate amountText;
    [SerializeField] UIHighlight pickHighlight;
    [SerializeField] Button button;
    [SerializeField] GameObject completedMarker;
    [SerializeField] TooltipTrigger trigger;

    UpgradableBuilding building;
    BuildingPerkModel model;
    int upgradeIndex;
    /// <summary>
    /// Set in SetUp; called with this slot on every click.
    /// </summary>
    System.Action<UpgradePerkSlot> clickCallback;

    public int UpgradeIndex => upgradeIndex;

    void Start() {
        StartButton();
        StartTrigger();
    }

    void StartButton() {
        button.AddCallback(OnClick);
    }

    void StartTrigger() {
        trigger.AddCallbacks(ShowTooltip, HideTooltip);
    }

    public void SetUp(UpgradableBuilding building, BuildingPerkModel model, int upgradeIndex,
        System.Action<UpgradePerkSlot> clickCallback) {
        this.building = building;
        this.model = model;
        this.upgradeIndex = upgradeIndex;
        this.clickCallback = clickCallback;
        SetUpIcon();
        SetUpText();
        SetUpHighlight();
        SetActive(true);
    }

    void SetUpIcon() {
        icon.sprite = model.GetIcon();
    }

    void SetUpText() {
        amountText.SetText(model.GetAmountText());
    }

    void SetUpHighlight() {
        // The highlight is forced off so that a rebound slot does not keep the pick highlight from
        // its previous use.
        pickHighlight.ForceUnhighlight();
    }

    public void SetInteractable(bool interactable) {
        button.interactable = interactable;
    }

    public void SetInColor(bool inColor) {
        // A null material makes the Image use its default material, showing the icon in colour;
        // otherwise the greyscale material is applied.
        icon.material = inColor ? null : Prefabs.UIGreyscaleMaterial;
    }

    public void SetCompleted(bool isCompleted) {
        completedMarker.SetActive(isCompleted);
    }

    void OnClick() {
        clickCallback(this);
    }

    public void Pick() {
        pickHighlight.Highlight();
    }

    public void Unpick() {
        pickHighlight.Unhighlight();
    }

    void ShowTooltip() {
        var tooltip = TooltipsService.Get<ModelTooltip>();
        // The description is built with the bound building, so its text can depend on that
        // building.
        tooltip.Show(RectTransform, model.DisplayName, model.GetDescription(building), model.GetIcon());
        tooltip.ShowFootnote(model.GetTooltipFootnote());
    }

    void HideTooltip() {
        // The null-conditional makes hiding do nothing when the service returns no tooltip.
        TooltipsService.Get<ModelTooltip>()?.Hide(RectTransform);
    }

    protected virtual void EditorSetUp() {
        EnsureComponent(button, out button);
        EnsureComponent(trigger, out trigger);
        EnsureComponent(pickHighlight, out pickHighlight, "Highlight");
        EnsureComponent(completedMarker, out completedMarker, "CompletedMarker");
        EnsureComponent(icon, out icon, "Icon");
        EnsureComponent(amountText, out amountText, "Counter");
    }
}
}
