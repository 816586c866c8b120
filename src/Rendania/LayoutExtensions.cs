using System.Collections.Generic;
using Rendania.View;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania
{
    public static class LayoutExtensions
    {
        public static void ForceRebuild(this LayoutGroup[] layouts)
        {
            foreach (var layout in layouts)
                LayoutRebuilder.ForceRebuildLayoutImmediate(layout.GetRectTransform());
        }

        /// Stacks the slots from the top down, each one as high as its GetRectSize (hidden slots take no room).
        public static void RebuildLayout<T>(this List<T> slots, float topPadding = 0f) where T : ISlot
        {
            // Offsets grow downward, so each slot's anchored y is the negated running total and x
            // is kept. Sizes 30 and 40 with padding 10 give -10 and -40.
            var y = topPadding;
            foreach (var slot in slots)
            {
                slot.RectTransform.anchoredPosition = new Vector2(slot.RectTransform.anchoredPosition.x, -y);
                y += slot.GetRectSize().y;
            }
        }
    }
}
