/*
 * Shows one of two lists for a selected booking property, chosen by the flag passed to the
 * constructor. It can show the property's facility groups as collapsible bullet lists, or one
 * collapsible "Children and Extra Bed" HTML section. OnCreateView inflates the layout, styles the
 * status bar, looks up the views in InitializeView and then calls InitializeData. InitializeData
 * picks AddMoreFacilities or AddAdditionalInformation. Each of these inflates the same expandable
 * row layout once per section and appends it to the shared container. Every header click toggles
 * its own body between visible and gone and swaps the up and down arrow to match.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Support.V4.App;
using Android.Text.Style;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.ViewModels.BookModule;
using DALVIREN.Droid.CustomRenderers;
using Java.Lang;
using DALVIREN.Core.Models.Output;
using System.Collections.Generic;
using Android.Text;

namespace DALVIREN.Droid.Activities.Fragments.NativeBooking
{
    public class NativeBookingAdditionalAmenitiesFragment : Fragment
    {
        ImageView BackButton;
        LinearLayout AdditionalAmenitieslayout;

        DalvirenCustomTextView ChargesApplyTV;
        DalvirenCustomTextView ScreenTitle;

        int ContainerViewId;

        string AdditionalFacilityDesc;

        List<FacilityGroup> ViewMoreFacilityList;
        BookingPropertyList SelectedProperty;
        bool OpenViewMoreFacilities;

        private DALVIREN.Core.ViewModels.BookModule.NativeBookingViewModel nativeBookingViewModel;

        /// <summary>
        /// The facility groups are read at construction, so SelectedProperty and its Facilities
        /// must be non-null here or construction throws.
        /// </summary>
        public NativeBookingAdditionalAmenitiesFragment(int ContainerViewId, NativeBookingViewModel nativebookingviewmodel1, BookingPropertyList SelectedProperty, bool openViewMoreFacilities1) : base()
        {
            this.ContainerViewId = ContainerViewId;
            this.nativeBookingViewModel = nativebookingviewmodel1;
            this.SelectedProperty = SelectedProperty;
            OpenViewMoreFacilities = openViewMoreFacilities1;
            ViewMoreFacilityList = SelectedProperty.Facilities.FacilityGroup;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.NativBooking_AditionalAmenities_screen_layout, container, false);
            ChangeStatusBarColor();
            InitializeView(view);
            InitializeData();
            return view;
        }

        private void InitializeView(View view)
        {

            BackButton = view.FindViewById<ImageView>(Resource.Id.BackButton);
            BackButton.Clickable = true;
            BackButton.Click += BackButton_Click;



            ScreenTitle = view.FindViewById<DalvirenCustomTextView>(Resource.Id.TopBarTitle);
            ChargesApplyTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.NB_Property_Details_charges_apply);
            AdditionalAmenitieslayout = view.FindViewById<LinearLayout>(Resource.Id.LinearLayoutAdditionalAmentities);

            // Despite the local name this is the top bar; for guest logins all four of its
            // paddings are set to zero.
            var nativeBookingPropertyDetailsScrollView = view.FindViewById<LinearLayout>(Resource.Id.TopBar);

            if (nativeBookingViewModel?.LoginType == Core.Configurations.LoginType.GuestLogin)
                nativeBookingPropertyDetailsScrollView.SetPadding(0, 0, 0, 0);
        }

        /// <summary>
        /// Only one of the two sections is built per fragment; the facility path returns early so
        /// the additional-information row is never added alongside it.
        /// </summary>
        private void InitializeData()
        {
            if (OpenViewMoreFacilities)
            {
                AddMoreFacilities();
                return;
            }
            AddAdditionalInformation();
        }




        /// <summary>
        /// Shared by AddAdditionalInformation and its click handler, which reads the current
        /// visibility to decide which way to toggle.
        /// </summary>
        WebView DescriptionWV;

        string ChildrenExtraBedDescription;
        View ChildrenBottomDividerLine;

        /// <summary>
        /// Builds a single expandable row whose body is a transparent WebView rendering the
        /// property's children-and-extra-bed HTML, and hides the charges note that only the
        /// facility list uses.
        /// </summary>
        private void AddAdditionalInformation()
        {
            ScreenTitle.Text = nativeBookingViewModel.Language.NB_Property_Details_additional_information_title;

            LayoutInflater additionalFacilityInflater =
             LayoutInflater.From(Activity);

            View additionalInfoView =
             additionalFacilityInflater.Inflate(Resource.Layout.NativeBooking_AdditionAlAmenities_Expandable_ListLayout, null);
            ChildrenBottomDividerLine = additionalInfoView.FindViewById<View>(Resource.Id.ExpandableListBottomDividerLine);
            DalvirenCustomTextView headerTextview = additionalInfoView.FindViewById<DalvirenCustomTextView>(Resource.Id.HeaderTextView);
            headerTextview.Text = "Children and Extra Bed";
            DescriptionWV = additionalInfoView.FindViewById<WebView>(Resource.Id.ListDetailsDescriptionWV);
            DescriptionWV.SetBackgroundColor(Color.Transparent);
            // A null base URL and UTF-8 encoding mean the HTML string is rendered as-is without
            // resolving relative links.
            DescriptionWV.LoadDataWithBaseURL(null, SelectedProperty.DisplayChildrenAndExtraBed, "text/html", "UTF-8", null);
            ChargesApplyTV.Visibility = ViewStates.Gone;
            // The row starts expanded: description and divider visible with the up arrow, matching
            // the "visible" branch of the toggle below.
            DescriptionWV.Visibility = ViewStates.Visible;
            ChildrenBottomDividerLine.Visibility = ViewStates.Visible;
            headerTextview.SetCompoundDrawablesWithIntrinsicBounds(null, null, Activity.GetDrawable(Resource.Drawable.up_arrow), null);


            headerTextview.Clickable = true;
            // The divider is toggled together with the WebView so a collapsed row leaves no stray
            // line under the header.
            headerTextview.Click += delegate
            {
                if (DescriptionWV.Visibility == ViewStates.Visible)
                {
                    DescriptionWV.Visibility = ViewStates.Gone;
                    ChildrenBottomDividerLine.Visibility = ViewStates.Gone;
                    headerTextview.SetCompoundDrawablesWithIntrinsicBounds(null, null, Activity.GetDrawable(Resource.Drawable.down_arrow), null);
                }
                else
                {
                    DescriptionWV.Visibility = ViewStates.Visible;
                    ChildrenBottomDividerLine.Visibility = ViewStates.Visible;
                    headerTextview.SetCompoundDrawablesWithIntrinsicBounds(null, null, Activity.GetDrawable(Resource.Drawable.up_arrow), null);
                }
            };

            AdditionalAmenitieslayout.AddView(additionalInfoView);


        }


        /// <summary>
        /// Adds one expandable row per facility group, titled with EntityTitle, whose body lists
        /// the group's facility names as bullets.
        /// </summary>
        private void AddMoreFacilities()
        {
            ScreenTitle.Text = nativeBookingViewModel.Language.NB_Property_Details_other_facilities_amenities_title;
            ChargesApplyTV.Text = nativeBookingViewModel.Language.NB_Room_Details_charges_apply;

            // Counting starts at index 1, so the group at index 0 is not listed here; a list with
            // zero or one group adds no rows.
            for (int j = 1; j < ViewMoreFacilityList.Count; j++)
            {
                var item = ViewMoreFacilityList[j];
                if (item != null)
                {
                    // A null DisplayFacilities makes the null-conditional comparison false, so
                    // groups without facilities or without an EntityName are skipped.
                    if (item.DisplayFacilities?.Count > 0 && !string.IsNullOrEmpty(item.EntityName))
                    {
                        LayoutInflater additionalFacilityInflater =
                         LayoutInflater.From(Activity);

                        View additionalInfoView =
                         additionalFacilityInflater.Inflate(Resource.Layout.NativeBooking_AdditionAlAmenities_Expandable_ListLayout, null);

                        DalvirenCustomTextView headerTextview = additionalInfoView.FindViewById<DalvirenCustomTextView>(Resource.Id.HeaderTextView);
                        headerTextview.Text = item.EntityTitle;
                        DalvirenCustomTextView AmenitieslistTextview = additionalInfoView.FindViewById<DalvirenCustomTextView>(Resource.Id.ListDetailsDescriptionTexView);
                        var style_builder = new SpannableStringBuilder();

                        for (int i = 0; i < item.DisplayFacilities.Count; i++)
                        {
                            string facilityName = string.IsNullOrEmpty(item.DisplayFacilities[i].Name) ? "" : item.DisplayFacilities[i].Name;
                            // Each entry becomes "name \n" with the bullet span over the name
                            // only; for "Pool" that is "Pool \n" with the span over 0 to 4, and an
                            // empty name gives a zero-length span.
                            SpannableString facilitySpan = new SpannableString(facilityName + " " + "\n");
                            facilitySpan.SetSpan(new BulletSpan(20, Color.Black, 5), 0, facilityName.Length, 0);
                            style_builder.Append(facilitySpan);
                        }

                        AmenitieslistTextview.SetText(style_builder, TextView.BufferType.Spannable);

                        // Only the row built for index 1 is forced open with the up arrow; if
                        // index 1 is skipped by the filter above, no row is forced open, and other
                        // rows keep the layout's initial state.
                        if (j == 1)
                        {
                            AmenitieslistTextview.Visibility = ViewStates.Visible;
                            headerTextview.SetCompoundDrawablesWithIntrinsicBounds(null, null, Activity.GetDrawable(Resource.Drawable.up_arrow), null);
                        }
                        headerTextview.Clickable = true;
                        headerTextview.Click += delegate
                        {
                            if (AmenitieslistTextview.Visibility == ViewStates.Visible)
                            {
                                AmenitieslistTextview.Visibility = ViewStates.Gone;
                                headerTextview.SetCompoundDrawablesWithIntrinsicBounds(null, null, Activity.GetDrawable(Resource.Drawable.down_arrow), null);
                            }
                            else
                            {
                                AmenitieslistTextview.Visibility = ViewStates.Visible;
                                headerTextview.SetCompoundDrawablesWithIntrinsicBounds(null, null, Activity.GetDrawable(Resource.Drawable.up_arrow), null);
                            }
                        };

                        AdditionalAmenitieslayout.AddView(additionalInfoView);
                    }
                }
            }
        }


        /// <summary>
        /// The status bar is restyled on every resume, and the host's tab bar is hidden while this
        /// screen shows.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();

            ChangeStatusBarColor();
            // The null check only covers a missing Activity; the cast itself expects the host to
            // be a DashboardActivity.
            DashboardActivity dashboardActivity = (DashboardActivity)this.Activity;
            if (dashboardActivity != null)
                dashboardActivity.HideTabBar();
        }

        /// <summary>
        /// Sets a white status bar with the light-status-bar flag, which asks for dark icons.
        /// Devices older than Lollipop are left unchanged, and any exception is ignored so that
        /// view creation still completes.
        /// </summary>
        private void ChangeStatusBarColor()
        {
            try
            {
                if (Android.OS.Build.VERSION.SdkInt < Android.OS.BuildVersionCodes.Lollipop)
                {
                    return;
                }
                Activity.Window.DecorView.SystemUiVisibility = StatusBarVisibility.Visible;
                Activity.Window.SetStatusBarColor(new Android.Graphics.Color(Activity.GetColor(Resource.Color.white)));
                // This assignment replaces the Visible flag set two lines up, so only
                // LightStatusBar remains in effect.
                Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LightStatusBar;
            }
            catch (System.Exception)
            {

            }
        }

        /// <summary>
        /// Delegates to the activity's back handling rather than managing the fragment transaction
        /// here.
        /// </summary>
        private void BackButton_Click(object sender, EventArgs e)
        {
            Activity.OnBackPressed();
        }
    }
}
