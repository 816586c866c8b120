/*
 * Resizes a container around a TextMeshPro text so the text area keeps the aspect ratio of the
 * text rect at its first measurement. Update detects a change of text or container size, resets
 * the container to its original size and starts an async pass. That pass waits for the mesh,
 * computes a size from the text bounds and applies it, then waits again and enlarges by 10% if the
 * text grew taller. The sizes it sets are recorded, so its own changes do not trigger another
 * pass.
 */
using Cysharp.Threading.Tasks;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View {
    public class TextContainerResizer : MB {

        [SerializeField] private TextMeshProUGUI text;
        [SerializeField] private RectTransform toResize;
        [SerializeField] private float minHorizontal = 50f;
        [SerializeField] private float minVertical = 50f;
        [Header("Settings")]
        [SerializeField] private float horizontalOffset;
        [SerializeField] private float verticalOffset;

        private string lastText;
        private Vector2 lastSize;
        /// <summary>
        /// Zero until the first measurement; SaveRatio runs only while this is not positive.
        /// </summary>
        private float originalRatio;
        private Vector2 originalSize;

        private void Start() {
            // Runs the change check once at Start, before the first Update.
            Update();
        }

        private void SaveRatio() {
            originalSize = toResize.sizeDelta;
            originalRatio = text.rectTransform.rect.width / text.rectTransform.rect.height;
        }

        private void Update() {
            // lastSize is the size SetSize last wrote, so a container that differs from it was
            // resized by something else.
            if (lastText == text.text && lastSize == toResize.sizeDelta)
                return;

            if (originalRatio <= 0) {
                SaveRatio();
            }
            // Each pass starts from the original size, so results do not build on the previous
            // pass.
            toResize.sizeDelta = originalSize;
            lastText = text.text;
            UpdateSize().Forget();
        }

        async UniTask UpdateSize() {
            // wait for ui to adjust itself
            await Tasks.WaitUntil(IsMeshReady, GetDestroyToken());
            // Height before resizing, compared with the height after the mesh rebuilds.
            float prevHeight = text.textBounds.size.y;
            SetSize(Clamp(CalculateNewSize()));
            // wait for ui to adjust itself
            await Tasks.WaitUntil(IsMeshReady, GetDestroyToken());
            // if lines are still too thick, apply greater margins
            if (text.textBounds.size.y - prevHeight > 4f) {
                // Reapplies the size with 10% more on both axes; for example, 200x100 becomes
                // 220x110 before clamping.
                SetSize(Clamp(CalculateNewSize() * 1.1f));
            }
        }

        Vector2 CalculateNewSize() {
            if (IsZero(originalRatio))
                return Vector2.zero;

            // Empty or unmeasured text yields zero, which Clamp raises to the minimums.
            if (text.textBounds.size.x <= 0 || text.textBounds.size.y <= 0)
                return Vector2.zero;

            var area = ToArea(text.textBounds.size);
            // Solves a * b = area with a / b = originalRatio. Bounds of 300x40 give an area of
            // 12000; with a ratio of 3, b = sqrt(4000) ≈ 63.2 and a ≈ 189.7, and then the offsets
            // are added.
            var b = Mathf.Abs(Mathf.Sqrt(area / originalRatio));
            var a = area / b;
            var newSize = new Vector2(a, b);
            return newSize + new Vector2(horizontalOffset, verticalOffset);
        }

        Vector2 Clamp(Vector2 v) {
            return new Vector2(Mathf.Max(v.x, minHorizontal), Mathf.Max(v.y, minVertical));
        }

        float ToArea(Vector2 size) {
            return size.x * size.y;
        }

        bool IsMeshReady() {
            // TMP keeps havePropertiesChanged set until it regenerates the mesh, so bounds read
            // earlier would be stale.
            return !text.havePropertiesChanged;
        }

        bool IsZero(float v) {
            return Mathf.Approximately(v, 0);
        }

        void SetSize(Vector2 size) {
            toResize.sizeDelta = size;
            lastSize = size;
        }

        private void EditorSetUp() {
            EnsureComponent(text, out text);
            EnsureComponent(toResize, out toResize, index: 1);
        }

        private void EditorResetSettings() {
            // The offsets come from this component's own RectTransform, while the minimums come
            // from the container's current size.
            horizontalOffset = RectTransform.offsetMin.x - RectTransform.offsetMax.x;
            verticalOffset = RectTransform.offsetMin.y - RectTransform.offsetMax.y;
            minHorizontal = toResize.rect.width;
            minVertical = toResize.rect.height;
        }

    }
}
