/*
 * Fills the three text fields and shows the tooltip at the target through the base class's
 * AnimateShow. Each field is hidden when its text is null or empty, so header and footnote can be
 * left out; the shorter Show passes no footnote.
 */
using TMPro;
using UnityEngine;

namespace Rendania
{
    /// <summary>
    /// A plain text tooltip: an optional header, a description and an optional footnote.
    /// </summary>
    public class SimpleTooltip : Tooltip
    {
        [SerializeField] private TMP_Text headerText;
        [SerializeField] private TMP_Text descText;
        [SerializeField] private TMP_Text footnoteText;

        public void Show(RectTransform target, string header, string desc, TooltipSettings settings = null)
        {
            Show(target, header, desc, null, settings);
        }

        public void Show(RectTransform target, string header, string desc, string footnote, TooltipSettings settings = null)
        {
            SetUpText(headerText, header);
            SetUpText(descText, desc);
            SetUpText(footnoteText, footnote);
            AnimateShow(target, settings);
        }

        private void SetUpText(TMP_Text text, string value)
        {
            text.gameObject.SetActive(!string.IsNullOrEmpty(value));
            text.text = value;
        }
    }
}
