/*
 * Pages through a comment's image assets in a ViewPager. Each page is a new ImageView filled by
 * the shared social wall image helper, added to the pager when it is instantiated and removed when
 * it is destroyed. The view itself is returned as the page key, which is why IsViewFromObject can
 * compare the two by identity.
 */
using System;
using System.Collections.Generic;
using DALVIREN.Core.Models;
using Android.Graphics;
using Android.Runtime;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using FFImageLoading;
using Java.Lang;
using Object = Java.Lang.Object;

namespace DALVIREN.Droid.Adapters
{
    public class HomeFeedViewImagesAdapter : PagerAdapter
    {
        Android.Content.Context context;
        List<EnAsset> imagesList;
        LayoutInflater mLayoutInflater;
        public HomeFeedViewImagesAdapter(Android.Content.Context context, List<EnAsset> imagesList)
        {
            this.context = context;
            this.imagesList = imagesList;
            this.mLayoutInflater = (LayoutInflater)context.GetSystemService(Android.Content.Context.LayoutInflaterService);
        }
        public override int Count => imagesList.Count;

        [Obsolete]
        public override Object InstantiateItem(ViewGroup container, int position)
        {
            var view = new ImageView(context);

            SetImageToFFLib(imagesList[position].FullUrl, view);

            // Casts the container to ViewPager through the Java bridge so the page view can be
            // added to it directly.
            var viemPager = container.JavaCast<ViewPager>();
            viemPager.AddView(view);

            return view;
        }

        public void SetImageToFFLib(string fullUrl, ImageView imageView, string errorplaceHolder = "")
        {
            
            AndroidHelpers.SocialWallImageHelper.Current.SetImageToFFLib(fullUrl, imageView, errorplaceHolder);
        }

        [Obsolete]
        public override void DestroyItem(ViewGroup container, int position, Object obj)
        {
            var viemPager = container.JavaCast<ViewPager>();
            viemPager.RemoveView(obj as View);
        }

        public override bool IsViewFromObject(View view, Object obj) => view == obj;

        /// <summary>
        /// Page titles are the asset ids, wrapped as a Java string for the platform call.
        /// </summary>
        public override ICharSequence GetPageTitleFormatted(int position)
        {
            var title = imagesList[position].AssetId;
            return new Java.Lang.String(title);
        }
    }
}
