/*
 * Shows the full details of one event handed over by the list screen, together with the events
 * view model whose language bundle supplies the labels. OnCreateView does its work in a fixed
 * order: it inflates the layout, looks up every view, fills the views from the event, applies the
 * localized labels and makes the status bar transparent. The fill and label steps write into
 * fields set by the lookup step. The register button records an analytics event and opens the
 * event's link through a view intent, and the back icon returns through the activity's back
 * handling. When the screen stops, OnStop sets a white status bar with light-status-bar styling.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.ViewModels.ReservationModule;
using DALVIREN.Droid.CustomRenderers;
using DALVIREN.Droid.PlatformHelper.DALVIRENAnalytics;
using FFImageLoading;
using static Android.Views.View;


namespace DALVIREN.Droid.Activities.Fragments.Events
{
    /// <summary>
    /// Gets its data only through the constructor arguments, so the code that creates it must
    /// supply both the view model and the event.
    /// </summary>
    public class EventsDetailFragment : DalvirenBaseFragment
    {
        private ImageView TopImageView;
        private ImageView BackButtonImageView;

        DalvirenCustomTextView EventTitleTextView;
        DalvirenCustomTextView EventPropertyName;
        DalvirenCustomTextView EventDateTextView;
        DalvirenCustomTextView EventTimeTextView;
        DalvirenCustomTextView EventLocationPropertyName;
        DalvirenCustomTextView EventLocationPropertyAddress;
        DalvirenCustomTextView EventPriceTextView;
        WebView EventDescription;
        DalvirenCustomTextView AboutLabel;
        DalvirenCustomButton RegisterButton;

        /// <summary>
        /// Shared with the list screen; only its language bundle and its current reservation are
        /// read here.
        /// </summary>
        private EventsViewModel CurrentViewModel;
        /// <summary>
        /// The event whose fields fill every view; both InitializeData and the register handler
        /// read it.
        /// </summary>
        private PropertyEvent SelectedPropertyEvent;

        public EventsDetailFragment(EventsViewModel eventsViewModel, PropertyEvent propertyEvent)
        {
            CurrentViewModel = eventsViewModel;
            SelectedPropertyEvent = propertyEvent;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Passing false for attachToRoot leaves attaching the returned view to the fragment
            // manager.
            var view = inflater.Inflate(Resource.Layout.fragment_property_event_details, container, false);
            // Must run first, because InitializeData and SetCopyRightLanguage write straight into
            // the fields it sets.
            InitializeViews(view);
            InitializeData();
            SetCopyRightLanguage();
            ChangeStatusBarColor();
            return view;
        }

        public override void SetCopyRightLanguage()
        {
            // The labels come from the view model's language bundle rather than from text in the
            // layout.
            AboutLabel.Text = CurrentViewModel.Language.Events_about;
            RegisterButton.Text = CurrentViewModel.Language.Events_register; ;
        }

        private void InitializeViews(View view)
        {
            TopImageView = view.FindViewById<ImageView>(Resource.Id.event_details_home_image);
            BackButtonImageView = view.FindViewById<ImageView>(Resource.Id.event_details_back_image);

            EventTitleTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.event_details_title_text);
            EventPropertyName = view.FindViewById<DalvirenCustomTextView>(Resource.Id.event_details_property_name_text);
            EventDateTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.event_details_date_textview);
            EventTimeTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.event_details_time_text);

            EventLocationPropertyName = view.FindViewById<DalvirenCustomTextView>(Resource.Id.event_details_location_property_name);
            EventLocationPropertyAddress = view.FindViewById<DalvirenCustomTextView>(Resource.Id.event_details_location_property_address);

            EventPriceTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.event_details_price_text);

            EventDescription = view.FindViewById<WebView>(Resource.Id.activity_about_property_htmlview);
            // A transparent background lets whatever lies behind the WebView show through the HTML
            // description.
            EventDescription.SetBackgroundColor(Color.Transparent);
            AboutLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.activity_about_property_description);
            RegisterButton = view.FindViewById<DalvirenCustomButton>(Resource.Id.Event_details_register_button);
        }

        private void InitializeData()
        {
            // The header image is loaded only when the event has a URL; otherwise the image view
            // keeps what the layout gives it.
            if (SelectedPropertyEvent.ImageUrl != null)
            {
                // FFImageLoading fetches the image asynchronously and sets it on the view when the
                // download finishes.
                ImageService.Instance.LoadUrl(SelectedPropertyEvent.ImageUrl.ToString()).Into(TopImageView);
            }
            EventTitleTextView.Text = SelectedPropertyEvent.Title;
            EventPropertyName.Text = SelectedPropertyEvent.PropertyName;
            // The date and time pass through CommonUtility.ValidateString with a single space as
            // its second argument, unlike the fields assigned directly.
            EventDateTextView.Text = CommonUtility.ValidateString(SelectedPropertyEvent?.EventStartEndDate, " ");
            EventTimeTextView.Text = CommonUtility.ValidateString(SelectedPropertyEvent?.EventStartEndTime, " ");

            // The location block repeats the property name that also appears under the title, with
            // the event's location line beneath it.
            EventLocationPropertyName.Text = SelectedPropertyEvent.PropertyName;
            EventLocationPropertyAddress.Text = SelectedPropertyEvent.EventLocation;


            EventPriceTextView.Text = SelectedPropertyEvent.EventPrice;
            // With a null base URL and a null history URL, the description is rendered as inline
            // HTML decoded as UTF-8.
            EventDescription.LoadDataWithBaseURL(null, SelectedPropertyEvent.EventDescription, "text/html", "UTF-8", null);
            // The handlers are attached to the views inflated in this call, so each new view gets
            // them once.
            RegisterButton.Click += RegisterButton_Click;
            BackButtonImageView.Clickable = true;
            BackButtonImageView.Click += BackButtonImageView_Click;
        }

        private void BackButtonImageView_Click(object sender, EventArgs e)
        {
            // Going through the activity pops the back-stack entry that the list screen added when
            // it opened this fragment.
            Activity.OnBackPressed();
        }

        public void OpenAppBrowser(string url)
        {
            // ActionView with the parsed URI lets the system choose an app that can open the link.
            Intent intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(url));
            StartActivity(intent);
        }

        private void RegisterButton_Click(object sender, EventArgs e)
        {
            // Records the registration under the category "Event", with the current reservation,
            // the event title and its date text, before the link is opened.
            GuestAnalytics.GetAnalyticsInstance().TrackInAppServices("Event", -1, CurrentViewModel._currentReservation, "Register", SelectedPropertyEvent.Title, SelectedPropertyEvent.EventStartEndDate);
            // AbsoluteUri gives the full string form of the event's Uri for the intent.
            OpenAppBrowser(SelectedPropertyEvent.EventUrl.AbsoluteUri);
        }

        private void ChangeStatusBarColor()
        {
            try
            {
                // The status-bar colour API exists only from Lollipop (API 21), so older devices
                // skip the styling.
                if (Android.OS.Build.VERSION.SdkInt < Android.OS.BuildVersionCodes.Lollipop)
                    return;

                // LayoutFullscreen lets the content draw under the status bar, so with the
                // transparent colour set next, the header image shows behind it.
                Activity.Window.DecorView.SystemUiVisibility = ((StatusBarVisibility)SystemUiFlags.LayoutFullscreen);
                Activity.Window.SetStatusBarColor(new Android.Graphics.Color(Activity.GetColor(Android.Resource.Color.Transparent)));
            }
            catch (Exception ex)
            {
                // Any failure is logged and swallowed, so a styling problem does not stop the
                // screen from opening.
                DALVIRENLoger.WriteLine(ex.StackTrace);
            }
        }

        public override void OnStop()
        {
            try
            {
                if (Android.OS.Build.VERSION.SdkInt < Android.OS.BuildVersionCodes.Lollipop)
                    return;

                Activity.Window.DecorView.SystemUiVisibility = ((StatusBarVisibility)SystemUiFlags.LayoutFullscreen);
                // Restores a white status bar with dark icons for the screen underneath once this
                // detail screen stops.
                Activity.Window.SetStatusBarColor(new Android.Graphics.Color(Activity.GetColor(Android.Resource.Color.White)));
                Activity.Window.DecorView.SystemUiVisibility = ((StatusBarVisibility)SystemUiFlags.LightStatusBar);
            }
            catch (Exception ex)
            {
                DALVIRENLoger.WriteLine(ex.StackTrace);
            }
            base.OnStop();
        }

    }
}
