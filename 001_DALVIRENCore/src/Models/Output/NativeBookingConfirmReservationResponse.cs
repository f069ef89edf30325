namespace DALVIREN.Core.Models.Output
{
    public class NativeBookingConfirmReservationResponse
    {
    }
}
