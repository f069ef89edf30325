/*
 * Holds a guest's registration details as Newtonsoft.Json writes them, each property under the
 * camel-case key of its JsonProperty attribute. Every field is a string except Offers, which is a
 * list of strings. The type itself checks nothing, so empty or missing values pass through as they
 * are, and fields left unset are written as null.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Inpute
{
    public class GuestInformationForRegisterInput
    {
        [JsonProperty("salutation")]
        public string Salutation { get; set; }

        [JsonProperty("firstName")]
        public string FirstName { get; set; }

        [JsonProperty("lastName")]
        public string LastName { get; set; }

        [JsonProperty("email")]
        public string Email { get; set; }

        [JsonProperty("phoneNumber")]
        public string PhoneNumber { get; set; }

        [JsonProperty("mobileNumber")]
        public string MobileNumber { get; set; }

        [JsonProperty("countryOfResidence")]
        public string CountryOfResidence { get; set; }

        [JsonProperty("address")]
        public string Address { get; set; }

        [JsonProperty("offers")]
        public List<string> Offers { get; set; }

        [JsonProperty("action")]
        public string Action { get; set; }

        [JsonProperty("password")]
        public string Password { get; set; }
    }
}
