/*
 * Shows a bottom-sheet dialog that lists the rooms already selected in the booking view model, and
 * turns a tap on a row into a request to remove that room. The constructor stores the view model
 * and listener, inflates the layout, and looks up the views before binding the data that uses
 * them. The adapter is built from the view model's displayed selected-rooms list, and the tap
 * handler indexes that same list. Both therefore depend on its contents staying unchanged while
 * the sheet is open.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Support.Design.Widget;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;

using DALVIREN.Core.Configurations;
using DALVIREN.Core.ViewModels.BookModule;
using DALVIREN.Droid.Adapters;
using DALVIREN.Droid.Adapters.NativeBookingAdapters;
using DALVIREN.Droid.CustomRenderers;


namespace DALVIREN.Droid.Activities.Fragments.NativeBooking
{
    public class NativeBookingRoomSelectionBottomSheet : BottomSheetDialog
    {
        private DalvirenCustomTextView SortByTV;
        private ImageView DialogCrossButton;
        Android.Support.V7.Widget.RecyclerView RecyclerViewList;
        Android.Support.V7.Widget.LinearLayoutManager mLayoutManager;
        INativeBookingRoomsListingFragment mListener;
        NativeBookingViewModel nativebookingviewmodel = null;
        NativeBookingRoomSelectionActionSheetAdapter adapter;
        Context mContext = null;

        KeyValuePair<PropertyListSortingOptions, bool> adpterItemClickProperty;
        public NativeBookingRoomSelectionBottomSheet(Context context, NativeBookingViewModel nativebookingviewmodel1, INativeBookingRoomsListingFragment listerner) : base(context)
        {
            mContext = context;
            nativebookingviewmodel = nativebookingviewmodel1;
            mListener = listerner;
            SetCanceledOnTouchOutside(false);
            SetContentView(Resource.Layout.native_booking_rooms_selection_bottomsheet);
            Window.FindViewById(Resource.Id.design_bottom_sheet).SetBackgroundResource(Android.Resource.Color.Transparent);
            InitializeViews();
            InitializeData();
        }

        void InitializeViews()
        {
            SortByTV = FindViewById<DalvirenCustomTextView>(Resource.Id.SortByTV);
            RecyclerViewList = FindViewById<Android.Support.V7.Widget.RecyclerView>(Resource.Id.RecyclerViewList);
            DialogCrossButton = FindViewById<ImageView>(Resource.Id.DialogCrossButton);
            DialogCrossButton.Clickable = true;
            DialogCrossButton.Click += CloseButton_Click;

            RecyclerViewList.NestedScrollingEnabled = false;
            mLayoutManager = new Android.Support.V7.Widget.LinearLayoutManager(mContext);
            RecyclerViewList.SetLayoutManager(mLayoutManager);
        }

        void CloseButton_Click(object sender, EventArgs e)
        {
            Dismiss();
        }

        void InitializeData()
        {
            SortByTV.Text = nativebookingviewmodel.Language.NB_View_Room_Selection_your_selection;
            // The adapter is built from the same list that Adapter_ItemClick indexes, so a row
            // position maps to the matching entry of that list.
            adapter = new NativeBookingRoomSelectionActionSheetAdapter(mContext, nativebookingviewmodel.ApartmentInfoModel.DisplaySelectedRoomsList, nativebookingviewmodel.Language);
            RecyclerViewList.SetAdapter(adapter);
            adapter.ItemClick += Adapter_ItemClick;
        }

        private void Adapter_ItemClick(object sender, int position)
        {
            // The sheet closes first. The entry is then read by the tapped position and handed to
            // the listener.
            Dismiss();

            var roomToDelete = nativebookingviewmodel.ApartmentInfoModel.DisplaySelectedRoomsList[position];
            // The Key and Value of the tapped entry are passed as they are, together with the
            // language bundle's remove-rooms text. The null-conditional access yields null text if
            // the view model or its language bundle is null.
            mListener.DeleteOptionButton(roomToDelete.Key, roomToDelete.Value,nativebookingviewmodel?.Language?.NB_Appartment_List_Remove_Selected_Rooms);
        }

        public void ShowBootomSheetDialog()
        {
            Show();
        }
    }
}
