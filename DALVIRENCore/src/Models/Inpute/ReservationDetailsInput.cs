/*
 * Details request for one reservation, serialized under its own lowercase property names since no
 * attributes are set; calculateCharges is a boolean and reservationStatus an array of strings.
 */
using System.Collections.Generic;

namespace DALVIREN.Core.Models.Inpute
{
    public class ReservationDetailsInput
    {
        public string messageId { set; get; }
        public string memberId { set; get; }
        public string pmsMemberId { set; get; }
        public string confirmationNumber { set; get; }
        public string pmsId { set; get; }
        public string checkinDate { set; get; }
        public string checkoutDate { set; get; }
        public string propertyCode { set; get; }
        public bool calculateCharges { set; get; }
        public string language { set; get; }
        public string currency { set; get; }
        public List<string> reservationStatus { set; get; }
    }
}
