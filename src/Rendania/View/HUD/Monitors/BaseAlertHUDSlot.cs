/*
 * Base for a HUD alert row. A subclass stores its data and calls SetUp, which fills the text and
 * icon, shows the hide button only when the subclass allows dismissal, slides the content in and
 * activates the object. The slide is timed from the subclass's show time, so a slot refilled after
 * its alert appeared resumes partway through or appears already in place. Hovering shows a shared
 * simple tooltip with the description and forwards the pointer event to the main button, and
 * button clicks go to the subclass's OnClick and Dismiss.
 */
using Rendania.View;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

namespace Rendania.View.HUD.Monitors {
  public abstract class BaseAlertHUDSlot : GameMB, IPointerEnterHandler, IPointerExitHandler, ISlot {
    [SerializeField]
    RectTransform content;

    [Header("Animation")]
    [SerializeField] bool animate = true;
    [SerializeField] float hiddenPosX = -320f;
    [SerializeField] float animDuration = 1f;
    [SerializeField] Ease animEase = Ease.OutBack;

    [SerializeField]
    Image icon;

    [SerializeField]
    TMP_Text contentText;

    [SerializeField]
    Button button;

    [SerializeField]
    Button hideButton;

    [SerializeField]
    TooltipSettingsOverride tooltipSettings;

    /// <summary>
    /// Set only by ShowTooltip and cleared by HideTooltip, so OnDisable hides the shared tooltip
    /// only when this slot opened it.
    /// </summary>
    bool showingTooltip;

    protected abstract Sprite GetIcon();
    protected abstract string GetText();
    protected abstract string GetDescription();
    protected abstract void OnClick();
    protected abstract void Dismiss();
    protected abstract bool CanBeDismissed();
    protected abstract float GetShowTime();

    protected virtual void Start() {
      button.AddCallback(OnClick);
      hideButton.AddCallback(Dismiss);
    }

    protected void SetUp() {
      SetText();
      SetIcon();
      SetUpHideButton();
      // Animate runs before SetActive(true), so the content already sits at its starting offset
      // when the slot becomes visible.
      Animate();
      SetActive(true);
    }

    void SetUpHideButton() {
      hideButton.SetActive(CanBeDismissed());
    }

    void SetText() {
      contentText.text = GetText();
    }

    void SetIcon() {
      icon.enabled = GetIcon() != null;
      icon.sprite = GetIcon();
    }

    #region Tooltip
    void IPointerEnterHandler.OnPointerEnter(PointerEventData eventData) {
      // With no description there is no tooltip, and the event is not forwarded to the button
      // either.
      if (GetDescription().IsNone()) return;
      ShowTooltip();
      // The slot itself receives the pointer events, so they are passed on to keep the button's
      // hover state in step.
      button.OnPointerEnter(eventData);
    }

    void IPointerExitHandler.OnPointerExit(PointerEventData eventData) {
      HideTooltip();
      button.OnPointerExit(eventData);
    }

    protected void ShowTooltip() {
      showingTooltip = true;
      GetTooltip()?.Show(RectTransform, header: null, GetDescription(), tooltipSettings.settings);
    }

    protected void HideTooltip() {
      GetTooltip()?.Hide(RectTransform);
      showingTooltip = false;
    }

    SimpleTooltip GetTooltip() => MB.TooltipsService.Get<SimpleTooltip>();
    #endregion

    void Animate() {
      if (!animate || HasFinishedAnimation()) {
        content.SetAnchoredX(0);
        return;
      }
      content.SetAnchoredX(hiddenPosX);
      // The tween starts from hiddenPosX and jumps to elapsed time divided by animDuration,
      // clamped to 0..1. For example, an alert shown 0.4 s ago with a 1 s duration continues from
      // 0.4 and finishes 0.6 s later.
      content.DOAnchorPosX(0, animDuration).SetEase(animEase).Goto(GetAnimationProgress(), true);
    }

    bool HasFinishedAnimation() {
      return GameTimeService.UnscaledTime - GetShowTime() > animDuration;
    }

    float GetAnimationProgress() {
      return Mathf.Clamp01((GameTimeService.UnscaledTime - GetShowTime()) / animDuration);
    }

    #region Setup
    void TryHidingTooltip() {
      if (showingTooltip) HideTooltip();
    }

    void OnDisable() {
      TryHidingTooltip();
    }

    protected virtual void EditorSetUp() {
      this.EnsureComponent(ref button);
      this.EnsureComponent(ref tooltipSettings);
      this.EnsureComponent(ref content, "Content");
      this.EnsureComponent(ref icon, "Content/Icon");
      this.EnsureComponent(ref contentText, "Content/Text");
      this.EnsureComponent(ref hideButton, "Content/HideButton");
    }
    #endregion
  }
}
