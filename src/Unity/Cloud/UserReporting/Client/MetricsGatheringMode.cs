namespace Unity.Cloud.UserReporting.Client
{
    /// <summary>
    /// Field on the package-global preferences type UserReportingPreferences: capture device metrics
    /// from this package's Client classes
    /// </summary>
    public enum MetricsGatheringMode
    {
        /// <summary>UserReportingClient will automatically invoke UserReportClient.AddMetadata for device metrics (deviceInfo attachment) on Send()</summary>
        Automatic,

        /// <summary>Host application's UserReportingClient instance must manually create any IMemento type instance and attach to user reports</summary>
        Manual,

        /// <summary>No built-in meta data is collected</summary>
        Disabled
    }
}
