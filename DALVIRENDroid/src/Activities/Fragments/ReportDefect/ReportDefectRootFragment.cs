/*
 * Hosts the report-defect screen for one reservation: a title bar with a back button and a two-tab
 * pager holding the category list and the status list. OnCreateView creates the
 * ReportDefectViewModel, hooks its language-change event, looks up the views and starts loading
 * the defect services. The tabs are built only if that load succeeds; otherwise an error dialog
 * appears, and its OK button leaves the screen. Both tab fragments share the one view model. The
 * category tab calls back through IUpdateReportDefectRoot, so MoveToStatusList can switch to the
 * status tab and tell it to refresh.
 */
using System;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.ViewModels.RequestServiceModule;
using DALVIREN.Droid.Adapters;
using DALVIREN.Droid.CustomRenderers;
using Java.Lang;
using Android.Support.Design.Widget;
using Android.Support.V4.App;
using static Android.Support.V4.App.FragmentPagerAdapter;
using static Android.Support.V4.App.FragmentManager;
using DALVIREN.Droid.PlatformHelper.DALVIRENAnalytics;
using DALVIREN.Core.ViewModels.Base;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Core.Models.Output;
using Color = Android.Graphics.Color;
using DALVIREN.Core.Models.CopyWriteModels;
using static DALVIREN.Droid.CustomRenderers.DalvirenSuccessDialog;

namespace DALVIREN.Droid.Activities.Fragments.ReportDefect
{
    public class ReportDefectRootFragment : DalvirenBaseFragment, IUpdateReportDefectRoot
    {
        DalvirenCustomTextView TitleView;
        private ImageView BackButton;
        private TabLayout tabLayout;
        private DalvirenNonSwipeableViewPager viewPager;
        /// <summary>
        /// Holds the two tab fragments; stays null until the services load succeeds.
        /// </summary>
        private VoucherTabsAdapter ReportDefectTabsAdapter = null;
        private ReportDefectViewModel reportDefectViewModel = null;
        private CurrentReservation SelectedCurrentReservation;
        /// <summary>
        /// Cached language bundle used for the tab titles and the error dialog;
        /// SetCopyRightLanguage refreshes it from the view model.
        /// </summary>
        private LangReportDefect langReportDefect;
        DalvirenSuccessDialog failureDialog;
        private View ShadowTopBar;
        public ReportDefectRootFragment(CurrentReservation currentReservation)
        {
            SelectedCurrentReservation = currentReservation;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.fragment_services, null);

            // A new view model is made each time the view is created, from the reservation given
            // at construction and null as its first argument.
            reportDefectViewModel = new ReportDefectViewModel(null, SelectedCurrentReservation);
            langReportDefect = reportDefectViewModel.Language;
            // Relabels the title and both tabs whenever the view model reports a new language
            // bundle.
            reportDefectViewModel.LanguageBundleChanged += (LangReportDefect c) =>
            {
                SetCopyRightLanguage();
            };

            // The views must be looked up before InitializeData, which writes to TitleView and the
            // pager after its await.
            InitializeViews(view);
            InitializeData();

            ChangeStatusBarColor();
            return view;
        }

        public override void SetCopyRightLanguage()
        {
            try
            {
                langReportDefect = reportDefectViewModel.Language;
                TitleView.Text = langReportDefect.Report_defect_services_title;
                // Before the tabs exist GetTabAt returns null, and the exception this causes is
                // caught and logged below.
                TabLayout.Tab tab = tabLayout.GetTabAt(0);
                tab.SetText(langReportDefect.Report_defect_services_category);
                TabLayout.Tab tab1 = tabLayout.GetTabAt(1);
                tab1.SetText(langReportDefect.Report_defect_services_status);
            }
            catch (System.Exception e)
            {
                CommonUtility.ReportLog(e, this.GetType().Name);
            }

        }

        private void ChangeStatusBarColor()
        {
            if (Android.OS.Build.VERSION.SdkInt < Android.OS.BuildVersionCodes.Lollipop)
                return;

            // Clearing the translucent flag and asking to draw system bar backgrounds are needed
            // for SetStatusBarColor to take effect.
            Activity.Window.ClearFlags(WindowManagerFlags.TranslucentStatus);
            Activity.Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
            Activity.Window.DecorView.SystemUiVisibility = ((StatusBarVisibility)SystemUiFlags.LayoutFullscreen);
            Activity.Window.SetStatusBarColor(new Color(Activity.GetColor(Resource.Color.gray_light_bg)));
            Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LightStatusBar;
        }

        private void InitializeViews(View view)
        {
            TitleView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.toolbar_txt);
            BackButton = view.FindViewById<ImageView>(Resource.Id.backbtn);
            tabLayout = view.FindViewById<TabLayout>(Resource.Id.tabs);
            viewPager = view.FindViewById<DalvirenNonSwipeableViewPager>(Resource.Id.viewpager);
            BackButton = view.FindViewById<ImageView>(Resource.Id.backbtn);
            BackButton.Clickable = true;
            BackButton.Click += (s, e) =>
            {
                OnBackClicked();
            };
            ShadowTopBar = view.FindViewById<View>(Resource.Id.shadow_top_view);
            // The shadow under the toolbar is hidden on this screen.
            ShadowTopBar.Visibility = ViewStates.Gone;
        }

        void OnBackClicked()
        {
            Activity.OnBackPressed();
        }

        private void InitializeTabPager()
        {
            ReportDefectCategoryFragment reportDefectCategoryFragment = new ReportDefectCategoryFragment(reportDefectViewModel, this);
            // Both tabs receive the same view model, so the services loaded here are what both of
            // them show.
            ReportDefectStatusFragment reportDefectStatusFragment = new ReportDefectStatusFragment(reportDefectViewModel);

            DalvirenBaseFragment[] fragments = { reportDefectCategoryFragment, reportDefectStatusFragment };

            // Titles come from the cached bundle, in the same order as the fragments array:
            // category first, then status.
            ICharSequence[] titles = CharSequence.ArrayFromStringArray(new string[] { langReportDefect.Report_defect_services_category,
                langReportDefect.Report_defect_services_status});

            // ChildFragmentManager makes the tab fragments children of this fragment, so their
            // lifecycle follows it.
            ReportDefectTabsAdapter = new VoucherTabsAdapter(
                 ChildFragmentManager,
                fragments,
                titles
            );

            viewPager.Adapter = ReportDefectTabsAdapter;
            viewPager.Adapter.NotifyDataSetChanged();
            // SetupWithViewPager builds the tabs from the adapter's titles, which is what lets
            // SetCopyRightLanguage address them by index.
            tabLayout.SetupWithViewPager(viewPager);
        }

        private async void InitializeData()
        {
            Activity.RunOnUiThread(() =>
            {
                DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, true);
            });
            // Activity is captured before the await because the fragment may be detached by the
            // time the call returns; the null check below then stops any further UI work.
            var activity = Activity;
            var apistatus = await reportDefectViewModel.GetReportDefectServices();
            activity?.RunOnUiThread(() =>
            {
                DalvirenProgressIndicator.Instance.StopLoader();
            });
            if (Activity == null)
                return;
            // The title is set whatever the outcome, before choosing between building the tabs and
            // showing the error dialog.
            TitleView.Text = reportDefectViewModel.Language.Report_defect_services_title;

            if (apistatus)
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
            // Uses the cached bundle for the title and the message; OnFailureOkClik is the handler
            // for the button.
            failureDialog = new DalvirenSuccessDialog(Activity, langReportDefect.Unexpected_error_popup_title, langReportDefect.Unexpected_error_popup_message, OnFailureOkClik);
            failureDialog.ShowDialog();
        }

        private void OnFailureOkClik(object sender, EventArgs e)
        {
            if (failureDialog != null)
            {
                failureDialog.HideDialog();
            }
            // Closing the dialog also leaves the screen, since there is nothing to show without
            // the services.
            OnBackClicked();
        }

        public void MoveToStatusList()
        {
            if (viewPager != null)
            {
                // A ChildCount above 1 means at least two page views are attached, so index 1, the
                // status tab, can be selected.
                if (viewPager.ChildCount > 1)
                {
                    tabLayout.SetScrollPosition(1, 0, true);
                    viewPager.SetCurrentItem(1, true);

                    // The type check before the cast skips the refresh if the second tab is not a
                    // status fragment.
                    if (ReportDefectTabsAdapter.GetItem(1) is ReportDefectStatusFragment)
                    {
                        ReportDefectStatusFragment reportDefectStatus = (ReportDefectStatusFragment)ReportDefectTabsAdapter.GetItem(1);
                        // Asks the status tab to show its status screen and reload its data once
                        // the pager has moved there.
                        reportDefectStatus?.MoveToStatusScreenAndUpdateData();
                    }
                }
            }
        }
    }
}
