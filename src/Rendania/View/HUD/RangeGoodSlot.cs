/*
 * Slot that shows a good's icon and a rich range text built from the good's amount and a given
 * number, with a good tooltip on hover. SetUp stores all inputs and redraws the icon and counter,
 * and reverseTexts swaps which value comes first. The footnote is resolved when the tooltip opens:
 * the caller's function wins, then the serialized localization key, otherwise there is none. The
 * parameterless pointer methods let other components forward hover without an event, and
 * showingTooltip lets OnDisable close only a tooltip this slot opened.
 */
using System;
using Rendania.Model;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Rendania.View.HUD
{
    public class RangeGoodSlot : GameMB, IPointerEnterHandler, IPointerExitHandler
    {
        [SerializeField]
        Image icon = default;
        [SerializeField]
        [LocalizationString]
        string tooltipFootnoteKey = default;
        [SerializeField]
        TMP_Text counter = default;

        Good good;
        int range;
        bool reverseTexts;
        bool showingTooltip;
        Func<string> footnoteSource;


        public void SetUp(Good good, int range, bool reverseTexts = false, Func<string> footnoteSource = null)
        {
            this.good = good;
            this.range = range;
            this.reverseTexts = reverseTexts;
            this.footnoteSource = footnoteSource;
            SetUpIcon();
            SetUpCounter();
            SetActive(true);
        }

        void SetUpIcon()
        {
            icon.sprite = Settings.GetGood(good).icon;
        }

        public void SetDimmed(bool isDimmed)
        {
            // Setting null returns the Image to its default material.
            icon.material = isDimmed ? Prefabs.UIGreyscaleMaterial : null;
        }

        void SetUpCounter()
        {
            counter.text = GetText();
        }

        string GetText()
        {
            // For example, with a good amount of 5 and a range of 10, the text is normally built
            // from (5, 10) and, when reversed, from (10, 5).
            return reverseTexts
                ? RichTextService.GetRichRangeText(range, good.amount)
                : RichTextService.GetRichRangeText(good.amount, range);
        }

        public void OnPointerEnter() => OnPointerEnter(null);
        public void OnPointerExit() => OnPointerExit(null);

        public void OnPointerEnter(PointerEventData eventData)
        {
            ShowTooltip();
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            HideTooltip();
        }

        void TryHidingTooltip()
        {
            if (showingTooltip)
            {
                HideTooltip();
            }
        }

        void ShowTooltip()
        {
            showingTooltip = true;
            GetTooltip()?.Show(RectTransform, GetTooltipSettings(), Settings.GetGood(good), GoodTooltipMode.Default,
                GetTooltipFootnote());
        }

        void HideTooltip()
        {
            GetTooltip()?.Hide(RectTransform);
            showingTooltip = false;
        }

        GoodTooltip GetTooltip() => TooltipsService.Get<GoodTooltip>();

        /// <summary>
        /// The settings are null when this object has no override component.
        /// </summary>
        TooltipSettings GetTooltipSettings() => GetComponent<TooltipSettingsOverride>()?.settings;

        void OnDisable()
        {
            TryHidingTooltip();
        }


        string GetTooltipFootnote()
        {
            if (footnoteSource != null)
            {
                return footnoteSource();
            }

            if (!tooltipFootnoteKey.IsNone())
            {
                return GetText(tooltipFootnoteKey);
            }

            return default;
        }

        void EditorSetUp()
        {
            this.EnsureComponent(icon, out icon, "Icon");
            this.EnsureComponent(counter, out counter, "Counter/Text");
        }
    }
}
