/*
 * Shows one social-wall post in detail: its header, an image grid picked by image count, and a
 * paged comment list, with controls to join, mute, report or delete the post or a comment and to
 * write a comment with attached images from the gallery or the camera. OnCreateView binds the
 * views, registers the fragment with the shared view model, fills the header from the view model's
 * SelectedPost, and starts an async load that fetches post details, opens a socket, loads comments
 * and registers post handlers. The view model's SelectedPost and LstComments are the shared state
 * that every handler reads; the fragment keeps only the pending attachment list, the camera photo
 * path and a few flags. Comment-list changes are drawn through ReloadComments, which rebinds the
 * adapter on the UI thread. OnStop clears the shared state and closes the socket, except while the
 * camera app opened from this screen is in front.
 */
using Android;
using System;
using System.Collections.Generic;
using System.IO;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Provider;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Core.Models.MessageObmenex;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.ViewModels.Base;
using DALVIREN.Core.ViewModels.SocialPost;
using DALVIREN.Droid.Activities.Fragments.HomeFeed;
using DALVIREN.Droid.Adapters;
using DALVIREN.Droid.AndroidHelpers;
using DALVIREN.Droid.CustomRenderers;
using DALVIREN.Droid.LocalStorage;
using DALVIREN.Droid.PlatformHelper.DALVIRENAnalytics;
using Newtonsoft.Json;
using Refractored.Controls;

namespace DALVIREN.Droid.Activities.Fragments.HomeFeed
{
    /// <summary>
    /// Implements several listener interfaces so that the options dialog, the comment and
    /// attachment adapters, the gallery picker fragment and the view model can all call back into
    /// this one fragment.
    /// </summary>
    public class HomeFeedPostDetailFragment : DalvirenBaseFragment, IHomeFeedPostDetailFragmentListener, CommentsActionDilaogInterface, ICMBSendImagesListAdapter, IPickGalleryImageFragment, ISocialWallVMInteraction
    {
        /// <summary>
        /// Used both as the camera permission request code and as the camera capture request code;
        /// the two never clash because permission answers arrive in OnRequestPermissionsResult and
        /// capture results arrive in OnActivityResult.
        /// </summary>
        private static readonly int REQUEST_CAMERA = 5001;
        private static readonly int REQUEST_STORAGE = 5002;
        RecyclerView CommentsRecyclerView;
        CommentsActionPopupDialog commentsActionPopupDialog;
        ImageView GalleryImageView;
        ImageView CameraImageView;
        RecyclerView SelectedImagesRecyclerView;
        private HomeFeedViewModel homeFeedViewModel;
        private EnMessageItem SelectedEnMessageItem;
        private DalvirenCustomTextView PostDetailUsernameText;
        private DalvirenCustomTextView PostDetailHoursText;
        private DalvirenCustomTextView PostDetailDescriptionText;
        private DalvirenCustomTextView PostDetailAllowJoinText;
        private DalvirenCustomTextView ReportedTextView;
        private CircleImageView PostProfileImageView;
        private ImageButton MoreOptionPostButton;
        private DalvirenCustomTextView IsJoinedTextView;
        public ImageView SingleImageLayoutFirstIV;
        public ImageView DoubleImagesLayoutFirstIV;
        public ImageView DoubleImagesLayoutSecondIV;
        public ImageView ThreeImagesLayoutFirstIV;
        public ImageView ThreeImagesLayoutSecondIV;
        public ImageView ThreeImagesLayoutThirdIV;
        public ImageView FourImagesLayoutFirstIV;
        public ImageView FourImagesLayoutSecondIV;
        public ImageView FourImagesLayoutThirdIV;
        public ImageView FourImagesLayoutFouthIV;
        public RelativeLayout FouthImageLayout;
        public DalvirenCustomTextView MaxImageCount;
        public ImageView FourthImageChildView;
        public ImageButton MoreOptionsImagesView;
        public LinearLayout ImagesSelectedLayout;
        public View DoubleImagesLayout;
        public View ThreeImagesLayout;
        public View FourImagesLayout;
        ImageView SendComment;
        DalvirenCustomEditText CommentEditText;
        /// <summary>
        /// Attachments waiting to go out with the next comment; stays null until the first gallery
        /// or camera pick creates it, and is emptied after a successful send.
        /// </summary>
        List<EnImagePost> SelectedPostImagesList;
        DalvirenSuccessDialog failureDialog;
        private DalvirenCustomTextView TitleView;
        private ImageView BackButton;
        /// <summary>
        /// Comment length cap, enforced by an input filter and shown as a countdown in
        /// DescriptionCharacterCountText.
        /// </summary>
        private readonly int MAX_DESC_LENGTH_COUNT = 500;
        /// <summary>
        /// Upper bound on attachments per comment; the gallery picker is given the remaining room
        /// and both pick buttons are disabled when the list reaches exactly this count.
        /// </summary>
        private readonly int MAX_IMAGES_ALLOWED = 10;
        private ICreateNewPostFragment mListener;
        private HomeFeedCommentsListAdapter homeFeedCommentsListAdapter;
        /// <summary>
        /// Guards paging so that repeated scroll events at the bottom start only one page load;
        /// reset when the end of the list is reached and whenever the list is redrawn by
        /// ReloadComments or ReloadData.
        /// </summary>
        private bool IsLazyLoadingStarted = false;
        private LinearLayoutManager CommentsLayoutManager;
        /// <summary>
        /// Set after a successful send so that the next ReloadData scrolls the comment list back to
        /// its first row, then cleared there.
        /// </summary>
        private bool IsNewCommentAdded = false;

        protected DalvirenCustomTextView DescriptionCharacterCountText;
        /// <summary>
        /// Elapsed-realtime timestamp of the last accepted send tap, used to drop taps that come
        /// less than one second later.
        /// </summary>
        private long mLastClickTime;
        private NestedScrollView nestedScrollView;
        /// <summary>
        /// Non-empty only when the screen is opened for a particular comment; it switches the first
        /// load to the targeted fetch and is cleared once the list has been scrolled to that
        /// comment.
        /// </summary>
        private string NotificationSelectedCommentId;

        /// <summary>
        /// Comments are fetched only after a socket is opened. With a non-empty selectedCommentId,
        /// the list is loaded around that comment and scrolled to it once. With
        /// ShowCommentDeletedDialog1 true, NotificationDeletedDat must be JSON for
        /// DalvirenNavigation.
        /// </summary>
        public HomeFeedPostDetailFragment(HomeFeedViewModel homeFeedViewModel1, EnMessageItem enMessageItem, ICreateNewPostFragment listner, string selectedCommentId = "", bool ShowCommentDeletedDialog1 = false, string NotificationDeletedDat = "")
        {
            homeFeedViewModel = homeFeedViewModel1;
            NotificationSelectedCommentId = selectedCommentId;
            SelectedEnMessageItem = enMessageItem;
            // The view model's SelectedPost is set at once because OnCreateView and every handler
            // read the post from the view model rather than from SelectedEnMessageItem.
            homeFeedViewModel.SelectedPost = enMessageItem;
            mListener = listner;
            // Both notification values are only read later by ShowCommentDeletedDialog, which runs
            // at the end of OnCreateView.
            IsCommentDeletedDialog = ShowCommentDeletedDialog1;
            NotificationDeletedData = NotificationDeletedDat;
        }


        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.HomeFeedPostDetailFragment, container, false);
            // AdjustPan makes the soft keyboard pan the window instead of resizing it, so the
            // comment box stays on screen while typing.
            Activity.Window.SetSoftInputMode(SoftInput.AdjustPan);
            // Registers this fragment as the view model's interaction target before the async load
            // starts, so callbacks raised during that load reach this screen.
            homeFeedViewModel.UpdateInteraction(this);
            // InitializeView must run first because every later step uses the view fields it
            // assigns.
            InitializeView(view);
            IntitializePostData();
            // LoadDataFirstTime is async void, so OnCreateView goes on to the image grid and the
            // rest as soon as the load reaches its first await, without waiting for the comments.
            LoadDataFirstTime();
            InitializePostDetailImages();
            SetCopyRightLanguage();
            AddRecyclerScrollListeners();
            ShowCommentDeletedDialog();
            return view;
        }

        /// <summary>
        /// Finds the notification's comment in the loaded list and scrolls to it; FindLastIndex
        /// returns -1 when no id matches, and the id is cleared before the check so the jump is
        /// tried only once whether or not the comment was found.
        /// </summary>
        private void MoveToSelectedCommentsList()
        {
            try
            {
                // Example: for loaded comment ids a, b, c and a notification id of b, the index is
                // 1 and the list scrolls to the second row.
                var selectedCommentItem = homeFeedViewModel.LstComments.FindLastIndex(a => a.CommentId == NotificationSelectedCommentId);
                NotificationSelectedCommentId = "";
                if (selectedCommentItem != -1)
                {
                    CommentsRecyclerView.ScrollToPosition(selectedCommentItem);
                }
            }
            catch (Exception e)
            {
                DALVIRENLoger.WriteLine(e.Message, false);
            }
        }

        private void AddRecyclerScrollListeners()
        {
            // Paging listens to the outer NestedScrollView because the comment RecyclerView has
            // nested scrolling turned off and is laid out at full height inside it, so the
            // recycler itself does not scroll.
            nestedScrollView.ScrollChange += NestedScrollView_ScrollChange;
        }

        private void NestedScrollView_ScrollChange(object sender, NestedScrollView.ScrollChangeEventArgs e)
        {
            var TAG = "nested_sync";
            if (e.ScrollY == 0)
            {
                DALVIRENLoger.WriteLine(TAG + " Reached to TOP ", false);
            }
            // The bottom is reached when ScrollY equals the content height minus the viewport
            // height; with content 3000 px tall in a 1200 px viewport that is exactly ScrollY
            // 1800, and an exact match is required.
            if ((e.ScrollY == (nestedScrollView.GetChildAt(0).MeasuredHeight - nestedScrollView.MeasuredHeight)))
            {
                DALVIRENLoger.WriteLine(TAG + " Reached To Bottomm ", false);
                // Only the first bottom event starts a page; later ones are ignored until
                // IsLazyLoadingStarted is reset.
                if (!IsLazyLoadingStarted)
                {
                    IsLazyLoadingStarted = true;
                    CallEndlessScrollData();
                }
            }
        }

        /// <summary>
        /// Loads the next page with isRefresh false while the view model says more comments exist;
        /// at the end of the list it only resets the guard, so each later bottom event checks the
        /// end flag again.
        /// </summary>
        private void CallEndlessScrollData()
        {
            if (!homeFeedViewModel.IsEndOfCommentList)
            {
                LoadCommentsList(false, false);
            }
            else
            {
                IsLazyLoadingStarted = false;
            }
        }

        /// <summary>
        /// OnStop sets the view model's SelectedPost to null, so it is restored here when the
        /// fragment comes back into view.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();
            if (homeFeedViewModel != null)
            {
                homeFeedViewModel.SelectedPost = SelectedEnMessageItem;
            }
        }

        private void InitializeView(Android.Views.View view)
        {
            nestedScrollView = view.FindViewById<NestedScrollView>(Resource.Id.nestedScrollView);
            PostProfileImageView = view.FindViewById<CircleImageView>(Resource.Id.PostProfileImageView);
            CommentsRecyclerView = view.FindViewById<RecyclerView>(Resource.Id.CommentsRecyclerView);
            CommentsLayoutManager = new LinearLayoutManager(Activity);
            CommentsRecyclerView.SetLayoutManager(CommentsLayoutManager);
            // With nested scrolling off, the recycler hands all scrolling to the enclosing
            // NestedScrollView watched in AddRecyclerScrollListeners.
            CommentsRecyclerView.NestedScrollingEnabled = false;
            GalleryImageView = view.FindViewById<ImageView>(Resource.Id.GalleryImageView);
            CameraImageView = view.FindViewById<ImageView>(Resource.Id.CameraImageView);
            SelectedImagesRecyclerView = view.FindViewById<RecyclerView>(Resource.Id.SelectedImagesRecyclerView);
            PostDetailUsernameText = view.FindViewById<DalvirenCustomTextView>(Resource.Id.PostDetailUsernameText);
            PostDetailHoursText = view.FindViewById<DalvirenCustomTextView>(Resource.Id.PostDetailHoursText);
            PostDetailDescriptionText = view.FindViewById<DalvirenCustomTextView>(Resource.Id.PostDetailDescriptionText);
            PostDetailAllowJoinText = view.FindViewById<DalvirenCustomTextView>(Resource.Id.PostDetailAllowJoinText);
            IsJoinedTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.IsJoinedTextView);
            DoubleImagesLayout = view.FindViewById<View>(Resource.Id.DoubleImagesLayout);
            ThreeImagesLayout = view.FindViewById<View>(Resource.Id.ThreeImagesLayout);
            FourImagesLayout = view.FindViewById<View>(Resource.Id.FourImagesLayout);
            ImagesSelectedLayout = view.FindViewById<LinearLayout>(Resource.Id.ImagesSelectedLayout);
            SingleImageLayoutFirstIV = view.FindViewById<ImageView>(Resource.Id.SingleImageLayoutFirstIV);
            DoubleImagesLayoutFirstIV = view.FindViewById<ImageView>(Resource.Id.DoubleImagesLayoutFirstIV);
            DoubleImagesLayoutSecondIV = view.FindViewById<ImageView>(Resource.Id.DoubleImagesLayoutSecondIV);
            ThreeImagesLayoutFirstIV = view.FindViewById<ImageView>(Resource.Id.ThreeImagesLayoutFirstIV);
            ThreeImagesLayoutSecondIV = view.FindViewById<ImageView>(Resource.Id.ThreeImagesLayoutSecondIV);
            ThreeImagesLayoutThirdIV = view.FindViewById<ImageView>(Resource.Id.ThreeImagesLayoutThirdIV);
            FourImagesLayoutFirstIV = view.FindViewById<ImageView>(Resource.Id.FourImagesLayoutFirstIV);
            FourImagesLayoutSecondIV = view.FindViewById<ImageView>(Resource.Id.FourImagesLayoutSecondIV);
            FourImagesLayoutThirdIV = view.FindViewById<ImageView>(Resource.Id.FourImagesLayoutThirdIV);
            FourImagesLayoutFouthIV = view.FindViewById<ImageView>(Resource.Id.FourImagesLayoutFouthIV);
            FouthImageLayout = view.FindViewById<RelativeLayout>(Resource.Id.FouthImageLayout);
            MaxImageCount = view.FindViewById<DalvirenCustomTextView>(Resource.Id.MaxImageCount);
            FourthImageChildView = view.FindViewById<ImageView>(Resource.Id.FourthImageChildView);
            MoreOptionsImagesView = view.FindViewById<ImageButton>(Resource.Id.MoreOptionsImagesView);
            MoreOptionPostButton = view.FindViewById<ImageButton>(Resource.Id.MoreOptionPostButton);
            MoreOptionPostButton.Clickable = true;
            MoreOptionPostButton.Click += MoreOptionPostButton_Click;

            PostDetailAllowJoinText.Clickable = true;
            PostDetailAllowJoinText.Click += PostDetailAllowJoinText_Click;
            IsJoinedTextView.Clickable = true;
            IsJoinedTextView.Click += IsJoinedTextView_Click;
            GalleryImageView.Clickable = true;
            GalleryImageView.Click += delegate
            {
                GalleryImageView_Click();
            };
            CameraImageView.Clickable = true;
            CameraImageView.Click += CameraImageView_Click;
           
            SendComment = view.FindViewById<ImageView>(Resource.Id.SendComment);
            SendComment.Clickable = true;
            SendComment.Click += SendComment_Click;
            // Send stays disabled until CommentEditText_TextChanged sees at least one character.
            SendComment.Enabled = false;
            CommentEditText = view.FindViewById<DalvirenCustomEditText>(Resource.Id.CommentEditText);
            CommentEditText.TextChanged += CommentEditText_TextChanged;
            DescriptionCharacterCountText = view.FindViewById<DalvirenCustomTextView>(Resource.Id.DescriptionCharacterCountText);
            // The counter starts at the full allowance because the box is empty.
            DescriptionCharacterCountText.Text = MAX_DESC_LENGTH_COUNT.ToString();
            TitleView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.TitleView);
            BackButton = view.FindViewById<ImageView>(Resource.Id.BackButton);
            BackButton.Clickable = true;
            BackButton.Click += delegate
            {
                Activity.OnBackPressed();
            };
            ReportedTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.ReportedTextView);
            // The length filter stops typing and pasting past 500 characters, so the counter never
            // goes below zero.
            SetPostCommentMaxLength(MAX_DESC_LENGTH_COUNT);
        }

        /// <summary>
        /// Keeps the remaining-character counter, its colour and the send button in step with the
        /// comment text on every change.
        /// </summary>
        private void CommentEditText_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Remaining characters are the cap minus the current length, with a null text counted
            // as zero; 120 typed characters show 380.
            var characterCount = MAX_DESC_LENGTH_COUNT - ((CommentEditText.Text?.Length > 0) ? CommentEditText.Text.Length : 0);
            DescriptionCharacterCountText.Text = characterCount.ToString();
            // The counter turns red once more than 480 characters are typed, that is when fewer
            // than 20 remain.
            if (CommentEditText.Text?.Length > 480)
            {
                DescriptionCharacterCountText.SetTextColor(new Color(Activity.GetColor(Resource.Color.approx_red)));
            }
            else
            {
                DescriptionCharacterCountText.SetTextColor(Color.ParseColor("#696969"));
            }
            // A null or empty text disables send, so a comment cannot go out with images alone.
            if (CommentEditText.Text?.Length > 0)
            {
                SendComment.Enabled = true;
            }
            else
            {
                SendComment.Enabled = false;
            }
        }

        private void SetPostCommentMaxLength(int length)
        {
            // SetFilters replaces any filters already on the field with this single length filter.
            CommentEditText.SetFilters(new IInputFilter[] { new InputFilterLengthFilter(length) });
        }

        /// <summary>
        /// Sends the typed comment with any pending attachments, then on success resets the input
        /// and refreshes both the header and the comment list.
        /// </summary>
        private async void SendComment_Click(object sender, EventArgs e)
        {
            // Taps arriving less than 1000 ms after the last accepted tap are dropped, which stops
            // a double tap from posting the same comment twice; ElapsedRealtime keeps counting
            // during sleep and is not affected by clock changes.
            if (SystemClock.ElapsedRealtime() - mLastClickTime < 1000)
            {
                return;
            }
            mLastClickTime = SystemClock.ElapsedRealtime();
            if (CommentEditText.Text?.Length > 0)
            {
                var postComment = new EnMessageComment();
                Activity.RunOnUiThread(() => DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, true));
                postComment.ContentPost = CommentEditText.Text;
                postComment.PostId = homeFeedViewModel.SelectedPost.PostId;

                // When SelectedPostImagesList is null the lifted comparison is false, so the loop
                // runs zero times and the comment goes without images.
                for (int i = 0; i < SelectedPostImagesList?.Count; i++)
                {
                    postComment.ListPostImage.Add(SelectedPostImagesList[i]);
                }
                // The upload progress callback is UploadingAction, which ignores its values.
                var isSuccess = await homeFeedViewModel.CreateCommentAsync(postComment, true, UploadingAction);
                if (isSuccess)
                {
                    // The tracked value is the number of images sent with the comment, as text.
                    DALVIREN.Droid.PlatformHelper.DALVIRENAnalytics.GuestAnalytics.GetAnalyticsInstance().TrackInAppServices("Social Wall",
                   -1, homeFeedViewModel.Reservation, "Comment", postComment.ListPostImage.Count.ToString(), "");

                    // Clearing and then calling SetImagesList with the empty list hides the
                    // attachment strip and re-enables the gallery and camera buttons.
                    if (SelectedPostImagesList?.Count > 0)
                    {
                        SelectedPostImagesList.Clear();
                    }
                    SetImagesList(SelectedPostImagesList);
                    CommentEditText.Text = "";
                    CommentEditText.Hint = homeFeedViewModel.Language.Social_wall_add_a_comment;
                    mListener?.NewPostAddedReloadData();
                    // The header is refreshed after a new comment, and the flag set next makes the
                    // reload scroll to the top of the list.
                    IntitializePostData();
                    IsNewCommentAdded = true;
                    ReloadComments();
                }
                // The loader is stopped whether or not the comment was created.
                Activity.RunOnUiThread(() => DalvirenProgressIndicator.Instance.StopLoader());
            }
        }

        /// <summary>
        /// Progress callback for comment uploads; both values are ignored.
        /// </summary>
        private void UploadingAction(long arg1, long arg2)
        {
        }

        
        /// <summary>
        /// Builds the post's option list synchronously and shows the options dialog only when there
        /// is at least one option; the dialog gets this fragment as its callback target and no
        /// comment, so a choice acts on the post.
        /// </summary>
        private void MoreOptionPostButton_Click(object sender, EventArgs e)
        {
            Activity.RunOnUiThread(() => DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, true));

            var listOptions = homeFeedViewModel.GetPostItemMoreOptions(homeFeedViewModel.SelectedPost);

            Activity.RunOnUiThread(() => DalvirenProgressIndicator.Instance.StopLoader());

            if (listOptions?.Count > 0)
            {
                commentsActionPopupDialog = new CommentsActionPopupDialog(homeFeedViewModel.Language, Activity,
              this, false, homeFeedViewModel.SelectedPost, listOptions);
                commentsActionPopupDialog.ShowDialog();
            }
        }

        /// <summary>
        /// Shared error dialog used by ShowGenericException; its OK button only hides it.
        /// </summary>
        private void ShowfailureDialog()
        {
            failureDialog = new DalvirenSuccessDialog(Activity, homeFeedViewModel.Language.Unexpected_error_popup_title, homeFeedViewModel.Language.Unexpected_error_popup_message, OnFailureOkClik);
            failureDialog.ShowDialog();
        }

        /// <summary>
        /// Fills the header from the view model's SelectedPost and is rerun after a join, a new
        /// comment or a deleted comment; any exception, such as a null SelectedPost, is logged and
        /// leaves the header partly filled.
        /// </summary>
        private void IntitializePostData()
        {
            try
            {


                TitleView.Text = homeFeedViewModel.SelectedPost.ContentPost;
                PostDetailUsernameText.Text = homeFeedViewModel.SelectedPost.UserName;
                PostDetailHoursText.Text = homeFeedViewModel?.GetStringTimeDuration(homeFeedViewModel?.SelectedPost?.UtcCreatedAt);
                PostDetailDescriptionText.Text = homeFeedViewModel.SelectedPost.ContentPost;
                PostDetailAllowJoinText.Text = homeFeedViewModel.SelectedPost.TotalOfJoin.ToString();
                // The join count and the join button are shown only for posts that allow joining.
                if (homeFeedViewModel.SelectedPost.AllowUserJoin)
                {
                    IsJoinedTextView.Visibility = ViewStates.Visible;
                    PostDetailAllowJoinText.Visibility = ViewStates.Visible;
                }
                else
                {
                    IsJoinedTextView.Visibility = ViewStates.Gone;
                    PostDetailAllowJoinText.Visibility = ViewStates.Gone;
                }

                // Joined and not-joined states use different text colour, background, label and
                // trailing icon.
                if (homeFeedViewModel.SelectedPost.IsJoined)
                {
                    IsJoinedTextView.SetTextColor(Color.ParseColor("#87674F"));
                    IsJoinedTextView.Background = (Activity.GetDrawable(Resource.Drawable.NonactivemessagelyfJoinFilled));
                    IsJoinedTextView.Text = homeFeedViewModel.Language.Social_wall_joined_button;
                    IsJoinedTextView.SetCompoundDrawablesWithIntrinsicBounds(null, null, Activity.GetDrawable(Resource.Drawable.messagelyf_join_check), null);
                }
                else
                {
                    IsJoinedTextView.SetTextColor(Color.White);
                    IsJoinedTextView.Background = (Activity.GetDrawable(Resource.Drawable.ActiveMessagelyffilled));
                    IsJoinedTextView.Text = homeFeedViewModel.Language.Social_wall_join_button;
                    IsJoinedTextView.SetCompoundDrawablesWithIntrinsicBounds(null, null, Activity.GetDrawable(Resource.Drawable.messagelyf_join_icon), null);
                }

                // The reported label appears only when the current user has reported the post and
                // the report has not been reviewed.
                if (homeFeedViewModel.SelectedPost.IsReviewed || !homeFeedViewModel.SelectedPost.IsReportedByCurrentUser())
                {
                    ReportedTextView.Visibility = ViewStates.Gone;
                }
                else
                {
                    ReportedTextView.Text = homeFeedViewModel.Language.Social_wall_reported;
                    ReportedTextView.Visibility = ViewStates.Visible;
                }

                // The avatar falls back to the temp_profile_pic placeholder when loading fails.
                SetImageToFFLib(homeFeedViewModel.SelectedPost.AvatarUrl, PostProfileImageView, "temp_profile_pic");
            }
            catch (Exception ex)
            {
                DALVIRENLoger.WriteLine(ex.StackTrace, false);
            }
        }

        /// <summary>
        /// Hides all four grid layouts first, then shows one chosen by the number of post assets:
        /// one, two or three images each get their own layout, four or more use the four-tile
        /// layout, and none or a null list hides ImagesSelectedLayout.
        /// </summary>
        private void InitializePostDetailImages()
        {
            SingleImageLayoutFirstIV.Visibility = ViewStates.Gone;
            DoubleImagesLayout.Visibility = ViewStates.Gone;
            ThreeImagesLayout.Visibility = ViewStates.Gone;
            FourImagesLayout.Visibility = ViewStates.Gone;

            if (homeFeedViewModel.SelectedPost.Assets?.Count >= 4)
            {
                FourImagesLayout.Visibility = ViewStates.Visible;
                SetImageToFFLib(homeFeedViewModel.SelectedPost.Assets[0].FullUrl, FourImagesLayoutFirstIV);
                SetImageToFFLib(homeFeedViewModel.SelectedPost.Assets[1].FullUrl, FourImagesLayoutSecondIV);
                SetImageToFFLib(homeFeedViewModel.SelectedPost.Assets[2].FullUrl, FourImagesLayoutThirdIV);
                SetImageToFFLib(homeFeedViewModel.SelectedPost.Assets[3].FullUrl, FourImagesLayoutFouthIV);

                // With more than four images the fourth tile gets a shaded overlay and a plus
                // count; 7 assets show "+3", and tapping that tile opens the image viewer at start
                // index 4.
                if (homeFeedViewModel.SelectedPost.Assets?.Count != 4)
                {
                    FourthImageChildView.Visibility = ViewStates.Visible;
                    FourthImageChildView.SetImageResource(Resource.Drawable.post_image_square_shadow);
                    FourthImageChildView.Alpha = 0.6f;

                    MaxImageCount.Visibility = ViewStates.Visible;
                    MaxImageCount.Text = ("+" + (homeFeedViewModel.SelectedPost.Assets.Count - 4));
                    FouthImageLayout.Clickable = true;
                    FouthImageLayout.Click += delegate
                    {
                        OnMoreImagesClick(4);
                    };
                }
                else
                {
                    MaxImageCount.Visibility = ViewStates.Gone;
                }

                FourImagesLayoutFirstIV.ClipToOutline = true;
                FourImagesLayoutSecondIV.ClipToOutline = true;
                FourImagesLayoutThirdIV.ClipToOutline = true;
                FourImagesLayoutFouthIV.ClipToOutline = true;
                FourthImageChildView.ClipToOutline = true;
                // Each tile opens the image viewer at its own index into the post's assets.
                FourImagesLayoutFirstIV.Click += delegate
                {
                    OnMoreImagesClick(0);
                };
                FourImagesLayoutSecondIV.Click += delegate
                {
                    OnMoreImagesClick(1);
                };
                FourImagesLayoutThirdIV.Click += delegate
                {
                    OnMoreImagesClick(2);
                };
            }
            else if (homeFeedViewModel.SelectedPost.Assets?.Count == 3)
            {
                ThreeImagesLayout.Visibility = ViewStates.Visible;
                SetImageToFFLib(homeFeedViewModel.SelectedPost.Assets[0].FullUrl, ThreeImagesLayoutFirstIV);
                SetImageToFFLib(homeFeedViewModel.SelectedPost.Assets[1].FullUrl, ThreeImagesLayoutSecondIV);
                SetImageToFFLib(homeFeedViewModel.SelectedPost.Assets[2].FullUrl, ThreeImagesLayoutThirdIV);

                ThreeImagesLayoutFirstIV.ClipToOutline = true;
                ThreeImagesLayoutSecondIV.ClipToOutline = true;
                ThreeImagesLayoutThirdIV.ClipToOutline = true;
                ThreeImagesLayoutFirstIV.Clickable = true;
                ThreeImagesLayoutSecondIV.Clickable = true;
                ThreeImagesLayoutThirdIV.Clickable = true;
                ThreeImagesLayoutFirstIV.Click += delegate
                {
                    OnMoreImagesClick(0);
                };
                ThreeImagesLayoutSecondIV.Click += delegate
                {
                    OnMoreImagesClick(1);
                };
                ThreeImagesLayoutThirdIV.Click += delegate
                {
                    OnMoreImagesClick(2);
                };
            }
            else if (homeFeedViewModel.SelectedPost.Assets?.Count == 2)
            {
                DoubleImagesLayout.Visibility = ViewStates.Visible;
                SetImageToFFLib(homeFeedViewModel.SelectedPost.Assets[0].FullUrl, DoubleImagesLayoutFirstIV);
                SetImageToFFLib(homeFeedViewModel.SelectedPost.Assets[1].FullUrl, DoubleImagesLayoutSecondIV);

                DoubleImagesLayoutFirstIV.ClipToOutline = true;
                DoubleImagesLayoutSecondIV.ClipToOutline = true;
                DoubleImagesLayoutFirstIV.Clickable = true;
                DoubleImagesLayoutSecondIV.Clickable = true;
                DoubleImagesLayoutFirstIV.Click += delegate
                {
                    OnMoreImagesClick(0);
                };
                DoubleImagesLayoutSecondIV.Click += delegate
                {
                    OnMoreImagesClick(1);
                };
            }
            else if (homeFeedViewModel.SelectedPost.Assets?.Count == 1)
            {
                SingleImageLayoutFirstIV.Visibility = ViewStates.Visible;
                SetImageToFFLib(homeFeedViewModel.SelectedPost.Assets[0].FullUrl, SingleImageLayoutFirstIV);

                SingleImageLayoutFirstIV.ClipToOutline = true;
                SingleImageLayoutFirstIV.Clickable = true;
                SingleImageLayoutFirstIV.Click += delegate
                {
                    OnMoreImagesClick(0);
                };
            }
            else
            {
                ImagesSelectedLayout.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Toggles the user's join state; on success the feed is told to reload and the header is
        /// rebuilt, and the button is restyled from SelectedPost.IsJoined either way.
        /// </summary>
        private async void IsJoinedTextView_Click(object sender, EventArgs e)
        {
            Activity.RunOnUiThread(() => DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, true));
            var isSuccess = await homeFeedViewModel.JoinOrUnJoinPostAsync(homeFeedViewModel.SelectedPost);
            Activity.RunOnUiThread(() => DalvirenProgressIndicator.Instance.StopLoader());
            if (isSuccess)
            {
                mListener?.NewPostAddedReloadData();
                IntitializePostData();
            }
            if (homeFeedViewModel.SelectedPost.IsJoined)
            {
                IsJoinedTextView.SetTextColor(Color.ParseColor("#87674F"));
                IsJoinedTextView.Background = (Activity.GetDrawable(Resource.Drawable.NonactivemessagelyfJoinFilled));
                IsJoinedTextView.Text = homeFeedViewModel.Language.Social_wall_joined_button;
                IsJoinedTextView.SetCompoundDrawablesWithIntrinsicBounds(null, null, Activity.GetDrawable(Resource.Drawable.messagelyf_join_check), null);
            }
            else
            {
                IsJoinedTextView.SetTextColor(Color.White);
                IsJoinedTextView.Background = (Activity.GetDrawable(Resource.Drawable.ActiveMessagelyffilled));
                IsJoinedTextView.Text = homeFeedViewModel.Language.Social_wall_join_button;
                IsJoinedTextView.SetCompoundDrawablesWithIntrinsicBounds(null, null, Activity.GetDrawable(Resource.Drawable.messagelyf_join_icon), null);
            }
        }

        /// <summary>
        /// Loads everything the screen needs in a fixed order: post details, then the socket
        /// connection, then the comments, either a full refresh or the fetch around the
        /// notification comment, and only then the post's handlers for its id.
        /// </summary>
        async void LoadDataFirstTime()
        {
            Activity.RunOnUiThread(() =>
            {
            });
            try
            {
                await homeFeedViewModel.GetPostDetailsAsync(homeFeedViewModel.SelectedPost);
                await homeFeedViewModel.OpenSocketConnection();
                // An empty NotificationSelectedCommentId means an ordinary open, so the first page
                // is loaded as a refresh.
                if (string.IsNullOrEmpty(NotificationSelectedCommentId))
                {
                    await homeFeedViewModel.GetCommentsAsync(homeFeedViewModel.SelectedPost, true);
                }
                else
                {
                    var selectedCommentItem = await homeFeedViewModel.GetCommentFromNotificationIdAsync(homeFeedViewModel.SelectedPost.PostId, NotificationSelectedCommentId);
                }
                homeFeedViewModel.RegisterPostDetailHandlers(homeFeedViewModel.SelectedPost.PostId);
                Activity.RunOnUiThread(() =>
                {
                    DalvirenProgressIndicator.Instance.StopLoader();
                });
            }
            catch (Exception ex)
            {
                // Any failure in the chain is logged and the remaining steps of the chain are
                // skipped.
                DALVIRENLoger.WriteLine(ex.StackTrace, false);
            }
        }

        /// <summary>
        /// isRefresh is passed through to GetCommentsAsync; the first load passes true and paging passes
        /// false. callUpdateBlueDot also refetches the post details after the comments.
        /// </summary>
        async void LoadCommentsList(bool isRefresh, bool callUpdateBlueDot)
        {
            Activity.RunOnUiThread(() =>
            {
            });
            await homeFeedViewModel.GetCommentsAsync(homeFeedViewModel.SelectedPost, isRefresh);
            if (callUpdateBlueDot)
            {
                await homeFeedViewModel.GetPostDetailsAsync(homeFeedViewModel.SelectedPost);
            }
            Activity.RunOnUiThread(() =>
            {
                DalvirenProgressIndicator.Instance.StopLoader();
            });
        }

        
        /// <summary>
        /// Hands image loading to the shared social-wall image helper; the empty default means no
        /// named error placeholder is passed.
        /// </summary>
        public void SetImageToFFLib(string fullUrl, ImageView imageView, string errorplaceholder = "")
        {
            SocialWallImageHelper.Current.SetImageToFFLib(fullUrl, imageView, errorplaceholder);
        }

        /// <summary>
        /// Opens the list of joined users for this post on top of this screen; Add keeps this
        /// fragment underneath, AddToBackStack lets Back return to it, and CommitAllowingStateLoss
        /// lets the commit go through even after the activity has saved its state.
        /// </summary>
        private void PostDetailAllowJoinText_Click(object sender, EventArgs e)
        {
            var trans = Activity.SupportFragmentManager.BeginTransaction();
            var scrollScreen = new HomeFeedJoiningFragment(homeFeedViewModel, homeFeedViewModel.SelectedPost);
            trans.Add(Resource.Id.mainFrame, scrollScreen);
            trans.SetTransition(FragmentTransaction.TransitFragmentOpen);
            trans.AddToBackStack(null);
            trans.CommitAllowingStateLoss();
        }

        /// <summary>
        /// Opens the full-screen viewer over the post's assets, starting at the given zero-based
        /// index.
        /// </summary>
        public void OnMoreImagesClick(int index)
        {
            var trans = Activity.SupportFragmentManager.BeginTransaction();
            var scrollScreen = new HomeFeedViewImagesListFragment(homeFeedViewModel.SelectedPost.Assets, index);
            trans.Add(Resource.Id.mainFrame, scrollScreen);
            trans.SetTransition(FragmentTransaction.TransitFragmentOpen);
            trans.AddToBackStack(null);
            trans.CommitAllowingStateLoss();
        }

        /// <summary>
        /// Sets the localized hint on the comment box; the same hint is restored after each
        /// successful send.
        /// </summary>
        public override void SetCopyRightLanguage()
        {
            CommentEditText.Hint = homeFeedViewModel.Language.Social_wall_add_a_comment;
        }

        /// <summary>
        /// Same flow as the post's options, but the comment is passed to the dialog so a chosen
        /// action applies to that comment.
        /// </summary>
        public void OnCommenntsItemClick(EnMessageComment enMessageComment)
        {
            Activity.RunOnUiThread(() => DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, true));

            var listOptions = homeFeedViewModel.GetCommentItemMoreOptions(enMessageComment);

            Activity.RunOnUiThread(() => DalvirenProgressIndicator.Instance.StopLoader());

            if (listOptions?.Count > 0)
            {
                commentsActionPopupDialog = new CommentsActionPopupDialog(homeFeedViewModel.Language, Activity,
              this, false, homeFeedViewModel.SelectedPost, listOptions, enMessageComment);
                commentsActionPopupDialog.ShowDialog();
            }
        }

        /// <summary>
        /// A null comment means the post itself is muted or unmuted; on success the feed is told to
        /// reload for a post, while a comment only redraws the comment list.
        /// </summary>
        public async void MuteNotificationClickhandle(EnMessageItem enMessageItem, EnMessageComment enMessageComment)
        {
            if (commentsActionPopupDialog != null)
            {
                commentsActionPopupDialog.HideDialog();
            }
            Activity.RunOnUiThread(() => DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, true));
            var isSuccess = await homeFeedViewModel.MuteOrUnMutePostAsync(enMessageComment == null ? enMessageItem : enMessageComment);
            Activity.RunOnUiThread(() => DalvirenProgressIndicator.Instance.StopLoader());
            if (isSuccess)
            {
                if (enMessageComment == null)
                {
                    mListener?.NewPostAddedReloadData();
                    
                }
                else
                {
                    ReloadComments();
                }
            }
        }

        /// <summary>
        /// Opens the report screen on top of this one, passing the listener so the report screen
        /// can notify the feed.
        /// </summary>
        public void ReportNotificationClickHandle(EnMessageItem enMessageItem, EnMessageComment enMessageComment)
        {
            if (commentsActionPopupDialog != null)
            {
                commentsActionPopupDialog.HideDialog();
            }
            var trans = Activity.SupportFragmentManager.BeginTransaction();
            // A null comment means the post itself is reported.
            var scrollScreen = new HomeFeedReportFragment(homeFeedViewModel, homeFeedViewModel.SelectedPost, enMessageComment == null ? ReportType.Post : ReportType.Report_Comment, enMessageComment, mListener);
            trans.Add(Resource.Id.mainFrame, scrollScreen);
            trans.SetTransition(FragmentTransaction.TransitFragmentOpen);
            trans.AddToBackStack(null);
            trans.CommitAllowingStateLoss();
        }

        /// <summary>
        /// A non-null comment is deleted and the header and list are refreshed; otherwise the whole
        /// post is deleted, the feed is told to reload and the screen is closed with Back.
        /// </summary>
        public async void DeleteClickHandle(EnMessageItem enMessageItem, EnMessageComment enMessageComment)
        {
            if (commentsActionPopupDialog != null)
            {
                commentsActionPopupDialog.HideDialog();
            }
            Activity.RunOnUiThread(() => DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, true));

            if (enMessageComment != null)
            {
                var isSuccess = await homeFeedViewModel.DeleteCommentAsync(enMessageComment, homeFeedViewModel.SelectedPost.PostId);
                if (isSuccess)
                {
                    IntitializePostData();
                    ReloadComments();
                }
            }
            else
            {
                var isSuccess = await homeFeedViewModel.DeletePostAsync(enMessageItem);
                if (isSuccess)
                {
                    mListener?.NewPostAddedReloadData();
                    Activity.OnBackPressed();
                }
            }
            // Reached after both branches, so the loader stops whether or not the deletion worked.
            Activity.RunOnUiThread(() => DalvirenProgressIndicator.Instance.StopLoader());
        }
        /// <summary>
        /// Set by CreateImageFile before the camera starts and read by ProcessCameraImage and
        /// SaveImageBitMapToFile after the capture returns.
        /// </summary>
        private string currentPhotoPath;
        private Android.Net.Uri photoURI;
        /// <summary>
        /// Starts the camera when permission is already granted; otherwise shows the explanation
        /// dialog, and the grant continues the capture from OnRequestPermissionsResult.
        /// </summary>
        private void CameraImageView_Click(object sender, EventArgs e)
        {
            if (CheckCameraPermission())
            {
                LoadImagefromCamera();
            }
            else
            {
                RequestCameraPermission();
            }
        }
        /// <summary>
        /// Launches the system camera to write a full-size photo into a new file; nothing happens
        /// when no app handles the capture intent or when the file cannot be created.
        /// </summary>
        private void LoadImagefromCamera()
        {
            Intent takePictureIntent = new Intent(MediaStore.ActionImageCapture);
            if (takePictureIntent.ResolveActivity(Context.PackageManager) != null)
            {
                // Create the File where the photo should go
                Java.IO.File photoFile = null;
                try
                {
                    photoFile = CreateImageFile();
                }
                catch (Java.IO.IOException)
                {
                    // Error occurred while creating the File
                }
                // Continue only if the File was successfully created
                if (photoFile != null)
                {
                    // The flag tells OnStop, which runs while the camera app is in front, not to
                    // close the socket or clear the shared post; OnActivityResult clears it again.
                    DashboardActivity dashboardActivity = (DashboardActivity)Activity;
                    if (dashboardActivity != null) dashboardActivity.CameraActivityOpenFromPostDetailFlag = true;
                    // FileProvider turns the private file into a content URI that the camera app
                    // is allowed to write to.
                    photoURI = FileProvider.GetUriForFile(Activity,
                            "com.theascott.dalviren.fileprovider",
                            photoFile);
                    takePictureIntent.PutExtra(MediaStore.ExtraOutput, photoURI);
                    // Starting from the fragment routes the result to this fragment's
                    // OnActivityResult.
                    StartActivityForResult(takePictureIntent, REQUEST_CAMERA);
                }
            }


        }

        /// <summary>
        /// Opens the gallery picker when read storage permission is granted; otherwise shows the
        /// explanation dialog first.
        /// </summary>
        private void GalleryImageView_Click()
        {
            if (CheckReadPermission())
            {
                LoadImageFromGallery();
            }
            else
            {
                RequestExternaStoragePermission();
            }
        }

        /// <summary>
        /// Reports whether READ_EXTERNAL_STORAGE is granted.
        /// </summary>
        private bool CheckReadPermission()
        {
            Permission cameraPermission = ContextCompat.CheckSelfPermission(Activity, Manifest.Permission.ReadExternalStorage);
            if (cameraPermission != Permission.Granted)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Shows an in-app explanation before the system prompt; the system request is made only
        /// from the positive button, and the negative button has no action.
        /// </summary>
        private void RequestExternaStoragePermission()
        {
            DalvirenTwoHandlersPopUpDialog dialog = new DalvirenTwoHandlersPopUpDialog(Activity, homeFeedViewModel.Language.Custom_Gallery_Permission_Popup_Title,
            homeFeedViewModel.Language.Custom_Gallery_Permission_Popup_Description,
            () =>
            {
                // Code to execute on PositiveButton click
                RequestPermissions(new string[] { Manifest.Permission.ReadExternalStorage }, REQUEST_STORAGE);
            },
            null,
            homeFeedViewModel.Language.Custom_Popup_OK,
            homeFeedViewModel.Language.Custom_Popup_Dont_Allow, true);

            // The dialog is 80% of the screen width, so a 1080 px wide screen gives an 864 px
            // dialog.
            int width = (int)(Resources.DisplayMetrics.WidthPixels * 0.8);
            dialog.GetPopUpdialog().Window.SetLayout(width, ViewGroup.LayoutParams.WrapContent);
            dialog.ShowDialog();
        }

        /// <summary>
        /// Reports whether CAMERA is granted.
        /// </summary>
        private bool CheckCameraPermission()
        {
            Permission cameraPermission = ContextCompat.CheckSelfPermission(Activity, Manifest.Permission.Camera);
            if (cameraPermission != Permission.Granted)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same explanation-then-request flow as the storage dialog, using REQUEST_CAMERA as the
        /// request code.
        /// </summary>
        private void RequestCameraPermission()
        {
            DalvirenTwoHandlersPopUpDialog dialog = new DalvirenTwoHandlersPopUpDialog(Activity,
                                                 homeFeedViewModel.Language.Custom_Camera_Permission_Popup_Title,
                                                 homeFeedViewModel.Language.Custom_Camera_Permission_Popup_Description,
                                                 () =>
                                                 {
                                                     // Code to execute on PositiveButton click
                                                     RequestPermissions(new string[] { Manifest.Permission.Camera }, REQUEST_CAMERA);
                                                 },
                                                 null,
                                                 homeFeedViewModel.Language.Custom_Popup_OK,
                                                 homeFeedViewModel.Language.Custom_Popup_Dont_Allow, true);

            int width = (int)(Resources.DisplayMetrics.WidthPixels * 0.8);
            dialog.GetPopUpdialog().Window.SetLayout(width, ViewGroup.LayoutParams.WrapContent);
            dialog.ShowDialog();
        }

        /// <summary>
        /// Only the camera capture is handled here; a result code other than Ok leaves the
        /// attachment list unchanged.
        /// </summary>
        public override void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
            // The post-detail flag is cleared for any camera result.
            if (requestCode == REQUEST_CAMERA)
            {
                DashboardActivity dashboardActivity = (DashboardActivity)Activity;
                if (dashboardActivity != null) dashboardActivity.CameraActivityOpenFromPostDetailFlag = false;
                if (resultCode == (int)Android.App.Result.Ok) ProcessCameraImage();
            }
            else
                DALVIREN.Core.Helpers.DALVIRENLoger.WriteLine("On activity result ", false);
        }

        /// <summary>
        /// The parameter only decides whether the strip is shown, while the adapter is always built
        /// from the whole SelectedPostImagesList; after a gallery pick the strip therefore shows
        /// every pending image, not just the new batch.
        /// </summary>
        private void SetImagesList(List<EnImagePost> SelectedImagesUri)
        {
            if (SelectedImagesUri?.Count > 0)
            {
                SelectedImagesRecyclerView.Visibility = ViewStates.Visible;
                // This local variable shadows the CommentsLayoutManager field, so the comment
                // list's layout manager is not replaced.
                LinearLayoutManager CommentsLayoutManager = new LinearLayoutManager(Activity, (int)Orientation.Horizontal, false);
                var adapter = new CMBSendImagesListAdapter(SelectedPostImagesList, this);
                SelectedImagesRecyclerView.SetLayoutManager(CommentsLayoutManager);
                SelectedImagesRecyclerView.SetAdapter(adapter);
            }
            else
            {
                SelectedImagesRecyclerView.Visibility = ViewStates.Gone;
                DALVIREN.Core.Helpers.DALVIRENLoger.WriteLine("SelectedImagesUri null or may be count 0", false);
            }

            // Both pick buttons are disabled only at exactly ten attachments; any other count
            // enables them.
            if (SelectedPostImagesList?.Count == MAX_IMAGES_ALLOWED)
            {
                GalleryImageView.Enabled = false;
                CameraImageView.Enabled = false;
            }
            else
            {
                GalleryImageView.Enabled = true;
                CameraImageView.Enabled = true;
            }
        }

        /// <summary>
        /// Creates an empty JPEG file in the app-specific external Pictures folder, named JPEG_
        /// plus a timestamp and an underscore, with a unique suffix from CreateTempFile and a .jpg
        /// ending.
        /// </summary>
        private Java.IO.File CreateImageFile()
        {
            // Create an image file name
            var timeStamp = new Java.Text.SimpleDateFormat("yyyyMMdd_HHmmss", LocalStorageUtility.CurrentLocacle).Format(new Java.Util.Date());
            var imageFileName = "JPEG_" + timeStamp + "_";
            Java.IO.File storageDir = Activity.GetExternalFilesDir(Android.OS.Environment.DirectoryPictures);
            Java.IO.File image = Java.IO.File.CreateTempFile(
                imageFileName,  /* prefix */
                ".jpg",         /* suffix */
                storageDir      /* directory */
            );
            // The path is kept for the capture result, which arrives in a later callback.
            currentPhotoPath = image.AbsolutePath;
            return image;
        }
        
        /// <summary>
        /// After the system prompt, a single granted result continues the action that asked for the
        /// permission; a denial is only logged, and unknown request codes go to the base class.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
            if (requestCode == REQUEST_CAMERA)
            {
                Log.Info("TAG", "Received response for Camera permission request.");

                // Check if the only required permission has been granted
                if (grantResults.Length == 1 && grantResults[0] == Permission.Granted)
                {
                    LoadImagefromCamera();
                }
                else
                {
                    Log.Info("TAG", "CAMERA permission was NOT granted.");
                }
            }
            else if (requestCode == REQUEST_STORAGE)
            {
                Log.Info("TAG", "Received response for Camera permission request.");

                // Check if the only required permission has been granted
                if (grantResults.Length == 1 && grantResults[0] == Permission.Granted)
                {
                    Log.Info("TAG", "Gallery permission has now been granted. Showing preview.");
                    LoadImageFromGallery();
                }
                else
                {
                    Log.Info("TAG", "Gallery permission was NOT granted.");
                }
            }
            else
            {
                base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            }
        }

        /// <summary>
        /// Called with a comment's images; a null comment passes a null asset list to the viewer.
        /// </summary>
        public void OnViewMoreImagesClick(EnMessageComment enMessageComment, int index)
        {
            var trans = Activity.SupportFragmentManager.BeginTransaction();
            var scrollScreen = new HomeFeedViewImagesListFragment(enMessageComment?.Assets, index);
            trans.Add(Resource.Id.mainFrame, scrollScreen);
            trans.SetTransition(FragmentTransaction.TransitFragmentOpen);
            trans.AddToBackStack(null);
            trans.CommitAllowingStateLoss();
        }

        /// <summary>
        /// Binds LstComments to the recycler: the first call with data creates the adapter and, for
        /// a notification open, jumps to the target comment; later calls push the new list into the
        /// existing adapter and redraw it, and an empty or null list hides the recycler.
        /// </summary>
        private void ReloadData()
        {
            if (homeFeedViewModel.LstComments?.Count > 0)
            {
                CommentsRecyclerView.Visibility = ViewStates.Visible;
                
                if (homeFeedCommentsListAdapter == null)
                {
                    homeFeedCommentsListAdapter = new HomeFeedCommentsListAdapter(homeFeedViewModel.Language, homeFeedViewModel.LstComments, this);
                    CommentsRecyclerView.SetAdapter(homeFeedCommentsListAdapter);
                    if (!string.IsNullOrEmpty(NotificationSelectedCommentId))
                    {
                        MoveToSelectedCommentsList();
                    }
                }
                else
                {
                    if (homeFeedViewModel?.LstComments.Count > 0)
                    {
                        // A redraw with data ends any page load in progress, so the next bottom
                        // event can request another page.
                        IsLazyLoadingStarted = false;
                        CommentsRecyclerView.Invalidate();
                        homeFeedCommentsListAdapter.UpdateListItems(homeFeedViewModel.LstComments);
                        homeFeedCommentsListAdapter.NotifyDataSetChanged();
                    }
                }

                // After a new comment the list is scrolled to the first row, and the flag is
                // cleared so later redraws keep their position.
                if (IsNewCommentAdded)
                {
                    IsNewCommentAdded = false;
                    CommentsRecyclerView.ScrollToPosition(0);
                }
            }
            else
            {
                CommentsRecyclerView.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Same as tapping the post's more-options button.
        /// </summary>
        public void OnMoreOptionsOfPostItemClick()
        {
            Activity.RunOnUiThread(() => DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, true));

            var listOptions = homeFeedViewModel.GetPostItemMoreOptions(homeFeedViewModel.SelectedPost);

            Activity.RunOnUiThread(() => DalvirenProgressIndicator.Instance.StopLoader());

            if (listOptions?.Count > 0)
            {
                commentsActionPopupDialog = new CommentsActionPopupDialog(homeFeedViewModel.Language, Activity,
                 this, false, homeFeedViewModel.SelectedPost, listOptions);
                commentsActionPopupDialog.ShowDialog();
            }
        }

        /// <summary>
        /// Opens the gallery picker limited to the remaining room; with 3 images already pending,
        /// up to 7 more may be picked, and the picks come back through ProcessSelectedImagesList.
        /// </summary>
        private void LoadImageFromGallery()
        {
            if (SelectedPostImagesList == null)
            {
                SelectedPostImagesList = new List<EnImagePost>();
            }
            var maxCount = MAX_IMAGES_ALLOWED - SelectedPostImagesList.Count;
            var trans = Activity.SupportFragmentManager.BeginTransaction();
            var scrollScreen = new PickGalleryImageFragment(homeFeedViewModel.Language?.Upload_image_choose_from_library, this, maxCount);
            trans.Add(Resource.Id.mainFrame, scrollScreen);
            trans.SetTransition(FragmentTransaction.TransitFragmentOpen);
            trans.AddToBackStack(null);
            trans.CommitAllowingStateLoss();
        }

        /// <summary>
        /// Removes a pending attachment using the list's equality check; a missing item is only
        /// logged, and the strip is redrawn in both cases.
        /// </summary>
        public void CrossButtonClick(EnImagePost eEnImagePost)
        {
            if (SelectedPostImagesList != null && SelectedPostImagesList.Contains(eEnImagePost))
            {
                SelectedPostImagesList.Remove(eEnImagePost);
            }
            else
            {
                DALVIRENLoger.WriteLine("EnImage not found in list ", false);
            }
            SetImagesList(SelectedPostImagesList);
        }

        /// <summary>
        /// A null or empty batch is ignored; otherwise it is appended to the pending list, which
        /// the strip then shows in full.
        /// </summary>
        public void ProcessSelectedImagesList(List<EnImagePost> imageslist)
        {
            if (imageslist?.Count > 0)
            {
                if (SelectedPostImagesList == null)
                {
                    SelectedPostImagesList = new List<EnImagePost>();
                }
                SelectedPostImagesList.AddRange(imageslist);
                SetImagesList(imageslist);
            }
        }

        /// <summary>
        /// Turns the photo at currentPhotoPath into a pending attachment, re-encoding it at lower
        /// quality when the bitmap is large.
        /// </summary>
        private void ProcessCameraImage()
        {
            if (SelectedPostImagesList == null)
            {
                SelectedPostImagesList = new List<EnImagePost>();
            }

            Android.Graphics.Bitmap bitmap = AndroidImageHelper.CompressImage(currentPhotoPath);
            long sizeInByte = AndroidImageHelper.GetSizeImageInBtye(bitmap);
            int imageCompressQuality = 100;
            // The size is divided by 1024 with integer division, so 512,000 bytes gives 500 and
            // keeps quality 100, while 513,024 bytes gives 501 and drops it to 80.
            if (sizeInByte / 1024 > 500)
            {
                imageCompressQuality = 80;
            }
            // The re-encoded JPEG is written over the captured file at currentPhotoPath, which is
            // the path stored in the new attachment.
            var filePath = SaveImageBitMapToFile(bitmap, Java.Util.UUID.RandomUUID() + ".jpeg", imageCompressQuality);
            if (currentPhotoPath != null)
            {
                var image = new EnImagePost() { ImagePath = currentPhotoPath, SizeInByte = sizeInByte };
                SelectedPostImagesList.Add(image);
                SetImagesList(SelectedPostImagesList);
            }
        }

        /// <summary>
        /// Makes sure the imagePost cache folder exists, using a single-level Mkdir, then encodes
        /// the bitmap as JPEG at the given quality into a stream opened on currentPhotoPath; it
        /// returns the cache path joined with fileName on success and null when Compress fails.
        /// </summary>
        private string SaveImageBitMapToFile(Bitmap imageBitmap, string fileName, int quality)
        {
            var path = DALVIRENApplication.Current.CacheDir?.ToString() + "/" + "imagePost" + "/";

            new Java.IO.File(path).Mkdir();
            var path1 = path + fileName;
            using (var os = new System.IO.FileStream(currentPhotoPath, System.IO.FileMode.Create, System.IO.FileAccess.Write))
            {
                if (imageBitmap.Compress(Bitmap.CompressFormat.Jpeg, quality, os))
                {
                    os.Flush();
                    os.Close();
                    return path1;
                }
                else
                {
                    return null;
                }
            }
        }

        private void OnFailureOkClik(object sender, EventArgs e)
        {
            if (failureDialog != null)
            {
                failureDialog.HideDialog();
            }
        }

        /// <summary>
        /// Async void, so OnStop starts the socket close and does not wait for it.
        /// </summary>
        async void CloseWebSocketConnections()
        {
            await homeFeedViewModel.CloseSocketConnection();
        }

        /// <summary>
        /// Unless the camera opened from this screen is in front, leaving the screen closes the
        /// socket, clears the shared post and comments, and hands interaction back to the tab
        /// screens before they refresh their posts; the loader is stopped in every case.
        /// </summary>
        public override void OnStop()
        {
            DashboardActivity dashboardActivity = (DashboardActivity)Activity;
            if (dashboardActivity != null && !dashboardActivity.CameraActivityOpenFromPostDetailFlag)
            {
                CloseWebSocketConnections();
                homeFeedViewModel.SelectedPost = null;
                homeFeedViewModel.LstComments?.Clear();
                mListener.UpdateInteractionForTabs();
                mListener.UpdateAllPosts();
            }
            Activity?.RunOnUiThread(() => DalvirenProgressIndicator.Instance.StopLoader());
            base.OnStop();
        }

        public void ReloadPosts()
        {
        }

        /// <summary>
        /// Can be called from any thread: the flag reset and rebinding are posted to the UI thread.
        /// </summary>
        public void ReloadComments()
        {
            DalvirenProgressIndicator.Instance.StopLoader();
            Activity.RunOnUiThread(() =>
            {
                DalvirenProgressIndicator.Instance.StopLoader();
                IsLazyLoadingStarted = false;
                ReloadData();
            });
        }

        public void PostCreatedSuccess()
        {
        }

        /// <summary>
        /// The function name and error are ignored; the loader is stopped and the generic error
        /// dialog is shown.
        /// </summary>
        public void ShowGenericException(string functionaName, object error)
        {
            Activity.RunOnUiThread(() => DalvirenProgressIndicator.Instance.StopLoader());
            ShowfailureDialog();
        }

        /// <summary>
        /// Gives callers the same view model instance this fragment reads and writes.
        /// </summary>
        public HomeFeedViewModel GetViewModel()
        {
            return homeFeedViewModel;
        }

        
        #region Comment deleted dialog
        bool IsCommentDeletedDialog;
        string NotificationDeletedData;
        DalvirenSuccessDialog CommnetDeletedDialog;
        /// <summary>
        /// When the screen was opened for a deleted comment, the notification JSON is parsed into a
        /// navigation object whose nested title and description fill a one-button dialog; a parse
        /// failure is logged and no dialog appears.
        /// </summary>
        private void ShowCommentDeletedDialog()
        {
            if (IsCommentDeletedDialog)
            {
                try
                {
                    var notificationData = JsonConvert.DeserializeObject<DalvirenNavigation>(NotificationDeletedData);
                    CommnetDeletedDialog = new DalvirenSuccessDialog(Activity,
                        notificationData?.NotificationData?.Title,
                        notificationData?.NotificationData?.Descrition, CommentDialogOkClick);
                    CommnetDeletedDialog.ShowDialog();
                }
                catch (Exception e)
                {
                    DALVIRENLoger.WriteLine(e.StackTrace, false);
                }
            }
        }

        /// <summary>
        /// Only hides the deleted-comment dialog; the screen stays open.
        /// </summary>
        private void CommentDialogOkClick(object sender, EventArgs e)
        {
            if (CommnetDeletedDialog != null)
            {
                CommnetDeletedDialog.HideDialog();
            }
        }
        #endregion
    }
}
