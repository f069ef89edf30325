/*
 * Fills a RecyclerView with one row per room from a list of billing entries. Each row shows the
 * apartment with a 1-based room number, the accommodation charge with its night count, the tax,
 * and other charges when there are any. Localized labels come from the LangReservation passed in,
 * and amounts are shown as the strings the entries already hold. Holders built in
 * OnCreateViewHolder get OnClick as their listener, so a tap on a row or on its charges label
 * reaches the ItemClick event with the tapped position.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Core.Models.Output;
using DALVIREN.Droid.CustomRenderers;

namespace DALVIREN.Droid.Adapters
{
    public class PaymentRoomAdapter : Android.Support.V7.Widget.RecyclerView.Adapter
    {
        /// <summary>
        /// This is the caller's list itself, not a copy; ItemCount and binding read it directly, so
        /// a caller that changes it must notify the adapter.
        /// </summary>
        public List<ReservationBillingInfo> PaymentList;
        public event EventHandler<int> ItemClick;
        private LangReservation langReservation;

        public PaymentRoomAdapter(List<ReservationBillingInfo> dataList, LangReservation langReservation)
        {
            PaymentList = dataList;
            this.langReservation = langReservation;
        }

        public override int ItemCount
        {
            get { return PaymentList.Count; }
        }

        public override void OnBindViewHolder(Android.Support.V7.Widget.RecyclerView.ViewHolder holder, int position)
        {
            var roomCharge = PaymentList[position];
            var vh = holder as PaymentRoomListViewHolder;
            // More than one night picks the localized plural text, while one or zero nights uses
            // the literal word; for NoOfNights 3 the label is the charges text followed by "(3 ",
            // the plural text and ")".
            var night = roomCharge.NoOfNights > 1 ? langReservation.Summary_payment_nights_text : "night";
            vh.ChargesLabel.Text = $"{langReservation.Account_activity_invoice_charges} ({roomCharge.NoOfNights} {night})";
            vh.ChargesValue.Text = roomCharge.ReservationAccomCharge;
            vh.TaxLabel.Text = langReservation.Reservation_details_tax;
            vh.TaxValue.Text = roomCharge.ReservationTax;
            vh.OtherChargesLabel.Text = langReservation.Upcoming_and_past_reservation_empty_past_reservation_detailed_view_other_charges;
            vh.OtherChargesValue.Text = roomCharge.ReservationOtherCharge;

            // Null or empty other charges hide both the label and the value for this row.
            if (String.IsNullOrEmpty(roomCharge.ReservationOtherCharge))
            {
                vh.OtherChargesLabel.Visibility = ViewStates.Gone;
                vh.OtherChargesValue.Visibility = ViewStates.Gone;
            }
            // Positions start at zero, so position 0 is labeled room 1: the room-number text,
            // ":1", a space, then the apartment name.
            var roomNumber = position + 1;
            vh.ApartmentName.Text = langReservation.Account_activity_invoice_room_number + ":" + roomNumber + " " + roomCharge.ApartmentName;

            // Taps on the charges label, like taps elsewhere on the row, go through the holder's
            // listener, attached once, which reports the holder's current position.
            vh.ChargesLabel.Clickable = true;

        }

        // Called when RecyclerView needs a new ViewHolder of the given type to represent an item.
        public override Android.Support.V7.Widget.RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.PaymentRoomListItemLayout, parent, false);
            return new PaymentRoomListViewHolder(view, OnClick);
        }

        /// <summary>
        /// Raises ItemClick with the position the holder reported; with no subscribers the tap does
        /// nothing.
        /// </summary>
        private void OnClick(int obj)
        {
            if (ItemClick != null)
                ItemClick(this, obj);

        }

        /// <summary>
        /// Each position gets its own view type, so RecyclerView reuses a holder only for the
        /// position it was created for.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            return position;
        }

        /// <summary>
        /// The id is the position, so it names the slot and not the billing entry in it.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        public class PaymentRoomListViewHolder : Android.Support.V7.Widget.RecyclerView.ViewHolder
        {
            public DalvirenCustomTextView ApartmentName { get; set; }
            public DalvirenCustomTextView ChargesLabel { get; set; }
            public DalvirenCustomTextView ChargesValue { get; set; }
            public DalvirenCustomTextView OtherChargesLabel { get; set; }
            public DalvirenCustomTextView OtherChargesValue { get; set; }
            public DalvirenCustomTextView TaxLabel { get; set; }
            public DalvirenCustomTextView TaxValue { get; set; }

            /// <summary>
            /// Looks up the row's text views once per holder; the ids must exist in the inflated
            /// layout, because FindViewById returns null otherwise and binding would fail.
            /// </summary>
            public PaymentRoomListViewHolder(View itemview, Action<int> listener) : base(itemview)
            {
                ApartmentName = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.ApartmentName);
                ChargesLabel = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.ChargesLabel);
                ChargesValue = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.ChargesValue);
                OtherChargesLabel = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.OtherChargesLabel);
                OtherChargesValue = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.OtherChargesValue);
                TaxLabel = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.TaxLabel);
                TaxValue = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.TaxValue);
                ChargesLabel.Click += (sender, e) => listener(base.Position);
                itemview.Click += (sender, e) => listener(base.Position);
            }
        }
    }
}
