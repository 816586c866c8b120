/*
 * Shows one ingredient set of a recipe. A click cycles which alternative is allowed and then
 * notifies the owner. The array is shared with the caller and changed in place.
 */
using System;
using System.Linq;
using Rendania.View.HUD;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.Buildings.UI {
// One ingredient of a recipe: the good used from its set of alternatives; a click switches to the next alternative.
public class IngredientSlot : GameMB {
    [SerializeField] GoodSlot goodSlot;
    [SerializeField] Button button;

    IngredientState[] set;
    Action onChanged;

    void Start() {
        button.AddCallback(SwitchIngredient);
    }

    public void SetUpActive(IngredientState[] set, Action onChanged) {
        this.set = set;
        this.onChanged = onChanged;
        ShowCurrent();
        // A set with a single alternative has nothing to switch to, so the button is disabled.
        button.interactable = set.Length > 1;
        SetActive(true);
    }

    void ShowCurrent() {
        // The allowed entry is shown. If none is allowed, the first entry is shown.
        var current = set.FirstOrDefault(i => i.allowed) ?? set.First();
        goodSlot.SetUp(current.good);
    }

    void SwitchIngredient() {
        // With none allowed, FindIndex gives -1, so next is 0. With the third of three allowed,
        // next wraps to 0. Afterwards exactly one entry is allowed.
        var current = Array.FindIndex(set, i => i.allowed);
        var next = (current + 1) % set.Length;
        for (int i = 0; i < set.Length; i++) {
            set[i].allowed = i == next;
        }

        ShowCurrent();
        onChanged?.Invoke();
    }
}
}
