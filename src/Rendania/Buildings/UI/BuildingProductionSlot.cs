/*
 * Shows one villager's activity at a workplace, with a tooltip. Subclasses call SetUp with the
 * worker's id and then one of the protected Show helpers. Each helper goes through the private
 * Show, which turns on exactly one of the four icons, shows the carried or produced good if there
 * is one, shows or hides the progress bar and stores the tooltip description. A negative progress
 * means no bar. Hide clears the villager so the slot can be filled again for another worker.
 */
using System;
using Rendania.Characters.Villagers;
using Rendania.Model;
using Rendania.View.HUD;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using SlotTexts = Rendania.Texts.UI.ProductionSlotTexts;

namespace Rendania.Buildings.UI {
// Shows what the worker of one workplace is doing: moving, carrying, working or producing, with its progress.
public abstract class BuildingProductionSlot : GameMB {
    /// <summary>
    /// Name of the animator trigger that plays the finish animation.
    /// </summary>
    const string FinishedAnimTrigger = "Finished";

    [SerializeField] Image raceIcon;
    [SerializeField] GameObject movingIcon;
    [SerializeField] GameObject workingIcon;
    [SerializeField] GameObject fireIcon;
    [SerializeField] GameObject idleIcon;
    [SerializeField] GoodSlot goodSlot;
    [SerializeField] Image progressBar;
    [SerializeField] TMP_Text multiplierText;
    [SerializeField] Animator animator;
    [SerializeField] SimpleTooltipRemoteTrigger trigger;

    /// <summary>
    /// Set by SetUp and cleared by Hide. IsFulfillngNeeds reads it, so SetUp must run before that
    /// check.
    /// </summary>
    Villager villager;
    /// <summary>
    /// Description delegate from the last Show. It is called only when the tooltip asks for text,
    /// so the text reflects the moment of hovering.
    /// </summary>
    Func<string> currentDesc;

    void Start() {
        // The trigger is given GetDesc rather than a fixed string, so each later Show changes the
        // tooltip without setting it up again.
        trigger.SetUp(GetDesc);
    }

    protected void SetUp(int workerId) {
        villager = VillagersService.GetVillager(workerId);
        // The race icon is taken from the villager fetched by id. The slot therefore shows whoever
        // currently has that id.
        raceIcon.sprite = villager.raceModel.roundIcon;
        SetActive(true);
    }

    public void Hide() {
        villager = null;
        SetActive(false);
    }

    protected bool IsFulfillngNeeds() => villager.needsBrain.IsAboutToFulfillNeed();

    /// <summary>
    /// Progress -1 hides the bar, and Good.None hides the good slot.
    /// </summary>
    protected void ShowFulfillingNeeds() => Show(movingIcon, Good.None, -1f, GetFulfillingNeedsDesc);
    protected void ShowIdling() => Show(idleIcon, Good.None, -1f, GetIdlingDesc);
    protected void ShowSimpleMoving(Func<string> desc) => Show(movingIcon, Good.None, -1f, desc);
    protected void ShowTransportingGood(Good good, Func<string> desc) => Show(movingIcon, good, -1f, desc);
    protected void ShowProduction(Good product, float progress, Func<string> desc) => Show(workingIcon, product, progress, desc);
    protected void ShowWorking(Func<string> desc) => Show(workingIcon, Good.None, -1f, desc);
    protected void ShowWorking(float progress, Func<string> desc) => Show(workingIcon, Good.None, progress, desc);
    protected void ShowWorkingFire(float progress, Func<string> desc) => Show(fireIcon, Good.None, progress, desc);

    public void ShowProductionFinished(int multiplier) {
        // A multiplier above one shows as, for example, x3. One or less clears the text, so a
        // single result shows no number.
        multiplierText.text = multiplier > 1 ? $"x{multiplier}" : string.Empty;
        animator.SetTrigger(FinishedAnimTrigger);
    }

    void Show(GameObject icon, Good good, float progress, Func<string> desc) {
        // Each icon compares itself with the requested one, so at most one of the four is active.
        movingIcon.SetActive(icon == movingIcon);
        workingIcon.SetActive(icon == workingIcon);
        fireIcon.SetActive(icon == fireIcon);
        idleIcon.SetActive(icon == idleIcon);

        // The good slot is set up only for a real good. With Good.None it is hidden and keeps its
        // old content.
        goodSlot.SetActive(!good.IsNone());
        if (!good.IsNone()) {
            goodSlot.SetUp(good);
        }

        // Progress -1 hides the bar. Otherwise the fill is clamped, so 1.4 shows a full bar and
        // 0.25 shows a quarter.
        progressBar.SetActive(progress >= 0f);
        progressBar.fillAmount = Mathf.Clamp01(progress);
        currentDesc = desc;
    }

    /// <summary>
    /// Returns null until some Show has stored a description.
    /// </summary>
    string GetDesc() => currentDesc?.Invoke();

    string GetFulfillingNeedsDesc() => GetText(SlotTexts.TooltipNeedMovingDesc);
    string GetIdlingDesc() => GetText(SlotTexts.TooltipIdlingDesc);

    /// <summary>
    /// These descriptions are for subclasses to pass to the Show helpers. The fulfilling-needs and
    /// idling texts above are used only inside this class.
    /// </summary>
    protected string GetGatheringDesc() => GetText(SlotTexts.TooltipGatheringDesc);
    protected string GetHarvestingDesc() => GetText(SlotTexts.TooltipHarvestingDesc);
    protected string GetMovingBackWithResourceDesc() => GetText(SlotTexts.TooltipMovingBackWithResourceDesc);
    protected string GetMovingForIngredientsDesc() => GetText(SlotTexts.TooltipMovingForIngredientsDesc);
    protected string GetMovingToFieldDesc() => GetText(SlotTexts.TooltipMovingToFieldDesc);
    protected string GetMovingToProduceDesc() => GetText(SlotTexts.TooltipMovingToProduceDesc);
    protected string GetMovingToResourceDesc() => GetText(SlotTexts.TooltipMovingToResourceDesc);
    protected string GetMovingToStoreDesc() => GetText(SlotTexts.TooltipMovingToStoreDesc);
    protected string GetMovingWithIngredientsDesc() => GetText(SlotTexts.TooltipMovingWithIngredientsDesc);
    protected string GetPlantingDesc() => GetText(SlotTexts.TooltipPlantingDesc);
    protected string GetPlowingDesc() => GetText(SlotTexts.TooltipPlowingDesc);
    protected string GetProducingDesc() => GetText(SlotTexts.TooltipProducingDesc);
    protected string GetStoringDesc() => GetText(SlotTexts.TooltipStoringDesc);
}
}
