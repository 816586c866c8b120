/*
 * Opens on a blackboard request, rebuilds the category tabs and hands the search bar ShowRecipes,
 * through which the found recipes arrive. ShowRecipes sorts them into workshop slots (recipes with
 * a workshop instance) and preview slots (recipes with only models). A click on a slot comes back
 * through OnSlotInteraction, which keeps one picked slot in current and writes WorkshopsService's
 * global limits into every visible workshop slot. Loading limits takes the same refresh, and each
 * close of a shown popup is reported once on the blackboard.
 */
using System.Collections.Generic;
using System.Linq;
using Rendania.Model;
using Rendania.WorldMap.UI.Goals;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.Popups.Recipes
{
    /// The workshops' recipes, found by the search bar (by the goods they produce or use, of a goods category): a
    /// recipe of a workshop built (or being built) can be switched on and off and limited, one of a workshop not built
    /// yet can be asked for construction. Picking a recipe highlights it and shows every workshop's limits anew; the
    /// global limits can be saved for the next games and loaded from them.
    public class RecipesPopup : Popup
    {
        [SerializeField] private Button closeButton;
        [SerializeField] private Button saveLimitsButton;
        [SerializeField] private Button loadLimitsButton;
        [SerializeField] private RecipesSearchBar searchBar;
        [SerializeField] private List<GoalsCategorySlot> categoriesSlots;
        [SerializeField] private List<RecipesPopupWorkshopSlot> workshopSlots;
        [SerializeField] private List<RecipesPopupWorkshopPreviewSlot> previewSlots;

        private GoalsCategorySlot currentCategory;
        /// <summary>
        /// The picked recipe slot, workshop or preview alike; null after each new search result.
        /// </summary>
        private IRecipeSlot current;

        protected override void Start()
        {
            base.Start();
            closeButton.AddCallback(Hide);
            saveLimitsButton.AddCallback(WorkshopsService.SaveLimits);
            loadLimitsButton.AddCallback(LoadLimits);
            GameBlackboardService.RecipesPopupRequested.Subscribe(Show).AddTo(this);
            GameBlackboardService.RecipesPopupCloseRequested.Subscribe(_ => Hide()).AddTo(this);
            // Asking for a building's construction closes the popup, but only while it is shown.
            GameBlackboardService.BuildingConstructionRequested.Where(_ => IsShown()).Subscribe(_ => Hide()).AddTo(this);
        }

        private void Show(RecipesPopupRequest request)
        {
            SetUpCategories();
            searchBar.SetUp(ShowRecipes);
            // With a good in the request, the search starts from its display name as a
            // SearchType.Result search.
            if (request.good != null)
                searchBar.SearchGood(request.good.displayName.Text, SearchType.Result);
            AnimateShow(request.playShowAnim);
        }

        public override void Hide()
        {
            // Keeps RecipesPopupClosed from firing when an already hidden popup gets a close
            // request or the close button.
            if (!IsShown())
                return;

            base.Hide();
            GameBlackboardService.RecipesPopupClosed.OnNext(Unit.Default);
        }

        private void Update()
        {
            if (IsShown() && InputService.WasTriggered(InputConfig.ResetRecipesPopup))
            {
                searchBar.ResetInput();
                // Index 0 is the "all" tab that SetUpCategories puts first.
                PickCategory(categoriesSlots[0]);
            }
        }

        // "all" first, then the categories of the goods
        private void SetUpCategories()
        {
            // A null entry at index 0 stands for "all"; two categories with order 5 and 3 give the
            // list null, the order 3 one, the order 5 one.
            var categories = new GoodCategoryModel[] { null }.Concat(Settings.GoodsCategories.OrderBy(c => c.order)).ToList();
            for (var i = 0; i < categories.Count; i++)
                GetOrCreate(categoriesSlots, i).SetUp(categories[i], OnCategoryClicked);
            HideRest(categoriesSlots, categories.Count);
            // Every Show starts on the "all" tab.
            PickCategory(categoriesSlots[0]);
        }

        private void OnCategoryClicked(GoalsCategorySlot slot)
        {
            PickCategory(slot);
            searchBar.SetCategory(slot.GetCategory() as GoodCategoryModel);
        }

        private void PickCategory(GoalsCategorySlot slot)
        {
            currentCategory?.Unpick();
            currentCategory = slot;
            slot.Pick();
        }

        private void ShowRecipes(Dictionary<string, List<RecipeData>> recipes)
        {
            // Dropped without Unpick, since the slots are filled anew below.
            current = null;
            int workshops = 0, previews = 0;
            // Two counters fill the two slot lists apart: built, unbuilt, built fills workshop
            // slots 0 and 1 and preview slot 0.
            foreach (var recipe in recipes.Values.SelectMany(r => r))
            {
                if (recipe.workshop != null)
                    GetOrCreate(workshopSlots, workshops++).SetUp(recipe.workshop, recipe.state, OnSlotInteraction);
                else
                    GetOrCreate(previewSlots, previews++).SetUp(recipe.workshopModel, recipe.model, OnSlotInteraction);
            }
            // The counts are the numbers of slots filled by this result.
            HideRest(workshopSlots, workshops);
            HideRest(previewSlots, previews);
        }

        private void OnSlotInteraction(IRecipeSlot slot)
        {
            current?.Unpick();
            current = slot;
            slot.Pick();
            // Limits are read again on every pick, so each visible workshop slot shows the global
            // limit for its own recipe.
            RefreshLimits();
        }

        private void LoadLimits()
        {
            WorkshopsService.LoadLimits();
            // Loading changes the global limits, so the visible slots are refreshed right after.
            RefreshLimits();
        }

        private void RefreshLimits()
        {
            // Inactive workshop slots are skipped.
            foreach (var slot in workshopSlots.Where(s => s.gameObject.activeSelf))
                slot.OnGlobalLimitChanged(WorkshopsService.GetGlobalLimitFor(slot.GetRecipe()));
        }

        protected override GameObject GetMainParent() => content.gameObject;
    }
}
