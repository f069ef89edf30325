/*
 * Shows one apartment's details on the dashboard: an image gallery with a tab indicator, the name
 * and description, capacity, size and bed type, up to two featured amenities, and collapsible
 * amenity groups. Content comes from the apartment given to the constructor, and label text comes
 * from the view model's language strings. OnCreateView inflates the layout, binds the views and
 * then fills them; filling must come after binding because it uses the bound fields. The scroll
 * position switches between a transparent full-screen status bar with the top bar hidden and a
 * light status bar with the top bar shown. Gallery taps come back from the adapter through the
 * interface callback and open a gallery activity.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Support.V4.Widget;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.ViewModels.BookModule;
using DALVIREN.Droid.Activities.Fragments;
using DALVIREN.Droid.Adapters;
using DALVIREN.Droid.CustomRenderers;
using FFImageLoading;
using FFImageLoading.Svg.Platform;
using Newtonsoft.Json;
using static Android.Resource;
using Color = Android.Graphics.Color;
using Fragment = Android.Support.V4.App.Fragment;

namespace DALVIREN.Droid.Activities.Fragments.NativeBooking
{
    /// <summary>
    /// Implements the adapter callback so the gallery pager can report taps, and the scroll
    /// listener so the top bar can follow the scroll position.
    /// </summary>
    public class NativeBookingRoomDetailsFragment : Fragment, INativeBookingViewPagerImageAdapter, ViewTreeObserver.IOnScrollChangedListener
    {
        #region  Local View objects

        ImageView BackButton;
        ImageView TopBarBackButton;
        ImageView BrandLogoImageView;
        ImageView MaxPeopleIcon;
        ImageView RoomSizeIcon;
        ImageView BedRoomIcon;
        ImageView AmenityIcon1;
        ImageView AmenityIcon2;
        LinearLayout amenitieslayout;
        LinearLayout TopBarLinearLayout;
        RelativeLayout FeaturedAmenity1;
        RelativeLayout FeaturedAmenity2;
        ViewPager RoomTypeImageAdapter;
        TabLayout tabLayout;

        DalvirenCustomTextView MaxPeopleTV;
        DalvirenCustomTextView RoomSizeTV;
        DalvirenCustomTextView BedRoomTV;
        DalvirenCustomTextView ChargesApplyTV;
        DalvirenCustomTextView AmenityTV1;
        DalvirenCustomTextView AmenityTV2;
        DalvirenCustomTextView RoomTypeTV;
        DalvirenCustomTextView RoomDescTextView;
        DalvirenCustomTextView MoreDetailsTV;
        DalvirenCustomTextView TopBarTitleTV;
        #endregion

        #region Local variables

        private int containerViewId;
        NativeBookingViewModel nativebookingviewmodel;
        /// <summary>
        /// Starts true, so the first tap on the more-details label expands the description. Only
        /// MoreDetailsEXpandCollapse flips it.
        /// </summary>
        bool isTextCollapsed = true;
        /// <summary>
        /// Supplies all displayed content. InitializeData dereferences it without a null check, so
        /// it must be set before OnCreateView runs.
        /// </summary>
        Apartments SelectedApartment;
        ScrollView RoomDetailScrollView;
        #endregion

        #region update OnScrollchanged
        /// <summary>
        /// Runs on every scroll change in the view tree once registered. CanScrollVertically(-1) is
        /// false only when the scroll view cannot move further up, so the compact top bar appears
        /// as soon as the content leaves the top.
        /// </summary>
        public void OnScrollChanged()
        {
            if (!RoomDetailScrollView.CanScrollVertically(-1))
            {
                this.TopBarLinearLayout.Visibility = ViewStates.Gone;
                ChangeStatusBarColor();
            }
            else
            {
                this.TopBarLinearLayout.Visibility = ViewStates.Visible;
                ChangeStatusTopBarColor();
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Takes the view model and the apartment to show; the fragment reads both later during
        /// view creation.
        /// </summary>
        public NativeBookingRoomDetailsFragment(int containerViewId1, NativeBookingViewModel nativebookingviewmodel1, Apartments selectedRoom)
        {
            containerViewId = containerViewId1;
            nativebookingviewmodel = nativebookingviewmodel1;
            SelectedApartment = selectedRoom;
        }
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

        }
        /// <summary>
        /// Ensures the view model field is never null by creating one with a null argument; the
        /// apartment stays unset on this path.
        /// </summary>
        public NativeBookingRoomDetailsFragment()
        {
            nativebookingviewmodel = nativebookingviewmodel ?? new NativeBookingViewModel(null);
        }
        #endregion

        #region Oncreateview
        /// <summary>
        /// Makes the status bar transparent before binding, then binds views and fills them from
        /// the apartment.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.cmd_fragment_native_room_details, container, false);
            ChangeStatusBarColor();
            InitializeView(view);
            InitializeData();
            return view;
        }
        /// <summary>
        /// Reapplies the transparent status bar, because OnPause and OnStop switch it to the light
        /// style. The ?. only guards a null activity; the cast assumes the host is
        /// DashboardActivity.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();
            ChangeStatusBarColor();
            var Activity = (DashboardActivity)this.Activity;
            Activity?.HideTabBar();
        }
        #endregion

        #region Changing Status Bar and Top Bar color
        /// <summary>
        /// On Lollipop and later, lets content draw behind a transparent status bar so the gallery
        /// shows under it. Any exception is swallowed, for example when the fragment has no
        /// activity during a late scroll callback.
        /// </summary>
        private void ChangeStatusBarColor()
        {
            try
            {
                if (Build.VERSION.SdkInt < BuildVersionCodes.Lollipop)
                {
                    return;
                }

                Activity.Window.DecorView.SystemUiVisibility = (Android.Views.StatusBarVisibility)(SystemUiFlags.LayoutFullscreen);
                Activity.Window.SetStatusBarColor(new Android.Graphics.Color(Activity.GetColor(Android.Resource.Color.Transparent)));
            }
            catch (Exception)
            {

            }
        }
        #endregion

        #region Initialize View
        private void InitializeView(View view)
        {
            TopBarLinearLayout = view.FindViewById<LinearLayout>(Resource.Id.TopBarLinearLayout);
            // In the quick-book flow the top bar's padding is cleared to zero.
            if (nativebookingviewmodel?.LoginType == LoginType.QuickBookNativeBooking)
            {
                TopBarLinearLayout.SetPadding(0, 0, 0, 0);
            }
            TopBarBackButton = view.FindViewById<ImageView>(Resource.Id.TopBarBackButton);
            TopBarTitleTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.TopBarTitleTV);
            BackButton = view.FindViewById<ImageView>(Resource.Id.BackButton);
            BackButton.Clickable = true;
            // The image back button and the top bar back button share this handler, so both close
            // the screen the same way.
            BackButton.Click += BackButton_Click;
            RoomTypeImageAdapter = view.FindViewById<ViewPager>(Resource.Id.RoomTypeImageAdapter);
            tabLayout = view.FindViewById<TabLayout>(Resource.Id.tabLayout);
            BrandLogoImageView = view.FindViewById<ImageView>(Resource.Id.BrandLogoImageView);
            MaxPeopleIcon = view.FindViewById<ImageView>(Resource.Id.MaxPeopleIcon);
            RoomSizeIcon = view.FindViewById<ImageView>(Resource.Id.RoomSizeIcon);
            BedRoomIcon = view.FindViewById<ImageView>(Resource.Id.BedRoomIcon);
            RoomTypeTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.RoomTypeTV);
            MaxPeopleTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.MaxPeopleTV);
            RoomSizeTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.RoomSizeTV);
            BedRoomTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.BedRoomTV);
            ChargesApplyTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.ChargesApplyTV);
            RoomDescTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.RoomDescTextView);
            MoreDetailsTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.MoreDetailsTV);
            amenitieslayout = view.FindViewById<LinearLayout>(Resource.Id.amenitieslayout);
            RoomDetailScrollView = view.FindViewById<ScrollView>(Resource.Id.RoomDetailScrollView);
            FeaturedAmenity1 = view.FindViewById<RelativeLayout>(Resource.Id.FeaturedAmenity1);
            FeaturedAmenity2 = view.FindViewById<RelativeLayout>(Resource.Id.FeaturedAmenity2);
            AmenityIcon1 = view.FindViewById<ImageView>(Resource.Id.AmenityIcon1);
            AmenityIcon2 = view.FindViewById<ImageView>(Resource.Id.AmenityIcon2);
            AmenityTV1 = view.FindViewById<DalvirenCustomTextView>(Resource.Id.AmenityTV1);
            AmenityTV2 = view.FindViewById<DalvirenCustomTextView>(Resource.Id.AmenityTV2);
        }
        #endregion

        #region set texts according to language
        private void InitializeData()
        {
            TopBarTitleTV.Text = SelectedApartment.ApartmentName;
            TopBarBackButton.Clickable = true;
            TopBarBackButton.Click += BackButton_Click;
            RoomTypeTV.Text = SelectedApartment.ApartmentName;
            RoomDescTextView.Text = SelectedApartment.DisplayRoomInformation;
            MoreDetailsTV.Text = nativebookingviewmodel.Language.NB_Room_Details_more_details;
            MoreDetailsTV.Click += MoreDetailsEXpandCollapse;
            ChargesApplyTV.Text = nativebookingviewmodel.Language.NB_Room_Details_charges_apply;
            MaxPeopleTV.Text = SelectedApartment.MaxPersonInRoom;
            RoomSizeTV.Text = SelectedApartment.Dimension;
            BedRoomTV.Text = SelectedApartment.BedType;
            // Passing this as the callback lets the adapter call GoToPortratitFragment on a tap.
            // SetupWithViewPager then builds one tab per gallery page.
            NativeBookingViewPagerImageAdapter adapter = new NativeBookingViewPagerImageAdapter(Activity, SelectedApartment.GalleryImages, this);
            RoomTypeImageAdapter.Adapter = adapter;
            tabLayout.SetupWithViewPager(RoomTypeImageAdapter);
            AddGroupedAmenitiesList();
            // The listener is added after the content is filled, so the first scroll callback
            // already sees the final layout. It is removed again in OnDestroyView.
            RoomDetailScrollView.ViewTreeObserver.AddOnScrollChangedListener(this);

            // Covers three cases. With a null or empty list, both amenity rows are hidden. With
            // one entry, the first is shown and the second hidden. With two or more, both are
            // shown. A null first entry leaves the first row as the layout defines it.
            if (SelectedApartment.FeaturedAmeneties != null && SelectedApartment.FeaturedAmeneties.Count > 0)
            {
                if (SelectedApartment.FeaturedAmeneties[0] != null)
                {
                    FeaturedAmenity1.Visibility = ViewStates.Visible;
                    AmenityTV1.Text = SelectedApartment.FeaturedAmeneties[0].Name;
                    // The icon address is the fixed host plus the amenity's icon path. The SVG
                    // resolver decodes it, the result is downsampled to 32 by 32, and the bundled
                    // default image appears if loading fails.
                    FFImageLoading.ImageService.Instance.LoadUrl("https://www.stayplace.example" + SelectedApartment.FeaturedAmeneties[0].FacilityIcon).DownSample(32, 32).ErrorPlaceholder("native_booking_default_image", FFImageLoading.Work.ImageSource.CompiledResource).WithCustomDataResolver(new SvgDataResolver(64, 0, true)).WithCustomLoadingPlaceholderDataResolver(new SvgDataResolver(64, 0, true)).Into(AmenityIcon1);
                    // Applies a fixed tint so every featured icon shows in the same color whatever
                    // the downloaded SVG uses.
                    AmenityIcon1.SetColorFilter(Color.ParseColor("#87674F"));
                }
                if (SelectedApartment.FeaturedAmeneties.Count > 1 && SelectedApartment.FeaturedAmeneties[1] != null)
                {
                    FeaturedAmenity2.Visibility = ViewStates.Visible;
                    AmenityTV2.Text = SelectedApartment.FeaturedAmeneties[1].Name;
                    FFImageLoading.ImageService.Instance.LoadUrl("https://www.stayplace.example" + SelectedApartment.FeaturedAmeneties[1].FacilityIcon).DownSample(32, 32).ErrorPlaceholder("native_booking_default_image", FFImageLoading.Work.ImageSource.CompiledResource).WithCustomDataResolver(new SvgDataResolver(64, 0, true)).WithCustomLoadingPlaceholderDataResolver(new SvgDataResolver(64, 0, true)).Into(AmenityIcon2);
                    AmenityIcon2.SetColorFilter(Color.ParseColor("#87674F"));
                }
                else
                {
                    FeaturedAmenity2.Visibility = ViewStates.Gone;
                }
            }
            else
            {
                FeaturedAmenity1.Visibility = ViewStates.Gone;
                FeaturedAmenity2.Visibility = ViewStates.Gone;
            }
        }
        #endregion

        #region Gallery Image clicked in Adapter
        /// <summary>
        /// Builds the image list from the apartment's own gallery rather than from the parameters.
        /// A null or empty gallery yields an empty list. The paths travel as one JSON string under
        /// the extra key ImagesList, and the activity starts with request code 500.
        /// </summary>
        public void GoToPortratitFragment(int position, List<GalleryDetails> galleryDetails)
        {
            Intent intent = new Intent(Activity, typeof(NativeBookingGalleryViewActivity));
            List<string> list = new List<string>();
            if (SelectedApartment.GalleryImages != null)
            {
                if (SelectedApartment.GalleryImages?.Count > 0)
                {
                    foreach (var item in SelectedApartment.GalleryImages)
                    {
                        list.Add(item.DisplayPath);
                    }
                }
            }
            intent.PutExtra("ImagesList", JsonConvert.SerializeObject(list));
            StartActivityForResult(intent, 500);
        }
        #endregion

        #region Add Amneties Base on Grouped Amenty categories
        /// <summary>
        /// Adds one inflated row per group, in list order. Null groups, groups without amenities
        /// and groups with an empty title are skipped. Each row's header toggles its own bulleted
        /// list.
        /// </summary>
        private void AddGroupedAmenitiesList()
        {
            for (int i = 0; i < SelectedApartment.AmenityGroups.Count; i++)
            {
                AmenityGroups amenityGroup = SelectedApartment.AmenityGroups[i];
                if (amenityGroup != null)
                {
                    if (amenityGroup.Amenities?.Count > 0 && !string.IsNullOrEmpty(amenityGroup.DisplayAmenityTitle))
                    {
                        var layoutInflater = LayoutInflater.From(Activity);
                        View vi = layoutInflater.Inflate(Resource.Layout.cml_row_native_room_details_amenity_group, null);
                        DalvirenCustomTextView headerTextview = vi.FindViewById<DalvirenCustomTextView>(Resource.Id.headerTextview);
                        headerTextview.Text = amenityGroup.DisplayAmenityTitle;
                        DalvirenCustomTextView AmenitieslistTextview = vi.FindViewById<DalvirenCustomTextView>(Resource.Id.AmenitieslistTextview);

                        var myText = new SpannableStringBuilder();
                        for (int j = 0; j < amenityGroup.Amenities.Count; j++)
                        {
                            // A null or empty amenity name becomes an empty string, so its span
                            // has length zero and the line holds only the trailing space and
                            // newline.
                            var amenityName = string.IsNullOrEmpty(amenityGroup.Amenities[j].DisplayAmenityName) ? "" : amenityGroup.Amenities[j].DisplayAmenityName;
                            // The span covers only the name. For a name of five characters, the
                            // bullet span runs from 0 to 5, and the space and newline after it
                            // stay outside the span.
                            SpannableString stringspan = new SpannableString(amenityName + " \n");
                            // BulletSpan(gap 20, black, radius 5) takes a bullet radius, which is
                            // only available from API 28; older devices get the default radius.
                            stringspan.SetSpan(Build.VERSION.SdkInt >= BuildVersionCodes.P ? new BulletSpan(20, Android.Graphics.Color.Black, 5) : new BulletSpan(20, Android.Graphics.Color.Black), 0, amenityName.Length, 0);
                            myText.Append(stringspan);
                        }
                        AmenitieslistTextview.SetText(myText, TextView.BufferType.Spannable);

                        headerTextview.Clickable = true;
                        // Each lambda captures the text views of its own row, so tapping one
                        // header shows or hides only that group. The arrow icon changes to match
                        // the new state.
                        headerTextview.Click += (sender, e) =>
                        {
                            if (AmenitieslistTextview.Visibility == ViewStates.Visible)
                            {
                                AmenitieslistTextview.Visibility = ViewStates.Gone;
                                headerTextview.SetCompoundDrawablesWithIntrinsicBounds(null, null, Activity.GetDrawable(Resource.Drawable.ic_native_booking_expand_arrow_small), null);
                            }
                            else
                            {
                                AmenitieslistTextview.Visibility = ViewStates.Visible;
                                headerTextview.SetCompoundDrawablesWithIntrinsicBounds(null, null, Activity.GetDrawable(Resource.Drawable.ic_native_booking_close_arrow), null);
                            }
                        };
                        // Rows are appended to the container, so calling this method again would
                        // add duplicate groups.
                        amenitieslayout.AddView(vi);
                    }
                }
            }
        }
        #endregion

        #region read more and less
        /// <summary>
        /// Expanding removes the line limit by setting it to Int32.MaxValue. Collapsing caps the
        /// description at three lines. The label text and arrow icon are swapped to match.
        /// </summary>
        private void MoreDetailsEXpandCollapse(object sender, EventArgs e)
        {
            if (isTextCollapsed)
            {
                isTextCollapsed = false;
                RoomDescTextView.SetMaxLines(Int32.MaxValue);
                MoreDetailsTV.Text = nativebookingviewmodel.Language.NB_Room_Details_show_less;
                MoreDetailsTV.SetCompoundDrawablesWithIntrinsicBounds(null, null, Activity.GetDrawable(Resource.Drawable.ic_native_booking_close_arrow), null);
            }
            else
            {
                isTextCollapsed = true;
                RoomDescTextView.SetMaxLines(3);
                MoreDetailsTV.Text = nativebookingviewmodel.Language.NB_Room_Details_more_details;
                MoreDetailsTV.SetCompoundDrawablesWithIntrinsicBounds(null, null, Activity.GetDrawable(Resource.Drawable.ic_native_booking_expand_arrow_small), null);
            }
        }
        #endregion

        #region back button clicked
        /// <summary>
        /// Hands back navigation to the activity, so its own back handling decides what screen
        /// appears next.
        /// </summary>
        private void BackButton_Click(object sender, EventArgs e)
        {
            Activity.OnBackPressed();
        }
        #endregion

        #region life cycles
        /// <summary>
        /// Restores the light status bar when leaving, so the next screen does not inherit the
        /// transparent full-screen style. The tab bar is kept hidden.
        /// </summary>
        public override void OnPause()
        {
            base.OnPause();
            ChangeStatusTopBarColor();
            var Activity = (DashboardActivity)this.Activity;
            Activity?.HideTabBar();
        }

        /// <summary>
        /// Repeats the pause handling in case the status bar style was changed again between pause
        /// and stop.
        /// </summary>
        public override void OnStop()
        {
            base.OnStop();
            ChangeStatusTopBarColor();
            var Activity = (DashboardActivity)this.Activity;
            Activity?.HideTabBar();
        }

        /// <summary>
        /// Removes the scroll listener before the view is torn down, so OnScrollChanged does not
        /// run against released views. The ?. covers a view that was never bound.
        /// </summary>
        public override void OnDestroyView()
        {
            RoomDetailScrollView?.ViewTreeObserver.RemoveOnScrollChangedListener(this);
            base.OnDestroyView();
        }

        /// <summary>
        /// Applies the light status bar once more at destruction, after the base call; exceptions
        /// while restyling are swallowed inside the helper.
        /// </summary>
        public override void OnDestroy()
        {
            base.OnDestroy();
            ChangeStatusTopBarColor();
            var Activity = (DashboardActivity)this.Activity;
            Activity?.HideTabBar();
        }
        #endregion

        #region  change statusbar color- for QuickBook_Native_Booking
        /// <summary>
        /// On Lollipop and later, gives the status bar an opaque light background that matches the
        /// top bar, for use whenever the content is scrolled or the fragment is leaving.
        /// </summary>
        private void ChangeStatusTopBarColor()
        {
            try
            {
                if (Build.VERSION.SdkInt < BuildVersionCodes.Lollipop)
                {
                    return;
                }

                // This first assignment clears the full-screen layout flag, so content no longer
                // draws under the status bar.
                Activity.Window.DecorView.SystemUiVisibility = StatusBarVisibility.Visible;
                Activity.Window.SetStatusBarColor(new Android.Graphics.Color(Activity.GetColor(Resource.Color.statusbar_fafafa)));
                // This last assignment replaces the flags set above. With the light status bar
                // flag, the system draws status icons dark so they stay visible on the light
                // background.
                Activity.Window.DecorView.SystemUiVisibility = (Android.Views.StatusBarVisibility)(SystemUiFlags.LightStatusBar);
            }
            catch (Exception)
            {

            }
        }
        #endregion
    }
}
