// Stands in for the Android-only members of Xamarin.Essentials (Platform.Init and the permission-result hand-off);
// the rest of Xamarin.Essentials is the stubs/Xamarin.Essentials stand-in.
using Android.App;
using Android.Content.PM;
using Android.OS;

namespace Xamarin.Essentials
{
	public static class Platform
	{
		public static void Init (Activity activity, Bundle bundle) { }

		public static void OnRequestPermissionsResult (int requestCode, string [] permissions, Permission [] grantResults) { }
	}
}
