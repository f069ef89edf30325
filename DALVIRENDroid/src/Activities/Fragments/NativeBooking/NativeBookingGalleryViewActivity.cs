/*
 * Full-screen image gallery that reads a JSON list of image strings from the "ImagesList" intent
 * extra and shows it in a layout that depends on screen orientation. Portrait shows a pager with a
 * horizontal thumbnail strip kept in step with it and an "n/total" counter. Landscape shows only a
 * pager and a counter. When OnConfigurationChanged is delivered, it runs the setup for the current
 * orientation again. Either cross button closes the screen through OnBackPressed.
 */
using Android.App;
using Android.OS;
using Android.Support.V4.View;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Helpers;
using DALVIREN.Droid.Adapters;
using DALVIREN.Droid.Adapters.NativeBookingAdapters;
using DALVIREN.Droid.CustomRenderers;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace DALVIREN.Droid.Activities.Fragments.NativeBooking
{
    [Activity(Label = "", Theme = "@style/Theme.Splash")]
    public class NativeBookingGalleryViewActivity: DalvirenBaseActivity
    {
        #region Native GalleryView
        ImageView PortraitCrossButton, LandscapeCrossButton;
        DalvirenCustomTextView ImageCountTV;
        RecyclerView BottomImagesRecyclerView;
        LinearLayoutManager HorizontalLayoutManager;
        private List<string> GalleryImageList;
        RelativeLayout PotraitLayoutImages, LandscapeLayoutImages;
        ViewPager ImageAdapter,PotraitImageAdapter;
        DalvirenCustomTextView ImageCountTVlandscpe;
        /// <summary>
        /// Total number of images; used as the denominator of the counter text.
        /// </summary>
        int maxImageCount;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            // Must be called before content is set, because window features cannot be requested
            // afterwards.
            RequestWindowFeature(WindowFeatures.NoTitle);
            base.OnCreate(savedInstanceState);
            
            // The list is only deserialized when the extra holds a non-empty string.
            var imageslist = Intent.Extras?.GetString("ImagesList", "");
            if (!string.IsNullOrEmpty(imageslist))
                GalleryImageList = JsonConvert.DeserializeObject<List<string>>(imageslist);
            // The FindViewById calls in InitializeView depend on this layout being set first.
            SetContentView(Resource.Layout.native_booking_photos_gallery_view_layout);

            InitializeView();
            InitializeData();
        }
        void InitializeView()
        {
            PortraitCrossButton = FindViewById<ImageView>(Resource.Id.CrossPotrait);
            LandscapeCrossButton = FindViewById<ImageView>(Resource.Id.CrossLandscape);
            ImageCountTV = FindViewById<DalvirenCustomTextView>(Resource.Id.PotraitImageCount);
            BottomImagesRecyclerView = FindViewById<RecyclerView>(Resource.Id.BottomImagesRecyclerView);
            PotraitLayoutImages = FindViewById<RelativeLayout>(Resource.Id.relativePotrait);
            LandscapeLayoutImages = FindViewById<RelativeLayout>(Resource.Id.relativeLandscape);
            ImageAdapter = FindViewById<ViewPager>(Resource.Id.viewPagerImages);
            ImageCountTVlandscpe = FindViewById<DalvirenCustomTextView>(Resource.Id.LandscapeImageCount);
            PotraitImageAdapter = FindViewById<ViewPager>(Resource.Id.viewPagerPotraitImages);
        }
        /// <summary>
        /// Reads the orientation from Resources.Configuration rather than newConfig. Orientations
        /// other than portrait and landscape change nothing.
        /// </summary>
        public override void OnConfigurationChanged(Android.Content.Res.Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);
            var screenOrientation = this.Resources.Configuration.Orientation;
            switch (screenOrientation)
            {
                case Android.Content.Res.Orientation.Portrait:
                    DALVIRENLoger.WriteLine("orientation === potrait ");
                    InitilizePotraitData();
                    break;
                case Android.Content.Res.Orientation.Landscape:
                    DALVIRENLoger.WriteLine("orientation === Landscape ");
                    InitializeLandscapeData();
                    break;
            }
        }
        void InitializeData()
        {
            // The total is read once here, before either layout is set up.
            maxImageCount = GalleryImageList.Count;
            var screenOrientation = this.Resources.Configuration.Orientation;
            switch (screenOrientation)
            {
                case Android.Content.Res.Orientation.Portrait:
                    DALVIRENLoger.WriteLine("orientation === potrait ");
                    InitilizePotraitData();
                    break;
                case Android.Content.Res.Orientation.Landscape:
                    DALVIRENLoger.WriteLine("orientation === Landscape ");
                    InitializeLandscapeData();
                    break;
            }
        }
        /// <summary>
        /// Shows the portrait container, hides the landscape one and attaches a horizontal
        /// thumbnail strip and an image pager over the same list.
        /// </summary>
        void InitilizePotraitData()
        {
            PotraitLayoutImages.Visibility = ViewStates.Visible;
            LandscapeLayoutImages.Visibility = ViewStates.Gone;
            HorizontalLayoutManager = new LinearLayoutManager(this, LinearLayoutManager.Horizontal, false);
            BottomImagesRecyclerView.SetLayoutManager(HorizontalLayoutManager);

            PortraitCrossButton.Clickable = true;
            PortraitCrossButton.Click += GoBack;

            NativeBookingPortraitBottomImagesAdapter itemlistadpter = new NativeBookingPortraitBottomImagesAdapter(this, GalleryImageList);
            BottomImagesRecyclerView.SetAdapter(itemlistadpter);
            itemlistadpter.ItemClick += Itemlistadpter_ItemClick;
            // The counter starts at the first image; with 5 images it reads "1/5".
            int displaycnt = 1;
            ImageCountTV.Text = displaycnt.ToString() + "/" + maxImageCount.ToString();
            var potraitImagesAdapter = new NativeBookingImagelandscpeAdapter(this, GalleryImageList);
            PotraitImageAdapter.Adapter = potraitImagesAdapter;
            // On a page change, highlights the matching thumbnail, scrolls the strip to it and
            // updates the counter. CurrentItem is zero-based, so page index 2 shows "3/5".
            PotraitImageAdapter.PageSelected += (sender, e) =>
            {
                itemlistadpter.SelectedIndex = PotraitImageAdapter.CurrentItem;
                itemlistadpter.NotifyDataSetChanged();
                BottomImagesRecyclerView.ScrollToPosition(itemlistadpter.SelectedIndex);
                displaycnt = PotraitImageAdapter.CurrentItem+1;
                ImageCountTV.Text = displaycnt.ToString()+"/" + maxImageCount.ToString();
            };
        }

        private void GoBack(object sender, EventArgs e)
        {
            OnBackPressed();
        }

        /// <summary>
        /// Tapping a thumbnail updates the counter the same way and jumps the pager to that image;
        /// false turns off the scroll animation.
        /// </summary>
        private void Itemlistadpter_ItemClick(object sender, int position)
        {
            var displaycount = position + 1;
            ImageCountTV.Text = displaycount.ToString() + "/" + maxImageCount.ToString();
            var imgUrl = GalleryImageList[position];
            PotraitImageAdapter.SetCurrentItem(position, false);
        }

        /// <summary>
        /// Landscape shows only the pager; the counter is reset to "1/N" each time this setup runs.
        /// </summary>
        void InitializeLandscapeData()
        {
            int initialImageCount = 1;
            PotraitLayoutImages.Visibility = ViewStates.Gone;
            LandscapeLayoutImages.Visibility = ViewStates.Visible;
            ImageCountTVlandscpe.Text = initialImageCount.ToString() + "/" + maxImageCount.ToString();
            var imagesAdapter = new NativeBookingImagelandscpeAdapter(this, GalleryImageList);
            ImageAdapter.Adapter = imagesAdapter;
            // Keeps the landscape counter in step with the pager, adding 1 to the zero-based
            // CurrentItem.
            ImageAdapter.PageSelected += (sender, e) =>
            {
                initialImageCount = ImageAdapter.CurrentItem + 1;
                ImageCountTVlandscpe.Text = initialImageCount.ToString() + "/" + maxImageCount.ToString();
            }; 
            LandscapeCrossButton.Clickable = true;
            LandscapeCrossButton.Click += GoBack;
        }
        #endregion
    }
}
