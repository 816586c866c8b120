/*
 * Recipe toggle for a gatherer hut. It adds an optional priority panel, a production time and two
 * movement particles to the base recipe slot. SetUp looks up the recipe model in Settings and runs
 * the base setup, then the priority panel and the time. It stores the callback that the priority
 * panel raises on a change. The owning panel calls ShowMovedLeftParticle or ShowMovedRightParticle
 * after reordering the buttons.
 */
using System;
using DG.Tweening;
using Rendania.Model;
using UnityEngine;

namespace Rendania.Buildings.UI {
public class GathererHutRecipeSlot : BaseRecipeSlot {
    [SerializeField] RecipePrioPanel prioPanel;
    /// <summary>
    /// Of the fields that may be missing, this class checks only prioPanel for null.
    /// </summary>
    [Header("Optional")]
    [SerializeField] ParticleSystem slotLeftParticle;
    [SerializeField] ParticleSystem slotRightParticle;

    GathererHut gathererHut;
    GathererHutRecipeModel model;
    Action<RecipeState> onPrioChanged;

    /// <summary>
    /// Lets the panel find which button currently holds a given recipe state.
    /// </summary>
    public RecipeState State => recipeState;

    public void SetUp(GathererHut gathererHut, RecipeState state, Action<RecipeState> onPrioChanged) {
        this.gathererHut = gathererHut;
        this.onPrioChanged = onPrioChanged;
        model = Settings.GetGathererHutRecipe(state.model);
        SetUp(gathererHut, model, state);
        SetUpPrio();
        SetUpTime();
    }

    protected override RecipeModel GetRecipe() {
        return model;
    }

    protected override void SetUpName() {
        nameText.text = model.refGood.DisplayName;
    }

    void SetUpPrio() {
        // Without a priority panel, the slot offers no priority control and the callback is never
        // passed on.
        if (prioPanel == null) {
            return;
        }

        prioPanel.SetUp(recipeState, onPrioChanged);
    }

    void SetUpTime() {
        // The base production time goes through EffectsService with this hut, so the shown time
        // reflects effects on the hut.
        SetUpTime(EffectsService.GetBuildingProductionTime(gathererHut, model, model.productionTime));
    }

    protected override void SetUpGood() {
        // The good slot is filled from the recipe's refGood through GetProduct.
        goodSlot.SetUp(GetProduct());
    }

    protected override Good GetProduct() {
        return model.refGood.ToGood();
    }

    protected override void OnToggleClicked() {
        gathererHut.SwitchProductionOf(recipeState);
    }

    /// <summary>
    /// Both movement feedbacks play the same recipe-slot-moved sound; only the particle differs.
    /// </summary>
    public void ShowMovedLeftParticle() {
        slotLeftParticle.Restart();
        SoundsManager.PlaySoundEffect(Sounds.RecipeSlotMoved);
    }

    public void ShowMovedRightParticle() {
        slotRightParticle.Restart();
        SoundsManager.PlaySoundEffect(Sounds.RecipeSlotMoved);
    }

    protected override void EditorSetUp() {
        base.EditorSetUp();
        EnsureComponent(prioPanel, out prioPanel, "PrioPanel");
        EnsureComponent(slotLeftParticle, out slotLeftParticle, "ParticleRight");
        EnsureComponent(slotRightParticle, out slotRightParticle, "ParticleLeft");
    }
}
}
