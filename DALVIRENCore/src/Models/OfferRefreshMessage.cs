namespace DALVIREN.Core.Models
{
    /// <summary>
    /// Published when the offers must be fetched again, e.g. after the language changed.
    /// </summary>
    public class OfferRefreshMessage
    {
    }
}
