/*
 * Request for several reservations at once; the id list carries an explicit ReservationIDs key
 * while the other properties use their lowercase names as keys.
 */
using System.Collections.Generic;

namespace DALVIREN.Core.Models.Inpute
{
    public class ReservationsInput
    {
        public ReservationsInput()
        {
            ReservationIDs = new List<ReservationId>();
        }
        public string messageId { set; get; }
        public string email { set; get; }
        public string language { set; get; }
        public string currency { set; get; }

        [Newtonsoft.Json.JsonProperty("ReservationIDs")]
        public List<ReservationId> ReservationIDs { set; get; }

        public string memberId { set; get; }
       
    }
}
