using System;
using UnityEngine;

namespace Rendania
{
    public static class RectTransformExtensions
    {
        public static void SetAnchoredX(this RectTransform rect, float x)
            => rect.anchoredPosition = new Vector2(x, rect.anchoredPosition.y);

        public static void SetAnchoredY(this RectTransform rect, float y)
            => rect.anchoredPosition = new Vector2(rect.anchoredPosition.x, y);

        /// <summary>
        /// sizeDelta equals the width only when the anchors don't stretch horizontally; the same
        /// holds for SetHeight.
        /// </summary>
        public static void SetWidth(this RectTransform rect, float width)
            => rect.sizeDelta = new Vector2(width, rect.sizeDelta.y);

        public static void SetHeight(this RectTransform rect, float height)
            => rect.sizeDelta = new Vector2(rect.sizeDelta.x, height);

        /// Distance of the rect's left edge from its left anchor (the inspector's "Left").
        public static void SetLeft(this RectTransform rect, float left)
            => rect.offsetMin = new Vector2(left, rect.offsetMin.y);

        /// Distance of the rect's right edge from its right anchor, inwards (the inspector's "Right").
        public static void SetRight(this RectTransform rect, float right)
            => rect.offsetMax = new Vector2(-right, rect.offsetMax.y);

        /// Distance of the rect's bottom edge from its bottom anchor (the inspector's "Bottom").
        public static void SetBottom(this RectTransform rect, float bottom)
            => rect.offsetMin = new Vector2(rect.offsetMin.x, bottom);

        public static void SetPivot(this RectTransform rect, AnchorPresets preset) => rect.pivot = ToNormalized(preset);

        /// Places the rect's pivot on the given point of the target (e.g. its top center), moved by the offset.
        public static void AllignTo(this RectTransform rect, RectTransform target, AnchorPresets allign, Vector2 offset, Vector3[] corners)
        {
            // The caller supplies the corners buffer, which must hold at least 4, so repeated
            // calls reuse it.
            target.GetWorldCorners(corners);
            var point = ToNormalized(allign);
            // GetWorldCorners fills bottom-left, top-left, top-right, bottom-right, so slots 0 and
            // 2 are opposite corners.
            var min = corners[0];
            var max = corners[2];

            // Lerps over the target's world box: TopCenter (0.5, 1) gives the middle of the top
            // edge. z is kept so the rect keeps its depth.
            rect.position = new Vector3(
                Mathf.Lerp(min.x, max.x, point.x),
                Mathf.Lerp(min.y, max.y, point.y),
                rect.position.z);
            // The offset is added in anchored units after the world placement.
            rect.anchoredPosition += offset;
        }

        /// Moves the rect (of a screen space canvas) so that it lies wholly on the screen.
        public static void ClampToScreen(this RectTransform rect)
        {
            var corners = new Vector3[4];
            rect.GetWorldCorners(corners);
            var min = corners[0];
            var max = corners[2];
            var shift = Vector3.zero;

            // Right and top are checked first, and left and bottom can override them. A rect 1200
            // wide on a 1000 wide screen with min.x 0 first shifts by -200, then back to 0, so it
            // ends flush with the left edge.
            if (max.x > Screen.width)
                shift.x = Screen.width - max.x;
            if (min.x + shift.x < 0)
                shift.x = -min.x;
            if (max.y > Screen.height)
                shift.y = Screen.height - max.y;
            if (min.y + shift.y < 0)
                shift.y = -min.y;

            rect.position += shift;
        }

        /// Places the rect at the given fraction (0 - left edge, 1 - right edge) of the parent's width.
        public static void SetNormalizedXPosition(this RectTransform rect, RectTransform parent, float normalized)
            => rect.SetAnchoredX((normalized - rect.anchorMin.x) * parent.rect.width);

        static Vector2 ToNormalized(AnchorPresets preset)
        {
            switch (preset)
            {
                case AnchorPresets.TopLeft: return new Vector2(0f, 1f);
                case AnchorPresets.TopCenter: return new Vector2(.5f, 1f);
                case AnchorPresets.TopRight: return new Vector2(1f, 1f);
                case AnchorPresets.MiddleLeft: return new Vector2(0f, .5f);
                case AnchorPresets.MiddleCenter: return new Vector2(.5f, .5f);
                case AnchorPresets.MiddleRight: return new Vector2(1f, .5f);
                case AnchorPresets.BottomLeft: return new Vector2(0f, 0f);
                case AnchorPresets.BottonCenter: return new Vector2(.5f, 0f);
                case AnchorPresets.BottomRight: return new Vector2(1f, 0f);
                default: throw new ArgumentOutOfRangeException(nameof(preset), preset, null);
            }
        }
    }
}
