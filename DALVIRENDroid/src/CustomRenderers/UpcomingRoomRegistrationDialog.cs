/*
 * Builds a popup that lists current reservations in a vertical RecyclerView, using the same
 * room-select layout and list adapter as the select-room popup. All setup happens in the
 * constructor, and the caller then calls ShowDialog. Tapping a row closes the dialog and passes
 * that reservation and its position to the IUpdateRoomSelection listener. The cross button closes
 * the dialog with no callback.
 */
using System;
using Android.Support.V7.Widget;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using DALVIREN.Droid.Activities.Fragments.Reservations;
using DALVIREN.Droid.Adapters;
using DALVIREN.Core.Models;
using System.Collections.Generic;

namespace DALVIREN.Droid.CustomRenderers
{
    public class UpcomingRoomRegistrationDialog
    {
        DalvirenBaseDialog popupDialog;

        DalvirenCustomTextView titleText;
        RecyclerView RoomRecyclerView;

        ImageView crossButtonImageView;
        EventHandler DeactivateListener;
        Context context;
        /// <summary>
        /// Adapter positions index this list, so it must match the adapter's rows in content and
        /// order.
        /// </summary>
        List<CurrentReservation> CurrentReservationsList;
        CurrentReservation SelectedCurrentReservation;
        IUpdateRoomSelection RoomChangeListener;

        public UpcomingRoomRegistrationDialog(Context context1, string title, string message, List<CurrentReservation> ReservationsList, CurrentReservation selectedReservation, IUpdateRoomSelection callbackevent)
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
            // Views are looked up before InitializeData runs, because InitializeData needs
            // RoomRecyclerView to be non-null.
            InitializeViews();
            InitializeData(title, message);
        }

        public void ShowDialog()
        {
            popupDialog.Show();
        }

        private void InitializeViews()
        {
            // This label keeps whatever text the layout gives it, because nothing in this class
            // sets it.
            titleText = popupDialog.FindViewById<DalvirenCustomTextView>(Resource.Id.txtSelectRoom_SelectReservation);
            RoomRecyclerView = popupDialog.FindViewById<RecyclerView>(Resource.Id.recyclerview);
            crossButtonImageView = popupDialog.FindViewById<ImageView>(Resource.Id.btn_select_Popup_cross);
            crossButtonImageView.Clickable = true;
            // Closing with the cross does not call RoomChangeListener.
            crossButtonImageView.Click += (a, c) =>
            {
                HideDialog();
            };
        }
        private void InitializeData(string title, string message)
        {
            // This is a plain vertical list with no divider decoration.
            LinearLayoutManager layoutManager = new LinearLayoutManager(context);
            RoomRecyclerView.SetLayoutManager(layoutManager);
            ReservationDialogListAdapter adapter = new ReservationDialogListAdapter(CurrentReservationsList, SelectedCurrentReservation);
            RoomRecyclerView.SetAdapter(adapter);
            adapter.ItemClick += ReservationItemClicked;
        }

        /// <summary>
        /// e is the tapped position. If it is outside the list, the indexer throws
        /// ArgumentOutOfRangeException before the dialog closes.
        /// </summary>
        private void ReservationItemClicked(object sender, int e)
        {
            int position = e;
            CurrentReservation currentReservation = CurrentReservationsList[position];
            Android.Util.Log.Info("ReservationItemClicked ", position + "");
            Android.Util.Log.Info("ReservationItemClicked ", "" + currentReservation.ConfirmationNumber);
            popupDialog.Dismiss();
            popupDialog.Hide();
            // This runs after the dialog is dismissed. A tap on the first row sends
            // CurrentReservationsList[0] and 0.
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

        /// <summary>
        /// This method is public so the owner can close the dialog without a selection. The cross
        /// button uses it too.
        /// </summary>
        public void HideDialog()
        {
            popupDialog.Dismiss();
            popupDialog.Hide();
        }
    }
}
