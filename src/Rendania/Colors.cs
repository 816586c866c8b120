/*
 * Two light tint colors, green and red, in Unity's 0–1 RGB.
 */
using UnityEngine;

namespace Rendania
{
    public static class Colors
    {
        public static readonly Color LightGreen = new Color(0.56f, 0.93f, 0.56f);
        public static readonly Color LightRed = new Color(1f, 0.45f, 0.45f);
    }
}
