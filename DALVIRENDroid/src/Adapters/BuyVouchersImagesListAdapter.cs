/*
 * Shows voucher images in a RecyclerView and highlights one of them by opacity. Binding loads each
 * image from its URL and then sets full opacity only at SelectedIndex. A tap raises ItemClick and
 * moves SelectedIndex to the tapped position, and then every row is rebound so the highlight
 * follows.
 */
using System;
using System.Collections.Generic;
using DALVIREN.Core.Models.Output;
using DALVIREN.Droid.Activities.Fragments.BuyVouchers;
using Android.Graphics;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using FFImageLoading;

namespace DALVIREN.Droid.Adapters
{
    public class BuyVouchersImagesListAdapter : RecyclerView.Adapter
    {
        public List<BuyVoucherImage> SelectedVoucherImagesList;
        public IBuyVoucherListener mListener;
        public event EventHandler<int> ItemClick;
        /// <summary>
        /// Starts at 0, so the first image is highlighted before any tap. It is public, so callers
        /// can also set it; call NotifyDataSetChanged afterwards.
        /// </summary>
        public int SelectedIndex = 0;
        public BuyVouchersImagesListAdapter(List<BuyVoucherImage> dataList, IBuyVoucherListener listener)
        {
            SelectedVoucherImagesList = dataList;
            mListener = listener;
        }

        public override int ItemCount => SelectedVoucherImagesList.Count;

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var viewHolder = holder as BuyVouchersImagesListViewHolder;

            BuyVoucherImage Buyvoucher = SelectedVoucherImagesList[position];
            // The load runs asynchronously through FFImageLoading. When it fails, the view shows
            // the "voucher_default_image" placeholder.
            ImageService.Instance.LoadUrl(Buyvoucher.Source).ErrorPlaceholder("voucher_default_image")
               .Into(viewHolder.GallerySelectedImage);

            // The selected image is fully opaque and every other image is drawn at 0.6.
            if (SelectedIndex == position)
                viewHolder.GallerySelectedImage.Alpha = 1.0f;
            else
                viewHolder.GallerySelectedImage.Alpha = 0.6f;

        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = LayoutInflater.From(parent.Context)
                .Inflate(Resource.Layout.list_buy_voucher_gallery_item, parent, false);
            return new BuyVouchersImagesListViewHolder(itemView, OnClick);
        }

        void OnClick(int obj)
        {
            // Both the highlight move and the event happen only when ItemClick has a subscriber.
            // Subscribers are notified before SelectedIndex changes.
            if (ItemClick != null)
            {
                ItemClick(this, obj);
                RefreshAlphaOverlay(obj);
            }

        }

        private void RefreshAlphaOverlay(int position)
        {
            SelectedIndex = position;
            // A full rebind updates both the previously selected row and the newly selected one.
            NotifyDataSetChanged();
        }


        public override int GetItemViewType(int position)
        {
            return position;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public class BuyVouchersImagesListViewHolder : RecyclerView.ViewHolder
        {
            public ImageView GallerySelectedImage;
            public BuyVouchersImagesListViewHolder(View itemview, Action<int> listener) : base(itemview)
            {
                // LayoutPosition is read at tap time, so a reused holder reports its current row.
                itemview.Click += (sender, e) => listener(LayoutPosition);
                GallerySelectedImage = itemview.FindViewById<ImageView>(Resource.Id.GallerySelectedImage);
            }
        }

    }
}
