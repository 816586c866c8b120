namespace Unity.Cloud.UserReporting
{
    /// <summary>
    /// Indicates the approximate severity of an event (in the scope of a game, not an specific
    /// logging *framework).
    /// </summary>
    public enum UserReportEventLevel
    {
        /// <summary>Normal, possibly notable event</summary>
        Info,

        /// <summary>Event indicating some success or positive happening (e.g. clearing a level)</summary>
        Success,

        /// <summary>Event that might indicate something unexpected, but not necessarily reporting failure</summary>
        Warning,

        /// <summary>Event indicating some failure or negative happening (e.g. application crash)</summary>
        Error
    }
}
