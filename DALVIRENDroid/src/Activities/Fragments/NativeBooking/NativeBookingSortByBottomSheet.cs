/*
 * Shows a bottom-sheet dialog where the user picks one sort option, or one total-stay price
 * display option, for either property results or apartment rooms, and saves the choice to the
 * shared view model. The constructor stores its flags and inflates the layout, then wires views
 * before filling data, because InitializeData writes to ApplyButton and SortByTV. The two flags
 * decide which model (PropertyInfoModel or ApartmentInfoModel) and which list
 * (GetTotalStayOptionsList or GetSortingOptionsList) every later step reads. Tapping a row records
 * it, rebuilds the adapter's selection map and enables Apply only when the pick differs from the
 * saved one. Apply stores the key and asks the listener to reload.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.ViewModels.BookModule;
using DALVIREN.Droid.Adapters;
using DALVIREN.Droid.CustomRenderers;
using Java.Interop;
using Android.Support.Design.Widget;
using Android.Support.V7.Widget;
using DALVIREN.Core.Models;
using Android.Support.V7.App;

namespace DALVIREN.Droid.Activities.Fragments.NativeBooking
{
    public class NativeBookingSortByBottomSheet : BottomSheetDialog
    {
        private DalvirenCustomTextView SortByTV;
        private ImageView DialogCrossButton;
        private RecyclerView RecyclerViewList;
        private LinearLayoutManager mLayoutManager;
        private DalvirenCustomButton ApplyButton;
        INativeBookingPropertyResultFragment mListener;
        /// <summary>
        /// True when the sheet lists total-stay price display options rather than sort options; it
        /// picks the title, the option list and the saved field used in every branch below.
        /// </summary>
        bool IsTotalStayBottomSheet;
        NativeBookingViewModel nativebookingviewmodel;
        NativeBookingBottomsheetAdapter adapter;
        Context mContext;
        /// <summary>
        /// True when the sheet serves apartment rooms through ApartmentInfoModel; false uses
        /// PropertyInfoModel.
        /// </summary>
        bool IsFromApartmentSort;
        /// <summary>
        /// Last row the user tapped. Apply starts disabled and is enabled only by a row tap, so
        /// ApplyButton_Click reads this key only after at least one tap has set it.
        /// </summary>
        KeyValuePair<PropertyListSortingOptions, bool> adpterItemClickProperty;
        public NativeBookingSortByBottomSheet(Context context, INativeBookingPropertyResultFragment listener, NativeBookingViewModel nativebookingviewmodel1, bool IsTotalStayBottomSheet1,bool IsFromApartmentSort1 = false) : base(context)
        {
            mContext = context;
            mListener = listener;
            nativebookingviewmodel = nativebookingviewmodel1;
            IsTotalStayBottomSheet = IsTotalStayBottomSheet1;
            IsFromApartmentSort = IsFromApartmentSort1;
            // Tapping outside the sheet does not dismiss it; the cross and Apply buttons close it.
            this.SetCanceledOnTouchOutside(false);
            this.SetContentView(Resource.Layout.NativeBookingBottomSheetLayout);
            // Makes the standard bottom-sheet container transparent so only the custom layout's
            // own background shows.
            this.Window.FindViewById(Resource.Id.design_bottom_sheet).SetBackgroundResource(Android.Resource.Color.Transparent);
            InitializeViews();
            InitializeData();
        }
        void InitializeViews()
        {
            SortByTV = FindViewById<DalvirenCustomTextView>(Resource.Id.SortByTV);
            RecyclerViewList = FindViewById<RecyclerView>(Resource.Id.RecyclerViewList);
            ApplyButton = FindViewById<DalvirenCustomButton>(Resource.Id.ApplyButton);
            ApplyButton.Click += ApplyButton_Click;
            DialogCrossButton = FindViewById<ImageView>(Resource.Id.DialogCrossButton);
            DialogCrossButton.Clickable = true;
            DialogCrossButton.Click += CloseButton_Click;
            RecyclerViewList.NestedScrollingEnabled = false;
            mLayoutManager = new LinearLayoutManager(mContext);
            RecyclerViewList.SetLayoutManager(mLayoutManager);
        }

        /// <summary>
        /// Dismisses first, then copies the tapped key into one of four view-model fields chosen by
        /// the two flags. For example, IsFromApartmentSort false with IsTotalStayBottomSheet true
        /// writes PropertyInfoModel.SelectedStaySortOption. The listener is then asked to reload
        /// the results UI.
        /// </summary>
        void ApplyButton_Click(object sender, EventArgs e)
        {
            this.Dismiss();
            if (IsFromApartmentSort)
            {
                if (IsTotalStayBottomSheet)
                {
                    nativebookingviewmodel.ApartmentInfoModel.SelectedStaySortOptionForRooms = adpterItemClickProperty.Key;
                }
                else
                {
                    nativebookingviewmodel.ApartmentInfoModel.SelectedSortOptionForRooms = adpterItemClickProperty.Key;
                }
            }
            else
            {
                if (IsTotalStayBottomSheet)
                {
                    nativebookingviewmodel.PropertyInfoModel.SelectedStaySortOption = adpterItemClickProperty.Key;
                }
                else
                {
                    nativebookingviewmodel.PropertyInfoModel.SelectedSortOption = adpterItemClickProperty.Key;
                }
            }

            mListener.ReloadPropertiesUI();
        }
       

        void CloseButton_Click(object sender, EventArgs e)
        {
            this.Dismiss();
        }
        /// <summary>
        /// Sets the Apply label and then takes the apartment or property branch; it needs the views
        /// that InitializeViews has already looked up.
        /// </summary>
        void InitializeData()
        {
            ApplyButton.Text = nativebookingviewmodel.Language.NB_Sort_By_apply;
            if (IsFromApartmentSort)
            {
                InitializeApartmentSortData();
            }
            else
            {
                InitializePropertySortData();
            }
        }

       /// <summary>
       /// Picks the title and option list by IsTotalStayBottomSheet, starts with Apply disabled,
       /// and routes row taps to Apartment_Adapter_ItemClick.
       /// </summary>
       void InitializeApartmentSortData()
        {
            if (IsTotalStayBottomSheet)
            {
                SortByTV.Text = nativebookingviewmodel.Language.NB_Property_Result_Price_Display_title;
                adapter = new NativeBookingBottomsheetAdapter(mContext, nativebookingviewmodel.ApartmentInfoModel.GetTotalStayOptionsList(), nativebookingviewmodel.Language, nativebookingviewmodel, false);
            }
            else
            {
                SortByTV.Text = nativebookingviewmodel.Language.NB_Property_Result_Sort_By_title;
                adapter = new NativeBookingBottomsheetAdapter(mContext, nativebookingviewmodel.ApartmentInfoModel.GetSortingOptionsList(), nativebookingviewmodel.Language, nativebookingviewmodel,false);
            }
            RecyclerViewList.SetAdapter(adapter);
            EnableApplyButton(false);
            adapter.ItemClick += Apartment_Adapter_ItemClick;

        }
        void InitializePropertySortData()
        {
            if (IsTotalStayBottomSheet)
            {
                SortByTV.Text = nativebookingviewmodel.Language.NB_Property_Result_Price_Display_title;
                adapter = new NativeBookingBottomsheetAdapter(mContext, nativebookingviewmodel.PropertyInfoModel.GetTotalStayOptionsList(), nativebookingviewmodel.Language, nativebookingviewmodel, false);
            }
            else
            {
                SortByTV.Text = nativebookingviewmodel.Language.NB_Property_Result_Sort_By_title;
                // Only the property sort list passes true as the adapter's last argument; the
                // total-stay lists and the apartment sort list pass false.
                adapter = new NativeBookingBottomsheetAdapter(mContext, nativebookingviewmodel.PropertyInfoModel.GetSortingOptionsList(), nativebookingviewmodel.Language, nativebookingviewmodel,true);
            }
            RecyclerViewList.SetAdapter(adapter);
            EnableApplyButton(false);
            adapter.ItemClick += Adapter_ItemClick;

        }

        /// <summary>
        /// Turns the tapped position back into a key with ElementAt on the same list the adapter
        /// was built from, so it relies on that list enumerating in the same order as when the
        /// adapter was created.
        /// </summary>
        void Adapter_ItemClick(object sender, int position)
        {
            if (IsTotalStayBottomSheet)
            {
                adpterItemClickProperty = nativebookingviewmodel.PropertyInfoModel.GetTotalStayOptionsList().ElementAt(position);
            }
            else
            {
                adpterItemClickProperty = nativebookingviewmodel.PropertyInfoModel.GetSortingOptionsList().ElementAt(position);
                // Without rate data, taps on the two price sorts return before the highlight or
                // the Apply state changes.
                if(!nativebookingviewmodel.IsRateDataAvailable)
                {
                    if(adpterItemClickProperty.Key == PropertyListSortingOptions.Price_Low_To_High || adpterItemClickProperty.Key == PropertyListSortingOptions.Price_High_To_Low)
                    {
                        return;
                    }
                }
            }
            ReloadPropertyAdapterUI(adpterItemClickProperty);
            // Apply is enabled only when the tapped key differs from the saved one. For example,
            // tapping the option that is already saved disables it again.
            if (IsTotalStayBottomSheet)
            {
                if (adpterItemClickProperty.Key == nativebookingviewmodel.PropertyInfoModel.SelectedStaySortOption)
                {
                    EnableApplyButton(false);
                }
                else
                {
                    EnableApplyButton(true);
                }
            }
            else
            {
                if (adpterItemClickProperty.Key == nativebookingviewmodel.PropertyInfoModel.SelectedSortOption)
                {
                    EnableApplyButton(false);
                }
                else
                {
                    EnableApplyButton(true);
                }
            }

        }
        /// <summary>
        /// Follows the same steps as Adapter_ItemClick but against ApartmentInfoModel, and without
        /// the rate-data check on price sorts.
        /// </summary>
        void Apartment_Adapter_ItemClick(object sender, int position)
        {
            if (IsTotalStayBottomSheet)
            {
                adpterItemClickProperty = nativebookingviewmodel.ApartmentInfoModel.GetTotalStayOptionsList().ElementAt(position);
            }
            else
            {
                adpterItemClickProperty = nativebookingviewmodel.ApartmentInfoModel.GetSortingOptionsList().ElementAt(position);
            }
            

            ReloadApartmentAdapterUI(adpterItemClickProperty);
            if (IsTotalStayBottomSheet)
            {
                if (adpterItemClickProperty.Key == nativebookingviewmodel.ApartmentInfoModel.SelectedStaySortOptionForRooms)
                {
                    EnableApplyButton(false);
                }
                else
                {
                    EnableApplyButton(true);
                }
            }
            else
            {
                if (adpterItemClickProperty.Key == nativebookingviewmodel.ApartmentInfoModel.SelectedSortOptionForRooms)
                {
                    EnableApplyButton(false);
                }
                else
                {
                    EnableApplyButton(true);
                }
            }

        }
        /// <summary>
        /// Builds a fresh map that keeps every option key, with each value false except the tapped
        /// one. For example, options {A, B, C} with B tapped give {A:false, B:true, C:false}. The
        /// map goes to the adapter so it can redraw a single selection.
        /// </summary>
        void ReloadPropertyAdapterUI(KeyValuePair<PropertyListSortingOptions, bool> adpterItemClickProperty)
        {
            Dictionary<PropertyListSortingOptions, bool> sortOptions ;
            if (IsTotalStayBottomSheet)
            {
                sortOptions = nativebookingviewmodel.PropertyInfoModel.GetTotalStayOptionsList();
            }
            else
            {
                sortOptions = nativebookingviewmodel.PropertyInfoModel.GetSortingOptionsList(); 
            }

            Dictionary<PropertyListSortingOptions, bool>dic = new Dictionary<PropertyListSortingOptions, bool>();
            foreach (var p in sortOptions)
            {

                dic.Add(p.Key, p.Key == adpterItemClickProperty.Key);
            }

            adapter?.UpdateValues(dic);

        }
        /// <summary>
        /// Same single-selection map as ReloadPropertyAdapterUI, built from the ApartmentInfoModel
        /// lists.
        /// </summary>
        void ReloadApartmentAdapterUI(KeyValuePair<PropertyListSortingOptions, bool> adpterItemClickProperty)
        {
            Dictionary<PropertyListSortingOptions, bool> sortOptions;
            if (IsTotalStayBottomSheet)
            {
                sortOptions = nativebookingviewmodel.ApartmentInfoModel.GetTotalStayOptionsList();
            }
            else
            {
                sortOptions = nativebookingviewmodel.ApartmentInfoModel.GetSortingOptionsList();
            }

            Dictionary<PropertyListSortingOptions, bool> dic = new Dictionary<PropertyListSortingOptions, bool>();
            foreach (var p in sortOptions)
            {

                dic.Add(p.Key, p.Key == adpterItemClickProperty.Key);
            }

            adapter?.UpdateValues(dic);
        }
        void EnableApplyButton(bool enabled)
        {
            ApplyButton.Enabled = enabled;
        }

        /// <summary>
        /// Shows the sheet, which the constructor has already built and filled.
        /// </summary>
        public void ShowBootomSheetDialog()
        {
            this.Show();
        }
    }
}
