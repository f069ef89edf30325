/*
 * Asks the room add-ons fragment to reload its add-on selection data.
 */
namespace DALVIREN.Droid.Activities.Fragments.NativeBooking.NativeBookingAddOns
{
    public interface INativeBookingRoomAddonsFragment
    {
        void RefreshAddOnsSelectionData();
    }
}
