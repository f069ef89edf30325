/*
 * Holds an action and a mobile number in public fields.
 */
namespace DALVIREN.Core.Models
{
    public class UserExistInputModel
    {
        public string action;
        public string mobileNumber;
    }
}
