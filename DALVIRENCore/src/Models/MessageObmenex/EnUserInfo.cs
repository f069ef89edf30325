/*
 * User session data: social login ids, credentials, a token with its expiry, and the member
 * profile. It also has a CurrentPropertyId, which has no DataMember attribute.
 */
using System;
using System.Runtime.Serialization;
namespace DALVIREN.Core.Models.MessageObmenex
{
    public class EnUserInfo
    {
        /// <summary>
        /// Backing field for Profile. The property only passes values through, so the stored
        /// EnProfile instance is shared with whoever assigned it.
        /// </summary>
        private EnProfile _profile;
 
        public EnUserInfo()
        {
        }

        [DataMember(Name = "provideId", EmitDefaultValue = false)]
        public string ProviderId { get; set; }

        [DataMember(Name = "socialId", EmitDefaultValue = false)]
        public string SocialId { get; set; }

        [DataMember(Name = "socialToken", EmitDefaultValue = false)]
        public string SocialToken { get; set; }

        [DataMember(Name = "username", EmitDefaultValue = false)]
        public string Username { get; set; }

        [DataMember(Name = "password", EmitDefaultValue = false)]
        public string Password { get; set; }

        [DataMember(Name = "token", EmitDefaultValue = false)]
        public string Token { get; set; }

        /// <summary>
        /// A non-nullable DateTime, so an unset expiry reads as DateTime.MinValue rather than null.
        /// </summary>
        [DataMember(Name = "tokenExpiry", EmitDefaultValue = false)]
        public DateTime TokenExpiry { get; set; }

        [DataMember(Name = "profileDto", EmitDefaultValue = false)]
        public EnProfile Profile
        {
            get
            {
                return _profile;
            }

            set
            {
                _profile = value;
            }
        }

        public string CurrentPropertyId { get; set; }
    }
    
}
