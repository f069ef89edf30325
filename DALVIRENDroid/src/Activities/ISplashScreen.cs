/*
 * Callback to open the screen for a deep link value, with a referral code.
 */
namespace DALVIREN.Droid.Activities
{
    public interface ISplashScreen
    {
        void NavigateToDeepLinkScreen(string deepLinkValue, string ReferralCode);
    }
}
