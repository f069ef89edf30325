// Stands in for the Android namespace of Mono.Android: the framework's own resource ids (Android.Resource) and the
// permission names (Android.Manifest).
namespace Android
{
	public sealed partial class Resource
	{
		public sealed class Color
		{
			public const int White = 17170443;
			public const int Black = 17170444;
			public const int Transparent = 17170445;
		}

		public sealed class Id
		{
			public const int Content = 16908290;
			public const int Message = 16908299;
			public const int Text1 = 16908308;
			public const int Title = 16908310;
			public const int Button1 = 16908313;
			public const int Button2 = 16908314;
			public const int Button3 = 16908315;
			// The host's name for a TabLayout's tab views (not one of the framework's public ids).
			internal const int Tab = 16909824;
		}

		public sealed class Layout
		{
			public const int SimpleDropDownItem1Line = 17367050;
		}
	}

	public sealed class Manifest
	{
		public static class Permission
		{
			public const string AccessCoarseLocation = "android.permission.ACCESS_COARSE_LOCATION";
			public const string AccessFineLocation = "android.permission.ACCESS_FINE_LOCATION";
			public const string Bluetooth = "android.permission.BLUETOOTH";
			public const string BluetoothAdvertise = "android.permission.BLUETOOTH_ADVERTISE";
			public const string BluetoothConnect = "android.permission.BLUETOOTH_CONNECT";
			public const string BluetoothScan = "android.permission.BLUETOOTH_SCAN";
			public const string Camera = "android.permission.CAMERA";
			public const string PostNotifications = "android.permission.POST_NOTIFICATIONS";
			public const string ReadExternalStorage = "android.permission.READ_EXTERNAL_STORAGE";
			public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
		}
	}
}
