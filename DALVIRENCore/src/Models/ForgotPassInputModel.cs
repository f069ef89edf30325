/*
 * Holds an action and an email in public fields, not properties.
 */
namespace DALVIREN.Core.Models
{
    public class ForgotPassInputModel
    {
        public string action;
        public string email;
    }
}
