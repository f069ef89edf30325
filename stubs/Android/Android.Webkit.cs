// Stands in for Android.Webkit of Mono.Android: a WebView that renders nothing. LoadUrl / LoadData tell its WebViewClient
// (OnPageStarted, then OnPageFinished, queued on the main looper as Android does); the host can load a URL into it to
// play a page the user reached. Scripts are recorded, not run.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Widget;

namespace Android.Webkit
{
	public interface IValueCallback : IJavaObject
	{
	}

	public interface IWebResourceRequest : IJavaObject
	{
		Android.Net.Uri Url { get; }
	}

	[Register ("android/webkit/WebSettings", DoNotGenerateAcw = true)]
	public class WebSettings : Java.Lang.Object
	{
		public bool JavaScriptEnabled { get; set; }
		public bool DomStorageEnabled { get; set; }
		public bool LoadWithOverviewMode { get; set; }
		public bool LoadsImagesAutomatically { get; set; }
		public bool UseWideViewPort { get; set; }
		public string UserAgentString { get; set; } = "Mozilla/5.0 (Linux; Android 12)";
		public MixedContentHandling MixedContentMode { get; set; }

		public void SetAppCacheEnabled (bool flag) { }
		public void SetPluginState (PluginState state) { }
		public void SetRenderPriority (RenderPriority priority) { }
		public void SetSupportMultipleWindows (bool support) { }

		public enum PluginState { On = 0 }

		public enum RenderPriority { High = 1 }
	}

	public enum MixedContentHandling
	{
		AlwaysAllow = 0,
	}

	[Register ("android/webkit/WebView", DoNotGenerateAcw = true)]
	public class WebView : FrameLayout
	{
		readonly List<string> history = new List<string> ();
		readonly List<string> forward = new List<string> ();
		WebViewClient client;

		public WebView (Context context) : base (context) { }

		public WebView (Context context, IAttributeSet attrs) : base (context, attrs) { }

		protected WebView (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public WebSettings Settings { get; } = new WebSettings ();

		public string Url { get; private set; }

		// What was loaded last (a URL, or the data given to LoadData).
		public string Content { get; private set; }

		public List<string> EvaluatedScripts { get; } = new List<string> ();

		public void SetWebViewClient (WebViewClient client) => this.client = client;

		/// <summary>
		/// The chrome client is discarded, so none of its callbacks, such as OnCreateWindow, ever
		/// run, unlike Android, which keeps it and calls it.
		/// </summary>
		public void SetWebChromeClient (WebChromeClient client) { }

		public void LoadUrl (string url)
		{
			if (url != null && url.StartsWith ("javascript:")) {
				EvaluatedScripts.Add (url);
				return;
			}
			Navigate (url, url);
		}

		public void LoadData (string data, string mimeType, string encoding) => Navigate ("about:blank", data);

		public void LoadDataWithBaseURL (string baseUrl, string data, string mimeType, string encoding, string historyUrl) => Navigate (baseUrl ?? "about:blank", data);

		void Navigate (string url, string content)
		{
			forward.Clear ();
			if (Url != null)
				history.Add (Url);
			Url = url;
			Content = content;
			Looper.MainLooper.Enqueue (() => {
				client?.OnPageStarted (this, url, null);
				client?.OnPageFinished (this, url);
			}, 0, this);
		}

		public bool CanGoBack () => history.Count > 0;

		public bool CanGoForward () => forward.Count > 0;

		public void GoBack () => Step (history, forward);

		public void GoForward () => Step (forward, history);

		void Step (List<string> from, List<string> to)
		{
			if (from.Count == 0)
				return;
			var url = from [from.Count - 1];
			from.RemoveAt (from.Count - 1);
			if (Url != null)
				to.Add (Url);
			Url = url;
			Content = url;
			Looper.MainLooper.Enqueue (() => {
				client?.OnPageStarted (this, url, null);
				client?.OnPageFinished (this, url);
			}, 0, this);
		}

		/// <summary>
		/// The script is only recorded and resultCallback is never called, unlike Android, which
		/// runs the script and passes its result to the callback.
		/// </summary>
		public void EvaluateJavascript (string script, IValueCallback resultCallback) => EvaluatedScripts.Add (script);

		public void StopLoading () => Looper.MainLooper.Remove (this, null);

		public HitTestResult GetHitTestResult () => new HitTestResult ();

		[Register ("android/webkit/WebView$HitTestResult", DoNotGenerateAcw = true)]
		public class HitTestResult : Java.Lang.Object
		{
			public string Extra { get; set; }
		}
	}

	[Register ("android/webkit/WebViewClient", DoNotGenerateAcw = true)]
	public class WebViewClient : Java.Lang.Object
	{
		public virtual void OnPageStarted (WebView view, string url, Bitmap favicon) { }

		public virtual void OnPageFinished (WebView view, string url) { }

		public virtual void OnLoadResource (WebView view, string url) { }

		public virtual bool ShouldOverrideUrlLoading (WebView view, IWebResourceRequest request) => false;

		public virtual void OnReceivedSslError (WebView view, SslErrorHandler handler, Android.Net.Http.SslError error) => handler.Cancel ();
	}

	[Register ("android/webkit/WebChromeClient", DoNotGenerateAcw = true)]
	public class WebChromeClient : Java.Lang.Object
	{
		public virtual bool OnCreateWindow (WebView view, bool isDialog, bool isUserGesture, Message resultMsg) => false;
	}

	[Register ("android/webkit/SslErrorHandler", DoNotGenerateAcw = true)]
	public class SslErrorHandler : Java.Lang.Object
	{
		public void Cancel () { }
	}
}
