using UnityEngine;

namespace Rendania.View {
    /// <summary>
    /// Sets the width of a rect to fit a number of equally wide elements on top of a base width.
    /// </summary>
    public class SimpleHorizontalResizer : MB {

        [SerializeField] private RectTransform target;
        [SerializeField] private float baseWidth;
        [SerializeField] private float elementWidth;
        [SerializeField] private float spacing;

        public void SetBaseWidth(float width) => baseWidth = width;

        public void Resize(int elements) {
            // Spacing falls only between elements. Base 10, 3 elements of 40 and spacing 5 give 10
            // + 120 + 10 = 140, and 0 elements give the base.
            var width = baseWidth + elements * elementWidth + Mathf.Max(0, elements - 1) * spacing;
            target.sizeDelta = new Vector2(width, target.sizeDelta.y);
        }
    }
}
