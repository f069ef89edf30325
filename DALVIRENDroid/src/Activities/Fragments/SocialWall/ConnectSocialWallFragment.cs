using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using DALVIREN.Droid.CustomRenderers;
using DALVIREN.Core.Helpers;

namespace DALVIREN.Droid.Activities.Fragments.SocialWall
{
	public class ConnectSocialWallFragment : DalvirenBaseFragment
	{
		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
		}

		public override Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			// attachToRoot is false because the fragment manager adds the returned view to the
			// container itself.
			View view = inflater.Inflate(Resource.Layout.fragment_connect_social_wall, container, false);
			InitializeView(view);
			return view;
		}

		private void InitializeView(View view)
		{
		}

		public override void SetCopyRightLanguage()
		{
		}
	}
}
