using System;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.Buildings.UI {
// Moves a recipe up or down in its building's order: recipes of higher priority are made first.
public class RecipePrioPanel : GameMB {
    [SerializeField] Button upButton;
    [SerializeField] Button downButton;

    RecipeState state;
    Action<RecipeState> onPrioChanged;

    void Start() {
        upButton.AddCallback(() => ChangePrio(1));
        downButton.AddCallback(() => ChangePrio(-1));
    }

    public void SetUp(RecipeState state, Action<RecipeState> onPrioChanged) {
        this.state = state;
        this.onPrioChanged = onPrioChanged;
    }

    void ChangePrio(int change) {
        // Each click moves the priority by one, with up raising it. The owner is told so it can
        // reorder.
        state.prio += change;
        onPrioChanged?.Invoke(state);
    }
}
}
