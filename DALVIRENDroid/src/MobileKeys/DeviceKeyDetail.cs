/*
 * Describes one device key record as a plain container. It holds nullable identifiers, flags,
 * times and text fields about a key, its device, its reservation and its vendor. It also declares
 * three string constants for other code to use. It has no behaviour of its own.
 */
using System;

namespace DALVIREN.Droid.MobileKeys
{
    public class DeviceKeyDetail
    {
        /// <summary>
        /// Each constant's value is identical to its own name.
        /// </summary>
        public const string ONLY_KEY = "ONLY_KEY";
        public const string ALL_KEYS_OF_GUEST = "ALL_KEYS_OF_GUEST";
        public const string ALL_KEYS_OF_RESERVATION = "ALL_KEYS_OF_RESERVATION";

        /// <summary>
        /// Every property is nullable or a reference type, so fields missing from a source stay
        /// null instead of defaulting to zero, false or MinValue.
        /// </summary>
        public int? AccessId { get; set; }
        public bool? IsBlock { get; set; }
        public DateTime? CreateTime { get; set; }
        public string Description { get; set; }
        public string DeviceId { get; set; }
        public string DeviceKeyName { get; set; }
        public string DeviceType { get; set; }
        public bool? Expire { get; set; }
        public bool? ForMultilDoor { get; set; }
        public DateTime? ExpireTime { get; set; }
        public DateTime? MaxExpireTime { get; set; }
        public string KeyCredentialId { get; set; }
        public string MemberId { get; set; }
        public string RemoveReason { get; set; }
        public string ReservationId { get; set; }
        public int? RmsClientId { get; set; }
        public string RoomAssigned { get; set; }
        public string Status { get; set; }
        public string UpdateKeyType { get; set; }
        public string VendorCode { get; set; }
        public long? VisionlineId { get; set; }
        public string PropertyId { get; set; }
        public bool? FromObmenex { get; set; }
        public DeviceKeyDetail()
        {
        }
    }
}
