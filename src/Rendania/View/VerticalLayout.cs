/*
 * Stacks the active slots and any slots passed after them one under another, then sets this rect's
 * height to the content plus padding and the resize offset.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Rendania.View {
    /// <summary>
    /// Slots one under another.
    /// </summary>
    public class VerticalLayout : BaseLayout {

        private float resizeOffset;

        public float GetSpacing() => spacing.y;

        public void SetResizeOffset(float offset) => resizeOffset = offset;

        public void Rebuild<T>(IEnumerable<T> slots, params ISlot[] after) where T : ISlot {
            // Slots given in after are placed below the others.
            RebuildActive(slots.Cast<ISlot>().Concat(after));
        }

        protected override Vector2 Arrange(List<ISlot> slots) {
            float y = 0, width = 0;
            for (var i = 0; i < slots.Count; i++) {
                var size = slots[i].GetRectSize();
                Place(slots[i], 0, y);
                // Spacing falls only between slots: heights 40 and 60 with spacing 10 place them
                // at 0 and 50, for a total of 110.
                y += size.y + (i < slots.Count - 1 ? spacing.y : 0);
                width = Mathf.Max(width, size.x);
            }

            return new Vector2(width, y);
        }

        protected override void Resize(Vector2 contentSize) {
            // Only the height is set, with the padding counted twice and the offset added.
            RectTransform.sizeDelta = new Vector2(RectTransform.sizeDelta.x, contentSize.y + padding.y * 2 + resizeOffset);
        }
    }
}
