/*
 * Feeds a ViewPager with one full-stretch ImageView per URL in a gallery list. Each page is
 * created when the pager asks for it and removed when the pager discards it. Images are loaded
 * from the URL with FFImageLoading, and the bundled default booking image is shown if the load
 * fails. An empty URL leaves the page as a blank image view.
 */
using Android.Content;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using FFImageLoading;
using FFImageLoading.Work;
using Java.Lang;
using System;
using System.Collections.Generic;


namespace DALVIREN.Droid.Adapters.NativeBookingAdapters
{


    
    public class NativeBookingImagelandscpeAdapter : PagerAdapter
    {
        Context context;
        List<string> GalleryImagesView;

        public NativeBookingImagelandscpeAdapter(Context context,List<string> GalleryImagesView1)
        {
            this.context = context;
            // A null list becomes an empty one, so Count returns 0 and the pager shows no pages.
            GalleryImagesView = GalleryImagesView1 ?? new List<string>();

        }

        public override bool IsViewFromObject(View view, Java.Lang.Object objectValue)
        {
            // InstantiateItem returns the ImageView itself as the page key, so a page matches its
            // key only when both are the same view.
            return view == (ImageView)objectValue;
        }


        public override Java.Lang.Object InstantiateItem(View container, int position)
        {
            ImageView imageview = new ImageView(context);
            imageview.SetScaleType(ImageView.ScaleType.FitXy);
            if (!string.IsNullOrEmpty(GalleryImagesView[position]))
            {
                ImageService.Instance.LoadUrl($"{GalleryImagesView[position]}")
                .ErrorPlaceholder($"native_booking_default_image", ImageSource.ApplicationBundle)
                .Into(imageview);
            }
            ((ViewPager)container).AddView(imageview, 0);
            // The returned object is the key the pager later passes to IsViewFromObject and
            // DestroyItem.
            return imageview;
        }


        public override void DestroyItem(View container, int position, Java.Lang.Object objectValue)
        {
            ((ViewPager)container).RemoveView((ImageView)objectValue);
        }

        public override int Count
        {
            get { return GalleryImagesView.Count; }
        }


    }

    class NativeBookingPropertyImageAdapterViewHolder : Java.Lang.Object
    {
        public NativeBookingPropertyImageAdapterViewHolder()
        {
        }
    }
}
