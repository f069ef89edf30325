using DALVIREN.Core.Configurations;

namespace DALVIREN.Core.Models.Output
{
    /// <summary>
    /// Messenger message asking the reservation list of ReservationType to reload; ForceRefresh
    /// reloads from the service rather than from the stored list.
    /// </summary>
    public class ReservationRefreshMessage
    {
        public bool CanRefresh { get; set; }
        public bool ForceRefresh { get; set; }
        public ReservationType ReservationType { get; set; }
    }
}
