namespace DALVIREN.Core.Models.Output
{
    /// <summary>
    /// A voucher category or sort option on the buy-voucher screens: its label, the code sent to
    /// the search, and whether it is chosen.
    /// </summary>
    public class VoucherCategory
    {
        public string Title { get; set; }
        public string Code { get; set; }
        public bool IsSelected { get; set; }

        public VoucherCategory(string title, string code, bool isSelected)
        {
            Title = title;
            Code = code;
            IsSelected = isSelected;
        }
    }
}
