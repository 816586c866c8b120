/*
 * Construction menu entry for one building model. SetUp fills the icon and name and stores the
 * click callback. A click hides the blueprint tooltip and then reports the model. Hovering shows
 * or hides the build button tooltip for this slot.
 */
using System;
using Rendania.View.HUD.Construction;
using Rendania.View.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.Buildings.UI {
// A building that can be picked for construction; the pointer over it shows its blueprint.
public class BuildingSlot : GameMB {
    [SerializeField] Image icon;
    [SerializeField] TMP_Text nameText;
    [SerializeField] Button button;
    [SerializeField] TooltipTrigger trigger;

    BuildingModel model;
    Action<BuildingModel> onClick;

    void Start() {
        button.AddCallback(OnClick);
        trigger.AddCallbacks(ShowTooltip, HideTooltip);
    }

    public void SetUp(BuildingModel model, Action<BuildingModel> onClick) {
        this.model = model;
        this.onClick = onClick;
        icon.sprite = model.icon;
        nameText.text = model.displayName.Text;
        SetActive(true);
    }

    void OnClick() {
        // The tooltip is hidden first so it does not stay up after the building is picked.
        HideTooltip();
        onClick?.Invoke(model);
    }

    /// <summary>
    /// The ?. skips the call when the service returns no tooltip of this type.
    /// </summary>
    void ShowTooltip() => TooltipsService.Get<BuildButtonTooltip>()?.Show(RectTransform, model, isActive: true, fromEffects: false);

    void HideTooltip() => TooltipsService.Get<BuildButtonTooltip>()?.Hide(RectTransform);
}
}
