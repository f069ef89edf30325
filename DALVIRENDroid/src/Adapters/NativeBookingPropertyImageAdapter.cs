/*
 * Feeds a ViewPager with one ImageView per gallery entry, capped at five pages, and loads each
 * page from its DisplayPath with Glide at a size scaled down from the file's real dimensions. The
 * ImageView created in InstantiateItem serves as both the page view and the key object the pager
 * keeps. That is why IsViewFromObject compares the two directly and DestroyItem removes that same
 * view from the pager.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.View;
using Android.Util;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Models.Output;
using DALVIREN.Droid.AndroidHelpers;
using Fragment = Android.Support.V4.App.Fragment;
using Uri = Android.Net.Uri;

namespace DALVIREN.Droid.Adapters
{
    class NativeBookingPropertyImageAdapter : PagerAdapter
    {
        Context context;
        List<GalleryDetails> GalleryImagesView;

        public NativeBookingPropertyImageAdapter(Context context, List<GalleryDetails> GalleryImagesView1)
        {
            this.context = context;
            // A null list becomes an empty one, so Count returns 0 instead of throwing.
            this.GalleryImagesView = GalleryImagesView1 == null ? new List<GalleryDetails>() : GalleryImagesView1;
        }

        public override bool IsViewFromObject(View view, Java.Lang.Object objectValue)
        {
            return view == (ImageView)objectValue;
        }

        public override Java.Lang.Object InstantiateItem(View container, int position)
        {
            ImageView imageView = new ImageView(context);
            imageView.SetScaleType(ImageView.ScaleType.CenterCrop);
            // An entry with a null or empty DisplayPath still gets a page, left as a blank
            // ImageView with no load started.
            if (!string.IsNullOrEmpty(GalleryImagesView[position].DisplayPath))
            {
                BitmapFactory.Options options = new BitmapFactory.Options();
                options.InJustDecodeBounds = true;
                BitmapFactory.DecodeFile(GalleryImagesView[position].DisplayPath, options);

                // The image bounds are decoded first and then divided by the helper's sample size;
                // for example, a 2400 by 1600 image with a sample size of 8 is requested at 300 by
                // 200.
                int inSampleSize = AndroidImageHelper.CalculateInSampleSize(options, 200, 200);
                var width = options.OutWidth / inSampleSize;
                var height = options.OutHeight / inSampleSize;

                Com.Bumptech.Glide.Glide.With(context).Load(GalleryImagesView[position].DisplayPath)
                .Apply(new Com.Bumptech.Glide.Request.RequestOptions().Override(width, height)
                    .Placeholder(Resource.Drawable.ic_photo_library_fill_white_48dp)
                        .Error(Resource.Drawable.ic_photo_library_fill_white_48dp))
                .Into(imageView);
            }
            ((ViewPager)container).AddView(imageView, 0);
            return imageView;
        }

        public override void DestroyItem(View container, int position, Java.Lang.Object objectValue)
        {
            ((ViewPager)container).RemoveView((ImageView)objectValue);
        }

        /// <summary>
        /// Only the first five entries become pages; for example, eight entries give a Count of 5,
        /// and positions 5 to 7 are never instantiated.
        /// </summary>
        public override int Count
        {
            get
            {
                if (GalleryImagesView.Count <= 5)
                {
                    return GalleryImagesView.Count;
                }
                else
                {
                    return 5;
                }
            }
        }
    }
}
