/*
 * Shows the details of one offer: its banner, dates, title, HTML description, and links to
 * participating properties, terms and booking. LearnMoreFragment reads the stored profile, binds
 * the views and fills them from the offer. It then makes the status bar transparent and hides the
 * DashboardActivity tab bar. The terms and participating-property screens are added on top in the
 * same container with a back-stack entry. They get the parent as ILearnMoreFragmentChange, so
 * their OnStop calls ChangeStatusBarColr to restore the parent's bar. Booking shows a restriction
 * popup, opens RWDActivity when the failover switch is on, or else starts the native booking
 * search.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Enums;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.ViewModels.BookModule;
using DALVIREN.Droid.Activities.Fragments.NativeBooking;
using DALVIREN.Droid.Adapters;
using DALVIREN.Droid.CustomRenderers;
using DALVIREN.Droid.LocalStorage;
using DALVIREN.Droid.PlatformHelper;
using DALVIREN.Droid.PlatformHelper.DALVIRENAnalytics;
using Fragment = Android.Support.V4.App.Fragment;
using FragmentTransaction = Android.Support.V4.App.FragmentTransaction;
using FFImageLoading;
using DALVIREN.Core.ViewModels.Base;

namespace DALVIREN.Droid.Activities.Fragments.LearnMore
{
    /// <summary>
    /// Screen for a single offer. It implements ILearnMoreFragmentChange so the child fragments it
    /// opens can ask it to reapply its status-bar styling when they stop.
    /// </summary>
    public class LearnMoreFragment : Fragment, ILearnMoreFragmentChange
    {

        OffersViewModel offersViewModel;
        DalvirenCustomTextView StayFromLabel;
        DalvirenCustomTextView StayFromValue;
        DalvirenCustomTextView OfferFromLabel;
        DalvirenCustomTextView OfferFromValue;
        DalvirenCustomTextView TitleLabel;
        DalvirenCustomTextView InfoLabel;
        DalvirenCustomTextView ParticipatingLabel;
        DalvirenCustomTextView ViewTermsLabel;
        DalvirenCustomTextView OfferMoreTitleLabel;         
        DalvirenCustomButton BookButton;
        WebView DescriptionLabel;
        NativeBookingViewModel nativebookingviewmodel;
        LangOffers langOffers;
        ImageView BackButtonImageview;
        /// <summary>
        /// Whatever a constructor stores here is replaced in OnCreateView by whether local storage
        /// holds a user profile. That value then picks the branch in MoveToRwdPages and the
        /// analytics screen name in ParticipatingLabel_Click.
        /// </summary>
        bool continueAsGuestFlag;
        DalvirenOffer DalvirenCurrentOffer;
        UserProfile userProfile;
        DalvirenSuccessDialog BookingRestrictedPopup;
        NativeBookingSearchDestination SelectedDestinationType;
        ImageView TopImageView;
        /// <summary>
        /// Created on the UI thread in OnCreateView and used to defer the WebView setup until after
        /// view creation finishes.
        /// </summary>
        Handler LearnMoreHandler;
        /// <summary>
        /// Zero-based index of the offer in offersViewModel.LstDalvirenOffer. Analytics report it
        /// one-based, so index 2 is sent as "3".
        /// </summary>
        int Position;
        
        /// <summary>
        /// Leaves DalvirenCurrentOffer unset, yet InitializeData reads it, so the offer must be
        /// supplied before the view is created.
        /// </summary>
        public LearnMoreFragment()
        {
        }

        public LearnMoreFragment(bool continueAsGuestFlag1)
        {
            continueAsGuestFlag = continueAsGuestFlag1;
        }
        /// <summary>
        /// Main entry point: the caller supplies the shared view model, the offer to display and
        /// its list position for analytics.
        /// </summary>
        public LearnMoreFragment(OffersViewModel offersViewModel1, DalvirenOffer dalvirenOffer, int position)
        {
            offersViewModel = offersViewModel1;
            DalvirenCurrentOffer = dalvirenOffer;
            Position = position;

        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
        /// <summary>
        /// Defaults are created only when missing, so a recreated view keeps the same view models
        /// and handler. The profile is re-read on every call. InitializeViews must run before
        /// InitializeData because the data step writes into the views it finds.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var rootView = inflater.Inflate(Resource.Layout.Activity_Fragment_display_offer_details, null);
            if(offersViewModel == null)
                offersViewModel = new OffersViewModel();
            if(LearnMoreHandler == null)
                LearnMoreHandler = new Handler();
            if(nativebookingviewmodel == null)
                nativebookingviewmodel = new NativeBookingViewModel();
            langOffers = offersViewModel.Language;
            LocalStorageUtility localStorageUtility = LocalStorageUtility.GetInstance();
            // True when a stored profile exists.
            continueAsGuestFlag = localStorageUtility.IsUserProfileAvailable();
            // May be null when no profile is stored; BookButton_Click treats a null profile as not
            // a company representative.
            userProfile = localStorageUtility.GetUserInfo()?.profile;
            InitializeViews(rootView);
            InitializeData();
            ChangeStatusBarColor();
            return rootView;
        }
        void InitializeViews(View view)
        {
            TopImageView = view.FindViewById<ImageView>(Resource.Id.Fragment_LearnMore_Image);

            StayFromLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.Fragment_LearnMOre_StayFrom_Label);           
            StayFromValue = view.FindViewById<DalvirenCustomTextView>(Resource.Id.Fragment_LearnMore_StayFrom_Value);
            OfferFromLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.Fragment_LearnMore_OfferFrom_Label);
            OfferFromValue = view.FindViewById<DalvirenCustomTextView>(Resource.Id.Fragment_LearnMore_OfferFrom_Value);
            OfferMoreTitleLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.Fragment_LearnMore_Offer_More_Title_label);
           
            TitleLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.Fragment_LearnMore_TitleLabel);
            InfoLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.Fragment_LearnMore_InfoLabel);
           
            DescriptionLabel = view.FindViewById<WebView>(Resource.Id.Fragment_LearnMore_DescriptionLabel);

            ParticipatingLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.Fragment_LearnMore_ParticipatingText);
            ViewTermsLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.Fragment_LearnMore_ViewTerms_Label);
            BookButton = view.FindViewById<DalvirenCustomButton>(Resource.Id.Fragment_LearnMore_BookButton);
            BackButtonImageview = view.FindViewById<ImageView>(Resource.Id.back_Button);
            BackButtonImageview.Clickable = true;
            // Delegates to the activity's back handling, which pops this fragment when it was
            // added to the back stack.
            BackButtonImageview.Click += delegate { 
                Activity.OnBackPressed();
            };
            OfferMoreTitleLabel.Clickable = true;
            OfferMoreTitleLabel.Click += OfferMoreTitleLabel_Click;
            // Hidden from the start, so its click handler only runs if the label is later made
            // visible.
            OfferMoreTitleLabel.Visibility = ViewStates.Gone;
            // Posting with a zero delay runs UpdateWebViewDescription on a later pass of the UI
            // message loop. That is after OnCreateView has returned and InitializeData has filled
            // the other views.
            Java.Lang.Runnable updateOfferImageViewDelegate = new Java.Lang.Runnable(() => {
                UpdateWebViewDescription();
            });
            LearnMoreHandler.PostDelayed(updateOfferImageViewDelegate, 0L);
        }
         private void OfferMoreTitleLabel_Click(object sender, EventArgs e)
        {
            // The language check ignores case: "chinese" or "zh" appends "/zh", and any other
            // value appends "/en". For example, "ZH" lowercases to "zh" and gives the "/zh" page.
            var cultureName = CopyWriteHelper.Instance().CurrentLanguage;
            string OfferMoreLink = "https://www.stay-offers.example";
            if (cultureName.ToLower().Equals("chinese") || cultureName.ToLower().Equals("zh"))
            {
                OfferMoreLink += "/zh";
            }
            else
            {
                OfferMoreLink += "/en";
            }
            OpenAppBrowser(OfferMoreLink);
        }
        /// <summary>
        /// Does nothing below API 21. Otherwise it lets content draw under a transparent status bar
        /// and hides the dashboard tab bar. If the host is not a DashboardActivity, the cast throws
        /// and the catch only logs the stack trace, so the tab bar stays visible.
        /// </summary>
        public void ChangeStatusBarColor()
        {
            try
            {
                if (Android.OS.Build.VERSION.SdkInt < Android.OS.BuildVersionCodes.Lollipop)
                {
                    return;
                }
                else
                {
                    // Clearing TranslucentStatus and adding DrawsSystemBarBackgrounds is what lets
                    // SetStatusBarColor take effect on the window.
                    Activity.Window.ClearFlags(WindowManagerFlags.TranslucentStatus);
                    Activity.Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
                    // The assignment replaces the whole flag set, so LayoutFullscreen is the only
                    // system UI flag left.
                    Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LayoutFullscreen;
                    Activity.Window.SetStatusBarColor(new Android.Graphics.Color(Activity.GetColor(Android.Resource.Color.Transparent)));
                    var activity = (DashboardActivity)Activity;
                    if (activity != null)
                    {
                        activity.HideTabBar();
                    }
                }
            }
            catch (Exception ex)
            {
                DALVIRENLoger.WriteLine(ex.StackTrace);
            }
        }
        /// <summary>
        /// Fills the views from DalvirenCurrentOffer and langOffers and wires the click handlers.
        /// Each OnCreateView inflates fresh views, so the += subscriptions are not stacked on the
        /// same view.
        /// </summary>
        void InitializeData()
        {
            // The banner loads asynchronously. If the URL fails, the compiled
            // "landingpagedrawable" resource is shown instead.
            FFImageLoading.ImageService.Instance.LoadUrl(DalvirenCurrentOffer.BannerImage.ToString())
            .ErrorPlaceholder("landingpagedrawable",FFImageLoading.Work.ImageSource.CompiledResource)
            .Into(TopImageView);
            // Joins the two dates with a spaced dash: start "A" and end "B" display as "A - B".
            StayFromValue.Text = DalvirenCurrentOffer.OfferStartDate + " - " + DalvirenCurrentOffer.OfferEndDate;
            LocalStorageUtility u = LocalStorageUtility.GetInstance();
            var cultureName = CopyWriteHelper.Instance().CurrentLanguage;
           
            TitleLabel.Text = DalvirenCurrentOffer.Title;
            InfoLabel.Text = DalvirenCurrentOffer.SubTitle;
            OfferFromValue.Text = DalvirenCurrentOffer.OfferLastDate;
            
            ParticipatingLabel.Clickable = true;
            ParticipatingLabel.Click += ParticipatingLabel_Click;
            ViewTermsLabel.Clickable = true;
            ViewTermsLabel.Click += ViewTermsLabel_Click;   
            BookButton.Clickable = true;
            BookButton.Click += BookButton_Click;
            BookButton.Text = langOffers.Learn_more_book;
                       
            StayFromLabel.Text = langOffers.Learn_more_stay_from_to;
            OfferFromLabel.Text = langOffers.Learn_more_offer_ends;            
            ViewTermsLabel.Text = langOffers.Learn_more_t_and_c;
            // Appending "link" to the label text makes screen readers announce the label as a
            // link.
            ViewTermsLabel.ContentDescription =langOffers.Learn_more_t_and_c + "link" ;
            ParticipatingLabel.Text = langOffers.Learn_more_participating_properties;
            ParticipatingLabel.ContentDescription = langOffers.Learn_more_participating_properties + "link" ;       
        }
        
        /// <summary>
        /// Adds the terms fragment on top instead of replacing this one, so this screen keeps its
        /// state underneath. The back-stack entry makes back remove only the terms view. Passing
        /// this as the listener lets the terms fragment restore the status bar on stop.
        /// </summary>
        private void ViewTermsLabel_Click(object sender, EventArgs e)
        {
            FragmentTransaction transaction = Activity.SupportFragmentManager.BeginTransaction();
            transaction.Add(Resource.Id.Activity_FragmentContentHolder, new LearnMoreViewTermsFragment(offersViewModel, this,DalvirenCurrentOffer));
            transaction.SetTransition(FragmentTransaction.TransitFragmentOpen);
            transaction.AddToBackStack(null);
            transaction.Commit();
        }
        /// <summary>
        /// Checks run in a fixed order and each early return skips the rest. A company
        /// representative sees the restriction popup. Next, an enabled failover switch goes to the
        /// RWD pages. Only otherwise is the native booking search list opened.
        /// </summary>
        async private void BookButton_Click(object sender, EventArgs e)
        {
            
            if(userProfile?.IsCompanyRepresentative ?? false)
            {
                BookingRestrictedPopup = new DalvirenSuccessDialog(Activity,langOffers.NB_Company_Representative_Booking_Restriction_popup_title,
                    langOffers.NB_Company_Representative_Booking_Restriction_popup_desc, langOffers.NB_Company_Representative_Booking_Restriction_popup_Ok);
                // The popup is 80% of the screen width, truncated to whole pixels: a 1080-pixel
                // screen gives 864.
                int popupWidth = (int)(Resources.DisplayMetrics.WidthPixels * 0.8);
                BookingRestrictedPopup.GetPopupDialog().Window.SetLayout(popupWidth, ViewGroup.LayoutParams.WrapContent);
                BookingRestrictedPopup.ShowDialog();
                return;
            }
            // Comparing with true means a missing configuration object yields null, and the native
            // booking path is taken.
            if(AppConfigHelper.Current?.FailoverSwitchForRWDNavigation == true)
            {
                MoveToRwdPages();
                return;
            }

            nativebookingviewmodel.NBJourneyType = Core.Configurations.NativeBookingJourneyType.Offer;
            // The search list is awaited before the reset, and only then are the default room and
            // guest counts applied. The defaults are 1 room, 2 adults and 0 children, and any
            // earlier destination-specific data is cleared first.
            await nativebookingviewmodel.GetBookingSearchList();
            nativebookingviewmodel.ResetDataOnDestinationChange();
            nativebookingviewmodel.IsDefaultDatesChanged = false;
            nativebookingviewmodel.SelectedNoOfChildrenDroid = 0;
            nativebookingviewmodel.SelectedNoOfRoomsDroid = 1;
            nativebookingviewmodel.SelectedNoOfAdultsDroid = 2;
            var isOffersocreen= true;

            FragmentTransaction transaction = Activity.SupportFragmentManager.BeginTransaction();
            // The container id is passed so the search list can add its own follow-up fragments
            // into the same holder. The offer and the true offer-screen flag tell it this is an
            // offer booking journey.
            transaction.Add(Resource.Id.Activity_FragmentContentHolder, new NativeBookingSearchListFragment(Resource.Id.Activity_FragmentContentHolder,
                nativebookingviewmodel,SelectedDestinationType,null,null,null,false,false,DalvirenCurrentOffer,isOffersocreen));
            transaction.SetTransition(FragmentTransaction.TransitFragmentOpen);
            transaction.AddToBackStack(null);
            transaction.Commit();
        }      

        /// <summary>
        /// Both branches open RWDActivity with the offer's property codes, its force-download value
        /// and a display channel string. The channel defaults to "dalviren-app" unless the offer
        /// has a non-empty DisplayToChannel list, which CommonUtility.GetStringAppChannel then
        /// formats. The branches differ in the ActionBarLabel extra and in the analytics view tag.
        /// Only the no-profile branch adds the ContinueGuestLearnMore discount query string.
        /// </summary>
        private void MoveToRwdPages()
        {
            if (continueAsGuestFlag == false)
            {
                Intent intent = new Intent(Activity, typeof(RWDActivity));
                intent.PutExtra("ActionBarLabel", "None");
                // The discount query string is fixed here, not taken from the offer.
                intent.PutExtra("ContinueGuestLearnMore", "?discountCodeType=1&discountCode=LONGSTAY30");
                intent.PutExtra("LoadLoggedinOfferPropertiesCodeList", DalvirenCurrentOffer?.Properties);
                intent.PutExtra("forceAppDownload", DalvirenCurrentOffer?.ForceAppDownload);
                string lstDisplayToChannel = "dalviren-app";
                if (DalvirenCurrentOffer?.DisplayToChannel != null)
                {
                    if (DalvirenCurrentOffer?.DisplayToChannel.Count != 0)
                    {
                        lstDisplayToChannel = CommonUtility.GetStringAppChannel(DalvirenCurrentOffer?.DisplayToChannel);
                    }
                }
                intent.PutExtra("displayToChannel", lstDisplayToChannel);
                AdobeAnalytics.GetInstance().TrackScreen(AdobeAnalytics.ScreenNames.LearnMoreTNCScreen);
                // Reports the one-based position together with the total number of offers in the
                // view model's list.
                GuestAnalytics.GetAnalyticsInstance().TrackCTAOfferVoucher("Book now", (int)DALVIREN.Core.Enums.DalvirenViewTags.GuestViewOfferLearnmore, DalvirenCurrentOffer,null, (Position+1).ToString(), offersViewModel.LstDalvirenOffer.Count.ToString());
                StartActivity(new Intent(intent));
            }
            else
            {
                Intent intent = new Intent(Activity, typeof(RWDActivity));
                // With a stored profile the RWD screen is told to load the logged-in offer, and no
                // discount query string is passed.
                intent.PutExtra("ActionBarLabel", "LoadLoggedinOffer");
                intent.PutExtra("LoadLoggedinOfferPropertiesCodeList", DalvirenCurrentOffer?.Properties);
                intent.PutExtra("forceAppDownload", DalvirenCurrentOffer?.ForceAppDownload);
                string lstDisplayToChannel = "dalviren-app";
                if (DalvirenCurrentOffer?.DisplayToChannel != null)
                {
                    if (DalvirenCurrentOffer?.DisplayToChannel.Count != 0)
                    {
                        lstDisplayToChannel = CommonUtility.GetStringAppChannel(DalvirenCurrentOffer.DisplayToChannel);
                    }
                }
                intent.PutExtra("displayToChannel", lstDisplayToChannel);
                GuestAnalytics.GetAnalyticsInstance().TrackCTAOfferVoucher("Book now", (int)DalvirenViewTags.DALVIRENViewOfferLearnmore, DalvirenCurrentOffer,null, (Position+1).ToString(), offersViewModel.LstDalvirenOffer.Count.ToString());
                AdobeAnalytics.GetInstance().TrackScreen(AdobeAnalytics.ScreenNames.LearnMoreTNCScreen);
                StartActivity(new Intent(intent));
            }
        }
        /// <summary>
        /// The progress indicator wraps a synchronous call on the UI thread, so it only covers
        /// HandleParticipateclick itself. CommitAllowingStateLoss keeps the commit from throwing if
        /// the activity has already saved its state.
        /// </summary>
        private void ParticipatingLabel_Click(object sender, EventArgs e)
        {
            DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity,true);
            List<PropertyOffer> participatingList = offersViewModel.HandleParticipateclick(DalvirenCurrentOffer);
            DalvirenProgressIndicator.Instance.StopLoader();

            // A true flag, meaning a stored profile exists, records
            // ParticipatingPropertyGuestScreen; false records ParticipatingPropertyScreen.
            if (continueAsGuestFlag)
                AdobeAnalytics.GetInstance().TrackScreen(AdobeAnalytics.ScreenNames.ParticipatingPropertyGuestScreen);
            else
                AdobeAnalytics.GetInstance().TrackScreen(AdobeAnalytics.ScreenNames.ParticipatingPropertyScreen);
            FragmentTransaction transaction = Activity.SupportFragmentManager.BeginTransaction();
            transaction.Add(Resource.Id.Activity_FragmentContentHolder, new ParticipatingListFragment(offersViewModel, participatingList, this));
            transaction.SetTransition(FragmentTransaction.TransitFragmentOpen);
            transaction.AddToBackStack(null);
            transaction.CommitAllowingStateLoss();
        }

        /// <summary>
        /// Callback from ILearnMoreFragmentChange, called by the terms and participating fragments
        /// from their OnStop. It reapplies the transparent status bar and hides the tab bar again
        /// after their white-bar styling.
        /// </summary>
        public void ChangeStatusBarColr()
        {
            try
            {
                ChangeStatusBarColor();
            }catch(Exception ex)
            {
                DALVIRENLoger.WriteLine(ex.StackTrace);
            }
        }

        /// <summary>
        /// Opens the URL in whichever installed app handles a view action, outside this app.
        /// </summary>
        public void OpenAppBrowser(string url)
        {
            var uri = Android.Net.Uri.Parse(url);
            Intent intent = new Intent(Intent.ActionView, uri);
            StartActivity(intent);
        }

        /// <summary>
        /// Undoes the HideTabBar call from ChangeStatusBarColor when this fragment stops. The cast
        /// and null check mean only a DashboardActivity host gets its tab bar back.
        /// </summary>
        public override void OnStop()
        {
            var activity = (DashboardActivity)Activity;
            if (activity != null)
            {
                activity.ShowTabBar();
            }
            base.OnStop();
        }

        /// <summary>
        /// Wraps the offer's HTML description in a div with a fixed font, size and colour and loads
        /// it with BaseLiveDomain as base URL. Relative links and images in the description
        /// therefore resolve against that domain. JavaScript, DOM storage and automatic image
        /// loading are turned on for the content. The transparent background lets the fragment
        /// layout show behind the text.
        /// </summary>
        void UpdateWebViewDescription()
        {   
            // The client gets the Activity so tapped http links can be sent to an external app.
            DescriptionLabel.SetWebViewClient(new LearnMoreWebViewClient(Activity));
            DescriptionLabel.SetWebChromeClient(new WebChromeClient() {});
            DescriptionLabel.Settings.JavaScriptEnabled = true;
            DescriptionLabel.Settings.SetPluginState(WebSettings.PluginState.On);
            DescriptionLabel.Settings.LoadWithOverviewMode = true;
            DescriptionLabel.Settings.DomStorageEnabled = true;
            DescriptionLabel.Settings.SetAppCacheEnabled(true);
            DescriptionLabel.Settings.LoadsImagesAutomatically = true;
            DescriptionLabel.Settings.MixedContentMode = MixedContentHandling.AlwaysAllow;
            DescriptionLabel.LoadDataWithBaseURL(DalvirenConfig.BaseLiveDomain, "<div style=\"font-family: Arial; font-style: normal; font-weight: normal; font-size: 15px; color: #4D4D4D;\">"
                + DalvirenCurrentOffer.OfferDescription + "</div>", "text/html", "UTF-8", DalvirenConfig.BaseLiveDomain);
            DescriptionLabel.SetBackgroundColor(Color.Transparent);
        }
   
    }
    /// <summary>
    /// Sends links tapped inside an embedded WebView to an external viewer, using the context it
    /// was built with.
    /// </summary>
    class LearnMoreWebViewClient : WebViewClient
    {
        Context mContext;
        public LearnMoreWebViewClient(Context context)
        {
            this.mContext = context;
        }
        /// <summary>
        /// For a non-empty URL starting with "http", which also covers https, it stops the current
        /// load and starts a view intent for the URL. It returns false for every URL, so it never
        /// reports that it fully handled the navigation, and non-http URLs are left to the WebView.
        /// </summary>
        public override bool ShouldOverrideUrlLoading(WebView view, IWebResourceRequest request)
        {
            var urlString = request.Url.ToString();
            if(!string.IsNullOrEmpty(urlString))
            if (urlString.StartsWith("http") || urlString.StartsWith("http:"))
            {
                view.StopLoading();
                Intent intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(urlString));
                mContext.StartActivity(intent);
            }
            return false;
        }
    }

    /// <summary>
    /// Lists the participating properties of an offer in a RecyclerView under a title. When opened
    /// from LearnMoreFragment it holds a listener. The second constructor takes no listener, so
    /// OnStop then restores nothing.
    /// </summary>
    public class ParticipatingListFragment : Fragment
    {
        RecyclerView AsiaRecyclerView;
        List<PropertyOffer> offerCountryList;
        DalvirenCustomTextView Title_textView;
        ImageView BackButton;
        ILearnMoreFragmentChange mListener;
        DalvirenOffer SelctedCurrentOffer;
        string particiaptingPropertytext;
        public ParticipatingListFragment(OffersViewModel offersViewModel1, List<PropertyOffer> participatingPropertyList, ILearnMoreFragmentChange statusChangeListener)
        {
            // The title comes from the view model's language strings. A null view model or
            // Language leaves the title null.
            particiaptingPropertytext = offersViewModel1?.Language?.Learn_more_participating_properties;
            offerCountryList = participatingPropertyList;
            this.mListener = statusChangeListener;
        }
        public ParticipatingListFragment(string particiaptingPropertytext1,  List<PropertyOffer> participatingPropertyList)
        {
            particiaptingPropertytext = particiaptingPropertytext1;
            offerCountryList = participatingPropertyList;
        }
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var rootView = inflater.Inflate(Resource.Layout.side_action_display_participating_property_popup, null);
            InitializeViews(rootView);
            ChangeStatusBarColor();
            // The thread-pool item immediately posts back to the UI thread, so the recycler is set
            // up only after OnCreateView has returned the view.
            System.Threading.ThreadPool.QueueUserWorkItem(o => init());
            return rootView;

        }
        /// <summary>
        /// Exceptions thrown while posting to the UI thread, such as when no activity is attached,
        /// are written to the console.
        /// </summary>
        private void init()
        {
            try
            {
                Activity.RunOnUiThread(() =>
                {
                    IntiializeRecyclerView();
                });
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.StackTrace);
            }
        }
        /// <summary>
        /// Shows a white status bar with dark icons from API 21 up. Each SystemUiVisibility
        /// assignment replaces the whole flag set, so LightStatusBar is the only flag left at the
        /// end.
        /// </summary>
        public void ChangeStatusBarColor()
        {
            try
            {
                if (Android.OS.Build.VERSION.SdkInt < Android.OS.BuildVersionCodes.Lollipop)
                {
                    return;
                }
                else
                {
                    Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LayoutFullscreen;
                    Activity.Window.SetStatusBarColor(new Color(Activity.GetColor(Android.Resource.Color.White)));
                    Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LightStatusBar;

                }
            }
            catch (Exception ex)
            {
                DALVIRENLoger.WriteLine(ex.StackTrace);
            }
        }

        void InitializeViews(View view)
        {

            AsiaRecyclerView = view.FindViewById<RecyclerView>(Resource.Id.participatingPropertyAsiaRecyclerView);
            Title_textView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.side_action_display_participating_property_popupTitle_Label);
            BackButton = view.FindViewById<ImageView>(Resource.Id.backSideActionButton);
            Title_textView.Text = particiaptingPropertytext ;
            BackButton.Clickable = true;
            BackButton.Click += delegate {
                Activity.OnBackPressed();
            };
        }

        /// <summary>
        /// Asks the parent screen to reapply its own status-bar styling once this list is no longer
        /// visible.
        /// </summary>
        public override void OnStop()
        {
            if (mListener != null)
                mListener.ChangeStatusBarColr();
            base.OnStop();
        }
        /// <summary>
        /// The accessibility event moves screen-reader focus to the list. The adapter is set only
        /// for a non-null, non-empty list; otherwise the RecyclerView keeps no adapter and shows
        /// nothing. Called on the UI thread already, so RunOnUiThread runs the action at once.
        /// </summary>
        void IntiializeRecyclerView()
        {
            var layoutManager = new LinearLayoutManager(Activity);
            AsiaRecyclerView.SetLayoutManager(layoutManager);
            AsiaRecyclerView.SendAccessibilityEvent(Android.Views.Accessibility.EventTypes.ViewAccessibilityFocused);
            if (offerCountryList != null && offerCountryList.Count > 0)
            {
                CustomParticipatingPropertyAdapter adapter;
                adapter = new CustomParticipatingPropertyAdapter(this.Activity, offerCountryList);
                Activity.RunOnUiThread(() =>
                {
                    AsiaRecyclerView.SetAdapter(adapter); ;
                });
            }
        }
    }
    /// <summary>
    /// Shows terms and conditions in a WebView in one of two modes. Offer mode takes the view
    /// model, a listener and the offer. Voucher mode takes ready HTML and a title and has no
    /// listener.
    /// </summary>
    public class LearnMoreViewTermsFragment : Fragment
    {
        OffersViewModel offersViewModel;
        DalvirenCustomTextView TitleText;
        WebView ContentText;
        ImageView CrossButtonImageView;
        ILearnMoreFragmentChange mListener;
        string VoucherTermsContent;
        string voucherTitle;
        DalvirenOffer CurrentDalvirenOffer;
        public LearnMoreViewTermsFragment(OffersViewModel offersViewModel1, ILearnMoreFragmentChange statusChangeListener,DalvirenOffer dalvirenOffer)
        {
            this.offersViewModel = offersViewModel1;
            this.mListener = statusChangeListener;
            CurrentDalvirenOffer = dalvirenOffer;
        }
        public LearnMoreViewTermsFragment(string htmlContent,string TncTitle)
        {
            this.VoucherTermsContent = htmlContent;
            this.voucherTitle = TncTitle;   
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var rootView = inflater.Inflate(Resource.Layout.Activity_Fragment_learnmore_view_terms_condition, null);
            InitializeViews(rootView);
            InitializeData();
            ChangeStatusBarColor();
            return rootView;
        }
        void InitializeViews(View view)
        {
            TitleText = view.FindViewById<DalvirenCustomTextView>(Resource.Id.side_action_display_participating_property_popupTitle_Label);
            ContentText = view.FindViewById<WebView>(Resource.Id.TermsContentLabel);
            CrossButtonImageView = view.FindViewById<ImageView>(Resource.Id.CrossSideActionButton);
            CrossButtonImageView.Clickable = true;
            CrossButtonImageView.Click += CrossButtonImageView_Click;
        }
        public void ChangeStatusBarColor()
        {
            try
            {
                if (Android.OS.Build.VERSION.SdkInt < Android.OS.BuildVersionCodes.Lollipop)
                {
                    return;
                }
                else
                {
                    Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LayoutFullscreen;
                    Activity.Window.SetStatusBarColor(new Color(Activity.GetColor(Android.Resource.Color.White)));
                    Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LightStatusBar;

                }
            }
            catch (Exception ex)
            {
                DALVIRENLoger.WriteLine(ex.StackTrace);
            }
        }
        /// <summary>
        /// Closing goes through the activity's back handling, which pops this fragment off the back
        /// stack.
        /// </summary>
        private void CrossButtonImageView_Click(object sender, EventArgs e)
        {
            Activity.OnBackPressed();
        }
        /// <summary>
        /// With a listener, the parent screen reapplies its transparent status bar when the terms
        /// view stops.
        /// </summary>
        public override void OnStop()
        {
            if (mListener != null)
                mListener.ChangeStatusBarColr();
            base.OnStop();
        }

        /// <summary>
        /// The view model decides the mode. In offer mode the title comes from the language
        /// strings, and newlines in the terms become &lt;br&gt; tags, because newlines collapse
        /// when rendered as HTML. For example, "a\nb" shows on two lines. Null terms give null
        /// HTML. In voucher mode nothing loads when the content is null, so both title and web view
        /// stay empty.
        /// </summary>
        void InitializeData()
        {
            if (offersViewModel != null)
            {
                TitleText.Text = offersViewModel?.Language.Tnc_galrerel_tnc_title;
                string html = CurrentDalvirenOffer.TermsConditions?.Replace("\n", @"<br>");
                // A null base URL loads the HTML without an origin, so relative links in the terms
                // do not resolve against any domain.
                ContentText.LoadDataWithBaseURL(null, html, "text/html", "UTF-8", null);
            }
            else
            {
                if(VoucherTermsContent!=null)
                {
                    ContentText.LoadDataWithBaseURL(null, VoucherTermsContent, "text/html", "UTF-8", null);
                    TitleText.Text = voucherTitle;

                }
            }
            
        }

    }
}
