/*
 * Displays one good in the goods grid with its icon, a trend marker and a counter of its stored
 * amount. GoodsHUD calls SetUp whenever it assigns a good to this slot; the counter then follows
 * StorageService every frame. Hovering shows a GoodTooltip for the good, using settings from an
 * optional TooltipSettingsOverride on the same object.
 */
using UniRx;
using Rendania.Model;
using Rendania.View.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Rendania.View.HUD
{
    public class GoodsHUDSlot : GameMB, ISlot
    {
        [SerializeField] Image icon;
        [SerializeField] CounterText counter;
        [SerializeField] GoodTrendMarker trendMarker;
        [SerializeField] TooltipTrigger trigger;
        /// <summary>
        /// Set by SetUp; the per-frame counter update reads its name, so the slot must be set up
        /// before it is first enabled.
        /// </summary>
        private GoodModel model;

        private void Start()
        {
            trigger.OnPointerEnter.Subscribe(OnPointerEnter).AddTo(this);
            trigger.OnPointerExit.Subscribe(OnPointerExit).AddTo(this);
        }

        public void SetUp(GoodModel model)
        {
            this.model = model;
            SetUpIcon();
            SetUpTrend();
            // Calls the per-frame refresh directly so the counter is correct on the same frame the
            // slot becomes active.
            Update();
            SetActive(true);
        }

        private void SetUpIcon()
        {
            icon.sprite = model.icon;
        }

        private void SetUpTrend()
        {
            trendMarker.SetUp(model);
        }

        /// <summary>
        /// Unity calls this every frame while the slot is active, keeping the counter in step with
        /// storage.
        /// </summary>
        private void Update()
        {
            UpdateCounter(StorageService.GetAmount(model.Name));
        }

        /// <summary>
        /// Public so callers can set the counter directly; the next frame's Update overwrites it
        /// with the stored amount.
        /// </summary>
        public void UpdateCounter(int amount)
        {
            counter.Set(amount);
        }

        private void OnPointerEnter(PointerEventData eventData)
        {
            GetTooltip()?.Show(RectTransform, GetTooltipSettings(), model, GoodTooltipMode.Default);
        }

        private void OnPointerExit(PointerEventData eventData)
        {
            GetTooltip()?.Hide(RectTransform);
        }
        
        private GoodTooltip GetTooltip()
        {
            return TooltipsService.Get<GoodTooltip>();
        }

        private TooltipSettings GetTooltipSettings()
        {
            // Returns null when no TooltipSettingsOverride is attached, and that null is passed to
            // the tooltip.
            return GetComponent<TooltipSettingsOverride>()?.settings;
        }

        private void EditorSetUp()
        {
            this.EnsureComponent(ref trigger);
            this.EnsureComponent(ref icon, "Icon");
            this.EnsureComponent(ref counter, "Counter");
            this.EnsureComponent(ref trendMarker, "TrendMarker");
        }
    }
}
