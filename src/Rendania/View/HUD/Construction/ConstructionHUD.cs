/*
 * A category click goes to the mode service and then through the blackboard request, whose
 * subscriber Toggle opens the category or closes it when it is already open, so requests from
 * elsewhere act the same. Slots are reused through GetOrCreate and HideRest. The categories are
 * rebuilt whenever the building content changes, and an open category is refilled with its new
 * buildings. A mode change that leaves idle closes the open category, and picking a building
 * closes it before the construction request goes out.
 */
using System.Collections.Generic;
using System.Linq;
using Rendania.Buildings;
using Rendania.Buildings.UI;
using Rendania.Model;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.HUD.Construction
{
    /// The build menu: a button for each building category with buildings the settlement can build, which opens
    /// the category's buildings (a request of BuildingsCategoryRequested); a building picked there is asked for
    /// construction. The removal button switches the buildings' removal mode.
    public class ConstructionHUD : GameMB
    {
        [SerializeField] List<BuildingsCategorySlot> categoriesSlots;
        [SerializeField] List<BuildingSlot> buildingsSlots;
        [SerializeField] Button destructionButton;

        /// <summary>
        /// Null while no category is open.
        /// </summary>
        BuildingCategoryModel current;

        void Start()
        {
            destructionButton.AddCallback(ModeService.BuildingDestructionButtonClicked);
            CallWhenGameReady(SetUp);
        }

        void SetUp()
        {
            GameContentService.Buildings.Subscribe(_ => SetUpCategories()).AddTo(this);
            GameBlackboardService.BuildingsCategoryRequested.Subscribe(Toggle).AddTo(this);
            // Only changes into a mode other than idle close the category.
            ModeService.OnModeChange.Where(_ => !ModeService.Idle.Value).Subscribe(_ => HideCategory()).AddTo(this);
        }

        /// <summary>
        /// Same filter as the category list, so an open category lists the buildings that made it
        /// appear.
        /// </summary>
        IEnumerable<BuildingModel> GetBuildings(BuildingCategoryModel category) =>
            Settings.Buildings.Where(b => b.category == category && ConstructionService.ShouldShowInShop(b));

        void SetUpCategories()
        {
            // A category gets a slot only if at least one of its buildings is shown in the shop
            // and it is on the HUD; it appears once, sorted by its order.
            var categories = Settings.Buildings
                .Where(b => ConstructionService.ShouldShowInShop(b) && b.category.isOnHUD)
                .Select(b => b.category)
                .Distinct()
                .OrderBy(c => c.order)
                .ToList();

            for (var i = 0; i < categories.Count; i++)
                GetOrCreate(categoriesSlots, i).SetUp(categories[i], OnCategoryClicked);
            // Slots past the count are hidden and kept for reuse.
            HideRest(categoriesSlots, categories.Count);

            // Refills the open category directly rather than through Toggle, so it stays open.
            if (current != null)
                ShowCategory(current);
        }

        void OnCategoryClicked(BuildingCategoryModel category)
        {
            ModeService.ConstructionCategoryClicked();
            GameBlackboardService.BuildingsCategoryRequested.OnNext(category);
        }

        void Toggle(BuildingCategoryModel category)
        {
            if (current == category)
                HideCategory();
            else
                ShowCategory(category);
        }

        void ShowCategory(BuildingCategoryModel category)
        {
            var buildings = GetBuildings(category).ToList();
            for (var i = 0; i < buildings.Count; i++)
                GetOrCreate(buildingsSlots, i).SetUp(buildings[i], OnBuildingClicked);
            HideRest(buildingsSlots, buildings.Count);

            // Set after the slots are filled; BuildingsCategoryShown also fires on each refill
            // after a content change.
            current = category;
            GameBlackboardService.BuildingsCategoryShown.OnNext(category);
        }

        void HideCategory()
        {
            if (current == null)
                return;

            // Cleared before the event so listeners see no category open.
            var hidden = current;
            current = null;
            HideRest(buildingsSlots);
            GameBlackboardService.BuildingsCategoryHidden.OnNext(hidden);
        }

        void OnBuildingClicked(BuildingModel building)
        {
            // Closing first makes BuildingsCategoryHidden go out before the construction request.
            HideCategory();
            GameBlackboardService.BuildingConstructionRequested.OnNext(building);
        }
    }
}
