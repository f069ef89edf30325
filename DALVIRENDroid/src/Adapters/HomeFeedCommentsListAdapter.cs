/*
 * Binds a list of post comments to a RecyclerView. Each row shows the author's avatar, name, an
 * age text from the listener's view model, the comment text, a reported caption, and up to three
 * image thumbnails with a "+N" badge for any further images. The view holder looks up its views
 * once and turns taps into callbacks on the adapter. The adapter then passes the comment at that
 * position on: image and badge taps go to OnViewMoreImagesClick with an image index, the options
 * icon goes to OnCommenntsItemClick, and whole-row taps go to the ItemClick event.
 */
using System;
using System.Collections.Generic;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Droid.Activities.Fragments.HomeFeed;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using FFImageLoading;
using FFImageLoading.Svg.Platform;

namespace DALVIREN.Droid.Adapters
{
    public class HomeFeedCommentsListAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// Both binding and every tap callback read rows from this list, so holder positions index
        /// into whichever list is current.
        /// </summary>
        public List<EnMessageComment> HomeCommentsList;
        /// <summary>
        /// Receives comment and image taps and provides the view model that formats each comment's
        /// age.
        /// </summary>
        public IHomeFeedPostDetailFragmentListener mListener;
        LangSocialWall langSocialWall;
        public HomeFeedCommentsListAdapter(LangSocialWall langSocialWall, List<EnMessageComment> dataList, IHomeFeedPostDetailFragmentListener mListener)
        {
            this.langSocialWall = langSocialWall;
            HomeCommentsList = dataList;
            this.mListener = mListener;
        }
        public override int ItemCount => HomeCommentsList.Count;
        /// <summary>
        /// Raised with the row position when the whole row is tapped.
        /// </summary>
        public event EventHandler<int> ItemClick;

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            EnMessageComment comment = HomeCommentsList[position];
            HomeFeedCommentsListAdapterViewHolder homeViewHolder = (holder as HomeFeedCommentsListAdapterViewHolder);
            homeViewHolder.ActionImageView.Clickable = true;

            // Clips each thumbnail to its view's outline, so a loaded picture follows the view's
            // shape.
            homeViewHolder.FirstImageView.ClipToOutline = true;
            homeViewHolder.SecondImageView.ClipToOutline = true;
            homeViewHolder.ThirdImageView.ClipToOutline = true;
            homeViewHolder.ThirdImageChildView.ClipToOutline = true;

            homeViewHolder.UsernameTextView.Text = comment.UserName;
            // If the listener or its view model is null, the text is set to null and the field
            // shows nothing.
            homeViewHolder.HoursTextView.Text = mListener?.GetViewModel()?.GetStringTimeDuration(comment.UtcCreatedAt);
            homeViewHolder.DescriptionTextView.Text = comment.ContentPost;

            // Every view that the asset branches below may hide is first reset to visible. Each
            // branch then hides only what it doesn't need, and no visibility carries over from an
            // earlier bind of the same holder.
            homeViewHolder.ThirdImageChildView.Visibility = Android.Views.ViewStates.Gone;
            homeViewHolder.MoreImagesText.Visibility = Android.Views.ViewStates.Gone;
            homeViewHolder.ImagesLinearlayout.Visibility = Android.Views.ViewStates.Visible;
            homeViewHolder.FirstImageView.Visibility = Android.Views.ViewStates.Visible;
            homeViewHolder.SecondImageView.Visibility = Android.Views.ViewStates.Visible;
            homeViewHolder.ThirdImageParentLayout.Visibility = Android.Views.ViewStates.Visible;
            homeViewHolder.ThirdImageView.Visibility = Android.Views.ViewStates.Visible;

            // The third argument is passed through as the error placeholder name for the avatar.
            SetImageToFFLib(comment.AvatarUrl, homeViewHolder.ProfileCircleImageview, "temp_profile_pic");

            // The reported caption shows only when the comment is not yet reviewed and the current
            // user has reported it. Once a comment is reviewed, the caption is hidden even if the
            // user reported it.
            if (comment.IsReviewed || !comment.IsReportedByCurrentUser())
            {
                homeViewHolder.ReportedCustomTextView.Visibility = ViewStates.Gone;
            }
            else
            {
                homeViewHolder.ReportedCustomTextView.Text = langSocialWall.Social_wall_reported;
                homeViewHolder.ReportedCustomTextView.Visibility = ViewStates.Visible;
            }

            // When Assets is null, every Count comparison below is false, so the comment falls
            // into the last branch and the whole image strip is hidden.
            if (comment.Assets?.Count > 3)
            {
                this.SetImageToFFLib(comment.Assets[0].FullUrl, homeViewHolder.FirstImageView);
                this.SetImageToFFLib(comment.Assets[1].FullUrl, homeViewHolder.SecondImageView);
                this.SetImageToFFLib(comment.Assets[2].FullUrl, homeViewHolder.ThirdImageView);
                // With more than three assets, the third slot gets a 0.6-alpha overlay and a badge
                // counting the rest; five assets show the first three images and "+2".
                homeViewHolder.ThirdImageChildView.Visibility = Android.Views.ViewStates.Visible;
                homeViewHolder.ThirdImageChildView.SetImageResource(Resource.Drawable.img_bg);
                homeViewHolder.ThirdImageChildView.Alpha = 0.6f;
                homeViewHolder.MoreImagesText.Visibility = Android.Views.ViewStates.Visible;
                homeViewHolder.MoreImagesText.Text = "+" + (comment.Assets.Count - 3).ToString();
                // The view holder wires the badge tap to report image index 2, the same index as
                // the third thumbnail.
                homeViewHolder.MoreImagesText.Clickable = true;
            }
            else if (comment.Assets?.Count == 3)
            {
                this.SetImageToFFLib(comment.Assets[0].FullUrl, homeViewHolder.FirstImageView);
                this.SetImageToFFLib(comment.Assets[1].FullUrl, homeViewHolder.SecondImageView);
                this.SetImageToFFLib(comment.Assets[2].FullUrl, homeViewHolder.ThirdImageView);
            }
            else if (comment.Assets?.Count == 2)
            {
                this.SetImageToFFLib(comment.Assets[0].FullUrl, homeViewHolder.FirstImageView);
                this.SetImageToFFLib(comment.Assets[1].FullUrl, homeViewHolder.SecondImageView);
                // Hiding the third image's parent layout removes the whole third slot.
                homeViewHolder.ThirdImageParentLayout.Visibility = Android.Views.ViewStates.Gone;
            }
            else if (comment.Assets?.Count == 1)
            {
                this.SetImageToFFLib(comment.Assets[0].FullUrl, homeViewHolder.FirstImageView);
                homeViewHolder.SecondImageView.Visibility = Android.Views.ViewStates.Gone;
                homeViewHolder.ThirdImageView.Visibility = Android.Views.ViewStates.Gone;
                homeViewHolder.ThirdImageParentLayout.Visibility = Android.Views.ViewStates.Gone;
            }
            else
            {
                // Zero assets or a null list hides every thumbnail and the strip that holds them.
                homeViewHolder.FirstImageView.Visibility = Android.Views.ViewStates.Gone;
                homeViewHolder.SecondImageView.Visibility = Android.Views.ViewStates.Gone;
                homeViewHolder.ThirdImageParentLayout.Visibility = Android.Views.ViewStates.Gone;
                homeViewHolder.ImagesLinearlayout.Visibility = Android.Views.ViewStates.Gone;
            }
        }

        /// <summary>
        /// The second parameter is the view type, which GetItemViewType makes equal to the row
        /// position. The adapter's own methods are handed to the holder as its tap callbacks.
        /// </summary>
        public override RecyclerView.ViewHolder OnCreateViewHolder(Android.Views.ViewGroup parent, int position)
        {
            EnMessageComment resources = HomeCommentsList[position];
            View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.rowlistview_homefeed_comments, parent, false);
            return new HomeFeedCommentsListAdapterViewHolder(itemView, OnClick, ImageLayoutClick, RowItemClick);
        }

        /// <summary>
        /// Acts only on the Comments click type, passing the comment at the tapped position to the
        /// listener.
        /// </summary>
        private void RowItemClick(int position, PostsClickType postsClickType)
        {
            if (postsClickType.Equals(PostsClickType.Comments))
            {
                mListener?.OnCommenntsItemClick(HomeCommentsList[position]);
            }
        }

        /// <summary>
        /// Forwards a whole-row tap as the ItemClick event with the row position; nothing happens
        /// when no handler is attached.
        /// </summary>
        void OnClick(int obj)
        {
            if (ItemClick != null)
            {
                ItemClick(this, obj);
            }
        }

        /// <summary>
        /// Only swaps the list reference and raises no change notification, so the rows redraw from
        /// the new list when the RecyclerView is next told to refresh.
        /// </summary>
        public void UpdateListItems(List<EnMessageComment> resultList)
        {
            HomeCommentsList = resultList;
        }

        /// <summary>
        /// Holds the row's views, found once when the holder is created, and turns taps into calls
        /// that carry the holder's Position.
        /// </summary>
        public class HomeFeedCommentsListAdapterViewHolder : RecyclerView.ViewHolder
        {
            public ImageView FirstImageView;
            public ImageView SecondImageView;
            public ImageView ThirdImageView;
            public ImageView ActionImageView;
            public ImageView ThirdImageChildView;
            public CustomRenderers.DalvirenCustomTextView MoreImagesText;

            public CustomRenderers.DalvirenCustomTextView ReportedCustomTextView;

            public Refractored.Controls.CircleImageView ProfileCircleImageview;

            public CustomRenderers.DalvirenCustomTextView UsernameTextView;

            public CustomRenderers.DalvirenCustomTextView HoursTextView;

            public CustomRenderers.DalvirenCustomTextView DescriptionTextView;

            /// <summary>
            /// Looked up from the same view id as ActionImageView, so both fields refer to one
            /// view.
            /// </summary>
            public ImageView MorepotionsImageview;

            public RelativeLayout ThirdImageParentLayout;
            public LinearLayout ImagesLinearlayout;
            public HomeFeedCommentsListAdapterViewHolder(View itemview, Action<int> listener, Action<int, int> imageItemClicked, Action<int, PostsClickType> rowitemClick) : base(itemview)
            {
                // Each handler reads Position at the moment of the tap rather than when the
                // handler is attached, so it reports the row the holder currently shows.
                itemview.Click += (sender, e) =>
                {
                    listener(Position);
                };

                // The options icon reports the Comments click type, which is the only type
                // RowItemClick handles.
                ActionImageView = itemview.FindViewById<ImageView>(Resource.Id.morepotionsImageview);
                ActionImageView.Click += (sender, e) =>
                {
                    rowitemClick(Position, PostsClickType.Comments);
                };
                FirstImageView = itemview.FindViewById<ImageView>(Resource.Id.image1);
                SecondImageView = itemview.FindViewById<ImageView>(Resource.Id.image2);
                ThirdImageView = itemview.FindViewById<ImageView>(Resource.Id.image3);
                ThirdImageChildView = itemview.FindViewById<ImageView>(Resource.Id.image3childview1);
                MoreImagesText = itemview.FindViewById<CustomRenderers.DalvirenCustomTextView>(Resource.Id.moreImagesText);
                MoreImagesText.Click += (sender, e) =>
                {
                    imageItemClicked(Position, 2);
                };
                ReportedCustomTextView = itemview.FindViewById<CustomRenderers.DalvirenCustomTextView>(Resource.Id.reportedTextview);

                UsernameTextView = itemview.FindViewById<CustomRenderers.DalvirenCustomTextView>(Resource.Id.usernameTextView);
                HoursTextView = itemview.FindViewById<CustomRenderers.DalvirenCustomTextView>(Resource.Id.hoursTextView);
                DescriptionTextView = itemview.FindViewById<CustomRenderers.DalvirenCustomTextView>(Resource.Id.descriptionTextview);
                ProfileCircleImageview = itemview.FindViewById<Refractored.Controls.CircleImageView>(Resource.Id.profileCircleImageview);
                MorepotionsImageview = itemview.FindViewById<ImageView>(Resource.Id.morepotionsImageview);
                ThirdImageParentLayout = itemview.FindViewById<RelativeLayout>(Resource.Id.rlparentlayout);
                ImagesLinearlayout = itemview.FindViewById<LinearLayout>(Resource.Id.imageslinearlayout);

                FirstImageView.Clickable = true;
                // The three thumbnails report image indices 0, 1 and 2, which ImageLayoutClick
                // passes on as the selected image.
                FirstImageView.Click += (sender, e) =>
                {
                    imageItemClicked(Position, 0);
                };
                SecondImageView.Clickable = true;
                SecondImageView.Click += (sender, e) =>
                {
                    imageItemClicked(Position, 1);
                };
                ThirdImageView.Clickable = true;
                ThirdImageView.Click += (sender, e) =>
                {
                    imageItemClicked(Position, 2);
                };
            }
        }

        /// <summary>
        /// Returning the position gives every row its own view type, so RecyclerView reuses a
        /// holder only for the same position.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            return position;
        }
        /// <summary>
        /// Ids are positions, so after the list changes the same id can name a different comment.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }
        /// <summary>
        /// Loading goes through the shared social wall image helper, and the placeholder name is
        /// passed on as given, empty by default.
        /// </summary>
        public void SetImageToFFLib(string fullUrl, ImageView imageView, string errorplaceHolder = "")
        {
            AndroidHelpers.SocialWallImageHelper.Current.SetImageToFFLib(fullUrl, imageView, errorplaceHolder);
        }
        /// <summary>
        /// Passes the comment at that row and the tapped image index (0 to 2) to the listener's
        /// view-more handler.
        /// </summary>
        private void ImageLayoutClick(int position, int selectedImagePos)
        {
            mListener.OnViewMoreImagesClick(HomeCommentsList[position], selectedImagePos);
        }
    }
}
