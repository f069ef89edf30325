/*
 * Hosts the social wall home screen: a title bar, the user's profile picture and two tabs, "all
 * posts" and "my activity", shown in a non-swipeable pager. OnCreateView starts
 * InitiailizeViewModel, which creates the HomeFeedViewModel with this fragment as its callback
 * target. The view model fetches the other users' posts and then the user's own activity, and only
 * then builds the tab pager. Both tab fragments receive the same view model and this fragment,
 * which they call back through IHomeFeedRootFragment. Selecting a page refreshes that tab's list.
 * The dashboard tab bar is hidden while the fragment is resumed and shown again when it stops.
 */
using System;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models;
using DALVIREN.Core.ViewModels.SocialPost;
using DALVIREN.Droid.AndroidHelpers;
using DALVIREN.Droid.Activities.Fragments.SocialWall;
using DALVIREN.Droid.Adapters;
using DALVIREN.Droid.CustomRenderers;
using Refractored.Controls;
using Android.Graphics;
using Android.Support.Design.Widget;
using Android.Support.V4.App;
using Android.Support.V4.View;

namespace DALVIREN.Droid.Activities.Fragments.HomeFeed
{
    /// <summary>
    /// Root of the social wall; it also acts as the view model's interaction target and as the
    /// pager's page change listener.
    /// </summary>
    public class HomeFeedRootFragment : DalvirenBaseFragment, ISocialWallVMInteraction, IHomeFeedRootFragment, ViewPager.IOnPageChangeListener
    {
        DalvirenCustomTextView TitleView;
        ImageView BackButton;
        TabLayout tabLayout;
        DalvirenNonSwipeableViewPager viewPager;
        /// <summary>
        /// The pager adapter holding exactly two pages: index 0 is all posts and index 1 is my
        /// activity.
        /// </summary>
        VoucherTabsAdapter HomeFeedRootAdapter;
        View ShadowTopBar;
        HomeFeedViewModel homeFeedViewModel;
        DalvirenSuccessDialog failureDialog;

        CircleImageView TopProfileImage;
        CurrentReservation CurrentDisplayedReservation;
        /// <summary>
        /// Null until InitializeTabPager runs, which is why callers below use null-conditional
        /// access.
        /// </summary>
        HomeFeedAllPostsFragment homefeedpostFragment;
        HomeFeedMyActivityFragment homefeedactivitiesFragment;
        /// <summary>
        /// Ids coming from a notification are handed to the all-posts tab; they default to empty
        /// strings when the screen is opened normally.
        /// </summary>
        string NotificationSelectedPostId;
        string NotificationSelectedCommentId;
        string PostOrCommentDeleted;

        /// <summary>
        /// State comes only through constructor arguments, not a Bundle.
        /// </summary>
        public HomeFeedRootFragment(CurrentReservation currentReservation, string postId = "", string commentId = "", string PostOrCommentDelete = "")
        {
            CurrentDisplayedReservation = currentReservation;
            NotificationSelectedPostId = postId;
            NotificationSelectedCommentId = commentId;
            PostOrCommentDeleted = PostOrCommentDelete;
        }
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.homefeed_root_fragment, container, false);
            InitializeViews(view);
            // InitiailizeViewModel is async void, but it assigns homeFeedViewModel before its
            // first await, so SetProfilePicture can read ProfileUrl right after it returns.
            InitiailizeViewModel();
            SetProfilePicture();
            return view;
        }

        public override void SetCopyRightLanguage()
        {

        }
        void InitializeViews(View view)
        {
            TitleView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.homefeed_root_title_tv);
            BackButton = view.FindViewById<ImageView>(Resource.Id.homefeed_root_back);
            tabLayout = view.FindViewById<TabLayout>(Resource.Id.tab_layout);
            viewPager = view.FindViewById<DalvirenNonSwipeableViewPager>(Resource.Id.content_frame);
            TopProfileImage = view.FindViewById<CircleImageView>(Resource.Id.top_profile_image);
            BackButton = view.FindViewById<ImageView>(Resource.Id.homefeed_root_back);
            BackButton.Clickable = true;
            BackButton.Click += (s, e) =>
            {
                Activity.OnBackPressed();
            };
            ShadowTopBar = view.FindViewById<View>(Resource.Id.ShadowTopBar);
            // The top bar shadow is hidden on this screen.
            ShadowTopBar.Visibility = ViewStates.Gone;

            TopProfileImage.Clickable = true;
            TopProfileImage.Click += TopProfileImage_Click;
        }

        /// <summary>
        /// Adds the profile screen on top of the dashboard frame with Add rather than Replace, so
        /// this fragment stays underneath. The transaction is put on the back stack so back
        /// navigation returns here. CommitAllowingStateLoss lets the commit go through even after
        /// the activity has saved its state.
        /// </summary>
        private void TopProfileImage_Click(object sender, EventArgs e)
        {
           
            FragmentTransaction fragmentTransaction = Activity.SupportFragmentManager.BeginTransaction();
            SocialUserProfileFragment blankFragment = new SocialUserProfileFragment(homeFeedViewModel, this);
            fragmentTransaction.Add(Resource.Id.main_frame_dashboard, blankFragment);
            fragmentTransaction.SetTransition(FragmentTransaction.TransitFragmentFade);
            fragmentTransaction.AddToBackStack(null);
            fragmentTransaction.CommitAllowingStateLoss();

        }

        void SetProfilePicture()
        {
            SocialWallImageHelper.Current.SetImageToFFLib(homeFeedViewModel.ProfileUrl, TopProfileImage, "temp_profile_pic");
        }
        /// <summary>
        /// Builds the two tabs; it runs only after both feeds have been loaded in
        /// InitiailizeViewModel.
        /// </summary>
        void InitializeTabPager()
        {
            homefeedpostFragment = new HomeFeedAllPostsFragment(homeFeedViewModel, this, NotificationSelectedPostId, NotificationSelectedCommentId, PostOrCommentDeleted);
            homefeedactivitiesFragment = new HomeFeedMyActivityFragment(homeFeedViewModel, this);
            DalvirenBaseFragment[] fragmentsarray = new DalvirenBaseFragment[] { homefeedpostFragment, homefeedactivitiesFragment };
            // The title order must match the fragment array order, tab 0 then tab 1.
            string[] tabTitles = { homeFeedViewModel?.Language.Social_wall_all_posts, homeFeedViewModel?.Language.Social_wall_my_activity };
            HomeFeedRootAdapter = new VoucherTabsAdapter(ChildFragmentManager, fragmentsarray, Android.Runtime.CharSequence.ArrayFromStringArray(tabTitles));
            viewPager.Adapter = HomeFeedRootAdapter;
            viewPager.Adapter.NotifyDataSetChanged();
            viewPager.AddOnPageChangeListener(this);
            // With the limit equal to the page count (2), both tab fragments stay alive, so
            // switching tabs does not recreate them.
            viewPager.OffscreenPageLimit = HomeFeedRootAdapter.Count;
            // This creates the TabLayout tabs from the adapter titles; createTabIcons relies on
            // GetTabAt(0) and GetTabAt(1) existing, so it must come after.
            tabLayout.SetupWithViewPager(viewPager);
            // Attaches the selection styling handlers; they check for a custom view, which is only
            // set in createTabIcons.
            RefreshOntabSelection();
            createTabIcons();
        }
        /// <summary>
        /// Replaces both default tab views with the custom_tab layout so a notification dot can be
        /// shown; both titles start in the same color until the selection handlers restyle them.
        /// </summary>
        private void createTabIcons()
        {
            View tabOne = LayoutInflater.From(Activity).Inflate(Resource.Layout.custom_tab, null);
            var txt_tabOne = tabOne.FindViewById<TextView>(Resource.Id.txt_tabtitle);
            var dotImg = tabOne.FindViewById<ImageView>(Resource.Id.iv_notification_indicator);
            txt_tabOne.Text = homeFeedViewModel?.Language.Social_wall_all_posts;
            txt_tabOne.SetTextColor(new Color(Activity.GetColor(DALVIREN.Droid.Resource.Color.Primary_Green)));
            tabLayout.GetTabAt(0).SetCustomView(tabOne);


            View tabTwo = LayoutInflater.From(Activity).Inflate(DALVIREN.Droid.Resource.Layout.custom_tab, null);
            var txt_tabTwo = tabTwo.FindViewById<TextView>(DALVIREN.Droid.Resource.Id.txt_tabtitle);
            txt_tabTwo.Text = homeFeedViewModel?.Language.Social_wall_my_activity;
            txt_tabTwo.SetTextColor(new Color(Activity.GetColor(DALVIREN.Droid.Resource.Color.Primary_Green)));

            var dotImage = tabTwo.FindViewById<ImageView>(DALVIREN.Droid.Resource.Id.iv_notification_indicator);
            // The my-activity tab shows its dot only when the view model flags new activity;
            // ListenerUpdateTabIcon refreshes it later.
            dotImage.Visibility = homeFeedViewModel.IsBlueDotOnMyActivity ? ViewStates.Visible : ViewStates.Gone;
            tabLayout.GetTabAt(1).SetCustomView(tabTwo);
        }
        /// <summary>
        /// The dashboard tab bar is hidden while this screen is resumed; OnStop shows it again.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();
            if (Activity is DashboardActivity dashboardActivity)
                dashboardActivity.HideTabBar();
        }

        /// <summary>
        /// Loads the first page of both feeds in sequence before any tab exists. ViewType is set
        /// before each GetPostAsync(true) call, and the same call is made once per feed type.
        /// </summary>
        async void InitiailizeViewModel()
        {
            homeFeedViewModel = new HomeFeedViewModel(CurrentDisplayedReservation, this);
            TitleView.Text = homeFeedViewModel?.Language.Social_wall_home_title;
            homeFeedViewModel.PropertyChanged += HomeFeedViewModel_PropertyChanged;
            Activity.RunOnUiThread(() => { DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, true); });

            homeFeedViewModel.ViewType = FeedType.OtherPosts;
            bool isPostDataPaging = await homeFeedViewModel.GetPostAsync(true);

            homeFeedViewModel.ViewType = FeedType.MyActivity;
            bool isMyPostsaging = await homeFeedViewModel.GetPostAsync(true);

            // The user may leave during the awaits. A detached fragment has no Activity, so the
            // loader is stopped directly and the tabs are not built.
            if (Activity == null)
            {
                DalvirenProgressIndicator.Instance.StopLoader();
                return;
            }

            Activity.RunOnUiThread(() => { DalvirenProgressIndicator.Instance.StopLoader(); });
            InitializeTabPager();
        }
        void HomeFeedViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
        }
        /// <summary>
        /// Callback from the view model; it stops the loader and logs instead of throwing if the
        /// Activity is gone.
        /// </summary>
        public void DidReceiveSuccess()
        {
            try
            {
                Activity.RunOnUiThread(() => { DalvirenProgressIndicator.Instance.StopLoader(); });
            }
            catch (Exception E)
            {
                DALVIRENLoger.WriteLine(E.StackTrace);
            }
        }

        /// <summary>
        /// Error dialog whose OK button also leaves the screen through OnFailureOkClik.
        /// </summary>
        void ShowFailureDialog()
        {
            failureDialog = new DalvirenSuccessDialog(Activity, homeFeedViewModel.Language .Unexpected_error_popup_title, homeFeedViewModel.Language.Unexpected_error_popup_message, OnFailureOkClik);
            failureDialog.ShowDialog();
        }

        void OnFailureOkClik(object sender, EventArgs e)
        {
            if (failureDialog != null)
                failureDialog.HideDialog();
            OnBackClicked();
        }
        void OnBackClicked()
        {
            Activity.OnBackPressed();
        }

        /// <summary>
        /// Styles the title text in a tab's custom view: bold in one color when selected, normal in
        /// another when unselected.
        /// </summary>
        void RefreshOntabSelection()
        {
            tabLayout.TabSelected += (sender, e) =>
            {
                TabLayout.Tab tab = e.Tab;
                if (tab != null && tab.CustomView != null)
                {
                    View viewTag = tab.CustomView;
                    if (viewTag != null)
                    {
                        TextView textView = viewTag.FindViewById<TextView>(DALVIREN.Droid.Resource.Id.txt_tabtitle);
                        if (textView != null)
                        {
                            textView.SetTypeface(null, TypefaceStyle.Bold);
                            textView.SetTextColor(Color.ParseColor("#4C6866"));
                        }
                    }
                }
            };
            tabLayout.TabUnselected += (sender, args) =>
            {
                TabLayout.Tab tab = args.Tab;
                if (tab != null && tab.CustomView != null)
                {
                    View viewTag = tab.CustomView;
                    if (viewTag != null)
                    {
                        TextView textView = viewTag.FindViewById<TextView>(DALVIREN.Droid.Resource.Id.txt_tabtitle);
                        if (textView != null)
                        {
                            textView.SetTypeface(null, TypefaceStyle.Normal);
                            textView.SetTextColor(Color.ParseColor("#696969"));
                        }
                    }
                }
            };
        }
        public override void OnStop()
        {
            if (Activity is DashboardActivity dashboardActivity)
                dashboardActivity.ShowTabBar();
            base.OnStop();
        }
        /// <summary>
        /// Interaction callbacks that only write a log line here.
        /// </summary>
        public void ReloadPosts()
        {
            DALVIRENLoger.WriteLine("Posts reloading ");
        }
        public void ReloadComments()
        {
            DALVIRENLoger.WriteLine("Comments reloading ");
        }
        /// <summary>
        /// Lets child screens refresh the top bar image after the profile picture changes.
        /// </summary>
        public void UpdateProfilePocture()
        {
            SetProfilePicture();
        }

        public void OnPageScrollStateChanged(int state)
        {

        }

        public void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels)
        {

        }

        /// <summary>
        /// Position 0 refreshes the all-posts tab and any other position refreshes the my-activity
        /// tab; the fragments are null until InitializeTabPager has run.
        /// </summary>
        public void OnPageSelected(int position)
        {
            if (position == 0)
            {
                homefeedpostFragment?.UpdateInteraction();
                homefeedpostFragment?.InitializeOthersMessageDatalist();
            }
            else
            {
                homefeedactivitiesFragment?.UpdateInteraction();
                homefeedactivitiesFragment?.InitializeOwnMessageDatalist();
            }

        }

        public void PostCreatedSuccess()
        {
        }

        /// <summary>
        /// Ignores its arguments and only stops the loader; any exception, such as a missing
        /// Activity, is logged.
        /// </summary>
        public void ShowGenericException(string functionaName, object error)
        {
            try
            {
                Activity.RunOnUiThread(() => { DalvirenProgressIndicator.Instance.StopLoader(); });
            }
            catch(Exception E)
            {
                DALVIRENLoger.WriteLine(E.StackTrace);
            }
        }

        /// <summary>
        /// Updates the my-activity dot at tab index 1. If the tabs have not been built yet,
        /// GetTabAt returns null and nothing changes; other errors are logged.
        /// </summary>
        public void ListenerUpdateTabIcon()
        {
            try
            {
                var tabThree = tabLayout.GetTabAt(1);
                if (tabThree != null && tabThree.CustomView != null)
                {
                    View viewTag = tabThree.CustomView;
                    if (viewTag != null)
                    {
                        var dotImage = viewTag.FindViewById<ImageView>(DALVIREN.Droid.Resource.Id.iv_notification_indicator);
                        dotImage.Visibility = homeFeedViewModel.IsBlueDotOnMyActivity ? ViewStates.Visible : ViewStates.Gone;
                    }
                }
            }
            catch (Exception e)
            {
                DALVIRENLoger.WriteLine("ListenerUpdateTabIcon" + e.Message);
            }
        }

        /// <summary>
        /// Reloads both lists, so posts show the updated nickname in either tab.
        /// </summary>
        public async void ReloadAllpostsAfterNicknameUpdate()
        {
            homefeedpostFragment?.InitializeOthersMessageDatalist();
            homefeedactivitiesFragment?.InitializeOwnMessageDatalist();
        }

    }
    
   
}
