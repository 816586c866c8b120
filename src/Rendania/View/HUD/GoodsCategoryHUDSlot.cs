/*
 * Drives one category button in the goods HUD, showing the category icon, a trend marker and a
 * counter of the total stored amount of that category's discovered HUD goods. SetUp stores the
 * category and click callback, prepares the icon and trend marker, subscribes to good discovery
 * and then calls Show. Show rebuilds the tracked-goods list from settings, and each later
 * discovery appends to it. Every frame, Update sums the stored amounts of the tracked goods.
 * Clicks are forwarded to the owner through the callback, and the owner calls Pick and Unpick to
 * animate every highlight.
 */
using UniRx;
using System;
using System.Collections.Generic;
using System.Linq;
using Rendania.Model;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;

namespace Rendania.View.HUD
{
    public class GoodsCategoryHUDSlot : GameMB, ISlot
    {
        [SerializeField] Button button;
        [SerializeField] Image icon;
        [SerializeField] CounterText counter;
        [SerializeField] GoodsCategoryTrendMarker trendMarker;
        [SerializeField] UIHighlight[] highlights;
        public GoodCategoryModel Category => category;
        private GoodCategoryModel category;
        /// <summary>
        /// Supplied by the owner in SetUp; OnClick invokes it, so a click before SetUp has nothing
        /// to call.
        /// </summary>
        private Action<GoodsCategoryHUDSlot> clickCallback;
        /// <summary>
        /// Names of goods whose stored amounts make up the counter; filled by Show and extended by
        /// OnGoodDiscovered.
        /// </summary>
        private List<string> goodsToTrack;

        private void Start()
        {
            StartButton();
        }

        private void StartButton()
        {
            button.onClick.AddListener(OnClick);
        }

        private void PrepareForEvents()
        {
            // AddTo ties the subscription to this component's lifetime; each call to SetUp adds
            // another subscription.
            GameBlackboardService.OnGoodDiscovered.Subscribe(OnGoodDiscovered).AddTo(this);
        }

        public void SetUp(GoodCategoryModel category, Action<GoodsCategoryHUDSlot> clickCallback)
        {
            this.category = category;
            this.clickCallback = clickCallback;
            SetUpIcon();
            SetUpTrends();
            PrepareForEvents();
            Show();
        }

        public void Show()
        {
            // Rebuilds the list before activation, so the per-frame sum has a list to read once
            // the slot is visible.
            SetUpGoodsToTrack();
            SetActive(true);
        }

        private void SetUpIcon()
        {
            icon.sprite = category.icon;
        }

        private void SetUpTrends()
        {
            trendMarker.SetUp(category);
        }

        public void Pick()
        {
            foreach (var highlight in highlights)
            {
                highlight.Highlight();
            }
        }

        public void Unpick()
        {
            foreach (var highlight in highlights)
            {
                highlight.Unhighlight();
            }
        }

        private void SetUpGoodsToTrack()
        {
            // Keeps goods of this category that are flagged for the HUD and already discovered, in
            // settings order.
            goodsToTrack = Settings.Goods
                .Where(g => g.category == category && g.isOnHUD && StorageService.WasDiscovered(g.Name))
                .Select(g => g.Name)
                .ToList();
        }

        private void OnGoodDiscovered(string goodName)
        {
            if (DebugModes.Assertions)
            {
                // Checked only when assertion debugging is on; a good already in the list would
                // otherwise be counted twice in the sum.
                Assert.IsFalse(goodsToTrack.Contains(goodName), $"Goods category is already tracking {goodName}");
            }

            var good = Settings.GetGood(goodName);
            // Discoveries from other categories or of goods not shown on the HUD are ignored.
            if (good.category == category && good.isOnHUD)
            {
                goodsToTrack.Add(goodName);
            }
        }

        private void Update()
        {
            UpdateCounter();
        }

        private void UpdateCounter()
        {
            counter.Set(SumTrackedGoods());
        }

        private int SumTrackedGoods()
        {
            // Example: tracked goods holding 12 and 7 units make the counter show 19.
            return goodsToTrack.Sum(g => StorageService.GetAmount(g));
        }

        private void OnClick()
        {
            clickCallback(this);
        }

        private void EditorSetUp()
        {
            this.EnsureComponent(ref button);
            this.EnsureComponent(ref trendMarker, "TrendMarker");
            this.EnsureComponent(ref icon, "Icon");
            this.EnsureComponent(ref counter, "Counter");
            this.EnsureArray(ref highlights);
            // Leaves the slot hidden until SetUp calls Show.
            SetActive(false);
        }
    }
}
