/*
 * Displays the full-size image of the one EnAsset given to the constructor, on a single page.
 * OnCreateView inflates the layout, and InitializeView hands the asset's FullUrl to
 * SocialWallImageHelper, which loads it into the ImageView with "ic_no_image" as the fallback
 * resource.
 */
using DALVIREN.Core.Models;
using DALVIREN.Droid.AndroidHelpers;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace DALVIREN.Droid.Activities.Fragments.HomeFeed
{
    public class ScreenSlideImageFragment : DalvirenBaseFragment
    {
		private EnAsset SelectedEnAsset;

		public ScreenSlideImageFragment(EnAsset enasset)
		{
			this.SelectedEnAsset = enasset;
		}
		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			var view = inflater.Inflate(Resource.Layout.screen_slide_image_fragment, container, false);
			this.InitializeView(view);
			return view;
		}

		public override void SetCopyRightLanguage()
		{
		}

		private void InitializeView(View view)
		{
			var imageView = view.FindViewById<ImageView>(Resource.Id.screen_slide_image_view_post_image_holder);
            Droid.AndroidHelpers.SocialWallImageHelper.Current.SetImageToFFLib(SelectedEnAsset.FullUrl, imageView, "ic_no_image");
		}
	}
}
