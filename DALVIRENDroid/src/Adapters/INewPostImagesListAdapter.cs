/*
 * Cross-button callback for new post images, which identifies the image by an Android.Net.Uri
 * rather than an EnImagePost.
 */
using System;
using Android.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Models;

namespace DALVIREN.Droid.Adapters
{
    public interface INewPostImagesListAdapter
    {
        void CrossButtonClick(global::Android.Net.Uri eEnImagePost);
    }
}
