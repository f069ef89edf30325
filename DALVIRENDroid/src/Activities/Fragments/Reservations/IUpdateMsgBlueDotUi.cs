/*
 * Asks the implementer to refresh the blue dot indicator for messages.
 */
namespace DALVIREN.Droid.Activities.Fragments.Reservations
{
    public interface IUpdateMsgBlueDotUi
    {
        void UpdateBlueDot();
    }
}
