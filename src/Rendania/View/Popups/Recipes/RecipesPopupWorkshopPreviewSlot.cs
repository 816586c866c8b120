/*
 * List entry in the recipes popup for a recipe of a workshop type with no existing workshop, shown
 * with the building icon and name. Clicks on the background or on the recipe preview both hand
 * this slot to the owner's interaction callback, which then drives Pick, Unpick and GetRecipe. The
 * build button is shown only when the workshop type is unlocked and publishes a construction
 * request for that model.
 */
using System;
using Rendania.Buildings;
using Rendania.Buildings.UI;
using Rendania.View.HUD;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.Popups.Recipes
{
    public class RecipesPopupWorkshopPreviewSlot : GameMB, IRecipeSlot
    {
        [SerializeField] private Button button;
        [SerializeField] private Button buildButton;
        [SerializeField] private Image buildingIcon;
        [SerializeField] private UIHighlight highlight;
        [SerializeField] private TMP_Text buildingNameText;
        [SerializeField] private WorkshopRecipePreview recipeSlot;
        private WorkshopModel workshop;
        private WorkshopRecipeModel recipe;
        private Action<IRecipeSlot> interactionCallback;

        private void Start()
        {
            button.AddCallback(OnBackgroundButtonClicked);
            buildButton.AddCallback(OnBuildButtonClicked);
        }

        /// <summary>
        /// The slot can be reused: SetUp rebinds its data, refreshes the build button, calls
        /// SetAsLast and clears any leftover highlight before activating.
        /// </summary>
        public void SetUp(WorkshopModel workshop, WorkshopRecipeModel recipe, Action<IRecipeSlot> interactionCallback)
        {
            this.workshop = workshop;
            this.recipe = recipe;
            this.interactionCallback = interactionCallback;
            SetUpRecipe();
            SetUpBuilding();
            SetUpButton();
            SetAsLast();
            ResetHighlight();
            SetActive(true);
        }

        private void SetUpBuilding()
        {
            buildingIcon.sprite = workshop.icon;
            buildingNameText.text = workshop.displayName.Text;
        }

        private void SetUpRecipe()
        {
            // The preview gets the same background handler, so clicking the recipe selects the
            // slot just like clicking the row.
            recipeSlot.SetUp(workshop, recipe, OnBackgroundButtonClicked);
        }

        private void OnBackgroundButtonClicked()
        {
            interactionCallback(this);
        }

        private void OnBuildButtonClicked()
        {
            GameBlackboardService.BuildingConstructionRequested.OnNext(workshop);
        }

        private void SetUpButton()
        {
            buildButton.SetActive(IsUnlocked());
        }
        
        public void Pick()
        {
            highlight.Highlight();
        }

        public void Unpick()
        {
            highlight.Unhighlight();
        }

        /// <summary>
        /// Called by SetUp so a reused slot starts unpicked.
        /// </summary>
        public void ResetHighlight()
        {
            highlight.ForceUnhighlight();
        }

        public WorkshopRecipeModel GetRecipe()
        {
            return recipe;
        }

        private bool IsUnlocked()
        {
            return GameContentService.IsUnlocked(workshop);
        }

        private void EditorSetUp()
        {
            this.EnsureComponent(recipeSlot, out recipeSlot);
            this.EnsureComponent(button, out button);
            this.EnsureComponent(highlight, out highlight);
            this.EnsureComponent(buildButton, out buildButton, "BuildButton");
            this.EnsureComponent(buildingIcon, out buildingIcon, "Building/Icon");
            this.EnsureComponent(buildingNameText, out buildingNameText, "Building/NameText");
        }
    }
}
