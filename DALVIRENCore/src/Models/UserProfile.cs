/*
 * Holds a user profile as string fields named as in the data and adds three computed values.
 * Nothing is cached, so each read recomputes from the raw fields.
 */
using System;
using System.Globalization;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Helpers;

namespace DALVIREN.Core.Models
{
    public class UserProfile
    {
        public string lastName { get; set; }
        public string contactNumber { get; set; }
        public string countryOfResidence { get; set; }
        public string companyName { get; set; }
        public string accountType { get; set; }
        public string joinDate { get; set; }
        public string email { get; set; }
        public string dob { get; set; }
        public string memberId { get; set; }
        public string companyEmailAddress { get; set; }
        public string salutation { get; set; }
        public string firstName { get; set; }
        public string displayName { get; set; }
        public string mobileNumber { get; set; }
        public string genderCode { get; set; }
        public string nationality { get; set; }
        public string euResident { get; set; }
        /// <summary>
        /// Parses dob with the invariant culture and formats it as "dd MMM yyyy" in the current
        /// culture. Under English, "1990-03-05" gives "05 Mar 1990". Any failure, including a null
        /// dob, is logged and returns an empty string.
        /// </summary>
        public string BirthDate
        {
            get
            {
                string returnDate = "";
                try
                {
                    returnDate = DateTime.Parse(this.dob, CultureInfo.InvariantCulture, DateTimeStyles.None).ToString("dd MMM yyyy");
                    return returnDate;
                }
                catch (Exception ex)
                {
                    DALVIRENLoger.Write(ex.ToString(), false);
                    return returnDate;
                }
            }
        }
        /// <summary>
        /// Both flags compare the lowercased enum name with accountType, so "MEMBER" counts as a
        /// member. A null accountType matches neither.
        /// </summary>
        public bool IsMember
        {
            get
            {
                if (AccountType.Member.ToString().ToLower() == accountType?.ToLower())
                    return true; 
                else
                    return false; 
            }
        }

        public bool IsCompanyRepresentative
        {
            get
            {
                if (AccountType.Representative.ToString().ToLower() == accountType?.ToLower())
                    return true;
                else
                    return false; 
            }
        }
    }
}
