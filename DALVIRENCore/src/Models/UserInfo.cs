/*
 * Pairs a token, refresh token and expiry string with a UserProfile.
 */
namespace DALVIREN.Core.Models
{
    public class UserInfo
    {
        public string tokenExpiry { get; set; }
        public string token { get; set; }
        public string refreshToken { get; set; }
		public UserProfile profile { get; set; }
    }
}
