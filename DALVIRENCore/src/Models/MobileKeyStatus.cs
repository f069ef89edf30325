/*
 * Tracks one reservation's mobile-key state and compares it with label strings.
 * BaseMobileKeyStatus holds member and endpoint details, and MobileKeyStatus adds the reservation,
 * room and key status. Two matchers test whether a label belongs to this reservation. Two updaters
 * change MobileKeyNo only when a label carries a higher number, so those methods never lower it.
 */
using DALVIREN.Core.Configurations;
using System.Collections.Generic;

namespace DALVIREN.Core.Models
{
    public class BaseMobileKeyStatus
    {
        public string MemberId { get; set; }
        public string EndPoint { get; set; }
        public string InvitationCode { get; set; }
        public bool IsEndPointSetup { get; set; }
        public string MobileKeyNo { get; set; }
        public List<int> MobileKeyCredentialId { get; set; }
    }
    
    public class MobileKeyStatus : BaseMobileKeyStatus
    {        
        public string ConfirmationNumber { get; set; }
        public string PropertyCode { get; set; }
        public string RoomNo { get; set; }
        public string PmsResId { get; set; }
        public bool IsMobileKeyIssued { get; set; }
        public MobileKeyStatusType CurrentKeyStatus { get; set; }
        public MobileKeyAction KeyAction { get; set; }

        /// <summary>
        /// Label form room:...:property. For example RoomNo "0512" becomes "512", and a label
        /// "512:x:P1" matches PropertyCode P1. One of the room field's comma-separated doors must
        /// equal the room number, so room 12 does not match 512. Throws if RoomNo is not numeric.
        /// </summary>
        internal bool MatchKey(string labelKey)
        {
            bool isSameRoomNoKey = false;
            string[] strArray = labelKey.Split(':');

            if (strArray.Length != 0)
            {
                string roomNo = System.Convert.ToInt32(this.RoomNo).ToString();
                // The property test is a substring search for a colon followed by PropertyCode
                // anywhere in the label.
                isSameRoomNoKey = System.Array.Exists(strArray[0].Split(','), door => door.Trim().Equals(roomNo)) && labelKey.Contains(":" + this.PropertyCode);
            }

            return isSameRoomNoKey;
        }

        /// <summary>
        /// Reads the label as newline-separated "Name: Value" lines and matches only when
        /// RoomNumber equals RoomNo and ReservationNumber equals PmsResId exactly, with no numeric
        /// normalisation. Example: "RoomNumber: 0512\nReservationNumber: 998" matches RoomNo "0512"
        /// with PmsResId "998", but not RoomNo "512".
        /// </summary>
        internal bool MatchSafflokKey(string labelKey)
        {
            bool result = false;
            string[] strArray = labelKey.Split(':');
            Dictionary<string, string> info = new Dictionary<string, string>();
            var lstKeyValue = labelKey.Split('\n');
            foreach (var item in lstKeyValue)
            {
                System.Console.WriteLine("splitted string  == " +item);
                if (item.Contains(":"))
                {
                    // Only the text between the first and second colon is kept as the value, and a
                    // repeated name makes Add throw ArgumentException.
                    info.Add(item.Split(':')[0].Trim(), item.Split(':')[1].Trim());
                }
            }

            if(info.ContainsKey("RoomNumber") && 
                info["RoomNumber"].Trim().Equals(this.RoomNo) && 
                info.ContainsKey("ReservationNumber") && 
                info["ReservationNumber"].Trim().Equals(this.PmsResId))
            {
                result = true;
            }

            return result;
        }
        /// <summary>
        /// Takes the third colon-separated field as the key number. Example: label "512:x:7" with
        /// MobileKeyNo "5" stores "7" and returns true, while "512:x:3" leaves it unchanged. A null
        /// MobileKeyNo converts to 0, and a non-numeric field throws FormatException.
        /// </summary>
        internal bool UpdateMobiKeyNoFromComponent(string labelKey)
        {
            bool isKeyNoUpdated = false;
            string[] labelParts = labelKey.Split(':');
            if (labelParts != null && labelParts.Length > 2)
            {
                long labelKeyNo = System.Convert.ToInt64(labelParts[2]);
                var currMobKeyNo = System.Convert.ToInt64(this.MobileKeyNo);
                if (labelKeyNo > currMobKeyNo)
                {
                    this.MobileKeyNo = labelParts[2];
                    isKeyNoUpdated = true;
                }
            }

            return isKeyNoUpdated;
        }

        /// <summary>
        /// Same rule with the whole label as the number. The label text is stored as given, so
        /// "007" keeps its leading zeros.
        /// </summary>
        internal bool UpdateMobiKeyNoFromLabel(string labelKey)
        {
            bool isKeyNoUpdated = false;
            long labelKeyNo = System.Convert.ToInt64(labelKey);
            var currMobKeyNo = System.Convert.ToInt64(this.MobileKeyNo);

            if (labelKeyNo > currMobKeyNo)
            {
                this.MobileKeyNo = labelKey;
                isKeyNoUpdated = true;
            }

            return isKeyNoUpdated;
        }
    }
}
