namespace DALVIREN.Core.Models
{
    /// <summary>
    /// A room the guest is checked in to, as listed for a new service request.
    /// </summary>
    public class EnServiceRequestRoomCheckIn
    {
    }
}
