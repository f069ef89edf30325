/*
 * Tells the continue-as-guest host that sign-in finished successfully.
 */
namespace DALVIREN.Droid.Activities.Fragments.NativeBooking
{
    public interface INativeBookingContinueAsGuestFragment
    {
        void SuccessfullSignIn();
    }
}
