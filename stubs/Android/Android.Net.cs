// Stands in for Android.Net of Mono.Android: Uri (keeps its text), connectivity (always connected: the host has a
// network) and the SSL error type web views report.
using System;
using Android.Runtime;

namespace Android.Net
{
	[Register ("android/net/Uri", DoNotGenerateAcw = true)]
	public abstract class Uri : Java.Lang.Object, Android.OS.IParcelable
	{
		public static Uri Parse (string uriString) => new StringUri (uriString);

		internal static Uri FromFile (Java.IO.File file) => new StringUri ("file://" + file.AbsolutePath);

		public static string EscapeUriString (string value) => System.Uri.EscapeDataString (value ?? "");

		sealed class StringUri : Uri
		{
			readonly string text;

			/// <summary>
			/// A null text becomes an empty Uri here, whereas Android's Uri.parse throws
			/// NullPointerException for null.
			/// </summary>
			internal StringUri (string text) { this.text = text ?? ""; }

			public override string ToString () => text;
		}
	}

	[Register ("android/net/ConnectivityManager", DoNotGenerateAcw = true)]
	public class ConnectivityManager : Java.Lang.Object
	{
		internal ConnectivityManager () { }

		/// <summary>
		/// Never null here; Android returns null when no network is active.
		/// </summary>
		public NetworkInfo ActiveNetworkInfo { get; } = new NetworkInfo ();

		public Network ActiveNetwork { get; } = new Network ();

		public NetworkCapabilities GetNetworkCapabilities (Network network) => network == null ? null : new NetworkCapabilities ();
	}

	[Register ("android/net/Network", DoNotGenerateAcw = true)]
	public sealed class Network : Java.Lang.Object
	{
		internal Network () { }
	}

	public enum TransportType
	{
		Cellular = 0,
		Wifi = 1,
		Bluetooth = 2,
		Ethernet = 3,
	}

	// The host's network: Ethernet.
	[Register ("android/net/NetworkCapabilities", DoNotGenerateAcw = true)]
	public sealed class NetworkCapabilities : Java.Lang.Object
	{
		internal NetworkCapabilities () { }

		public bool HasTransport ([GeneratedEnum] TransportType transportType) => transportType == TransportType.Ethernet;
	}

	[Register ("android/net/NetworkInfo", DoNotGenerateAcw = true)]
	public class NetworkInfo : Java.Lang.Object
	{
		internal NetworkInfo () { }

		public bool IsConnected => true;
	}
}

namespace Android.Net.Http
{
	[Register ("android/net/http/SslError", DoNotGenerateAcw = true)]
	public class SslError : Java.Lang.Object
	{
	}
}
