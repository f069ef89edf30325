/*
 * Lists voucher categories as text rows. Each bind copies a category's title, its selected flag
 * and its code onto the row's text view. A tap anywhere on a row raises ItemClick with that row's
 * position. The adapter never changes IsSelected, so to move the selection the caller must update
 * the items and rebind them.
 */
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Core.Models.Output;
using DALVIREN.Droid.Activities.Fragments.BuyVouchers;
using DALVIREN.Droid.AndroidHelpers;
using System;
using System.Collections.Generic;

namespace DALVIREN.Droid.Adapters
{
    public class BuyVoucherTypeAdapter : RecyclerView.Adapter
    {
        public List<VoucherCategory> BuyVoucherTypeList;

        public event EventHandler<int> ItemClick;

        public BuyVoucherTypeAdapter(List<VoucherCategory> dataList, IBuyVoucherListener listener)
        {
            BuyVoucherTypeList = dataList;
        }
      

        public override int ItemCount => BuyVoucherTypeList.Count;

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var vh = holder as BuyVoucherTypeViewHolder;
            VoucherCategory item = BuyVoucherTypeList[position];

            vh.VoucherCategoryTextView.Text = item.Title;
            // Selected lets the view's state-based styling mark the chosen category. It only
            // reflects item.IsSelected at bind time.
            vh.VoucherCategoryTextView.Selected = item.IsSelected;
            // The category code is stored as the view's Tag, so code holding the view can read
            // which category it shows.
            vh.VoucherCategoryTextView.Tag = item.Code;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.view_buy_voucher_category_item, parent, false);
            return new BuyVoucherTypeViewHolder(itemView, OnClick);
        }

        void OnClick(int obj)
        {
            ItemClick?.Invoke(this, obj);
        }

        /// <summary>
        /// Each position gets its own view type, so a holder is only reused at the same position.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            return position;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public class BuyVoucherTypeViewHolder : RecyclerView.ViewHolder
        {
            public DALVIREN.Droid.CustomRenderers.DalvirenCustomTextView VoucherCategoryTextView { set; get; }
            public LinearLayout VoucherPrefLinearLayout { set; get; }

            public BuyVoucherTypeViewHolder(View itemview, Action<int> listener) : base(itemview)
            {
                VoucherCategoryTextView = itemview.FindViewById<DALVIREN.Droid.CustomRenderers.DalvirenCustomTextView>(Resource.Id.voucherCategoryTextView);
                VoucherPrefLinearLayout = itemview.FindViewById<LinearLayout>(Resource.Id.voucherPreferenceLinearLayout);

                // The whole item view is the click target. Position is read at tap time.
                itemview.Click += (sender, e) => listener(Position);
            }
        }
    }
}
