/*
 * Every cell takes the size of the first active slot, and slots fill rows left to right, top to
 * bottom. Resizing keeps the rect's width and sets only its height, from the content, the top and
 * bottom padding and an extra padding set in code.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Rendania.View {
    /// <summary>
    /// Slots in rows of a given amount, as high as the rows need.
    /// </summary>
    public class GridLayout : BaseLayout {

        [SerializeField] private int amount = 1;

        private float yResizePadding;

        public void SetAmount(int amount) => this.amount = amount;

        public void SetYResizePadding(float padding) => yResizePadding = padding;

        public void Rebuild<T>(IEnumerable<T> slots) where T : ISlot {
            RebuildActive(slots.Cast<ISlot>());
        }

        /// <summary>
        /// Take cuts the list before inactive slots are filtered out.
        /// </summary>
        public void Rebuild<T>(IEnumerable<T> slots, int count) where T : ISlot {
            RebuildActive(slots.Take(count).Cast<ISlot>());
        }

        protected override Vector2 Arrange(List<ISlot> slots) {
            if (slots.Count == 0)
                return Vector2.zero;

            var cell = slots[0].GetRectSize();
            // An amount below 1 is treated as one per row.
            var perRow = Mathf.Max(1, amount);
            // Slot i goes to column i % perRow and row i / perRow: with 3 per row, slot 4 lands in
            // column 1, row 1.
            for (var i = 0; i < slots.Count; i++)
                Place(slots[i], i % perRow * (cell.x + spacing.x), i / perRow * (cell.y + spacing.y));

            // Seven slots at 3 per row give 3 rows and 3 columns.
            var rows = Mathf.CeilToInt(slots.Count / (float)perRow);
            var columns = Mathf.Min(slots.Count, perRow);
            // Spacing lies only between cells, hence one fewer gap than cells.
            return new Vector2(columns * cell.x + (columns - 1) * spacing.x, rows * cell.y + (rows - 1) * spacing.y);
        }

        protected override void Resize(Vector2 contentSize) {
            RectTransform.sizeDelta = new Vector2(RectTransform.sizeDelta.x, contentSize.y + padding.y * 2 + yResizePadding);
        }
    }
}
