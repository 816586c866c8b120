/*
 * Fills the shared good tooltip and shows it at the target. The category label and the footnote
 * are each hidden when they are empty.
 */
using Rendania.Model;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.HUD
{
    /// <summary>
    /// A good: its name, category label, description and icon, with an optional footnote.
    /// </summary>
    public class GoodTooltip : Tooltip
    {
        [SerializeField] private TMP_Text nameText;
        [SerializeField] private TMP_Text labelText;
        [SerializeField] private TMP_Text descText;
        [SerializeField] private TMP_Text footnoteText;
        [SerializeField] private Image icon;

        public void Show(RectTransform target, TooltipSettings settings, GoodModel good,
            GoodTooltipMode mode = GoodTooltipMode.Default, string footnote = null)
        {
            nameText.text = good.displayName.Text;
            descText.text = good.Description;
            icon.sprite = good.icon;
            // When mode.HasFlag reports None, the label gets null and is hidden; otherwise it
            // shows the category's display name.
            SetUpText(labelText, mode.HasFlag(GoodTooltipMode.None) ? null : good.category.displayName.Text);
            SetUpText(footnoteText, footnote);
            AnimateShow(target, settings);
        }

        private void SetUpText(TMP_Text text, string value)
        {
            // Null or empty text turns the whole text object off rather than leaving an empty row.
            text.gameObject.SetActive(!string.IsNullOrEmpty(value));
            text.text = value;
        }
    }
}
