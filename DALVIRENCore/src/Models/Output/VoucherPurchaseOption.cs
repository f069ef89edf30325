using DALVIREN.Core.Configurations;

namespace DALVIREN.Core.Models.Output
{
    /// <summary>
    /// One way of buying the selected voucher (for oneself or as a gift) and its quantity.
    /// </summary>
    public class VoucherPurchaseOption
    {
        public string Title { get; set; }
        public PurchaseType PurchaseAs { get; set; }
        public int Quantity { get; set; }
        public int MaxQuantity { get; set; }
        public bool IsExpanded { get; set; }
        public UserDetail GuestDetail { get; set; }

        /// <summary>
        /// At least one voucher, within the cap; a gift also needs the recipient's names, email
        /// and message.
        /// </summary>
        public bool IsFormValid()
        {
            if (Quantity <= 0 || Quantity > MaxQuantity)
            {
                return false;
            }
            if (PurchaseAs != PurchaseType.AsGift)
            {
                return true;
            }
            return !string.IsNullOrWhiteSpace(GuestDetail?.RecipientFirstname)
                && !string.IsNullOrWhiteSpace(GuestDetail?.RecipientLastname)
                && !string.IsNullOrWhiteSpace(GuestDetail?.RecipentEmail)
                && !string.IsNullOrWhiteSpace(GuestDetail?.PersonalisedMessage);
        }
    }
}
