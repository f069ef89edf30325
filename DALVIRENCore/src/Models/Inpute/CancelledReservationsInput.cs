/*
 * Request model for cancelled reservations; every field, including the start and end page bounds,
 * is a plain string.
 */
namespace DALVIREN.Core.Models.Inpute
{
    public class CancelledReservationsInput
    {
        public string messageId { get; set; }
        public string memberId { get; set; }
        public string language { get; set; }
        public string currency { get; set; }
        public string startPage { get; set; }
        public string endPage { get; set; }
    }
}
