/*
 * Asks the calendar host to refresh the check-in and check-out dates it shows.
 */
namespace DALVIREN.Droid.Activities.Fragments.NativeBooking.NativeBookingCalender
{
    public interface INativeBookingCalenderFragment
    {
        void UpdateCalenderCheckInChekoutDate();
    }
}
