// Stands in for Android.Support.V4.App (Xamarin.Android.Support.Fragment / Compat): support fragments run their
// lifecycle with their host (activity or parent fragment); transactions run at Commit (Add / Replace / Remove / Hide /
// Show / Detach / Attach) -- or, when committed from inside another transaction or lifecycle step (a fragment's
// OnCreateView, say), right after that one ends, as Android runs them once the current work is done; a back-stack
// entry is undone by PopBackStack; a fragment's view goes into the container view with the given id (searched in the
// host's views). Dialog fragments show their view in a Dialog. Notifications are built, not shown.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.View;
using Android.Views;

namespace Android.Support.V4.App
{
	[Register ("android/support/v4/app/FragmentActivity", DoNotGenerateAcw = true)]
	public class FragmentActivity : Activity
	{
		FragmentManager fragments;

		public FragmentActivity () { }

		protected FragmentActivity (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public FragmentManager SupportFragmentManager => fragments ?? (fragments = new FragmentManager (this, null));

		internal override void PerformCreate (Bundle savedInstanceState)
		{
			base.PerformCreate (savedInstanceState);
			fragments?.Dispatch ();
		}

		internal override void PerformStart ()
		{
			base.PerformStart ();
			fragments?.Dispatch ();
		}

		internal override void PerformResume ()
		{
			base.PerformResume ();
			fragments?.Dispatch ();
		}

		internal override void PerformPause ()
		{
			fragments?.DispatchDown (FragmentState.Started);
			base.PerformPause ();
		}

		internal override void PerformStop ()
		{
			fragments?.DispatchDown (FragmentState.ActivityCreated);
			base.PerformStop ();
		}

		internal override void PerformDestroy ()
		{
			fragments?.DispatchDown (FragmentState.Initializing);
			base.PerformDestroy ();
		}

		// Back pops the fragment back stack first.
		public override void OnBackPressed ()
		{
			if (fragments != null && fragments.PopBackStackImmediate ())
				return;
			base.OnBackPressed ();
		}
	}

	enum FragmentState
	{
		Initializing = 0,
		Created = 1,
		ActivityCreated = 2,
		Started = 3,
		Resumed = 4,
	}

	[Register ("android/support/v4/app/Fragment", DoNotGenerateAcw = true)]
	public class Fragment : Java.Lang.Object
	{
		FragmentManager child;

		public Fragment () { }

		protected Fragment (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		internal FragmentState State;
		internal int ContainerId;
		internal ViewGroup Container;
		internal bool Hidden;
		internal bool Detached;

		public FragmentActivity Activity { get; internal set; }

		public Context Context => Activity;

		/// <summary>
		/// Falls back to Resources.Current when no activity is attached, while Android throws
		/// IllegalStateException for a fragment that is not attached to a context.
		/// </summary>
		public Resources Resources => Activity?.Resources ?? Android.Content.Res.Resources.Current;

		public Bundle Arguments { get; set; }

		public Android.Views.View View { get; internal set; }

		public FragmentManager FragmentManager { get; internal set; }

		public FragmentManager ChildFragmentManager => child ?? (child = new FragmentManager (null, this));

		internal FragmentManager ChildManagerIfAny => child;

		internal Fragment ParentFragment => FragmentManager?.ParentFragment;

		public string Tag { get; internal set; }

		public int Id => ContainerId;

		public bool IsAdded => FragmentManager != null && !Detached && State > FragmentState.Initializing;

		public bool IsVisible => IsAdded && !Hidden && View != null && View.Visibility == ViewStates.Visible;

		public bool IsResumed => State == FragmentState.Resumed;

		internal LayoutInflater LayoutInflater => LayoutInflater.From (Activity);

		public virtual void OnCreate (Bundle savedInstanceState) { }

		public virtual Android.Views.View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;

		public virtual void OnViewCreated (Android.Views.View view, Bundle savedInstanceState) { }

		public virtual void OnStart () { }

		public virtual void OnResume () { }

		public virtual void OnPause () { }

		public virtual void OnStop () { }

		public virtual void OnDestroyView () { }

		public virtual void OnDestroy () { }

		public virtual void OnDetach () { }

		public virtual void OnSaveInstanceState (Bundle outState) { }

		public virtual void OnActivityResult (int requestCode, int resultCode, Intent data) { }

		public virtual void OnRequestPermissionsResult (int requestCode, string [] permissions, [GeneratedEnum] Permission [] grantResults) { }

		/// <summary>
		/// Empty here; Android records the flag and uses it to decide whether the fragment's
		/// options menu items are shown.
		/// </summary>
		public virtual void SetMenuVisibility (bool menuVisible) { }

		public string GetString (int resId) => Resources.GetString (resId);

		public void StartActivity (Intent intent) => Activity.StartActivity (intent);

		public void StartActivityForResult (Intent intent, int requestCode) => ActivityThread.StartActivity (Activity, intent, requestCode, this);

		public void RequestPermissions (string [] permissions, int requestCode)
		{
			// Every permission is granted at once with no prompt, and the result is posted to the
			// main looper; Android asks the user and may deny.
			var granted = permissions.Select (p => Permission.Granted).ToArray ();
			Looper.MainLooper.Enqueue (() => OnRequestPermissionsResult (requestCode, permissions, granted), 0);
		}

		// The lifecycle steps between the current state and target, in Android's order.
		internal void MoveTo (FragmentState target)
		{
			while (State < target) {
				switch (State) {
				case FragmentState.Initializing:
					State = FragmentState.Created;
					// Saved state is never passed in this stub: OnCreate, OnCreateView and
					// OnViewCreated always get null, and there is no OnAttach or OnActivityCreated
					// step, both of which Android runs.
					OnCreate (null);
					break;
				case FragmentState.Created:
					State = FragmentState.ActivityCreated;
					CreateView ();
					break;
				case FragmentState.ActivityCreated:
					State = FragmentState.Started;
					OnStart ();
					break;
				case FragmentState.Started:
					State = FragmentState.Resumed;
					OnResume ();
					break;
				}
				child?.MoveAll (State, false);
				if (State == target)
					OnStateReached ();
			}
			while (State > target) {
				switch (State) {
				case FragmentState.Resumed:
					child?.MoveAll (FragmentState.Started, true);
					State = FragmentState.Started;
					OnPause ();
					break;
				case FragmentState.Started:
					child?.MoveAll (FragmentState.ActivityCreated, true);
					State = FragmentState.ActivityCreated;
					OnStop ();
					OnStopped ();
					break;
				case FragmentState.ActivityCreated:
					child?.MoveAll (FragmentState.Created, true);
					State = FragmentState.Created;
					OnDestroyView ();
					DestroyView ();
					break;
				case FragmentState.Created:
					child?.MoveAll (FragmentState.Initializing, true);
					State = FragmentState.Initializing;
					OnDestroy ();
					OnDetach ();
					// A destroyed fragment that is added again starts with no child fragments, as on Android.
					child = null;
					break;
				}
			}
		}

		internal virtual void CreateView ()
		{
			var view = OnCreateView (LayoutInflater, Container, null);
			View = view;
			if (view != null) {
				if (Container != null) {
					(view.Parent as ViewGroup)?.RemoveView (view);
					Container.AddView (view);
				}
				if (Hidden)
					view.Visibility = ViewStates.Gone;
				OnViewCreated (view, null);
			}
		}

		internal virtual void DestroyView ()
		{
			if (View != null)
				(View.Parent as ViewGroup)?.RemoveView (View);
			View = null;
		}

		internal virtual void OnStateReached () { }

		internal virtual void OnStopped () { }
	}

	[Register ("android/support/v4/app/DialogFragment", DoNotGenerateAcw = true)]
	public class DialogFragment : Fragment, IDialogInterfaceOnCancelListener, IDialogInterfaceOnDismissListener
	{
		bool dismissing;

		public DialogFragment () { }

		protected DialogFragment (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		internal Dialog Dialog { get; private set; }

		public bool Cancelable { get; set; } = true;

		internal virtual Dialog OnCreateDialog (Bundle savedInstanceState) => new Dialog (Activity);

		void IDialogInterfaceOnCancelListener.OnCancel (IDialogInterface dialog) { }

		void IDialogInterfaceOnDismissListener.OnDismiss (IDialogInterface dialog)
		{
			if (!dismissing)
				Dismiss ();
		}

		public virtual void Show (FragmentManager manager, string tag)
		{
			var t = manager.BeginTransaction ();
			t.Add (this, tag);
			t.Commit ();
		}

		public virtual void Dismiss ()
		{
			if (dismissing)
				return;
			dismissing = true;
			try {
				Dialog?.Dismiss ();
				if (FragmentManager != null && IsAdded)
					FragmentManager.BeginTransaction ().Remove (this).CommitAllowingStateLoss ();
			} finally {
				dismissing = false;
			}
		}

		internal override void CreateView ()
		{
			Dialog = OnCreateDialog (null);
			Dialog.SetCancelable (Cancelable);
			Dialog.SetOnCancelListener (this);
			Dialog.SetOnDismissListener (this);
			var view = OnCreateView (LayoutInflater, null, null);
			View = view;
			if (view != null) {
				Dialog.SetContentView (view);
				OnViewCreated (view, null);
			}
		}

		internal override void OnStateReached ()
		{
			if (State >= FragmentState.Started && Dialog != null && !Dialog.IsShowing)
				Dialog.Show ();
		}

		internal override void OnStopped ()
		{
			if (Dialog != null && Dialog.IsShowing) {
				dismissing = true;
				try {
					Dialog.Hide ();
				} finally {
					dismissing = false;
				}
			}
		}

		internal override void DestroyView ()
		{
			if (Dialog != null && Dialog.IsShowing) {
				dismissing = true;
				try {
					Dialog.Dismiss ();
				} finally {
					dismissing = false;
				}
			}
			Dialog = null;
			View = null;
		}
	}

	[Register ("android/support/v4/app/FragmentManager", DoNotGenerateAcw = true)]
	public class FragmentManager : Java.Lang.Object
	{
		readonly List<Fragment> added = new List<Fragment> ();
		readonly List<FragmentTransaction> backStack = new List<FragmentTransaction> ();
		int nextIndex;

		internal FragmentManager (FragmentActivity activity, Fragment parent)
		{
			HostActivity = activity;
			ParentFragment = parent;
		}

		internal FragmentActivity HostActivity { get; }

		internal Fragment ParentFragment { get; }

		FragmentActivity Activity => HostActivity ?? ParentFragment?.Activity;

		// Host: the fragments added to this manager, in order (detached ones left out).
		public IList<Fragment> Fragments => added.Where (f => !f.Detached).ToList ();

		public int BackStackEntryCount => backStack.Count;

		public FragmentTransaction BeginTransaction () => new FragmentTransaction (this);

		public Fragment FindFragmentById (int id) => added.LastOrDefault (f => f.ContainerId == id && !f.Detached);

		public Fragment FindFragmentByTag (string tag) => added.LastOrDefault (f => tag != null && f.Tag == tag);

		/// <summary>
		/// Pops at once, whereas Android's PopBackStack only queues the pop and returns.
		/// </summary>
		public void PopBackStack () => PopBackStackImmediate ();

		public bool PopBackStackImmediate ()
		{
			if (backStack.Count == 0)
				return false;
			var last = backStack [backStack.Count - 1];
			backStack.RemoveAt (backStack.Count - 1);
			Execute (last.Undo);
			return true;
		}

		// The state the fragments of this manager follow: their host's.
		FragmentState HostState {
			get {
				if (ParentFragment != null)
					return ParentFragment.State;
				var a = HostActivity;
				if (a == null || a.IsDestroyed)
					return FragmentState.Initializing;
				if (a.IsResumed)
					return FragmentState.Resumed;
				if (a.IsStarted)
					return FragmentState.Started;
				return FragmentState.ActivityCreated;
			}
		}

		internal void Dispatch () => Execute (() => MoveAll (HostState, false));

		// The host goes down (pause, stop, destroy): fragments above that state follow it.
		internal void DispatchDown (FragmentState state) => Execute (() => MoveAll (state, true));

		internal void MoveAll (FragmentState state, bool downOnly)
		{
			foreach (var f in added.ToList ())
				if (!f.Detached && added.Contains (f) && (!downOnly || f.State > state))
					f.MoveTo (state);
		}

		static readonly Queue<Action> deferred = new Queue<Action> ();
		static bool executing;

		// Fragment work runs one piece at a time; a piece asked for while another runs (a commit from a lifecycle
		// callback) runs right after it.
		internal static void Execute (Action work)
		{
			if (executing) {
				deferred.Enqueue (work);
				return;
			}
			executing = true;
			try {
				work ();
				while (deferred.Count > 0)
					deferred.Dequeue () ();
			} finally {
				executing = false;
				deferred.Clear ();
			}
		}

		ViewGroup FindContainer (int containerId, Fragment f)
		{
			if (containerId == 0)
				return null;
			var root = ParentFragment != null ? ParentFragment.View : HostActivity?.Window.DecorView;
			return root?.FindViewById (containerId) as ViewGroup
				?? throw new Java.Lang.IllegalArgumentException ("No view found for id 0x" + containerId.ToString ("x") + " (" + (ResourceTable.NameOf (containerId) ?? "unknown") + ") for fragment " + f.GetType ().Name);
		}

		internal void DoAdd (Fragment f, int containerId, ViewGroup container, string tag)
		{
			if (added.Contains (f))
				return;
			f.FragmentManager = this;
			f.Activity = Activity;
			f.ContainerId = containerId;
			f.Container = container ?? FindContainer (containerId, f);
			if (tag != null)
				f.Tag = tag;
			f.Hidden = false;
			f.Detached = false;
			added.Add (f);
			f.MoveTo (HostState);
		}

		internal void DoRemove (Fragment f)
		{
			if (!added.Contains (f))
				return;
			added.Remove (f);
			f.MoveTo (FragmentState.Initializing);
		}

		internal void DoHide (Fragment f, bool hidden)
		{
			if (f.Hidden == hidden)
				return;
			f.Hidden = hidden;
			if (f.View != null)
				f.View.Visibility = hidden ? ViewStates.Gone : ViewStates.Visible;
		}

		internal void DoDetach (Fragment f, bool detached)
		{
			if (f.Detached == detached)
				return;
			if (detached) {
				f.MoveTo (FragmentState.Created);
				f.Detached = true;
			} else {
				f.Detached = false;
				f.MoveTo (HostState);
			}
		}

		internal List<Fragment> InContainer (int containerId) => added.Where (f => f.ContainerId == containerId && containerId != 0).ToList ();

		internal int Commit (FragmentTransaction t)
		{
			if (t.AddToStack) {
				backStack.Add (t);
				t.Index = nextIndex++;
			}
			Execute (t.Apply);
			return t.AddToStack ? t.Index : -1;
		}
	}

	[Register ("android/support/v4/app/FragmentTransaction", DoNotGenerateAcw = true)]
	public class FragmentTransaction : Java.Lang.Object
	{
		public const int TransitFragmentOpen = 4097;
		public const int TransitFragmentFade = 4099;
		public const int TransitActivityOpen = 4097;

		enum Op { Add, Remove, Hide, Show, Detach, Attach }

		sealed class Step
		{
			public Op Op;
			public Fragment Fragment;
			public int ContainerId;
			public ViewGroup Container;
			public string Tag;
		}

		readonly FragmentManager manager;
		readonly List<Step> steps = new List<Step> ();
		bool committed;

		internal FragmentTransaction (FragmentManager manager) { this.manager = manager; }

		internal bool AddToStack;
		internal int Index;

		internal string Name { get; private set; }

		FragmentTransaction Do (Op op, Fragment f, int containerId = 0, string tag = null, ViewGroup container = null)
		{
			steps.Add (new Step { Op = op, Fragment = f, ContainerId = containerId, Tag = tag, Container = container });
			return this;
		}

		public FragmentTransaction Add (int containerViewId, Fragment fragment) => Do (Op.Add, fragment, containerViewId);

		public FragmentTransaction Add (int containerViewId, Fragment fragment, string tag) => Do (Op.Add, fragment, containerViewId, tag);

		public FragmentTransaction Add (Fragment fragment, string tag) => Do (Op.Add, fragment, 0, tag);

		internal FragmentTransaction Add (ViewGroup container, Fragment fragment, string tag) => Do (Op.Add, fragment, container.Id, tag, container);

		public FragmentTransaction Replace (int containerViewId, Fragment fragment) => Replace (containerViewId, fragment, null);

		public FragmentTransaction Replace (int containerViewId, Fragment fragment, string tag)
		{
			steps.Add (new Step { Op = Op.Remove, ContainerId = containerViewId });
			return Do (Op.Add, fragment, containerViewId, tag);
		}

		public FragmentTransaction Remove (Fragment fragment) => Do (Op.Remove, fragment);

		public FragmentTransaction Hide (Fragment fragment) => Do (Op.Hide, fragment);

		public FragmentTransaction Show (Fragment fragment) => Do (Op.Show, fragment);

		public FragmentTransaction Detach (Fragment fragment) => Do (Op.Detach, fragment);

		internal FragmentTransaction Attach (Fragment fragment) => Do (Op.Attach, fragment);

		public FragmentTransaction AddToBackStack (string name)
		{
			AddToStack = true;
			Name = name;
			return this;
		}

		/// <summary>
		/// The transition is ignored and no animation runs.
		/// </summary>
		public FragmentTransaction SetTransition (int transit) => this;

		/// <summary>
		/// Runs the transaction at once, or right after the fragment work already running, whereas
		/// Android schedules it on the main thread; state loss is never checked, so
		/// CommitAllowingStateLoss is the same call.
		/// </summary>
		public int Commit ()
		{
			if (committed)
				throw new Java.Lang.IllegalStateException ("commit already called");
			committed = true;
			return manager.Commit (this);
		}

		public int CommitAllowingStateLoss () => Commit ();

		/// <summary>
		/// Android throws when CommitNow is used with AddToBackStack; here it just commits and may
		/// push a back-stack entry.
		/// </summary>
		public void CommitNow () => Commit ();

		// Replace's remove step stands for every fragment in the container at that moment; they are kept for Undo.
		readonly List<(Step Step, List<Fragment> Removed)> applied = new List<(Step, List<Fragment>)> ();

		internal void Apply ()
		{
			foreach (var s in steps) {
				var removed = new List<Fragment> ();
				switch (s.Op) {
				case Op.Add: manager.DoAdd (s.Fragment, s.ContainerId, s.Container, s.Tag); break;
				case Op.Remove:
					removed = s.Fragment != null ? new List<Fragment> { s.Fragment } : manager.InContainer (s.ContainerId);
					foreach (var f in removed)
						manager.DoRemove (f);
					break;
				case Op.Hide: manager.DoHide (s.Fragment, true); break;
				case Op.Show: manager.DoHide (s.Fragment, false); break;
				case Op.Detach: manager.DoDetach (s.Fragment, true); break;
				case Op.Attach: manager.DoDetach (s.Fragment, false); break;
				}
				applied.Add ((s, removed));
			}
		}

		internal void Undo ()
		{
			for (int i = applied.Count - 1; i >= 0; i--) {
				var (s, removed) = applied [i];
				switch (s.Op) {
				case Op.Add: manager.DoRemove (s.Fragment); break;
				case Op.Remove:
					foreach (var f in removed)
						manager.DoAdd (f, f.ContainerId, null, f.Tag);
					break;
				case Op.Hide: manager.DoHide (s.Fragment, false); break;
				case Op.Show: manager.DoHide (s.Fragment, true); break;
				case Op.Detach: manager.DoDetach (s.Fragment, false); break;
				case Op.Attach: manager.DoDetach (s.Fragment, true); break;
				}
			}
			applied.Clear ();
		}
	}

	// Pages are the adapter's fragments, added to the pager's manager with the pager as their container.
	[Register ("android/support/v4/app/FragmentPagerAdapter", DoNotGenerateAcw = true)]
	public abstract class FragmentPagerAdapter : PagerAdapter
	{
		readonly FragmentManager manager;

		protected FragmentPagerAdapter (FragmentManager fm) { manager = fm; }

		protected FragmentPagerAdapter (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public abstract Fragment GetItem (int position);

		public virtual long GetItemId (int position) => position;

		public override Java.Lang.Object InstantiateItem (ViewGroup container, int position)
		{
			var tag = "android:switcher:" + container.Id + ":" + GetItemId (position);
			var fragment = manager.FindFragmentByTag (tag);
			if (fragment != null)
				manager.BeginTransaction ().Attach (fragment).CommitAllowingStateLoss ();
			else {
				fragment = GetItem (position);
				manager.BeginTransaction ().Add (container, fragment, tag).CommitAllowingStateLoss ();
			}
			return fragment;
		}

		public override void DestroyItem (ViewGroup container, int position, Java.Lang.Object @object) =>
			manager.BeginTransaction ().Detach ((Fragment) @object).CommitAllowingStateLoss ();

		public override bool IsViewFromObject (Android.Views.View view, Java.Lang.Object @object) => ((Fragment) @object).View == view;
	}

	[Register ("android/support/v4/app/FragmentStatePagerAdapter", DoNotGenerateAcw = true)]
	public abstract class FragmentStatePagerAdapter : PagerAdapter
	{
		readonly FragmentManager manager;

		protected FragmentStatePagerAdapter (FragmentManager fm) { manager = fm; }

		public abstract Fragment GetItem (int position);

		public override Java.Lang.Object InstantiateItem (ViewGroup container, int position)
		{
			// GetItem is called on every instantiation and no saved fragment state is restored,
			// whereas Android reuses the fragment it holds for a position and restores its saved
			// state.
			var fragment = GetItem (position);
			manager.BeginTransaction ().Add (container, fragment, null).CommitAllowingStateLoss ();
			return fragment;
		}

		public override void DestroyItem (ViewGroup container, int position, Java.Lang.Object @object) =>
			manager.BeginTransaction ().Remove ((Fragment) @object).CommitAllowingStateLoss ();

		public override bool IsViewFromObject (Android.Views.View view, Java.Lang.Object @object) => ((Fragment) @object).View == view;
	}

	public static class ActivityCompat
	{
		public static void RequestPermissions (Activity activity, string [] permissions, int requestCode) => activity.RequestPermissions (permissions, requestCode);
	}

	[Register ("android/support/v4/app/NotificationCompat", DoNotGenerateAcw = true)]
	public class NotificationCompat : Java.Lang.Object
	{
		public const int PriorityDefault = 0;

		public abstract class Style : Java.Lang.Object
		{
		}

		public class BigTextStyle : Style
		{
			/// <summary>
			/// The title is ignored here.
			/// </summary>
			public BigTextStyle SetBigContentTitle (string title) => this;
		}

		public class Builder : Java.Lang.Object
		{
			readonly Notification notification = new Notification ();

			/// <summary>
			/// The context and the channel id are ignored.
			/// </summary>
			public Builder (Context context, string channelId) { }

			public Builder SetContentTitle (string title) { notification.Title = title; return this; }

			public Builder SetContentText (string text) { notification.Text = text; return this; }

			public Builder SetContentIntent (PendingIntent intent) { notification.ContentIntent = intent; return this; }

			/// <summary>
			/// Only the title, text and content intent reach the built notification; the icon,
			/// auto-cancel, channel, colour, alert, priority, show-when, style and visibility
			/// setters return the builder and store nothing.
			/// </summary>
			public Builder SetSmallIcon (int icon) => this;

			public Builder SetAutoCancel (bool autoCancel) => this;

			public Builder SetChannelId (string channelId) => this;

			public Builder SetColor (int argb) => this;

			public Builder SetOnlyAlertOnce (bool onlyAlertOnce) => this;

			public Builder SetPriority (int pri) => this;

			public Builder SetShowWhen (bool show) => this;

			public Builder SetStyle (Style style) => this;

			public Builder SetVisibility (int visibility) => this;

			public Notification Build () => notification;
		}
	}
}
