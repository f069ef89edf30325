/*
 * Shows the reservations screen as a pager of tab fragments and keeps it in step with a
 * reservations view model that loads off the UI thread. OnCreateView inflates the layout, styles
 * the status bar and queues the model load. The view model then calls back through the interface
 * methods, and DidReceiveSuccess leads to ReloadReservations. That method either rebuilds the tab
 * adapter or pushes fresh lists into the existing child fragments, steered by flags the refresh
 * callbacks set first. The pager has four tabs when current stays exist and three otherwise, so
 * tab positions shift by one, and notification routing and analytics both branch on that page
 * count.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.Design.Widget;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Support.V4.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Core.Models.CopyWriteModels;
using DALVIREN.Core.Models.Inpute;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.ViewModels.AccountModule;
using DALVIREN.Core.ViewModels.ReservationModule;
using DALVIREN.Droid.AndroidHelpers;
using Com.Assaabloy.Mobilekeys.Api;
using FFImageLoading;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading;
using static Android.Support.Design.Widget.TabLayout;
using AdapterView = Android.Widget.AdapterView;
using Color = Android.Graphics.Color;
using CustomProgresIndicator = DALVIREN.Droid.CustomRenderers.DalvirenProgressIndicator;
using Fragment = Android.Support.V4.App.Fragment;
using Resource = DALVIREN.Droid.Resource;
using TabLayout = Android.Support.Design.Widget.TabLayout;

namespace DALVIREN.Droid.Activities.Fragments
{
    /// <summary>
    /// Implements the two reservation interfaces so the view model and the child tab fragments can
    /// call back into this fragment with results and refresh signals.
    /// </summary>
    public class ReservationsFragment : Android.Support.V4.App.Fragment, IUpdateReservationFragment, IActiveReservationInteraction
    {
        private TabLayout tabLayout;
        private CustomRenderers.DalvirenNonSwipeableViewPager viewPager;
        private LangReservation langReservation;
        private ActiveReservationsViewModel reservationViewModel;
        private Reservations.PastReservationFragment pastReservationsFragment;
        private Reservations.CancelledReservationListFragment cancelledReservationsFragment;
        private Reservations.CurrentReservationFragment currentreservationFragment;
        private Adapters.ReservationsTabAdapter reservationsTabAdapter;
        /// <summary>
        /// Set by UpdateIsUpComingRefresh for a pull-to-refresh of the upcoming list.
        /// ReloadReservations then updates the existing pager through
        /// ChnageviewPagerSelectedFragment instead of rebuilding it. InitializeTabPager skips its
        /// dashboard navigation call while this is set.
        /// </summary>
        bool IsUpcomingRefreshed = false;
        /// <summary>
        /// Set by UpdateIsCurrentRefresh and cleared by UpdateIsUpComingRefresh. In the four-tab
        /// layout it decides whether ChnageviewPagerSelectedFragment lands on position 0 (current)
        /// or position 1 (upcoming).
        /// </summary>
        bool IsCurrentRefreshed=false;
        /// <summary>
        /// Marks the next upcoming reload as following a payment;
        /// UpdateUpcmoingDataListAfterPayment clears it when it pushes the new list.
        /// </summary>
        bool IsPaymentRefreshed = false;
        /// <summary>
        /// Set by UpdateReservationsAfterForegrounded before its fetch, so the resulting reload
        /// only refreshes the upcoming list data; it is cleared together with IsPaymentRefreshed.
        /// </summary>
        bool IsAfterForegrounded = false;
        Reservations.ReservationListFragment upcomingReservationsFragment;
        private Android.App.AlertDialog progressDialog;
        /// <summary>
        /// Hidden by OnFailureOkClik when it has been assigned.
        /// </summary>
        private CustomRenderers.DalvirenSuccessDialog failureDialog;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        /// <summary>
        /// The steps run in a fixed order. Language strings load before anything reads tab titles,
        /// and the views are bound before the model load is queued. That way the callbacks that
        /// fill the pager find langReservation, tabLayout and viewPager already set.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Inflated with a null parent, so the root view gets no layout parameters from a
            // container.
            var view = inflater.Inflate(Resource.Layout.RESERVATIONS_Screen, null);
            langReservation = (LangReservation)DALVIRENApplication.Current.LanguageHelper.getLanguageData(new LangReservation());
            changeStatusBarColor();
            InitializeViews(view);
            InitializeReservationModel();
            return view;
        }

        /// <summary>
        /// The host calls this when the fragment becomes or stops being the visible page. The
        /// status bar is restyled only on becoming visible, and any exception, such as one from a
        /// detached Activity, is logged and reported to crash tracking instead of escaping.
        /// </summary>
        public override void SetMenuVisibility(bool menuVisible)
        {
            base.SetMenuVisibility(menuVisible);

            if (menuVisible)
            {
                try
                {
                    changeStatusBarColor();

                }
                catch (Exception ex)
                {
                    DALVIREN.Core.Helpers.DALVIRENLoger.WriteLine(ex.StackTrace);
                    Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                }
            }
        }

        /// <summary>
        /// Runs only on Lollipop (API 21) and later, where Window.SetStatusBarColor exists.
        /// Translucency is cleared and system-bar background drawing is enabled so the solid color
        /// can take effect.
        /// </summary>
        private void changeStatusBarColor()
        {
            if (Build.VERSION.SdkInt < BuildVersionCodes.Lollipop) return;
            Activity.Window.ClearFlags(WindowManagerFlags.TranslucentStatus);
            Activity.Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
            // SystemUiVisibility is assigned, not combined. After the light-status-bar assignment
            // that follows the color, that flag is the only one left set and the fullscreen-layout
            // value does not persist.
            Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)(Android.Views.SystemUiFlags.LayoutFullscreen);
            Activity.Window.SetStatusBarColor(new Color(Activity.GetColor(Resource.Color.DalvirenColorCocoaBrown)));

            //for the change the color of status bar
            Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)(Android.Views.SystemUiFlags.LightStatusBar);
        }

        /// <summary>
        /// Swiping is turned off on the pager, so pages change only through tab taps or the
        /// SetCurrentItem calls in this class.
        /// </summary>
        private void InitializeViews(View view)
        {
            this.tabLayout = view.FindViewById<TabLayout>(Resource.Id.TAB_ReservationsTab);
            this.viewPager = view.FindViewById<CustomRenderers.DalvirenNonSwipeableViewPager>(Resource.Id.VIEW_ResrvationsPager);
            this.viewPager.SetPagingEnabled(false);
        }


        private void InitializeReservationModel()
        {
            // The model load runs on a thread-pool thread so OnCreateView returns at once. Later
            // UI work from the model's callbacks is sent back through RunOnUiThread or a
            // main-looper Handler.
            ThreadPool.QueueUserWorkItem(o => InitializeModel());
        }

        /// <summary>
        /// The fragment passes itself as the callback target. It subscribes to PropertyChanged
        /// before GetReservations starts, so busy-state changes from the first load are seen.
        /// </summary>
        private async void InitializeModel()
        {
             reservationViewModel = new ActiveReservationsViewModel(this, Core.Configurations.ReservationType.UpComing, "Android");
           reservationViewModel.PropertyChanged += ReservationViewModel_PropertyChanged;
            await reservationViewModel.GetReservations(true);
        }

        /// <summary>
        /// Any property change is a chance to stop the loader. Once IsBusy is false, the shared
        /// progress indicator is stopped on the UI thread, and repeated idle notifications just
        /// stop it again.
        /// </summary>
        private void ReservationViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                if (!reservationViewModel.IsBusy)
                {
                    Activity.RunOnUiThread(() => CustomProgresIndicator.Instance.StopLoader());
                }
            }
            catch (Exception ex)
            {
                Core.Helpers.CommonUtility.ReportLog(ex, this.GetType()?.Name);
                Crashes.TrackError(ex);
            }
        }

        /// <summary>
        /// Reloads after the app returns to the foreground. It shows the loader, sets
        /// IsAfterForegrounded so ReloadReservations only refreshes the upcoming data, then awaits
        /// the fetch. With a null view model the null-conditional gives a null task and awaiting it
        /// throws NullReferenceException, which the catch logs.
        /// </summary>
        public async void UpdateReservationsAfterForegrounded()
        {
            try
            {
                Activity?.RunOnUiThread(() => CustomProgresIndicator.Instance.ShowProgressIndicator(Activity, true));
                IsAfterForegrounded = true;
                    await reservationViewModel?.GetReservations(true);

            }
            catch (Exception ex)
            {
                Core.Helpers.DALVIRENLoger.WriteLine("Update reservation error occured = " + ex.StackTrace);
            }
        }

        /// <summary>
        /// Public variant of changeStatusBarColor for outside callers. It leaves the window flags
        /// alone and catches and reports any exception, such as one from a null Activity.
        /// </summary>
        public void ChangeStatusBarColor()
        {
            try
            {
                if (Build.VERSION.SdkInt < BuildVersionCodes.Lollipop) 
                    return;
                Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)(Android.Views.SystemUiFlags.LayoutFullscreen);
                Activity.Window.SetStatusBarColor(new Color(Activity.GetColor(Resource.Color.DalvirenColorCocoaBrown)));
                Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)(Android.Views.SystemUiFlags.LightStatusBar);
            }
            catch (Exception ex)
            {
                Core.Helpers.DALVIRENLoger.Write(ex.StackTrace);
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
            }
        }

        /// <summary>
        /// Reapplies localized tab titles after a language change. It reloads the strings, then
        /// updateTabs rebuilds every child fragment and the adapter. It does nothing until the
        /// background load has created the view model.
        /// </summary>
        public void UpdateTabPagerAfterLanguage ()
        {
            if (reservationViewModel != null)
            {
                langReservation = (LangReservation)DALVIRENApplication.Current.LanguageHelper.getLanguageData(new LangReservation());
                updateTabs(reservationViewModel.IsCurrentReservationsAvilable);
            }
             
        }

        /// <summary>
        /// Unlike InitializeTabPager, this creates fresh child fragments every time, so titles and
        /// contents all follow the current language and model. The four-tab layout is used only
        /// when current stays are flagged available and the current list has entries.
        /// </summary>
        private void  updateTabs(bool IsCurrentShow)
        {
            try
            {
                if (IsCurrentShow && reservationViewModel.CurrentReservations.Count > 0)
                {                    
                    upcomingReservationsFragment = new Reservations.ReservationListFragment(this.reservationViewModel, Core.Configurations.ReservationType.UpComing, this);
                    pastReservationsFragment = new Reservations.PastReservationFragment();
                    // The flag is true when the upcoming list is null or empty; for example, a
                    // LstReservations with 0 entries passes true.
                    cancelledReservationsFragment = new Reservations.CancelledReservationListFragment(this.reservationViewModel.LstReservations == null || this.reservationViewModel.LstReservations.Count == 0);
                    currentreservationFragment = new Reservations.CurrentReservationFragment(this.reservationViewModel, this);
                    // This order fixes the positions: current 0, upcoming 1, past 2, cancelled 3.
                    // The titles array below must follow the same order.
                    var fragments = new Fragment[] { currentreservationFragment, upcomingReservationsFragment, pastReservationsFragment, cancelledReservationsFragment };
                    var titles = CharSequence.ArrayFromStringArray(new[] { langReservation.Checkout_current, langReservation.Checkout_upcoming, langReservation.Checkout_past, langReservation.Checkout_cancelled });
                    reservationsTabAdapter = new Adapters.ReservationsTabAdapter(ChildFragmentManager, fragments, titles);

                }
                else
                {                   
                    upcomingReservationsFragment = new Reservations.ReservationListFragment(this.reservationViewModel, Core.Configurations.ReservationType.UpComing, this);
                    pastReservationsFragment = new Reservations.PastReservationFragment();
                    cancelledReservationsFragment = new Reservations.CancelledReservationListFragment(this.reservationViewModel.LstReservations == null || this.reservationViewModel.LstReservations.Count == 0);
                    var fragments = new Fragment[] { upcomingReservationsFragment, pastReservationsFragment, cancelledReservationsFragment };
                    var titles = CharSequence.ArrayFromStringArray(new[] { langReservation.Checkout_upcoming, langReservation.Checkout_past, langReservation.Checkout_cancelled });
                    reservationsTabAdapter = new Adapters.ReservationsTabAdapter(ChildFragmentManager, fragments, titles);
                }

                // The adapter swap is posted to the main looper because this method can be reached
                // off the UI thread; the rest of the method runs before the posted block.
                using (Handler handler = new Handler(Looper.MainLooper))
                {
                    handler.Post(() =>
                    {

                        viewPager.Adapter = reservationsTabAdapter;
                        // A limit equal to the page count (3 or 4) keeps every tab's fragment
                        // alive beside the visible one, so later UpdateDataList and refresh calls
                        // reach live pages.
                        viewPager.OffscreenPageLimit = reservationsTabAdapter.Count;
                        // SetupWithViewPager rebuilds the tabs from the adapter's titles, so it
                        // must follow each adapter replacement.
                        tabLayout.SetupWithViewPager(viewPager);
                    });

                }
                  // Each call adds another pair of TabSelected and TabUnselected handlers to
                  // tabLayout, because the method uses +=.
                  RefreshOntabSelection();

                return;
            }
            catch (Exception ex)
            {
                Core.Helpers.DALVIRENLoger.Write(ex.StackTrace);
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                return;
            }
            finally
            {
                // The finally block runs on every path, including both early returns, so the
                // loader is stopped whether the rebuild succeeded or failed.
                Activity.RunOnUiThread(() => { if (progressDialog != null && progressDialog.IsShowing && !Activity.IsFinishing) progressDialog.Dismiss(); CustomProgresIndicator.Instance.StopLoader(); });
            }
        }

       
        /// <summary>
        /// Builds the pager but reuses any child fragments that already exist, creating only the
        /// missing ones, then installs a new adapter. Unless an upcoming refresh is under way, it
        /// then asks the dashboard to show this screen when there is a current stay or any upcoming
        /// reservation.
        /// </summary>
        private void InitializeTabPager(bool IsCurrentShow)
        {
            try
            {
                
                if(upcomingReservationsFragment == null)
                {
                    upcomingReservationsFragment = new Reservations.ReservationListFragment(this.reservationViewModel, Core.Configurations.ReservationType.UpComing, this);
                }
                
                if(pastReservationsFragment == null)
                {
                    pastReservationsFragment = new Reservations.PastReservationFragment();
                }

                if(cancelledReservationsFragment == null)
                {
                    cancelledReservationsFragment = new Reservations.CancelledReservationListFragment(this.reservationViewModel.LstReservations == null || this.reservationViewModel.LstReservations.Count == 0);
                }


                // Because of the Count > 0 check, a flag saying current stays exist with an empty
                // current list still gives the three-tab layout.
                if (IsCurrentShow && reservationViewModel.CurrentReservations.Count>0)
                {
                    if(currentreservationFragment == null)
                    {
                    currentreservationFragment = new Reservations.CurrentReservationFragment(this.reservationViewModel, this);
                    }
                    var fragments = new Fragment[] { currentreservationFragment, upcomingReservationsFragment, pastReservationsFragment, cancelledReservationsFragment };
                    var titles = CharSequence.ArrayFromStringArray(new[] { langReservation.Checkout_current, langReservation.Checkout_upcoming, langReservation.Checkout_past, langReservation.Checkout_cancelled });
                    Log.Info("********", "reservation adapter newly created with current");
                    reservationsTabAdapter = new Adapters.ReservationsTabAdapter(ChildFragmentManager, fragments, titles);

                }
                else
                {
                    var fragments = new Fragment[] { upcomingReservationsFragment, pastReservationsFragment, cancelledReservationsFragment };
                    var titles = CharSequence.ArrayFromStringArray(new[] { langReservation.Checkout_upcoming, langReservation.Checkout_past, langReservation.Checkout_cancelled });
                    Log.Info("********", "reservation adapter newly created no current");
                    reservationsTabAdapter = new Adapters.ReservationsTabAdapter(ChildFragmentManager, fragments, titles);
                }

                using (Handler handler = new Handler(Looper.MainLooper))
                {
                    handler.Post(() =>
                    {

                        viewPager.Adapter = reservationsTabAdapter;
                        viewPager.OffscreenPageLimit = reservationsTabAdapter.Count;
                        tabLayout.SetupWithViewPager(viewPager);
                    });

                }
                RefreshOntabSelection();
                if (!IsUpcomingRefreshed)
                {
                    // A hard cast: a null Activity gives null and is skipped below, but a host of
                    // another type throws InvalidCastException, which the catch reports.
                    var activity = (DashboardActivity)Activity;
                    if (activity != null && reservationViewModel != null)
                    {
                        // For example, with no current stays and an upcoming list of 2 entries,
                        // the dashboard is still asked to move here.
                        if (reservationViewModel.IsCurrentReservationsAvilable || (reservationViewModel.LstReservations != null && reservationViewModel.LstReservations.Count >0))
                        {
                            activity.MoveToReserVationsFragment(true);
                        }
                    }
                }
                return;
            }
            catch (Exception ex)
            {
                Core.Helpers.DALVIRENLoger.Write(ex.StackTrace);
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                return;
            }
            finally
            {
                
                // The null-conditional lets a detached fragment stop the loader without throwing.
                Activity?.RunOnUiThread(() => CustomProgresIndicator.Instance.StopLoader());
               
            }

        }

        /// <summary>
        /// Refreshes the existing pager in place after a pull-to-refresh and picks the tab to show.
        /// With four pages it pushes new upcoming and current lists, then either drops the current
        /// tab when no current stays remain, stays on current at 0 after a current refresh, or
        /// moves to upcoming at 1. With three pages it updates upcoming and shows position 0.
        /// </summary>
        private void ChnageviewPagerSelectedFragment()
        {
            
            if (viewPager.Adapter.Count ==4)
            {
                if (upcomingReservationsFragment != null)
                    {
                        upcomingReservationsFragment.UpdateDataList(this.reservationViewModel.LstReservations);
                    }
                if (currentreservationFragment != null)
                {
                    currentreservationFragment.UpdateCurrentReservationListAfterRetrieve(this.reservationViewModel.CurrentReservations);
                }
                if (!reservationViewModel.IsCurrentReservationsAvilable)
                {
                    // RemoveCurrentRunTime posts its adapter swap, so the SetCurrentItem below
                    // acts on the four-page adapter before the three-page one replaces it.
                    RemoveCurrentRunTime();
                    viewPager.SetCurrentItem(0, true);
                }
                else if(IsCurrentRefreshed)
                {
                    viewPager.SetCurrentItem(0, true);
                }
                else
                {
                    viewPager.SetCurrentItem(1, true);
                }
            }
            else
            {
                if (upcomingReservationsFragment != null)
                {
                    upcomingReservationsFragment.UpdateDataList(this.reservationViewModel.LstReservations);
                }
                viewPager.SetCurrentItem(0, true);
            }
        }

        /// <summary>
        /// Pushes the latest upcoming list into the existing tab without rebuilding the pager and
        /// clears both one-shot flags. If the upcoming fragment does not exist yet, both flags stay
        /// set for a later reload.
        /// </summary>
        private void UpdateUpcmoingDataListAfterPayment()
        {
            if (upcomingReservationsFragment != null)
            {
                IsPaymentRefreshed = false;
                IsAfterForegrounded = false;
                upcomingReservationsFragment.UpdateDataList(this.reservationViewModel.LstReservations);
            }
        }


        /// <summary>
        /// Bolds the selected tab's title and resets the one left to normal. It reaches into
        /// TabLayout's own view tree: child 0 is taken as the strip of tab views, and child 1 of
        /// each tab view as its TextView. The null checks skip styling when a tab view or its text
        /// child is not of the expected type.
        /// </summary>
        private void RefreshOntabSelection()
        {
            tabLayout.TabSelected += (sender, e) =>
            {
                var tab = e.Tab;
                if (tab != null)
                {
                    var view = (tabLayout.GetChildAt(0) as LinearLayout).GetChildAt(tab.Position) as LinearLayout;
                    if (view != null)
                    {
                        var childView = view.GetChildAt(1) as TextView;
                        if (childView != null)
                        {
                            childView.SetTypeface(null, TypefaceStyle.Bold);
                        }
                    }
                }
            };

            tabLayout.TabUnselected += (sender, args) =>
            {
                var tab = args.Tab;
                if (tab != null)
                {
                    var view = (tabLayout.GetChildAt(0) as LinearLayout).GetChildAt(tab.Position) as LinearLayout;
                    if (view != null)
                    {
                        var childView = view.GetChildAt(1) as TextView;
                        if (childView != null)
                        {
                            childView.SetTypeface(null, TypefaceStyle.Normal);
                        }
                    }
                }
            };
        }

        /// <summary>
        /// Rebuilds a three-tab pager without the current tab, reusing existing upcoming, past and
        /// cancelled fragments. currentreservationFragment keeps its reference, so
        /// GetSaflokKeysList and SaflokFilesDetails still reach it.
        /// </summary>
        private void RemoveCurrentRunTime()
        {
            if (upcomingReservationsFragment == null)
            {
                upcomingReservationsFragment = new Reservations.ReservationListFragment(this.reservationViewModel, Core.Configurations.ReservationType.UpComing, this);
            }

            if (pastReservationsFragment == null)
            {
                pastReservationsFragment = new Reservations.PastReservationFragment();
            }

            if (cancelledReservationsFragment == null)
            {
                cancelledReservationsFragment = new Reservations.CancelledReservationListFragment(this.reservationViewModel.LstReservations == null || this.reservationViewModel.LstReservations.Count == 0);
            }
            var fragments = new Fragment[] { upcomingReservationsFragment, pastReservationsFragment, cancelledReservationsFragment };
            var titles = CharSequence.ArrayFromStringArray(new[] { langReservation.Checkout_upcoming, langReservation.Checkout_past , langReservation.Checkout_cancelled});
            reservationsTabAdapter = new Adapters.ReservationsTabAdapter(ChildFragmentManager, fragments, titles);

            using (Handler handler = new Handler(Looper.MainLooper))
            {
                handler.Post(() =>
                {

                    viewPager.Adapter = reservationsTabAdapter;
                    viewPager.OffscreenPageLimit = reservationsTabAdapter.Count;
                    tabLayout.SetupWithViewPager(viewPager);
                });

            }
        }

        /// <summary>
        /// Only recolors the status bar. Unlike the two other styling methods, it has no API-level
        /// check and changes no window flags.
        /// </summary>
        public void UpdateStausBarColor()
        {
            Activity.Window.SetStatusBarColor(new Color(Activity.GetColor(Resource.Color.DalvirenColorCocoaBrown)));
        }

        
        /// <summary>
        /// Success callback from the view model. It adopts the view model passed in, if any, stops
        /// the loader, then reloads. ReloadReservations sits after the try/finally, so it runs even
        /// if the logging throws, and it moves its own work to the UI thread.
        /// </summary>
        public void DidReceiveSuccess(Core.Configurations.ReservationType reservationType, ActiveReservationsViewModel viewModel= null)
        {
            try
            {
                Core.Helpers.DALVIRENLoger.WriteLine("************************************* ---------, DidReceiveSuccess - Upcoming");
                Core.Helpers.DALVIRENLoger.WriteLine("************************************* ---------, Reservation Type" + reservationType.ToString());

                // A null argument keeps the view model already held.
                if (viewModel != null)
                    this.reservationViewModel = viewModel;
                
            }
            catch (Exception ex)
            {
                Core.Helpers.DALVIRENLoger.WriteLine(ex.StackTrace);
            }
            finally
            {
                Core.Helpers.DALVIRENLoger.WriteLine("*************Crashing finally1");
                Activity?.RunOnUiThread(() => { CustomRenderers.DalvirenProgressIndicator.Instance?.StopLoader(); });
                Core.Helpers.DALVIRENLoger.WriteLine("*************Crashing finally2");
            }
            ReloadReservations(reservationType);

        }

        /// <summary>
        /// Hands both the upcoming and current lists to the app's notification helper, together
        /// with the host activity; ScheduleAfterUnmutingPref uses the same path.
        /// </summary>
        public void ScheduleNotifications(List<List<Core.Models.Reservation>> list, List<Core.Models.CurrentReservation> currentReservationsList)
        {
            DalvirenAndroidNotificationHelper.Current.ScheduleNotificationsForReservations(list, Activity, currentReservationsList);
        }
        /// <summary>
        /// Main refresh path, run on the UI thread and acting only for the upcoming type. With
        /// current stays available, a refreshed four-page pager is updated and re-selected, an
        /// existing four-page pager just gets new lists, and otherwise the pager is built. Without
        /// them, the upcoming, payment and foreground flags are checked in that order and the first
        /// one set wins; with none set, the three-tab pager is built. Notifications are then
        /// rescheduled and the past and cancelled tabs refreshed.
        /// </summary>
        public void ReloadReservations(Core.Configurations.ReservationType reservationType)
        {
            Activity?.RunOnUiThread(() =>
            {
                try
                {
                    if (reservationType.Equals(Core.Configurations.ReservationType.UpComing))
                    {
                        if (this.reservationViewModel != null && this.reservationViewModel.IsCurrentReservationsAvilable)
                        {
                            // A count above 3 means the four-tab layout, with the current tab at
                            // position 0.
                            if (IsUpcomingRefreshed && viewPager !=null && viewPager.Adapter != null && viewPager.Adapter.Count >3)
                            {
                                ChnageviewPagerSelectedFragment();

                            }
                            else if (upcomingReservationsFragment != null && (viewPager?.Adapter.Count > 3 || viewPager?.Adapter.Count >4))
                            {
                                if (viewPager.Adapter.Count > 3)
                                {
                                    // In the four-page layout currentreservationFragment is the
                                    // page at position 0, so it gets the fresh current list before
                                    // upcoming is updated.
                                    currentreservationFragment.CurrentReservationListUpdateAfterRetrieve(this.reservationViewModel.CurrentReservations);
                                }

                                upcomingReservationsFragment.UpdateDataList(this.reservationViewModel.LstReservations);

                            }
                            else
                            {
                                // Reached on the first load and when current stays have just
                                // appeared under a three-page pager, which is rebuilt here with
                                // four pages.
                                InitializeTabPager(this.reservationViewModel.IsCurrentReservationsAvilable);
                            }
                        }
                        else if (IsUpcomingRefreshed)
                        {
                            // With three pages this only updates the upcoming list. With four
                            // pages it drops the current tab, since current stays are not
                            // available on this branch.
                            if (viewPager != null && viewPager.Adapter != null)
                            {
                                ChnageviewPagerSelectedFragment();
                            }
                        }
                        else if (IsPaymentRefreshed)
                        {
                            if (viewPager != null && viewPager.Adapter != null)
                            {
                                // Payment-driven and foreground-driven reloads share this path,
                                // which also clears both flags.
                                UpdateUpcmoingDataListAfterPayment();
                            }
                        }
                        else if(IsAfterForegrounded)
                        {
                            if (viewPager != null && viewPager.Adapter != null)
                            {
                                UpdateUpcmoingDataListAfterPayment();
                            }
                        }
                        else
                        {
                            // False because this branch is reached only when current stays are not
                            // available, which gives the three-tab layout.
                            InitializeTabPager(false);
                        }

                        // Runs after whichever branch above was taken, so every upcoming reload
                        // also reschedules notifications. An exception here or earlier in the
                        // block is caught and logged, and the remaining refresh calls are skipped.
                        ScheduleNotifications(this.reservationViewModel.LstReservations,reservationViewModel.CurrentReservations);
                        pastReservationsFragment?.RefreshReservations();
                        cancelledReservationsFragment?.RefreshReservations();
                    }
                }
                catch (Exception ex)
                {
                    Core.Helpers.DALVIRENLoger.WriteLine("ReloadReservations= "+ex.StackTrace);
                }
            });
        }

        /// <summary>
        /// Marks the next upcoming reload as a pull-to-refresh. It also clears any pending
        /// current-refresh choice, so ChnageviewPagerSelectedFragment lands on the upcoming tab at
        /// position 1 in the four-tab layout.
        /// </summary>
        public void UpdateIsUpComingRefresh(Core.Configurations.ReservationType reservationType)
        {
            if (reservationType.Equals(Core.Configurations.ReservationType.UpComing))
            {
                IsCurrentRefreshed = false;
                IsUpcomingRefreshed = true;
            }
        }

        /// <summary>
        /// Sets the flag for any reservation type, which keeps the current tab selected when the
        /// next four-page refresh runs.
        /// </summary>
        public void UpdateIsCurrentRefresh(Core.Configurations.ReservationType reservationType)
        {
            IsCurrentRefreshed = true;
        }

        public void ReplaceCurrentFragment(Android.Support.V4.App.Fragment frgament)
        {
        }

        /// <summary>
        /// Marks the next upcoming reload as payment-driven, so ReloadReservations only pushes new
        /// data into the existing upcoming tab.
        /// </summary>
        public void UpdateRecyclerViewAfterRefresh(Core.Configurations.ReservationType reservationType)
        {
            if (reservationType.Equals(Core.Configurations.ReservationType.UpComing))
            {
                IsPaymentRefreshed = true;
            }
        }

        /// <summary>
        /// Routes a notification tap to the matching tab and child screen. It first pops dashboard
        /// fragments until this one is on top, then branches on the expected value; values it does
        /// not recognise change nothing. In four-tab mode current is 0 and upcoming 1, in three-tab
        /// mode upcoming is 0, so the current-stay branches act only when more than 3 pages exist.
        /// </summary>
        public void MoveToNotificationRespectedFragment(string expected, string pmsResId, string requestIdKey, string commentId, string PostCommentDeletedData)
        {

            try
            {
                if (!(Activity.SupportFragmentManager.FindFragmentById(Resource.Id.DASHBOARD_FrameLayout) is ReservationsFragment))
                {
                    // Each pass removes the top fragment with CommitNow, so the next
                    // FindFragmentById call already sees the result. The loop ends once this
                    // fragment is on top.
                    while (true)
                    {
                        var currentFragment = Activity.SupportFragmentManager.FindFragmentById(Resource.Id.DASHBOARD_FrameLayout);
                        var transaction = Activity.SupportFragmentManager.BeginTransaction();
                        if (currentFragment is ReservationsFragment)
                            break;

                        if (currentFragment != null)
                        {
                            transaction.Remove(currentFragment);
                            transaction.CommitNow();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Core.Helpers.DALVIRENLoger.WriteLine($"Exception Occured{ex.Message}");
            }


            Core.Helpers.DALVIRENLoger.WriteLine("Notification>>>>>>> ReservationFragment.MoveToNotificationRespectedFragment");
            // This comparison is outside the try, so a null expected value throws from this
            // method.
            if (expected.Equals("UpcomingDetails"))
            {
                Core.Helpers.DALVIRENLoger.WriteLine("Notification>>>>>>> UpcomingDetails ReservationFragment.MoveToNotificationRespectedFragment");
                DalvirenNotification dalvirenNotification = new DalvirenNotification();
                dalvirenNotification.DalvirenNotificationType = Core.Configurations.NotificationType.GetReservation;
                dalvirenNotification.PmsId = pmsResId;
                // A null navigation result goes to ShowErorMessage instead of switching tabs.
                DalvirenNavigation dalvirenNavigation = DalvirenNotificationManager.Instance.GetNotificationNavigation(dalvirenNotification);
                if (dalvirenNavigation != null)
                {
                    if (viewPager != null && viewPager.Adapter != null && viewPager.Adapter.Count > 3)
                    {
                        // SetScrollPosition moves the tab indicator and SetCurrentItem the page;
                        // both use the same index so they stay in line.
                        tabLayout.SetScrollPosition(1, 0f, true);
                        viewPager.SetCurrentItem(1, true);
                        if (upcomingReservationsFragment != null && expected.Equals("UpcomingDetails"))
                        {
                            upcomingReservationsFragment.MoveToNotificationUpcomingDetailFragment(pmsResId);
                        }

                    }

                    else if (viewPager != null && viewPager.Adapter != null && viewPager.Adapter.Count > 2)
                    {
                        // In the three-tab layout upcoming sits at position 0.
                        tabLayout.SetScrollPosition(0, 0f, true);
                        viewPager.SetCurrentItem(0, true);
                        if (upcomingReservationsFragment != null && expected.Equals("UpcomingDetails"))
                        {
                            upcomingReservationsFragment.MoveToNotificationUpcomingDetailFragment(pmsResId);
                        }
                    }
                }
                else
                {
                    ShowErorMessage();
                }

            }
            else if (expected.Equals("ReportDefect"))
            {

                if (viewPager != null && viewPager.Adapter != null && viewPager.Adapter.Count > 3)
                {
                    tabLayout.SetScrollPosition(0, 0f, true);
                    viewPager.SetCurrentItem(0, true);
                    if (currentreservationFragment != null)
                    {
                        // Passes the request id and the current stay that the notification manager
                        // finds for pmsResId.
                        currentreservationFragment.MoveToNotificationReportDefectFragment(requestIdKey, DalvirenNotificationManager.Instance.GetCurrentReservation(pmsResId));
                    }
                }
            }
            else if (expected.Equals("RequestService"))
            {
                Core.Helpers.DALVIRENLoger.WriteLine("Notification>>>>>>> RequestService viewPager == " + viewPager?.ToString());
                Core.Helpers.DALVIRENLoger.WriteLine("Notification>>>>>>> RequestService viewPager Adapter == " + viewPager?.Adapter?.ToString());
                Core.Helpers.DALVIRENLoger.WriteLine("Notification>>>>>>> RequestService viewPager Adapter Count== " + viewPager?.Adapter?.Count.ToString());
                if (viewPager != null && viewPager.Adapter != null && viewPager.Adapter.Count > 3)
                {
                    tabLayout.SetScrollPosition(0, 0f, true);
                    viewPager.SetCurrentItem(0, true);
                    if (currentreservationFragment != null)
                    {
                        currentreservationFragment.MoveToNotificationRequestFragment(requestIdKey, DalvirenNotificationManager.Instance.GetCurrentReservation(pmsResId));
                    }
                }
                else
                {
                    Core.Helpers.DALVIRENLoger.WriteLine("Notification>>>>>>> RequestService else part null adapter " );
                }
            }
            else if (expected.Equals("CurrentReservation"))
            {


                DalvirenNotification dalvirenNotification = new DalvirenNotification();
                dalvirenNotification.DalvirenNotificationType = Core.Configurations.NotificationType.CurrentReservation;
                dalvirenNotification.PmsId = pmsResId;
                DalvirenNavigation dalvirenNavigation = DalvirenNotificationManager.Instance.GetNotificationNavigation(dalvirenNotification);

                // Only selects the current tab; no child screen is opened for this case.
                if (viewPager != null && viewPager.Adapter != null && viewPager.Adapter.Count > 3)
                {
                    tabLayout.SetScrollPosition(0, 0f, true);
                    viewPager.SetCurrentItem(0, true);
                }
            }
            else if (expected.Equals("PersonalChat"))
            {
                Core.Helpers.DALVIRENLoger.WriteLine("Notification>>>>>>> PersonalChat viewPager == " + viewPager?.ToString());
                Core.Helpers.DALVIRENLoger.WriteLine("Notification>>>>>>> PersonalChat viewPager Adapter == " + viewPager?.Adapter?.ToString());
                Core.Helpers.DALVIRENLoger.WriteLine("Notification>>>>>>> PersonalChat viewPager Adapter Count== " + viewPager?.Adapter?.Count.ToString());
                if (viewPager != null && viewPager.Adapter != null && viewPager.Adapter.Count > 3)
                {
                    tabLayout.SetScrollPosition(0, 0f, true);
                    viewPager.SetCurrentItem(0, true);
                    if (currentreservationFragment != null)
                    {
                        currentreservationFragment.MoveToNotificationPrivateMessagingFragment(requestIdKey, DalvirenNotificationManager.Instance.GetCurrentReservation(pmsResId));
                    }
                }
                else
                {
                    Core.Helpers.DALVIRENLoger.WriteLine("Notification>>>>>>> PersonalChat else part null adapter ");
                }
            }
            else if (expected.Equals("SocialWall"))
            {
                Core.Helpers.DALVIRENLoger.WriteLine("Notification>>>>>>> SocialWall viewPager == " + viewPager?.ToString());
                Core.Helpers.DALVIRENLoger.WriteLine("Notification>>>>>>> SocialWall viewPager Adapter == " + viewPager?.Adapter?.ToString());
                Core.Helpers.DALVIRENLoger.WriteLine("Notification>>>>>>> SocialWall viewPager Adapter Count== " + viewPager?.Adapter?.Count.ToString());
                if (viewPager != null && viewPager.Adapter != null && viewPager.Adapter.Count > 3)
                {
                    tabLayout.SetScrollPosition(0, 0f, true);
                    viewPager.SetCurrentItem(0, true);
                    if (currentreservationFragment != null)
                    {
                        // Looks the stay up by reservation ids instead of the pms id, and also
                        // forwards the comment id and the deleted-comment data.
                        currentreservationFragment.MoveToSocialWallFragment(requestIdKey, DalvirenNotificationManager.Instance.GetCurrentReservationFromReservationIds(pmsResId), commentId, PostCommentDeletedData);
                    }
                }
                else
                {
                    Core.Helpers.DALVIRENLoger.WriteLine("Notification>>>>>>> SocialWall else part null adapter ");
                }
            }

        }

        private void ShowErorMessage()
        {
        }

        /// <summary>
        /// Handler for the failure dialog's OK action; it hides the dialog when one has been
        /// assigned.
        /// </summary>
        private void OnFailureOkClik(object sender, EventArgs e)
        {
            if (failureDialog != null)
                failureDialog.HideDialog();
        }

        /// <summary>
        /// Reschedules notifications from the model's lists; with no model, both arguments are
        /// null.
        /// </summary>
        public void ScheduleAfterUnmutingPref()
        {
            ScheduleNotifications(reservationViewModel?.LstReservations, reservationViewModel?.CurrentReservations);
        }

        /// <summary>
        /// Pops back to this fragment only when a mobile-key unlock, settings or count screen is on
        /// top of the dashboard container. It uses the same removal loop as notification routing,
        /// and any other top fragment is left alone.
        /// </summary>
        public void RemoveMobileKeyFragments()
        {
            try
            {
                if (Activity.SupportFragmentManager.FindFragmentById(Resource.Id.DASHBOARD_FrameLayout) is MobileKey.MobileKeyUnlockingRequestFragment
                    || Activity.SupportFragmentManager.FindFragmentById(Resource.Id.DASHBOARD_FrameLayout) is MobileKey.MobileKeySettingsFragment
                    || Activity.SupportFragmentManager.FindFragmentById(Resource.Id.DASHBOARD_FrameLayout) is MobileKey.MobileKeyCountFragment)
                {
                    while (true)
                    {
                        var currentFragment = Activity.SupportFragmentManager.FindFragmentById(Resource.Id.DASHBOARD_FrameLayout);
                        var transaction = Activity.SupportFragmentManager.BeginTransaction();
                        if (currentFragment is ReservationsFragment)
                            break;

                        if (currentFragment != null)
                        {
                            transaction.Remove(currentFragment);
                            transaction.CommitNow();
                        }
                    }


                }
            }
            catch (Exception ex)
            {
                Core.Helpers.DALVIRENLoger.WriteLine($"Exception Occured{ex.Message}");
            }
        }
        /// <summary>
        /// Same pop-back as RemoveMobileKeyFragments, triggered by the other family of key request,
        /// settings and count screens.
        /// </summary>
        public void RemoveSafflokMobileKeyFragments()
        {
            try
            {
                if (Activity.SupportFragmentManager.FindFragmentById(Resource.Id.DASHBOARD_FrameLayout) is SafflokMobileKey.SafflockMobileKeyRequestFragment
                    || Activity.SupportFragmentManager.FindFragmentById(Resource.Id.DASHBOARD_FrameLayout) is SafflokMobileKey.SafflockKeySettingsFragment
                    || Activity.SupportFragmentManager.FindFragmentById(Resource.Id.DASHBOARD_FrameLayout) is SafflokMobileKey.SafflockMobileKeyCountFragment)
                {
                    while (true)
                    {
                        var currentFragment = Activity.SupportFragmentManager.FindFragmentById(Resource.Id.DASHBOARD_FrameLayout);
                        var transaction = Activity.SupportFragmentManager.BeginTransaction();
                        if (currentFragment is ReservationsFragment)
                            break;

                        if (currentFragment != null)
                        {
                            transaction.Remove(currentFragment);
                            transaction.CommitNow();
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                Core.Helpers.DALVIRENLoger.WriteLine($"Exception Occured{ex.Message}");
            }
        }
        /// <summary>
        /// Same pop-back, triggered when a home-feed or social profile screen is on top of the
        /// dashboard container.
        /// </summary>
        public void RemoveSocialWallFragments()
        {
            try
            {
                if (Activity.SupportFragmentManager.FindFragmentById(Resource.Id.DASHBOARD_FrameLayout) is HomeFeed.HomeFeedRootFragment
                    || Activity.SupportFragmentManager.FindFragmentById(Resource.Id.DASHBOARD_FrameLayout) is HomeFeed.HomeFeedReportFragment
                    || Activity.SupportFragmentManager.FindFragmentById(Resource.Id.DASHBOARD_FrameLayout) is HomeFeed.HomeFeedPostDetailFragment
                    || Activity.SupportFragmentManager.FindFragmentById(Resource.Id.DASHBOARD_FrameLayout) is HomeFeed.HomeFeedViewImagesListFragment
                    || Activity.SupportFragmentManager.FindFragmentById(Resource.Id.DASHBOARD_FrameLayout) is SocialWall.SocialUserProfileFragment)
                {
                    while (true)
                    {
                        var currentFragment = Activity.SupportFragmentManager.FindFragmentById(Resource.Id.DASHBOARD_FrameLayout);
                        var transaction = Activity.SupportFragmentManager.BeginTransaction();
                        if (currentFragment is ReservationsFragment)
                            break;

                        if (currentFragment != null)
                        {
                            transaction.Remove(currentFragment);
                            transaction.CommitNow();
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                Core.Helpers.DALVIRENLoger.WriteLine($"Exception Occured{ex.Message}");
            }
        }



        #region AssaMobile
        /// <summary>
        /// Refreshes the mobile-key endpoint and reloads its keys only when an endpoint is set up.
        /// A null key manager or a missing endpoint makes this a no-op, and any exception is
        /// logged.
        /// </summary>
        public void UpDateEndPoint()
        {
            try
            {
                if (DALVIRENApplication.Current.assaMobiKeys?.IsEndpointSetup == true)
                {
                    DALVIRENApplication.Current.assaMobiKeys?.UpdateEndpoint();
                    DALVIRENApplication.Current.assaMobiKeys?.ReloadKeys();
                }
            }
            catch (Exception ex)
            {

                DALVIREN.Core.Helpers.DALVIRENLoger.WriteLine("UpDateEndPoint fails  " + ex.Message);
            }

        }

        /// <summary>
        /// Returns false both when no endpoint is set up and when the key manager is null.
        /// </summary>
        public bool IsEndPointActive()
        {
            return DALVIRENApplication.Current.assaMobiKeys?.IsEndpointSetup ?? false;
        }

        /// <summary>
        /// Returns null when the key manager is null.
        /// </summary>
        public List<string> ListMobileKeys()
        {
            return DALVIRENApplication.Current.assaMobiKeys?.GetKeyCardNumbersList();
        }

        /// <summary>
        /// Delegates to the current-stay tab and returns null when that fragment has not been
        /// created.
        /// </summary>
        public List<string>GetSaflokKeysList()
        {
            return currentreservationFragment?.GetSaflokKeysList();
        }

        public List<string>SaflokFilesDetails()
        {
            return currentreservationFragment?.SaflokFilesDetails();
        }

        public string DeviceId()
        {
            return DALVIRENApplication.Current.GetDeviceId();
        }

        /// <summary>
        /// Like UpDateEndPoint, but onSuccess runs before the update and reload, so success is
        /// signalled because an endpoint exists, not because the update worked. A null onSuccess
        /// throws, is caught, and the update is skipped.
        /// </summary>
        public void UpDateEndPoint(Action onSuccess)
        {
            try
            {
                if (DALVIRENApplication.Current.assaMobiKeys?.IsEndpointSetup == true)
                {
                    onSuccess.Invoke();
                    DALVIRENApplication.Current.assaMobiKeys?.UpdateEndpoint();
                    DALVIRENApplication.Current.assaMobiKeys?.ReloadKeys();
                }
            }
            catch (Exception ex)
            {

                DALVIREN.Core.Helpers.DALVIRENLoger.WriteLine("UpDateEndPoint fails  " + ex.Message);
            }
        }

        /// <summary>
        /// This throws if assaMobiKeys is null.
        /// </summary>
        public void InitializeEndPoint(string invitationCode, Action onSuccess, Action<int, string> onFailure)
        {

            // The failure callback logs, then reports the error code's ordinal (0 when there is no
            // code) with the exception message. onFailure may be null; onSuccess is invoked
            // without a check.
            DALVIRENApplication.Current.assaMobiKeys.SetupEndpoint(invitationCode, () =>
                                 {
                                     onSuccess.Invoke();
                                 }, ex =>
                                 {
                                     DisplayOnFailureMobileKeyAction(ex);
                                     onFailure?.Invoke(ex.ErrorCode?.Ordinal() ?? 0, ex.Message);
                                 });

        }

        /// <summary>
        /// Writes a fixed log line only; the exception's details are not recorded.
        /// </summary>
        private void DisplayOnFailureMobileKeyAction(MobileKeysException exception)
        {
            DALVIREN.Core.Helpers.DALVIRENLoger.WriteLine("UpDateEndPoint fails");

        }

        public void ShowGoGreen(GetGoGreenOutput goGreenOutput)
        {
           
        }

        /// <summary>
        /// Builds the device description from a fixed platform string, the device name reported by
        /// Xamarin.Essentials and the app's device id.
        /// </summary>
        public DALVIRENDeviceInformation DeviceInformation()
        {
            return new DALVIRENDeviceInformation
            {
                DeviceType = "Android",
                DeviceName = Xamarin.Essentials.DeviceInfo.Name,
                DeviceId = DALVIRENApplication.Current.GetDeviceId()
            };
        }

        /// <summary>
        /// Reports the selected tab as a screen view. When current stays are available, positions 1
        /// to 3 are upcoming, past and cancelled, and any other position counts as current.
        /// Otherwise 0 to 2 are upcoming, past and cancelled, and any other position, such as -1
        /// with no tab selected, reports nothing.
        /// </summary>
        public void CallAnalyticsEvent()
        {
            try
            {
                if (reservationViewModel?.IsCurrentReservationsAvilable == true)
                {
                    if (tabLayout?.SelectedTabPosition == 1)
                    {
                        AdobeAnalytics.GetInstance().TrackScreen(AdobeAnalytics.ScreenNames.RESERVATIONS_UPCOMING);
                    }
                    else if (tabLayout?.SelectedTabPosition == 2)
                    {
                        AdobeAnalytics.GetInstance().TrackScreen(AdobeAnalytics.ScreenNames.RESERVATIONS_PAST);
                    }
                    else if (tabLayout?.SelectedTabPosition == 3)
                    {
                        AdobeAnalytics.GetInstance().TrackScreen(AdobeAnalytics.ScreenNames.RESERVATIONS_CANCELLED);
                    }
                    else
                    {
                        AdobeAnalytics.GetInstance().TrackScreen(AdobeAnalytics.ScreenNames.RESERVATIONS_CURRENT);
                    }
                }
                else
                {
                    if (tabLayout?.SelectedTabPosition == 0)
                    {
                        AdobeAnalytics.GetInstance().TrackScreen(AdobeAnalytics.ScreenNames.RESERVATIONS_UPCOMING);
                    }
                    else if (tabLayout?.SelectedTabPosition == 1)
                    {
                        AdobeAnalytics.GetInstance().TrackScreen(AdobeAnalytics.ScreenNames.RESERVATIONS_PAST);
                    }
                    else if (tabLayout?.SelectedTabPosition == 2)
                    {
                        AdobeAnalytics.GetInstance().TrackScreen(AdobeAnalytics.ScreenNames.RESERVATIONS_CANCELLED);
                    }
                }
            }
            catch (Exception ex)
            {

                Core.Helpers.DALVIRENLoger.WriteLine(ex.StackTrace);
            }



        }


        public bool IsSaflokEndPointActive()
        {
            return false;
        }
        #endregion
    }
}
