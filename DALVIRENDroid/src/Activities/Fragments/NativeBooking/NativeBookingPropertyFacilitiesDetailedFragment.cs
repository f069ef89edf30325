/*
 * Shows one chosen facility's title, image, location, HTML description and operating hours. The
 * constructor stores the booking view model and the facility. OnCreateView inflates the layout,
 * styles the status bar and looks up the views in InitializeView. It then fills them in
 * InitializeData, but only when both the view model and the facility are set, so an instance from
 * the parameterless constructor shows the bare layout. OnResume restyles the status bar and hides
 * the dashboard tab bar, and the back arrow hands control to the activity's back handling.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.ViewModels.BookModule;
using DALVIREN.Droid.CustomRenderers;
using FFImageLoading;
using FFImageLoading.Work;

namespace DALVIREN.Droid.Activities.Fragments.NativeBooking
{
    public class NativeBookingPropertyFacilitiesDetailedFragment : Android.Support.V4.App.Fragment
    {
        ImageView BackButton;
        ImageView FacilitiesImage;
        DalvirenCustomTextView ScreenTitle, FacilitiesTitle, FacilitiesDesc, TimingTextView, LocationTextView;
        int ContainerViewId;
        FacilityDetails SelectedFacility;
        /// <summary>
        /// Holds the facility description after it is wrapped by CommonUtility.SurroundInHtmlTag.
        /// </summary>
        string FacilityDescription;
        /// <summary>
        /// Holds the operating hours after they are wrapped by CommonUtility.SurroundInHtmlTag.
        /// </summary>
        string TimingValue;
        /// <summary>
        /// Android recreates fragments through a parameterless constructor, and such an instance
        /// leaves the view model and facility null.
        /// </summary>
        public NativeBookingPropertyFacilitiesDetailedFragment() : base()
        {
        }
        /// <summary>
        /// The arguments are kept only in fields, not in a Bundle, so they exist only on this
        /// instance.
        /// </summary>
        public NativeBookingPropertyFacilitiesDetailedFragment(int ContainerViewId, NativeBookingViewModel nativebookingviewmodel1, FacilityDetails selectedFacility1) : base()
        {
            this.ContainerViewId = ContainerViewId;
            nativeBookingViewModel = nativebookingviewmodel1;
            SelectedFacility = selectedFacility1;
        }
        NativeBookingViewModel nativeBookingViewModel;
        Android.Webkit.WebView FacilityDescriptionWV, TimingValueWV;
        RelativeLayout TimingRelativeLayout;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Passing the container with attachToRoot false gives the view the container's layout
            // params while letting the fragment manager attach it.
            View view = inflater.Inflate(Resource.Layout.native_booking_property_facility_detailed, container, false);
            ChangeStatusBarColor();
            InitializeView(view);
            if (nativeBookingViewModel != null && SelectedFacility != null)
            {
                InitializeData();
            }

            return view;
        }

        /// <summary>
        /// Looks up views and wires the back arrow; it must run before InitializeData, which writes
        /// into these fields.
        /// </summary>
        void InitializeView(View view)
        {
            BackButton = view.FindViewById<ImageView>(Resource.Id.native_booking_backnav);
            BackButton.Clickable = true;
            BackButton.Click += BackButton_Click;
            ScreenTitle = view.FindViewById<DalvirenCustomTextView>(Resource.Id.native_booking_screenTitle);
            FacilitiesTitle = view.FindViewById<DalvirenCustomTextView>(Resource.Id.native_booking_property_room_name);
            FacilityDescriptionWV = view.FindViewById<Android.Webkit.WebView>(Resource.Id.native_booking_facilities_desc);
            TimingValueWV = view.FindViewById<Android.Webkit.WebView>(Resource.Id.native_booking_timing_value);
            LocationTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.native_booking_facilities_location);
            FacilitiesImage = view.FindViewById<ImageView>(Resource.Id.native_booking_property_facilities_image);
            // A transparent background lets the layout behind show through instead of the web
            // view's default fill.
            FacilityDescriptionWV.SetBackgroundColor(Color.Transparent);
            TimingValueWV.SetBackgroundColor(Color.Transparent);
            TimingRelativeLayout = view.FindViewById<RelativeLayout>(Resource.Id.native_booking_timing_value_relativeLayout);

            LinearLayout nativeBookingTopBarButtonLinearLayout = view.FindViewById<LinearLayout>(Resource.Id.native_booking_topBarButtonLinearLayout);
            // The null-conditional lets a null view model skip the padding change here, and
            // OnCreateView skips InitializeData when the view model or facility is null.
            if (nativeBookingViewModel?.LoginType == DALVIREN.Core.Configurations.LoginType.Online)
            {
                nativeBookingTopBarButtonLinearLayout.SetPadding(0, 0, 0, 0);
            }
        }
        private void InitializeData()
        {
            // The indicator is stopped at the end of this method, while the image load queued
            // below goes on after the method returns.
            DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, false);
            ScreenTitle.Text = nativeBookingViewModel.Language.NB_Property_Details_facilities_amenities_title;
            FacilitiesTitle.Text = SelectedFacility.Title;
            // ThumbnailImage is a relative path appended to a fixed host; if the load fails, the
            // bundled default image is shown instead.
            ImageService.Instance.LoadUrl("https://www.hotelstays.example" + SelectedFacility.ThumbnailImage)
                        .ErrorPlaceholder("native_booking_default_image", ImageSource.ApplicationBundle)
                        .Into(FacilitiesImage);
            // An empty location is hidden with Gone, so it takes no space in the layout.
            if (!(string.IsNullOrEmpty(SelectedFacility.Location)))
            {
                LocationTextView.Visibility = ViewStates.Visible;
                LocationTextView.Text = SelectedFacility.Location;
            }
            else
            {
                LocationTextView.Visibility = ViewStates.Gone;
            }
            // A null description becomes an empty string before wrapping, so the web view always
            // gets a page.
            FacilityDescription = CommonUtility.SurroundInHtmlTag(SelectedFacility.Description ?? string.Empty);
            FacilityDescriptionWV.LoadDataWithBaseURL(null, FacilityDescription, "text/html", "UTF-8", null);
            if (!(string.IsNullOrEmpty(SelectedFacility.OperatingHours)))
            {
                TimingRelativeLayout.Visibility = ViewStates.Visible;
                TimingValue = CommonUtility.SurroundInHtmlTag(SelectedFacility.OperatingHours ?? string.Empty);
                // The hours get their own page with a CSS body colour, so the timing text is
                // tinted while the description uses the web view's default text colour.
                string htmlContent = "<html>" +
                           "<head>" +
                           "<style type=\"text/css\">body{color: #87674F;}</style>" +
                           "</head>" +
                           "<body>" + TimingValue + "</body>" +
                           "</html>";
                TimingValueWV.LoadDataWithBaseURL(null, htmlContent, "text/html", "UTF-8", null);
            }
            else
            {
                // Gone hides the whole timing row, label included, when there are no hours.
                TimingRelativeLayout.Visibility = ViewStates.Gone;
            }
            DalvirenProgressIndicator.Instance.StopLoader();
        }

        /// <summary>
        /// Runs on every return to this fragment, so the status bar and tab bar are set again after
        /// another screen changed them.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();
            ChangeStatusBarColor();
            // The cast requires the host to be a DashboardActivity; the null-conditional only
            // covers a null Activity.
            DashboardActivity dashboardActivity = (DashboardActivity)this.Activity;
            dashboardActivity?.HideTabBar();
        }

        private void ChangeStatusBarColor()
        {
            try
            {
                // SetStatusBarColor exists from API level 21 (Lollipop), hence the version check.
                if (Android.OS.Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.Lollipop)
                {
                    Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.Visible;
                    Activity.Window.SetStatusBarColor(new Color(Context.GetColor(Resource.Color.statusbar_red)));
                    // This second assignment replaces the first, leaving only LightStatusBar,
                    // which asks for dark status bar icons over the red bar.
                    Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LightStatusBar;
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Delegates to the activity, which pops this fragment or leaves the screen under its own
        /// rules.
        /// </summary>
        private void BackButton_Click(object sender, EventArgs e)
        {
            this.Activity.OnBackPressed();
        }
    }
}
