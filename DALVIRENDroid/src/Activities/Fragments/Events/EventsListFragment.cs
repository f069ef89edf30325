/*
 * Lists the events for one reservation. It loads them through an EventsViewModel that the fragment
 * creates and gives itself to as the IEventsInteraction target. Opening the screen hides the
 * dashboard tab bar and runs the first load. Pull-to-refresh repeats that load with the refresh
 * flag set, and reaching the end of the list asks the view model for more and updates the existing
 * adapter. Each full load either fills the RecyclerView or shows a no-data panel, with a bold
 * heading and a message from the language bundle. Tapping an item opens EventsDetailFragment over
 * the root layout with a back-stack entry, and stopping the fragment shows the tab bar again.
 */
using System;
using System.Linq;
using static DALVIREN.Core.ViewModels.ReservationModule.EventsViewModel;
using DALVIREN.Core.ViewModels.ReservationModule;
using DALVIREN.Core.ViewModels.Base;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Core.Models;
using DALVIREN.Droid.PlatformHelper;
using DALVIREN.Core.Helpers;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Support.V4.View;
using DALVIREN.Droid.CustomRenderers;
using DALVIREN.Droid.Adapters;
using Android.Support.V7.Widget;
using static Android.App.FragmentManager;
using Android.Support.V4.App;
using Android.Widget;
using Android.Support.V4.Widget;
using static DALVIREN.Droid.CustomRenderers.EndlesssScrollWithSwipeRefresh;
using Android.Content;
using Android.Text;
using DALVIREN.Core.Models.Output;
using Android.Text.Style;
using Android.Graphics;
using Android.Net;
using DALVIREN.Droid.PlatformHelper.DALVIRENAnalytics;
using Color = Android.Graphics.Color;
using Dialogs = DALVIREN.Droid.CustomRenderers;
using FFImageLoading;


namespace DALVIREN.Droid.Activities.Fragments.Events
{
    public class EventsListFragment : DalvirenBaseFragment , IEventsInteraction
    {
        LinearLayoutManager layoutManager;
        private RecyclerView recyclerView;
        private LinearLayout RecyclerViewLayout;
        private SwipeRefreshLayout swipeRefresh;
        private LinearLayout NodataLayout;
        private DalvirenCustomTextView NodataTextView;
        /// <summary>
        /// Guards the endless-scroll loader, so repeated LoadMoreEvent callbacks start at most one
        /// page request at a time.
        /// </summary>
        private bool IsLazyLoadingStarted = false;
        EventsViewModel eventsViewModel;
        private CurrentReservation SelectedCurrentReservation;
        DalvirenCustomTextView TitleView;
        private ImageView BackButton;
        private EventsListAdapter eventsListAdapter;
        public EventsListFragment(CurrentReservation currentReservation)
        {
            SelectedCurrentReservation = currentReservation;
            // The view model is built in the constructor, not in OnCreateView, so one instance
            // serves every view this fragment object creates.
            eventsViewModel = new EventsViewModel(this,SelectedCurrentReservation);
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.fragment_property_event_list, null);
            InitializeViews(view);
            // Runs without being awaited, so the tab bar and the title are set while the request
            // is still in flight.
            CallApiToInitializeData(false);
            HideActivityTabBar();
            SetCopyRightLanguage();
            return view;
        }

        private void InitializeViews(View view)
        {
            recyclerView = view.FindViewById<RecyclerView>(Resource.Id.reservationlist_recyclerview);
            swipeRefresh = view.FindViewById<SwipeRefreshLayout>(Resource.Id.swipeRefresh);
            layoutManager = new LinearLayoutManager(Activity);
            recyclerView.SetLayoutManager(layoutManager);
            RecyclerViewLayout = view.FindViewById<LinearLayout>(Resource.Id.reservation_recyclerview_layout);
            NodataLayout = view.FindViewById<LinearLayout>(Resource.Id.nodata_layout);
            NodataTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.nodatatextview);

            // Must come after SetLayoutManager, because the scroll listener is built from the same
            // layoutManager.
            AddRecyclerScrollListeners();

            swipeRefresh.Refresh += (s, e) =>
            {
                // Pull-to-refresh passes true as GetEventsAsync's flag; the first load and paging
                // both pass false.
                CallApiToInitializeData(true);
            };

            TitleView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.toolbar_txt);
            BackButton = view.FindViewById<ImageView>(Resource.Id.backbtn);
            BackButton.Clickable = true;
            BackButton.Click += (s, e) =>
            {
                Activity.OnBackPressed();
            };
        }


        private async void CallApiToInitializeData(bool pulltorefreshflag)
        {
            // The progress indicator is shown and stopped through RunOnUiThread, so it is touched
            // on the UI thread wherever the await resumes.
            Activity.RunOnUiThread(() =>
            {
                DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, true);
            });
            var apistatus = await eventsViewModel.GetEventsAsync(pulltorefreshflag);
            Activity.RunOnUiThread(() =>
            {
                DalvirenProgressIndicator.Instance.StopLoader();
            });
            // Cleared on every outcome, so the swipe spinner stops after both the first load and a
            // refresh.
            swipeRefresh.Refreshing = false;
            if (apistatus)
            {
                // A successful call with a null or empty list shows the same no-data panel as a
                // failed call.
                if (eventsViewModel.LstProperyEvent != null && eventsViewModel.LstProperyEvent.Count > 0)
                {
                    RecyclerViewLayout.Visibility = ViewStates.Visible;
                    NodataLayout.Visibility = ViewStates.Gone;

                    // Every full load or refresh builds a new adapter and attaches the click
                    // handler to it, replacing the adapter that was shown before.
                    eventsListAdapter = new EventsListAdapter(Activity, eventsViewModel.LstProperyEvent);
                    recyclerView.SetAdapter(eventsListAdapter);
                    eventsListAdapter.ItemClick += Adapter_ItemClick;

                }
                else
                {
                    //Showing no data screen 
                    RecyclerViewLayout.Visibility = ViewStates.Gone;
                    NodataLayout.Visibility = ViewStates.Visible;
                    SetNodataTextView();
                }
            }
            else
            {
                //Showing no data screen 
                RecyclerViewLayout.Visibility = ViewStates.Gone;
                NodataLayout.Visibility = ViewStates.Visible;
                SetNodataTextView();
            }

        }

        private void AddRecyclerScrollListeners()
        {
            // Built with both the layout manager and the swipe layout; it raises LoadMoreEvent
            // when it judges that more rows should load.
            EndlesssScrollWithSwipeRefresh scrollListener = new EndlesssScrollWithSwipeRefresh(layoutManager, swipeRefresh);
            scrollListener.LoadMoreEvent += (sender, e) =>
            {
                if (!IsLazyLoadingStarted)
                {
                    IsLazyLoadingStarted = true;
                    CallEndlessScrollData();
                }
            };
            recyclerView.AddOnScrollListener(scrollListener);
        }

        private async void CallEndlessScrollData()
        {
            DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, true);
            // Once the view model reports EventMaxCountReached, no request is made and only the
            // guard flag is reset.
            if (!eventsViewModel.EventMaxCountReached)
            {
                // Passes false, as the first load does; the list the view model exposes afterwards
                // goes to the existing adapter.
                var apistatus = await eventsViewModel.GetEventsAsync(false);
                // Relies on eventsListAdapter having been created by an earlier load that returned
                // data.
                eventsListAdapter.UpdateList(eventsViewModel.LstProperyEvent);
                eventsListAdapter.NotifyDataSetChanged();
                // Reset only after the update, so another scroll cannot start a second request
                // while this one is pending.
                IsLazyLoadingStarted = false;
            }
            else
            {
                IsLazyLoadingStarted = false;
            }
            DalvirenProgressIndicator.Instance.StopLoader();
        }

        private void Adapter_ItemClick(object sender, int e)
        {
            // The adapter reports the row position, which indexes the view model's current list
            // directly.
            PropertyEvent selectedItem = eventsViewModel.LstProperyEvent[e];
            FragmentTransaction transaction = Activity.SupportFragmentManager.BeginTransaction();
            // The detail screen gets the same view model, so it reads the same language bundle and
            // current reservation.
            EventsDetailFragment destFragment = new EventsDetailFragment(eventsViewModel, selectedItem);
            // Add rather than Replace keeps this list under the detail screen, and the back-stack
            // entry lets Back remove the detail screen and return here.
            transaction.Add(Resource.Id.root_layout, destFragment);
            transaction.SetTransition(global::Android.Support.V4.App.FragmentTransaction.TransitFragmentOpen);
            transaction.AddToBackStack(null);
            // CommitAllowingStateLoss lets the transaction go through even after the activity has
            // saved its state.
            transaction.CommitAllowingStateLoss();
        }

        public override void SetCopyRightLanguage()
        {
            TitleView.Text = eventsViewModel.Language.Events_title;
        }

        private void SetNodataTextView()
        {
            // Setting a message.
            SpannableStringBuilder message = new SpannableStringBuilder();
            // The heading is bold over its whole length; the ExclusiveExclusive flag keeps text
            // appended at either end from taking on the bold style.
            var stringBold = new SpannableString(eventsViewModel.Language.Events_no_events_tittle);
            stringBold.SetSpan(new StyleSpan(global::Android.Graphics.TypefaceStyle.Bold), 0, stringBold.Length(), Android.Text.SpanTypes.ExclusiveExclusive);
            message.Append(stringBold);
            message.Append("\n");
            var stringNormal = new SpannableString(eventsViewModel.Language.Events_no_events_message);
            message.Append(stringNormal);
            // The Spannable buffer type keeps the bold span in the displayed text.
            NodataTextView.SetText(message, TextView.BufferType.Spannable);
        }
        /// <summary>
        /// Sets a white status bar with light-status-bar styling, and only on Lollipop and later.
        /// </summary>
        public void ChangeStatusBarColor()
        {
            try
            {
                if (Android.OS.Build.VERSION.SdkInt < Android.OS.BuildVersionCodes.Lollipop)
                    return;

                Activity.Window.DecorView.SystemUiVisibility = ((StatusBarVisibility)SystemUiFlags.LayoutFullscreen);
                Activity.Window.SetStatusBarColor(new global::Android.Graphics.Color(Activity.GetColor(global::Android.Resource.Color.White)));
                Activity.Window.DecorView.SystemUiVisibility = ((StatusBarVisibility)SystemUiFlags.LightStatusBar);
            }
            catch (Exception ex)
            {
                DALVIRENLoger.WriteLine(ex.StackTrace);
            }
        }

        /// <summary>
        /// Part of IEventsInteraction; here it only writes a log line.
        /// </summary>
        public void DidReceiveSuccess()
        {
            DALVIRENLoger.WriteLine("Not implementing ");
        }

        #region Tab Bar Settings
        public void HideActivityTabBar()
        {
            // The host is expected to be a DashboardActivity; when Activity is null the cast gives
            // null and the call is skipped.
            DashboardActivity parentActivity = (DashboardActivity)this.Activity;
            parentActivity?.HideTabBar();
        }

        public override void OnStop()
        {
            DashboardActivity parentActivity = (DashboardActivity)this.Activity;
            // Shows the tab bar again when the list stops, to match the hide done in OnCreateView.
            parentActivity?.ShowTabBar();
            base.OnStop();
        }
        #endregion
    }
}
