/*
 * Shows the nightly room charges of a reservation's bill, read from a ReservationDetailViewModel
 * stored on DALVIRENApplication.Current. Every read is null-conditional, so a missing view model
 * or bill gives labels made only of the joining space and no charge rows, instead of a crash.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using DALVIREN.Core.ViewModels.ReservationModule;
using DALVIREN.Droid.CustomRenderers;

namespace DALVIREN.Droid.Activities.Fragments.Reservations
{
    /// <summary>
    /// The nightly charges of a bill, one line per night with its date and amount. The bill's view
    /// model comes through DALVIRENApplication.Current.PriceBreakDownViewmodel, set by the screen
    /// that opens this one.
    /// </summary>
    [Activity(Label = "", Theme = "@style/MyTheme.NotitleBar", ScreenOrientation = ScreenOrientation.Portrait)]
    public class PriceBreakDownActivity : DalvirenBaseActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.PriceBreakDownActivity);
            var backButton = FindViewById<ImageView>(Resource.Id.priceBreakDownBackButton);
            backButton.Clickable = true;
            backButton.Click += (sender, e) => Finish();

            // This activity only reads the view model; the opening screen must store it there
            // before starting the activity.
            ReservationDetailViewModel viewModel = DALVIRENApplication.Current.PriceBreakDownViewmodel;
            var billingDetails = viewModel?.ReservationBillingDetails;
            FindViewById<DalvirenCustomTextView>(Resource.Id.priceBreakDownTitle).Text = viewModel?.Language?.Reservation_details_price_breakdown;
            FindViewById<DalvirenCustomTextView>(Resource.Id.priceBreakDownNights).Text = viewModel?.Language?.Reservation_price_breakdown_room_charges + " " + viewModel?.GetDateRangeNightsSpent();
            var list = FindViewById<LinearLayout>(Resource.Id.priceBreakDownList);
            var nights = billingDetails?.ReservationCharges?.ChargesSummary?.AccommodationChargeSummary;
            // A null charge summary adds no rows, and the title, nights and total are still
            // filled.
            if (nights != null)
            {
                foreach (var night in nights)
                {
                    // Each row is a plain text view of the night's display date, three spaces and
                    // its amount, added in the order the summary lists them.
                    list.AddView(new DalvirenCustomTextView(this) { Text = night.ChargeDisplayDate + "   " + night.TotalAmount });
                }
            }
            // The total is the bill's ReservationAccomCharge as given, not a sum of the rows
            // above.
            FindViewById<DalvirenCustomTextView>(Resource.Id.priceBreakDownTotal).Text = viewModel?.Language?.View_bill_total_cahrges_to_date + " " + billingDetails?.ReservationAccomCharge;
        }
    }
}
