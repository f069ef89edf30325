/*
 * Gallery adapter contract: the implementer acts on a tapped EnImagePost and answers whether a
 * given post is selected. The adapter therefore queries selection state from the implementer.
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
    public interface IGalleryImageSelection
    {
        void ActionOnSelectedImages(EnImagePost enImagePost);

        bool IsEnImagePostSelected(EnImagePost enImagePost);
    }
}
