using System;

namespace DALVIREN.Core.Interface
{
    /// <summary>
    /// Input checks on raw user text. Each returns true only when the text passes.
    /// </summary>
    public interface IValidation
    {
        bool IsValidPassword(String password);

        bool IsValidEmail(string email);

        bool IsValidPersonName(string personName);

        /// <summary>
        /// The parameter is named passWord, but the value checked is a referral code.
        /// </summary>
        bool ValidReferralCode(string passWord);

        bool IsValidName(string personName);
        
    }
}
