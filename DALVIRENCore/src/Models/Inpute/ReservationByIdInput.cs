/*
 * Two reservation lookup bodies: ReservationByNameInput uses explicit camelCase JSON keys and
 * typed flags, while ReservationByIdInput has no attributes and is serialized under its lowercase
 * property names, with every value as a string.
 */
using System.Collections.Generic;

namespace DALVIREN.Core.Models.Inpute
{
    public class ReservationByNameInput
    {
        [Newtonsoft.Json.JsonProperty("messageId")]
        public string MessageId { set; get; }
        [Newtonsoft.Json.JsonProperty("checkinDate")]
        public string CheckinDate { set; get; }
        [Newtonsoft.Json.JsonProperty("checkoutDate")]
        public string CheckoutDate { set; get; }
        [Newtonsoft.Json.JsonProperty("firstName")]
        public string FirstName { set; get; }
        [Newtonsoft.Json.JsonProperty("lastName")]
        public string LastName { set; get; }

        [Newtonsoft.Json.JsonProperty("memberFirstName")]
        public string MemberFirstName { set; get; }
        [Newtonsoft.Json.JsonProperty("memberLastName")]
        public string MemberLastName { set; get; }

        [Newtonsoft.Json.JsonProperty("email")]
        public string Email { set; get; }
        [Newtonsoft.Json.JsonProperty("propertyCode")]
        public string PropertyCode { set; get; }
        [Newtonsoft.Json.JsonProperty("calculateCharges")]
        public bool CalculateCharges { set; get; }
        [Newtonsoft.Json.JsonProperty("language")]
        public string Language { set; get; }
        [Newtonsoft.Json.JsonProperty("currency")]
        public string Currency { set; get; }
        [Newtonsoft.Json.JsonProperty("memberId")]
        public string MemberId { set; get; }

        [Newtonsoft.Json.JsonProperty("pmsMemberId")]
        public string PmsMemberId { set; get; }
        /// <summary>
        /// A list of status strings here, so the JSON value is an array; ReservationByIdInput sends
        /// reservationStatus as a single string.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("reservationStatus")]
        public List<string> ReservationStatus { set; get; }
    }

    /// <summary>
    /// With no JsonProperty attributes the property names are the JSON keys, so renaming one
    /// changes the request sent.
    /// </summary>
    public class ReservationByIdInput
    {
        public string messageId { set; get; }
        public string memberId { set; get; }

        public string confirmationNumber { set; get; }
        public string pmsId { set; get; }
        public string checkinDate { set; get; }
        public string checkoutDate { set; get; }

        public string propertyCode { set; get; }

        /// <summary>
        /// Declared as string, unlike the bool in ReservationByNameInput, so it is serialized as a
        /// JSON string rather than a boolean.
        /// </summary>
        public string calculateCharges { set; get; }
        public string language { set; get; }
        public string reservationStatus { set; get; }
        public string currency { set; get; }

        public string channel { set; get; }
    }
}
