namespace Unity.Screenshots
{
    /// <summary>
    /// Indicates the desired output type / format of a screenshot
    /// </summary>
    public enum ScreenshotType
    {
        /// <summary>
        /// Returns the raw frame buffer (RGBA32 pixel format)
        /// </summary>
        Raw,

        /// <summary>
        /// PNG (portable network graphics) output, intended for general purpose web/email delivery
        /// </summary>
        Png
    }
}
