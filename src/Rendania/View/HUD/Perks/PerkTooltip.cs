/*
 * Perk tooltip built on EffectTooltip. After the base shows the effect, it adds a stack badge and
 * one of two state areas. A timed perk (positive endTime) gets a min:sec countdown in the single
 * footnote. Otherwise the active hooked-effect states matching the perk are previewed, one in the
 * footnote or several as a list in a separately sized and placed panel. Both areas are hidden when
 * there is nothing to preview.
 */
using UnityEngine;
using TMPro;
using Rendania.Model;
using Rendania.Model.State;
using Rendania.Model.Effects;
using System.Linq;
using System.Collections.Generic;
using System.Text;

namespace Rendania.View.HUD.Perks {
  public class PerkTooltip : EffectTooltip {
    [Header("Size Settings")]
    public float stackedXPosition = 96.3f;
    public float minHeight = 200f;
    public float baseHeight = 100f;
    public float slotHeight = 10f;

    [SerializeField]
    RectTransform stackedParent;

    [SerializeField]
    RectTransform singleParent;

    [SerializeField]
    TMP_Text stackedText;

    [SerializeField]
    TMP_Text singleText;

    [SerializeField]
    TMP_Text stacksText;

    [SerializeField]
    GameObject stacksParent;

    PerkState state;
    EffectModel effect;

    public void Show(RectTransform target, TooltipSettings settings, EffectModel effect, PerkState state) {
      this.effect = effect;
      this.state = state;
      Show(target, settings, effect, false, null);

      SetUpStacks(state.stacks);
      SetUpState();
    }

    void SetUpStacks(int stacks) {
      stacksParent.SetActive(stacks > 1);
      stacksText.text = $"x{stacks}";
    }

    void SetUpState() {
      if (state.endTime > 0) {
        SetUpTimeState();
      } else {
        SetUpStatePreview();
      }
    }

    void SetUpStatePreview() {
      // A composite effect flagged for nested preview uses its nested effect both for the preview
      // text and for the name that active states are matched on.
      if (effect is CompositeEffectModel composite && composite.hasNestedStatePreview) {
        SetUpHookedState(composite.GetNestedEffectForStatePreview(), GetHooksStates(composite.GetNestedEffectForStatePreview().Name));
      } else {
        SetUpHookedState(effect, GetHooksStates(state.name));
      }
    }

    void SetUpHookedState(EffectModel effect, IEnumerable<HookedEffectState> effectsStates) {
      if (effectsStates.Count() == 0) {
        HideStatesContent();
        return;
      }
      // The effect is cast to HookedEffectModel, so it must be one whenever matching states exist.
      // Without dynamic previews nothing is shown.
      if (!((HookedEffectModel)effect).hasDynamicStatePreview) {
        HideStatesContent();
        return;
      }

      // A single state goes in the footnote. Two or more are joined one per line in the stacked
      // panel, which is resized and repositioned before it is shown.
      if (effectsStates.Count() == 1) {
        singleText.text = ((HookedEffectModel)effect).GetDynamicStatePreview(effectsStates.First());
        SwitchStatesContent(true);
      } else {
        stackedText.text = GetStackedTextsFrom((HookedEffectModel)effect, effectsStates);
        ResizeStackedContent(effectsStates.Count());
        PositionSizedContent();
        SwitchStatesContent(false);
      }
    }

    string GetStackedTextsFrom(HookedEffectModel hookedEffect, IEnumerable<HookedEffectState> effectsStates) {
      var builder = new StringBuilder();
      foreach (var state in effectsStates) {
        builder.AppendLine(hookedEffect.GetDynamicStatePreview(state));
      }
      return builder.ToString();
    }

    IEnumerable<HookedEffectState> GetHooksStates(string model) {
      // Active hooked effects are matched by model name, so several instances of the same effect
      // each give one preview line.
      return StateService.HookedEffects.activeEffects.Where(e => e.model == model);
    }

    void SetUpTimeState() {
      singleText.text = GetTimeLeftText();
      SwitchStatesContent(true);
    }

    /// <summary>
    /// endTime minus GameTime is the remaining time, formatted as minutes and seconds.
    /// </summary>
    string GetTimeLeftText() => MB.RichTextService.GetMinSecTimer(state.endTime - GameTime);

    void SwitchStatesContent(bool isSingle) {
      singleParent.SetActive(isSingle);
      stackedParent.SetActive(!isSingle);
    }

    void HideStatesContent() {
      singleParent.SetActive(false);
      stackedParent.SetActive(false);
    }

    void ResizeStackedContent(int elemets) {
      // With the defaults (min 200, base 100, 10 per line), five lines give max(200, 150) = 200,
      // and twelve lines give 220.
      stackedParent.SetHeight(Mathf.Max(minHeight, baseHeight + elemets * slotHeight));
    }

    void PositionSizedContent() {
      // With the cursor in the left half of the screen, the panel anchors at its parent's
      // bottom-right corner and is pushed right by stackedXPosition. Otherwise it anchors at the
      // bottom-left and is pushed left, so it opens toward the middle of the screen.
      if (Input.mousePosition.x < Screen.width / 2f) { // show on right
        stackedParent.anchorMin = new Vector2(1, 0);
        stackedParent.anchorMax = stackedParent.anchorMin;
        stackedParent.anchoredPosition = new Vector2(stackedXPosition, stackedParent.anchoredPosition.y);
      } else { // show on the left
        stackedParent.anchorMin = new Vector2(0, 0);
        stackedParent.anchorMax = stackedParent.anchorMin;
        stackedParent.anchoredPosition = new Vector2(-stackedXPosition, stackedParent.anchoredPosition.y);
      }
    }

    #region Setup
    protected override void EditorSetUp() {
      base.EditorSetUp();
      this.EnsureComponent(ref stackedParent, "State");
      this.EnsureComponent(ref singleParent, "Footnote");
      this.EnsureComponent(ref stackedText, "State/Text");
      this.EnsureComponent(ref singleText, "Footnote/Text");
      this.EnsureComponent(ref stacksParent, "StacksBadge");
      this.EnsureComponent(ref stacksText, "StacksBadge/Counter");
    }
    #endregion
  }
}
