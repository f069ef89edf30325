namespace DALVIREN.Core.Models.Output
{
    /// <summary>
    /// An action offered on a cart line ("edit", "remove", "refresh", "similarVoucher").
    /// </summary>
    public class VoucherMenuOption
    {
        public string Title { get; set; }
        public string Code { get; set; }
    }
}
