/*
 * Shows the airport-transfer add-on choices for a booking and saves the one the user picks.
 * InitializeData builds one section per AirportTransfer group, using AddaddonsData, which gives
 * each section its own list adapter. A tap on an option calls AddRadioButtonItemClick. It marks
 * only that option as selected, stores it in selectedItem, enables the Next and Clear controls,
 * and rebuilds the sections through UpdateData. The Next button copies the flight details and the
 * chosen option's prices into the view model and addOnList, reports the shown total to the
 * listener, and closes the screen with a back press.
 */
using System;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.ViewModels.BookModule;
using DALVIREN.Droid.Adapters.NativeBookingAdapters;
using DALVIREN.Droid.CustomRenderers;
using DALVIREN.Core.Helpers;

namespace DALVIREN.Droid.Activities.Fragments.NativeBooking.NativeBookingAddOns
{
    public class NativeBookingAirportAddonsFragment : Android.Support.V4.App.Fragment
    {
        LinearLayout addradiobuttonrellayout;
        public NativeBookingViewModel nativeBookingViewModel;
        public AddOnList addOnList;
        int containerViewId;
        ImageView BackButton;
        /// <summary>
        /// Receives the final displayed total when the user confirms a choice.
        /// </summary>
        INativeBookingAirportAddonsFragment mListener;
        DalvirenCustomTextView TotalChargesValue, TotalChargesText;
        DalvirenCustomButton NextButton;
        string currency;

        DalvirenCustomTextView TitleTextView, ClearTextView, SelectAirportTransferOption, EnterFlightDetailTitle, EnterFlightDetailMsg,
            FlightNoTV, ArrivalTimeTV;
        DalvirenCustomEditText FlightNoEt, ArrivalTimeInputEt;

        /// <summary>
        /// Null until an option is tapped; Next stays disabled until then, so the confirm handler
        /// can read its prices.
        /// </summary>
        AddOnList selectedItem;

        /// <summary>
        /// Stores the view model, the add-on list shared with the caller, and the listener; the
        /// view-building methods read these later without null checks.
        /// </summary>
        public NativeBookingAirportAddonsFragment(int containerViewId1, NativeBookingViewModel nativeBookingViewModel1, AddOnList addOnsList1, INativeBookingAirportAddonsFragment listener)
        {
            containerViewId = containerViewId1;
            this.nativeBookingViewModel = nativeBookingViewModel1;
            this.addOnList = addOnsList1;
            this.mListener = listener;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, Android.Views.ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.Activity_Fragment_NativeBooking_AddOns_AirportAddOns, container, false);

            // Falls back to "CNY" when the preference helper, the dashboard preferences or their
            // currency is null.
            currency = PreferenceDataHelper.Instance?.GetMemberDashboardPreferences()?.currency ?? "CNY";

            // Views must be found before InitializeData writes text into them.
            InitializeView(view);
            InitializeData(true);

            return view;
        }

        private void InitializeView(View view)
        {
            ClearTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.Airport_ClearTextView);
            // Clear starts inactive because no option is selected yet.
            ClearTextView.Clickable = false;
            ClearTextView.Enabled = false;
            ClearTextView.Click += ClearTextView_Click;

            FlightNoEt = view.FindViewById<DalvirenCustomEditText>(Resource.Id.Airport_FlightNoTxt);
            ArrivalTimeInputEt = view.FindViewById<DalvirenCustomEditText>(Resource.Id.Airport_ArrivalTimeInputEt);

            TitleTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.Airport_TitleText);
            TotalChargesText = view.FindViewById<DalvirenCustomTextView>(Resource.Id.Airport_TotalChargesText);
            TotalChargesValue = view.FindViewById<DalvirenCustomTextView>(Resource.Id.Airport_TotalChargesValue);

            SelectAirportTransferOption = view.FindViewById<DalvirenCustomTextView>(Resource.Id.Airport_SelectAirportTransferOption);
            EnterFlightDetailTitle = view.FindViewById<DalvirenCustomTextView>(Resource.Id.Airport_EnterFlightDetailTitle);
            EnterFlightDetailMsg = view.FindViewById<DalvirenCustomTextView>(Resource.Id.Airport_EnterFlightDetailMsg);
            FlightNoTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.Airport_FlightNoTV);
            ArrivalTimeTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.Airport_ArrivalTimeTV);

            NextButton = view.FindViewById<DalvirenCustomButton>(Resource.Id.Airport_NextButton);
            NextButton.Click += AddChargesToReservation_Click;
            NextButton.Enabled = false;

            addradiobuttonrellayout = view.FindViewById<LinearLayout>(Resource.Id.Airport_viewMoreRadiobuttonLinearLayout);

            BackButton = view.FindViewById<ImageView>(Resource.Id.Airport_BackButton);
            BackButton.Clickable = true;
            BackButton.Click += BackButton_Click;

            var MainrelLayout = view.FindViewById<LinearLayout>(Resource.Id.Airport_MainrelLayout);
            // Guest logins drop all padding from the main layout.
            if (nativeBookingViewModel != null && nativeBookingViewModel.LoginType == Core.Configurations.LoginType.Guest)
            {
                MainrelLayout.SetPadding(0, 0, 0, 0);
            }
        }

        /// <summary>
        /// Passing true shows the screen with nothing selected: it disables Clear and Next and
        /// tells each adapter that a clear happened. UpdateData passes the default false, and by
        /// then selectedItem is set, so the controls it enabled stay enabled.
        /// </summary>
        private void InitializeData(bool clearallflag = false)
        {
            TitleTextView.Text = nativeBookingViewModel.Language.NB_Airport_Transfer_title;

            ClearTextView.Text = nativeBookingViewModel.Language.NB_Airport_Add_On_clear;
            SelectAirportTransferOption.Text = nativeBookingViewModel.Language.NB_Airport_Add_On_select_airport_transfer_options;
            EnterFlightDetailTitle.Text = nativeBookingViewModel.Language.NB_Airport_Add_On_enter_flight_no_arrival_time;
            EnterFlightDetailMsg.Text = nativeBookingViewModel.Language.NB_Airport_Add_On_update_later_in_upcoming_reservation_msg;

            FlightNoTV.Text = nativeBookingViewModel.Language.NB_Airport_Add_On_flight_no;
            FlightNoEt.Hint = nativeBookingViewModel.Language.NB_Airport_Add_On_enter_flight_no;

            ArrivalTimeTV.Text = nativeBookingViewModel.Language.NB_Airport_Add_On_arrival_time;
            ArrivalTimeInputEt.Hint = nativeBookingViewModel.Language.NB_Airport_Add_On_enter_arrival_time;

            TotalChargesText.Text = nativeBookingViewModel.Language.NB_Airport_Add_On_total_charges_incl_tax;

            NextButton.Text = nativeBookingViewModel.Language.NB_Airport_Add_On_add_to_reservation;

            // The controls are disabled only if nothing is selected or a clear was requested;
            // otherwise their current state is kept.
            if (selectedItem == null || clearallflag == true)
            {
                ClearTextView.Enabled = false;
                ClearTextView.Clickable = false;
                NextButton.Enabled = false;
            }

            // Each call appends a section, so callers must empty addradiobuttonrellayout first.
            // OnCreateView starts from a freshly inflated layout, and UpdateData and the clear
            // handler call RemoveAllViews.
            for (int i = 0; i < addOnList.AirportTransfer.Count; i++)
            {
                AddaddonsData(i, clearallflag);
            }

            // This resets the total to zero in the user's currency; UpdateData then overwrites it
            // with the selected price.
            TotalChargesValue.Text = nativeBookingViewModel.GetAmountStringWithUserCurrency("0.00");
        }


        /// <summary>
        /// Inflates one section for the group at index pos. The section's list adapter gets the
        /// whole addOnList plus pos, and reports taps back through AddRadioButtonItemClick.
        /// </summary>
        private void AddaddonsData(int pos, bool ClearTVSelected)
        {
            var inflater = LayoutInflater.From(Activity);
            var view = inflater.Inflate(Resource.Layout.GroupdRoomsAdapter_Xml, null);

            var FacilitiesRecyclerView = view.FindViewById<Android.Support.V7.Widget.RecyclerView>(Resource.Id.FacilitiesRecyclerView);
            var ArrangementName = view.FindViewById<DalvirenCustomTextView>(Resource.Id.ArrangementName);

            // Nested scrolling is turned off so the outer layout does the scrolling, not each
            // embedded list.
            FacilitiesRecyclerView.NestedScrollingEnabled = false;
            LinearLayoutManager layoutManager = new LinearLayoutManager(Activity);
            FacilitiesRecyclerView.SetLayoutManager(layoutManager);
            NativeBookingAirportAddonsListItemAdapter adapter = new NativeBookingAirportAddonsListItemAdapter(Activity, nativeBookingViewModel,
                addOnList, pos, ClearTVSelected, AddRadioButtonItemClick);
            FacilitiesRecyclerView.SetAdapter(adapter);

            var key = addOnList.AirportTransfer[pos].Key;
            // The match is case-insensitive, so "1W" or "1w" gets the one-way title; any other
            // key, such as "2W", gets the two-way title.
            if (key.Equals("1W", StringComparison.OrdinalIgnoreCase))
            {
                ArrangementName.Text = nativeBookingViewModel.Language.NB_Airport_Add_On_1_way_airport_transfer_title;
            }
            else
            {
                ArrangementName.Text = nativeBookingViewModel.Language.NB_Airport_Add_On_2_way_airport_transfer_title;
            }

            addradiobuttonrellayout.AddView(view);
        }

        /// <summary>
        /// Rebuilds every section so the adapters redraw with the new selection flags, then shows
        /// the selected option's total in the preferred currency.
        /// </summary>
        private void UpdateData()
        {
            addradiobuttonrellayout.RemoveAllViews();
            InitializeData();
            TotalChargesValue.Text = selectedItem.DisplayTotalPricePrefCurr;
        }

        /// <summary>
        /// The parameter hides the field of the same name until it is assigned below.
        /// </summary>
        private void AddRadioButtonItemClick(AddOnList selectedItem)
        {
            for (int i = 0; i < addOnList.AirportTransfer.Count; i++)
            {
                var item = addOnList.AirportTransfer[i];
                // Groups whose Value is null or empty are skipped.
                if (item.Value?.Count > 0)
                {
                    for (int x = 0; x < item.Value.Count; x++)
                    {
                        var addon = item.Value[x];
                        addon.IsAirportTranferSelected = false;
                    }
                }
            }
            // Clearing every flag first keeps at most one option flagged across all groups, which
            // the confirm handler relies on.
            selectedItem.IsAirportTranferSelected = true;
            this.selectedItem = selectedItem;
            NextButton.Enabled = true;
            ClearTextView.Enabled = true;
            ClearTextView.Clickable = true;
            // UpdateData must run after this.selectedItem is assigned, because it reads that
            // item's price.
            UpdateData();
        }

        private void AddChargesToReservation_Click(object sender, EventArgs e)
        {
            string addOnpoint = string.Empty;
            // The points come from the flagged option; if none is flagged they stay an empty
            // string. If several were flagged, the last one scanned would win.
            for (int i = 0; i < addOnList.AirportTransfer.Count; i++)
            {
                for (int x = 0; x < addOnList.AirportTransfer[i].Value.Count; x++)
                {
                    if (addOnList.AirportTransfer[i].Value[x].IsAirportTranferSelected)
                    {
                        addOnpoint = addOnList.AirportTransfer[i].Value[x].RedeemASRpoints;
                    }
                }
            }

            // Flight number and arrival time are saved as typed, including when they are empty.
            nativeBookingViewModel.AddOnsInfoModel.FlightNo = FlightNoEt.Text;
            nativeBookingViewModel.AddOnsInfoModel.ArrivalTime = ArrivalTimeInputEt.Text;

            addOnList.IsAddOnSelected = true;
            addOnList.TotalRedeemDALVIRENPoints = addOnpoint;
            // The preferred-currency total, the property-currency total and the display string all
            // come from the item stored at selection time, not from the scan above.
            addOnList.AddOnLineItemAmount = selectedItem.TotalPricePrefCurr;
            addOnList.AddOnLineItemAmountPropertyCurrency = selectedItem.TotalPrice;
            addOnList.DisplayTotalAddOnsAmount = selectedItem.DisplayTotalPricePrefCurr;

            // Passes the label's text, which is the selected item's display price set in
            // UpdateData.
            mListener.UpdateAirportAddons(TotalChargesValue.Text);

            GoBack();
        }

        private void BackButton_Click(object sender, EventArgs e)
        {
            GoBack();
        }

        /// <summary>
        /// Leaves the screen through the host activity's back handling, the same way as the back
        /// arrow.
        /// </summary>
        private void GoBack()
        {
            Activity.OnBackPressed();
        }

        private void ClearTextView_Click(object sender, EventArgs e)
        {
            // Removes every section before InitializeData(true) rebuilds them, so sections are not
            // added twice; the rebuild also disables Clear and Next.
            addradiobuttonrellayout.RemoveAllViews();
            TotalChargesValue.Text = nativeBookingViewModel.GetAmountStringWithUserCurrency("0.00");
            InitializeData(true);
        }
    }
}
