/*
 * Callbacks to open an email client for an address or a URL in an external browser.
 */
namespace DALVIREN.Droid.Activities
{
    public interface IBannerLearnMoreActivity
    {
        void OpenEmailClient(string tomail);
        void OpenExternalBrowser(string Url);
    }
}
