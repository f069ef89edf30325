using Android.Content;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Core.Models.Output;
using DALVIREN.Droid.Activities.Fragments;

namespace DALVIREN.Droid.CustomRenderers
{
    /// <summary>
    /// Asks to confirm removing a saved card (the default card gets its own texts). Yes hands the
    /// card back to the payment method screen; No only closes the dialog.
    /// </summary>
    public class PaymentMethodDialog
    {
        DalvirenTwoHandlersPopUpDialog popupDialog;

        public PaymentMethodDialog(Context context, IPaymentMethodFragment listener, string actionText, LangDashboard langDashboard, CreditCard card)
        {
            var title = card.IsDefault ? langDashboard.Modal_remove_default_payment_method_title : langDashboard.Modal_remove_payment_method_title;
            var description = card.IsDefault ? langDashboard.Modal_remove_default_payment_method_description : langDashboard.Modal_remove_payment_method_description;
            popupDialog = new DalvirenTwoHandlersPopUpDialog(context, title, description,
                () =>
                {
                    if (actionText == "Delete")
                        listener.OnSelectionDeleteCardYesClick(card);
                    else
                        listener.OnSelectionDefaultCardYesClick(card);
                },
                null, langDashboard.Modal_remove_default_payment_method_yes, langDashboard.Modal_remove_default_payment_method_no_thanks);
        }

        public void ShowDialog()
        {
            popupDialog.ShowDialog();
        }
    }
}
