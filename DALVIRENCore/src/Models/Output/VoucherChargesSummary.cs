namespace DALVIREN.Core.Models.Output
{
    /// <summary>
    /// One line of the cart's charges: a voucher, how many, and their formatted total.
    /// </summary>
    public class VoucherChargesSummary
    {
        public string VoucherTitle { get; set; }
        public int Quantity { get; set; }
        public string CalculatedCharges { get; set; }

        /// <summary>
        /// The quantity as shown before the title, e.g. "2x ".
        /// </summary>
        public string QtyDescription => $"{Quantity}x ";
    }
}
