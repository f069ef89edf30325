/*
 * Same shape as the breakfast contract: a string total sent to the add-ons fragment.
 */
namespace DALVIREN.Droid.Activities.Fragments.NativeBooking.NativeBookingAddOns
{
    public interface ICleaningAddOnsFragment
    {
        void updateAddonsFragment(string totalAmount);
    }
}
