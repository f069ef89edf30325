using System.Text.RegularExpressions;
using DALVIREN.Core.Interface;

namespace DALVIREN.Core.Services
{
    /// <summary>
    /// The app's input rules: passwords of at least 8 characters, one @ address per email, names
    /// of letters, spaces, apostrophes, dots and hyphens, referral codes of letters and digits.
    /// </summary>
    public class ValidationManager : IValidation
    {
        const int PasswordMinLength = 8;
        static readonly Regex EmailRegex = new Regex(@"^[^@\s]+@[^@\s]+\.[^@\s]+$");
        static readonly Regex NameRegex = new Regex(@"^[\p{L}\p{M}][\p{L}\p{M} '.\-]*$");
        static readonly Regex ReferralCodeRegex = new Regex(@"^[A-Za-z0-9]+$");

        public bool IsValidPassword(string password)
        {
            return !string.IsNullOrEmpty(password) && password.Length >= PasswordMinLength;
        }

        public bool IsValidEmail(string email)
        {
            return !string.IsNullOrEmpty(email) && EmailRegex.IsMatch(email.Trim());
        }

        public bool IsValidPersonName(string personName)
        {
            return IsValidName(personName);
        }

        public bool ValidReferralCode(string referralCode)
        {
            return !string.IsNullOrEmpty(referralCode) && ReferralCodeRegex.IsMatch(referralCode.Trim());
        }

        public bool IsValidName(string personName)
        {
            return !string.IsNullOrWhiteSpace(personName) && NameRegex.IsMatch(personName.Trim());
        }
    }
}
