/*
 * Three kinds of click on a post. Values follow declaration order, so Comments is 0.
 */
using Android.Content;
using Android.Graphics;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Models;
using DALVIREN.Core.ViewModels.SocialPost;

namespace DALVIREN.Droid.Adapters
{
    public enum PostsClickType
    {
        Comments,
        PersonsList,
        MoreOptionsClick
    }
}
