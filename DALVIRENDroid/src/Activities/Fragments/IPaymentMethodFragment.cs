/*
 * Callbacks for saved credit card actions, with separate methods for choosing delete or default
 * and for confirming each with yes.
 */
using Android.Runtime;
using DALVIREN.Core.Models.Output;

namespace DALVIREN.Droid.Activities.Fragments
{
    public interface IPaymentMethodFragment
    {
        void OnSelectionDeleteCard(CreditCard card);
        void OnSelectionDefaultCard(CreditCard card);

        void OnSelectionDefaultCardYesClick(CreditCard card);
        void OnSelectionDeleteCardYesClick(CreditCard card);
    }
}
