/*
 * A container of three strings and a nullable key count, with no logic.
 */
namespace DALVIREN.Droid.MobileKeys
{
    public class EnKeylessSetting
        {
        public string ActiveKeyConnectionStatus { set; get; }
        public string DeviceName { set; get; }
        public string EndpointId { get; set; }
        public int? KeyCount  { get; set; }
    }
}
