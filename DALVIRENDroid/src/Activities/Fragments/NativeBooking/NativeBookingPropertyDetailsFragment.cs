/*
 * Shows one booking property from the BookingPropertyList given to the constructor: an image
 * pager, contact rows, a description, facility lists, awards and a "good to know" block, with
 * captions taken from the view model's Language strings. OnCreateView inflates the layout, makes
 * the status bar transparent, then InitializeView stores every view in a field before
 * InitializeData fills them and wires the click handlers, so that order must hold. Most taps add a
 * child fragment on containerViewId and put it on the back stack; the address, email and phone
 * rows start external intents instead. A scroll listener switches between a transparent status bar
 * with no top bar and a solid status bar with the top bar, and the lifecycle overrides reset the
 * status bar and hide the dashboard tab bar.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.App;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.ViewModels.BookModule;
using DALVIREN.Droid.Adapters;
using DALVIREN.Droid.CustomRenderers;
using FFImageLoading.Svg.Platform;
using Java.Lang;
using Newtonsoft.Json;

namespace DALVIREN.Droid.Activities.Fragments.NativeBooking
{
    /// <summary>
    /// Acts as its own image pager callback, so a gallery tap calls GoToPortratitFragment, and as
    /// the scroll view's listener, so OnScrollChanged runs on every scroll.
    /// </summary>
    public class NativeBookingPropertyDetailsFragment : Android.Support.V4.App.Fragment, INativeBookingViewPagerImageAdapter, ViewTreeObserver.IOnScrollChangedListener
    {
        DalvirenCustomTextView TopBarTitleTV, PropertyNameTV, SustainabilityTV, PropertyRatingTV, PropertyAddressTV, PropertyEmailTV, PropertyContactNoTV;
        ImageView BackButton, TopBarBackButton, PropertyLogo, ReviewProInfoIcon, PropertyAddressIcon, PropertyEmailIcon, PropertyPhoneIcon, SustainabilityIcon, SustainablityInfoIcon, PropertyMap, ClockIcon, LanguageIcon, CreditCardIcon, CancellationIcon;
        DalvirenCustomTextView PropertyApartmentTV, PropertyApartmentDescTV, MoreDetailsTV, FacilitiesAmenitiesTitle, AdditionInfoTV, GoodToKnowTitle, CheckInTV, CheckOutTV, LanguageTitle, LanguageValue, CreditCardTV, CancellationTitle, CancellationDescTv, FromTextView, CurrencyTextView, RateTextView, StayOptionTextView;
        DalvirenCustomButton ViewMoreFacilities, ViewRates;
        Android.Support.V4.View.ViewPager PropertyImageAdapter;
        Android.Support.Design.Widget.TabLayout CircularTabLayout;
        RatingBar PropertyRatingBar;
        RelativeLayout RatingLayout, ReviewLayout, SustainabilityLayout, CheckInOutTimeLayout, LanguageLayout, CreditCardLayout, CancellationPolicyLayout;
        LinearLayout TopBarLinearLayout, FeaturedFacilitiesLayout, PropertyFacilitiesLayout, GoodToKnowLayout;
        Android.Support.V7.Widget.RecyclerView PropertyAwardRecyclerView, CreditCardRecyclerview;
        Android.Support.V7.Widget.LinearLayoutManager HorizontalLayoutManager, CCHorizontalLayoutManager;
        /// <summary>
        /// Passed to NativeBookingAdditionalAmenitiesFragment: true when opened from the View More
        /// Facilities button, false when opened from the additional information row.
        /// </summary>
        bool fromViewMoreFacilities = true;
        /// <summary>
        /// Passed to NativeBookingPropertyWebViewFragment: true from the more details row, false
        /// from the sustainability info icon; each handler sets it just before creating the
        /// fragment.
        /// </summary>
        bool fromMoreDetailsClick = false;
        /// <summary>
        /// Every child fragment opened here is added to this container, and most of them get the
        /// same id so they can open further screens in it.
        /// </summary>
        int containerViewId;
        readonly NativeBookingViewModel nativeBookingViewModel;
        BookingPropertyList SelectedProperty;
        ScrollView PropertyDetailScrollView;
        bool isTextCollapsed = true;
        /// <summary>
        /// May be null; only OnDestroy uses it, to ask the room list to reload its property
        /// thumbnail.
        /// </summary>
        readonly INativeBookingRoomsListingFragment RoomListingListener;
        View AdditionalInfoBottomDividerLine, ViewMoreFacilitiesDividerLine, FacilitiesAmenitiesTopDividerLine;

        /// <summary>
        /// All state arrives through the constructor fields rather than fragment arguments; the
        /// fragment reads them only after the view is created.
        /// </summary>
        public NativeBookingPropertyDetailsFragment(int containerViewId1, NativeBookingViewModel nativebookingviewmodel1, BookingPropertyList selectedProperty1, INativeBookingRoomsListingFragment RoomListingListener1)
        {
            this.containerViewId = containerViewId1;
            this.nativeBookingViewModel = nativebookingviewmodel1;
            this.SelectedProperty = selectedProperty1;
            this.RoomListingListener = RoomListingListener1;
        }

        #region Android LifeCycle Methods

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // attachToRoot is false because the fragment manager attaches the returned view to the
            // container itself.
            var view = inflater.Inflate(Resource.Layout.fragment_native_booking_property_details, container, false);
            // Called before the view is built so the header images draw under a transparent status
            // bar from the start.
            ChangeStatusBarColor();
            InitializeView(view);
            InitializeData();
            return view;
        }

        #endregion

        #region Private Methods

        void InitializeView(View view)
        {
            TopBarLinearLayout = (LinearLayout)view.FindViewById(Resource.Id.native_booking_top_layout);
            // Only for SingleSignOn logins is the top bar padding cleared; a null view model keeps
            // the layout's own padding.
            if (nativeBookingViewModel is not null && nativeBookingViewModel.LoginType == LoginType.SingleSignOn)
            {
                TopBarLinearLayout.SetPadding(0, 0, 0, 0);
            }
            TopBarBackButton = (ImageView)view.FindViewById(Resource.Id.native_booking_top_bar_back_button);

            TopBarTitleTV = (DalvirenCustomTextView)view.FindViewById(Resource.Id.native_booking_top_bar_title_tv);

            BackButton = (ImageView)view.FindViewById(Resource.Id.back_button);
            // The large back button over the header and the compact top bar's back button share
            // BackButton_Click.
            BackButton.Clickable = true;
            BackButton.Click += BackButton_Click;

            SustainabilityLayout = (RelativeLayout)view.FindViewById(Resource.Id.native_booking_property_details_sustainablitiy_layout);
            SustainabilityIcon = (ImageView)view.FindViewById(Resource.Id.native_booking_property_details_sustainability_icon);
            SustainablityInfoIcon = (ImageView)view.FindViewById(Resource.Id.native_booking_property_details_sustainablitiy_info_icon);
            PropertyNameTV = (DalvirenCustomTextView)view.FindViewById(Resource.Id.property_name_tv);
            SustainabilityTV = (DalvirenCustomTextView)view.FindViewById(Resource.Id.native_booking_property_details_sustainablitiy_tv);
            PropertyRatingTV = (DalvirenCustomTextView)view.FindViewById(Resource.Id.property_rating_tv);
            PropertyRatingBar = (RatingBar)view.FindViewById(Resource.Id.property_rating_bar);

            ReviewProInfoIcon = (ImageView)view.FindViewById(Resource.Id.review_pro_info_icon);

            PropertyAddressTV = (DalvirenCustomTextView)view.FindViewById(Resource.Id.address_tv);
            PropertyEmailTV = (DalvirenCustomTextView)view.FindViewById(Resource.Id.email_tv);
            PropertyContactNoTV = (DalvirenCustomTextView)view.FindViewById(Resource.Id.phone_tv);

            PropertyAddressIcon = (ImageView)view.FindViewById(Resource.Id.address_icon);
            PropertyEmailIcon = (ImageView)view.FindViewById(Resource.Id.email_icon);
            PropertyPhoneIcon = (ImageView)view.FindViewById(Resource.Id.phone_icon);

            PropertyLogo = (ImageView)view.FindViewById(Resource.Id.property_logo);

            PropertyMap = (ImageView)view.FindViewById(Resource.Id.property_map);

            PropertyApartmentTV = (DalvirenCustomTextView)view.FindViewById(Resource.Id.property_apartment_tv);
            PropertyApartmentDescTV = (DalvirenCustomTextView)view.FindViewById(Resource.Id.property_apartment_desc_tv);
            MoreDetailsTV = (DalvirenCustomTextView)view.FindViewById(Resource.Id.more_details_tv);

            FacilitiesAmenitiesTitle = (DalvirenCustomTextView)view.FindViewById(Resource.Id.facilities_amenities_title);
            ViewMoreFacilities = (DalvirenCustomButton)view.FindViewById(Resource.Id.native_booking_view_more_facilities_button);
            AdditionInfoTV = (DalvirenCustomTextView)view.FindViewById(Resource.Id.additional_info_tv);

            FromTextView = (DalvirenCustomTextView)view.FindViewById(Resource.Id.native_booking_from_tv);
            CurrencyTextView = (DalvirenCustomTextView)view.FindViewById(Resource.Id.native_booking_currency_tv);
            RateTextView = (DalvirenCustomTextView)view.FindViewById(Resource.Id.native_booking_rate_value);
            StayOptionTextView = (DalvirenCustomTextView)view.FindViewById(Resource.Id.native_booking_stay_option_tv);

            ViewRates = (DalvirenCustomButton)view.FindViewById(Resource.Id.native_booking_view_rates_button);

            RatingLayout = (RelativeLayout)view.FindViewById(Resource.Id.rating_layout);
            ReviewLayout = (RelativeLayout)view.FindViewById(Resource.Id.native_booking_rating_layout);
            GoodToKnowLayout = (LinearLayout)view.FindViewById(Resource.Id.good_to_know_layout);

            CheckInOutTimeLayout = (RelativeLayout)view.FindViewById(Resource.Id.check_in_out_layout);
            LanguageLayout = (RelativeLayout)view.FindViewById(Resource.Id.language_layout);
            CreditCardLayout = (RelativeLayout)view.FindViewById(Resource.Id.credit_card_layout);
            CancellationPolicyLayout = (RelativeLayout)view.FindViewById(Resource.Id.cancellation_policy_layout);

            GoodToKnowTitle = (DalvirenCustomTextView)view.FindViewById(Resource.Id.good_to_know_title);

            ClockIcon = (ImageView)view.FindViewById(Resource.Id.clock_icon);
            LanguageIcon = (ImageView)view.FindViewById(Resource.Id.language_icon);
            CreditCardIcon = (ImageView)view.FindViewById(Resource.Id.credit_card_icon);
            CancellationIcon = (ImageView)view.FindViewById(Resource.Id.cancellation_icon);

            CheckInTV = (DalvirenCustomTextView)view.FindViewById(Resource.Id.check_in_tv);
            CheckOutTV = (DalvirenCustomTextView)view.FindViewById(Resource.Id.check_out_tv);
            LanguageTitle = (DalvirenCustomTextView)view.FindViewById(Resource.Id.language_title);
            LanguageValue = (DalvirenCustomTextView)view.FindViewById(Resource.Id.language_value);
            CreditCardTV = (DalvirenCustomTextView)view.FindViewById(Resource.Id.credit_cards_TV);
            CancellationTitle = (DalvirenCustomTextView)view.FindViewById(Resource.Id.cancellation_title);
            CancellationDescTv = (DalvirenCustomTextView)view.FindViewById(Resource.Id.cancellation_desc);

            PropertyImageAdapter = (Android.Support.V4.View.ViewPager)view.FindViewById(Resource.Id.property_pageradapter);
            CircularTabLayout = (Android.Support.Design.Widget.TabLayout)view.FindViewById(Resource.Id.circular_tab_layout);

            FeaturedFacilitiesLayout = (LinearLayout)view.FindViewById(Resource.Id.featuredFacilitiesSectionLayout);
            PropertyFacilitiesLayout = (LinearLayout)view.FindViewById(Resource.Id.propertyFacilitiesLayout);

            PropertyAwardRecyclerView = (Android.Support.V7.Widget.RecyclerView)view.FindViewById(Resource.Id.propertyAwadsRecyclerView);

            CreditCardRecyclerview = (Android.Support.V7.Widget.RecyclerView)view.FindViewById(Resource.Id.credit_card_recyclerview);

            PropertyDetailScrollView = (ScrollView)view.FindViewById(Resource.Id.property_scrollview);

            AdditionalInfoBottomDividerLine = view.FindViewById(Resource.Id.additionalInfo_divider);
            ViewMoreFacilitiesDividerLine = view.FindViewById(Resource.Id.viewMoreFacilitiesDividerLine);
            FacilitiesAmenitiesTopDividerLine = view.FindViewById(Resource.Id.facilitiesAmenitiesTitle_divider);
        }

        void InitializeData()
        {
            // The compact bar gets the property name now, but it stays hidden until
            // OnScrollChanged finds the list scrolled away from the top.
            TopBarTitleTV.Text = SelectedProperty.PropertyName;
            TopBarBackButton.Clickable = true;
            TopBarBackButton.Click += BackButton_Click;
            // Removed again in OnDestroyView, so each registration is paired with one removal per
            // view.
            PropertyDetailScrollView.ViewTreeObserver.AddOnScrollChangedListener(this);
            // Passing this as the callback is how a tap on a gallery page reaches
            // GoToPortratitFragment.
            NativeBookingViewPagerImageAdapter adapter = new NativeBookingViewPagerImageAdapter(Activity, SelectedProperty.GalleryDetails, this);
            PropertyImageAdapter.Adapter = adapter;
            // SetupWithViewPager creates one tab per adapter page, so the TabLayout works as a
            // page indicator that follows swipes.
            CircularTabLayout.SetupWithViewPager(PropertyImageAdapter);
            // Brandlogo holds a path relative to the site, so it is appended to the fixed host
            // before loading.
            if (!string.IsNullOrEmpty(SelectedProperty.Brandlogo))
            {
                FFImageLoading.ImageService.Instance.LoadUrl("https://www.stays.example" + SelectedProperty.Brandlogo).DownSample(256, 256).Into(PropertyLogo);
            }
            PropertyLogo.Visibility = ViewStates.Gone;
            PropertyNameTV.Text = SelectedProperty.PropertyName;
            // Only the first sustainable item is shown; its icon is an SVG, so a 64 pixel
            // SvgDataResolver decodes both the image and its loading placeholder.
            if (SelectedProperty.Sustainability)
            {
                SustainabilityLayout.Visibility = ViewStates.Visible;
                if (SelectedProperty.Susstainable.SustainableItems.Count > 0)
                {
                    FFImageLoading.ImageService.Instance.LoadUrl("https://www.stays.example" + SelectedProperty.Susstainable.SustainableItems[0].Icon).DownSample(64, 64).WithCustomDataResolver(new SvgDataResolver(64)).WithCustomLoadingPlaceholderDataResolver(new SvgDataResolver(64)).Into(SustainabilityIcon);
                    SustainabilityTV.Text = SelectedProperty.Susstainable.SustainableItems[0].Label;
                    // When the item does not open a new tab, the info icon is shown and opens the
                    // web view fragment; otherwise it is hidden and has no handler.
                    if (!SelectedProperty.Susstainable.SustainableItems[0].OpenNewTab)
                    {
                        SustainablityInfoIcon.Visibility = ViewStates.Visible;
                        SustainablityInfoIcon.Clickable = true;
                        SustainablityInfoIcon.Click += OnClickSustainabilityInfoIcon;
                    }
                    else
                    {
                        SustainablityInfoIcon.Visibility = ViewStates.Gone;
                    }
                }
                else
                {
                    // With Sustainability set but no items, a generic label and a bundled icon
                    // fill the row, and the info icon keeps its layout default.
                    SustainabilityTV.Text = nativeBookingViewModel.Language.NB_Property_Result_Sustainability_text;
                    SustainabilityIcon.SetImageResource(Resource.Mipmap.ic_sustainability_icon);
                }
            }
            else
            {
                SustainabilityLayout.Visibility = ViewStates.Gone;
            }

            ReviewLayout.Visibility = ViewStates.Gone;
            PropertyAddressTV.Text = SelectedProperty.Address;
            PropertyEmailTV.Text = SelectedProperty.Email;
            PropertyContactNoTV.Text = SelectedProperty.Phone;

            // Each contact row hands its value to a system app through an intent rather than a
            // screen inside this app.
            PropertyAddressTV.Click += OpenInBuiltMapApplication;
            PropertyEmailTV.Click += OpenInBuiltEmailApplication;
            PropertyContactNoTV.Click += OpenInBuiltPhoneApplication;

            PropertyApartmentTV.Text = SelectedProperty.DescriptionTitle;
            // The display description goes through
            // CommonUtility.ValidateStringWithSpecialCharacters before it is shown.
            PropertyApartmentDescTV.Text = CommonUtility.ValidateStringWithSpecialCharacters(SelectedProperty.DisplayDescription);

            MoreDetailsTV.Text = nativeBookingViewModel.Language.NB_Property_Details_more_details;
            MoreDetailsTV.Click += MoreDetailsEXpandCollapse;

            // Both null-conditionals guard a missing Location; with no map image the map view
            // keeps its layout content, but it is still clickable.
            if (!string.IsNullOrEmpty(SelectedProperty?.Location?.DisplayMapImage))
            {
                FFImageLoading.ImageService.Instance.LoadUrl(SelectedProperty.Location.DisplayMapImage).LoadingPlaceholder("native_booking_default_image", FFImageLoading.Work.ImageSource.CompiledResource).ErrorPlaceholder("native_booking_default_image", FFImageLoading.Work.ImageSource.CompiledResource).Into(PropertyMap);
            }

            // Both facility lists inflate rows into layouts that are not cleared first, so they
            // must run once for each created view.
            AddFacilitiesAmenities();
            AddPropertyFacilities();

            HorizontalLayoutManager = new Android.Support.V7.Widget.LinearLayoutManager(Activity, Android.Support.V7.Widget.LinearLayoutManager.Horizontal, false);
            PropertyAwardRecyclerView.SetLayoutManager(HorizontalLayoutManager);
            // With ListOfAwards null the comparison is null > 0, which is false, so a null list
            // and an empty list both hide the awards row.
            if (SelectedProperty.ListOfAwards?.Count > 0)
            {
                NativeBookingPropertyAwardsAdapter awardsAdapter = new NativeBookingPropertyAwardsAdapter(Activity, SelectedProperty.ListOfAwards);
                PropertyAwardRecyclerView.SetAdapter(awardsAdapter);
                PropertyAwardRecyclerView.Visibility = ViewStates.Visible;
                // The adapter reports a position, which AwardImgAdpater_ItemClick uses as an index
                // into SelectedProperty.ListOfAwards.
                awardsAdapter.ItemClick += AwardImgAdpater_ItemClick;
            }
            else
            {
                PropertyAwardRecyclerView.Visibility = ViewStates.Gone;
            }

            // The button and its divider line are shown or hidden together, so no divider is left
            // without a button.
            if (SelectedProperty.Facilities.FacilityGroup != null && SelectedProperty.Facilities.FacilityGroup.Count > 0)
            {
                ViewMoreFacilities.Visibility = ViewStates.Visible;
                ViewMoreFacilitiesDividerLine.Visibility = ViewStates.Visible;
                ViewMoreFacilities.Text = nativeBookingViewModel.Language.NB_Property_Details_view_more_facilities;
                ViewMoreFacilities.Click += OpenViewMoreFacilities;
            }
            else
            {
                ViewMoreFacilities.Visibility = ViewStates.Gone;
                ViewMoreFacilitiesDividerLine.Visibility = ViewStates.Gone;
            }

            // The row appears only when DisplayChildrenAndExtraBed has text, and it opens the same
            // amenities fragment as View More with the flag set to false.
            if (!string.IsNullOrEmpty(SelectedProperty.DisplayChildrenAndExtraBed))
            {
                AdditionInfoTV.Visibility = ViewStates.Visible;
                AdditionalInfoBottomDividerLine.Visibility = ViewStates.Visible;
                AdditionInfoTV.Text = nativeBookingViewModel.Language.NB_Property_Details_additional_information;
                AdditionInfoTV.Click += AdditionalAmenitiesSceen;
            }
            else
            {
                AdditionInfoTV.Visibility = ViewStates.Gone;
                AdditionalInfoBottomDividerLine.Visibility = ViewStates.Gone;
            }

            // These two handlers are attached without conditions; the map opens the location
            // fragment and the rating area opens the guest review fragment.
            PropertyMap.Click += OpenPropertyLocationScreen;
            RatingLayout.Click += OpenGuestReviewFragment;
            // The section is shown if any one of five values is present; StaffLanguages is read
            // with no null check, so it must not be null here.
            if (!string.IsNullOrEmpty(SelectedProperty.CheckInTime) || !string.IsNullOrEmpty(SelectedProperty.CheckOutTime) || !string.IsNullOrEmpty(SelectedProperty.StaffLanguages.DisplayStaffLanguages) || (SelectedProperty.SupportedCards?.CardsList != null && SelectedProperty.SupportedCards.CardsList.Count > 0) || !string.IsNullOrEmpty(SelectedProperty.DisplayCancellationPolicy))
            {
                GoodToKnowLayout.Visibility = ViewStates.Visible;
                GoodToKnowSection();
            }
            else
            {
                GoodToKnowLayout.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Each row is decided on its own, so the section can show with only some rows visible; the
        /// title is always set first.
        /// </summary>
        void GoodToKnowSection()
        {
            GoodToKnowTitle.Text = nativeBookingViewModel.Language.NB_Property_Details_good_to_know;
            // The times row needs both values; if only one time is present the row is hidden even
            // though it made the section visible.
            if (!string.IsNullOrEmpty(SelectedProperty.CheckInTime) && !string.IsNullOrEmpty(SelectedProperty.CheckOutTime))
            {
                CheckInOutTimeLayout.Visibility = ViewStates.Visible;
                SpannableStringBuilder checkInText = new SpannableStringBuilder();
                SpannableString checkIncleartext = new SpannableString(nativeBookingViewModel.Language.NB_Property_Detail_check_in);
                // The bold span covers only the label, and ExclusiveExclusive keeps it from
                // spreading to text appended later; a label "Check-in" plus " from 14:00" shows
                // with only "Check-in" in bold.
                checkIncleartext.SetSpan(new StyleSpan(Android.Graphics.TypefaceStyle.Bold), 0, checkIncleartext.Length(), SpanTypes.ExclusiveExclusive);
                checkInText.Append(checkIncleartext);
                SpannableString inClearText = new SpannableString(" " + nativeBookingViewModel.Language.NB_Property_Result_From_text + " " + SelectedProperty.CheckInTime);
                checkInText.Append(inClearText);
                CheckInTV.SetText(checkInText, TextView.BufferType.Spannable);

                SpannableStringBuilder checkOutText = new SpannableStringBuilder();
                SpannableString checkOutcleartext = new SpannableString(nativeBookingViewModel.Language.NB_Property_Detail_check_out);
                checkOutcleartext.SetSpan(new StyleSpan(Android.Graphics.TypefaceStyle.Bold), 0, checkOutcleartext.Length(), SpanTypes.ExclusiveExclusive);
                checkOutText.Append(checkOutcleartext);
                // Built like the check-in line, but joined with the Before text, so a time of
                // 11:00 reads as the check-out label followed by the before word and 11:00.
                SpannableString outClearText = new SpannableString(" " + nativeBookingViewModel.Language.NB_Property_Result_Before_text + " " + SelectedProperty.CheckOutTime);
                checkOutText.Append(outClearText);
                CheckOutTV.SetText(checkOutText, TextView.BufferType.Spannable);
            }
            else
            {
                CheckInOutTimeLayout.Visibility = ViewStates.Gone;
            }

            // The languages string is shown as one piece of text; it is not split.
            if (!string.IsNullOrEmpty(SelectedProperty.StaffLanguages.DisplayStaffLanguages))
            {
                LanguageLayout.Visibility = ViewStates.Visible;
                LanguageTitle.Text = nativeBookingViewModel.Language.NB_Property_Details_language_our_staff_speak;
                LanguageValue.Text = SelectedProperty.StaffLanguages.DisplayStaffLanguages;
            }
            else
            {
                LanguageLayout.Visibility = ViewStates.Gone;
            }

            // There are three nested checks on the same list, so the inner else branch can never
            // run once the outer checks pass. CreditCardLayout is hidden both when CardsList is
            // null and when it is empty.
            if (SelectedProperty.SupportedCards?.CardsList != null)
            {
                if (SelectedProperty.SupportedCards.CardsList?.Count > 0)
                {
                    CreditCardLayout.Visibility = ViewStates.Visible;
                    CreditCardTV.Text = nativeBookingViewModel.Language.NB_Property_Details_cards_accepted_at_property;
                    // A new horizontal layout manager is made on each call, since a RecyclerView
                    // needs its own manager before an adapter can lay out the cards.
                    CCHorizontalLayoutManager = new Android.Support.V7.Widget.LinearLayoutManager(Activity, Android.Support.V7.Widget.LinearLayoutManager.Horizontal, false);
                    CreditCardRecyclerview.SetLayoutManager(CCHorizontalLayoutManager);
                    if (SelectedProperty.SupportedCards?.CardsList?.Count > 0)
                    {
                        NativeBookingPropertyCreditCardAdapter adapter = new NativeBookingPropertyCreditCardAdapter(Activity, SelectedProperty.SupportedCards.CardsList);
                        CreditCardRecyclerview.SetAdapter(adapter);
                    }
                    else
                    {
                        CreditCardRecyclerview.Visibility = ViewStates.Gone;
                        CreditCardTV.Visibility = ViewStates.Gone;
                    }
                }
                else
                {
                    CreditCardLayout.Visibility = ViewStates.Gone;
                }
            }
            else
            {
                CreditCardLayout.Visibility = ViewStates.Gone;
            }
            // IsNullOrEmpty has already excluded null, so the description is always set whenever
            // this layout is shown.
            if (!string.IsNullOrEmpty(SelectedProperty.DisplayCancellationPolicy))
            {
                CancellationPolicyLayout.Visibility = ViewStates.Visible;
                CancellationTitle.Text = nativeBookingViewModel.Language.NB_Property_Details_cancellation_prepayment;
                if (SelectedProperty.DisplayCancellationPolicy != null)
                {
                    CancellationDescTv.Text = CommonUtility.ValidateStringWithSpecialCharacters(SelectedProperty.DisplayCancellationPolicy);
                }
            }
            else
            {
                CancellationPolicyLayout.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// position comes from NativeBookingPropertyAwardsAdapter and indexes the same ListOfAwards
        /// the adapter was built with, so the two must stay in step.
        /// </summary>
        void AwardImgAdpater_ItemClick(object sender, int position)
        {
            ListOfAwards listOfAwards = SelectedProperty.ListOfAwards[position];
            NativeBookingAwardDetailBottomSheet nativeBookingAwardDetailBottomSheet = new NativeBookingAwardDetailBottomSheet(Activity, listOfAwards);
            nativeBookingAwardDetailBottomSheet.ShowBootomSheetDialog();
        }

        void OpenInBuiltMapApplication(object sender, EventArgs e)
        {
            // Builds a maps query from latitude and longitude, with a zoom value and the property
            // name in brackets as the pin label; ActionView lets the system choose a map handler.
            var uri = "http://maps.google.com/maps?q=loc:" + SelectedProperty.Location.Latitude + "," + SelectedProperty.Location.Longitude + "?z=50 (" + SelectedProperty.PropertyName + ")";
            var intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(uri));
            StartActivity(intent);
        }

        void OpenInBuiltEmailApplication(object sender, EventArgs e)
        {
            // ActionSendto with a mailto URI lets only email apps handle the intent, with the
            // address filled in.
            var uri = Android.Net.Uri.Parse("mailto:" + SelectedProperty.Email);
            var intent = new Intent(Intent.ActionSendto, uri);
            StartActivity(intent);
        }

        void OpenInBuiltPhoneApplication(object sender, EventArgs e)
        {
            // ActionDial opens the dialer with the number filled in and places no call, so no call
            // permission is needed.
            var uri = Android.Net.Uri.Parse("tel:" + SelectedProperty.Phone);
            var intent = new Intent(Intent.ActionDial, uri);
            StartActivity(intent);
        }

        /// <summary>
        /// Only the first featured facility group is shown; one row is inflated per facility, and
        /// the title, divider and layout are hidden whenever there is nothing to show.
        /// </summary>
        void AddFacilitiesAmenities()
        {
            // Facilities must not be null for the later AddPropertyFacilities call, but here every
            // step is null-conditional, so a missing group just hides the section.
            if (SelectedProperty?.Facilities?.DisplayFeaturedFacilityGroup != null && (SelectedProperty?.Facilities?.DisplayFeaturedFacilityGroup.Count > 0))
            {
                if (SelectedProperty?.Facilities?.DisplayFeaturedFacilityGroup[0].DisplayFacilities.Count > 0)
                {
                    FacilitiesAmenitiesTopDividerLine.Visibility = ViewStates.Visible;
                    FacilitiesAmenitiesTitle.Visibility = ViewStates.Visible;
                    FeaturedFacilitiesLayout.Visibility = ViewStates.Visible;
                    FacilitiesAmenitiesTitle.Text = nativeBookingViewModel.Language.NB_Property_Details_facilities_amenities;
                    for (int i = 0; i < SelectedProperty.Facilities.DisplayFeaturedFacilityGroup[0].DisplayFacilities.Count; ++i)
                    {
                        FacilityGroupFacilities data = SelectedProperty.Facilities.DisplayFeaturedFacilityGroup[0].DisplayFacilities[i];
                        var inflater = LayoutInflater.From(Activity);
                        // Inflated with no parent, so the row is added to FeaturedFacilitiesLayout
                        // with that layout's default parameters.
                        var addedView = inflater.Inflate(Resource.Layout.native_booking_property_featured_facilities_list_item, null);
                        DalvirenCustomTextView FacilitiesTV = addedView.FindViewById<DalvirenCustomTextView>(Resource.Id.native_booking_featured_facilities_tv);
                        ImageView FacilitiesIcon = addedView.FindViewById<ImageView>(Resource.Id.native_booking_featured_facilities_icon);

                        // Facility icons are SVGs with host-relative paths; after loading they are
                        // tinted with one fixed colour by the colour filter on the next line.
                        FFImageLoading.ImageService.Instance.LoadUrl("https://www.stays.example" + data.ImagePath).DownSample(64, 64).WithCustomDataResolver(new SvgDataResolver(64)).WithCustomLoadingPlaceholderDataResolver(new SvgDataResolver(64)).Into(FacilitiesIcon);                        
                        FacilitiesIcon.SetColorFilter(Color.ParseColor("#87674F"));
                        FacilitiesTV.Text = data.Name;

                        FeaturedFacilitiesLayout.AddView(addedView);
                    }
                }
                else
                {
                    FacilitiesAmenitiesTopDividerLine.Visibility = ViewStates.Gone;
                    FacilitiesAmenitiesTitle.Visibility = ViewStates.Gone;
                    FeaturedFacilitiesLayout.Visibility = ViewStates.Gone;
                }
            }
            else
            {
                FacilitiesAmenitiesTopDividerLine.Visibility = ViewStates.Gone;
                FacilitiesAmenitiesTitle.Visibility = ViewStates.Gone;
                FeaturedFacilitiesLayout.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// One clickable title row per facility detail; Facilities and FacilityDetails are used
        /// with no null check, and an empty list adds nothing.
        /// </summary>
        void AddPropertyFacilities()
        {
            if (SelectedProperty.Facilities.FacilityDetails.Count > 0)
            {
                for (int i = 0; i < SelectedProperty.Facilities.FacilityDetails.Count; ++i)
                {
                    FacilityDetails tempFacilityDetails = SelectedProperty.Facilities.FacilityDetails[i];
                    var inflater = LayoutInflater.From(Activity);
                    var addedView = inflater.Inflate(Resource.Layout.native_booking_facilities_list_item, null);
                    DalvirenCustomTextView FacilitiesType = addedView.FindViewById<DalvirenCustomTextView>(Resource.Id.facilities_type);
                    FacilitiesType.Text = tempFacilityDetails.Title;
                    // The lambda captures tempFacilityDetails, declared inside the loop, so each
                    // row opens its own facility rather than whatever the counter holds when it is
                    // clicked.
                    FacilitiesType.Click += (a, b) =>
                    {
                        OpenFacilitiesDetailedScreen(tempFacilityDetails);
                    };

                    PropertyFacilitiesLayout.AddView(addedView);
                }
            }
        }

        /// <summary>
        /// Add rather than Replace keeps this fragment's view underneath, so pressing back shows it
        /// again without rebuilding it; the false flag asks for the sustainability page.
        /// </summary>
        void OnClickSustainabilityInfoIcon(object sender, EventArgs e)
        {
            fromMoreDetailsClick = false;
            var trans = Activity.SupportFragmentManager.BeginTransaction();
            trans.Add(containerViewId, new NativeBookingPropertyWebViewFragment(SelectedProperty, fromMoreDetailsClick));
            trans.AddToBackStack(null);
            trans.Commit();
        }

        /// <summary>
        /// Despite the name nothing expands here; it opens the same web view fragment as the
        /// sustainability icon, with the flag set to true for the full details.
        /// </summary>
        void MoreDetailsEXpandCollapse(object sender, EventArgs e)
        {
            fromMoreDetailsClick = true;
            var trans = Activity.SupportFragmentManager.BeginTransaction();
            trans.Add(containerViewId, new NativeBookingPropertyWebViewFragment(SelectedProperty, fromMoreDetailsClick));
            trans.AddToBackStack(null);
            trans.Commit();
        }

        /// <summary>
        /// The review fragment gets only the container and the view model, not SelectedProperty, so
        /// its data must already be in the view model.
        /// </summary>
        void OpenGuestReviewFragment(object sender, EventArgs e)
        {
            var trans = Activity.SupportFragmentManager.BeginTransaction();
            trans.Add(containerViewId, new NativeBookingGuestReviewFragment(containerViewId, nativeBookingViewModel));
            trans.SetTransition(Android.Support.V4.App.FragmentTransaction.TransitFragmentOpen);
            trans.AddToBackStack(null);
            trans.Commit();
        }

        /// <summary>
        /// Receives the whole property so the location screen has its coordinates and map data.
        /// </summary>
        void OpenPropertyLocationScreen(object sender, EventArgs e)
        {
            var trans = Activity.SupportFragmentManager.BeginTransaction();
            trans.Add(containerViewId, new NativeBookingPropertyLocationFragment(containerViewId, nativeBookingViewModel, SelectedProperty));
            trans.SetTransition(Android.Support.V4.App.FragmentTransaction.TransitFragmentOpen);
            trans.AddToBackStack(null);
            trans.Commit();
        }

        /// <summary>
        /// Called from the row lambdas in AddPropertyFacilities with the FacilityDetails that row
        /// was built for.
        /// </summary>
        void OpenFacilitiesDetailedScreen(FacilityDetails SelectedFacility)
        {
            var trans = Activity.SupportFragmentManager.BeginTransaction();
            trans.Add(containerViewId, new NativeBookingPropertyFacilitiesDetailedFragment(containerViewId, nativeBookingViewModel, SelectedFacility));
            trans.SetTransition(Android.Support.V4.App.FragmentTransaction.TransitFragmentOpen);
            trans.AddToBackStack(null);
            trans.Commit();
        }

        /// <summary>
        /// Sets the flag to false so the amenities fragment knows it came from the additional
        /// information row.
        /// </summary>
        void AdditionalAmenitiesSceen(object sender, EventArgs e)
        {
            fromViewMoreFacilities = false;
            var trans = Activity.SupportFragmentManager.BeginTransaction();
            trans.Add(containerViewId, new NativeBookingAdditionalAmenitiesFragment(containerViewId, nativeBookingViewModel, SelectedProperty, fromViewMoreFacilities));
            trans.SetTransition(Android.Support.V4.App.FragmentTransaction.TransitFragmentOpen);
            trans.AddToBackStack(null);
            trans.Commit();
        }

        /// <summary>
        /// Same fragment as AdditionalAmenitiesSceen; only the true flag tells it that View More
        /// Facilities opened it.
        /// </summary>
        void OpenViewMoreFacilities(object sender, EventArgs e)
        {
            fromViewMoreFacilities = true;
            var trans = Activity.SupportFragmentManager.BeginTransaction();
            trans.Add(containerViewId, new NativeBookingAdditionalAmenitiesFragment(containerViewId, nativeBookingViewModel, SelectedProperty, fromViewMoreFacilities));
            trans.SetTransition(Android.Support.V4.App.FragmentTransaction.TransitFragmentOpen);
            trans.AddToBackStack(null);
            trans.Commit();
        }

        #endregion

        #region OverRide Methods

        /// <summary>
        /// Restores the transparent status bar when this screen returns from a child fragment or
        /// activity that may have changed it.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();
            ChangeStatusBarColor();
            (Activity as DashboardActivity)?.HideTabBar();
        }

        /// <summary>
        /// Leaves the solid title bar status colour for whatever covers this screen; OnStop and
        /// OnDestroy apply it again.
        /// </summary>
        public override void OnPause()
        {
            base.OnPause();
            ChangeStatusTopBarColor();
            (Activity as DashboardActivity)?.HideTabBar();
        }

        public override void OnDestroyView()
        {
            // Stops the scroll view's tree observer from calling OnScrollChanged after the view
            // fields no longer match a live view.
            PropertyDetailScrollView.ViewTreeObserver.RemoveOnScrollChangedListener(this);
            base.OnDestroyView();
        }

        public override void OnStop()
        {
            base.OnStop();
            ChangeStatusTopBarColor();
            (Activity as DashboardActivity)?.HideTabBar();
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            // Runs after base.OnDestroy so the room list can refresh its thumbnail once this
            // detail screen is gone.
            if (RoomListingListener is not null)
            {
                RoomListingListener.ReloadPropertyThumbnailImage();
            }
            ChangeStatusTopBarColor();
            (Activity as DashboardActivity)?.HideTabBar();
        }

        #endregion

        #region Click Events

        /// <summary>
        /// Does nothing below Lollipop, where SetStatusBarColor does not exist; on newer versions
        /// any exception is swallowed.
        /// </summary>
        void ChangeStatusBarColor()
        {
            try
            {
                if (global::Android.OS.Build.VERSION.SdkInt < global::Android.OS.BuildVersionCodes.Lollipop)
                {
                    return;
                }
                // Assigning the flags replaces all earlier ones, LightStatusBar included, so
                // content draws behind the bar and the status icons go back to the default light
                // style.
                Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LayoutFullscreen;
                Activity.Window.SetStatusBarColor(new Android.Graphics.Color(Activity.GetColor(Android.Resource.Color.Transparent)));
            }
            catch (System.Exception ex)
            {
            }
        }

        /// <summary>
        /// Both back buttons defer to the activity, which pops the back stack if this fragment was
        /// added with AddToBackStack.
        /// </summary>
        void BackButton_Click(object sender, EventArgs e)
        {
            Activity.OnBackPressed();
        }

        /// <summary>
        /// The list is built from SelectedProperty.GalleryDetails, not from the arguments, and no
        /// start index is sent; three images give a JSON array of three DisplayPath strings, and a
        /// null or empty gallery sends "[]".
        /// </summary>
        public void GoToPortratitFragment(int index, List<GalleryDetails> galleryDetails)
        {
            Intent intent = new Intent(Activity, typeof(NativeBookingGalleryViewActivity));
            System.Collections.Generic.List<string> ImagesList = new System.Collections.Generic.List<string>();
            if (SelectedProperty.GalleryDetails?.Count > 0)
            {
                foreach (var item in SelectedProperty.GalleryDetails)
                {
                    ImagesList.Add(item.DisplayPath);
                }
            }

            intent.PutExtra("ImagesList", JsonConvert.SerializeObject(ImagesList));
            // The gallery activity is started for a result with request code 500.
            StartActivityForResult(intent, 500);
        }
        /// <summary>
        /// CanScrollVertically(-1) is false only at the very top: then the header shows with a
        /// transparent bar, and once scrolled the compact top bar and solid colour show; this runs
        /// on every scroll event.
        /// </summary>
        public void OnScrollChanged()
        {
            if (!PropertyDetailScrollView.CanScrollVertically(-1))
            {
                ChangeStatusBarColor();
                TopBarLinearLayout.Visibility = ViewStates.Gone;
            }
            else
            {
                TopBarLinearLayout.Visibility = ViewStates.Visible;
                ChangeStatusTopBarColor();
            }
        }

        /// <summary>
        /// Does nothing below Lollipop; on newer versions any exception is swallowed.
        /// </summary>
        void ChangeStatusTopBarColor()
        {
            try
            {
                if (global::Android.OS.Build.VERSION.SdkInt < global::Android.OS.BuildVersionCodes.Lollipop)
                {
                    return;
                }
                Activity.Window.DecorView.SystemUiVisibility = StatusBarVisibility.Visible;
                Activity.Window.SetStatusBarColor(new Android.Graphics.Color(Activity.GetColor(Resource.Color.property_title_bar)));
                // This assignment replaces the Visible value set two lines up, so the final state
                // holds only LightStatusBar: dark status icons on the title bar colour, and
                // LayoutFullscreen cleared.
                Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LightStatusBar;
            }
            catch (System.Exception ex)
            {
            }
        }

        #endregion

    }
}
