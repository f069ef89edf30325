/*
 * Shows voucher category titles in a RecyclerView and colours each title by its IsSelected flag.
 * Row and title taps reach ItemClick through OnClick with the holder's position. The adapter never
 * sets IsSelected itself. A colour changes only after someone updates the categories and the rows
 * are bound again.
 */
using System;
using System.Collections.Generic;
using DALVIREN.Core.Models.Output;
using DALVIREN.Droid.CustomRenderers;
using Android.Graphics;
using Android.Support.V7.Widget;
using Android.Views;

namespace DALVIREN.Droid.Adapters
{
    public class BuyVoucherSortCategoryAdapter: RecyclerView.Adapter
    {
        public List<VoucherCategory> Categories;

        public event EventHandler<int> ItemClick;
        public BuyVoucherSortCategoryAdapter(List<VoucherCategory> dataList)
        {
            Categories = dataList;
        }

        public override int ItemCount => Categories.Count;

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var viewHolder = holder as BuyVoucherSortCategoryViewHolder;
            VoucherCategory item = Categories[position];
            viewHolder.NameTextView.Text = item.Title;
            // One of two fixed colours is chosen on every bind. This overwrites whatever colour a
            // reused view had.
            if (item.IsSelected)
            {
                viewHolder.NameTextView.SetTextColor(Color.ParseColor("#292929"));
            }
            else
            {
                viewHolder.NameTextView.SetTextColor(Color.ParseColor("#9D9D9D"));
            }
            viewHolder.NameTextView.Clickable = true;
            // The tap handler is attached once in the holder and passes the holder's current position.
        }
        

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = LayoutInflater.From(parent.Context)
                .Inflate(Resource.Layout.buy_voucher_item, parent, false);
            return new BuyVoucherSortCategoryViewHolder(itemView, OnClick);
        }

        void OnClick(int obj)
        {
            // When nothing subscribes, the tap is dropped without effect.
            ItemClick?.Invoke(this, obj);
        }

        /// <summary>
        /// Using the position as the view type keeps each holder tied to a single position.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            return position;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public class BuyVoucherSortCategoryViewHolder : RecyclerView.ViewHolder
        {
            public DalvirenCustomTextView NameTextView { get; set; }

            public BuyVoucherSortCategoryViewHolder(View itemview, Action<int> listener) : base(itemview)
            {
                NameTextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.tv_name);
                itemview.Click += (sender, e) => listener(Position);
                // The title is clickable, so it catches taps over itself. It needs its own handler
                // to report Position, the same as the row does.
                NameTextView.Click += (sender, e) => listener(Position);
            }
        }

    }
}
