/*
 * Shows the notifications in a vertical RecyclerView with swipe-to-delete, pull-to-refresh and
 * endless-scroll hooks, and opens NotificationDetailFragment when an item is tapped. OnCreateView
 * binds the views and attaches the adapter, hides the dashboard tab bar and gives the status bar
 * the action-bar color; OnStop shows the tab bar again. SetUpRecyclerView builds the adapter's
 * rows from six fixed strings. Progress-indicator calls come in show and stop pairs around each
 * load.
 */
using System;
using System.Collections.Generic;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Support.V7.Widget.Helper;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Models;
using DALVIREN.Core.ViewModels.ReservationModule;
using DALVIREN.Droid.Adapters;
using DALVIREN.Droid.CustomRenderers;

namespace DALVIREN.Droid.Activities.Fragments.Notifications
{
    public class NotificationsListFragment : DalvirenBaseFragment, IEventsInteraction
    {
        LinearLayoutManager layoutManager;
        RecyclerView recyclerView;
        LinearLayout RecyclerViewLayout;
        SwipeRefreshLayout swipeRefresh;
        LinearLayout NodataLayout;
        DalvirenCustomTextView NodataTextView;
        /// <summary>
        /// Set when the endless-scroll listener asks for more items, so repeated LoadMoreEvent
        /// firings start only one load.
        /// </summary>
        bool IsLazyLoadingStarted = false;
        DalvirenCustomTextView TitleView;
        ImageView BackButton;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Inflating with a null parent means the XML root's layout attributes are not resolved
            // against a container.
            View view = inflater.Inflate(Resource.Layout.notifications_fragment, null);
            this.InitializeViews(view);
            this.HideActivityTabBar();
            this.SetCopyRightLanguage();
            this.ChangeStatusBarColor();
            return view;
        }

        private void InitializeViews(View view)
        {
            recyclerView = view.FindViewById<RecyclerView>(Resource.Id.CommonRecyclerView);
            swipeRefresh = view.FindViewById<SwipeRefreshLayout>(Resource.Id.common_list_layout_container_refresh_layout);
            // The same manager instance is later passed to EndlesssScrollWithSwipeRefresh.
            layoutManager = new LinearLayoutManager(this.Activity);
            recyclerView.SetLayoutManager(layoutManager);
            RecyclerViewLayout = view.FindViewById<LinearLayout>(Resource.Id.NotificationListScrollContent);
            NodataLayout = view.FindViewById<LinearLayout>(Resource.Id.common_list_layout_container_nodata_container);
            NodataTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.common_list_layout_container_nodata_container_text);
            this.SetUpRecyclerView();
            this.TitleView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.activity_top_bar_container_title);
            this.BackButton = view.FindViewById<ImageView>(Resource.Id.activity_dashboard_top_bar_back_button);
            this.BackButton.Clickable = true;
            this.BackButton.Click += (s, e) =>
            {
                Activity.OnBackPressed();
            };
        }

        private async void CallApiToInitializeData(bool pulltorefreshflag)
        {

            // Show and stop are posted to the UI thread in that order, so the indicator is up only
            // between them. Refreshing is then cleared to end any pull-to-refresh spinner.
            this.Activity.RunOnUiThread(() =>
            {
                Droid.CustomRenderers.DalvirenProgressIndicator.Instance.ShowProgressIndicator(this.Activity, true);
            });
            bool apireturn = true;
            this.Activity.RunOnUiThread(() =>
            {
                Droid.CustomRenderers.DalvirenProgressIndicator.Instance.StopLoader();
            });

            this.swipeRefresh.Refreshing = false;

            if (!apireturn)
            {
                this.RecyclerViewLayout.Visibility = ViewStates.Gone;
                this.NodataLayout.Visibility = ViewStates.Visible;
                SetNodataTextView();
            }
        }

        private void AddRecyclerScrollListeners()
        {
            var scrollListener = new EndlesssScrollWithSwipeRefresh(layoutManager, swipeRefresh);
            scrollListener.LoadMoreEvent += (object sender, EventArgs e) =>
            {
                // The flag is checked and set before the load call, so an event that fires during
                // the load is ignored.
                if (!IsLazyLoadingStarted)
                {
                    this.IsLazyLoadingStarted = true;
                    CallEndlessScrollData();
                }
            };
            recyclerView.AddOnScrollListener(scrollListener);
        }

        private void SetUpRecyclerView()
        {
            // The rows are these six fixed labels; nothing in this fragment loads them from
            // elsewhere.
            List<string> list = new List<string> { "Position1", "Position2", "Position3", "Position4", "Position5", "Position6" };
            var adapter = new NotificationLiostAdapter(this.Activity, list);
            recyclerView.SetAdapter(adapter);
            adapter.ItemClick += Adapter_ItemClick;
            // The touch helper is built over the same adapter instance that the recycler displays.
            ItemTouchHelper mIth = new ItemTouchHelper(new DalvirenRecyclerSwipeTodeleteItemTouchHelper(this.Activity, adapter));
            mIth.AttachToRecyclerView(recyclerView);
        }

        private async void CallEndlessScrollData()
        {
            Droid.CustomRenderers.DalvirenProgressIndicator.Instance.ShowProgressIndicator(this.Activity, true);
            Droid.CustomRenderers.DalvirenProgressIndicator.Instance.StopLoader();
        }

        private void Adapter_ItemClick(object sender, int e)
        {
            // Add, not Replace, keeps the list under the detail screen, and AddToBackStack(null)
            // lets Back remove the detail. CommitAllowingStateLoss lets the commit go through even
            // after the activity has saved its state. The clicked position is not passed to the
            // detail fragment.
            FragmentTransaction ft = this.Activity.SupportFragmentManager.BeginTransaction();
            NotificationDetailFragment newfragment = new NotificationDetailFragment();
            ft.Add(Resource.Id.mainContent, newfragment);
            ft.SetTransition(FragmentTransaction.TransitFragmentOpen);
            ft.AddToBackStack(null);
            ft.CommitAllowingStateLoss();
        }

        public override void SetCopyRightLanguage()
        {
        }

        private void SetNodataTextView()
        {
        }

        public void ChangeStatusBarColor()
        {
            try {
                if (Android.OS.Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.Lollipop)
                {
                    // Clearing TranslucentStatus and adding DrawsSystemBarBackgrounds let
                    // SetStatusBarColor take effect.
                    Activity.Window.ClearFlags(WindowManagerFlags.TranslucentStatus);
                    Activity.Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
                    // The later assignment replaces this one, leaving only LightStatusBar, so the
                    // icons are dark on the action-bar color.
                    Activity.Window.DecorView.SystemUiVisibility = (Android.Views.StatusBarVisibility)SystemUiFlags.LayoutFullscreen;
                    Activity.Window.SetStatusBarColor(new Color(this.Activity.GetColor(Resource.Color.action_bar_view_color)));
                    Activity.Window.DecorView.SystemUiVisibility = (Android.Views.StatusBarVisibility)SystemUiFlags.LightStatusBar;
                }
            } catch (Exception ex) {
                 // Any failure here is only logged with its stack trace, and the status bar keeps
                 // whatever state it reached.
                 Core.Helpers.DALVIRENLoger.WriteLine(ex.StackTrace);
            }
        }

        /// <summary>
        /// IEventsInteraction callback; it only writes a log line.
        /// </summary>
        public void DidReceiveSuccess()
        {
            Core.Helpers.DALVIRENLoger.WriteLine("Not implementing ");
        }

        public void HideActivityTabBar()
        {
            // Paired with OnStop, which shows the tab bar again. The null check covers a fragment
            // that has no activity.
            var activity = (DashboardActivity) this.Activity;
			if (activity != null) {
                activity.HideTabBar();
            }	
        }

        public override void OnStop()
        {
            DashboardActivity activity = (DashboardActivity)this.Activity;
            if (activity != null)
            {
                activity.ShowTabBar();
            }
            base.OnStop();
        }
    }
}
