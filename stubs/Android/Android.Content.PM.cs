// Stands in for Android.Content.PM of Mono.Android: permissions (all granted), screen orientation, the package manager.
using Android.Runtime;

namespace Android.Content.PM
{
	public enum Permission
	{
		Granted = 0,
	}

	public enum ScreenOrientation
	{
		Portrait = 1,
	}

	[Register ("android/content/pm/PackageManager", DoNotGenerateAcw = true)]
	public class PackageManager : Java.Lang.Object
	{
		internal static readonly PackageManager Current = new PackageManager ();

		PackageManager () { }

		public PackageInfo GetPackageInfo (string packageName, int flags) => new PackageInfo ();
	}

	[Register ("android/content/pm/PackageInfo", DoNotGenerateAcw = true)]
	public class PackageInfo : Java.Lang.Object
	{
		public string VersionName => "1.0";
	}
}
