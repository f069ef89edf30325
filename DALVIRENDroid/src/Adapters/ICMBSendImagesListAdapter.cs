/*
 * Lets an image list adapter tell its owner that an image's cross button was tapped, passing the
 * EnImagePost concerned.
 */
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using DALVIREN.Droid.Activities.Fragments.Reservations;
using Newtonsoft.Json.Linq;

namespace DALVIREN.Droid.Adapters
{
    public interface ICMBSendImagesListAdapter
    {
        void CrossButtonClick(Core.Models.EnImagePost eEnImagePost);
    }
}
