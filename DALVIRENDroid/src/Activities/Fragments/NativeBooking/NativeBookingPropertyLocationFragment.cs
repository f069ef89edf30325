/*
 * Shows where a chosen property is: a map image and three titled sections (getting to the
 * property, airport transfer and public transport) with HTML bodies. A button opens a map at the
 * property's coordinates. The constructor stores the view model and the property. OnCreateView
 * inflates the layout, styles the status bar, runs InitializeView and then InitializeData with no
 * null guard, so both objects and the property's location sections must be present. OnResume
 * repeats the status bar styling and hides the dashboard tab bar, and the back arrow delegates to
 * the activity.
 */
using System;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Support.V4.App;
using Android.Util;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.ViewModels.BookModule;
using DALVIREN.Droid.CustomRenderers;
using FFImageLoading;

namespace DALVIREN.Droid.Activities.Fragments.NativeBooking
{
    public class NativeBookingPropertyLocationFragment : Android.Support.V4.App.Fragment
    {
        ImageView BackButton;
        ImageView LocationMapImage;
        DalvirenCustomTextView ScreenTitle;
        DalvirenCustomButton GetDirectionsButton;
        NativeBookingViewModel nativeBookingViewModel;
        BookingPropertyList SelectedProperty;
        int ContainerViewId;
        DalvirenCustomTextView LocationTitleValue, AirportTransferTitleValue, PublicTransportTitleValue;
        Android.Webkit.WebView LocationDescWebview, AirportTransferDescWebView, PublicTransportDescWebView;

        /// <summary>
        /// The view model and property live only in fields; nothing is written to the fragment's
        /// arguments Bundle.
        /// </summary>
        public NativeBookingPropertyLocationFragment(int ContainerViewId, NativeBookingViewModel nativebookingviewmodel1, BookingPropertyList selectedProperty1) : base()
        {
            this.ContainerViewId = ContainerViewId;
            nativeBookingViewModel = nativebookingviewmodel1;
            SelectedProperty = selectedProperty1;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.native_booking_property_location, container, false);
            ChangeStatusBarColor();
            InitializeView(view);
            // InitializeData reads the view model and the property's Location sections directly,
            // so a null among them throws here during view creation.
            InitializeData();
            return view;
        }
        /// <summary>
        /// Finds every view InitializeData writes to and wires the back arrow, so it has to run
        /// first.
        /// </summary>
        void InitializeView(View view)
        {
            LocationTitleValue = view.FindViewById<DalvirenCustomTextView>(Resource.Id.native_booking_location_title);
            AirportTransferTitleValue = view.FindViewById<DalvirenCustomTextView>(Resource.Id.native_booking_airport_transfer_title);
            PublicTransportTitleValue = view.FindViewById<DalvirenCustomTextView>(Resource.Id.native_booking_public_transport_title);

            LocationDescWebview = view.FindViewById<Android.Webkit.WebView>(Resource.Id.native_booking_location_desc);
            AirportTransferDescWebView = view.FindViewById<Android.Webkit.WebView>(Resource.Id.native_booking_airport_transfer_desc);
            PublicTransportDescWebView = view.FindViewById<Android.Webkit.WebView>(Resource.Id.native_booking_public_transport_desc);

            BackButton = view.FindViewById<ImageView>(Resource.Id.native_booking_backnav);
            BackButton.Clickable = true;
            BackButton.Click += BackButton_Click;
            ScreenTitle = view.FindViewById<DalvirenCustomTextView>(Resource.Id.native_booking_screenTitle);
            LocationMapImage = view.FindViewById<ImageView>(Resource.Id.native_booking_location_map);
            GetDirectionsButton = view.FindViewById<DalvirenCustomButton>(Resource.Id.native_booking_getDirectionsButton);
            LinearLayout nativeBookingTopBarButtonLinearLayout = view.FindViewById<LinearLayout>(Resource.Id.native_booking_topBarButtonLinearLayout);
            // For online logins the top bar's padding is cleared to zero; other login types keep
            // the padding set in the layout.
            if (nativeBookingViewModel?.LoginType == DALVIREN.Core.Configurations.LoginType.Online)
            {
                nativeBookingTopBarButtonLinearLayout.SetPadding(0, 0, 0, 0);
            }
        }
        private void InitializeData()
        {
            ScreenTitle.Text = nativeBookingViewModel.Language.NB_Property_Details_location_title;
            // The map is loaded only when a map image URL is present; otherwise the ImageView
            // keeps whatever the layout gives it.
            if (!string.IsNullOrEmpty(SelectedProperty?.Location?.DisplayMapImage))
            {

                ImageService.Instance.LoadUrl(SelectedProperty.Location.DisplayMapImage)
                .Into(LocationMapImage);
            }
            GetDirectionsButton.Text = nativeBookingViewModel.Language.NB_Property_Details_get_directions;
            // Each OnCreateView inflates a new button, so each view gets exactly one handler.
            GetDirectionsButton.Click += OpenInBuiltMapApplication;

            // "{0}" in the title is replaced by the property name, e.g. "How to reach {0}" with
            // "Harbour Inn" gives "How to reach Harbour Inn"; the airport title is used unchanged.
            LocationTitleValue.Text = SelectedProperty.Location.GettingToProperty.Title.Replace("{0}", SelectedProperty.PropertyName);
            AirportTransferTitleValue.Text = SelectedProperty.Location.AirportTransfer.Title;
            PublicTransportTitleValue.Text = SelectedProperty.Location.PublicTransport.Title.Replace("{0}", SelectedProperty.PropertyName);

            // Descriptions are loaded as given, with no added HTML wrapping, and the null base URL
            // leaves the pages with no origin.
            LocationDescWebview.LoadDataWithBaseURL(null, SelectedProperty.Location.GettingToProperty.DisplayDescription, "text/html", "UTF-8", null);
            AirportTransferDescWebView.LoadDataWithBaseURL(null, SelectedProperty.Location.AirportTransfer.DisplayDescription, "text/html", "UTF-8", null);
            PublicTransportDescWebView.LoadDataWithBaseURL(null, SelectedProperty.Location.PublicTransport.DisplayDescription, "text/html", "UTF-8", null);
        }

        private void OpenInBuiltMapApplication(object sender, EventArgs e)
        {
            // The coordinates are joined into a map query, e.g. latitude 12.5 and longitude 77.25
            // give "q=loc:12.5,77.25".
            string geoUri = "http://maps.google.com/maps?q=loc:" + SelectedProperty.Location.Latitude + "," + SelectedProperty.Location.Longitude;
            // ActionView lets the system pick a map app or browser for the URL; if none can handle
            // it, StartActivity throws ActivityNotFoundException.
            Intent intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(geoUri));
            StartActivity(intent);
        }

        /// <summary>
        /// Runs on each return to this screen, reapplying the status bar and hiding the tab bar,
        /// which the cast requires to be a DashboardActivity.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();
            ChangeStatusBarColor();
            DashboardActivity dashboardActivity = (DashboardActivity)this.Activity;
            dashboardActivity?.HideTabBar();
        }

        /// <summary>
        /// Same styling as on the facility screen: red bar with dark icons from API level 21, and
        /// any exception is ignored.
        /// </summary>
        private void ChangeStatusBarColor()
        {
            try
            {
                if (Android.OS.Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.Lollipop)
                {
                    Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.Visible;
                    Activity.Window.SetStatusBarColor(new Color(Context.GetColor(Resource.Color.statusbar_red)));
                    Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LightStatusBar;
                }
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Hands the back press to the hosting activity.
        /// </summary>
        private void BackButton_Click(object sender, EventArgs e)
        {
            this.Activity.OnBackPressed();
        }
    }
}
