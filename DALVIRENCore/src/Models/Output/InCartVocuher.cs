using System;
using DALVIREN.Core.Configurations;

namespace DALVIREN.Core.Models.Output
{
    /// <summary>
    /// A voucher in the buy-voucher cart (kept under "BuyVoucherCartItems"): the voucher, how
    /// many, for whom, and the error the last reservation gave it.
    /// </summary>
    public class InCartVocuher : BuyVoucher
    {
        public int Quantity { get; set; }
        public PurchaseType PurchaseAs { get; set; }
        public UserDetail GuestDetail { get; set; }
        public string ErrorCode { get; set; }
        public string ErrorMessage { get; set; }
        public bool IsCardExpanded { get; set; }
        public string UniqueId { get; set; }

        /// <summary>
        /// One cart line per voucher, purchase type and, for gifts, recipient email.
        /// </summary>
        public bool IsSameObject(InCartVocuher other)
        {
            return other != null && IsSame(other.VoucherProgrammeCode, other.PurchaseAs, other.GuestDetail);
        }

        /// <summary>
        /// Whether this line is the one the option chosen for the voucher would make.
        /// </summary>
        public bool IsSameObject(VoucherPurchaseOption option, InCartVocuher voucher)
        {
            return option != null && voucher != null && IsSame(voucher.VoucherProgrammeCode, option.PurchaseAs, option.GuestDetail);
        }

        bool IsSame(string voucherProgrammeCode, PurchaseType purchaseAs, UserDetail guestDetail)
        {
            if (VoucherProgrammeCode != voucherProgrammeCode || PurchaseAs != purchaseAs)
            {
                return false;
            }
            return purchaseAs != PurchaseType.AsGift || string.Equals(GuestDetail?.RecipentEmail, guestDetail?.RecipentEmail, StringComparison.OrdinalIgnoreCase);
        }
    }
}
