/*
 * Callbacks for managing a reservation: edit a listed item by its position, or update the airport
 * transfer flight number and arrival time.
 */
namespace DALVIREN.Droid.Activities.Fragments.NativeBooking
{
    public interface INativeBookingManageReservtionFragment
    {
        void EditDetailsPerItemClick(int position);
        void UpdateAirportTransferDetails(string FlightNo,string ArrivalTime);
    }
}
