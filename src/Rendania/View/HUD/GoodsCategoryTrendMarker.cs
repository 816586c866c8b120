/*
 * Shows a rise, drop or stagnation icon for a whole goods category by comparing the category's
 * current amount from TrendsService with its average over a configurable window. SetUp stores the
 * category, computes the icon at once and starts a repeating refresh, while Start wires the
 * TooltipTrigger hover events to a SimpleTooltip. The tooltip carries a description built from the
 * cached amount and average, plus a fixed footnote text. The icon choice and the tooltip share
 * those cached values, so both reflect the latest refresh.
 */
using UniRx;
using Rendania.Model;
using Rendania.View.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Rendania.View.HUD
{
    public class GoodsCategoryTrendMarker : GameMB
    {
        /// <summary>
        /// Until GameTime reaches this value, the icon stays on stagnation.
        /// </summary>
        [SerializeField] float minSecToShow = 60;
        /// <summary>
        /// Averaging window passed to TrendsService.GetCategoryAverageAmount.
        /// </summary>
        [SerializeField] float periodAverageTime = 600;
        /// <summary>
        /// Smallest absolute gap between the current amount and the average that counts as a trend.
        /// </summary>
        [SerializeField] int minDiffrenceForTrend = 4;        
        [SerializeField] Sprite dropSprite;
        [SerializeField] Sprite stagnationSprite;
        [SerializeField] Sprite riseSprite;
        [SerializeField] Image icon;
        [SerializeField] TooltipTrigger trigger;
        [SerializeField] TooltipSettingsOverride tooltipSettings;
        private GoodCategoryModel category;
        private int currentAmount;
        private int periodAverage;


        private void Start()
        {
            trigger.OnPointerEnter.Subscribe(OnPointerEnter).AddTo(this);
            trigger.OnPointerExit.Subscribe(OnPointerExit).AddTo(this);
        }

        public void SetUp(GoodCategoryModel category)
        {
            this.category = category;
            // Computes the icon immediately instead of waiting for the first interval tick.
            UpdateTrend();
            PrepareUpdate();
        }

        private void PrepareUpdate()
        {
            // Repeats UpdateTrend on an RXService interval of 5, with the subscription ended when
            // this component is destroyed.
            RXService.Interval(5, true)
                .Subscribe(_ => UpdateTrend())
                .AddTo(this);
        }

        private void OnPointerEnter(PointerEventData eventData)
        {
            // Unlike the per-good marker, this tooltip also passes a footnote.
            TooltipsService.Get<SimpleTooltip>()?.Show(RectTransform, category.displayName.Text, GetTooltipDesc(), GetTooltipFootnote(), tooltipSettings.settings);
        }

        private void OnPointerExit(PointerEventData eventData)
        {
            TooltipsService.Get<SimpleTooltip>()?.Hide(RectTransform);
        }

        private void UpdateTrend()
        {
            UpdateValues();
            UpdateIndicator();
        }

        private void UpdateValues()
        {
            currentAmount = TrendsService.GetCategoryAmount(category.Name);
            periodAverage = TrendsService.GetCategoryAverageAmount(category.Name, periodAverageTime);
        }

        private void UpdateIndicator()
        {
            var sprite = GetTrendIcon();
            icon.sprite = sprite;
            // The image is disabled only when the selected sprite field is unassigned.
            icon.enabled = sprite != null;
        }

        private Sprite GetTrendIcon()
        {
            if (GameTime < minSecToShow) return stagnationSprite;
            // Example: a category total of 40 against an average of 38 is a gap of 2, below 4, so
            // stagnation; a total of 30 against 38 is a gap of 8, so the next line picks drop.
            if (Mathf.Abs(currentAmount - periodAverage) < minDiffrenceForTrend) return stagnationSprite;
            if (currentAmount <= periodAverage) return dropSprite;
            return riseSprite;
        }

        private string GetTooltipDesc()
        {
            // Reads the cached values, which can be up to one interval behind the live stock.
            return GetText("GameUI_GoodsHUD_CategoryTrends_TooltipDescription", currentAmount, periodAverage);
        }

        private string GetTooltipFootnote()
        {
            return GetText("GoodCategory_Desc");
        }

        private void EditorSetUp()
        {
            this.EnsureComponent(ref tooltipSettings);
            this.EnsureComponent(ref icon);
            this.EnsureComponent(ref trigger, forcePosition: 1);
        }
    }
}
