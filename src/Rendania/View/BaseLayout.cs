using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Rendania.View {
    /// <summary>
    /// Places the active slots given to it one after another, from the top left corner of its rect,
    /// and resizes its rect to hold them.
    /// </summary>
    public abstract class BaseLayout : MB {

        [SerializeField] protected Vector2 spacing;
        [SerializeField] protected Vector2 padding;
        [SerializeField] protected bool resize = true;

        protected abstract Vector2 Arrange(List<ISlot> slots);

        protected void RebuildActive(IEnumerable<ISlot> slots) {
            // Only slots whose own GameObject is active take space. activeSelf ignores parents, so
            // a slot under an inactive parent still counts.
            var active = slots.Where(s => s.RectTransform.gameObject.activeSelf).ToList();
            var size = Arrange(active);

            if (resize)
                Resize(size);
        }

        protected virtual void Resize(Vector2 contentSize) {
            // Padding goes on both sides: content 100x40 with padding (8, 4) gives a rect of
            // 116x48.
            RectTransform.sizeDelta = contentSize + padding * 2;
        }

        protected void Place(ISlot slot, float x, float y) {
            var rect = slot.RectTransform;
            rect.anchorMin = rect.anchorMax = new Vector2(0, 1);
            rect.pivot = new Vector2(0, 1);
            // With the anchor and pivot at the top left, y grows downward, so y is negated.
            rect.anchoredPosition = new Vector2(padding.x + x, -(padding.y + y));
        }
    }
}
