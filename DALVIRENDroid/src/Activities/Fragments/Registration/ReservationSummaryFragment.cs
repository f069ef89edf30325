/*
 * Shows the charges of the stays it is given and drives their payment through a
 * ReservationPaymentViewmodel built in the constructor, which calls back into this fragment
 * through the two listener interfaces. The redeem-points and voucher steps are added over the
 * registration container on the back stack and share the same view model. Their changes come back
 * through UpdateVoucher, UpdateRedeemPoints or the voucher callbacks, which redraw the totals.
 * Paying first asks the view model for a payment URL; a URL opens the web payment screen for a
 * result, whose transaction status is checked next. Stays reached from check-out then run the
 * checkout call and show the check-out result, and check-ins show the success step. Any failure
 * along the way only reveals the unsuccessful-payment message on this screen.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.ViewModels.ReservationModule;
using DALVIREN.Droid.Adapters;
using DALVIREN.Droid.CustomRenderers;
using FragmentTransaction = Android.Support.V4.App.FragmentTransaction;

namespace DALVIREN.Droid.Activities.Fragments.Registration
{
    /// <summary>
    /// The summary of the charges of the stays being checked in or out: the charges of each room,
    /// what is paid, redeemed and due. Points and a voucher can be redeemed against the amount
    /// due; the rest is paid on the payment page, after which the check-in or check-out result is
    /// shown.
    /// </summary>
    public class ReservationSummaryFragment : Android.Support.V4.App.Fragment, IReservationSummaryFragmentListener, IReservationPaymentInteraction
    {
        /// <summary>
        /// Marks the web payment screen's result in OnActivityResult; results with any other
        /// request code are ignored there.
        /// </summary>
        const int PaymentRequestCode = 3000;
        /// <summary>
        /// Holds the charges and every redemption. The steps added over this one get this same
        /// instance, so their changes show up here.
        /// </summary>
        readonly ReservationPaymentViewmodel PaymentViewmodel;
        LangReservation langReservation;
        /// <summary>
        /// Null when the host is some other activity; the title update is then skipped through the
        /// null-conditional call.
        /// </summary>
        ReservationRegistrationFormActivity RegistrationFormActivity;
        DalvirenCustomTextView DatesTextView, TotalTextView, PaidTextView, RedeemedTextView, VoucherTextView, AmountDueTextView,
            RedeemPointsTextView, SelectVoucherTextView, PaymentStatusTextView;
        DalvirenCustomButton PayButton;
        RecyclerView RoomsRecyclerView;
        /// <summary>
        /// Kept in a field so the dialog's own button handler can reach it and hide it.
        /// </summary>
        DalvirenSuccessDialog MessageDialog;

        /// <summary>
        /// The view model gets this fragment as its callback target, so its popups and redraws come
        /// back to this fragment.
        /// </summary>
        public ReservationSummaryFragment(ReservationChargesOutput reservationCharges)
        {
            PaymentViewmodel = new ReservationPaymentViewmodel(reservationCharges, this);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.ReservationSummaryFragment, container, false);
            langReservation = PaymentViewmodel.Language;
            RegistrationFormActivity = Activity as ReservationRegistrationFormActivity;
            DatesTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.summaryDatesTextView);
            TotalTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.summaryTotalTextView);
            PaidTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.summaryPaidTextView);
            RedeemedTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.summaryRedeemedTextView);
            VoucherTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.summaryVoucherTextView);
            AmountDueTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.summaryAmountDueTextView);
            PaymentStatusTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.summaryPaymentStatusTextView);
            RedeemPointsTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.summaryRedeemPointsTextView);
            RedeemPointsTextView.Clickable = true;
            // Each tap adds a new redeem step over this one on the back stack, and back returns
            // here.
            RedeemPointsTextView.Click += (sender, e) => AddStep(new ReservationReedemFragment(PaymentViewmodel, this));
            SelectVoucherTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.summarySelectVoucherTextView);
            SelectVoucherTextView.Clickable = true;
            // The voucher step gets the charges, the voucher already chosen and this fragment as
            // the listener that receives UpdateAfterVoucherSelection or RemoveVoucherClick.
            SelectVoucherTextView.Click += (sender, e) => AddStep(new SelectVoucherPaymentFragment(PaymentViewmodel.ReservationChargesDetails, PaymentViewmodel.SelectedVoucher, this, PaymentViewmodel.IsNonRDPProperty));
            PayButton = view.FindViewById<DalvirenCustomButton>(Resource.Id.summaryPayButton);
            PayButton.Click += PayButton_Click;
            RoomsRecyclerView = view.FindViewById<RecyclerView>(Resource.Id.summaryRoomsRecyclerView);
            RoomsRecyclerView.SetLayoutManager(new LinearLayoutManager(Activity));
            // The room list is bound only once. Later redemptions redraw the totals in
            // UpdateRegistrationSummary but not the rooms.
            RoomsRecyclerView.SetAdapter(new PaymentRoomAdapter(PaymentViewmodel.ReservationChargesDetails.Reservations, langReservation));
            // Fills the texts for the first time; the same method runs again after each
            // redemption.
            UpdateRegistrationSummary();
            return view;
        }

        /// <summary>
        /// The totals as the view model has them after each redemption.
        /// </summary>
        public void UpdateRegistrationSummary()
        {
            var charges = PaymentViewmodel.ReservationChargesDetails;
            // Properties flagged IsNonRDPProperty get the outstanding-payment title, and all
            // others get the summary-of-charges title.
            RegistrationFormActivity?.ChangeActionBarForSummaryFragment(PaymentViewmodel.IsNonRDPProperty ? langReservation.Checkout_outstanding_payment_summary_and_payment : langReservation.Reservation_details_summary_of_charges);
            DatesTextView.Text = charges.DateRangeDisplay;
            TotalTextView.Text = langReservation.Upcoming_multiple_reservation_summary_payment_total_charges + " " + charges.ReservationTotalCharge;
            PaidTextView.Text = langReservation.Reservation_details_without_payment_info_amount_paid + " " + charges.ReservationAmountPaid;
            RedeemedTextView.Text = langReservation.Reservation_details_points_redeemed + " " + PaymentViewmodel.AmountRedeemedDisplay;
            VoucherTextView.Text = langReservation.Redeem_voucher_voucher_discount + " " + PaymentViewmodel.DisplayVoucherRedeemAmount;
            // The voucher line shows only while the view model has a selected voucher.
            VoucherTextView.Visibility = PaymentViewmodel.SelectedVoucher != null ? ViewStates.Visible : ViewStates.Gone;
            AmountDueTextView.Text = langReservation.Summary_payment_amount_due + " " + PaymentViewmodel.AmountDueDisplay;
            RedeemPointsTextView.Text = langReservation.Upcoming_multiple_reservation_summary_payment_redeem_points;
            // Whether points and a voucher can be redeemed is decided entirely by the view model's
            // flags.
            RedeemPointsTextView.Visibility = PaymentViewmodel.CanShowReedemButton ? ViewStates.Visible : ViewStates.Gone;
            SelectVoucherTextView.Text = langReservation.Redeem_voucher_voucher_discount;
            SelectVoucherTextView.Visibility = PaymentViewmodel.ShowVoucherRedeemSection ? ViewStates.Visible : ViewStates.Gone;
            PayButton.Text = langReservation.Upcoming_multiple_reservation_summary_payment_make_payment;
        }

        void AddStep(Android.Support.V4.App.Fragment fragment)
        {
            // The step goes into registrationFormContainer from the hosting activity's layout, on
            // top of this fragment, which stays underneath.
            FragmentTransaction transaction = Activity.SupportFragmentManager.BeginTransaction();
            transaction.Add(Resource.Id.registrationFormContainer, fragment);
            // On the back stack, so the activity's OnBackPressed pops the step and shows this
            // summary again.
            transaction.AddToBackStack(null);
            transaction.Commit();
        }

        /// <summary>
        /// The payment page takes what is due; when nothing is left to pay, the stays are checked
        /// in (or out) at once.
        /// </summary>
        async void PayButton_Click(object sender, EventArgs e)
        {
            // Hides the message from the last failed attempt before the new one starts.
            PaymentStatusTextView.Visibility = ViewStates.Gone;
            DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, true);
            var paymentUrl = await PaymentViewmodel.GetPaymentUrl();
            DalvirenProgressIndicator.Instance.StopLoader();
            // A null answer and a Failed alert type both count as an unsuccessful payment.
            if (paymentUrl == null || paymentUrl.SuccessAlertType == CheckInSuccessType.Failed)
            {
                ShowPaymentUnsuccessful();
            }
            else if (!string.IsNullOrEmpty(paymentUrl.PaymentURL))
            {
                // A non-empty URL means money is due. The web payment screen loads it and reports
                // back through OnActivityResult.
                var intent = new Intent(Activity, typeof(RWDActivity));
                intent.PutExtra("LoadUrl", paymentUrl.PaymentURL);
                intent.PutExtra("ActionBarLabel", "Payment");
                StartActivityForResult(intent, PaymentRequestCode);
            }
            else if (PaymentViewmodel.ReservationChargesDetails.CameFromCheckOut)
            {
                // When nothing is left to pay, a stay reached from check-out goes straight to the
                // checkout call.
                CompleteCheckout();
            }
            else
            {
                // When nothing is left to pay on a check-in, the alert type from the same answer
                // chooses the success message.
                ShowSuccess(paymentUrl.SuccessAlertType);
            }
        }

        public override void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
            // A cancelled payment, another request code or missing data leaves the summary as it
            // was, with no message shown.
            if (requestCode == PaymentRequestCode && resultCode == (int)Result.Ok && data != null)
            {
                // The TransactionId extra returned by the payment screen is the value passed on to
                // GetTransactionStatus.
                ProcessPayment(data.GetStringExtra("TransactionId"));
            }
        }

        async void ProcessPayment(string redirectUrl)
        {
            DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, true);
            var status = await PaymentViewmodel.GetTransactionStatus(redirectUrl);
            DalvirenProgressIndicator.Instance.StopLoader();
            // Any non-null status goes on to checkout or success; the alert type only chooses the
            // success message.
            if (status == null)
            {
                ShowPaymentUnsuccessful();
            }
            else if (PaymentViewmodel.ReservationChargesDetails.CameFromCheckOut)
            {
                CompleteCheckout();
            }
            else
            {
                ShowSuccess(status.SuccessAlertType);
            }
        }

        /// <summary>
        /// Runs after a payment, or straight from the pay click when nothing is due, for stays
        /// reached from check-out.
        /// </summary>
        async void CompleteCheckout()
        {
            DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, true);
            var checkout = await PaymentViewmodel.ProcessCheckout();
            DalvirenProgressIndicator.Instance.StopLoader();
            // A null answer and a false flag both end in the unsuccessful message.
            if (checkout?.ShowCheckoutSuccessAlert == true)
            {
                // Adds the check-out result step; it is given no health declaration reservations.
                AddStep(new SuccessRegistrationFragment(true, true, langReservation, null, false));
            }
            else
            {
                ShowPaymentUnsuccessful();
            }
        }

        void ShowSuccess(CheckInSuccessType successType)
        {
            // The reservations that need a health declaration, whether the form may show and the
            // key collection message all come from the view model at this moment.
            var healthReservations = PaymentViewmodel.GetReservationsForHealthDeclaration();
            AddStep(new SuccessRegistrationFragment(true, false, langReservation, healthReservations, PaymentViewmodel.CanShowHealthForm, PaymentViewmodel.CollectKeyMessage, successType));
        }

        void ShowPaymentUnsuccessful()
        {
            PaymentStatusTextView.Text = langReservation.Checkout_payment_unsuccessful_sorry_message;
            PaymentStatusTextView.Visibility = ViewStates.Visible;
        }

        /// <summary>
        /// A voucher worth more than is due, or limiting the points already redeemed, is applied
        /// once the guest accepts the warning.
        /// </summary>
        public void UpdateAfterVoucherSelection(RedeemVoucher vocher)
        {
            // The view model answers "voucherExceed", "pointExceed" or something else. In both
            // named cases the voucher is applied only from the popup's action.
            var condition = PaymentViewmodel.VerifyVoucher(vocher);
            if (condition == "voucherExceed")
            {
                // HandleVoucherApply is passed as the popup's action, so it is not called directly
                // here.
                PaymentViewmodel.ShowVoucherExceedPopup(() => PaymentViewmodel.HandleVoucherApply(vocher, condition));
            }
            else if (condition == "pointExceed")
            {
                PaymentViewmodel.ShowPointExceedPopup(() => PaymentViewmodel.HandleVoucherApply(vocher, condition));
            }
            else
            {
                // Any other answer applies the voucher at once, with no popup.
                PaymentViewmodel.HandleVoucherApply(vocher, condition);
            }
        }

        public void RemoveVoucherClick(RedeemVoucher vocher)
        {
            // Removal redraws here directly, on the calling thread, instead of going through
            // UpdateVoucher.
            PaymentViewmodel.HandleVoucherDiscarded();
            UpdateRegistrationSummary();
        }

        public void ShowVoucherExceedPopup(string title, string message, string buttontitle)
        {
            // The dismiss handler reads the field instead of a captured local and does nothing
            // when the field is null.
            MessageDialog = new DalvirenSuccessDialog(Activity, title, message, (sender, e) => MessageDialog?.HideDialog());
            MessageDialog.ShowDialog();
        }

        public void UpdateVoucher()
        {
            // The redraw is posted to the UI thread. Once the fragment has no activity, nothing is
            // redrawn.
            Activity?.RunOnUiThread(UpdateRegistrationSummary);
        }

        public void UpdateRedeemPoints()
        {
            Activity?.RunOnUiThread(UpdateRegistrationSummary);
        }
    }
}
