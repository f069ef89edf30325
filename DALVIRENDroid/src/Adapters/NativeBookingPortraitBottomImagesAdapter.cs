/*
 * Shows thumbnails of image files, given by path, in a RecyclerView and marks one as selected by
 * keeping it fully opaque while the others are drawn at 60 percent opacity. A tap goes from the
 * holder to OnClick, which raises ItemClick, stores the tapped index in SelectedIndex and rebinds
 * every row so that the opacity moves. Each thumbnail is loaded with Glide at a size scaled down
 * from the file's real dimensions.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using DALVIREN.Droid.AndroidHelpers;
using Newtonsoft.Json;
using static FFImageLoading.Config.Configuration;

namespace DALVIREN.Droid.Adapters
{
    public class NativeBookingPortraitBottomImagesAdapter : RecyclerView.Adapter
    {

        public event EventHandler<int> ItemClick;
        public List<string> SelectedImagesList;
        /// <summary>
        /// Starts at 0, so the first image shows as selected until a tap changes it. Assigning it
        /// from outside only takes effect after a notify call.
        /// </summary>
        public int SelectedIndex;
        public Context context;

        public NativeBookingPortraitBottomImagesAdapter(Context context1, List<string> dataList)
        {
            context = context1;
            SelectedImagesList = dataList;
        }

        public override int ItemCount
        {
            get{return SelectedImagesList.Count;}
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var viewHolder = holder as NativeBookingPortraitBottomImagesAdapterViewHolder;
            var path = SelectedImagesList[position];

            viewHolder.GallerySelectedImage.SetScaleType(ImageView.ScaleType.FitXy);
            BitmapFactory.Options options = new BitmapFactory.Options();
            // With InJustDecodeBounds set, DecodeFile only fills OutWidth and OutHeight in options
            // and builds no bitmap.
            options.InJustDecodeBounds = true;

            BitmapFactory.DecodeFile(path, options);
            // The helper's sample size divides the real dimensions to give Glide its target size;
            // for example, a 4000 by 3000 file with a sample size of 4 is requested at 1000 by
            // 750.
            int inSampleSize = AndroidImageHelper.CalculateInSampleSize(options, 90, 60);
            var width = options.OutWidth / inSampleSize;
            var height = options.OutHeight / inSampleSize;

            Com.Bumptech.Glide.Glide.With(context).Load(path)
             .Apply(new Com.Bumptech.Glide.Request.RequestOptions().Override(width, height)
                    .Placeholder(Resource.Drawable.ic_photo_library_fill_white_48dp)
                        .Error(Resource.Drawable.ic_photo_library_fill_white_48dp))
            .Into(viewHolder.GallerySelectedImage);


            if (SelectedIndex == position)
                viewHolder.GallerySelectedImage.Alpha = 1f;
            else
                viewHolder.GallerySelectedImage.Alpha = (float)0.6;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var itemView = LayoutInflater.From(parent.Context).
            Inflate(Resource.Layout.native_booking_arrival_photo_gallery_item, parent, false);
            return new NativeBookingPortraitBottomImagesAdapterViewHolder(itemView, OnClick);
        }

        /// <summary>
        /// Selection only moves when something is subscribed to ItemClick. Subscribers run before
        /// the rows are redrawn, and while they run SelectedIndex still holds the previous value.
        /// </summary>
        void OnClick(int obj)
        {
            if (ItemClick != null)
            {
                ItemClick(this, obj);
                RefreshAlphaOverlay(obj);
            }
        }

        void RefreshAlphaOverlay(int position)
        {
            SelectedIndex = position;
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

        public class NativeBookingPortraitBottomImagesAdapterViewHolder : RecyclerView.ViewHolder
        {
            public ImageView GallerySelectedImage;

            public NativeBookingPortraitBottomImagesAdapterViewHolder(View itemview, Action<int> listener) : base(itemview)
            {
                // LayoutPosition is read at click time, so the index matches the row as it is
                // currently laid out.
                itemview.Click += (sender, e) => listener(LayoutPosition);
                GallerySelectedImage = itemview.FindViewById<ImageView>(Resource.Id.tabletGalleryItemImageView);
            }

        }

    }
}
