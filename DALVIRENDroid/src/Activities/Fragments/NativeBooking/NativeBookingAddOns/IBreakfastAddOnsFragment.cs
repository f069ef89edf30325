/*
 * Hands the add-ons fragment an updated total amount as a string.
 */
namespace DALVIREN.Droid.Activities.Fragments.NativeBooking.NativeBookingAddOns
{
    public interface IBreakfastAddOnsFragment
    {
        void updateAddonsFragment(string totalAmount);
    }
}
