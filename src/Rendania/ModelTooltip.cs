/*
 * Writes caller-given texts and an icon into the tooltip, then animates it onto the target rect.
 * Each Show also clears and hides the footnote, so ShowFootnote must be called after Show for a
 * footnote to appear.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania
{
    /// <summary>
    /// A tooltip of any model: name, optional label, description, icon and an optional footnote.
    /// </summary>
    public class ModelTooltip : Tooltip
    {
        [SerializeField] private TMP_Text nameText;
        [SerializeField] private TMP_Text labelText;
        [SerializeField] private TMP_Text descText;
        [SerializeField] private TMP_Text footnoteText;
        [SerializeField] private Image icon;

        public void Show(RectTransform target, string name, string desc, Sprite icon)
        {
            // Passes a null label, which hides the label text.
            Show(target, name, null, desc, icon);
        }

        public void Show(RectTransform target, string name, string label, string desc, Sprite icon)
        {
            nameText.text = name;
            SetUpText(labelText, label);
            descText.text = desc;
            this.icon.sprite = icon;
            SetUpText(footnoteText, null);
            AnimateShow(target);
        }

        public void ShowFootnote(string footnote)
        {
            SetUpText(footnoteText, footnote);
        }

        /// <summary>
        /// A null or empty value deactivates the text's object, so that line disappears; any other
        /// value activates it again.
        /// </summary>
        private void SetUpText(TMP_Text text, string value)
        {
            text.gameObject.SetActive(!string.IsNullOrEmpty(value));
            text.text = value;
        }
    }
}
