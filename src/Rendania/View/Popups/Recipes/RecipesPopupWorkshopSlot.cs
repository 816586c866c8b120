/*
 * List entry in the recipes popup for one recipe on an existing workshop, showing the building
 * icon and a numbered name. Background and recipe clicks both pass this slot to the owner's
 * interaction callback, which uses Pick, Unpick and GetRecipe to track the selection. The preview
 * button picks the workshop, focuses the camera on its transform and publishes a request to close
 * the popup.
 */
using System;
using Cinemachine;
using Rendania.Buildings;
using Rendania.Buildings.UI;
using Rendania.View.Cameras;
using Rendania.View.HUD;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.Popups.Recipes
{
    public class RecipesPopupWorkshopSlot : GameMB, IRecipeSlot
    {
        [SerializeField] private Button button;
        [SerializeField] private Button previewButton;
        [SerializeField] private Image buildingIcon;
        [SerializeField] private UIHighlight highlight;
        [SerializeField] private TMP_Text buildingNameText;
        [SerializeField] private WorkshopRecipeSlot recipeSlot;
        private Workshop workshop;
        private WorkshopRecipeState recipe;
        private Action<IRecipeSlot> interactionCallback;

        private void Start()
        {
            button.AddCallback(OnBackgroundButtonClicked);
            previewButton.AddCallback(OnPreviewClicked);
        }

        public void SetUp(Workshop workshop, WorkshopRecipeState recipe, Action<IRecipeSlot> interactionCallback)
        {
            this.workshop = workshop;
            this.recipe = recipe;
            this.interactionCallback = interactionCallback;
            SetUpRecipe();
            SetUpBuilding();
            ResetHighlight();
            SetActive(true);
        }

        private void SetUpBuilding()
        {
            buildingIcon.sprite = workshop.model.icon;
            // Appends the construction service's show index after the display name, e.g. "Name #2"
            // for an index of 2.
            buildingNameText.text =
                $"{workshop.model.displayName} #{GameMB.ConstructionService.GetShowIndex(workshop)}";
        }

        private void SetUpRecipe()
        {
            recipeSlot.SetUp(workshop, recipe, OnBackgroundButtonClicked);
        }

        private void OnBackgroundButtonClicked()
        {
            interactionCallback(this);
        }

        private void OnPreviewClicked()
        {
            workshop.Pick();
            CameraTarget.Targeter.Focus(workshop.transform);
            GameBlackboardService.RecipesPopupCloseRequested.OnNext();
        }

        /// <summary>
        /// Passes the new global limit straight to the embedded recipe slot.
        /// </summary>
        public void OnGlobalLimitChanged(int globalLimit)
        {
            recipeSlot.OnGlobalLimitChanged(globalLimit);
        }

        public void Pick()
        {
            highlight.Highlight();
        }

        public void Unpick()
        {
            highlight.Unhighlight();
        }

        public void ResetHighlight()
        {
            highlight.ForceUnhighlight();
        }

        public WorkshopRecipeModel GetRecipe()
        {
            // The slot stores only the recipe state; the workshop resolves it to its model on each
            // call.
            return workshop.GetRecipeModel(recipe);
        }

        private void EditorSetUp()
        {
            this.EnsureComponent(recipeSlot, out recipeSlot);
            this.EnsureComponent(button, out button);
            this.EnsureComponent(highlight, out highlight);
            this.EnsureComponent(buildingIcon, out buildingIcon, "Building/Icon");
            // Looked up under the same child path as buildingIcon.
            this.EnsureComponent(previewButton, out previewButton, "Building/Icon");
            this.EnsureComponent(buildingNameText, out buildingNameText, "Building/NameText");
        }
    }
}
