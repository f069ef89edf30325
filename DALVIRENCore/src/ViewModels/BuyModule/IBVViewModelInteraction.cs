/*
 * Exposes the selected BuyVoucher through a getter-only property.
 */
using DALVIREN.Core.Models.Output;

namespace DALVIREN.Core.ViewModels.BuyModule
{
    public interface IBVViewModelInteraction
    {
        BuyVoucher SelectedVoucher { get; }
    }
}
