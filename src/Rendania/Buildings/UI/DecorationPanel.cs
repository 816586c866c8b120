/*
 * Fills the decoration panel, which is a single registered instance. Show runs the shared building
 * setup from the base class, writes the decoration's category as the label, and fills the effect
 * slots from the model's active effects. The effects section is hidden when the decoration has
 * none. Each Awake stores its panel in the static Instance, so other code reaches the panel
 * through that field.
 */
using System.Collections.Generic;
using Rendania.Characters;
using Rendania.Model.Effects;
using Rendania.Services;
using Rendania.View;
using Rendania.View.HUD;
using TMPro;
using UnityEngine;

namespace Rendania.Buildings.UI {
public class DecorationPanel : BuildingPanel {
    public static DecorationPanel Instance;
    [SerializeField] TMP_Text labelText;
    [SerializeField] GameObject activeEffectsParent;
    [SerializeField] List<EffectSlot> activeEffects;

    void Awake() {
        Instance = this;
    }

    public void Show(Decoration decoration) {
        SetUpBuilding(decoration);
        SetUpLabel(decoration);
        SetUpActiveEffects(decoration);
    }

    void SetUpLabel(Decoration decoration) {
        labelText.text = decoration.model.category.ToString();
        // Moves the label to sibling index 2, so it keeps a fixed place among its parent's
        // children wherever it was authored.
        labelText.transform.SetSiblingIndex(2);
    }

    protected override void OnUpdate() { }

    void SetUpActiveEffects(Decoration decoration) {
        SetUpEffects(activeEffects, decoration.model.activeEffects, false);
        // An empty active-effects array turns off the whole effects section instead of showing an
        // empty frame.
        activeEffectsParent.SetActive(decoration.model.activeEffects.Length > 0);
    }

    protected override void EditorSetUp() {
        base.EditorSetUp();
        EnsureComponent(labelText, out labelText, "Content/MainPanel/Label");
        EnsureComponent(activeEffectsParent, out activeEffectsParent,
            "Content/ActiveEffectsPanel");
        EnsureArray(activeEffects, out activeEffects, "Content/ActiveEffectsPanel");
    }
}
}
