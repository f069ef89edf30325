/*
 * Shows details of a selected property in a web view, under a heading and an icon. When
 * fromMoreDetailsClick is set, it loads the property's own HTML description and hides the icon.
 * Otherwise it shows the first sustainability item: its SVG icon is loaded from a remote path and
 * its tooltip is wrapped in a small HTML page. The back button hands off to the activity's back
 * navigation.
 */
using Fragment = Android.Support.V4.App.Fragment;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using DALVIREN.Core.Models.Output;
using DALVIREN.Droid.CustomRenderers;
using FFImageLoading;
using FFImageLoading.Svg.Platform;

namespace DALVIREN.Droid.Activities.Fragments.NativeBooking
{
    public class NativeBookingPropertyWebViewFragment : Fragment
    {
        ImageView BackButton;
        ImageView SustainabilityIcon;
        DalvirenCustomTextView TopBarTitleTextView;
        WebView PropertyDetailWebView;
        BookingPropertyList SelectedProperty;
        DalvirenCustomTextView PropertyTextView;
        bool fromMoreDetailsClick;
        public NativeBookingPropertyWebViewFragment(BookingPropertyList SelectedProperty, bool fromMoreDetailsClick)
        {
            this.SelectedProperty = SelectedProperty;
            this.fromMoreDetailsClick = fromMoreDetailsClick;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.native_booking_property_web_view_fragment_layout, container, false);
            InitializeView(view);
            InitializeData();
            return view;
        }

        private void InitializeView(View view)
        {
            BackButton = view.FindViewById<ImageView>(Resource.Id.action_bar_corss_image_view);
            BackButton.Clickable = true;
            BackButton.Click += (a, e) =>
            { OnBackClicked(); };
            TopBarTitleTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.top_bar_tile);

            PropertyDetailWebView = view.FindViewById<WebView>(Resource.Id.native_booking_property_webView_id);
            PropertyTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.native_booking_property_propertyValue);
            SustainabilityIcon = view.FindViewById<ImageView>(Resource.Id.native_booking_property_sustainabilityIcon);
        }

        void OnBackClicked()
        {
            Activity.OnBackPressed();
        }

        private void InitializeData()
        {
            if (fromMoreDetailsClick)
            {
                // The top bar title is blank in both branches; the heading goes in
                // PropertyTextView instead.
                TopBarTitleTextView.Text = "";
                SustainabilityIcon.Visibility = ViewStates.Gone;
                PropertyTextView.Text = SelectedProperty.DescriptionTitle;
                // With a null base URL, the page loads against about:blank, so relative links in
                // the HTML have nothing to resolve against.
                PropertyDetailWebView.LoadDataWithBaseURL(null, SelectedProperty.DisplayHTMLDescription, "text/html", "UTF-8", null);
            }
            else
            {
                TopBarTitleTextView.Text = "";
                SustainabilityIcon.Visibility = ViewStates.Visible;
                // Only the first sustainability item is shown. With an empty list the icon stays
                // visible but empty, and the text and web view are not set.
                if (SelectedProperty.Susstainable.SustainableItems.Count > 0)
                {
                    // The item's icon path is appended to a fixed host. The image is downsampled
                    // to 64 by 64 and decoded as SVG, and the same SVG resolver is used for the
                    // loading placeholder.
                    ImageService.Instance.LoadUrl("https://www.residences.example" + SelectedProperty.Susstainable.SustainableItems[0].Icon)
                   .DownSample(64, 64)
                   .WithCustomDataResolver(new SvgDataResolver(64, 0))
                   .WithCustomLoadingPlaceholderDataResolver(new SvgDataResolver(64, 0)).Into(SustainabilityIcon);
                    
                    PropertyTextView.Text = SelectedProperty.Susstainable.SustainableItems[0].Label;
                    // The viewport tag fixes the page scale to the device width and disables zoom.
                    // The style sets Arial as the body font, and the tooltip markup becomes the
                    // body.
                    string htmlStingForWebView = "<html>\r\n" +
                    "<head><meta name = 'viewport' content = 'width=device-width, initial-scale=1.0, maximum-scale=1.0, minimum-scale=1.0, user-scalable=no' > " +
                    " <style>body {font-family : Arial} </style></head>\r\n" +
                    "<body>" + SelectedProperty.Susstainable.SustainableItems[0].Tooltip +
                    "</body " +
                    "</html>";
                    PropertyDetailWebView.LoadDataWithBaseURL(null, htmlStingForWebView, "text/html", "UTF-8", null);
                }

            }

        }
    }
}
