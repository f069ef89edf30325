/*
 * Lets the user pick how many adults and children take a daily breakfast add-on during native
 * booking, showing a running total and writing the choice back into the given AddOnList.
 * OnCreateView inflates the layout, wires the views and click handlers in InitializeView, then
 * fills texts and default counts in InitializeData. The adult and child counts live only in their
 * text views; each plus or minus handler parses the text, steps it, sets button states and calls
 * CalculateCharges to rebuild the totals. Pressing add copies those totals and counts into the
 * AddOnList, notifies the listener and goes back.
 */
using System;
using System.Globalization;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.ViewModels.BookModule;
using DALVIREN.Droid.CustomRenderers;
using DALVIREN.Core.ViewModels.BookModule;


namespace DALVIREN.Droid.Activities.Fragments.NativeBooking.NativeBookingAddOns
{
    /// <summary>
    /// Works on the AddOnList it is given: prices are read from it, and on add the selection is
    /// written back into that same object.
    /// </summary>
    public class NativeBookingDailyBreakfastAddonsFragment : Android.Support.V4.App.Fragment
    {
        /// <summary>
        /// Currency code put in front of the displayed total; InitializeData loads it from the
        /// member dashboard preferences and falls back to CNY when none is found.
        /// </summary>
        private string currency = string.Empty;
        public NativeBookingViewModel nativeBookingViewModel;
        public AddOnList addOnList;
        int containerViewId;
        ImageView BackButton;
        DalvirenCustomTextView TitleTextView, ClearTextView, selectRoomTitleTv, scheduleTitleTv, selectServiceitleTv, adultTextTv, adultPriceTv, childrenTv, childrenPriceTv, amountValTextTv, totalValTextTv,inclusiveTaxTv,
        adultCountTextTv,childrenCountTextTv;
        ImageButton adultPlusButton, adultMinusButton, childrenPlusButton, childrenminusButton;
        DalvirenCustomButton addToReservationButton;
        RelativeLayout childrenLayout, adultLayout;
        /// <summary>
        /// Given the displayed amount text once the selection is added, just before the fragment
        /// goes back.
        /// </summary>
        private IBreakfastAddOnsFragment mListener;
        /// <summary>
        /// Only stores its arguments; MaxOccupancy stays a string here and is parsed in
        /// InitializeData.
        /// </summary>
        public NativeBookingDailyBreakfastAddonsFragment(int containerViewId1, NativeBookingViewModel nativeBookingViewModel1, AddOnList addOnsList1, string MaxOccupancy1, IBreakfastAddOnsFragment listener)
        {
            this.containerViewId = containerViewId1;
            this.nativeBookingViewModel = nativeBookingViewModel1;
            this.addOnList = addOnsList1;
            this.MaxOccupancy = MaxOccupancy1;
            this.mListener = listener;
        }
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        /// <summary>
        /// totalValue is the preferred-currency total as formatted by the view model;
        /// totalValuePropertyCurrency is the property-currency total written with invariant
        /// culture, so its decimal separator is always a dot.
        /// </summary>
        string totalValue, totalValuePropertyCurrency;
        private string MaxOccupancy;
        /// <summary>
        /// Upper limit that each plus handler compares its own count against, so adults and
        /// children are capped separately rather than combined.
        /// </summary>
        int MaxOccupancyCount;
        /// <summary>
        /// Holds "0" only until the first CalculateCharges, which already runs inside
        /// InitializeData.
        /// </summary>
        string totalPoints = "0";

        /// <summary>
        /// InitializeView must run before InitializeData, because InitializeData writes into the
        /// view fields that InitializeView looks up; in the other order those fields would still be
        /// null.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.BookingAddonsDailyBreak, container, false);

            InitializeView(view);
            InitializeData();
            return view;

        }

        private void InitializeView(View view)
        {

            var linearLayoutMain = view.FindViewById<LinearLayout>(Resource.Id.LinearLayoutMain);
            // Users who are not logged in get the main layout with its padding removed.
            if (nativeBookingViewModel?.LoginType == LoginType.NotLogin)
            {
                linearLayoutMain.SetPadding(0, 0, 0, 0);
            }

            TitleTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.TitleTextView);
            ClearTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.ClearTextView);
            // Clear resets the whole screen to its defaults through InitializeData, not just the
            // counts.
            ClearTextView.Clickable = true;
            ClearTextView.Click += ClearTextView_Click;
            selectRoomTitleTv = view.FindViewById<DalvirenCustomTextView>(Resource.Id.selectRoomTitleTv);
            scheduleTitleTv = view.FindViewById<DalvirenCustomTextView>(Resource.Id.scheduleTitleTv);
            selectServiceitleTv = view.FindViewById<DalvirenCustomTextView>(Resource.Id.selectServiceitleTv);
            adultTextTv = view.FindViewById<DalvirenCustomTextView>(Resource.Id.adultsTextView);
            adultPriceTv = view.FindViewById<DalvirenCustomTextView>(Resource.Id.adultsPriceTv);
            childrenTv = view.FindViewById<DalvirenCustomTextView>(Resource.Id.childrenTextView);
            childrenPriceTv = view.FindViewById<DalvirenCustomTextView>(Resource.Id.childrenPriceTv);
            amountValTextTv = view.FindViewById<DalvirenCustomTextView>(Resource.Id.amountValTextTv);
            totalValTextTv = view.FindViewById<DalvirenCustomTextView>(Resource.Id.totalValTextTv);
            adultCountTextTv = view.FindViewById<DalvirenCustomTextView>(Resource.Id.adultCountTextTv);
            childrenCountTextTv = view.FindViewById<DalvirenCustomTextView>(Resource.Id.childrenCountTextTv);

            adultPlusButton = view.FindViewById<ImageButton>(Resource.Id.adultPlusButton);
            adultMinusButton = view.FindViewById<ImageButton>(Resource.Id.adultminusButton);
            childrenPlusButton = view.FindViewById<ImageButton>(Resource.Id.childrenPlusButton);
            childrenminusButton = view.FindViewById<ImageButton>(Resource.Id.childrenminusButton);
            adultLayout = view.FindViewById<RelativeLayout>(Resource.Id.adultLayout);
            childrenLayout = view.FindViewById<RelativeLayout>(Resource.Id.childrenLayout);

            addToReservationButton = view.FindViewById<DalvirenCustomButton>(Resource.Id.addToReservationButton);
            
            adultPlusButton.Clickable = true;
            adultPlusButton.Click += AdultPlusButton_Click;
            adultMinusButton.Clickable = true;
            adultMinusButton.Click += AdultMinusButton_Click;
            childrenPlusButton.Clickable = true;
            childrenPlusButton.Click += ChildrenPlusButton_Click;
            childrenminusButton.Clickable = true;
            childrenminusButton.Click += ChildrenMinusButton_Click;

            BackButton = view.FindViewById<ImageView>(Resource.Id.BackButton);
            BackButton.Clickable = true;
            BackButton.Click += BackButton_Click;
            ClearTextView.Click += ClearText_Click;
            addToReservationButton.Click += AddChargesToReservation_Click;



        }

        /// <summary>
        /// Commits the selection: totals and parsed counts go into addOnList, the listener gets the
        /// shown amount text, and the fragment goes back. The totals are those from the last
        /// CalculateCharges, which every count change runs.
        /// </summary>
        private void AddChargesToReservation_Click (object sender,EventArgs e)
        {
            addOnList.IsAddOnSelected = true;
            addOnList.AddOnLineItemAmount = this.totalValue;
            addOnList.AddOnLineItemAmountPropertyCurrency = this.totalValuePropertyCurrency;
            addOnList.TotalRedeemDALVIRENPoints = this.totalPoints;
            addOnList.DisplayTotalAddOnsAmount = amountValTextTv.Text;
            // Counts are read back from the text views, the only place they are kept.
            addOnList.SelectedAdultsCount = Convert.ToInt32(adultCountTextTv.Text);
            addOnList.SelectedChildsCount = Convert.ToInt32(childrenCountTextTv.Text);
            mListener.updateAddonsFragment(amountValTextTv.Text);
            GoBack();
        }

        private void ClearTextView_Click(object sender, EventArgs e)
        {
            InitializeData();
        }

        /// <summary>
        /// Increments children and stops the plus button at MaxOccupancyCount; for example, with a
        /// max of 3, going from 2 to 3 disables plus. Any positive child count enables Add and
        /// Clear.
        /// </summary>
        private void ChildrenPlusButton_Click(object sender, EventArgs e)
        {
            int count = System.Convert.ToInt32(childrenCountTextTv.Text);
            count++;
            childrenCountTextTv.Text = count.ToString();
            if (count == MaxOccupancyCount)
            {
                childrenminusButton.Enabled = true;
                childrenPlusButton.Enabled = false;
                ClearTextView.Clickable = true;
                ClearTextView.Enabled = true;
                addToReservationButton.Enabled = true;
                
            }
            else if (count == 0)
            {
                childrenminusButton.Enabled = false;
                childrenPlusButton.Enabled = true;
                ClearTextView.Clickable = false;
                ClearTextView.Enabled = false;
                addToReservationButton.Enabled = false;
            }
            else
            {
                childrenminusButton.Enabled = true;
                childrenPlusButton.Enabled = true;
                ClearTextView.Clickable = true;
                ClearTextView.Enabled = true;
                addToReservationButton.Enabled = true;
            }           
            CalculateCharges();
        }

        /// <summary>
        /// Decrements children; minus is disabled at zero, so the UI cannot push the count below
        /// zero. At zero, Add stays enabled only when the adult price is not "0", since with no
        /// adult price no adults are counted and nothing would be added.
        /// </summary>
        private void ChildrenMinusButton_Click(object sender, EventArgs e)
        {
            int count = System.Convert.ToInt32(childrenCountTextTv.Text);
            count--;
            childrenCountTextTv.Text = count.ToString();

            if (count == 0)
            {
                childrenminusButton.Enabled = false;
                childrenPlusButton.Enabled = true;
                ClearTextView.Clickable = false;
                ClearTextView.Enabled = false;
                if (addOnList.TotalPricePrefCurr == "0")
                {
                    addToReservationButton.Enabled = false;
                }
                else
                {
                    addToReservationButton.Enabled = true;
                }
            }
            else
            {
                childrenminusButton.Enabled = true;
                childrenPlusButton.Enabled = true;
                ClearTextView.Clickable = true;
                ClearTextView.Enabled = true;
                addToReservationButton.Enabled = true;
            }            
            CalculateCharges();
        }

        /// <summary>
        /// Adults stop at 1: reaching it disables minus and Clear, because 1 adult is the default
        /// state that InitializeData restores.
        /// </summary>
        private void AdultMinusButton_Click(object sender, EventArgs e)
        {
            int count = System.Convert.ToInt32(adultCountTextTv.Text);
            count--;
            adultCountTextTv.Text = count.ToString();

            if (count == 1)
            {
                adultMinusButton.Enabled = false;
                adultPlusButton.Enabled = true;
                ClearTextView.Clickable = false;
                ClearTextView.Enabled = false;
            }
            else 
            {
                adultMinusButton.Enabled = true;
                adultPlusButton.Enabled = true;
                ClearTextView.Clickable = true;
                ClearTextView.Enabled = true;
            }
            CalculateCharges();
        }

        /// <summary>
        /// Increments adults up to MaxOccupancyCount; for example, with a max of 2, going from 1 to
        /// 2 disables plus while minus and Clear become active.
        /// </summary>
        private void AdultPlusButton_Click(object sender, EventArgs e)
        {
            int count = System.Convert.ToInt32(adultCountTextTv.Text);
            count++;
            adultCountTextTv.Text = count.ToString();
            if (count == MaxOccupancyCount)
            {
                adultMinusButton.Enabled = true;
                adultPlusButton.Enabled = false;
                ClearTextView.Clickable = true;
                ClearTextView.Enabled = true;

            }
            else if (count == 1)
            {
                adultMinusButton.Enabled = false;
                adultPlusButton.Enabled = true;
                ClearTextView.Clickable = false;
                ClearTextView.Enabled = false;
            }
            else
            {
                adultMinusButton.Enabled = true;
                adultPlusButton.Enabled = true;
                ClearTextView.Clickable = true;
                ClearTextView.Enabled = true;
            }
            CalculateCharges();
        }

        /// <summary>
        /// Rebuilds all three totals from the counts in the text views and the per-person prices in
        /// addOnList. Example: 2 adults at 100 and 1 child at 50 give 2*100 + 1*50 = 250 in each
        /// currency's own prices. Likewise, 2 adults at 1000 points plus 1 child at 500 give 2500
        /// points before formatting.
        /// </summary>
        private void CalculateCharges()
        {
            int adults = System.Convert.ToInt32(adultCountTextTv.Text);
            int children = System.Convert.ToInt32(childrenCountTextTv.Text);
            double childFeePrefCurrency = OtherExts.ToDouble(addOnList.TotalChildPricePrefCurr);
            double adultFeePrefCurrency = OtherExts.ToDouble(addOnList.TotalPricePrefCurr);
            double childFeePropCurr = OtherExts.ToDouble(addOnList.TotalChildPrice);
            double adultFeePropCurr = OtherExts.ToDouble(addOnList.TotalPrice);
            // The raw sum is passed to GetAmountString as invariant-culture text, so the decimal
            // separator is a dot whatever the device locale.
            totalValue = nativeBookingViewModel.GetAmountString(((adultFeePrefCurrency * adults) + (children * childFeePrefCurrency)).ToString(CultureInfo.InvariantCulture), "");
            totalValuePropertyCurrency = ((adultFeePropCurr * adults) + (children * childFeePropCurr)).ToString(CultureInfo.InvariantCulture);
            totalPoints = nativeBookingViewModel.GetFormattedPointsString(((OtherExts.ToDouble(addOnList.RedeemASRpoints) * adults) + (children * OtherExts.ToDouble(addOnList.RedeemASRpointsChild))).ToString());
            // Only the preferred-currency total is shown, prefixed with the currency code.
            amountValTextTv.Text = currency + totalValue;

        }

        /// <summary>
        /// Resets the screen to 1 adult and 0 children, with labels from the language strings and
        /// matching button states; used both on first display and by Clear.
        /// </summary>
        private void InitializeData()
        {
            currency = PreferenceDataHelper.Instance?.GetMemberDashboardPreferences()?.currency ?? "CNY";
            ClearTextView.Text = nativeBookingViewModel.Language.NB_Add_On_Non_Flat_clear;
            selectServiceitleTv.Text = nativeBookingViewModel.Language.NB_Add_On_Non_Flat_select_the_number_of_pax_you_want_to_include;
            adultTextTv.Text = nativeBookingViewModel.Language.NB_Add_On_Non_Flat_adults;
            childrenTv.Text = nativeBookingViewModel.Language.NB_Add_On_Non_Flat_children;
            adultCountTextTv.Text = "1";
            childrenCountTextTv.Text = "0";

            addToReservationButton.Text = nativeBookingViewModel.Language.NB_Add_On_Non_Flat_add_to_reservation;
            // Both per-person price lines use the same format string, filled with the adult or the
            // child display price.
            adultPriceTv.Text = string.Format(nativeBookingViewModel.Language.NB_Add_On_Non_Flat_curreny_code_addon_charges_pax,addOnList.DisplayTotalPricePrefCurr);
            
            childrenPriceTv.Text = string.Format(nativeBookingViewModel.Language.NB_Add_On_Non_Flat_curreny_code_addon_charges_pax, addOnList.DisplayChildTotalPricePrefCurr);

            adultMinusButton.Enabled = false;
            childrenminusButton.Enabled = false;
            childrenPlusButton.Enabled = true;

            TitleTextView.Text = addOnList.DisplayTitle;
            selectRoomTitleTv.Text = addOnList.DisplayTitle;
            scheduleTitleTv.Text = addOnList.DisplayDescription;
            ClearTextView.Enabled = false;
            ClearTextView.Clickable = false;
            totalValTextTv.Text = nativeBookingViewModel.Language.NB_Add_On_Non_Flat_total_charges_incl_tax;
            CalculateCharges();
            // Convert.ToInt32 returns 0 for a null string and throws FormatException for
            // non-numeric text.
            MaxOccupancyCount = Convert.ToInt32(MaxOccupancy);

            // The child price must be exactly the string "0" to hide the children row; a value
            // such as "0.00" keeps the row visible.
            if(addOnList.TotalChildPricePrefCurr == "0")
            {
                childrenLayout.Visibility = ViewStates.Gone;
            }
            else
            {
                childrenLayout.Visibility = ViewStates.Visible;
            }
           
            // An add-on with no adult price hides the adult row and counts 0 adults, which leaves
            // Add disabled until a child is added.
            if (addOnList.TotalPricePrefCurr == "0")
            {
                adultLayout.Visibility = ViewStates.Gone;
                adultCountTextTv.Text = "0";
                addToReservationButton.Enabled = false;
            }
            else
            {
                adultLayout.Visibility = ViewStates.Visible;
                adultCountTextTv.Text = "1";
                // With a max occupancy of 1, the default single adult is already at the limit, so
                // plus starts disabled.
                if (Convert.ToInt32(adultCountTextTv.Text) == MaxOccupancyCount)
                {
                    adultPlusButton.Enabled = false;
                }
                else
                {
                    adultPlusButton.Enabled = true;
                }
            }

        }



        private void ClearText_Click(object sender, EventArgs e)
        {
            InitializeData();
        }

        private void BackButton_Click(object sender, EventArgs e)
        {
            GoBack();
        }

        /// <summary>
        /// Leaves through the host activity's back handling, the same path as the system back
        /// button.
        /// </summary>
        void GoBack()
        {
            Activity.OnBackPressed();
        }


    }
}
