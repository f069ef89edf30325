/*
 * Asks the upcoming reservation detail host to update its status bar colour.
 */
namespace DALVIREN.Droid.Activities.Fragments.Reservations
{
    public interface IUpcomingDetailUpdateStatusBar
    {
        void UpdateStatusBarColor();
    }
}
