/*
 * Registration form payload for a member: identity, birth date, contact, address, emergency
 * contact, passport and visa details, all as strings, plus a list of ids under pmsId and a
 * property logo. Each property is written under the key named in its JsonProperty attribute.
 */
using System.Collections.Generic;

namespace DALVIREN.Core.Models.Inpute
{
    public class SubmitRegisterFormInput
    {
        public SubmitRegisterFormInput()
        {
            // Initialized to an empty list so callers can add ids without a null check and an
            // untouched form sends an empty array.
            PmdId = new List<string>();
        }
        [Newtonsoft.Json.JsonProperty("memberId")]
        public string MemberId { set; get; }
        [Newtonsoft.Json.JsonProperty("messageId")]
        public string MessageId { set; get; }
        [Newtonsoft.Json.JsonProperty("pmsMemberId")]
        public string PmsMemberId { set; get; }

        /// <summary>
        /// PmdId is the C# name but the JSON key is pmsId, so the request body carries pmsId.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("pmsId")]
        public List<string> PmdId { set; get; }


        [Newtonsoft.Json.JsonProperty("firstName")]
        public string FirstName { set; get; }

        [Newtonsoft.Json.JsonProperty("lastName")]
        public string LastName { set; get; }

        [Newtonsoft.Json.JsonProperty("countryOfResidence")]
        public string CountryOfResidence { set; get; }

        [Newtonsoft.Json.JsonProperty("propertyCode")]
        public string PropertyCode { set; get; }


        /// <summary>
        /// Dates such as birthDay and visaExpire are plain strings here, so their format is
        /// whatever the caller puts in; nothing in this class parses or checks them.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("birthDay")]
        public string BirthDay { set; get; }

        [Newtonsoft.Json.JsonProperty("phoneNumber")]
        public string PhoneNumber { set; get; }

        [Newtonsoft.Json.JsonProperty("email")]
        public string Email { set; get; }

        [Newtonsoft.Json.JsonProperty("streetNameAndNumber")]
        public string StreetNameAndNumber { set; get; }

        [Newtonsoft.Json.JsonProperty("unitOrApartment")]
        public string UnitOrApartment { set; get; }

        [Newtonsoft.Json.JsonProperty("city")]
        public string City { set; get; }

        [Newtonsoft.Json.JsonProperty("postalCode")]
        public string PostalCode { set; get; }

        [Newtonsoft.Json.JsonProperty("country")]
        public string Country { set; get; }

        /// <summary>
        /// The emergency contact fields are independent strings; none is required by this class.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("emergencyFirstName")]
        public string EmergencyFirstName { set; get; }

        [Newtonsoft.Json.JsonProperty("emergencyLastName")]
        public string EmergencyLastName { set; get; }

        [Newtonsoft.Json.JsonProperty("emergencyPhoneNumber")]
        public string EmergencyPhoneNumber { set; get; }

        [Newtonsoft.Json.JsonProperty("relationship")]
        public string Relationship { set; get; }

        [Newtonsoft.Json.JsonProperty("passport")]
        public string Passport { set; get; }

        [Newtonsoft.Json.JsonProperty("nationality")]
        public string Nationality { set; get; }

        [Newtonsoft.Json.JsonProperty("visaNumber")]
        public string VisaNumber { set; get; }

        [Newtonsoft.Json.JsonProperty("visaExpire")]
        public string VisaExpire { set; get; }

        [Newtonsoft.Json.JsonProperty("propertyLogo")]
        public string PropertyLogo { set; get; }

    }
}
