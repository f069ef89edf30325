/*
 * Click callbacks from price breakdown rows, each identifying the tapped row by its list position.
 */
namespace DALVIREN.Droid.Activities.Fragments.NativeBooking.NativeBookingPriceBreakDown
{
    public interface INativeBookingPriceBreakDownFragment
    {
        void ChargesPerItemClick(int position);
        void ReedemedDalvirenPointsClick(int position);
    }
}
