/*
 * Groups a member's device key details with two flags.
 */
using System.Collections.Generic;

namespace DALVIREN.Droid.MobileKeys
{
    public class MobileGuestKey
    {
        public string MemberId { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// It is not initialised, so it stays null until assigned.
        /// </summary>
        public List<DeviceKeyDetail> DeviceKeyDetailDtos { get; set; }

        public bool FromObmenex { get; set; } = false;
        public bool BlockAll { get; set; } = false;
        public MobileGuestKey()
        {
        }
    }
}
