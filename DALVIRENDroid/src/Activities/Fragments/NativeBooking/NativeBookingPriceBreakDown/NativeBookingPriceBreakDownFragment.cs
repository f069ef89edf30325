/*
 * Shows the price breakdown for a native booking and opens detail sheets for its rooms. The
 * fragment inflates its layout and binds its views. It then shows a progress indicator while the
 * shared view model computes the price distribution, and afterwards fills the total and a list
 * built from DisplaySelectedRoomsList. Two public click handlers take a list position and open a
 * sheet for the matching entry: a charges dialog fragment added to the container, or the
 * points-redemption sheet. The fragment, the adapter and both sheets all receive the same view
 * model instance. The second class is that redemption sheet, which is built and filled entirely in
 * its constructor.
 */
using System;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.ViewModels.BookModule;
using DALVIREN.Droid.Adapters.NativeBookingAdapters;
using DALVIREN.Droid.CustomRenderers;

namespace DALVIREN.Droid.Activities.Fragments.NativeBooking.NativeBookingPriceBreakDown
{
    /// <summary>
    /// The fragment passes itself to the charges adapter, so the public click handlers below can be
    /// reached from the list rows.
    /// </summary>
    public class NativeBookingPriceBreakDownFragment : Fragment, INativeBookingPriceBreakDownFragment
    {
        DALVIREN.Core.ViewModels.BookModule.NativeBookingViewModel nativebookingviewmodel;
        int containerViewId;
        private DalvirenCustomTextView TopBarTile;
        private RecyclerView roomdescRecyclerView;
        private ImageView BackButton;
        private DalvirenCustomTextView BottomTotalTaxTextView,
                                  BottomTotalChargesTextView;

        /// <summary>
        /// containerViewId is where ChargesPerItemClick adds the charges dialog fragment. The view
        /// model is only referenced, and every later method except the padding check dereferences
        /// it without a null check.
        /// </summary>
        public NativeBookingPriceBreakDownFragment(int containerViewId1, NativeBookingViewModel nativeBookingViewModel1)
        {
            containerViewId = containerViewId1;
            nativebookingviewmodel = nativeBookingViewModel1;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // attachToRoot is false because the fragment manager attaches the returned view
            // itself.
            var view = inflater.Inflate(Resource.Layout.native_booking_price_breakdown, container, false);
            // InitializeView must run first, since InitializeData writes into the views it finds.
            InitializeView(view);
            // InitializeData is async void, so OnCreateView returns before prices load and the
            // list stays without an adapter until the await completes.
            InitializeData();
            return view;
        }

        void InitializeView(View view)
        {
            BottomTotalChargesTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.BottomTotalChargesTextView);
            BottomTotalTaxTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.BottomTotalTaxTextView);
            TopBarTile = view.FindViewById<DalvirenCustomTextView>(Resource.Id.hoteldetails_toolbar_title);
            BackButton = view.FindViewById<ImageView>(Resource.Id.BackButton);
            BackButton.Clickable = true;
            BackButton.Click += BackButton_Click;
            roomdescRecyclerView = view.FindViewById<RecyclerView>(Resource.Id.RoomdescRecyclerView);
            roomdescRecyclerView.NestedScrollingEnabled = false;
            // A LinearLayoutManager built only from a context lays rows out vertically.
            LinearLayoutManager llm = new LinearLayoutManager(Activity);
            roomdescRecyclerView.SetLayoutManager(llm);
            var LayoutPricebreakdownBottom = view.FindViewById<LinearLayout>(Resource.Id.LayoutPricebreakdownBottom);
            // The bottom total bar loses its padding only for the DALVIREN login type; other login
            // types keep the padding from the layout. A null view model compares unequal, so it
            // keeps the padding too.
            if (nativebookingviewmodel?.LoginType == Core.Configurations.LoginType.DALVIREN)
            {
                LayoutPricebreakdownBottom.SetPadding(0, 0, 0, 0);
            }
        }

        async void InitializeData()
        {
            this.TopBarTile.Text = nativebookingviewmodel.Language.NB_Price_Breakdown_price_breakdown_title;
            this.BottomTotalChargesTextView.Text = nativebookingviewmodel.Language.NB_Price_Breakdown_total_charges_incl_tax;
            // The loader is shown before the await and stopped after it. If PriceDistribution
            // throws, neither StopLoader nor the UI update is reached.
            Droid.CustomRenderers.DalvirenProgressIndicator.Instance.ShowProgressIndicator(this.Activity, true);
            await nativebookingviewmodel.PriceDistribution(false);
            Droid.CustomRenderers.DalvirenProgressIndicator.Instance.StopLoader();
            // This runs after PriceDistribution has completed, so it reads the amounts and room
            // list as that call left them.
            UpdatePriceBreakDownUi();
        }
        private void UpdatePriceBreakDownUi()
        {
            // Despite the field name, this shows the overall TotalPropertyCurrencyAmount,
            // formatted in the property currency.
            BottomTotalTaxTextView.Text = nativebookingviewmodel.GetAmountStringWithProprtyCurrency(nativebookingviewmodel.PaymentInfoModel.TotalPropertyCurrencyAmount);
            // A new adapter is built on each update. Positions later passed to the click handlers
            // index into this same DisplaySelectedRoomsList, so the list must not change between
            // binding and clicking.
            NativeBookingPriceBreakdownChargesAdapter adapter = new NativeBookingPriceBreakdownChargesAdapter(this.Activity, nativebookingviewmodel.ApartmentInfoModel.DisplaySelectedRoomsList, this, nativebookingviewmodel);
            roomdescRecyclerView.SetAdapter(adapter);
        }

        public void ChargesPerItemClick(int position)
        {
            // A position outside the list throws here, before any transaction starts.
            var SelectedRatePlan = nativebookingviewmodel.ApartmentInfoModel.DisplaySelectedRoomsList[position];
            FragmentTransaction transaction = Activity.SupportFragmentManager.BeginTransaction();
            // Add rather than Replace keeps the breakdown view underneath the dialog fragment.
            transaction.Add(containerViewId, new NativeBookingPriceBreakDownBottomSheetDialog(SelectedRatePlan, nativebookingviewmodel));
            // Putting the transaction on the back stack lets the back key or BackButton remove the
            // dialog before leaving this screen.
            transaction.AddToBackStack(null);
            transaction.Commit();
        }

        public void ReedemedDalvirenPointsClick(int position)
        {
            var SelectedRatePlan = nativebookingviewmodel.ApartmentInfoModel.DisplaySelectedRoomsList[position];
            // The rate plan is taken from the entry's Value, whereas ChargesPerItemClick passes
            // the whole entry to its dialog.
            ReedemedDalvirenPointsBottomSheet reedemedDalvirenPointsdialog = new ReedemedDalvirenPointsBottomSheet(Activity, nativebookingviewmodel, SelectedRatePlan.Value);
            reedemedDalvirenPointsdialog.ShowBootomSheetDialog();
        }

        void BackButton_Click(object sender, EventArgs e)
        {
            // Delegating to the activity means a back-stacked charges dialog is popped first, if
            // one is open.
            Activity.OnBackPressed();
        }
    }

    /// <summary>
    /// Bottom sheet listing the points redeemed for one rate plan, the amounts they are worth, and
    /// an optional bonus row.
    /// </summary>
    public class ReedemedDalvirenPointsBottomSheet : Android.Support.Design.Widget.BottomSheetDialog
    {
        Context mContext;
        RatePlan SelectedRatePlan;
        DalvirenCustomButton OkButton ;
        DALVIREN.Core.ViewModels.BookModule.NativeBookingViewModel nativebookingviewmodel;
        RelativeLayout PointsPromotionalLayout;
        DalvirenCustomTextView reedemedText,
                      reedemedValueText,
                      PointsPromotionTV,
                      PointsPromotionRateTV,
                      TotalReedemedText,
                      TotalReedemedValueText,
                      PointsReedemptionDescText,
                      DALVIRENRedeemPointsTitle;

        public ReedemedDalvirenPointsBottomSheet(Context context, NativeBookingViewModel nativebookingviewmodel1, RatePlan SelectedRatePlan1) : base(context)
        {
            mContext = context;
            nativebookingviewmodel = nativebookingviewmodel1;
            SelectedRatePlan = SelectedRatePlan1;
            // Touching outside the sheet does not cancel it, so it closes through the OK button.
            SetCanceledOnTouchOutside(false);
            // The content view must be set before design_bottom_sheet can be found in the window.
            SetContentView(Resource.Layout.reedemed_dalviren_points_bottomsheet);
            // A transparent container means only the inflated layout's own background is drawn.
            Window.FindViewById(Resource.Id.design_bottom_sheet).SetBackgroundResource(Android.Resource.Color.Transparent);
            InitializeViews();
            // Views are found before they are filled, and both steps run in the constructor, so
            // the sheet is complete before ShowBootomSheetDialog is called.
            InitializeData();
        }

        void InitializeViews()
        {
            DALVIRENRedeemPointsTitle = FindViewById<DalvirenCustomTextView>(Resource.Id.DALVIRENRedeemPointsTitle);
            reedemedText = FindViewById<DalvirenCustomTextView>(Resource.Id.reedemedText);
            reedemedValueText = FindViewById<DalvirenCustomTextView>(Resource.Id.reedemedValueText);
            PointsPromotionTV = FindViewById<DalvirenCustomTextView>(Resource.Id.PointsPromotionTV);
            PointsPromotionRateTV = FindViewById<DalvirenCustomTextView>(Resource.Id.PointsPromotionRateTV);
            PointsReedemptionDescText = FindViewById<DalvirenCustomTextView>(Resource.Id.PointsReedemptionDescText);
            TotalReedemedText = FindViewById<DalvirenCustomTextView>(Resource.Id.TotalReedemedText);
            TotalReedemedValueText = FindViewById<DalvirenCustomTextView>(Resource.Id.TotalReedemedValueText);
            PointsPromotionalLayout = FindViewById<RelativeLayout>(Resource.Id.PointsPromotionalLayout);
            OkButton = FindViewById<DalvirenCustomButton>(Resource.Id.OkButton);
            OkButton.Click += CloseButton_Click;
        }

        void InitializeData()
        {
            DALVIRENRedeemPointsTitle.Text = nativebookingviewmodel.Language.NB_Redeem_DALVIREN_Points_Bottomsheet_title;
            var totalRedeemedAmount = nativebookingviewmodel.GetAmountStringWithProprtyCurrency(SelectedRatePlan.TotalRedeemDALVIRENPointsChargesRoomWisePropertyCurrency);
            var PointsAmount = nativebookingviewmodel.GetAmountStringWithProprtyCurrency(SelectedRatePlan.DisplayAmountRedeemed);
            // The language strings are format patterns, and the displayed points count is inserted
            // as argument {0}.
            reedemedText.Text = string.Format(nativebookingviewmodel.Language.NB_Redeem_DALVIREN_Points_Bottomsheet_points_redeemed, SelectedRatePlan.DisplayPointsRedeemed);
            // Redeemed values are shown as a negative in parentheses. For example, a formatted
            // amount "$12.00" becomes "(-$12.00)".
            reedemedValueText.Text = "(-" + PointsAmount + ")";
            TotalReedemedText.Text = string.Format(nativebookingviewmodel.Language.NB_Redeem_DALVIREN_Points_Bottomsheet_total_redeemed, SelectedRatePlan.TotalPointsRedeemedRoomWise);
            TotalReedemedValueText.Text = "(-" + totalRedeemedAmount + ")";
            PointsReedemptionDescText.Text = nativebookingviewmodel.Language.NB_Redeem_DALVIREN_Points_Bottomsheet_points_redemption_amount_conversion_rounding_message;
            OkButton.Text = nativebookingviewmodel.Language.NB_Redeem_DALVIREN_Points_Bottomsheet_ok;
            // The bonus row appears only if both bonus strings are non-empty and the points text
            // is not exactly "0". The check is on text, so "0.0" or "00" still shows the row.
            if (!string.IsNullOrEmpty(SelectedRatePlan.DisplayBonusAmountRedeemed) && !string.IsNullOrEmpty(SelectedRatePlan.DisplayBonusPointsRedeemed) && SelectedRatePlan.DisplayBonusPointsRedeemed != "0")
            {
                PointsPromotionalLayout.Visibility = ViewStates.Visible;
                PointsPromotionTV.Text = string.Format(nativebookingviewmodel.Language.NB_Bonus_Points_title, SelectedRatePlan.DisplayBonusPointsRedeemed);
                // The bonus amount is shown as given, without the currency formatting used for the
                // other two amounts.
                PointsPromotionRateTV.Text = "(-" + SelectedRatePlan.DisplayBonusAmountRedeemed + ")";
            }
            else
            {
                PointsPromotionalLayout.Visibility = ViewStates.Gone;
            }
        }

        void CloseButton_Click(object sender, EventArgs e)
        {
            Dismiss();
        }
        /// <summary>
        /// Public entry point for showing the sheet. The constructor has already filled all of its
        /// text.
        /// </summary>
        public void ShowBootomSheetDialog()
        {
            Show();
        }
    }
}
