/*
 * Sets a container's height to the text's preferred height plus padding and leaves its width
 * unchanged. Update rebuilds only while active and when the text, padding or container size
 * changed or a rebuild was requested; ForceRebuild rebuilds immediately whether or not it is
 * active. It also runs in edit mode.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Rendania.View {
    [ExecuteInEditMode]
    public class VerticalTextResizer : MB {

        [Header("Refs")]
        [SerializeField] private TMP_Text text;
        [SerializeField] private RectTransform textRect;
        [SerializeField] private RectTransform toResize;
        [Header("Settings")]
        [SerializeField] private bool active;
        public float padding = 10;

        private string lastText;
        private bool forceRefresh;
        private float lastPadding;
        private Vector2 lastParentSize;

        protected virtual void Update() {
            if (!active)
                return;
            if (ShouldRebuild()) {
                Rebuild();
            }
        }

        bool ShouldRebuild() {
            if (!text)
                return false;
            if (forceRefresh)
                return true;
            if (text.text != lastText)
                return true;
            if (lastPadding != padding)
                return true;
            if (lastParentSize != toResize.sizeDelta)
                return true;
            return false;
        }

        void Rebuild() {
            // For example, a preferred height of 42 with the default padding of 10 gives a
            // container height of 52.
            var size = CalculateSize();
            toResize.sizeDelta = new Vector2(toResize.sizeDelta.x, size.y);

            lastText = text.text;
            lastPadding = padding;
            // Stores the height just written so it is not seen as an outside resize on the next
            // frame.
            lastParentSize = toResize.sizeDelta;
            forceRefresh = false;
        }

        public virtual void ForceRebuild() {
            // Skips both the active flag and the change checks.
            Rebuild();
        }

        Vector2 CalculateSize() {
            return text.GetPreferredValues() + new Vector2(0, padding);
        }

        void EditorSetUp() {
            EnsureComponent(text, out text);
            EnsureComponent(textRect, out textRect);
            EnsureComponent(toResize, out toResize, index: 1);
        }


    }
}
