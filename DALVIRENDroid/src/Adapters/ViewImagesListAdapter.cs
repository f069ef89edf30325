/*
 * Shows EnAsset images in a RecyclerView. The image is loaded when the holder is created, not when
 * it is bound, so OnBindViewHolder does no work. This relies on GetItemViewType returning the
 * position: the int passed to OnCreateViewHolder is then the item's position, and each holder is
 * only reused for that same position. Tapping a row raises ItemClick with its position.
 */
using Android.Content;
using Android.Support.V7.Widget;
using Android.Views;
using DALVIREN.Core.Models;
using System;
using System.Collections.Generic;
using Android.Widget;
using DALVIREN.Core.Models.Output;
using Android.Support.V4.Content;
using DALVIREN.Droid.AndroidHelpers;

namespace DALVIREN.Droid.Adapters
{
    public class ViewImagesListAdapter : RecyclerView.Adapter
    {
        public List<EnAsset> ImagesList;
        public event EventHandler<int> ItemClick;

        public ViewImagesListAdapter(List<EnAsset> dataList)
        {
            ImagesList = dataList;
        }

        public override int ItemCount => ImagesList.Count;

        /// <summary>
        /// The body is empty because the image is already set when the holder is created.
        /// </summary>
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var item = holder as ViewImagesAdapterViewHolder;
        }

        /// <summary>
        /// The int parameter is the view type. It equals the item's position only because
        /// GetItemViewType returns the position, so changing that override breaks this lookup.
        /// </summary>
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int position)
        {
            var item = ImagesList[position];
            View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.view_slide_pager_item, parent, false);
            var vh = new ViewImagesAdapterViewHolder(itemView, OnClick);
            // FullUrl of the asset at this position is handed to the image helper together with
            // the holder's image view.
            SetImageToFFLib(item.FullUrl, vh.PostCommentsImageView);
            return vh;
        }

        void OnClick(int obj)
        {
            ItemClick?.Invoke(this, obj);
        }

        /// <summary>
        /// Delegates loading to SocialWallImageHelper and passes the fixed string
        /// "temp_profile_pic" through unchanged.
        /// </summary>
        public void SetImageToFFLib(String fullUrl, ImageView imageView)
        {
            SocialWallImageHelper.Current.SetImageToFFLib(fullUrl, imageView, "temp_profile_pic");
        }

        /// <summary>
        /// This override is what makes the int in OnCreateViewHolder usable as a position.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            return position;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public class ViewImagesAdapterViewHolder : RecyclerView.ViewHolder
        {
            public ImageView PostCommentsImageView;

            public ViewImagesAdapterViewHolder(View itemview, Action<int> listener) : base(itemview)
            {
                // Position is read at tap time, so the reported index is the row's current place
                // in the list.
                itemview.Click += (sender, e) => listener(Position);
                PostCommentsImageView = itemview.FindViewById<ImageView>(Resource.Id.viewImageView);
            }
        }
    }
}
