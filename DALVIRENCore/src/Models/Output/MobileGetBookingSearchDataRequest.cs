/*
 * Request for booking search data that adds nothing to the fields inherited from
 * BaseBookingModelRequest.
 */
namespace DALVIREN.Core.Models.Output
{
    public class MobileGetBookingSearchDataRequest : BaseBookingModelRequest
    {
    }
}
