using System.Collections.Generic;
using System.Linq;
using Android.Support.V7.Widget;
using Android.Views;
using DALVIREN.Core.Models;
using DALVIREN.Droid.CustomRenderers;

namespace DALVIREN.Droid.Adapters
{
    /// <summary>
    /// The reservations of one reservations tab, a row each: property, stay dates and
    /// confirmation number. The view models keep them grouped (one group per booking); the rows
    /// follow the groups in order.
    /// </summary>
    public class ReservationItemsAdapter : RecyclerView.Adapter
    {
        public List<Reservation> Reservations { get; private set; } = new List<Reservation>();

        public void UpdateList(List<List<Reservation>> groups)
        {
            Reservations = groups?.Where(g => g != null).SelectMany(g => g).ToList() ?? new List<Reservation>();
            NotifyDataSetChanged();
        }

        public void UpdateList(List<CurrentReservation> reservations)
        {
            Reservations = reservations?.Cast<Reservation>().ToList() ?? new List<Reservation>();
            NotifyDataSetChanged();
        }

        public override int ItemCount => Reservations.Count;

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.reservation_list_item, parent, false);
            return new ReservationItemViewHolder(itemView);
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var viewHolder = (ReservationItemViewHolder)holder;
            var reservation = Reservations[position];
            viewHolder.PropertyTextView.Text = reservation.PropertyName;
            viewHolder.DatesTextView.Text = reservation.CheckInDisplayDate + " - " + reservation.CheckOutDisplayDate;
            viewHolder.NumberTextView.Text = reservation.ConfirmationNumber;
        }

        class ReservationItemViewHolder : RecyclerView.ViewHolder
        {
            public DalvirenCustomTextView PropertyTextView { get; }
            public DalvirenCustomTextView DatesTextView { get; }
            public DalvirenCustomTextView NumberTextView { get; }

            public ReservationItemViewHolder(View itemView) : base(itemView)
            {
                PropertyTextView = itemView.FindViewById<DalvirenCustomTextView>(Resource.Id.reservationPropertyTextView);
                DatesTextView = itemView.FindViewById<DalvirenCustomTextView>(Resource.Id.reservationDatesTextView);
                NumberTextView = itemView.FindViewById<DalvirenCustomTextView>(Resource.Id.reservationNumberTextView);
            }
        }
    }
}
