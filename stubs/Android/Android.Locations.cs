// Stands in for Android.Locations of Mono.Android: location providers are reported enabled.
using Android.Runtime;

namespace Android.Locations
{
	[Register ("android/location/LocationManager", DoNotGenerateAcw = true)]
	public class LocationManager : Java.Lang.Object
	{
		public const string GpsProvider = "gps";

		internal LocationManager () { }

		public bool IsProviderEnabled (string provider) => true;
	}
}
