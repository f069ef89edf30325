/*
 * Shows a charge line for each purchased voucher in a RecyclerView. Binding combines the quantity
 * text with the voucher title and with the localized charges label, and shows the calculated
 * amount. UpdateList replaces the whole list and rebinds every row. Row taps reach ItemClick with
 * the holder's layout position.
 */
using System;
using System.Collections.Generic;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Core.Models.Output;
using DALVIREN.Droid.CustomRenderers;
using Android.Support.V7.Widget;
using Android.Views;

namespace DALVIREN.Droid.Adapters
{
    public class VoucherChargesSummaryAdapter : RecyclerView.Adapter
    {
        public List<VoucherChargesSummary> BuyVoucherChargesList;
        private LangBuyVoucher langBuyVoucher;
        public event EventHandler<int> ItemClick;

        public VoucherChargesSummaryAdapter(List<VoucherChargesSummary> dataList, LangBuyVoucher langBuyVoucher1)
        {
            BuyVoucherChargesList = dataList;
            langBuyVoucher = langBuyVoucher1;
        }

        /// <summary>
        /// Unlike a clear-and-refill, this swaps the reference. The list passed earlier is no
        /// longer read or changed.
        /// </summary>
        public void UpdateList(List<VoucherChargesSummary> list)
        {
            BuyVoucherChargesList = list;
            NotifyDataSetChanged();
        }

        public override int ItemCount => BuyVoucherChargesList.Count;

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var viewHolder = holder as VoucherChargesSummaryViewHolder;

            VoucherChargesSummary item = BuyVoucherChargesList[position];
            // Only the exact text "1x ", with its trailing space, hides the quantity. With "2x "
            // and title "Gift", the title becomes "2x Gift".
            if (item.QtyDescription.Equals("1x "))
            {
                viewHolder.VoucherTitle.Text = item.VoucherTitle;
            }
            else
            {
                viewHolder.VoucherTitle.Text = item.QtyDescription + item.VoucherTitle;
            }
            // A missing amount shows as empty text, not the previous row's value.
            viewHolder.ChargesValue.Text = item.CalculatedCharges != null ? item.CalculatedCharges : "";
            if (item.QtyDescription.Equals("1x "))
            {
                viewHolder.ChargesLabel.Text = langBuyVoucher.Buy_vouchers_charges;
            }
            else
            {
                // The same quantity prefix goes on the label, so "3x " gives "3x " followed by the
                // localized charges text.
                viewHolder.ChargesLabel.Text = item.QtyDescription + langBuyVoucher.Buy_vouchers_charges;
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = LayoutInflater.From(parent.Context)
                .Inflate(Resource.Layout.list_item_voucher_charges_summary, parent, false);
            return new VoucherChargesSummaryViewHolder(itemView, OnClick);
        }

        void OnClick(int obj)
        {
            ItemClick?.Invoke(this, obj);
        }

        /// <summary>
        /// Each position is its own view type, so holders are reused only at the same position.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            return position;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public class VoucherChargesSummaryViewHolder : RecyclerView.ViewHolder
        {
            public DalvirenCustomTextView ChargesLabel;

            public DalvirenCustomTextView ChargesValue;

            public DalvirenCustomTextView VoucherTitle;

            public VoucherChargesSummaryViewHolder(View itemview, Action<int> listener) : base(itemview)
            {
                VoucherTitle = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.VoucherTitle);
                ChargesLabel = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.ChargesLabel);
                ChargesValue = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.ChargesValue);

                itemview.Click += (sender, e) => listener(LayoutPosition);
            }
        }
    }
}
