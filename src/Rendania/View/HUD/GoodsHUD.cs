/*
 * Builds and runs the left goods panel: one button per goods category, plus a shared grid of good
 * slots showing the goods of the picked category. Once the game is ready, SetUp sizes the panel,
 * creates the category slots, subscribes to discoveries and category requests, opens an initial
 * category on a fresh game and positions the hearth sacrifice marker. Picking works as a toggle
 * held in `current`: clicking the open category closes the grid, and clicking another one moves
 * the highlight and refills the grid. Discoveries reveal hidden category slots and refresh the
 * grid when the open category gains a good.
 */
using UniRx;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Rendania.Controller;
using Rendania.Model;
using UnityEngine;

namespace Rendania.View.HUD
{
    public class GoodsHUD : GameMB
    {
        [SerializeField] GameObject goodsParent;
        [Header("Settings")]
        [SerializeField] float baseWidthDefault = 140;
        [SerializeField] float baseWidthWithTanks = 180;
        [SerializeField] SimpleHorizontalResizer resizer;
        [SerializeField] HorizontalLayout layout;
        [SerializeField] GridLayout goodsLayout;
        [SerializeField] HeartSacrificeMarker heartSacrificeMarker;
        [SerializeField] List<GoodsHUDSlot> goodsSlots;
        [SerializeField] List<GoodsCategoryHUDSlot> categoriesSlots;
        
        /// <summary>
        /// Built in SetUpCategories with one entry per category of every good in settings; later
        /// lookups by category depend on this.
        /// </summary>
        private Dictionary<GoodCategoryModel, GoodsCategoryHUDSlot> categoriesMap = new();
        /// <summary>
        /// The category whose goods are shown, or null while the grid is closed.
        /// </summary>
        private GoodsCategoryHUDSlot current;

        private void Start()
        {
            CallWhenGameReady(SetUp);
        }

        private void SetUp()
        {
            // Order matters: the initial pick and the marker both need the category slots created
            // and mapped first.
            SetUpTanksBars();
            SetUpCategories();
            PrepareForGoodsDiscovery();
            PickInitialCategory();
            SetUpHearthSacreficeMarker();
        }

        private void SetUpTanksBars()
        {
            resizer.SetBaseWidth(!IsAnyTutorial() ? baseWidthWithTanks : baseWidthDefault);
        }

        private void SetUpHearthSacreficeMarker()
        {
            heartSacrificeMarker.SetUp(categoriesSlots);
        }

        private void SetUpCategories()
        {
            var currentCategoryIndex = 0;

            // Walks goods by descending category order, so the category with the highest order
            // gets slot index 0. Example: categories with orders 3, 1 and 2 get indexes 0, 2 and
            // 1.
            foreach (var good in Settings.Goods.OrderByDescending(g => g.category.order))
            {
                if (HasCategoryFor(good))
                {
                    continue;
                }

                CreateNewCategory(good.category, currentCategoryIndex++);
            }

            // slot.SetUp activates each slot through Show, so categories with no discovered HUD
            // good are deactivated again here.
            foreach (var slot in categoriesMap.Values)
            {
                if (!AnyGoodDiscoveredIn(slot.Category))
                {
                    slot.SetActive(false);
                }
            }

            RebuildLayout();
        }

        private void PrepareForGoodsDiscovery()
        {
            GameBlackboardService.OnGoodDiscovered.Subscribe(OnNewGoodDiscovered).AddTo(this);
            GameBlackboardService.GoodsCategoryRequested.Subscribe(OnCategoryRequested).AddTo(this);
        }

        private void OnNewGoodDiscovered(string goodName)
        {
            var good = Settings.GetGood(goodName);

            // Goods not shown on the HUD never reveal a category or change the grid.
            if (!good.isOnHUD)
            {
                return;
            }

            // The map has every category from settings, so this indexer finds an entry for any
            // good in settings.
            if (!categoriesMap[good.category].ActiveInHierarchy)
            {
                categoriesMap[good.category].Show();
            }

            // Refills the grid only when the discovered good belongs to the open category.
            if (current?.Category == good.category)
            {
                ShowGoods(current.Category);
            }

            RebuildLayout();
        }

        private void RebuildLayout()
        {
            layout.Rebuild(categoriesSlots);
            // The resizer receives only the number of active category slots. Example: 5 slots with
            // 2 hidden gives 3.
            resizer.Resize(categoriesSlots.Count(c => c.ActiveSelf));
        }

        private bool WasDiscovered(GoodModel good)
        {
            return StorageService.WasDiscovered(good.Name) && good.isOnHUD;
        }

        private bool HasCategoryFor(GoodModel good)
        {
            return categoriesMap.ContainsKey(good.category);
        }

        private bool AnyGoodDiscoveredIn(GoodCategoryModel category)
        {
            return Settings.Goods.Any(g => g.category == category && g.isOnHUD && StorageService.WasDiscovered(g.Name));
        }

        private void CreateNewCategory(GoodCategoryModel category, int index)
        {
            // Reuses the slot at this index through GetOrCreate, so slot order follows creation
            // order.
            var slot = GetOrCreate(categoriesSlots, index);
            slot.SetUp(category, OnCategoryClicked);
            categoriesMap.Add(category, slot);
        }

        private void OnCategoryClicked(GoodsCategoryHUDSlot slot)
        {
            // Clicking the open category again closes it instead of re-picking it.
            if (current == slot)
            {
                current.Unpick();
                current = null;
                HideGoods();
                return;
            }

            Pick(slot);
        }

        private void Pick(GoodsCategoryHUDSlot slot)
        {
            current?.Unpick();
            current = slot;
            current.Pick();
            ShowGoods(current.Category);
        }

        private void ShowGoods(GoodCategoryModel category)
        {
            var index = 0;

            foreach (var good in Settings.Goods)
            {
                if (good.isOnHUD && good.category == category && WasDiscovered(good))
                {
                    // Indexes count only matching goods, so the grid is packed with no gaps.
                    // Example: 3 matches fill slots 0 to 2.
                    var slot = GetOrCreate(goodsSlots, index++);
                    slot.SetUp(good);
                }
            }

            goodsLayout.Rebuild(goodsSlots, index);
            // Slots beyond the filled count are hidden, so goods left from a previously picked,
            // larger category disappear.
            HideRest(goodsSlots, index);
            goodsParent.SetActive(true);
        }
        
        private void OnCategoryRequested(GoodCategoryModel category)
        {
            var slot = GetSlotForCategory(category);
            // A request never closes the grid: it is ignored for hidden slots and for the category
            // already open.
            if (slot != null && slot.ActiveInHierarchy && slot != current)
            {
                OnCategoryClicked(slot);
            }
        }

        private GoodsCategoryHUDSlot GetSlotForCategory(GoodCategoryModel category)
        {
            return categoriesSlots.Find(c => c.Category == category);
        }

        private void HideGoods()
        {
            goodsParent.SetActive(false);
        }

        private void PickInitialCategory()
        {
            // A loaded game starts with no category open; only a new game opens the first
            // configured category.
            if (GameController.WasLoaded) return;
            OnCategoryClicked(GetSlotForCategory(Settings.GoodsCategories.First()));
        }

        private void EditorSetUp()
        {
            EnsureComponent(ref goodsParent, "GoodsSlots");
            this.EnsureComponent(ref resizer, "Left Panel");
            this.EnsureComponent(ref layout, "CategorySlots");
            this.EnsureComponent(ref goodsLayout, "GoodsSlots");
            this.EnsureComponent(ref heartSacrificeMarker, "SacrificeMarker");
            this.EnsureArray(ref goodsSlots);
            this.EnsureArray(ref categoriesSlots);
            // Leaves the grid and every category slot hidden until runtime setup shows them.
            goodsParent.SetActive(false);
            foreach (var slot in categoriesSlots)
            {
                slot.SetActive(false);
            }
        }
    }
}
