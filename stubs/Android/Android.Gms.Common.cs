// Stands in for Android.Gms.Common (Xamarin.GooglePlayServices.Basement): Play services are reported available.
using Android.Content;
using Android.Runtime;

namespace Android.Gms.Common
{
	public sealed class ConnectionResult : Java.Lang.Object
	{
		public const int Success = 0;
	}

	[Register ("com/google/android/gms/common/GoogleApiAvailability", DoNotGenerateAcw = true)]
	public class GoogleApiAvailability : Java.Lang.Object
	{
		GoogleApiAvailability () { }

		public static GoogleApiAvailability Instance { get; } = new GoogleApiAvailability ();

		/// <summary>
		/// Always reports success, whereas the real library checks the device.
		/// </summary>
		public int IsGooglePlayServicesAvailable (Context context) => ConnectionResult.Success;

		public bool IsUserResolvableError (int errorCode) => false;

		public string GetErrorString (int errorCode) => errorCode == ConnectionResult.Success ? "SUCCESS" : "UNKNOWN_ERROR_CODE";
	}
}
