/*
 * Binds one tab's vouchers to two-line rows and reports taps by row position through ItemClick.
 * The VoucherType given at construction stays fixed for the adapter. It decides, for every row,
 * whether the second line is the voucher's display date or its status text. The list is the
 * caller's object, so the rows follow its contents on the next bind.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Support.V7.Widget;
using Android.Views;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Models;
using DALVIREN.Droid.CustomRenderers;

namespace DALVIREN.Droid.Adapters
{
    /// <summary>
    /// The member's vouchers of one tab: title and expiry date for active ones, title and status
    /// (expired, redeemed) for past ones. ItemClick gives the row position.
    /// </summary>
    public class VoucherListAdapter : RecyclerView.Adapter
    {
        Context mContext;
        List<VoucherModal> voucherList;
        VoucherType voucherType;
        public event EventHandler<int> ItemClick;

        public VoucherListAdapter(Context context, List<VoucherModal> list, VoucherType type)
        {
            mContext = context;
            voucherList = list;
            voucherType = type;
        }

        public override int ItemCount => voucherList.Count;

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var vh = holder as VoucherViewHolder;
            var voucher = voucherList[position];
            vh.TitleTextView.Text = voucher.voucherTitle;
            // Only VoucherType.Active shows GetDisplayDate; any other type shows GetStatusText().
            vh.DateTextView.Text = voucherType == VoucherType.Active ? voucher.GetDisplayDate : voucher.GetStatusText();
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.voucher_list_item, parent, false);
            return new VoucherViewHolder(itemView, OnClick);
        }

        void OnClick(int position)
        {
            ItemClick?.Invoke(this, position);
        }

        public class VoucherViewHolder : RecyclerView.ViewHolder
        {
            public DalvirenCustomTextView TitleTextView;
            public DalvirenCustomTextView DateTextView;

            public VoucherViewHolder(View itemview, Action<int> listener) : base(itemview)
            {
                TitleTextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.voucher_item_title);
                DateTextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.voucher_item_date);
                // Position is read at tap time and passed to OnClick, which raises ItemClick.
                itemview.Click += (sender, e) => listener(base.Position);
            }
        }
    }
}
