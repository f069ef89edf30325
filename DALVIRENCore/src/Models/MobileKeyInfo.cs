namespace DALVIREN.Core.Models
{
  /// <summary>
  /// Generic mobie key saved on boarding device
  /// </summary>
  public class MobileKeyInfo
  {
      /// <summary>
      /// Links a stored key to its reservation and the endpoint it was issued to.
      /// </summary>
      public CurrentReservation Reservation { get; set; }
      public string Endpoint { get; set; }
    public string MobileKeyCode { get; set; }
  }
}
