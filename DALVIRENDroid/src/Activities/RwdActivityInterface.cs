/*
 * Callbacks for web view back or forward moves and for showing popups from a data string.
 */
namespace DALVIREN.Droid.Activities
{
    public interface RWDActivityInterface
    {
        void OnWebViewMoveBackForward();
        void ShowPopupsonActivity(string data);
    }
}
