/*
 * Member profile exchanged as JSON through a DataContract. Only properties marked DataMember are
 * serialized, each under its listed name. With EmitDefaultValue false, null strings, null
 * nullables and false booleans are left out of the output. The static social prefixes and the
 * helper methods are not part of the contract. Clone gives callers a separate copy to edit.
 * GetStringSocialPrefix maps a provider id to a profile URL prefix.
 */
using System;
using System.Dynamic;
using System.Runtime.Serialization;

namespace DALVIREN.Core.Models.MessageObmenex
{
    [DataContract]
    public class EnProfile
    {
        #region Constructors

        /// <summary>
        /// Newtonsoft is told to build instances through this parameterless constructor and then
        /// set the properties from the JSON.
        /// </summary>
        [Newtonsoft.Json.JsonConstructor]
        public EnProfile() { }

        #endregion

        #region Method

        /// <summary>
        /// MemberwiseClone makes a shallow copy. Every instance member here is a string, a bool or
        /// a nullable value type, so changing a property on the clone does not change the original.
        /// </summary>
        public EnProfile Clone()
        {
            return (EnProfile)MemberwiseClone();
        }

        #endregion

        #region Properties
        [DataMember(Name = "avatarVersion", EmitDefaultValue = false)]
        public string AvatarVersion { get; set; }

        [DataMember(Name = "companyEmailAddress", EmitDefaultValue = false)]
        public string CompanyEmailAddress { get; set; }

        [DataMember(Name = "companyName", EmitDefaultValue = false)]
        public string CompanyName { get; set; }


        [DataMember(Name = "countryCode", EmitDefaultValue = false)]
        public string CountryCode { get; set; }

        [DataMember(Name = "countryName", EmitDefaultValue = false)]
        public string CountryName { get; set; }

        [DataMember(Name = "euResident", EmitDefaultValue = false)]
        public string EuResident { get; set; }

        [DataMember(Name = "dob", EmitDefaultValue = false)]
        public string Dob { get; set; }

        [DataMember(Name = "email", EmitDefaultValue = false)]
        public string Email { get; set; }
        [DataMember(Name = "firstName", EmitDefaultValue = false)]
        public string FirstName { get; set; }
        [DataMember(Name = "genderCode", EmitDefaultValue = false)]
        public string GenderCode { get; set; }
        [DataMember(Name = "fullName", EmitDefaultValue = false)]
        public string FullName { get; set; }

        /// <summary>
        /// Nullable, so "not sent" (null, omitted on output) can be told apart from an explicit
        /// false, which is written.
        /// </summary>
        [DataMember(Name = "hasAvatar", EmitDefaultValue = false)]
        public bool? HasAvatar { get; set; }
        [DataMember(Name = "interest", EmitDefaultValue = false)]
        public string Interest { get; set; }
        [DataMember(Name = "jobTitle", EmitDefaultValue = false)]
        public string JobTitle { get; set; }
        [DataMember(Name = "joinDate", EmitDefaultValue = false)]
        public DateTime? JoinDate { get; set; }
        [DataMember(Name = "language", EmitDefaultValue = false)]
        public string Language { get; set; }
        [DataMember(Name = "lastName", EmitDefaultValue = false)]
        public string LastName { get; set; }
        [DataMember(Name = "lastURL", EmitDefaultValue = false)]
        public string LastURL { get; set; }

        [DataMember(Name = "memberId", EmitDefaultValue = false)]
        public string MemberId { get; set; }

        [DataMember(Name = "mobileNumber", EmitDefaultValue = false)]
        public string MobileNumber { get; set; }

        [DataMember(Name = "languages", EmitDefaultValue = false)]
        public string Languages { get; set; }

        [DataMember(Name = "points", EmitDefaultValue = false)]
        public double? Points { get; set; }

        [DataMember(Name = "providerId", EmitDefaultValue = false)]
        public string ProviderId { get; set; }

        /// <summary>
        /// Two contract names, "public" and "isPublic", carry the same value. IsPublic has no
        /// storage of its own and reads and writes Public, so either key in incoming data sets
        /// Public.
        /// </summary>
        [DataMember(Name = "public", EmitDefaultValue = false)]
        public bool? Public { get; set; }

        /// <summary>
        /// Private, but DataMember still puts it in the contract, so it is serialized as "isPublic"
        /// alongside "public".
        /// </summary>
        [DataMember(Name = "isPublic", EmitDefaultValue = false)]
        bool? IsPublic
        {
            set
            {
                Public = value;
            }
            get
            {
                return Public;
            }
        }

        [DataMember(Name = "salutation", EmitDefaultValue = false)]
        public string Salutation { get; set; }

        [DataMember(Name = "totalOfYourStay", EmitDefaultValue = false)]
        public int? TotalOfYourStay { get; set; }

        [DataMember(Name = "userName", EmitDefaultValue = false)]
        public string UserName { get; set; }

        [DataMember(Name = "registrationType", EmitDefaultValue = false)]
        public string RegistrationType { get; set; }

        [DataMember(Name = "token", EmitDefaultValue = false)]
        public string Token { get; set; }


        [DataMember(Name = "memberIdEncryptedMB", EmitDefaultValue = false)]
        public string MemberIdEncryptedMB { get; set; }

        [DataMember(Name = "messageBoadUserName", EmitDefaultValue = false)]
        public string MessageBoardUserName { get; set; }

        /// <summary>
        /// These are mutable public statics shared by all instances. Assigning one changes the
        /// prefix GetStringSocialPrefix returns everywhere.
        /// </summary>
        public static string PrefixFacebook = "https://facebook.com/";
        public static string PrefixInstagram = "https://instagram.com/";
        public static string PrefixWeibo = "https://weibo.com/";
        /// <summary>
        /// Compares providerId case-insensitively against three provider names and returns the
        /// matching prefix, or an empty string if none match. For example, "Instagram" returns
        /// PrefixInstagram and "twitter" returns "". providerId must not be null, because Equals is
        /// called on it.
        /// </summary>
        public static string GetStringSocialPrefix(string providerId)
        {
            string result = "";
            if (providerId.Equals("facebook", StringComparison.OrdinalIgnoreCase))
            {
                result = PrefixFacebook;
            }
            else if (providerId.Equals("instagram", StringComparison.OrdinalIgnoreCase))
            {
                result = PrefixInstagram;
            }
            else if (providerId.Equals("weibo", StringComparison.OrdinalIgnoreCase))
            {
                result = PrefixWeibo;
            }
            return result;
        }

        /// <summary>
        /// A plain bool with EmitDefaultValue false: false is never written, so a reader that gets
        /// no "allowShareFb" key should treat it as false. The same holds for AllowShareInst and
        /// AllowShareWeibo.
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "allowShareFb")]
        public bool AllowShareFb { get; set; }

        [DataMember(Name = "fbUserName", EmitDefaultValue = false)]
        public string FbUserName { get; set; }

        [DataMember(EmitDefaultValue = false, Name = "allowShareInst")]
        public bool AllowShareInst { get; set; }

        [DataMember(Name = "instaUserName", EmitDefaultValue = false)]
        public string InstaUserName { get; set; }

        [DataMember(EmitDefaultValue = false, Name = "allowShareWeibo")]
        public bool AllowShareWeibo { get; set; }

        [DataMember(Name = "weiboId", EmitDefaultValue = false)]
        public string WeiboId { get; set; }

        public bool IsAllowVisibleForSocial(string providerId)
        {
            return false;
        }

        public string ProfileEndPointForSocial(string providerId)
        {
            return "";
        }

        #endregion
    }
}
