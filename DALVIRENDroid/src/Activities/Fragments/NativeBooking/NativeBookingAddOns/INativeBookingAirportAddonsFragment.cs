/*
 * Updates the airport add-ons with a total amount supplied as a string.
 */
namespace DALVIREN.Droid.Activities.Fragments.NativeBooking.NativeBookingAddOns
{
    public interface INativeBookingAirportAddonsFragment
    {
        void UpdateAirportAddons(string totalAmount);
    }
}
