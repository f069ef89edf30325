// Stands in for Android.Support.V7.App (Xamarin.Android.Support.v7.AppCompat): AppCompatActivity and AppCompatDialog are
// their framework counterparts; the support AlertDialog builds the same views as the framework one.
using System;
using Android.Content;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Views;

namespace Android.Support.V7.App
{
	[Register ("android/support/v7/app/AppCompatActivity", DoNotGenerateAcw = true)]
	public class AppCompatActivity : FragmentActivity
	{
		public AppCompatActivity () { }

		protected AppCompatActivity (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }
	}

	[Register ("android/support/v7/app/AppCompatDialog", DoNotGenerateAcw = true)]
	public class AppCompatDialog : global::Android.App.Dialog
	{
		public AppCompatDialog (Context context) : base (context) { }

		public AppCompatDialog (Context context, int theme) : base (context, theme) { }

		protected AppCompatDialog (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }
	}

	[Register ("android/support/v7/app/AppCompatDialogFragment", DoNotGenerateAcw = true)]
	public class AppCompatDialogFragment : global::Android.Support.V4.App.DialogFragment
	{
		public AppCompatDialogFragment () { }

		protected AppCompatDialogFragment (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }
	}

	[Register ("android/support/v7/app/AlertDialog", DoNotGenerateAcw = true)]
	public class AlertDialog : AppCompatDialog
	{
		readonly global::Android.App.AlertContent content = new global::Android.App.AlertContent ();

		AlertDialog (Context context) : base (context) { }

		protected override void OnCreate (global::Android.OS.Bundle savedInstanceState) => content.Build (this);

		public class Builder : Java.Lang.Object
		{
			readonly Context context;
			readonly global::Android.App.AlertContent content = new global::Android.App.AlertContent ();

			public Builder (Context context) { this.context = context; }

			/// <summary>
			/// themeResId is ignored in this stub; Android styles the dialog with that theme.
			/// </summary>
			public Builder (Context context, int themeResId) { this.context = context; }

			public Builder SetTitle (string title) { content.Title = title; return this; }

			public Builder SetMessage (string message) { content.Message = message; return this; }

			public Builder SetView (View view) { content.View = view; return this; }

			public Builder SetView (int layoutResId) { content.ViewLayout = layoutResId; return this; }

			public Builder SetCancelable (bool cancelable) { content.Cancelable = cancelable; return this; }

			public Builder SetPositiveButton (string text, EventHandler<DialogClickEventArgs> handler) { content.Buttons [(int) global::Android.App.DialogButtonType.Positive] = (text, handler); return this; }

			public AlertDialog Create ()
			{
				var dialog = new AlertDialog (context);
				dialog.content.CopyFrom (content);
				return dialog;
			}

			public AlertDialog Show ()
			{
				var dialog = Create ();
				dialog.Show ();
				return dialog;
			}
		}
	}
}

namespace Android.Support.V7.Content.Res
{
	public static class AppCompatResources
	{
		/// <summary>
		/// No theme is passed in this stub; Android resolves the drawable with the context's theme.
		/// </summary>
		public static global::Android.Graphics.Drawables.Drawable GetDrawable (Context context, int resId) => context.Resources.GetDrawable (resId, null);
	}
}
