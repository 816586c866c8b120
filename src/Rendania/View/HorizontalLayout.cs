/*
 * Places slots left to right from x 0 and sets the layout's width to their total width plus
 * padding on both sides, leaving its height unchanged.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Rendania.View {
    /// <summary>
    /// Slots one beside another.
    /// </summary>
    public class HorizontalLayout : BaseLayout {

        public void Rebuild<T>(IEnumerable<T> slots) where T : ISlot {
            RebuildActive(slots.Cast<ISlot>());
        }

        protected override Vector2 Arrange(List<ISlot> slots) {
            float x = 0, height = 0;
            for (var i = 0; i < slots.Count; i++) {
                var size = slots[i].GetRectSize();
                Place(slots[i], x, 0);
                // Spacing goes only between slots: two slots 100 wide with spacing 10 give a
                // content width of 210, not 220.
                x += size.x + (i < slots.Count - 1 ? spacing.x : 0);
                height = Mathf.Max(height, size.y);
            }

            return new Vector2(x, height);
        }

        protected override void Resize(Vector2 contentSize) {
            RectTransform.sizeDelta = new Vector2(contentSize.x + padding.x * 2, RectTransform.sizeDelta.y);
        }
    }
}
