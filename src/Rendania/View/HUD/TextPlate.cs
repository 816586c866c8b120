using TMPro;
using UnityEngine;

namespace Rendania.View.HUD {
    /// <summary>
    /// A text on a plate that is as wide as the text (within a limit) and hidden with no text.
    /// </summary>
    public class TextPlate : MB {

        [SerializeField] private TMP_Text text;
        [SerializeField] private RectTransform plate;
        [SerializeField] private float padding = 10f;

        public void SetText(string value) => SetText(value, float.MaxValue);

        /// <summary>
        /// The text is set first, because preferredWidth is measured from it.
        /// </summary>
        public void SetText(string value, float maxWidth) {
            text.text = value;
            plate.gameObject.SetActive(!string.IsNullOrEmpty(value));
            // The width is the text plus padding on each side, capped at maxWidth; the height is
            // kept. Preferred 80 with padding 10 gives 100, and a cap of 90 gives 90.
            plate.sizeDelta = new Vector2(Mathf.Min(text.preferredWidth + padding * 2, maxWidth), plate.sizeDelta.y);
        }
    }
}
