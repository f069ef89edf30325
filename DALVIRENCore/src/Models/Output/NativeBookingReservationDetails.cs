/*
 * Declares a reservation details class with no properties; it serializes to an empty JSON object.
 */
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    public class NativeBookingReservationDetails
    {
    }
}
