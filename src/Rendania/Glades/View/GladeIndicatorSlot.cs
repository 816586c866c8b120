/*
 * Fills one slot with a label, an icon, a background colour and an optional stack counter, then
 * makes it visible.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.Glades.View
{
    public class GladeIndicatorSlot : GameMB
    {
        [SerializeField] private Image bg;
        [SerializeField] private Image image;
        [SerializeField] private TMP_Text textMesh;
        [SerializeField] private TMP_Text counterText;
        [SerializeField] private GameObject counterParent;


        public void SetUp(string text, Sprite icon, Color bgColor, int amount)
        {
            textMesh.text = text;
            image.sprite = icon;
            bg.color = bgColor;
            SetUpAmount(amount);
            SetActive(true);
        }
        
        /// <summary>
        /// The badge appears only for stacks above one; for amount 3 it reads "x3", while for 1 the
        /// text is still written but its parent stays hidden.
        /// </summary>
        private void SetUpAmount(int amount)
        {
            counterParent.SetActive(amount > 1);
            counterText.text = $"x{amount}";
        }


        private void EditorSetUp()
        {
            this.EnsureComponent(bg, out bg, "BG");
            this.EnsureComponent(image, out image, "Icon");
            this.EnsureComponent(textMesh, out textMesh, "Text");
            this.EnsureComponent(counterText, out counterText, "StacksBadge/Counter");
            this.EnsureComponent(counterParent, out counterParent, "StacksBadge");
        }
    }
}
