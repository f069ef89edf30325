namespace DALVIREN.Core.Models.Output
{
    /// <summary>
    /// The recipient of a voucher bought as a gift.
    /// </summary>
    public class UserDetail
    {
        public string RecipientFirstname { get; set; }
        public string RecipientLastname { get; set; }
        public string RecipentEmail { get; set; }
        public string PersonalisedMessage { get; set; }
    }
}
