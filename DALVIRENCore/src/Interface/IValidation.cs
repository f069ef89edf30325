/*
 * Yes/no checks for password, email, person name, referral code and name, each returning a bool.
 */
using System;

namespace DALVIREN.Core.Interface
{
    public interface IValidation
    {
        bool IsValidPassword(String password);

        bool IsValidEmail(string email);

        bool IsValidPersonName(string personName);

        bool ValidReferralCode(string referralCode);

        bool IsValidName(string personName);
        
    }
}
