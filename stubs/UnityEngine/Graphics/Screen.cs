// Stand-in for Unity's Screen, Resolution, FullScreenMode and Cursor (no window is opened: the screen is a size,
// 1920x1080 unless the RENDANIA_SCREEN setting ("WIDTHxHEIGHT") or SetResolution says otherwise).
using System;

namespace UnityEngine
{
    public enum FullScreenMode
    {
        ExclusiveFullScreen = 0,
        FullScreenWindow = 1,
        MaximizedWindow = 2,
        Windowed = 3
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }

        public override string ToString() => $"{width} x {height} @ {refreshRate}Hz";
    }

    public static class Screen
    {
        public const string SizeSetting = "RENDANIA_SCREEN";
        const int RefreshRate = 60;

        static int? widthValue;
        static int heightValue;

        static void EnsureSize()
        {
            if (widthValue.HasValue)
                return;
            widthValue = 1920;
            heightValue = 1080;
            var setting = Environment.GetEnvironmentVariable(SizeSetting)?.Split('x', 'X');
            if (setting?.Length == 2 && int.TryParse(setting[0], out var w) && int.TryParse(setting[1], out var h) && w > 0 && h > 0)
            {
                widthValue = w;
                heightValue = h;
            }
        }

        public static int width
        {
            get
            {
                EnsureSize();
                return widthValue.Value;
            }
        }

        public static int height
        {
            get
            {
                EnsureSize();
                return heightValue;
            }
        }

        // A desktop monitor's.
        public static float dpi => 96f;

        public static FullScreenMode fullScreenMode { get; set; } = FullScreenMode.FullScreenWindow;

        public static Resolution currentResolution => new Resolution { width = width, height = height, refreshRate = RefreshRate };

        /// <summary>
        /// The new size applies at once here, whereas Unity applies a resolution change when the
        /// current frame ends.
        /// </summary>
        public static void SetResolution(int width, int height, FullScreenMode fullscreenMode)
        {
            EnsureSize();
            widthValue = Math.Max(1, width);
            heightValue = Math.Max(1, height);
            fullScreenMode = fullscreenMode;
        }

        /// <summary>
        /// The preferred refresh rate is dropped, and currentResolution keeps reporting 60 Hz,
        /// whereas Unity tries to use the rate asked for.
        /// </summary>
        public static void SetResolution(int width, int height, FullScreenMode fullscreenMode, int preferredRefreshRate)
            => SetResolution(width, height, fullscreenMode);
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }
}
