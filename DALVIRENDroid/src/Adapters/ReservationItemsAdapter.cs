/*
 * Holds one flat list of reservations for a tab and binds one row per entry. An entry whose
 * confirmation number equals one of the two marker constants is drawn as a footer carrying
 * FooterText instead of reservation data. Both UpdateList overloads replace the whole list and
 * then call NotifyDataSetChanged, so every row is redrawn; there is no partial update. Taps come
 * back through the holder as row positions on ItemClick, which index into Reservations.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Support.V7.Widget;
using Android.Views;
using DALVIREN.Core.Models;
using DALVIREN.Droid.CustomRenderers;

namespace DALVIREN.Droid.Adapters
{
    /// <summary>
    /// The reservations of one reservations tab, a row each: property, stay dates, confirmation
    /// number and check-in status. The view models keep them grouped (one group per booking); the
    /// rows follow the groups in order; the view models close the upcoming and cancelled lists with an
    /// item of their own (ExplicitItemId, ExplicitCancelledItemId), shown as the FooterText row. Tapping a row raises ItemClick with
    /// its position.
    /// </summary>
    public class ReservationItemsAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// Starts empty so ItemCount is 0 before the first UpdateList, and only UpdateList replaces
        /// it.
        /// </summary>
        public List<Reservation> Reservations { get; private set; } = new List<Reservation>();
        public event EventHandler<int> ItemClick;
        public const string ExplicitItemId = "ExplicitUpcomingReservationgItemId";
        public const string ExplicitCancelledItemId = "ExplicitCancelledReservationgItemId";
        public string FooterText { get; set; }

        public void UpdateList(List<List<Reservation>> groups)
        {
            // Null groups are skipped and the rest are joined in order. For example, [[A, B],
            // null, [C]] gives A, B, C, and a null outer list gives an empty list.
            Reservations = groups?.Where(g => g != null).SelectMany(g => g).ToList() ?? new List<Reservation>();
            NotifyDataSetChanged();
        }

        public void UpdateList(List<CurrentReservation> reservations)
        {
            // Each CurrentReservation is cast to Reservation so both overloads share one row list;
            // a null argument empties it.
            Reservations = reservations?.Cast<Reservation>().ToList() ?? new List<Reservation>();
            NotifyDataSetChanged();
        }

        public override int ItemCount => Reservations.Count;

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.reservation_list_item, parent, false);
            return new ReservationItemViewHolder(itemView, position => ItemClick?.Invoke(this, position));
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var viewHolder = (ReservationItemViewHolder)holder;
            var reservation = Reservations[position];
            // Marker entries are recognised by confirmation number alone, so either constant turns
            // the row into the footer.
            if (reservation.ConfirmationNumber == ExplicitItemId || reservation.ConfirmationNumber == ExplicitCancelledItemId)
            {
                viewHolder.PropertyTextView.Text = FooterText;
                // The other fields are cleared because a recycled holder may still show an earlier
                // reservation's text.
                viewHolder.DatesTextView.Text = "";
                viewHolder.NumberTextView.Text = "";
                viewHolder.StatusTextView.Text = "";
                return;
            }
            viewHolder.PropertyTextView.Text = reservation.PropertyName;
            viewHolder.DatesTextView.Text = reservation.CheckInDisplayDate + " - " + reservation.CheckOutDisplayDate;
            viewHolder.NumberTextView.Text = reservation.ConfirmationNumber;
            // The status shows the bubble message only when CanShowReadyToCheckInBubble is true.
            // Otherwise it is cleared, for the same recycling reason.
            viewHolder.StatusTextView.Text = reservation.CanShowReadyToCheckInBubble ? reservation.BubbleMessage : "";
        }

        class ReservationItemViewHolder : RecyclerView.ViewHolder
        {
            public DalvirenCustomTextView PropertyTextView { get; }
            public DalvirenCustomTextView DatesTextView { get; }
            public DalvirenCustomTextView NumberTextView { get; }
            public DalvirenCustomTextView StatusTextView { get; }

            public ReservationItemViewHolder(View itemView, Action<int> listener) : base(itemView)
            {
                StatusTextView = itemView.FindViewById<DalvirenCustomTextView>(Resource.Id.reservationStatusTextView);
                // The click reads Position when tapped, so the index follows the row's current
                // place in Reservations.
                itemView.Click += (sender, e) => listener(base.Position);
                PropertyTextView = itemView.FindViewById<DalvirenCustomTextView>(Resource.Id.reservationPropertyTextView);
                DatesTextView = itemView.FindViewById<DalvirenCustomTextView>(Resource.Id.reservationDatesTextView);
                NumberTextView = itemView.FindViewById<DalvirenCustomTextView>(Resource.Id.reservationNumberTextView);
            }
        }
    }
}
