/*
 * Holds the 1920x1080 reference resolution in a public static field that any code can read or
 * reassign.
 */
using UnityEngine;

namespace Rendania.View.UI
{
    public static class CanvasScale
    {
        public static Vector2 Resolution = new Vector2(1920, 1080);
    }
}
