/*
 * Holds only string fields for account details, dates, flags and identity values included, so
 * nothing here checks their format.
 */
namespace DALVIREN.Core.Models
{
    public class AccountDetailsIntput
    {
        public string messageId { get; set; }
        public string memberId { get; set; }
        public string displayName { get; set; }
        public string salutation { get; set; }
        public string firstName { get; set; }
        public string lastName { get; set; }
        public string dateOfBirth { get; set; }
        public string mobileNumber { get; set; }
        public string companyName { get; set; }
        public string countryOfResidence { get; set; }
        public string nationality { get; set; }
        public string companyEmailAddress { get; set; }
        /// <summary>
        /// The EU residency value is a string, not a bool, so it goes through exactly as assigned.
        /// </summary>
        public string euResident { get; set; }
    }
}
