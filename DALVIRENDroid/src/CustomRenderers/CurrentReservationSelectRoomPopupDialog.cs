/*
 * Builds a popup that lists the current reservations in a vertical RecyclerView and lets the user
 * pick one. The constructor does all the setup. It styles the dialog window and stores the list,
 * the selected reservation and the IUpdateRoomSelection listener. It then looks up the views and
 * binds the adapter, so the caller only has to call ShowDialog. Tapping a row closes the dialog
 * and reports that reservation and its position to the listener. The cross button closes the
 * dialog without any callback.
 */
using Android.Support.V7.Widget;
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Support.V4.Content;
using Android.Views;
using Android.Widget;
using DALVIREN.Droid.Activities.Fragments.Reservations;
using DALVIREN.Droid.Adapters;
using System.Collections.Generic;
using DALVIREN.Core.Models;

namespace DALVIREN.Droid.CustomRenderers
{
    public class CurrentReservationSelectRoomPopupDialog
    {
        DalvirenBaseDialog popupDialog;
        RecyclerView RoomRecyclerView;
        ImageView crossButtonImageView;
        Context context;
        /// <summary>
        /// Row positions reported by the adapter are used as indexes into this list, so it has to
        /// hold the same reservations in the same order as the adapter's rows.
        /// </summary>
        List<CurrentReservation> CurrentReservationsList;
        CurrentReservation SelectedCurrentReservation;
        IUpdateRoomSelection RoomChangeListener;
        DalvirenCustomTextView SelectRoomtext;
        string selectRoomTextStr;

        public CurrentReservationSelectRoomPopupDialog(Context context1, string title, string message, List<CurrentReservation> ReservationsList, CurrentReservation selectedReservation, IUpdateRoomSelection callbackevent, string selectRoomTextStr1)
        {
            this.popupDialog = new DalvirenBaseDialog(context1);
            this.popupDialog.SetContentView(Resource.Layout.dalviren_room_select_popup);
            this.popupDialog.Window.SetSoftInputMode(SoftInput.AdjustResize);
            ColorDrawable back = new ColorDrawable(Color.Transparent);
            InsetDrawable inset = new InsetDrawable(back, 20);
            this.popupDialog.Window.SetBackgroundDrawable(inset);
            this.popupDialog.Window.SetBackgroundDrawableResource(Resource.Drawable.popup_background);
            context = context1;
            CurrentReservationsList = ReservationsList;
            SelectedCurrentReservation = selectedReservation;
            RoomChangeListener = callbackevent;
            selectRoomTextStr = selectRoomTextStr1;
            // InitializeViews must run first, because InitializeData writes to RoomRecyclerView
            // and SelectRoomtext, which stay null until the views are found.
            InitializeViews();
            InitializeData(title, message);
        }

        public void ShowDialog()
        {
            popupDialog.Show();
        }

        private void InitializeViews()
        {
            SelectRoomtext = popupDialog.FindViewById<DalvirenCustomTextView>(Resource.Id.txtSelectRoom_SelectReservation);
            RoomRecyclerView = popupDialog.FindViewById<RecyclerView>(Resource.Id.recyclerview);
            crossButtonImageView = popupDialog.FindViewById<ImageView>(Resource.Id.btn_select_Popup_cross);
            crossButtonImageView.Clickable = true;
            // Closing through the cross never calls RoomChangeListener, so the current selection
            // stays as it was.
            crossButtonImageView.Click += (a, c) =>
            {
                HideDialog();
            };
        }
        private void InitializeData(string title, string message)
        {
            LinearLayoutManager layoutManager = new LinearLayoutManager(context);
            RoomRecyclerView.SetLayoutManager(layoutManager);
            // Rows are stacked vertically, with the reservation_list_divider drawable drawn
            // between them.
            DividerItemDecoration divider = new DividerItemDecoration(RoomRecyclerView.Context, DividerItemDecoration.Vertical);
            Drawable dividerDrawable = ContextCompat.GetDrawable(context, Resource.Drawable.reservation_list_divider);
            divider.SetDrawable(dividerDrawable);
            RoomRecyclerView.AddItemDecoration(divider);
            ReservationDialogListAdapter adapter = new ReservationDialogListAdapter(CurrentReservationsList, SelectedCurrentReservation);
            RoomRecyclerView.SetAdapter(adapter);
            adapter.ItemClick += ReservationItemClicked;
            SelectRoomtext.Text = selectRoomTextStr;
        }

        /// <summary>
        /// e is the tapped row's position. A value outside the list makes the indexer throw
        /// ArgumentOutOfRangeException before anything is closed or reported.
        /// </summary>
        private void ReservationItemClicked(object sender, int e)
        {
            int position = e;
            CurrentReservation currentReservation = CurrentReservationsList[position];
            Android.Util.Log.Info("ReservationItemClicked ", position + "");
            Android.Util.Log.Info("ReservationItemClicked ", "" + currentReservation.ConfirmationNumber);
            popupDialog.Dismiss();
            popupDialog.Hide();
            // The dialog is already dismissed when the listener runs. The listener gets both the
            // reservation and its index, e.g. a tap on the third row passes
            // CurrentReservationsList[2] and 2.
            RoomChangeListener.UpdateCurrentReservation(CurrentReservationsList[position], position);
        }

        private void BtnPopOk_Click(object sender, EventArgs e)
        {
            popupDialog.Dismiss();
            popupDialog.Hide();
        }

        private void BtnPopupCancel_Click(object sender, EventArgs e)
        {
            popupDialog.Dismiss();
            popupDialog.Hide();
        }

        public void HideDialog()
        {
            popupDialog.Dismiss();
            popupDialog.Hide();
        }
    }
}
