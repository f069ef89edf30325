/*
 * Shows the home feed's list of all posts in a RecyclerView, backed by a HomeFeedViewModel shared
 * with the parent and with every child fragment it opens. OnCreateView wires the views, the
 * endless-scroll listener and the empty-state text, then ReloadPosts draws whatever the view model
 * already holds in LstOthersMessages. Pull-to-refresh and load-more both go through
 * InitializeOthersMessagesList, which points the view model at this feed and awaits GetPostAsync.
 * Taps from the adapter and the more-options popup either call the view model (mute, delete) and
 * redraw, or stack a child fragment on containerHomeFeedRootFrameLayout with a back-stack entry. A
 * post id passed in from a notification opens that post's detail, or a deletion notice, once the
 * view exists.
 */
using System;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Models;
using DALVIREN.Core.ViewModels.SocialPost;
using DALVIREN.Droid.Adapters;
using DALVIREN.Droid.CustomRenderers;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Android.Support.Design.Widget;
using Android.Text;
using System.Collections.Generic;
using DALVIREN.Core.Models.Output;
using Android.Net;
using DALVIREN.Droid.Activities;
using Java.Util;
using DALVIREN.Core.Helpers;
using System.Linq;
using DALVIREN.Core.Models.MessageObmenex;
using DALVIREN.Core.ViewModels;
using Newtonsoft.Json;

namespace DALVIREN.Droid.Activities.Fragments.HomeFeed
{
    /// <summary>
    /// Hands itself to the view model, adapter, popup dialog and child fragments through the
    /// implemented interfaces, so they can call back into this fragment.
    /// </summary>
    public class HomeFeedAllPostsFragment : DalvirenBaseFragment, IHomeFeedAllPostsFragment, CommentsActionDilaogInterface, ICreateNewPostFragment, ISocialWallVMInteraction
    {
        LinearLayoutManager layoutManager;
        RecyclerView recyclerView;
        SwipeRefreshLayout swipeRefresh;
        FloatingActionButton CreateNewPostButton;
        HomeFeedViewModel homeFeedViewModel;
        CommentsActionPopupDialog commentsActionPopupDialog;
        /// <summary>
        /// Set when a load-more starts, so repeated scroll events cannot start overlapping page
        /// requests; ReloadPosts or the end-of-list check clears it.
        /// </summary>
        bool IsLazyLoadingStarted = false;
        /// <summary>
        /// Null means the next ReloadPosts builds a new adapter. Otherwise the existing one is
        /// updated in place.
        /// </summary>
        HomeFeedPostsAdapter homeFeedPostsAdapter = null;
        LinearLayout NoDataLinearLayout;
        DalvirenCustomTextView NodataTextViewMessage;
        DalvirenSuccessDialog failureDialog;
        /// <summary>
        /// Notification targets; an empty string means none. They are emptied once used, so a
        /// detail page is opened for them only once.
        /// </summary>
        string NotificationSelectedPostId = "";
        string NotificationSelectedCommentId = "";
        IHomeFeedRootFragment mListener;
        /// <summary>
        /// JSON for a DalvirenNavigation. When it is not empty, it marks a notification about a
        /// deleted post or deleted comments.
        /// </summary>
        string PostOrCommentDeleted = "";
        DalvirenSuccessDialog PostDeletedDialog;
        /// <summary>
        /// All optional arguments default to empty strings, which means the fragment opens without
        /// any notification navigation.
        /// </summary>
        public HomeFeedAllPostsFragment(HomeFeedViewModel homeFeedViewModel, IHomeFeedRootFragment listener, String postId = "", String commentId = "", String IspostOrCommentDelete = "") : base()
        {
            this.homeFeedViewModel = homeFeedViewModel;
            NotificationSelectedPostId = postId;
            NotificationSelectedCommentId = commentId;
            mListener = listener;
            PostOrCommentDeleted = IspostOrCommentDelete;

        }
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        /// <summary>
        /// InitializeViews must run first, because the scroll listener, SetCopyRightLanguage and
        /// ReloadPosts all use the fields it fills.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.HomeFeedAllPostsFragment, container, false);
            InitializeViews(view);
            AddRecyclerScrollListeners();
            SetCopyRightLanguage();
            ReloadPosts();
            return view;
        }
        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            // Runs after OnCreateView has set up the list, so any detail fragment is added on top
            // of an already initialized feed.
            NotificationMoveToPostDetail();


        }
        /// <summary>
        /// Three outcomes. An AllCommentDeleted payload fetches the post and opens its detail with
        /// the dialog flag set. A PostDeleted payload only shows the deletion dialog, with no
        /// fetch. No payload at all fetches and opens the detail normally. Any other payload type
        /// does nothing.
        /// </summary>
        private async void NotificationMoveToPostDetail()
        {
            if (!String.IsNullOrEmpty(NotificationSelectedPostId))
            {
                if (!String.IsNullOrEmpty(PostOrCommentDeleted))
                {
                    DalvirenNavigation userModel = JsonConvert.DeserializeObject<DalvirenNavigation>(PostOrCommentDeleted);
                    if (userModel != null && userModel.NotificationData?.DalvirenNotificationType == NotificationType.AllCommentDeleted)
                    {
                        // The detail page is given SelectedPost, not an item from the feed list,
                        // so it uses whatever the view model holds after this lookup.
                        bool isPostAvailable = await homeFeedViewModel.GetPostDetailsFromPostIdAsync(NotificationSelectedPostId);
                        DALVIRENLoger.WriteLine("success == " + isPostAvailable.ToString());
                        if (isPostAvailable)
                        {
                            OpenHomeFeedDetailPostFragment(homeFeedViewModel.SelectedPost, true);
                        }
                        // Emptied so that a later call does not navigate to the same post again.
                        NotificationSelectedPostId = "";
                    }
                    else if (userModel != null && userModel.NotificationData?.DalvirenNotificationType == NotificationType.PostDeleted)
                    {
                        ShowPostDeletedDialog();
                    }

                }
                else
                {
                    bool post = await homeFeedViewModel.GetPostDetailsFromPostIdAsync(NotificationSelectedPostId);
                    DALVIRENLoger.WriteLine("success == " + post.ToString());
                    if (post)
                    {
                        OpenHomeFeedDetailPostFragment(homeFeedViewModel.SelectedPost, false);
                    }
                    NotificationSelectedPostId = "";
                }
            }
        }



        void InitializeViews(View view)
        {
            recyclerView = view.FindViewById<RecyclerView>(Resource.Id.homePostRecyclerView);
            recyclerView.HasFixedSize = true;
            CreateNewPostButton = view.FindViewById<FloatingActionButton>(Resource.Id.CreateNewPostButton);
            layoutManager = new LinearLayoutManager(Activity);
            recyclerView.SetLayoutManager(layoutManager);
            swipeRefresh = view.FindViewById<SwipeRefreshLayout>(Resource.Id.swipe_refresh_home_feed);
            CreateNewPostButton.Click += CreateNewPostButton_Click;
            // Dropping the adapter makes the next ReloadPosts rebuild the list from scratch rather
            // than update it. The fetch asks the view model for a refresh, not the next page.
            swipeRefresh.Refresh += (sender, e) =>
            {
                swipeRefresh.Refreshing = true;
                homeFeedPostsAdapter = null;
                InitializeOthersMessagesList(true);
            };
            NoDataLinearLayout = view.FindViewById<LinearLayout>(Resource.Id.noDataLinearLayout);
            NodataTextViewMessage = view.FindViewById<DalvirenCustomTextView>(Resource.Id.noDataTitle);

        }
        void AddRecyclerScrollListeners()
        {


            // The listener raises LoadMoreEvent as the user nears the bottom. It also takes the
            // SwipeRefreshLayout it has to work alongside.
            var scrollListener = new EndlesssScrollWithSwipeRefresh(layoutManager, swipeRefresh);
            scrollListener.LoadMoreEvent += (sender, e) =>
            {
                if (IsLazyLoadingStarted)
                    return;
                IsLazyLoadingStarted = true;

                CallEndlessScrollData();


            };
            recyclerView.AddOnScrollListener(scrollListener);

        }
        /// <summary>
        /// Requests the next page only while the view model reports more posts. The flag stays set
        /// after that request and is cleared by ReloadPosts. At the end of the list it is cleared
        /// at once, because nothing will arrive to call ReloadPosts.
        /// </summary>
        async void CallEndlessScrollData()
        {
            if (!homeFeedViewModel.IsEndOfListAllPost)
            {
                InitializeOthersMessagesList(false);
            }
            else
            {
                IsLazyLoadingStarted = false;
            }
        }
        /// <summary>
        /// The view model is shared with other views, so before each fetch its ViewType is set to
        /// AllPosts and this fragment is registered again as its interaction target.
        /// </summary>
        async void InitializeOthersMessagesList(bool isRefresh)
        {
            homeFeedViewModel.ViewType = FeedType.AllPosts;
            UpdateInteraction();
            Activity.RunOnUiThread(() =>
           {
           });

            // Activity is captured before the await, because the fragment may be detached when the
            // fetch returns; the null-conditional call then skips stopping the loader.
            var activity = Activity;
            bool success = await homeFeedViewModel.GetPostAsync(isRefresh);
            activity?.RunOnUiThread(() =>
            {
                DalvirenProgressIndicator.Instance.StopLoader();
            });
            // Clears the pull-to-refresh spinner whether the fetch succeeded or not.
            swipeRefresh.Refreshing = false;
        }

        /// <summary>
        /// Redraws from data already in the view model without fetching, after making sure the view
        /// type is AllPosts.
        /// </summary>
        public void InitializeOthersMessageDatalist()
        {
            homeFeedViewModel.ViewType = FeedType.AllPosts;
            ReloadPosts();
        }
        /// <summary>
        /// Adds the composer on top of the feed rather than replacing it, with a back-stack entry
        /// so Back returns here. CommitAllowingStateLoss lets the commit go through even after the
        /// activity state has been saved.
        /// </summary>
        void CreateNewPostButton_Click(object sender, EventArgs e)
        {
            var fragmentTx = Activity.SupportFragmentManager.BeginTransaction();
            CreateNewPostFragment mFragment = new CreateNewPostFragment(homeFeedViewModel, this);
            fragmentTx.Add(Resource.Id.containerHomeFeedRootFrameLayout, mFragment);
            fragmentTx.SetTransition(FragmentTransaction.TransitFragmentOpen);
            fragmentTx.AddToBackStack(null);
            fragmentTx.CommitAllowingStateLoss();
        }

        public void NewPostAddedReloadData()
        {
            ReloadPosts();
        }
        public void UpdateInteractionForTabs()
        {

            UpdateInteraction();

        }
        public void UpdateInteraction()
        {

            homeFeedViewModel.UpdateInteraction(this);
        }
        /// <summary>
        /// Worked case: the first call with 5 posts creates the adapter, shows the list and
        /// subscribes ItemClick. A later call with 7 posts updates the same adapter and notifies
        /// it. A call with 0 posts hides the list and shows the no-data layout but keeps the
        /// adapter. If the view model is null, the null-conditional count compares as false, so the
        /// empty state is shown.
        /// </summary>
        public void ReloadPosts()
        {
            IsLazyLoadingStarted = false;
            if (homeFeedPostsAdapter == null)
            {
                if (homeFeedViewModel?.LstOthersMessages.Count > 0)
                {
                    recyclerView.Visibility = ViewStates.Visible;
                    NoDataLinearLayout.Visibility = ViewStates.Gone;
                    homeFeedPostsAdapter = new HomeFeedPostsAdapter(homeFeedViewModel.Language, homeFeedViewModel.LstOthersMessages, "Type", this);
                    recyclerView.SetAdapter(homeFeedPostsAdapter);
                    // Subscribed only when an adapter is created, so each adapter carries a single
                    // handler.
                    homeFeedPostsAdapter.ItemClick += HomeFeedPostsAdapter_ItemClick;
                }
                else
                {
                    recyclerView.Visibility = ViewStates.Gone;
                    NoDataLinearLayout.Visibility = ViewStates.Visible;
                }
            }
            else
            {
                if (homeFeedViewModel?.LstOthersMessages.Count > 0)
                {
                    recyclerView.Visibility = ViewStates.Visible;
                    NoDataLinearLayout.Visibility = ViewStates.Gone;
                    homeFeedPostsAdapter.UpdateListItems(homeFeedViewModel.LstOthersMessages);
                    homeFeedPostsAdapter.NotifyDataSetChanged();
                }
                else
                {

                    recyclerView.Visibility = ViewStates.Gone;
                    NoDataLinearLayout.Visibility = ViewStates.Visible;
                }
            }
            DALVIRENLoger.WriteLine("HomeFeedAllPostsFragment Reload posts called from model ");
        }

        public void ReloadComments()
        {
            DALVIRENLoger.WriteLine("HomeFeedAllPostsFragment Reload Comments called from model");
        }

        /// <summary>
        /// Jumps back to the first item after redrawing; skipped when the list is empty, since
        /// there is no position 0 to scroll to.
        /// </summary>
        public void PostCreatedSuccess()
        {
            ReloadPosts();
            if (homeFeedViewModel?.LstOthersMessages?.Count > 0)
            {
                recyclerView?.ScrollToPosition(0);
            }

        }
        /// <summary>
        /// Depends on InitializeViews having found NodataTextViewMessage.
        /// </summary>
        public override void SetCopyRightLanguage()
        {

            NodataTextViewMessage.Text = homeFeedViewModel.Language.Social_wall_no_posts_yet;

        }

        /// <summary>
        /// Closes the popup first, then shows a progress indicator around the mute toggle. The list
        /// is redrawn only on success; on failure it is left as it was.
        /// </summary>
        public async void MuteNotificationClickhandle(EnMessageItem enMessageItem, EnMessageComment enMessageComment)
        {
            if (commentsActionPopupDialog != null)
            {
                commentsActionPopupDialog.HideDialog();
            }
            Activity.RunOnUiThread(() =>
            {
                DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, true);
            });
            bool success = await homeFeedViewModel.MuteOrUnMutePostAsync(enMessageItem);
            Activity.RunOnUiThread(() =>
            {
                DalvirenProgressIndicator.Instance.StopLoader();
            });
            if (success)
            {
                ReloadPosts();
            }
        }

        /// <summary>
        /// Opens the report screen for a whole post (ReportType.POST), stacked above the feed with
        /// a back-stack entry.
        /// </summary>
        public void ReportNotificationClickHandle(EnMessageItem enMessageItem, EnMessageComment enMessageComment)
        {

            if (commentsActionPopupDialog != null)
            {
                commentsActionPopupDialog.HideDialog();
            }

            var fragmentTx = Activity.SupportFragmentManager.BeginTransaction();
            HomeFeedReportFragment mFragment = new HomeFeedReportFragment(homeFeedViewModel, enMessageItem, DALVIREN.Core.Models.MessageObmenex.ReportType.POST, enMessageComment, this);
            fragmentTx.Add(Resource.Id.containerHomeFeedRootFrameLayout, mFragment);
            fragmentTx.SetTransition(FragmentTransaction.TransitFragmentOpen);
            fragmentTx.AddToBackStack(null);
            fragmentTx.CommitAllowingStateLoss();
        }


        /// <summary>
        /// Same flow as muting: hide the popup, show progress, await the delete, stop the loader,
        /// and redraw only if the view model reports success.
        /// </summary>
        public async void DeleteClickHandle(EnMessageItem enMessageItem, EnMessageComment enMessageComment)
        {
            if (commentsActionPopupDialog != null)
            {
                commentsActionPopupDialog.HideDialog();
            }
            Activity.RunOnUiThread(() =>
            {
                DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, true);
            });
            bool success = await homeFeedViewModel.DeletePostAsync(enMessageItem);
            Activity.RunOnUiThread(() =>
            {
                DalvirenProgressIndicator.Instance.StopLoader();
            });
            if (success)
            {
                ReloadPosts();
            }
        }
        /// <summary>
        /// The options come back synchronously. A popup is shown only when there is at least one
        /// option. It is kept in a field so the action handlers above can hide it.
        /// </summary>
        public void OnMoreOptionsItemClick(EnMessageItem enMessageItem)
        {
            Activity.RunOnUiThread(() =>
            {
                DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, true);
            });
            List<PostItemMoreOption> postItemMoreOptionsList = homeFeedViewModel.GetPostItemMoreOptions(enMessageItem);
            Activity.RunOnUiThread(() =>
            {
                DalvirenProgressIndicator.Instance.StopLoader();
            });
            if (postItemMoreOptionsList?.Count > 0)
            {
                commentsActionPopupDialog = new CommentsActionPopupDialog(homeFeedViewModel.Language, Activity, this, false, enMessageItem, postItemMoreOptionsList, null);
                commentsActionPopupDialog.ShowDialog();
            }

        }


        /// <summary>
        /// Opens the image viewer on the post's assets, starting at the tapped image's index.
        /// </summary>
        public void OnMoreImagesClick(EnMessageItem enMessageItem, int index)
        {
            var fragmentTx = Activity.SupportFragmentManager.BeginTransaction();
            HomeFeedViewImagesListFragment mFragment = new HomeFeedViewImagesListFragment(enMessageItem.Assets, index);
            fragmentTx.Add(Resource.Id.containerHomeFeedRootFrameLayout, mFragment);
            fragmentTx.SetTransition(FragmentTransaction.TransitFragmentOpen);
            fragmentTx.AddToBackStack(null);
            fragmentTx.CommitAllowingStateLoss();
        }

        public void OnCommentsItemClick(EnMessageItem enMessageItem)
        {
            OpenHomeFeedDetailPostFragment(enMessageItem);
        }

        public void OnPersonsListClick(EnMessageItem enMessageItem)
        {
            var fragmentTx = Activity.SupportFragmentManager.BeginTransaction();
            HomeFeedJoiningFragment mFragment = new HomeFeedJoiningFragment(homeFeedViewModel, enMessageItem);
            fragmentTx.Add(Resource.Id.containerHomeFeedRootFrameLayout, mFragment);
            fragmentTx.SetTransition(FragmentTransaction.TransitFragmentOpen);
            fragmentTx.AddToBackStack(null);
            fragmentTx.CommitAllowingStateLoss();
        }
        /// <summary>
        /// The adapter position indexes LstOthersMessages directly, which works because the adapter
        /// is built from and updated with that same list.
        /// </summary>
        void HomeFeedPostsAdapter_ItemClick(object sender, int e)
        {
            OpenHomeFeedDetailPostFragment(homeFeedViewModel.LstOthersMessages[e]);
        }

        /// <summary>
        /// The notification comment id goes only to the first detail page opened and is then
        /// emptied, so later taps open posts without targeting a comment. PostOrCommentDeleted is
        /// passed every time.
        /// </summary>
        private void OpenHomeFeedDetailPostFragment(EnMessageItem enMessageItem, bool showDialog = false)
        {
            var fragmentTx = Activity.SupportFragmentManager.BeginTransaction();
            homeFeedViewModel.ViewType = FeedType.AllPosts;
            HomeFeedPostDetailFragment mFragment = new HomeFeedPostDetailFragment(homeFeedViewModel, enMessageItem, this, NotificationSelectedCommentId, showDialog, PostOrCommentDeleted);
            NotificationSelectedCommentId = "";
            fragmentTx.Add(Resource.Id.containerHomeFeedRootFrameLayout, mFragment);
            fragmentTx.SetTransition(FragmentTransaction.TransitFragmentOpen);
            fragmentTx.AddToBackStack(null);
            fragmentTx.CommitAllowingStateLoss();
        }




        /// <summary>
        /// Stops any running loader before showing the generic error dialog, so the spinner does
        /// not stay over the dialog.
        /// </summary>
        public void ShowGenericException(string functionaName, object error)
        {
            Activity.RunOnUiThread(() =>
            {
                DalvirenProgressIndicator.Instance.StopLoader();
            });

            ShowfailureDialog();

        }

        /// <summary>
        /// A new dialog is created on each call, and the field keeps the latest one so
        /// OnFailureOkClik can hide it.
        /// </summary>
        void ShowfailureDialog()
        {
            failureDialog = new DalvirenSuccessDialog(Activity, homeFeedViewModel.Language.Unexpected_error_popup_title, homeFeedViewModel.Language.Unexpected_error_popup_message, OnFailureOkClik);
            failureDialog.ShowDialog();
        }
        void OnFailureOkClik(object sender, EventArgs e)
        {
            if (failureDialog != null)
            {
                failureDialog.HideDialog();
            }


        }
        /// <summary>
        /// Redraws the list, then asks the parent, if one was given, to update its tab icon.
        /// </summary>
        public void UpdateAllPosts()
        {
            ReloadPosts();
            if (mListener != null)
            {
                mListener.ListenerUpdateTabIcon();
            }
        }

        public HomeFeedViewModel GetViewModel()
        {
            return homeFeedViewModel;
        }
        /// <summary>
        /// Parses the notification payload again for the dialog's title and description. Any
        /// exception from parsing or showing the dialog is logged, and no dialog appears.
        /// </summary>
        private void ShowPostDeletedDialog()
        {
            try
            {
                DalvirenNavigation pushMessage = JsonConvert.DeserializeObject<DalvirenNavigation>(PostOrCommentDeleted);
                PostDeletedDialog = new DalvirenSuccessDialog(Activity, pushMessage?.NotificationData?.Title, pushMessage?.NotificationData?.Descrition, CommentDialogOkClick);
                PostDeletedDialog.ShowDialog();
            }
            catch (Exception ex)
            {
                DALVIRENLoger.WriteLine(ex.StackTrace);
            }
        }
        private void CommentDialogOkClick(object sender, EventArgs e)
        {
            if (PostDeletedDialog != null)
            {
                PostDeletedDialog.HideDialog();
            }
        }
    }
}
