// Stand-in for Unity's QualitySettings and SystemInfo (nothing is rendered: quality settings are kept; the system
// reports no graphics device features).
namespace UnityEngine
{
    public enum ShadowQuality
    {
        Disable = 0,
        HardOnly = 1,
        All = 2
    }

    public static class QualitySettings
    {
        public static ShadowQuality shadows { get; set; } = ShadowQuality.All;
        public static int vSyncCount { get; set; } = 1;
    }

    public static class SystemInfo
    {
        // No graphics device runs here.
        public static bool supportsComputeShaders => false;
    }
}
