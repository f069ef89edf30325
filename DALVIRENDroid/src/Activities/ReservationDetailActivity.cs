/*
 * Shows the billing details of a stay, read from the view model stored on DALVIRENApplication
 * rather than from intent extras, so that view model must be set before this activity starts. The
 * labels come from the view model's Language and the values from ReservationBillingDetails. When
 * billing is null, the value fields get null text but the labels still show. The back button
 * behaves like the system back.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using DALVIREN.Core.ViewModels.ReservationModule;
using DALVIREN.Droid.CustomRenderers;

namespace DALVIREN.Droid.Activities
{
    /// <summary>
    /// The details of a stay opened from the account activity ("CallFromAccount"): property,
    /// dates, confirmation number and total charges, from the view model the account activity
    /// detail loaded (DALVIRENApplication.AccountActivityeservationDetailView).
    /// </summary>
    [Activity(Label = "", Theme = "@style/MyTheme.NotitleBar", ScreenOrientation = ScreenOrientation.Portrait)]
    public class ReservationDetailActivity : DalvirenBaseActivity
    {
        ReservationDetailViewModel detailViewModel;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.reservation_detail_activity);
            // There is no null check: Language is read from this object just below, so it must be
            // set before this activity starts.
            detailViewModel = DALVIRENApplication.Current.AccountActivityeservationDetailView;
            var backButton = FindViewById<ImageView>(Resource.Id.reservationDetailBackButton);
            backButton.Clickable = true;
            backButton.Click += (s, e) => OnBackPressed();
            var language = detailViewModel.Language;
            // Accessed with ?. below, so a missing billing object leaves the property,
            // confirmation and total fields empty instead of throwing.
            var billing = detailViewModel.ReservationBillingDetails;
            FindViewById<DalvirenCustomTextView>(Resource.Id.reservationDetailTitleTextView).Text = language.Account_activity_invoice_reservation_details;
            FindViewById<DalvirenCustomTextView>(Resource.Id.reservationDetailPropertyTextView).Text = billing?.PropertyName;
            FindViewById<DalvirenCustomTextView>(Resource.Id.reservationDetailDatesTextView).Text = detailViewModel.DateRangeAndNightsAccountDetails;
            FindViewById<DalvirenCustomTextView>(Resource.Id.reservationDetailConfirmationLabel).Text = language.Checkout_confirmation_number;
            FindViewById<DalvirenCustomTextView>(Resource.Id.reservationDetailConfirmationTextView).Text = billing?.ConfirmationNumber;
            FindViewById<DalvirenCustomTextView>(Resource.Id.reservationDetailTotalLabel).Text = language.Reservation_details_total_charges;
            FindViewById<DalvirenCustomTextView>(Resource.Id.reservationDetailTotalTextView).Text = billing?.ReservationTotalCharge;
        }
    }
}
