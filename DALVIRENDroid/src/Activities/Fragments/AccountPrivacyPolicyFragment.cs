/*
 * Shows a legal-and-policies screen inside the host activity. It has a title from the supplied
 * language bundle, a list of links built from the app configuration, and an optional ICP line.
 * OnCreateView wires the views first. LoadLinks then refetches the configuration when its language
 * differs from the current copy language, and binds the adapter. Tapping a row opens that entry's
 * Url in an external viewer. While the fragment is visible it recolours the status bar and hides
 * the dashboard tab bar; OnStop shows the tab bar again.
 */
using System;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Droid.Adapters;
using DALVIREN.Droid.CustomRenderers;
using DALVIREN.Droid.LocalStorage;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Support.V4.View;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Support.V7.Widget.Helper;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Java.Lang;
using Android.Provider;
using Java.Util;
using static Android.Widget.RelativeLayout;

namespace DALVIREN.Droid.Activities.Fragments
{
    public class AccountPrivacyPolicyFragment : Android.Support.V4.App.Fragment
    {
        private DalvirenCustomTextView Title_textView;
        private DalvirenCustomTextView icpTextView;
        private ImageView BackButton;
        private RecyclerView PIPLRecyclerView;
        LinearLayoutManager mLayoutManager;
        DalvirenTnCAdapter TnCAdapter;
        AppConfigOutput TncConfigOutput;
        /// <summary>
        /// Language bundle passed to the constructor; only its legal-and-policies title text is
        /// read, in SetCopyrightLanguage.
        /// </summary>
        LangDashboard langDashboard;
        LocalStorageUtility localStorage;

        public AccountPrivacyPolicyFragment(LangDashboard langDashboard)
        {
            this.langDashboard = langDashboard;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.FragmentAccountPrivacyPolicy, container, false);
            localStorage = LocalStorageUtility.GetInstance();
            // InitializeView must run before LoadLinks, because LoadLinks sets its adapter on the
            // recycler view found there. LoadLinks is async void, so the view is returned while a
            // configuration refresh may still be running, and the list fills in later.
            InitializeView(view);
            this.LoadLinks();
            ChangeStatusBarColor();
            SetCopyrightLanguage();
            return view;
        }

        private async void LoadLinks()
        {
            TncConfigOutput = AppConfigHelper.Current.GetLocalAppConfig();
            // A cached configuration whose Language differs from the current copy language is
            // refetched so link titles and URLs match the shown language; otherwise the cached
            // copy is used with no network call.
            if (TncConfigOutput.Language != CopyWriteHelper.Instance().CurrentLanguage)
            {
                DalvirenProgressIndicator.Instance.ShowProgressIndicator(this.Activity, false);
                await AppConfigHelper.Current?.GetLatestAppConfigAsync();
                DalvirenProgressIndicator.Instance.StopLoader();
                
                // Reread after the refresh because the fetch call's own result is not used; both
                // the adapter and the item click handler read TncConfigOutput.
                TncConfigOutput = AppConfigHelper.Current.GetLocalAppConfig();
            }
            TnCAdapter = new DalvirenTnCAdapter(Activity, TncConfigOutput, false);
            PIPLRecyclerView.SetAdapter(TnCAdapter);
            TnCAdapter.ItemClick += TnCAdapter_ItemClick;
        }

        private void InitializeView(View view)
        {
            Title_textView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.TxtVwTitle);
            BackButton = view.FindViewById<ImageView>(Resource.Id.BtnHome);
            PIPLRecyclerView = view.FindViewById<RecyclerView>(Resource.Id.pipl_recycler_view);
            mLayoutManager = new LinearLayoutManager(this.Activity);
            PIPLRecyclerView.SetLayoutManager(mLayoutManager);
            BackButton.Clickable = true;
            BackButton.Click += (a, c) =>
            {
                BackButtonOnClick();
            };

            icpTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.IcpTextView);
            icpTextView.Click += icpClickEvent;
            // Read separately from LoadLinks, so the ICP line reflects the cached configuration at
            // view creation, not a later refresh.
            var appconfig = AppConfigHelper.Current.GetLocalAppConfig();
            // A null or empty ICP hides the line with Gone, so it takes no layout space.
            if (!string.IsNullOrEmpty(appconfig.ICP))
            {
                icpTextView.Visibility = ViewStates.Visible;
                icpTextView.Text = appconfig.ICP;
                icpTextView.PaintFlags = PaintFlags.UnderlineText;
            }
            else
            {
                icpTextView.Visibility = ViewStates.Gone;
            }

        }

        private void  icpClickEvent(object sender, EventArgs e)
        {
            // A fixed external address opened through the system ACTION_VIEW handler, independent
            // of the configuration.
            var uri = Android.Net.Uri.Parse("https://beian.miit.gov.cn");
            var intent = new Intent(Intent.ActionView, uri);
            StartActivity(intent);
        }

        private void TnCAdapter_ItemClick(object sender, int e)
        {
            // e is the tapped row position. It indexes TncConfigList of the same configuration the
            // adapter was built from, so rows and URLs line up.
            var uri = Android.Net.Uri.Parse(TncConfigOutput.TncConfigList[e].Url);
            Intent intent = new Intent(Intent.ActionView, uri);
            this.StartActivity(intent);
        }

        private void ChangeStatusBarColor()
        {
            // The window status-bar colour calls are only made from Lollipop on; older devices
            // keep their default bar, and the tab bar is left visible.
            if (Android.OS.Build.VERSION.SdkInt < Android.OS.BuildVersionCodes.Lollipop)
                return;

            this.Activity.Window.ClearFlags(WindowManagerFlags.TranslucentStatus);
            this.Activity.Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
            this.Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LayoutFullscreen;
            this.Activity.Window.SetStatusBarColor(new Color(this.Activity.GetColor(Resource.Color.dalviren_1a212c)));
            this.Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LightStatusBar;
            // Hidden here and shown again in OnStop. OnResume calls this method again, so
            // returning to the fragment hides the tab bar once more.
            if(Activity is DashboardActivity dash)
            {
                dash.HideTabBar();
            }
        }

        private void BackButtonOnClick()
        {
            this.Activity.OnBackPressed();
        }

        private void SetCopyrightLanguage()
        {
            this.Title_textView.Text = langDashboard.Dashboard_member_account_Legal_and_policies;
        }

        public override void OnStop()
        {
            if (Activity is DashboardActivity dash)
            {
                dash.ShowTabBar();
            }
            base.OnStop();
        }

        public override void OnResume()
        {
            this.ChangeStatusBarColor();
            base.OnResume();
        }
    }
}
