// Stand-in for Unity's UnityEngine.ColorUtility (the engine cannot be had here).

namespace UnityEngine
{
    public class ColorUtility
    {
        public static string ToHtmlStringRGB(Color color)
        {
            Color32 c = color;
            return c.r.ToString("X2") + c.g.ToString("X2") + c.b.ToString("X2");
        }
    }
}
