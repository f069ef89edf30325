/*
 * Shows a bottom-sheet dialog that lists announcements through a banner adapter, with a close icon
 * and a dismiss-all label. The constructor stores the list, listener and language text, inflates
 * the layout, wires the views and then binds the data. That order matters because binding reads
 * the views set during lookup. The close icon only hides the sheet, while dismiss-all also tells
 * the listener to dismiss the announcement layout.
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
using DALVIREN.Core.Models.CopyWrite.LanguageBundel;
using DALVIREN.Core.Models.Output;
using DALVIREN.Droid.Adapters.NativeBookingAdapters;
using DALVIREN.Droid.CustomRenderers;


namespace DALVIREN.Droid.Activities.Fragments.NativeBooking
{
    public class NativeBookingAnnouncementBottomSheet : BottomSheetDialog
    {
        private ImageView DialogCrossButton;
        Android.Support.V7.Widget.RecyclerView RecyclerViewList;
        Android.Support.V7.Widget.LinearLayoutManager mLayoutManager;
        DalvirenCustomTextView DismissAllTextView;
        Context mContext = null;
        NativeBookingAnnouncementBannerAdapter adapter = null;
        List<Announcements> announcementList = null;
        INativeBookingRoomsListingFragment mListener;
        private LangNativeBooking langNativeBooking;

        public NativeBookingAnnouncementBottomSheet(Context context, List<Announcements> announcements, INativeBookingRoomsListingFragment listener, LangNativeBooking langNativeBooking1) : base(context)
        {
            mContext = context;
            announcementList = announcements;
            mListener = listener;
            langNativeBooking = langNativeBooking1;
            // Touches outside the sheet do not close it, so the close icon and the dismiss-all
            // label are the ways out from inside the sheet.
            SetCanceledOnTouchOutside(false);
            SetContentView(Resource.Layout.native_booking_announcement_bottomsheet);
            Window.FindViewById(Resource.Id.design_bottom_sheet).SetBackgroundResource(Android.Resource.Color.Transparent);
            InitializeViews();
            InitializeData();
        }

        void InitializeViews()
        {
            RecyclerViewList = FindViewById<Android.Support.V7.Widget.RecyclerView>(Resource.Id.RecyclerViewList);
            DismissAllTextView = FindViewById<DalvirenCustomTextView>(Resource.Id.DismissAllTextView);
            // The dismiss-all label is wired to ApplyButton_Click, which both closes the sheet and
            // notifies the listener.
            DismissAllTextView.Click += ApplyButton_Click;
            DialogCrossButton = FindViewById<ImageView>(Resource.Id.DialogCrossButton);
            DialogCrossButton.Clickable = true;
            DialogCrossButton.Click += CloseButton_Click;

            // Nested scrolling is switched off, so the list's scrolls are not dispatched as nested
            // scrolls to the sheet that contains it.
            RecyclerViewList.NestedScrollingEnabled = false;
            mLayoutManager = new Android.Support.V7.Widget.LinearLayoutManager(mContext);
            RecyclerViewList.SetLayoutManager(mLayoutManager);
        }

        void ApplyButton_Click(object sender, EventArgs e)
        {
            Dismiss();
            // The sheet is dismissed first. Passing true then asks the listener to dismiss the
            // announcement layout.
            mListener.DismissAnnouncementLayout(true);
        }


        void CloseButton_Click(object sender, EventArgs e)
        {
            // Closes the sheet without calling the listener, unlike the dismiss-all label.
            Dismiss();
        }
        void InitializeData()
        {
            DismissAllTextView.Text = langNativeBooking.NB_Room_Announcement_dismiss_all;
            adapter = new NativeBookingAnnouncementBannerAdapter(mContext, announcementList);
            RecyclerViewList.SetAdapter(adapter);
        }


        public void ShowBootomSheetDialog()
        {
            Show();
        }
    }
}
