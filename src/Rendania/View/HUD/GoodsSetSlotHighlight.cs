using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.HUD
{
    /// <summary>
    /// A frame under a set of goods slots (one of which is needed), colored by whether there is enough of them.
    /// </summary>
    public class GoodsSetSlotHighlight : MB
    {
        [SerializeField] private Image frame;
        [SerializeField] private float slotWidth = 50f;
        [SerializeField] private float spacing = 5f;

        public void SetUp(int goodsInSet, bool hasEnough)
        {
            // Slots plus the gaps between them. For example, 3 slots of 50 with spacing 5 give 150
            // + 10 = 160. A set of 1 has no gap, and 0 gives width 0.
            RectTransform.sizeDelta = new Vector2(goodsInSet * slotWidth + Mathf.Max(0, goodsInSet - 1) * spacing, RectTransform.sizeDelta.y);
            frame.color = hasEnough ? Colors.LightGreen : Colors.LightRed;
            SetActive(true);
        }
    }
}
