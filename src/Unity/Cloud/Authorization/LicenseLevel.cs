namespace Unity.Cloud.Authorization
{
    /// <summary>
    /// License are used for caps on features. All projects start at the default Personal level.
    /// </summary>
    public enum LicenseLevel
    {
        /// <summary>Operation not allowed</summary>
        None = 0,

        /// <summary>Default tier, free</summary>
        Personal = 10,

        /// <summary>Plus level: no limits on devices and a limited cap on custom events.</summary>
        Plus = 20,

        /// <summary>Pro level, all limits removed</summary>
        Pro = 30
    }
}
