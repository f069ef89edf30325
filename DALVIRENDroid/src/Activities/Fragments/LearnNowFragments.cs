/*
 * A platform Fragment whose OnCreate and OnCreateView only call the base methods, so it adds no
 * behaviour and no layout of its own.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace DALVIREN.Droid.Activities.Fragments
{
	public class LearnNowFragments : Fragment
	{
		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			return base.OnCreateView(inflater, container, savedInstanceState);
		}
	}
}
