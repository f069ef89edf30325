/*
 * Lets an image view pager adapter hand navigation to a portrait fragment back to its owner.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.ViewModels;
using DALVIREN.Droid.Activities.Fragments.NativeBooking;
using DALVIREN.Droid.Adapters;
using DALVIREN.Droid.CustomRenderers;
using FFImageLoading;
using Java.Lang;


namespace DALVIREN.Droid.Adapters
{
    public interface INativeBookingViewPagerImageAdapter
    {
        /// <summary>
        /// index comes with the whole GalleryDetails list, so the implementer can find the chosen
        /// image within it.
        /// </summary>
        void GoToPortratitFragment(int index, List<GalleryDetails> galleryDetails);
    }
}
