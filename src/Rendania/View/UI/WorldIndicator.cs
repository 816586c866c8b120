/*
 * Moves this element to where the target's world point falls on the main canvas, every LateUpdate
 * and on each SetTarget, then clamps it within its parent's rect less the edge margin.
 */
using UnityEngine;

namespace Rendania.View.UI
{
    /// <summary>
    /// Keeps a HUD element over a point of the world, held inside its parent's rect when the point is off screen.
    /// </summary>
    public class WorldIndicator : GameMB
    {
        [SerializeField] private float edgeMargin = 50f;

        private Vector3 target;

        public void SetTarget(Vector3 target)
        {
            this.target = target;
            UpdatePosition();
        }

        /// <summary>
        /// Adding 0.5 on x and z aims at the centre of the field's square.
        /// </summary>
        public void SetTarget(Vector2Int field) => SetTarget(field.ToWorld() + new Vector3(.5f, 0f, .5f));

        /// <summary>
        /// LateUpdate runs after every Update, so camera moves in that frame are followed.
        /// </summary>
        private void LateUpdate() => UpdatePosition();

        private void UpdatePosition()
        {
            transform.position = RectUtils.WorldToCanvasPos(
                BlackboardService.OverlayCamera.Value, BlackboardService.MainCanvas.Value, target);
            ClampToParent();
        }

        private void ClampToParent()
        {
            if (!(transform.parent is RectTransform parent))
                return;

            // A parent of 800 by 600 with margin 50 gives limits 350 and 250, so x stays in ±350
            // and y in ±250.
            var limit = parent.rect.size / 2 - Vector2.one * edgeMargin;
            var position = RectTransform.anchoredPosition;
            RectTransform.anchoredPosition = new Vector2(
                Mathf.Clamp(position.x, -limit.x, limit.x),
                Mathf.Clamp(position.y, -limit.y, limit.y));
        }
    }
}
