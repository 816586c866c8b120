using UnityEngine;

namespace Rendania
{
    public static class RectUtils
    {
        // Position on the given canvas over a point of the world seen by the main camera.
        public static Vector3 WorldToCanvasPos(Camera overlayCamera, Canvas canvas, Vector3 worldPos)
        {
            // The screen point always comes from the main camera. overlayCamera only maps that
            // point back onto the canvas.
            var screenPos = Camera.main.WorldToScreenPoint(worldPos);

            // no main canvas known: the screen itself is the canvas
            if (canvas == null)
                return new Vector3(screenPos.x, screenPos.y, 0f);

            // On an overlay canvas, or with no camera to convert with, screen pixels are canvas
            // positions; only the canvas z is kept.
            if (canvas.renderMode == RenderMode.ScreenSpaceOverlay || overlayCamera == null)
                return new Vector3(screenPos.x, screenPos.y, canvas.transform.position.z);

            // This is the depth of the canvas plane in front of the overlay camera, so the
            // converted point lies on that plane.
            var depth = overlayCamera.transform.InverseTransformPoint(canvas.transform.position).z;
            return overlayCamera.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y, depth));
        }

        // Turns a flat element around its z axis so that it points from one position to another.
        public static void LookAt2D(Transform transform, Vector3 from, Vector3 to)
        {
            var direction = to - from;
            var angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
            transform.rotation = Quaternion.Euler(0, 0, angle);
        }
    }
}
