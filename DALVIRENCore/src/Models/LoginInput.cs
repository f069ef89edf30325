/*
 * Holds a system token, an action, an email and a password.
 */
namespace DALVIREN.Core.Models
{
    public class LoginInput
    {
        public string sysToken { get; set; }
        public string action { get; set; }
        public string email { get; set; }
        public string password { get; set; }
    }
}
