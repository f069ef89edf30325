/*
 * Called when the user taps the retry button in a Safflok dialog.
 */
namespace DALVIREN.Droid.CustomRenderers
{
    public interface ISafflokRetryDialogListener
    {
        void RetryButtonClick();
    }
}
