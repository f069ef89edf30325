/*
 * Holds the credentials and tokens for a password change: two tokens, an action, an email, and the
 * old and new passwords.
 */
using Newtonsoft.Json;

namespace DALVIREN.Core.Models
{
    public class ChangePassInput
    {
        public string sysToken { get; set; }
        public string token { get; set; }
        public string action { get; set; }
        public string email { get; set; }
        public string oldPassword { get; set; }
        public string newPassword { get; set; }
    }
}
