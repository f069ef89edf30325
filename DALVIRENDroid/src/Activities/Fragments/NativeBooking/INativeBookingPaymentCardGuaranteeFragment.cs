/*
 * Reports the card type string chosen for a payment card guarantee.
 */
namespace DALVIREN.Droid.Activities.Fragments.NativeBooking
{
    public interface INativeBookingPaymentCardGuaranteeFragment
    {
        void CallAfterSelectingCard(string cardtype);
    }
}
