/*
 * Scales a transform in inverse proportion to its parent rect's size, so content sized for a
 * reference parent keeps its on-screen size when the parent changes.
 */
using UnityEngine;

namespace Rendania.View.HUD.Result
{
    public class UIParticleScaler : MB
    {
        [Header("Settings")]
        [SerializeField] private Vector2 initialScale = new Vector2(0.009f, 0.009f);
        [SerializeField] private Vector2 referenceParentSize = new Vector2(100, 100);

        [SerializeField] private Transform toResize;
        [SerializeField] private RectTransform mainParent;

        private void AdjustSize()
        {
            // Example: initialScale 0.009 and reference width 100 with a parent 200 wide give
            // 0.0045. The z scale reuses the width factor.
            var width = initialScale.x * (referenceParentSize.x / mainParent.sizeDelta.x);
            var height = initialScale.y * (referenceParentSize.y / mainParent.sizeDelta.y);

            toResize.localScale = new Vector3(width, height, width);
            SetAsDirty();
        }

        private void EditorSetUp()
        {
            this.EnsureComponent(toResize, out toResize);
            this.EnsureComponent(mainParent, out mainParent, parentDepth: 1);
            AdjustSize();
        }

        private void ResetSettings()
        {
            // Captures the current scale and parent size as the new reference, so AdjustSize at
            // this size reproduces the current scale.
            initialScale = new Vector2(toResize.localScale.x, toResize.localScale.y);
            referenceParentSize = new Vector2(mainParent.sizeDelta.x, mainParent.sizeDelta.y);
            SetAsDirty();
        }
    }
}
