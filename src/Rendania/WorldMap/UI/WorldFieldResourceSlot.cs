/*
 * Shows a good's icon and, while the pointer is over it, that good's tooltip. The showingTooltip
 * flag records an open tooltip so that disabling the slot during a hover also closes it.
 */
using DG.Tweening;
using Rendania.Model;
using Rendania.View;
using Rendania.View.HUD;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Rendania.WorldMap.UI {

public class WorldFieldResourceSlot : MB, IPointerEnterHandler, IPointerExitHandler {

    [SerializeField] Image icon;

    GoodModel good;
    bool showingTooltip;

    public void SetUp(GoodModel good) {
      this.good = good;
      SetUpIcon();
      SetActive(true);
    }

    void SetUpIcon() {
      icon.sprite = good.icon;
    }

    void IPointerEnterHandler.OnPointerEnter(PointerEventData eventData) {
      ShowTooltip();
    }

    void IPointerExitHandler.OnPointerExit(PointerEventData eventData) {
      HideTooltip();
    }

    void HideTooltip() {
      // The null-conditional call skips hiding when no GoodTooltip is registered.
      GetTooltip()?.Hide(RectTransform);
      showingTooltip = false;
    }

    void ShowTooltip() {
      showingTooltip = true;
      GetTooltip()?.Show(RectTransform, GetTooltipSettings(), good);
    }

    /// <summary>
    /// Disabling while hovered means no pointer-exit is received, so the tooltip is closed here
    /// instead.
    /// </summary>
    void OnDisable() {
      if (showingTooltip)
        HideTooltip();
    }

    GoodTooltip GetTooltip() => TooltipsService.Get<GoodTooltip>();

    /// <summary>
    /// Null when the slot has no TooltipSettingsOverride component.
    /// </summary>
    TooltipSettings GetTooltipSettings() => GetComponent<TooltipSettingsOverride>()?.settings;

    void EditorSetUp() {
      this.EnsureComponent(ref icon, "Icon");
    }

}

}
