/*
 * One perk icon in the perks bar. SetUp resolves the perk's effect model by name, sets the stack
 * badge, fills the effect slot, and hovering opens the shared perk tooltip for that model and
 * state. The slot records which model its tooltip shows, so a refresh with a different perk, or
 * disabling the slot, closes it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;
using Rendania.Model;
using Rendania.Model.State;

namespace Rendania.View.HUD.Perks {
  public class PerkSlot : GameMB, IPointerEnterHandler, IPointerExitHandler, ISlot {
    PerkState state;
    EffectModel model;
    /// <summary>
    /// Holds the model this slot currently shows in the tooltip, or null when it has none open.
    /// </summary>
    EffectModel shownOnTooltip;

    [SerializeField]
    RectTransform rect;

    [SerializeField]
    EffectSlot effectSlot;

    [SerializeField]
    TMP_Text stacksText;

    [SerializeField]
    GameObject stacksParent;

    public void SetUp(PerkState state) {
      this.state = state;
      SetUpModel();
      SetUpStacks();
      SetUpEffectSlot();
      // This runs after the model is replaced. A repeated SetUp with the same perk keeps an open
      // tooltip, while a different perk closes it.
      TryHidingTooltip();
    }

    void SetUpModel() {
      model = MB.Settings.GetEffect(state.name);
    }

    void SetUpEffectSlot() {
      effectSlot.SetUp(model);
    }

    void SetUpStacks() {
      // The badge is optional, and without its parent the stack count is not shown at all.
      if (stacksParent == null) return;

      // The badge appears only from two stacks up, for example x2; a single stack shows no badge.
      stacksParent.SetActive(state.stacks > 1);
      stacksText.text = $"x{state.stacks}";
    }

    #region Tooltip
    void IPointerEnterHandler.OnPointerEnter(PointerEventData eventData) {
      ShowTooltip();
    }

    void IPointerExitHandler.OnPointerExit(PointerEventData eventData) {
      HideTooltip();
    }

    void TryHidingTooltip() {
      if (shownOnTooltip == null || shownOnTooltip == model) return;
      HideTooltip();
    }

    void ShowTooltip() {
      shownOnTooltip = model;
      GetTooltip()?.Show(rect, GetTooltipSettings(), model, state);
    }

    void HideTooltip() {
      GetTooltip()?.Hide(rect);
      shownOnTooltip = null;
    }

    PerkTooltip GetTooltip() => MB.TooltipsService.Get<PerkTooltip>();

    TooltipSettings GetTooltipSettings() => GetComponent<TooltipSettingsOverride>()?.settings;

    void OnDisable() {
      if (shownOnTooltip != null) HideTooltip();
    }
    #endregion

    #region Setup
    void EditorSetUp() {
      this.EnsureComponent(ref rect);
      this.EnsureComponent(ref effectSlot);
      this.EnsureComponent(ref stacksText, "StacksBadge/Counter");
      this.EnsureComponent(ref stacksParent, "StacksBadge");
    }
    #endregion
  }
}
