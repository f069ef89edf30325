/*
 * Feeds a ViewPager with at most five gallery images, one ImageView per page. Each image's size is
 * first read without decoding, turned into a sample size, and used to ask Glide for a downsized
 * load, with a broken-image drawable as placeholder and on error. Tapping a page passes its
 * position and the full gallery list to the listener. Pages are added at index 0 and removed when
 * the pager destroys them.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Models.Output;
using DALVIREN.Droid.AndroidHelpers;
using Com.Bumptech.Glide;
using Com.Bumptech.Glide.Request;

namespace DALVIREN.Droid.Adapters
{
    class NativeBookingViewPagerImageAdapter : PagerAdapter
    {
        INativeBookingViewPagerImageAdapter mListerner;
        Context context;
        List<GalleryDetails> GalleryImagesView;

        public NativeBookingViewPagerImageAdapter(Context context, List<GalleryDetails> GalleryImagesView1, INativeBookingViewPagerImageAdapter mListerner1)
        {
            this.context = context;
            this.mListerner = mListerner1;
            // A null gallery becomes an empty list, so Count returns 0 and no page is built.
            this.GalleryImagesView = GalleryImagesView1 == null ? new List<GalleryDetails>() : GalleryImagesView1;

        }


        public override bool IsViewFromObject(View view, Java.Lang.Object objectValue)
        {
            // InstantiateItem returns the ImageView itself as the page key, so a page matches only
            // when it is that same view.
            return view == (ImageView)objectValue;
        }

        public override Java.Lang.Object InstantiateItem(View container, int position)
        {
            ImageView imageView = new ImageView(context);
            imageView.SetScaleType(ImageView.ScaleType.FitXy);

            // Pages with an empty path are still added and clickable, but Glide is not called and
            // no image is loaded.
            if (!string.IsNullOrEmpty(this.GalleryImagesView[position].DisplayPath))
            {
                var options = new BitmapFactory.Options
                {
                    // The inJustDecodeBounds property allows us to load only the bounds of the bitmap without decoding it.
                    InJustDecodeBounds = true
                };

                // Decode the image file into a Bitmap, populating the properties in options.
                BitmapFactory.DecodeFile(this.GalleryImagesView[position].DisplayPath, options);
                // The sample size divides both dimensions. If it is 4, a 1000x800 image is
                // requested at 250x200.
                int sampleSize = AndroidImageHelper.CalculateInSampleSize(options, 200, 200);
                int newWidth = options.OutWidth / sampleSize;
                int newHeight = options.OutHeight / sampleSize;
                Glide.With(context).Load(this.GalleryImagesView[position].DisplayPath)
                    .Apply(RequestOptions.OverrideOf(newWidth, newHeight)
                    .Placeholder(Droid.Resource.Drawable.ic_broken_image)
                             .Error(Droid.Resource.Drawable.ic_broken_image)
                         ).Into(imageView);
            }

            imageView.Click += delegate
            {
                // The whole list is passed, not only the first five items shown.
                mListerner.GoToPortratitFragment(position, GalleryImagesView);
            };

            ((ViewPager)container).AddView(imageView, 0);
            return imageView;
        }

        public override void DestroyItem(View container, int position, Java.Lang.Object objectValue)
        {
            ((ViewPager)container).RemoveView((ImageView)objectValue);
        }

        /// <summary>
        /// Caps the pager at five pages. With eight images, only positions 0 to 4 are ever built.
        /// </summary>
        public override int Count => GalleryImagesView.Count <= 5 ? GalleryImagesView.Count : 5;
    }
}
