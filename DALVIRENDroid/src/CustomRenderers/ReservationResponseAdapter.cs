/*
 * Shows reservation billing entries as rows of a RecyclerView, with every label text taken from a
 * language object loaded once when the adapter is built. OnCreateViewHolder inflates a row, looks
 * up its views and wires the checkbox, while OnBindViewHolder copies one list item's values and
 * selection state into that row. A checkbox click writes the new state back into the list item and
 * then raises ItemClick with the row's position. The list and its items are shared with whoever
 * created the adapter.
 */
using System;
using System.Collections.Generic;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Core.Models.Output;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;

namespace DALVIREN.Droid.CustomRenderers
{
    /// <summary>
    /// Billing summary rows, one per reservation, each with a checkbox that writes IsSelected into
    /// the shared list item.
    /// </summary>
    public class ReservationResponseAdapter : RecyclerView.Adapter
    {

        /// <summary>
        /// Holds the caller's list by reference, so ItemCount and binding read whatever the list
        /// holds at that moment.
        /// </summary>
        public List<ReservationBillingInfo> ReservationsList;
        /// <summary>
        /// Read only by OnBindViewHolder to fill every fixed label in each row.
        /// </summary>
        LangReservation langReservation;
        /// <summary>
        /// Raised after the checkbox handler has already stored IsSelected, so subscribers read the
        /// updated item.
        /// </summary>
        public event EventHandler<int> ItemClick;

        public ReservationResponseAdapter(List<ReservationBillingInfo> dataList)
        {
            ReservationsList = dataList;
            // The cast throws InvalidCastException if the returned object is not a
            // LangReservation.
            langReservation = (LangReservation)DALVIRENApplication.Current.LanguageHelper.getLanguageData(new LangReservation());
        }

        /// <summary>
        /// Looks up each view once when the holder is created, so binding only sets text and check
        /// state.
        /// </summary>
        public class ReservationResponseViewHolder : RecyclerView.ViewHolder
        {
            public DalvirenCustomTextView ApartmentTypeText { get; set; }
            public CheckBox RoomSelectCheckBox { get; set; }
            public DalvirenCustomTextView ConfirmationNo { get; set; }
            public DalvirenCustomTextView ChargesLabel { get; set; }
            public DalvirenCustomTextView ChargeValue { get; set; }
            public DalvirenCustomTextView TaxLabel { get; set; }
            public DalvirenCustomTextView TaxValue { get; set; }
            public DalvirenCustomTextView TotalLabel { get; set; }
            public DalvirenCustomTextView TotalValue { get; set; }

            public ReservationResponseViewHolder(View itemview) : base(itemview)
            {
                ApartmentTypeText = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.ApartmentTypeText);
                ConfirmationNo = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.confirmation_no_text);
                ChargesLabel = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.text_charges_with_night);
                ChargeValue = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.value_charges);
                TaxLabel = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.charges_text_tax);
                TaxValue = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.value_tax);
                TotalLabel = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.text_reservation_totals);
                TotalValue = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.value_reservation_totals);
                RoomSelectCheckBox = itemview.FindViewById<CheckBox>(Resource.Id.select_room_checkBox);
            }
        }
        /// <summary>
        /// A null list throws here; an empty list shows no rows.
        /// </summary>
        public override int ItemCount => ReservationsList.Count;

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            ReservationBillingInfo BillInfo = ReservationsList[position];
            // Holders come from OnCreateViewHolder, which always builds this type, so the as-cast
            // does not yield null here.
            ReservationResponseViewHolder vh = holder as ReservationResponseViewHolder;
            vh.ApartmentTypeText.Text = BillInfo.ApartmentName;
            vh.ConfirmationNo.Text = langReservation.Retrive_multiple_reservation_confirmation_no + " " + BillInfo.ConfirmationNumber;
            vh.ChargeValue.Text = BillInfo.ReservationAccomCharge;
            vh.TaxValue.Text = BillInfo.ReservationTax;
            vh.TotalValue.Text = BillInfo.ReservationTotalCharge;
            vh.TaxLabel.Text = langReservation.Reservation_details_tax;
            vh.TotalLabel.Text = langReservation.Retrive_single_reservation_total;
            // Singular label only for exactly one night; 0 or 2+ use the plural form, e.g.
            // "Charges (3 nights)".
            string nightsLabel = BillInfo.NoOfNights > 1 ? langReservation.Summary_payment_nights_text : langReservation.Reservation_details_night;
            // With 3 nights this produces "<charges label> (3 <nights label>)", where the count is
            // the raw NoOfNights value.
            vh.ChargesLabel.Text = string.Format("{0} ({1} {2})", langReservation.Account_activity_invoice_charges, BillInfo.NoOfNights, nightsLabel);
            // Restores the stored selection each time a row is bound. Setting Checked from code
            // does not raise Click, so binding never writes back into the list.
            vh.RoomSelectCheckBox.Checked = BillInfo.IsSelected;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // Passing false for attachToRoot lets the RecyclerView add the row itself, while the
            // parent still supplies the layout parameters.
            View itemview = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.reservation_response_holder, parent, false);
            ReservationResponseViewHolder vh = new ReservationResponseViewHolder(itemview);
            // Attached once per holder; the row is read at the holder's current position.
            vh.RoomSelectCheckBox.Click += (a, c) =>
            {
                // The list item is mutated directly, so the caller sees selections through its
                // own list.
                ReservationsList[vh.AdapterPosition].IsSelected = vh.RoomSelectCheckBox.Checked;
                // The holder's current position is read again here, so it matches the item that
                // was just updated.
                OnClick(vh.AdapterPosition);
            };
            return vh;
        }

        void OnClick(int obj)
        {
            // When there are no subscribers, the click still updates the list but raises nothing.
            ItemClick?.Invoke(this, obj);
        }

        /// <summary>
        /// One view type per position keeps each holder tied to one row.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            return position;
        }
        public override long GetItemId(int position)
        {
            // The id is the position, so it follows the row slot rather than the reservation if
            // items move.
            return position;
        }
    }
}
