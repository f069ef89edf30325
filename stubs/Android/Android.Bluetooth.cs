// Stands in for Android.Bluetooth of Mono.Android: the adapter is present and switched on; no lock is ever near (the key
// SDK stand-ins scan and find no reader).
using Android.Runtime;

namespace Android.Bluetooth
{
	[Register ("android/bluetooth/BluetoothManager", DoNotGenerateAcw = true)]
	public class BluetoothManager : Java.Lang.Object
	{
		internal BluetoothManager () { }

		public BluetoothAdapter Adapter => BluetoothAdapter.DefaultAdapter;
	}

	[Register ("android/bluetooth/BluetoothAdapter", DoNotGenerateAcw = true)]
	public sealed class BluetoothAdapter : Java.Lang.Object
	{
		public const string ActionRequestEnable = "android.bluetooth.adapter.action.REQUEST_ENABLE";

		BluetoothAdapter () { }

		public static BluetoothAdapter DefaultAdapter { get; } = new BluetoothAdapter ();

		public bool IsEnabled => true;
	}
}
