/*
 * Delivers the text entered in an add-voucher dialog when OK is tapped.
 */
namespace DALVIREN.Droid.CustomRenderers
{
    public interface IAddVoucherDialog
    {
        void AddVoucherOkClick(string text);
    }
}
