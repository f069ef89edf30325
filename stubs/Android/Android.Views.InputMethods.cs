// Stands in for Android.Views.InputMethods of Mono.Android: the soft keyboard (there is none: calls are accepted).
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.Views.InputMethods
{
	public enum ImeAction
	{
		Search = 3,
	}

	public enum HideSoftInputFlags
	{
		None = 0,
	}

	[Register ("android/view/inputmethod/InputMethodManager", DoNotGenerateAcw = true)]
	public class InputMethodManager : Java.Lang.Object
	{
		internal InputMethodManager () { }

		public bool HideSoftInputFromWindow (IBinder windowToken, [GeneratedEnum] HideSoftInputFlags flags) => true;
	}
}
