/*
 * Carries an action and an email as public fields, with no logic.
 */
namespace DALVIREN.Core.Models
{
    public class UserEmailExistInputModel
    {
        public string action;
        public string email;
        public UserEmailExistInputModel()
        {
        }
    }
}
