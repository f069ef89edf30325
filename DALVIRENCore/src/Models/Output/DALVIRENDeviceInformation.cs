namespace DALVIREN.Core.Models.Output
{
    /// <summary>
    /// The phone as the view reports it, for registering a mobile-key endpoint.
    /// </summary>
    public class DALVIRENDeviceInformation
    {
        public string DeviceId { get; set; }
        public string DeviceName { get; set; }
        public string DeviceType { get; set; }
    }
}
