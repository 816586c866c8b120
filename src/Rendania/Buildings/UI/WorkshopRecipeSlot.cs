/*
 * Fills one recipe row of a workshop panel from a recipe state. It resolves the recipe model
 * through the workshop, sets up one ingredient slot per ingredient set, sets up the limit panel,
 * and shows the production time after building effects. Every interaction in the row (the toggle,
 * an ingredient slot or the limit panel) ends in the single callback given to SetUp, so the owner
 * can react in one place.
 */
using System;
using System.Collections.Generic;
using Rendania.Model;
using TMPro;
using UnityEngine;

namespace Rendania.Buildings.UI {
public class WorkshopRecipeSlot : BaseRecipeSlot {
    [SerializeField] TMP_Text limitText;
    [SerializeField] WorkshopRecipeLimitPanel limitPanel;
    [SerializeField] List<IngredientSlot> ingredientsSlots;

    Workshop workshop;
    WorkshopRecipeState state;
    WorkshopRecipeModel model;
    Action interactionCallback;

    public void SetUp(Workshop workshop, WorkshopRecipeState state, Action interactionCallback) {
        this.workshop = workshop;
        this.state = state;
        this.interactionCallback = interactionCallback;
        // Resolved before the base SetUp, because GetRecipe, SetUpName and GetProduct below all
        // read this field.
        model = workshop.GetRecipeModel(state);
        SetUp(workshop, model, state);
        SetUpIngredients();
        limitPanel.SetUp(model, state, OnAnyInteraction);
        SetUpTime(EffectsService.GetBuildingProductionTime(workshop, model, model.productionTime));
        OnGlobalLimitChanged(WorkshopsService.GetGlobalLimitFor(model));
    }

    void SetUpIngredients() {
        var i = 0;
        // Slots are reused by index. With three ingredient sets, slots 0 to 2 are set up and
        // HideRest hides any slot from index 3 on.
        foreach (var set in state.ingredients) {
            GetOrCreate(ingredientsSlots, i++).SetUpActive(set, OnAnyInteraction);
        }

        HideRest(ingredientsSlots, i);
    }

    public void OnGlobalLimitChanged(int globalLimit) {
        // A local limit on the recipe state takes precedence over the global limit passed in.
        limitText.text = (state.isLimitLocal ? state.limit : globalLimit).ToString();
    }

    protected override RecipeModel GetRecipe() => model;

    protected override void SetUpName() => nameText.text = model.producedGood.DisplayName;

    protected override Good GetProduct() => model.producedGood.ToGood();

    protected override void OnToggleClicked() {
        // The active flag is flipped on the shared state first, so the callback sees the new
        // value.
        workshop.SwitchProductionOf(state);
        OnAnyInteraction();
    }

    void OnAnyInteraction() => interactionCallback?.Invoke();
}
}
