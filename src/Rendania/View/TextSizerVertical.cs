/*
 * Sets a text rect's height to the text's preferred height and the parent's height to that plus
 * padding, keeping both widths. A rebuild happens only while active and when the text, padding or
 * parent size changed, after Refresh, or on every edit-mode frame when forced.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Rendania.View {
    [ExecuteInEditMode]
    public class TextSizerVertical : MB {

        [Header("Refs")]
        [SerializeField] private TMP_Text text;
        [SerializeField] private RectTransform textRect;
        [SerializeField] private RectTransform toResize;
        [Header("Settings")]
        [SerializeField] private bool active = false;
        [SerializeField] private bool autoSize = false;
        [SerializeField] private bool forceEditorUpdate;
        public float padding = 100;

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
            text.enableAutoSizing = false;
            // Auto-sizing is switched off and overflow mode set before measuring. Auto-sizing
            // comes back afterwards only when autoSize is set, and overflow mode stays Overflow.
            text.overflowMode = TextOverflowModes.Overflow;
            textRect.sizeDelta = new Vector2(textRect.sizeDelta.x, GetSize().y);
            // For example, a preferred height of 80 with the default padding of 100 makes the
            // parent 180 tall.
            toResize.sizeDelta = new Vector2(toResize.sizeDelta.x, textRect.sizeDelta.y + padding);
            if (autoSize) {
                text.enableAutoSizing = true;
            }
            lastText = text.text;
            lastPadding = padding;
            // Storing the new parent size keeps the size written here from counting as a change on
            // the next frame.
            lastParentSize = toResize.sizeDelta;
            forceRefresh = false;
        }

        public virtual void Refresh() {
            forceRefresh = true;
        }

        Vector2 GetSize() {
            return text.GetPreferredValues();
        }

        void EditorSetUp() {
            EnsureComponent(text, out text);
            EnsureComponent(textRect, out textRect);
            EnsureComponent(toResize, out toResize, index: 1);
        }


    }
}
