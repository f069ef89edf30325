/*
 * Shows a list of expiring points read from local storage, with a white status bar and a back
 * button. OnCreateView inflates the layout, loads language text and records the screen with
 * analytics. It then restyles the status bar, binds the views, fills the list and applies the
 * localized labels, in that order. The title is set twice: first from an Android string resource,
 * then replaced by the language data. When the fragment detaches, the listener given to the
 * constructor is asked to restore the status bar background.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using System.Collections.Generic;
using DALVIREN.Core.Models;
using DALVIREN.Droid.Adapters;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Droid.CustomRenderers;
using System;

namespace DALVIREN.Droid.Activities.Fragments
{
    public class ExpiringPointsFragment : Android.Support.V4.App.Fragment
    {
        private RecyclerView ExpiringPointsRecyclerView;
        private ImageView BackButton;
        private LocalStorage.LocalStorageUtility localStorage;
        private RecyclerView.LayoutManager mLayoutManager;
        private ExpiringPointsListAdapter mAdapter;
        private List<ExpiringPoint> pointsList;
        private DalvirenCustomTextView Title_textView;
        private DalvirenCustomTextView ListviewTitleLeftlabel, ListViewTitileRightLabel;
        Core.Models.CopyWrite.LangDashboard langDashboard;
        IUpdateAccountFragment updateListener;
        /// <summary>
        /// The listener may be null; OnDetach checks for null before calling it.
        /// </summary>
        public ExpiringPointsFragment(IUpdateAccountFragment listener)
        {
            updateListener = listener;
        }

        public override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.dashboard_membership_expiring_points, null);
            // Loaded before SetCopyRightLanguage runs, because that method reads its fields.
            langDashboard = (LangDashboard)DALVIRENApplication.Current.LanguageHelper.getLanguageData(new LangDashboard());
            AdobeAnalytics.GetInstance().TrackScreen(AdobeAnalytics.ScreenNames.DashboardMembershipExpiringPoints);
            ChangeStatusBarColor();
            // Must run before InitializeData and SetCopyRightLanguage, since both use the view
            // fields it assigns.
            InitializeViews(view);
            InitializeData();
            SetCopyRightLanguage();
            return view;
        }

        public override void OnDetach()
        {
            // With no listener, the status bar keeps the white styling set by this fragment.
            if (updateListener != null)
            {
                updateListener.UpdateStatusBarBackground();
            }

            base.OnDetach();
        }
        private void ChangeStatusBarColor()
        {
            // Status bar colour calls need Lollipop or later, so older devices keep their existing
            // status bar.
            if (Build.VERSION.SdkInt < BuildVersionCodes.Lollipop) return;
            Activity.Window.ClearFlags(WindowManagerFlags.TranslucentStatus);
            Activity.Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
            Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LayoutFullscreen;
            Activity.Window.SetStatusBarColor(new global::Android.Graphics.Color(Activity.GetColor(Resource.Color.white_color)));

            // This assignment replaces the LayoutFullscreen value set above, so only
            // LightStatusBar remains, which gives dark icons on the white bar.
            Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LightStatusBar;
        }
        private void InitializeViews(Android.Views.View view)
        {
            ExpiringPointsRecyclerView = view.FindViewById<RecyclerView>(Resource.Id.expiring_points_recycler_view);
            Title_textView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.toolbarTitle);
            BackButton = view.FindViewById<ImageView>(Resource.Id.backButton);
            ListviewTitleLeftlabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.listview_leftlabel);
            ListViewTitileRightLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.listview_title_right);
        }
        private void InitializeData()
        {
            localStorage = LocalStorage.LocalStorageUtility.GetInstance();
            mLayoutManager = new LinearLayoutManager(Activity);
            ExpiringPointsRecyclerView.SetLayoutManager(mLayoutManager);
            pointsList = localStorage.GetExpiringPointsList();
            // An adapter is attached only for a non-empty list. With a null or empty list, the
            // recycler view has no adapter and shows no rows.
            if (pointsList != null && pointsList.Count > 0)
            {
                mAdapter = new ExpiringPointsListAdapter(pointsList);
                ExpiringPointsRecyclerView.SetAdapter(mAdapter);
            }
            Title_textView.Text = GetString(Resource.String.dashboard_member_expiring_points);
            BackButton.Clickable = true;
            BackButton.Click += (sender, e) =>
            {
                // The back button hands off to the activity's own back handling.
                Activity.OnBackPressed();
            };
        }
        private void SetCopyRightLanguage()
        {
            // Overwrites the resource-string title set in InitializeData.
            this.Title_textView.Text = langDashboard.Dashboard_member_expiring_points_title;
            this.ListviewTitleLeftlabel.Text = langDashboard.Dashboard_member_expiring_points_dalviren_points;
            this.ListViewTitileRightLabel.Text = langDashboard.Dashboard_member_expiring_points_expiry_date;
        }
    }
}
