namespace Unity.Cloud.UserReporting
{
    /// <summary>
    /// Enumeration of layout hints for possible presentation of a dialog.
    /// </summary>
    public enum UserReportAppearanceHint
    {
        /// <summary>
        /// Normal is 0, so an unset hint reads as Normal.
        /// </summary>
        Normal = 0,
        Landscape = 1,
        Portrait = 2,
        Large = 3
    }
}
