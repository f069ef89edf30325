/*
 * Shows a guest-review screen inside a fragment. OnCreateView inflates the layout, styles the
 * status bar, looks up the views, fills the title and details text from the booking view model's
 * Language strings, and binds a vertical RecyclerView to a NativeBookingGuestReviewsAdapter.
 * OnResume reapplies the status-bar style and hides the host's tab bar each time the fragment
 * comes back to the foreground. The back button leaves the screen through the activity's back
 * handling.
 */
using System;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.ViewModels.BookModule;
using DALVIREN.Droid.Adapters;
using DALVIREN.Droid.CustomRenderers;
using Fragment = Android.Support.V4.App.Fragment;

namespace DALVIREN.Droid.Activities.Fragments.NativeBooking
{

    public class NativeBookingGuestReviewFragment : Fragment
    {
        
        ImageView BackButton;
        ImageView InfoIcon;
        RatingBar PropertyRating;
        DalvirenCustomTextView ScreenTitle, GuestReviewReadDescTV, MoreDetailsTV, ReviewProTV, NoOfReviewsTV;
        int ContainerViewId;
        RecyclerView GuestReviewsList;
        LinearLayoutManager mLayoutManager;
        NativeBookingViewModel nativeBookingViewModel;

        /// <summary>
        /// Keeps the view model that InitializeData reads its Language strings from, so it must be
        /// non-null before the view is created.
        /// </summary>
        public NativeBookingGuestReviewFragment(int ContainerViewId, NativeBookingViewModel nativeBookingViewModel1) : base()
        {
            this.ContainerViewId = ContainerViewId;
            nativeBookingViewModel = nativeBookingViewModel1;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Use this to return your custom view for this Fragment
            var view = inflater.Inflate(Resource.Layout.NativeBooking_GuestReview_screen, container, false);
            ChangeStatusBarColor();
            // InitializeData writes to the views that InitializeView assigns to fields, so these
            // two calls must stay in this order.
            InitializeView(view);
            InitializeData();
            return view;
        }

        void InitializeView(View view)
        {
            BackButton = view.FindViewById<ImageView>(Resource.Id.back_button);
            BackButton.Clickable = true;
            BackButton.Click += BackButton_Click;
            ScreenTitle = view.FindViewById<DalvirenCustomTextView>(Resource.Id.tv_sub_heading2);
            GuestReviewReadDescTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.GuestReviewReadDescTV);
            MoreDetailsTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.MoreDetailsTV);
            PropertyRating = view.FindViewById<RatingBar>(Resource.Id.ratingBar);
            ReviewProTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.ReviewProTV);
            NoOfReviewsTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.NOOfReviewTV);
            InfoIcon = view.FindViewById<ImageView>(Resource.Id.infoicon);
            GuestReviewsList = view.FindViewById<RecyclerView>(Resource.Id.GuestReviewsList);
            // A LinearLayoutManager built from only a context lays rows out vertically, and a
            // RecyclerView with no layout manager shows no rows.
            mLayoutManager = new LinearLayoutManager(Activity);
            GuestReviewsList.SetLayoutManager(mLayoutManager);
        }

        void InitializeData()
        {
            ScreenTitle.Text = nativeBookingViewModel.Language.NB_Property_Details_guest_reviews_title;

            MoreDetailsTV.Text = (nativeBookingViewModel.Language.NB_Property_Details_guest_reviews_more_details);
            //For temp
            var LanguageList = new System.Collections.Generic.List<string>();
            LanguageList.Add("A");
            LanguageList.Add("B");
            LanguageList.Add("C");
            LanguageList.Add("D");
            LanguageList.Add("E");
            LanguageList.Add("F");

            NativeBookingGuestReviewsAdapter reviewsAdapter = new NativeBookingGuestReviewsAdapter(Activity, LanguageList);
            GuestReviewsList.SetAdapter(reviewsAdapter);

        }






        public override void OnResume()
        {
            base.OnResume();
            // The status bar belongs to the whole window, so the style is set again on each resume
            // in case another screen changed it in the meantime.
            ChangeStatusBarColor();
            // The direct cast throws if the host is not a DashboardActivity. The ?. only guards
            // against a null Activity.
            DashboardActivity dashboardActivity = (DashboardActivity)Activity;
            dashboardActivity?.HideTabBar();
        }

        private void ChangeStatusBarColor()
        {
            // Any exception while styling is swallowed, so view creation and resume carry on with
            // the bar as it was.
            try
            {
                if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
                {
                    // The second SystemUiVisibility assignment replaces this one, leaving only the
                    // LightStatusBar flag, which asks for dark icons over the colour set from the
                    // resource.
                    Activity.Window.DecorView.SystemUiVisibility = StatusBarVisibility.Visible;
                    Activity.Window.SetStatusBarColor(new Android.Graphics.Color(Activity.GetColor(Resource.Color.filterscreenstatusbar)));
                    Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LightStatusBar;
                }
            }
            catch (Exception e)
            {
                return;
            }
        }


        private void BackButton_Click(object sender, EventArgs e)
        {
            base.Activity.OnBackPressed();
        }
    }
}
