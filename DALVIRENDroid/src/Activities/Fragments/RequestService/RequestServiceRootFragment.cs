/*
 * Hosts the request-service screen for one reservation: a title bar with a back icon and two tabs,
 * the service list and the request status list, in a pager that does not swipe. OnCreateView
 * creates the RequestServiceViewModel that both tabs share. InitializeData then loads room
 * services asynchronously behind a progress indicator. The tab pager is built only on success;
 * otherwise an error dialog leads back out of the screen. The list tab reports placed requests
 * through MoveToStatusList, which selects the status tab and tells that page to redraw. The
 * dashboard's bottom tab bar is hidden on resume and shown again on stop.
 */
using Android.OS;
using Android.Support.Design.Widget;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Core.Models.Inpute;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.ViewModels.RequestServiceModule;
using DALVIREN.Droid.Adapters;
using DALVIREN.Droid.CustomRenderers;
using System;
using static DALVIREN.Core.Models.CopyWriteModels.LangModel;

namespace DALVIREN.Droid.Activities.Fragments.RequestService
{
    public class RequestServiceRootFragment : DalvirenBaseFragment, IUpdateRequestServiceRoot
    {
        private Android.App.AlertDialog progressDialog;
        DalvirenCustomTextView TitleView;
        ImageView BackButton;
        private TabLayout tabLayout;
        private DalvirenNonSwipeableViewPager viewPager;
        private RequestServiceViewModel requestServiceViewModel;
        private CurrentReservation SelectedCurrentReservation;
        /// <summary>
        /// Cached language bundle used for the title, tab texts and error dialog.
        /// SetCopyRightLanguage refreshes it from the view model.
        /// </summary>
        LangRequestService langRequestService;
        VoucherTabsAdapter voucherTabsAdapter;
        DalvirenSuccessDialog failureDialog;
        /// <summary>
        /// The reservation is kept and handed to the view model and the list tab.
        /// </summary>
        public RequestServiceRootFragment(CurrentReservation currentReservation)
        {
            SelectedCurrentReservation = currentReservation;
        }
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.request_service_root_fragment, null);

            // Created in OnCreateView, so each new view gets a fresh view model and a fresh
            // room-service load.
            requestServiceViewModel = new RequestServiceViewModel(null, SelectedCurrentReservation);
            this.langRequestService = requestServiceViewModel.Language;
            // Language changes retitle the header and both tabs.
            requestServiceViewModel.LanguageBundleChanged += (c) =>
            {
                SetCopyRightLanguage();
            };
            InitializeViews(view);
            InitializeData();
            ChangeStatusBarColor();
            return view;
        }
        private void ChangeStatusBarColor()
        {
            if (Android.OS.Build.VERSION.SdkInt < Android.OS.BuildVersionCodes.Lollipop)
            {
                return;
            }

            Activity.Window.ClearFlags(Android.Views.WindowManagerFlags.TranslucentStatus);
            Activity.Window.AddFlags(Android.Views.WindowManagerFlags.DrawsSystemBarBackgrounds);
            Activity.Window.DecorView.SystemUiVisibility = (Android.Views.StatusBarVisibility)(Android.Views.SystemUiFlags.LayoutFullscreen);
            Activity.Window.SetStatusBarColor(new Android.Graphics.Color(Activity.GetColor(Resource.Color.white_color_old)));
            // This assignment replaces the LayoutFullscreen value set above. The window ends up
            // with only LightStatusBar, which gives dark status icons on the white bar.
            Activity.Window.DecorView.SystemUiVisibility = (Android.Views.StatusBarVisibility)(Android.Views.SystemUiFlags.LightStatusBar);

        }
        private void InitializeViews(View view)
        {
            TitleView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.actionbar_text_view);
            BackButton = view.FindViewById<ImageView>(Resource.Id.back_imageview);
            tabLayout = view.FindViewById<TabLayout>(Resource.Id.tabs);
            viewPager = view.FindViewById<DalvirenNonSwipeableViewPager>(Resource.Id.viewpager);
            BackButton = view.FindViewById<ImageView>(Resource.Id.back_imageview);
            BackButton.Clickable = true;

            // Detach removes this fragment's view but keeps the fragment in the manager.
            BackButton.Click += (s, e) =>
            {
                var transaction = this.Activity.SupportFragmentManager.BeginTransaction();
                transaction.Detach(this);
                transaction.Commit();
            };

        }

        /// <summary>
        /// Because this is async void, OnCreateView returns at the first await and the rest runs
        /// when the load completes. The loader is stopped whatever the result, and only then does
        /// the code choose between the tabs and the failure dialog.
        /// </summary>
        private async void InitializeData()
        {
            Activity.RunOnUiThread(() =>
            {
                DalvirenProgressIndicator.Instance.ShowProgressIndicator(this.Activity, true);
            });

            // Only a true result builds the tabs; false leads to the error dialog.
            bool isSucess = await requestServiceViewModel.GetRoomServices();

            Activity.RunOnUiThread(() =>
            {

                DalvirenProgressIndicator.Instance.StopLoader();

            });
            if (isSucess)
            {
                InitializeTabPager();
            }
            else
            {
                ShowFailureDialog();
            }


        }

        private void ShowFailureDialog()
        {
            // The OK handler hides the dialog and then leaves the screen.
            failureDialog = new DalvirenSuccessDialog(Activity, langRequestService.Unexpected_error_popup_title, langRequestService.Unexpected_error_popup_message, OnFailureOkClik);
            failureDialog.ShowDialog();
        }
        private void OnFailureOkClik(object sender, EventArgs e)
        {
            if (failureDialog != null)
            {
                failureDialog.HideDialog();
            }
            OnBackClicked();
        }

        /// <summary>
        /// Uses the same detach as the back icon.
        /// </summary>
        private void OnBackClicked()
        {
            var fragmentTransaction = this.Activity.SupportFragmentManager.BeginTransaction();
            fragmentTransaction.Detach(this);
            fragmentTransaction.Commit();
        }

        void InitializeTabPager()
        {
            TitleView.Text = this.langRequestService.Request_service_title;
            BackButton.Clickable = true;

            BackButton.Click += (s, e) =>
            {
                var transaction = this.Activity.SupportFragmentManager.BeginTransaction();
                transaction.Detach(this);
                transaction.Commit();
            };


            // The list page gets this fragment as IUpdateRequestServiceRoot so it can call
            // MoveToStatusList. The list is page 0 and the status list is page 1, and
            // MoveToStatusList and SetCopyRightLanguage both rely on that order.
            Fragment RequestServiceListPage = new RequestServiceListFragment(requestServiceViewModel, SelectedCurrentReservation, this);
            Fragment RequestServiceStatusListPage = new RequestServiceStausListFragment(requestServiceViewModel);
            Fragment[] VoucherPages = new Fragment[] { RequestServiceListPage, RequestServiceStatusListPage };
            // Tab titles follow the same order as the pages.
            Java.Lang.ICharSequence[] VoucherTabTitlle = Android.Runtime.CharSequence.ArrayFromStringArray(new string[]{this.langRequestService.Request_service_status_empty_services, this.langRequestService.Request_service_status_empty_status});

            // ChildFragmentManager ties the page fragments to this fragment rather than to the
            // activity.
            voucherTabsAdapter = new VoucherTabsAdapter(ChildFragmentManager, VoucherPages, VoucherTabTitlle); ;
            viewPager.Adapter = voucherTabsAdapter;
            viewPager.Adapter.NotifyDataSetChanged();
            // SetupWithViewPager creates one tab per adapter page and takes the tab titles from
            // the adapter.
            tabLayout.SetupWithViewPager(viewPager);

        }
        public void MoveToStatusList()
        {

            // Does nothing until the pager exists and has more than one child. ChildCount counts
            // attached page views, not adapter pages.
            if (viewPager != null && viewPager.ChildCount > 1)
            {

                // Moves the tab indicator to tab 1 at offset 0 and scrolls the pager there
                // smoothly.
                tabLayout.SetScrollPosition(1, 0f, true);
                viewPager.SetCurrentItem(1, true);
                // The type check guards the cast in case page 1 is not the status fragment.
                if (voucherTabsAdapter.GetItem(1) is RequestServiceStausListFragment)
                {
                    RequestServiceStausListFragment page = (RequestServiceStausListFragment)voucherTabsAdapter.GetItem(1);
                    if (page != null)
                    {
                        page.MoveToStatusScreenAndUpdateData();
                    }

                }

            }
        }
        public override void OnResume()
        {
            base.OnResume();
            // Requires a DashboardActivity host, because the direct cast throws for any other
            // activity type.
            DashboardActivity dashboardActivity = (DashboardActivity)Activity;
            if (dashboardActivity != null)
            {
                dashboardActivity.HideTabBar();
            }
        }
        public override void OnStop()
        {
            DashboardActivity dashboardActivity = (DashboardActivity)Activity;
            if (dashboardActivity != null)
            {
                dashboardActivity.ShowTabBar();
            }
            base.OnStop();
        }
        public override void SetCopyRightLanguage()
        {
            // Any error, such as tabs that were never built because loading failed, is reported
            // through ReportLog rather than thrown.
            try
            {
                langRequestService = requestServiceViewModel.Language;
                TitleView.Text = langRequestService.Request_service_title;
                TabLayout.Tab tab0 = tabLayout.GetTabAt(0);
                tab0.SetText(langRequestService.Request_service_status_empty_services);
                TabLayout.Tab tab1 = tabLayout.GetTabAt(1);
                tab1.SetText(langRequestService.Request_service_status_empty_status);
            }
            catch (Exception e)
            {
                DALVIREN.Core.Helpers.CommonUtility.ReportLog(e, this.GetType()?.Name);
            }
        }
    }
}
