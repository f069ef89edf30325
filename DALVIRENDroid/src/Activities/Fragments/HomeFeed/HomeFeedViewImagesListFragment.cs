/*
 * Shows a list of assets full screen in a pager, opening at the index given to the constructor,
 * with close, previous and next buttons. The arrows are hidden at the first and last page, both at
 * setup and in OnPageSelected. While the fragment is shown the status bar is turned black, and
 * OnStop switches it back to the dashboard color.
 */
using System.Collections.Generic;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Support.V4.View;
using DALVIREN.Core.Models;
using DALVIREN.Droid.Adapters;


namespace DALVIREN.Droid.Activities.Fragments.HomeFeed
{
    /// <summary>
    /// Full-screen image viewer whose arrow buttons follow the pager's current page.
    /// </summary>
    public class HomeFeedViewImagesListFragment : DalvirenBaseFragment, ViewPager.IOnPageChangeListener
    {
        ViewPager ImageViewPager;
        ImageView CrossButtonImageView;
        ImageView PrevButtonImageView;
        ImageView NextButtonImageView;
        List<EnAsset> imagesList;
        /// <summary>
        /// The page to open on, applied after a short delay in MoveTheViewPager.
        /// </summary>
        int CurrentSelectedIndex;

        public HomeFeedViewImagesListFragment(List<EnAsset> imagesList1 ,int index)
        {
            imagesList = imagesList1;
            CurrentSelectedIndex = index;
        }
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.homefeed_view_images_list_fragment, container, false);
            InitializeView(view);
            InitializeData();
            // Runs after the views are set up and is undone by SwitchToOriginalStatusBarColor in
            // OnStop.
            ChangeStatusBarColor();
            return view;
        }

        public override void SetCopyRightLanguage()
        {

        }

        void InitializeView(View view)
        {
            ImageViewPager = view.FindViewById<ViewPager>(Resource.Id.content_frame);
            CrossButtonImageView = view.FindViewById<ImageView>(Resource.Id.homefeed_root_back);
            PrevButtonImageView = view.FindViewById<ImageView>(Resource.Id.prev_button);
            NextButtonImageView = view.FindViewById<ImageView>(Resource.Id.next_button);
            NextButtonImageView.Rotation = 180;
        }

        void InitializeData()
        {
            CrossButtonImageView.Clickable = true;
            CrossButtonImageView.Click += (s, e) =>
            {
                Activity.OnBackPressed();
            };
            PrevButtonImageView.Clickable = true;
            PrevButtonImageView.Click += (s, e) =>
            {
                // Smooth scrolls one page back; ViewPager clamps an index below 0 to the first
                // page.
                ImageViewPager.SetCurrentItem(ImageViewPager.CurrentItem - 1, true);
            };
            NextButtonImageView.Clickable = true;
            NextButtonImageView.Click += (s, e) =>
            {
                ImageViewPager.SetCurrentItem(ImageViewPager.CurrentItem + 1, true);
            };
            // With a null or empty list no adapter or listener is attached.
            if (imagesList?.Count > 0)
            {
                // The pager starts at page 0, so previous is hidden; with one image, next is
                // hidden too, since OnPageSelected never fires.
                PrevButtonImageView.Visibility = ViewStates.Gone;
                if (imagesList?.Count ==1)
                    NextButtonImageView.Visibility = ViewStates.Gone;

                // The listener is added before the adapter so the move to CurrentSelectedIndex
                // updates the arrows.
                ImageViewPager.AddOnPageChangeListener(this);
                ImageViewPager.Adapter = new SocialWallSlideImagesAdapter(ChildFragmentManager, imagesList);
                // Waits 80 ms so the pager has its adapter in place before moving. For example,
                // with 3 images and index 2, OnPageSelected sees the count minus 1 equal to 2 and
                // the position equal to 2, so it hides next and shows previous.
                ImageViewPager.PostDelayed(MoveTheViewPager, 80); 
            }
        }

        void MoveTheViewPager()
        {
            ImageViewPager.CurrentItem = CurrentSelectedIndex;
        }
        public void OnPageScrollStateChanged(int state)
        {
            
        }

        public void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels)
        {
            
        }

        /// <summary>
        /// Reads CurrentItem rather than the position argument to decide which arrows to show at
        /// the list ends.
        /// </summary>
        public void OnPageSelected(int position)
        {
            var counts = imagesList.Count - 1;
            var pos = ImageViewPager.CurrentItem;
            if(counts == pos)
            {
                NextButtonImageView.Visibility = ViewStates.Gone;
            }
            else
            {
                NextButtonImageView.Visibility = ViewStates.Visible;
            }

            if(pos == 0)
            {
                PrevButtonImageView.Visibility = ViewStates.Gone;
            }
            else
            {
                PrevButtonImageView.Visibility = ViewStates.Visible;
            }
        }
        void ChangeStatusBarColor()
        {
            // SetStatusBarColor is only available from API 21, so older versions keep their status
            // bar.
            if (Build.VERSION.SdkInt < BuildVersionCodes.Lollipop) //API-21
                return;

            Activity.Window.ClearFlags(WindowManagerFlags.TranslucentStatus);
            Activity.Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
            // LayoutFullscreen lets the content draw behind the status bar.
            Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LayoutFullscreen;
            Activity.Window.SetStatusBarColor(new Color(Activity.GetColor(Resource.Color.Black)));
        }
        public override void OnStop()
        {
            SwitchToOriginalStatusBarColor();
            base.OnStop();
        }

        /// <summary>
        /// Restores the dashboard colors. The second SystemUiVisibility assignment replaces the
        /// first, so only LightStatusBar remains set.
        /// </summary>
        void SwitchToOriginalStatusBarColor()
        {
            if (Build.VERSION.SdkInt < BuildVersionCodes.Lollipop) //API-21
                return;

            Activity.Window.ClearFlags(WindowManagerFlags.TranslucentStatus);
            Activity.Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
            Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LayoutFullscreen;
            Activity.Window.SetStatusBarColor(new Color(Activity.GetColor(Resource.Color.dark_charcoal)));
            Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LightStatusBar;
        }

    }
}
