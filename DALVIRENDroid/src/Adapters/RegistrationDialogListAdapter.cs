/*
 * Lists the reservations in a registration dialog, one row per room, labeled with a 1-based room
 * number and the apartment name, each row with a checkbox. Toggling a checkbox reports that row's
 * reservation and its new checked state to the RegistrationPopupDialogInterface passed in. A tap
 * on the row itself goes through OnClick to the ItemClick event instead. Labels come from a
 * LangReservation fetched from the application's language helper at construction.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Models;
using DALVIREN.Droid.CustomRenderers;

namespace DALVIREN.Droid.Adapters
{
    public class RegistrationDialogListAdapter : Android.Support.V7.Widget.RecyclerView.Adapter
    {
        public List<Reservation> Reservations;
        public event EventHandler<int> ItemClick;

        /// <summary>
        /// Receives every checkbox toggle; it must not be null, because the click handler calls it
        /// directly.
        /// </summary>
        private RegistrationPopupDialogInterface SelectionListener;
        private Core.Models.CopyWrite.LangReservation langReservation;

        public RegistrationDialogListAdapter(List<Reservation> dataList, RegistrationPopupDialogInterface mListener)
        {
            this.Reservations = dataList;
            this.SelectionListener = mListener;
            langReservation = (Core.Models.CopyWrite.LangReservation)DALVIRENApplication.Current.LanguageHelper.getLanguageData(new Core.Models.CopyWrite.LangReservation());

        }

        public override int ItemCount
        {
            get { return Reservations.Count; }
        }

        public override void OnBindViewHolder(Android.Support.V7.Widget.RecyclerView.ViewHolder holder, int position)
        {
            Reservation currentReservation = Reservations[position];
            var vh = holder as ReservationDialogListViewHolder;
            int roomNumber = position + 1;
            // For position 1 the label is the not-assigned-room text, then " 2: ", then the
            // apartment name.
            var sendDynamictext = langReservation.Current_reservation_not_assigned_room + " " + roomNumber + ": "; 

            vh.RoomTypeText.Text = sendDynamictext + currentReservation.ApartmentName;

            // The previous handler is detached before a new one is attached, so a rebound holder
            // reports only the reservation it now shows, and each tap fires once.
            if (vh.RoomSelectHandler != null)
                vh.RoomSelectCheckbox.Click -= vh.RoomSelectHandler;
            vh.RoomSelectHandler = (object sender, EventArgs e) =>
            {
                // Checked is read when the tap arrives, after the box has toggled, so the listener
                // gets the new state.
                SelectionListener.SelectedRooms(currentReservation, vh.RoomSelectCheckbox.Checked);
            };
            vh.RoomSelectCheckbox.Click += vh.RoomSelectHandler;
        }

        // Called when RecyclerView needs a new ViewHolder of the given type to represent an item.
        public override Android.Support.V7.Widget.RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.RegistrationApartmentDialogItemLayout, parent, false);
            return new ReservationDialogListViewHolder(view, OnClick);
        }

        private void OnClick(int obj)
        {
            if (ItemClick != null)
                ItemClick(this, obj);

        }

        /// <summary>
        /// Each position has its own view type, so holders are not reused across positions.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            return position;
        }

        public override long GetItemId(int position)
        {
            return position;
        }


        public class ReservationDialogListViewHolder : Android.Support.V7.Widget.RecyclerView.ViewHolder
        {

            public DalvirenCustomTextView RoomTypeText { get; set; }
            public CheckBox RoomSelectCheckbox;
            /// <summary>
            /// Kept on the holder so the next bind can detach it before attaching a new one.
            /// </summary>
            public EventHandler RoomSelectHandler;

            public ReservationDialogListViewHolder(View itemview, Action<int> listener) : base(itemview)
            {
                RoomSelectCheckbox = itemview.FindViewById<CheckBox>(Resource.Id.roomSelectCheckBox);
                RoomTypeText = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.roomTypeText);
                // Row taps report base.Position at tap time, separately from the checkbox handler.
                itemview.Click += (sender, e) => listener(base.Position);
            }

        }

    }
}
