/*
 * Holds registration fields: identity, contact, password, company, referral code, nationality and
 * offers.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace DALVIREN.Core.Models
{
    public class RegisterInput
    {
        public string sysToken { get; set; }
        public string action { get; set; }
        public string salutation { get; set; }
        public string firstName { get; set; }
        public string lastName { get; set; }
        public string displayName { get; set; }
        public string email { get; set; }
        public string mobileNumber { get; set; }
        public string dob { get; set; }
        public string password { get; set; }
        public string registrationType { get; set; }
        /// <summary>
        /// Offers are a list of strings that stays null unless assigned.
        /// </summary>
        public List<string> offers { get; set; }
        public string countryOfResidence { get; set; }
        public string contactNumber { get; set; }
        public string companyName { get; set; }
        public string companyEmailAddress { get; set; }
        public string referralCode { get; set; }
        public string nationality { get; set; }
        /// <summary>
        /// This is the only bool and the only PascalCase name here. Default Json.NET serialization
        /// writes it under this exact name.
        /// </summary>
        public bool IsTermsNConditionAgree { get; set; }
        /// <summary>
        /// EU residency stays a string, as it does in AccountDetailsIntput.
        /// </summary>
        public string euResident { get; set; }
    }
}
