// Stand-in for the lock status-payload readers of the app's ASSA ABLOY binding (DroidLibMobileKey.Additions, the
// extension methods AssaMobikeyService calls on OpeningResult.GetStatusPayload()). With no lock in reach no payload
// arrives; one the host hands in is not decoded here: it never reads as an unlock and its fields show as hex.
using System;

namespace DroidLibMobileKey.Additions
{
    public static class StatusPayloadExtensions
    {
        public static bool ContainsData(this byte[] payload) => payload != null && payload.Length > 0;

        public static bool DidUnlock(this byte[] payload) => false;

        public static string UnlockReason(this byte[] payload) => Undecoded(payload);

        public static string DetailedUnlockReason(this byte[] payload) => Undecoded(payload);

        public static string DetailedDidNotUnlockReason(this byte[] payload) => Undecoded(payload);

        public static string DoorId(this byte[] payload) => Undecoded(payload);

        public static string RFU(this byte[] payload) => Undecoded(payload);

        public static string ReaderBatteryStatus(this byte[] payload) => Undecoded(payload);

        public static string AccessControlSystem(this byte[] payload) => Undecoded(payload);

        static string Undecoded(byte[] payload) => "undecoded payload " + (payload == null ? "null" : BitConverter.ToString(payload));
    }
}
