/*
 * Declares an empty class that has only a parameterless constructor and no behaviour.
 */
namespace DALVIREN.Droid.Activities.Fragments.NativeBooking
{
    public class NativeBookingApartmentSelectionBottomSheet
    {
        public NativeBookingApartmentSelectionBottomSheet()
        {
        }
    }
}
