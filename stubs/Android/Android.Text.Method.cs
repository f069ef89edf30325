// Stands in for Android.Text.Method of Mono.Android: the movement method a TextView keeps.
using Android.Runtime;

namespace Android.Text.Method
{
	public interface IMovementMethod : IJavaObject
	{
	}

	[Register ("android/text/method/ScrollingMovementMethod", DoNotGenerateAcw = true)]
	public class ScrollingMovementMethod : Java.Lang.Object, IMovementMethod
	{
	}
}
