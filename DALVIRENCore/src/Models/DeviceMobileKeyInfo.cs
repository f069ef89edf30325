/*
 * Groups one device's name, endpoint and connection flag with its mobile keys; the constructor
 * starts that list empty, not null.
 */
using System.Collections.Generic;

namespace DALVIREN.Core.Models
{
    public class DeviceMobileKeyInfo
    {
        public DeviceMobileKeyInfo()
        {
            LstMobileKeys = new List<MobileKeyInfo>();
        }

        public string DeviceName { get; set; }
        public string Endpoint { get; set; }
        public bool ActiveKeyConnection { get; set; }
        public List<MobileKeyInfo> LstMobileKeys { get; set; }
    }
}
