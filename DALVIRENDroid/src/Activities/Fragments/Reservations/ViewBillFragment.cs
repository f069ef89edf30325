/*
 * Shows the bill for one current reservation. It loads the billing details asynchronously and then
 * fills labelled rows for nights, other charges, tax, total, amount paid, preferred currency,
 * redeemed points and voucher. OnCreateView binds the views and starts
 * CallGetReservationDetailAsync without waiting for it. That method hides the content and shows
 * the loader while the view model fetches, then calls InitializeData. InitializeData sets every
 * label from the view model's ReservationBillingDetails and language bundle. It then lets
 * SetPrefCurrencyVisibility and SetReedemedPointsAndVoucher hide the optional rows. A
 * language-bundle change runs SetCopyRightLanguage, which reloads the view model and fills
 * everything again. Tapping the nights label opens a price breakdown screen that reads the same
 * view model.
 */
using System;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Core.ViewModels.ReservationModule;
using DALVIREN.Droid.CustomRenderers;
using DALVIREN.Droid.LocalStorage;

namespace DALVIREN.Droid.Activities.Fragments.Reservations
{
    public class ViewBillFragment : DalvirenBaseFragment
    {
        DalvirenCustomTextView TopBarTitleView;
        private ImageView BackButton;

        DalvirenCustomTextView PropertyValue;

        DalvirenCustomTextView DateRangeDisplayValue;

        DalvirenCustomTextView RoomTypeValue;

        DalvirenCustomTextView NightChargesLabel;

        DalvirenCustomTextView NightChargesValue;

        DalvirenCustomTextView OtherChargesLabel;

        DalvirenCustomTextView OtherChargesValue;
        LinearLayout OtherChargesLayout;

        DalvirenCustomTextView TaxLabel;

        DalvirenCustomTextView TaxValue;

        DalvirenCustomTextView TotalChargesLabel;

        DalvirenCustomTextView TotalChargesValue;

        DalvirenCustomTextView VoucherTextLabel;

        DalvirenCustomTextView VoucherTextValue;

        DalvirenCustomTextView AmountPaidLabel;

        DalvirenCustomTextView AmountPaidValue;

        DalvirenCustomTextView ReedemedTextLabel;

        DalvirenCustomTextView ReedemedTextValue;

        DalvirenCustomTextView PrefferedChargesLabel;

        DalvirenCustomTextView PrefferedChargesValue;
        LinearLayout PreffredLinearLaout;

        DalvirenCustomTextView BottomTextView;


        CurrentReservation CurrentSelctedReservation;

        ReservationDetailViewModel DetailViewModel;

        private Core.Models.Output.ReservationBillingInfo reservationBillingInfo;
        private LangReservation langReservation;

        LinearLayout ParentLinearLayout;
        LinearLayout NightChargesLayout;
        LinearLayout VoucherLinearLayout;
        LinearLayout ReedemedLinearLayout;

        /// <summary>
        /// The reservation is kept and used both to build the view model and to fill the property
        /// and apartment names.
        /// </summary>
        public ViewBillFragment(CurrentReservation currentReservation) : base()
        {
            this.CurrentSelctedReservation = currentReservation;
        }


        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Inflated with no parent, so the layout's root layout parameters are not applied
            // against the container.
            var view = inflater.Inflate(Resource.Layout.ViewsBill_Layout, null);
            InitializeView(view);
            AdobeAnalytics.GetInstance().TrackScreen(33);
			// The returned task is discarded, so the view is returned immediately and its values
			// are filled in later when the fetch completes.
			_= CallGetReservationDetailAsync();
            return view;
        }

        private void InitializeView(View view)
        {


            ParentLinearLayout = (LinearLayout)view.FindViewById(Resource.Id.ViewsBill_Layout);
			TopBarTitleView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.TopBarTitle);
            BackButton = view.FindViewById<ImageView>(Resource.Id.BackButton);
            BackButton.Clickable = true;

            // Back removes this screen by detaching the fragment in a new transaction instead of
            // going through the activity's back handling.
            BackButton.Click += delegate
            {
                // Instantiate a FragmentTransaction.
                FragmentTransaction fragmentManager = Activity.SupportFragmentManager.BeginTransaction();
                fragmentManager.Detach(this);
                fragmentManager.Commit();
            };

            PropertyValue = view.FindViewById<DalvirenCustomTextView>(Resource.Id.PropertyValue);
            DateRangeDisplayValue = view.FindViewById<DalvirenCustomTextView>(Resource.Id.DateRangeDisplayValue);
            RoomTypeValue = view.FindViewById<DalvirenCustomTextView>(Resource.Id.RoomTypeValue);
            NightChargesLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.NightChargesLabel);
            NightChargesValue = view.FindViewById<DalvirenCustomTextView>(Resource.Id.NightChargesValue);
            NightChargesLayout = view.FindViewById<LinearLayout>(Resource.Id.NightChargesLayout);
            OtherChargesLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.OtherChargesLabel);
            OtherChargesValue = view.FindViewById<DalvirenCustomTextView>(Resource.Id.OtherChargesValue);
            OtherChargesLayout = view.FindViewById<LinearLayout>(Resource.Id.OtherChargesLayout);
            TaxLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.TaxLabel);
            TaxValue = view.FindViewById<DalvirenCustomTextView>(Resource.Id.TaxValue);
            TotalChargesLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.TotalChargesLabel);
            TotalChargesValue = view.FindViewById<DalvirenCustomTextView>(Resource.Id.TotalChargesValue);
            AmountPaidLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.AmountPaidLabel);
            AmountPaidValue = view.FindViewById<DalvirenCustomTextView>(Resource.Id.AmountPaidValue);
            PrefferedChargesLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.PrefferedChargesLabel);
            PrefferedChargesValue = view.FindViewById<DalvirenCustomTextView>(Resource.Id.PrefferedChargesValue);
            PreffredLinearLaout = view.FindViewById<LinearLayout>(Resource.Id.PreffredLinearLaout);
            BottomTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.BottomTextView);
            VoucherTextLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.VoucherTextLabel);
            VoucherTextValue = view.FindViewById<DalvirenCustomTextView>(Resource.Id.VoucherTextValue);
            VoucherLinearLayout = view.FindViewById<LinearLayout>(Resource.Id.VoucherLinearLayout);
            ReedemedTextLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.ReedemedTextLabel);
            ReedemedTextValue = view.FindViewById<DalvirenCustomTextView>(Resource.Id.ReedemedTextValue);
            ReedemedLinearLayout = view.FindViewById<LinearLayout>(Resource.Id.ReedemedLinearLayout);

  
        }
        
        /// <summary>
        /// Runs on the calling context, so the alpha, loader and label updates after the await
        /// happen where the fragment started the call.
        /// </summary>
        private async Task CallGetReservationDetailAsync()
        {
            // Alpha 0 keeps the layout in place but invisible, so empty labels are not seen before
            // the data arrives.
            ParentLinearLayout.Alpha = 0;

            DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, true);

            DetailViewModel = new ReservationDetailViewModel(CurrentSelctedReservation);
            // Subscribed before the fetch so a language change during or after loading triggers
            // SetCopyRightLanguage and a full refill.
            DetailViewModel.LanguageBundleChanged += (obj) =>
            {
                this.SetCopyRightLanguage();
            };

            reservationBillingInfo = await DetailViewModel.GetReservationDetailsByResID(CurrentSelctedReservation, true);
			   // InitializeData reads labels from langReservation but billing values from
			   // DetailViewModel.ReservationBillingDetails, so both must be set by the time it
			   // runs.
			   langReservation = DetailViewModel.Language;
            
			   DalvirenProgressIndicator.Instance.StopLoader();
            ParentLinearLayout.Alpha = 1;

            InitializeData();
          
        }

        /// <summary>
        /// Fills every row from the view model. It can run more than once: once after loading and
        /// again after each language reload.
        /// </summary>
        void InitializeData()
        {
            TopBarTitleView.Text = langReservation.Current_reservation_with_mobile_key_view_bill;
            PropertyValue.Text = CurrentSelctedReservation.PropertyName;
            DateRangeDisplayValue.Text = DetailViewModel.ReservationBillingDetails.DateRangeDisplay;

            // Composed as room label, space, room number, colon and apartment name, for example
            // "Room 12: Garden Suite".
            RoomTypeValue.Text = langReservation.Current_reservation_not_assigned_room + " " + DetailViewModel.ReservationBillingDetails.RoomNumber + ": " + CurrentSelctedReservation.ApartmentName;


            NightChargesLabel.Text = DetailViewModel.GetNightsSpent();
            // The "link" suffix goes only into the accessibility description, so screen readers
            // hear that the nights label can be tapped.
            NightChargesLabel.ContentDescription = DetailViewModel.GetNightsSpent()+"link";
            NightChargesValue.Text = DetailViewModel.ReservationBillingDetails.ReservationAccomCharge;
            NightChargesLabel.Clickable = true;
            // Removing before adding keeps exactly one handler when InitializeData runs again, so
            // one tap opens one breakdown screen.
            NightChargesLabel.Click -= NightChargesLabel_Click;
            NightChargesLabel.Click += NightChargesLabel_Click;


            OtherChargesLabel.Text = langReservation.Upcoming_and_past_reservation_empty_past_reservation_detailed_view_other_charges;
            OtherChargesValue.Text = DetailViewModel.ReservationBillingDetails.ReservationOtherCharge;

            // The row is shown unless the charge is empty or exactly "0"; a value such as "0.00"
            // still shows it.
            if (!string.IsNullOrEmpty(DetailViewModel.ReservationBillingDetails?.ReservationOtherCharge) && DetailViewModel.ReservationBillingDetails?.ReservationOtherCharge != "0")
            {
                OtherChargesLayout.Visibility = ViewStates.Visible;
            }
            else
            {
                OtherChargesLayout.Visibility = ViewStates.Gone;
            }


            TaxValue.Text = DetailViewModel.ReservationBillingDetails.ReservationTax;
            TaxLabel.Text = langReservation.Reservation_details_tax;

            TotalChargesLabel.Text = langReservation.View_bill_total_cahrges_to_date;
            TotalChargesValue.Text = DetailViewModel.ReservationBillingDetails.ReservationTotalCharge;

            AmountPaidLabel.Text = langReservation.View_bill_no_outstanding_payment_amount_paid;
            AmountPaidValue.Text = DetailViewModel.ReservationBillingDetails.ReservationAmountPaid;

            PrefferedChargesLabel.Text = langReservation.Reservation_detail_preferred_currency;
            PrefferedChargesValue.Text = DetailViewModel.ReservationBillingDetails.ReservationAmountPaidPrefCurrency;

            BottomTextView.Text = langReservation.Upcoming_multiple_reservation_summary_payment_alternative_currency;


            VoucherTextLabel.Text = langReservation.Redeem_voucher_voucher_discount;

            ReedemedTextLabel.Text = langReservation.Redeemed_point_page_points_text;

            // Set visible here, then SetReedemedPointsAndVoucher makes the final choice for the
            // voucher row.
            VoucherLinearLayout.Visibility = ViewStates.Visible;

            SetPrefCurrencyVisibility();
            SetReedemedPointsAndVoucher();
        }

        /// <summary>
        /// The view model is handed over through a shared application property; the "ViewModel"
        /// extra itself carries only an empty string. Request code 0 is used.
        /// </summary>
        void NightChargesLabel_Click(object sender, EventArgs e)
        {
            var intent = new Intent(this.Activity, typeof(PriceBreakDownActivity));

            DALVIRENApplication.Current.PriceBreakDownViewmodel = DetailViewModel;
            intent.PutExtra("ViewModel", "");
            StartActivityForResult(intent, 0);

        }


        /// <summary>
        /// Hides the preferred-currency row and its footnote when the preferred amount is empty or
        /// "0", or when the stored preferred currency equals the bill's currency. No branch sets
        /// them visible, so once hidden they stay hidden on later refills.
        /// </summary>
        private void SetPrefCurrencyVisibility()
        {
            LocalStorageUtility localStorage = LocalStorageUtility.GetInstance();

            if (string.IsNullOrEmpty(DetailViewModel.ReservationBillingDetails.ReservationAmountPaidPrefCurrency) || DetailViewModel.ReservationBillingDetails?.ReservationAmountPaidPrefCurrency == "0")
            {
                PreffredLinearLaout.Visibility = ViewStates.Gone;
                BottomTextView.Visibility = ViewStates.Gone;
            }
            if (!string.IsNullOrEmpty(localStorage.GetPreferredCurrency()) && !string.IsNullOrEmpty(DetailViewModel.ReservationBillingDetails.Currency))
            {

                if (localStorage.GetPreferredCurrency().Equals(DetailViewModel.ReservationBillingDetails.Currency))
                {
                    PreffredLinearLaout.Visibility = ViewStates.Gone;
                    BottomTextView.Visibility = ViewStates.Gone;
                }

            }
        }


        /// <summary>
        /// The points row is shown only when the amount is non-empty, the points are non-empty, and
        /// the trimmed points are not "0"; "  0 " hides it.
        /// </summary>
        private void SetReedemedPointsAndVoucher()
        {

            if (!string.IsNullOrEmpty(DetailViewModel.ReservationBillingDetails?.RedeemedPointsAmount))
            {
                if (!string.IsNullOrEmpty(DetailViewModel.ReservationBillingDetails?.ReedemedPoints))
                {
                    if (DetailViewModel.ReservationBillingDetails?.ReedemedPoints.Trim() != "0")
                    {
                        ReedemedLinearLayout.Visibility = ViewStates.Visible;
                        // The label gets the points in brackets, e.g. the points caption followed
                        // by " (1200)".
                        ReedemedTextLabel.Text = $"{DetailViewModel.Language.Reservation_details_points_redeemed} ({DetailViewModel.ReservationBillingDetails?.ReedemedPoints})";
                        ReedemedTextValue.Text = DetailViewModel.ReservationBillingDetails?.RedeemedPointsAmount;
                    }
                    else
                    {
                        ReedemedLinearLayout.Visibility = ViewStates.Gone;
                    }
                }
                else
                {
                    ReedemedLinearLayout.Visibility = ViewStates.Gone;
                }
            }
            else
            {
                ReedemedLinearLayout.Visibility = ViewStates.Gone;
            }



            // The voucher row is hidden only for null or exactly "0.00"; an empty string or "0"
            // would still show the row.
            if ((DetailViewModel.ReservationBillingDetails.VoucherAmount == null || DetailViewModel.ReservationBillingDetails.VoucherAmount == "0.00"))
            {
                VoucherLinearLayout.Visibility = ViewStates.Gone;
            }

            else
            {
                VoucherLinearLayout.Visibility = ViewStates.Visible;
                VoucherTextLabel.Text = DetailViewModel.Language.Redeem_voucher_voucher_discount;
                VoucherTextValue.Text = DetailViewModel.ReservationBillingDetails.VoucherAmount;
            }

        }

        /// <summary>
        /// Called when the language bundle changes. It refreshes the language, reloads the view
        /// model and refills all labels. Any exception is written to the log as its stack trace
        /// only and the current screen contents are kept.
        /// </summary>
        public override void SetCopyRightLanguage()
        {
            try
            {
                langReservation = DetailViewModel.Language;
                DetailViewModel.ReloadData();
                InitializeData();
            }
            catch (Exception ex)
            {
                DALVIRENLoger.Write(ex.StackTrace);
            }


        }
    }
}
