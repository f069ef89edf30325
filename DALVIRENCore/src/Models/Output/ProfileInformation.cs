/*
 * Nested Newtonsoft.Json models for a member profile response. ProfileInfo is the root that holds
 * "profile", and Profile groups the personal, contact and company sections. Each value, dates of
 * birth and joining included, is kept as a raw string with no parsing or checks.
 */
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    public class ProfileInformation
    {
        /// <summary>
        /// This is the deserialization root; a response without a "profile" key leaves Profile
        /// null.
        /// </summary>
        public class ProfileInfo
        {
            [JsonProperty("profile")]
            public Profile Profile { get; set; }

        }

        public class Profile
        {
            [JsonProperty("messageId")]
            public string MessageId { get; set; }

            /// <summary>
            /// The key is written as "Personal", unlike its camelCase siblings. Json.NET's
            /// case-insensitive matching on read still accepts "personal".
            /// </summary>
            [JsonProperty("Personal")]
            public Personal Personal { get; set; }

            [JsonProperty("contactDetails")]
            public ContactDetails ContactDetails { get; set; }

            [JsonProperty("companyDetails")]
            public CompanyDetails CompanyDetails { get; set; }

        }

        public class CompanyDetails
        {
            [JsonProperty("companyName")]
            public string CompanyName { get; set; }

            [JsonProperty("companyEmailAddress")]
            public string CompanyEmailAddress { get; set; }

        }

        public class ContactDetails
        {
            [JsonProperty("contactNumber")]
            public string ContactNumber { get; set; }

            [JsonProperty("email")]
            public string Email { get; set; }

            [JsonProperty("countryOfResidence")]
            public string CountryOfResidence { get; set; }

            [JsonProperty("mobileNumber")]
            public string MobileNumber { get; set; }
        }

        public class Personal
        {
            [JsonProperty("salutation")]
            public string Salutation { get; set; }

            [JsonProperty("firstName")]
            public string FirstName { get; set; }

            [JsonProperty("lastName")]
            public string LastName { get; set; }

            /// <summary>
            /// The date of birth and join date are raw strings, and any formatting or date maths is
            /// left to the caller.
            /// </summary>
            [JsonProperty("dob")]
            public string Dob { get; set; }

            [JsonProperty("nationality")]
            public string Nationality { get; set; }

            [JsonProperty("memberId")]
            public string MemberId { get; set; }

            [JsonProperty("joinDate")]
            public string JoinDate { get; set; }

            [JsonProperty("gender")]
            public string Gender { get; set; }

            [JsonProperty("accountType")]
            public string AccountType { get; set; }
        }
    }
}
