/*
 * Sizes a text rect by interpolating between two reference sizes according to the text's preferred
 * single-line width, then sizes the parent as that plus padding. Update rebuilds only while active
 * and when something changed: the text, the padding, the parent size, a Refresh request, or every
 * edit-mode frame when forced. Word wrapping and auto-sizing are switched off for measurement and
 * turned back on afterwards. It also runs in edit mode, so the sizes update in the editor.
 */
using Rendania.Services;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Rendania.View {
    [ExecuteInEditMode]
    public class TextSizer : MB {

        [Header("Refs")]
        [SerializeField] private TMP_Text text;
        [SerializeField] private RectTransform textRect;
        [SerializeField] private RectTransform toResize;
        [Header("Settings")]
        [SerializeField] private bool active = false;
        [SerializeField] private bool autoSize = false;
        [SerializeField] private bool forceEditorUpdate;
        /// <summary>
        /// A value at or below zero disables the lower bound on the measured width.
        /// </summary>
        [SerializeField] private float minWidth;
        public Vector2 padding = new Vector2(120, 167);
        [Header("Reference Values")]
        [SerializeField] private Vector2 minRefSize = new Vector2(177, 57);
        [SerializeField] private Vector2 maxRefSize = new Vector2(482f, 95);
        /// <summary>
        /// Maps preferred width to size: minRefWidth gives minRefSize and maxRefWidth gives
        /// maxRefSize.
        /// </summary>
        [SerializeField] private float minRefWidth = 143;
        [SerializeField] private float maxRefWidth = 1380;

        private string lastText;
        private bool forceRefresh;
        private Vector2 lastPadding;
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
            if (forceEditorUpdate && !Application.isPlaying)
                return true;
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
            // With wrapping off, GetPreferredValues reports the width of the whole text on one
            // line.
            text.enableWordWrapping = false;
            text.enableAutoSizing = false;
            textRect.sizeDelta = GetTextRectSize();
            toResize.sizeDelta = GetToResizeSize();
            text.enableWordWrapping = true;
            if (autoSize) {
                text.enableAutoSizing = true;
            }
            lastText = text.text;
            lastPadding = padding;
            // Records the parent size just written, so this rebuild does not trigger the next one.
            lastParentSize = toResize.sizeDelta;
            forceRefresh = false;
        }

        Vector2 GetToResizeSize() {
            return textRect.sizeDelta + padding;
        }

        float GetRatioFrom(float x) {
            // The ratio is unclamped; with the defaults, a width of 761.5 gives (761.5 - 143) /
            // 1237 = 0.5.
            return (x - minRefWidth) / (maxRefWidth - minRefWidth);
        }

        public virtual void Refresh() {
            forceRefresh = true;
        }

        Vector2 GetTextRectSize() {
            // LerpUnclamped extrapolates past both ends. At a ratio of 0.5 the text rect becomes
            // (329.5, 76), and the parent gets the padding added, giving (449.5, 243).
            return Vector2.LerpUnclamped(minRefSize, maxRefSize, GetRatioFrom(GetPrefferedWidth()));
        }

        private float GetPrefferedWidth() {
            if (minWidth > 0) {
                return Mathf.Max(text.GetPreferredValues().x, minWidth);
            } else
                return text.GetPreferredValues().x;
        }

        void EditorSetUp() {
            EnsureComponent(text, out text);
            EnsureComponent(textRect, out textRect);
            EnsureComponent(toResize, out toResize, index: 1);
        }


    }
}
