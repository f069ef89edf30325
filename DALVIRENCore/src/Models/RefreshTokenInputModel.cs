/*
 * Holds an action, the current token and the refresh token.
 */
using Newtonsoft.Json;
namespace DALVIREN.Core.Models
{
    public class RefreshTokenInputModel
    {
        public string action { get; set; }
        public string token { get; set; }
        public string refreshToken { get; set; }
    }
}
