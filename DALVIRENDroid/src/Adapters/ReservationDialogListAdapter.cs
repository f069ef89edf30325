/*
 * Lists current reservations in a dialog, each row showing a room number and a property name. The
 * row whose confirmation number matches the reservation passed in is marked with a tick icon and a
 * highlight text color; all others get a plain color and no tick. The selection is fixed at
 * construction. Row taps go through OnClick to ItemClick with the tapped position, and the caller
 * decides what to do with it.
 */
using System;
using System.Collections.Generic;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Models;
using DALVIREN.Droid.CustomRenderers;

namespace DALVIREN.Droid.Adapters
{
    public class ReservationDialogListAdapter : Android.Support.V7.Widget.RecyclerView.Adapter
    {
        public List<CurrentReservation> Reservations;
        /// <summary>
        /// Matched by ConfirmationNumber only, so it need not be the same object as any list entry;
        /// it must not be null.
        /// </summary>
        private CurrentReservation SelectedCurrentReservation;
        public event EventHandler<int> ItemClick;

        public ReservationDialogListAdapter(List<CurrentReservation> dataList, CurrentReservation selectedReservation)
        {
            Reservations = dataList;
            SelectedCurrentReservation = selectedReservation;
        }

        public override int ItemCount
        {
            get { return Reservations.Count; }
        }

        public override void OnBindViewHolder(Android.Support.V7.Widget.RecyclerView.ViewHolder holder, int position)
        {
            var currentreservation = Reservations[position];
            var vh = holder as ReservationDialogListViewHolder;
            vh.RoomText.Text = currentreservation.RoomNumber;
            vh.propertyNameTextView.Text = currentreservation.PropertyName;

            // Both branches set the tick and both text colors, so every bind fully decides how the
            // row looks; the row's ConfirmationNumber must not be null.
            if (currentreservation.ConfirmationNumber.Equals(SelectedCurrentReservation.ConfirmationNumber))
            {
                vh.imageview.Visibility = ViewStates.Visible;
                vh.RoomText.SetTextColor(Color.ParseColor("#4C6866"));
                vh.propertyNameTextView.SetTextColor(Color.ParseColor("#4C6866"));
            }
            else
            {
                vh.imageview.Visibility = ViewStates.Gone;
                vh.RoomText.SetTextColor(Color.ParseColor("#4D4D4D"));
                vh.propertyNameTextView.SetTextColor(Color.ParseColor("#4D4D4D"));
            }

        }

        // Called when RecyclerView needs a new ViewHolder of the given type to represent an item.
        public override Android.Support.V7.Widget.RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.ReservationDialogListItemLayout, parent, false);
            return new ReservationDialogListViewHolder(view, OnClick);
        }

       

        /// <summary>
        /// Passes the tapped position on to ItemClick subscribers, if there are any.
        /// </summary>
        void OnClick(int obj)
        {
            if (ItemClick != null)
                ItemClick(this, obj);

        }

        /// <summary>
        /// One view type per position keeps each holder tied to a single position.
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
            public ImageView imageview { get; set;}
            public DalvirenCustomTextView RoomText { get; set; }
            public DalvirenCustomTextView propertyNameTextView;

            public ReservationDialogListViewHolder(View itemview, Action<int> listener) : base(itemview)
            {
                imageview = itemview.FindViewById<ImageView>(Resource.Id.imageview);
                RoomText = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.roomLabel);
                propertyNameTextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.propertyLabel);
                // Reports base.Position as it stands when the tap arrives.
                itemview.Click += (sender, e) => listener(base.Position);
            }

        }

    }
}
