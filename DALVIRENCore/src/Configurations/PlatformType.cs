namespace DALVIREN.Core.Configurations
{
    /// <summary>
    /// Platform to recognize the type of device/OS/SDK.
    /// </summary>
    public enum PlatformType
    {
        /// <summary>
        /// Android is 0, so an unset PlatformType reads as Android, not Common.
        /// </summary>
        Android,
        IOS,
        Common
    }
}
