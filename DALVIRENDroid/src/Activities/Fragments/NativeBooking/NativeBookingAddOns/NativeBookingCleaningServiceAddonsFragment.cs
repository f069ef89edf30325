/*
 * Shows one flat-price add-on and, on confirm, marks it selected, copies its price and points
 * fields into its line-item fields, hands the shown total to a listener and leaves the screen.
 * OnCreateView inflates the layout, InitializeView looks up the views and wires their clicks, and
 * InitializeData then fills the texts from the view model's language strings and the add-on. Clear
 * reruns InitializeData. Confirm and Back both end in the host activity's back handling. Confirm
 * writes straight onto the addOnList it was given, so the caller sees the selection through that
 * object.
 */
using System;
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
    /// Screen for a flat-price add-on such as cleaning. The charge is fixed, so confirming copies
    /// the add-on's own price fields without any calculation.
    /// </summary>
    public class NativeBookingCleaningServiceAddonsFragment : Android.Support.V4.App.Fragment
    {
        /// <summary>
        /// These view fields stay null until OnCreateView has run InitializeView, so no handler or
        /// InitializeData call may run before that.
        /// </summary>
        DalvirenCustomTextView TitleTextView, ClearTextView, SelectedAddOnTitle, SelectedAddOnDesc, RoomTypeValue, AddOnAmountValue, SelectServiceTitle,
            TotalChargesValue, TotalChargesTitle;
        CheckBox CleaningSelectionCCheckbox;

        /// <summary>
        /// Prefix put in front of amounts. It stays empty until InitializeData reads the member
        /// preferences.
        /// </summary>
        string currency = string.Empty;
        public NativeBookingViewModel nativeBookingViewModel;
        public AddOnList addOnList;        
        int containerViewId;
        ImageView BackButton;
        DalvirenCustomButton addToReservationButton;
        /// <summary>
        /// Dereferenced without a check on confirm, so a listener must be supplied whenever the add
        /// button can be tapped.
        /// </summary>
        private ICleaningAddOnsFragment mListener;
        /// <summary>
        /// Only stores its arguments. Nothing is read until the view is created.
        /// </summary>
        public NativeBookingCleaningServiceAddonsFragment(int containerViewId1, NativeBookingViewModel nativeBookingViewModel1, AddOnList addOnsList1, ICleaningAddOnsFragment listener)
        {
            this.containerViewId = containerViewId1;
            this.nativeBookingViewModel = nativeBookingViewModel1;
            this.addOnList = addOnsList1;
            this.mListener = listener;
        }
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            
            // attachToRoot is false because the fragment machinery adds the returned view to the
            // container itself.
            View view = inflater.Inflate(Resource.Layout.BookingAddOnsCleaning, container, false);

            // InitializeView must come first, since InitializeData writes into the views it looks
            // up.
            InitializeView(view);
            InitializeData();
            return view;

        }

        private void InitializeView(View view)
        {
            var linearLayoutMain = view.FindViewById<LinearLayout>(Resource.Id.LinearLayoutMain);
            // The null-conditional means a missing view model compares unequal to NotLogin, so the
            // layout keeps its padding in that case.
            if (nativeBookingViewModel?.LoginType == LoginType.NotLogin)
            {
                linearLayoutMain.SetPadding(0, 0, 0, 0);
            }

            TitleTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.TitleTextView);
            ClearTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.ClearTextView);
            // Clear has no reset logic of its own. It restores the screen by rerunning
            // InitializeData.
            ClearTextView.Click += ClearTextView_Click;
            BackButton = view.FindViewById<ImageView>(Resource.Id.BackButton);
            BackButton.Clickable = true;
            BackButton.Click += BackButton_Click;
            SelectedAddOnTitle = view.FindViewById<DalvirenCustomTextView>(Resource.Id.SelectedAddOnTitle);
            SelectedAddOnDesc = view.FindViewById<DalvirenCustomTextView>(Resource.Id.SelectedAddOnDesc);
            SelectServiceTitle = view.FindViewById<DalvirenCustomTextView>(Resource.Id.SelectServiceTitle);
            RoomTypeValue = view.FindViewById<DalvirenCustomTextView>(Resource.Id.RoomTypeValue);
            AddOnAmountValue = view.FindViewById<DalvirenCustomTextView>(Resource.Id.AddOnAmountValue);            
            TotalChargesValue = view.FindViewById<DalvirenCustomTextView>(Resource.Id.TotalChargesValue);
            TotalChargesTitle = view.FindViewById<DalvirenCustomTextView>(Resource.Id.TotalChargesTitle);
            CleaningSelectionCCheckbox = view.FindViewById<CheckBox>(Resource.Id.CleaningSelectionCheckBox);
            // The checkbox is hidden and its change handler is never attached, so the charge is
            // always shown as selected.
            CleaningSelectionCCheckbox.Visibility = ViewStates.Gone;
            addToReservationButton = view.FindViewById<DalvirenCustomButton>(Resource.Id.addToReservationButton);
            addToReservationButton.Click += AddChargesToReservation_Click;
            // Enabled from the start because a flat add-on needs no input before it can be added.
            addToReservationButton.Enabled = true;

            
                       

        }

        private void AddChargesToReservation_Click(object sender,EventArgs e)
        {
            // The line-item amount takes the preferred-currency price, the property-currency
            // amount takes TotalPrice, and the points come from RedeemASRpoints, all unchanged.
            addOnList.IsAddOnSelected = true;
            addOnList.AddOnLineItemAmount = addOnList.TotalPricePrefCurr;
            addOnList.AddOnLineItemAmountPropertyCurrency = addOnList.TotalPrice;
            addOnList.TotalRedeemDALVIRENPoints = addOnList.RedeemASRpoints;
            addOnList.DisplayTotalAddOnsAmount = addOnList.DisplayTotalPricePrefCurr;
            // The listener receives the text shown in TotalChargesValue, which InitializeData sets
            // to the display price.
            mListener.updateAddonsFragment(TotalChargesValue.Text);
            // GoBack runs after the listener call, so the listener sees the updated add-on before
            // this screen is popped.
            GoBack();
        }

        private void CleaningSelectionCCheckbox_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            if(CleaningSelectionCCheckbox.Checked)
            {
                TotalChargesValue.Text = AddOnAmountValue.Text;
                addToReservationButton.Enabled = true;
                ClearTextView.Clickable = true;
                ClearTextView.Enabled = true;
            }
            else
            {
                TotalChargesValue.Text = currency + "0";
                addToReservationButton.Enabled = false;
                ClearTextView.Clickable = false;
                ClearTextView.Enabled = false;
            }
        }        

        private void InitializeData()
        {
            // Reread on every reset, so a change in stored preferences shows up after Clear.
            currency = PreferenceDataHelper.Instance?.GetMemberDashboardPreferences()?.currency ?? "CNY";
            ClearTextView.Text = nativeBookingViewModel.Language.NB_Add_On_Non_Flat_clear;
            TitleTextView.Text = addOnList.DisplayTitle;
            SelectedAddOnTitle.Text = addOnList.DisplayTitle;
            SelectedAddOnDesc.Text = addOnList.DisplayDescription;            
            TotalChargesTitle.Text = nativeBookingViewModel.Language.NB_Add_On_Flat_total_charges_incl_tax;
            // This zero total is overwritten a few lines below by the add-on's display price.
            TotalChargesValue.Text = currency + "0";
            ClearTextView.Enabled = false;
            ClearTextView.Clickable = false;
            // Setting Checked raises no handler here, because none is subscribed.
            CleaningSelectionCCheckbox.Checked = false;
            RoomTypeValue.Text = addOnList.SelectedApartmentName;
            addToReservationButton.Text = nativeBookingViewModel.Language.NB_Add_On_Flat_add_to_reservation;
            AddOnAmountValue.Text = addOnList.DisplayTotalPricePrefCurr;
            TotalChargesValue.Text = AddOnAmountValue.Text;
            // NB_Addons_Select is used as a format string with the add-on title as argument {0}. A
            // placeholder with a higher index would make string.Format throw.
            SelectServiceTitle.Text = string.Format(nativeBookingViewModel.Language.NB_Addons_Select, addOnList.DisplayTitle);                        
        }
        
        private void ClearTextView_Click(object sender, EventArgs e)
        {
            // Rerunning InitializeData puts every text back to the add-on's values and disables
            // Clear again.
            InitializeData();
        }

        private void BackButton_Click(object sender, EventArgs e)
        {
            GoBack();
        }

        void GoBack()
        {
            // Leaves through the host activity's back handling, which needs the fragment to still
            // be attached so that Activity is not null.
            Activity.OnBackPressed();
        }       

    }
}
