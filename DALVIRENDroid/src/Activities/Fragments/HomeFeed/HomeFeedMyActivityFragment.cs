/*
 * Shows the user's own posts from the shared HomeFeedViewModel's LstOwnMessages, with
 * pull-to-refresh, endless scrolling and per-post actions. Fetching and showing are separate
 * steps: InitializeOwnMessagesList asks the view model for a page, and ReloadPosts binds the
 * recycler from LstOwnMessages. ReloadPosts creates the adapter once and afterwards updates it in
 * place. The IsLazyLoadingStarted flag keeps page loads from overlapping, and ReloadPosts clears
 * it. Adapter and popup actions either open fragments on FragmentFrame or call the view model and
 * reload on success.
 */
using System;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Graphics;
using DALVIREN.Droid.CustomRenderers;
using Android.Support.V4.App;
using DALVIREN.Droid.Adapters;
using DALVIREN.Core.ViewModels.SocialPost;
using Android.Support.V4.Widget;
using DALVIREN.Core.Models;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Helpers;
using Android.Support.Design.Widget;
using DALVIREN.Core.Models.MessageObmenex;

namespace DALVIREN.Droid.Activities.Fragments.HomeFeed
{
    /// <summary>
    /// Several callback interfaces are implemented so that the adapter, popup dialog and the child
    /// fragments it opens can call back into it; each of them is handed this.
    /// </summary>
    public class HomeFeedMyActivityFragment : DalvirenBaseFragment, IHomeFeedAllPostsFragment, CommentsActionDilaogInterface, ICreateNewPostFragment, ISocialWallVMInteraction
    {
        private LinearLayoutManager layoutManager;
        private RecyclerView recyclerView;
        private LinearLayout NoDataLinearLayout;
        private DalvirenCustomTextView NodataTextViewMessage;
        private SwipeRefreshLayout swipeRefresh;

        private HomeFeedViewModel homeFeedViewModel;
        private CommentsActionPopupDialog commentsActionPopupDialog;
        private FloatingActionButton CreateNewPostButton;
        private HomeFeedPostsAdapter homeFeedMyActivityAdapter;
        /// <summary>
        /// Set by the scroll listener when a next-page load starts; cleared by ReloadPosts, or in
        /// CallEndlessScrollData when the view model reports the end of the list.
        /// </summary>
        private bool IsLazyLoadingStarted;
        private DalvirenSuccessDialog failureDialog;
        IHomeFeedRootFragment mListener;

        public HomeFeedMyActivityFragment(HomeFeedViewModel homeFeedViewModel1, IHomeFeedRootFragment listener)
        {           
            this.homeFeedViewModel = homeFeedViewModel1;
            this.mListener = listener;
        }
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
           
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.HomeFeedAllPostsFragmentLayout, container, false);
            InitializeViews(view);
            AddRecyclerScrollListeners();
            SetCopyRightLanguage();
            // No fetch is started here, so ReloadPosts binds whatever LstOwnMessages already
            // holds; an empty list shows the no-data panel until a refresh fills it.
            ReloadPosts();

            return view;
        }

        public override void SetCopyRightLanguage()
        {
            //Set Copyright Text

            NodataTextViewMessage.Text = this.homeFeedViewModel.Language.Social_wall_no_posts_yet;
        }
        private void InitializeViews(View view)
        {
            recyclerView = view.FindViewById<RecyclerView>(Resource.Id.list_items_view);
            layoutManager = new LinearLayoutManager(Activity);
            recyclerView.SetLayoutManager(layoutManager);
            NoDataLinearLayout = view.FindViewById<LinearLayout>(Resource.Id.NoDataLinearLayout);
            NodataTextViewMessage = view.FindViewById<DalvirenCustomTextView>(Resource.Id.NodataTextViewMessage);
            swipeRefresh = view.FindViewById<SwipeRefreshLayout>(Resource.Id.swiperefresh);
            CreateNewPostButton = view.FindViewById<FloatingActionButton>(Resource.Id.CreateNewPostButton);

            CreateNewPostButton.Click += CreateNewPostButton_Click;

            swipeRefresh.Refresh += delegate
            {
                swipeRefresh.Refreshing = true;
                // Dropping the adapter makes the next ReloadPosts build a fresh one and set it on
                // the recycler, instead of updating the old one in place.
                homeFeedMyActivityAdapter = null;
                InitializeOwnMessagesList(true);

            };

        }

        private void CreateNewPostButton_Click(object sender, EventArgs e)
        {
            // Each navigation adds the new fragment over this one on FragmentFrame with a fade and
            // puts it on the back stack, so Back pops it. CommitAllowingStateLoss lets the commit
            // go through even after the activity has saved its state, at the risk of that
            // transaction being lost on restore.
            var trans = Activity.SupportFragmentManager.BeginTransaction();
            var fragment = new CreateNewPostFragment(this.homeFeedViewModel, this);
            trans.Add(Resource.Id.FragmentFrame, fragment);
            trans.SetTransition(FragmentTransaction.TransitFragmentFade);
            trans.AddToBackStack(null);
            trans.CommitAllowingStateLoss();
        }

        private void AddRecyclerScrollListeners()
        {
            EndlesssScrollWithSwipeRefresh scrollListener = new EndlesssScrollWithSwipeRefresh(layoutManager, swipeRefresh);
            scrollListener.LoadMoreEvent += new EndlesssScrollWithSwipeRefresh.LoadMoreEventHandler((object sender, EventArgs e) =>
            {
                // Repeated load-more events are dropped while a page is loading; without this
                // guard, every scroll step could start another GetPostAsync.
                if (!IsLazyLoadingStarted)
                {
                    IsLazyLoadingStarted = true;
                    CallEndlessScrollData();
                }
            });
            recyclerView.AddOnScrollListener(scrollListener);
        }
        private async void CallEndlessScrollData()
        {
            // At the end of the list no request is made, so the flag is cleared here directly; on
            // this path nothing else would clear it.
            if (!homeFeedViewModel.IsEndOfListMyActivity)
            {
                InitializeOwnMessagesList(false);
            }
            else
            {
                IsLazyLoadingStarted = false;
            }
        }

        public void UpdateInteractionForTabs()
        {
            UpdateInteraction();
        }

        public void UpdateInteraction()
        {
            // Passes this fragment to the view model's UpdateInteraction; UpdateInteractionForTabs
            // makes the same call.
            homeFeedViewModel.UpdateInteraction(this);
        }

        public void ReloadPosts()
        {
            IsLazyLoadingStarted = false;
            // ItemClick is attached only when the adapter is created; later calls reuse that
            // adapter and only hand it the current list, so the handler is never attached twice.
            if (homeFeedMyActivityAdapter == null)
            {
                // With a null view model, the null-conditional count compares as false and the
                // no-data panel is shown.
                if (homeFeedViewModel?.LstOwnMessages.Count > 0)
                {
                    recyclerView.Visibility = ViewStates.Visible;
                    NoDataLinearLayout.Visibility = ViewStates.Gone;
                    homeFeedMyActivityAdapter = new HomeFeedPostsAdapter(homeFeedViewModel.Language, homeFeedViewModel.LstOwnMessages, "Type", this);
                    recyclerView.SetAdapter(homeFeedMyActivityAdapter);
                    homeFeedMyActivityAdapter.ItemClick += HomeFeedPostsAdapter_ItemClick;
                }
                else
                {
                    recyclerView.Visibility = ViewStates.Gone;
                    NoDataLinearLayout.Visibility = ViewStates.Visible;
                }
            }
            else
            {
                if (homeFeedViewModel?.LstOwnMessages.Count > 0)
                {
                    recyclerView.Visibility = ViewStates.Visible;
                    NoDataLinearLayout.Visibility = ViewStates.Gone;

                    recyclerView.Invalidate();
                    // Invalidate, then the new list, then NotifyDataSetChanged: the adapter must
                    // hold the current list before it is told to redraw all rows.
                    homeFeedMyActivityAdapter.UpdateMyActivityListItems(homeFeedViewModel.LstOwnMessages);
                    homeFeedMyActivityAdapter.NotifyDataSetChanged();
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
        }

        /// <summary>
        /// isRefresh: true for a first-page refresh, false for the next page. The list itself is not
        /// updated here; the view model is expected to call back into ReloadPosts.
        /// </summary>
        private async void InitializeOwnMessagesList(bool isRefresh)
        {
            Activity.RunOnUiThread(() =>
            {
                DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, true);
            });
            // Kept for use after the await; the null-conditional below skips stopping the loader
            // if the fragment has detached by then.
            var activity = Activity;
            var notEmptyList = await homeFeedViewModel.GetPostAsync(isRefresh);
            activity?.RunOnUiThread(() =>
            {
                DalvirenProgressIndicator.Instance.StopLoader();
            });
            // Clears the pull-to-refresh spinner after both refreshes and page loads; after a page
            // load it was usually not showing anyway.
            swipeRefresh.Refreshing = false;
        }

        public void InitializeOwnMessageDatalist()
        {
            // Sets the shared view model's feed type to ActivityForYou, as
            // OpenHomeFeedDetailPostFragment does, before binding from LstOwnMessages.
            homeFeedViewModel.ViewType = FeedType.ActivityForYou;
            ReloadPosts();
        }
        public void OnCommentsItemClick(EnMessageItem enMessageItem)
        {
            OpenHomeFeedDetailPostFragment(enMessageItem);
        }
        public void OnPersonsListClick(EnMessageItem enMessageItem)
        {
            var trans = Activity.SupportFragmentManager.BeginTransaction();
            var fragment = new HomeFeedJoiningFragment(homeFeedViewModel, enMessageItem);
            trans.Add(Resource.Id.FragmentFrame, fragment);
            trans.SetTransition(FragmentTransaction.TransitFragmentFade);
            trans.AddToBackStack(null);
            trans.CommitAllowingStateLoss();
        }
        public void OnMoreImagesClick(EnMessageItem enMessageItem, int index)
        {
            var trans = Activity.SupportFragmentManager.BeginTransaction();
            var fragment = new HomeFeedViewImagesListFragment(enMessageItem.Assets, index);
            trans.Add(Resource.Id.FragmentFrame, fragment);
            trans.SetTransition(FragmentTransaction.TransitFragmentFade);
            trans.AddToBackStack(null);
            trans.CommitAllowingStateLoss();
        }
        public void OnMoreOptionsItemClick(EnMessageItem enMessageItem)
        {
            Activity.RunOnUiThread(() =>
            {
                DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, true);
            });
            // The options are fetched synchronously, so the indicator is only shown and stopped
            // around this one call.
            var list = homeFeedViewModel.GetPostItemMoreOptions(enMessageItem);
            Activity.RunOnUiThread(() =>
            {
                DalvirenProgressIndicator.Instance.StopLoader();
            });
            // The popup opens only when there are options; a null or empty list shows nothing.
            if (list?.Count > 0)
            {
                commentsActionPopupDialog = new CommentsActionPopupDialog(homeFeedViewModel.Language, Activity, this, false, enMessageItem, list);
                commentsActionPopupDialog.ShowDialog();
            }
        }
        public async void MuteNotificationClickhandle(EnMessageItem enMessageItem, EnMessageComment enMessageComment)
        {
            // commentsActionPopupDialog is only set in OnMoreOptionsItemClick, so it stays null if
            // no popup was ever opened and hiding is skipped.
            if (commentsActionPopupDialog != null)
            {
                commentsActionPopupDialog.HideDialog();
            }
            Activity.RunOnUiThread(() =>
            {
                DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, true);
            });
            var isStatusChanged = await homeFeedViewModel.MuteOrUnMutePostAsync(enMessageItem);
            Activity.RunOnUiThread(() =>
            {
                DalvirenProgressIndicator.Instance.StopLoader();
            });
            // Only a true result rebinds from LstOwnMessages; on false the list is left as it is.
            if (isStatusChanged)
            {
               ReloadPosts();                 
            }
        }
        public void ReportNotificationClickHandle(EnMessageItem enMessageItem, EnMessageComment enMessageComment)
        {
            if (commentsActionPopupDialog != null)
            {
                commentsActionPopupDialog.HideDialog();
            }
            var trans = Activity.SupportFragmentManager.BeginTransaction();
            // Reported as ReportType.Post with a null comment, because the action targets the
            // whole post.
            var fragment = new HomeFeedReportFragment(homeFeedViewModel, enMessageItem, ReportType.Post, null, this);
            trans.Add(Resource.Id.FragmentFrame, fragment);
            trans.SetTransition(FragmentTransaction.TransitFragmentFade);
            trans.AddToBackStack(null);
            trans.CommitAllowingStateLoss();
        }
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
            var isStatusChanged = await homeFeedViewModel.DeletePostAsync(enMessageItem);
            Activity.RunOnUiThread(() =>
            {
                DalvirenProgressIndicator.Instance.StopLoader();
            });
            if (isStatusChanged)
            {
                ReloadPosts();
            }
        }

        #region Adapter Clicks
        private void HomeFeedPostsAdapter_ItemClick(object sender, int e)
        {
            // e is the adapter position, used as an index into LstOwnMessages; it lines up because
            // the adapter is built from, or updated with, that same list.
            OpenHomeFeedDetailPostFragment(homeFeedViewModel.LstOwnMessages[e]);
        }
        #endregion
        private void OpenHomeFeedDetailPostFragment(EnMessageItem enMessageItem)
        {
            // A null item keeps the previous SelectedPost but still opens the detail fragment,
            // passing the null item.
            if (enMessageItem != null)
            {
                homeFeedViewModel.SelectedPost = enMessageItem;
            }
            homeFeedViewModel.ViewType = FeedType.ActivityForYou;
            var trans = Activity.SupportFragmentManager.BeginTransaction();
            var fragment = new HomeFeedPostDetailFragment(homeFeedViewModel, enMessageItem, this);
            trans.Add(Resource.Id.FragmentFrame, fragment);
            trans.SetTransition(FragmentTransaction.TransitFragmentFade);
            trans.AddToBackStack(null);
            trans.CommitAllowingStateLoss();
        }
        public void NewPostAddedReloadData()
        {
            ReloadPosts();
        }

        public void PostCreatedSuccess()
        {
            ReloadPosts();
            // The jump to the first row happens only when there is at least one post after the
            // rebind.
            if (homeFeedViewModel?.LstOwnMessages?.Count > 0)
            {
                recyclerView?.ScrollToPosition(0);
            }
        }

        /// <summary>
        /// Stops any visible loader and shows the generic failure dialog.
        /// </summary>
        public void ShowGenericException(string functionaName, Object error)
        {
            Activity.RunOnUiThread(() =>
            {
                DalvirenProgressIndicator.Instance.StopLoader();
            });
            ShowfailureDialog();
        }

        private void ShowfailureDialog()
        {
            // Each call replaces the stored dialog, so OnFailureOkClik only hides the most
            // recently shown one.
            this.failureDialog = new DalvirenSuccessDialog(Activity, homeFeedViewModel.Language.Unexpected_error_popup_title, homeFeedViewModel.Language.Unexpected_error_popup_message, OnFailureOkClik);
            this.failureDialog.ShowDialog();
        }

        private void OnFailureOkClik(object sender, EventArgs e)
        {
            if (this.failureDialog != null)
            {
                this.failureDialog.HideDialog();
            }
        }

        public void UpdateAllPosts()
        {
            // If there is no listener, the tab icon update is skipped but the posts are still
            // rebound.
            this.mListener?.ListenerUpdateTabIcon();
            ReloadPosts();
        }
        public HomeFeedViewModel GetViewModel()
        {
            return homeFeedViewModel;
        }
    }
}
