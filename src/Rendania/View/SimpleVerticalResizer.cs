using UnityEngine;

namespace Rendania.View {
    /// <summary>
    /// Sets the height of a rect to fit a number of equally high elements (in lines) on top of a base height.
    /// </summary>
    public class SimpleVerticalResizer : MB {

        [SerializeField] private RectTransform target;
        [SerializeField] private float baseHeight;
        [SerializeField] private float elementHeight;
        [SerializeField] private float spacing;
        public float minHeight;

        public void SetBaseHeight(float height) => baseHeight = height;

        public void Resize(int elements) => Resize(elements, 1);

        public void Resize(int elements, int perLine) {
            // A perLine below 1 counts as 1. 7 elements at 3 per line make 3 lines.
            var lines = Mathf.CeilToInt(elements / (float)Mathf.Max(1, perLine));
            var height = baseHeight + lines * elementHeight + Mathf.Max(0, lines - 1) * spacing;
            // Base 20, 3 lines of 50 and spacing 10 give 20 + 150 + 20 = 190. The result is raised
            // to minHeight if it is smaller.
            target.sizeDelta = new Vector2(target.sizeDelta.x, Mathf.Max(minHeight, height));
        }
    }
}
