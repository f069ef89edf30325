/*
 * Shows a bottom-sheet dialog that lists room-count choices for one apartment and rate plan, and
 * reports the chosen count back to the listener. The constructor stores its inputs, inflates the
 * layout, and then calls InitializeViews before InitializeData, because InitializeData uses the
 * views that InitializeViews looks up. Tapping a row records that count and redraws the adapter
 * with it. Tapping Done passes the apartment, rate plan and count to the listener and closes the
 * sheet.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.Design.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;

using DALVIREN.Core.Models;
using DALVIREN.Core.Models.CopyWrite.LanguageBundel;
using DALVIREN.Core.Models.Output;
using DALVIREN.Droid.Adapters.NativeBookingAdapters;
using DALVIREN.Droid.CustomRenderers;

using Com.Google.Android.Flexbox;



namespace DALVIREN.Droid.Activities.Fragments.NativeBooking
{
    public class ApartmentRoomSelectionBottomSheet : BottomSheetDialog
    {
        private DalvirenCustomTextView DoneTextView;

        RecyclerView RoomCountList;
        LinearLayoutManager mLayoutManager;
        List<string> roomCountList;
        RatePlan selectedrateplan;
        INativeBookingRoomsListingFragment mListener;
        Apartments SelectedApartment = null;
        Context mContext = null;
        ApartmentRoomSelectionAdapter adapter = null;
        LangNativeBooking language;
        /// <summary>
        /// Holds the last tapped count. It starts null, so the adapter is first built without a
        /// selected count.
        /// </summary>
        string selectedRoomCount;
        public ApartmentRoomSelectionBottomSheet(Apartments apartments, Context context, List<string> roomcountList, RatePlan selectedrateplan1, INativeBookingRoomsListingFragment listener,LangNativeBooking langNativeBooking) : base(context)
        {
            
            SelectedApartment = apartments;
            mContext = context;
            roomCountList = roomcountList;
            selectedrateplan = selectedrateplan1;
            mListener = listener;
            language = langNativeBooking;
            SetCanceledOnTouchOutside(false);

            SetContentView(Resource.Layout.apartment_room_selection_bottomsheet);
            // Clears the background of the platform's bottom-sheet container so that the layout's
            // own background shows through.
            Window.FindViewById(Resource.Id.design_bottom_sheet).SetBackgroundResource(Android.Resource.Color.Transparent);
            InitializeViews();
            InitializeData();
        }

        void InitializeViews()
        {
            DoneTextView = FindViewById<DalvirenCustomTextView>(Resource.Id.DoneTextView);

            RoomCountList = FindViewById<RecyclerView>(Resource.Id.RecyclerViewList);

            RoomCountList.NestedScrollingEnabled = false;
            mLayoutManager = new LinearLayoutManager(mContext);
            RoomCountList.SetLayoutManager(mLayoutManager);
        }

        void InitializeData()
        {
            DoneTextView.Text = language.NB_Room_Selection_done;
            DoneTextView.Clickable = true;
            DoneTextView.Click += DoneTextView_Click;
            adapter = new ApartmentRoomSelectionAdapter(mContext, roomCountList, selectedRoomCount, language);
            adapter.ItemClick += Adapter_ItemClick;
            RoomCountList.SetAdapter(adapter);

        }

        private void Adapter_ItemClick(object sender, int pos)
        {
            // The position indexes the same list that was handed to the adapter, so the stored
            // value is the text of the tapped row.
            selectedRoomCount = roomCountList[pos];
            ReloadAdapterUI();
        }

        void ReloadAdapterUI()
        {
            adapter.ReloadAdapter(selectedRoomCount);
        }

        void DoneTextView_Click(object sender, EventArgs e)
        {
            // If no row was tapped, the count passed here is still null. This sheet always passes
            // false as the final argument.
            mListener.RatePlanRoomSelectedDoneButton(SelectedApartment, selectedrateplan, selectedRoomCount, false);
            Dismiss();
        }

        public void ShowBootomSheetDialog()
        {
            Show();
        }
    }
}
