/*
 * Carries the guest form to and from JSON under Newtonsoft.Json names. Every field is a settable
 * string, flag or list with no checks, so empty or mismatched input passes through unchanged.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    /// <summary>
    /// The guest a booking is made for, as typed on the guest details form.
    /// </summary>
    public class GuestInformation
    {
        [JsonProperty("resGuestId")]
        public string ResGuestId { get; set; }

        [JsonProperty("salutation")]
        public string Salutation { get; set; }

        [JsonProperty("givenName")]
        public string GivenName { get; set; }

        [JsonProperty("surname")]
        public string Surname { get; set; }

        [JsonProperty("email")]
        public string Email { get; set; }

        /// <summary>
        /// "code|number", e.g. "+65|91234567"; ContactNumberCode and PhoneNumber hold the parts.
        /// </summary>
        [JsonProperty("mobileNumber")]
        public string MobileNumber { get; set; }

        /// <summary>
        /// These are the parts of MobileNumber, and nothing here keeps them in step with it:
        /// setting one does not update the others.
        /// </summary>
        [JsonProperty("contactNumberCode")]
        public string ContactNumberCode { get; set; }

        [JsonProperty("phoneNumber")]
        public string PhoneNumber { get; set; }

        [JsonProperty("countryOfResidence")]
        public string CountryOfResidence { get; set; }

        [JsonProperty("countryCode")]
        public string CountryCode { get; set; }

        [JsonProperty("address")]
        public string Address { get; set; }

        /// <summary>
        /// Password and ReEnterPassword are separate values that the model never compares, so any
        /// match check must be done by the caller.
        /// </summary>
        [JsonProperty("password")]
        public string Password { get; set; }

        [JsonProperty("reEnterPassword")]
        public string ReEnterPassword { get; set; }

        [JsonProperty("referralCode")]
        public string ReferralCode { get; set; }

        /// <summary>
        /// A plain flag that reads false when the JSON omits it.
        /// </summary>
        [JsonProperty("isJoinDALVIREN")]
        public bool IsJoinDALVIREN { get; set; }

        /// <summary>
        /// Reads null, not an empty list, when the JSON omits it.
        /// </summary>
        [JsonProperty("offers")]
        public List<string> Offers { get; set; }
    }
}
