/*
 * Binds each social-wall post to a row showing the author's avatar, name, elapsed time and text, a
 * grid of up to four post images, join and comment counters, and event and reported labels.
 * OnBindViewHolder resets every image layout and then picks the single, two-, three- or four-image
 * layout from the asset count, loading each picture through SocialWallImageHelper. The holder
 * wires its click handlers once, when it is built. Those handlers read the holder's position at
 * tap time and call ImageLayoutClick, RowItemClick or OnClick, which hand the post at that
 * position to the IHomeFeedAllPostsFragment listener or raise ItemClick. UpdateListItems and
 * UpdateMyActivityListItems swap in a copy of a new list and redraw every row.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Runtime.CompilerServices;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Droid.Activities.Fragments;
using DALVIREN.Droid.Activities.Fragments.HomeFeed;
using DALVIREN.Droid.AndroidHelpers;
using DALVIREN.Droid.CustomRenderers;
using Refractored.Controls;
using FFImageLoading;
using FFImageLoading.Work;

namespace DALVIREN.Droid.Adapters
{
    public class HomeFeedPostsAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// Indexed by adapter position in binding and in every click path, so it must match the
        /// rows RecyclerView is showing; the update methods replace it wholesale.
        /// </summary>
        public List<EnMessageItem> HomeFeedList;

        public event EventHandler<int> ItemClick;

        /// <summary>
        /// Supplies the elapsed-time formatter during binding and receives the image, more-options
        /// and joined-persons taps.
        /// </summary>
        IHomeFeedAllPostsFragment mListener;
        /// <summary>
        /// Source of the localized event and reported label texts.
        /// </summary>
        LangSocialWall langSocialWall;

        long mLastClickTime;

        /// <summary>
        /// The list is stored as given; only the update methods take a copy.
        /// </summary>
        public HomeFeedPostsAdapter(LangSocialWall langSocialWall, List<EnMessageItem> dataList, string type, IHomeFeedAllPostsFragment listener)
        {
            this.langSocialWall = langSocialWall;
            this.HomeFeedList = dataList;
            this.mListener = listener;
        }

        public override int ItemCount
        {
            get { return HomeFeedList.Count; }
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var item = HomeFeedList[position];

            HomeFeedPostsAdapterViewHolder viewHolder = holder as HomeFeedPostsAdapterViewHolder;

            // Every bind starts by hiding all four image layouts and showing the image container,
            // so a reused holder does not keep the previous bind's grid; the branches below then
            // show at most one.
            viewHolder.SingleImageLayoutFirstIV.Visibility = ViewStates.Gone;
            viewHolder.DoubleImagesLayout.Visibility = ViewStates.Gone;
            viewHolder.ThreeImagesLayout.Visibility = ViewStates.Gone;
            viewHolder.FourImagesLayout.Visibility = ViewStates.Gone;
            viewHolder.ImagesSelectedLayout.Visibility = ViewStates.Visible;

            // A null Assets list makes every comparison below false (a lifted null is neither >= 4
            // nor equal to 3, 2 or 1), so it lands in the final else like an empty list.
            if (item.Assets?.Count >= 4)
            {
                viewHolder.FourImagesLayout.Visibility = ViewStates.Visible;

                SetImageToFFLib(item.Assets[0].FullUrl, viewHolder.FourImagesLayoutFirstIV);


                SetImageToFFLib(item.Assets[1].FullUrl, viewHolder.FourImagesLayoutSecondIV);

                SetImageToFFLib(item.Assets[2].FullUrl, viewHolder.FourImagesLayoutThirdIV);

                SetImageToFFLib(item.Assets[3].FullUrl, viewHolder.FourImagesLayoutFouthIV);

                // More than four assets: the fourth tile gets a semi-transparent overlay and a
                // "+N" label for the images not shown. For example, 7 assets give "+" + (7 - 4) =
                // "+3".
                if (item.Assets?.Count != 4)
                {
                    viewHolder.FourthImageChildView.Visibility = ViewStates.Visible;
                    viewHolder.FourthImageChildView.SetImageResource(Resource.Drawable.gray_half_cercle_shape_background);
                    viewHolder.FourthImageChildView.Alpha = 0.6f;

                    viewHolder.MaxImageCount.Visibility = ViewStates.Visible;
                    viewHolder.MaxImageCount.Text = "+" + (item.Assets.Count - 4).ToString();
                    // Makes the fourth tile's wrapping layout tappable; its handler reports image
                    // index 3.
                    viewHolder.FouthImageLayout.Clickable = true;
                }
                else
                {
                    // The fourth layout's clickable flag is left as the last bind set it. The
                    // overlay image and the count text are hidden.
                    viewHolder.FourthImageChildView.Visibility = ViewStates.Gone;
                    viewHolder.MaxImageCount.Visibility = ViewStates.Gone;
                }

                // ClipToOutline trims each image to its view's outline, which by default comes
                // from the view's background.
                viewHolder.FourImagesLayoutFirstIV.ClipToOutline = true;
                viewHolder.FourImagesLayoutSecondIV.ClipToOutline = true;
                viewHolder.FourImagesLayoutThirdIV.ClipToOutline = true;
                viewHolder.FourImagesLayoutFouthIV.ClipToOutline = true;
                viewHolder.FourthImageChildView.ClipToOutline = true;
            }
            else if (item.Assets?.Count == 3)
            {
                viewHolder.ThreeImagesLayout.Visibility = ViewStates.Visible;
                SetImageToFFLib(item.Assets[0].FullUrl, viewHolder.ThreeImagesLayoutFirstIV);

                SetImageToFFLib(item.Assets[1].FullUrl, viewHolder.ThreeImagesLayoutSecondIV);

                SetImageToFFLib(item.Assets[2].FullUrl, viewHolder.ThreeImagesLayoutThirdIV);

                viewHolder.ThreeImagesLayoutFirstIV.ClipToOutline = true;
                viewHolder.ThreeImagesLayoutSecondIV.ClipToOutline = true;
                viewHolder.ThreeImagesLayoutThirdIV.ClipToOutline = true;

                // Clickable is set on each bind for the three tiles whose tap handlers were
                // attached in the holder.
                viewHolder.ThreeImagesLayoutFirstIV.Clickable = true;
                viewHolder.ThreeImagesLayoutSecondIV.Clickable = true;
                viewHolder.ThreeImagesLayoutThirdIV.Clickable = true;
            }
            else if (item.Assets?.Count == 2)
            {
                viewHolder.DoubleImagesLayout.Visibility = ViewStates.Visible;

                SetImageToFFLib(item.Assets[0].FullUrl, viewHolder.DoubleImagesLayoutFirstIV);

                SetImageToFFLib(item.Assets[1].FullUrl, viewHolder.DoubleImagesLayoutSecondIV);


                viewHolder.DoubleImagesLayoutFirstIV.ClipToOutline = true;
                viewHolder.DoubleImagesLayoutSecondIV.ClipToOutline = true;

                viewHolder.DoubleImagesLayoutFirstIV.Clickable = true;
                viewHolder.DoubleImagesLayoutSecondIV.Clickable = true;
            }
            else if (item.Assets?.Count == 1)
            {
                viewHolder.SingleImageLayoutFirstIV.Visibility = ViewStates.Visible;
                SetImageToFFLib(item.Assets[0].FullUrl, viewHolder.SingleImageLayoutFirstIV);

                viewHolder.SingleImageLayoutFirstIV.ClipToOutline = true;
                viewHolder.SingleImageLayoutFirstIV.Clickable = true;
            }
            else
            {
                // No assets (null or empty): the whole image container is hidden.
                viewHolder.ImagesSelectedLayout.Visibility = ViewStates.Gone;
            }

            // These two counters carry the persons-list and comments tap handlers.
            viewHolder.PersonJoiningTextView.Clickable = true;
            viewHolder.CommentsItemTextView.Clickable = true;


            // Shown only when the item's IsBlueDot flag is set.
            viewHolder.TopUnreadDot.Visibility = item.IsBlueDot ? ViewStates.Visible : ViewStates.Gone;
            viewHolder.UsernameTextView.Text = item.UserName;
            // The elapsed-time text comes from the listener's view model; with no listener or no
            // view model, the null-conditional chain leaves the text null.
            viewHolder.TimeTextView.Text = mListener?.GetViewModel()?.GetStringTimeDuration(item.UtcCreatedAt);
            viewHolder.DescriptionTextView.Text = item.ContentPost;
            viewHolder.PersonJoiningTextView.Text = item.TotalOfJoin.ToString() ?? "";
            viewHolder.CommentsItemTextView.Text = item.NumberOfComments.ToString() ?? "";

            // Only posts that allow joining show the event label and the joined-persons counter.
            // Otherwise both are Gone, so the PersonsList tap path cannot be reached for that row.
            if (item.AllowUserJoin)
            {
                viewHolder.EventsCustomTextView.Text = langSocialWall.Social_wall_event;
                viewHolder.EventsCustomTextView.Visibility = ViewStates.Visible;
                viewHolder.PersonJoiningTextView.Visibility = ViewStates.Visible;
            }
            else
            {
                viewHolder.PersonJoiningTextView.Visibility = ViewStates.Gone;
                viewHolder.EventsCustomTextView.Visibility = ViewStates.Gone;
            }

            // The reported label shows only while the post is unreviewed and the current user has
            // reported it; once the post is reviewed, the label is hidden even for the reporter.
            if (item.IsReviewed == false && item.IsReportedByCurrentUser() == true)
            {
                viewHolder.ReportedCustomTextView.Text = langSocialWall.Social_wall_reported;
                viewHolder.ReportedCustomTextView.Visibility = ViewStates.Visible;
            }
            else
            {
                viewHolder.ReportedCustomTextView.Visibility = ViewStates.Gone;
            }

            viewHolder.MoreOptionsImagesView.Clickable = true;

            // The avatar passes "temp_profile_pic" as the error placeholder, unlike the post
            // images, which use the empty default.
            SetImageToFFLib(item.AvatarUrl, viewHolder.ProfileImageView, "temp_profile_pic");
        }

        /// <summary>
        /// Reached from the holder's image taps: position is the row and selectedImagePos is the
        /// tile index. For example, tapping the third tile of a three-image post gives (row, 2).
        /// The post is looked up at call time from the current list.
        /// </summary>
        private void ImageLayoutClick(int position, int selectedImagePos)
        {
            mListener.OnMoreImagesClick(HomeFeedList[position], selectedImagePos);
        }

        /// <summary>
        /// Dispatches the row's button taps by kind. MoreOptionsClick goes to
        /// OnMoreOptionsItemClick, and PersonsList goes to OnPersonsListClick only when TotalOfJoin
        /// is above zero. A Comments tap makes no call here.
        /// </summary>
        private void RowItemClick(int position, PostsClickType postsClickType)
        {
            if (postsClickType.Equals(PostsClickType.Comments) == false)
            {
                if (postsClickType.Equals(PostsClickType.MoreOptionsClick) == true)
                {
                    mListener.OnMoreOptionsItemClick(HomeFeedList[position]);
                }
                else if (postsClickType.Equals(PostsClickType.PersonsList) == true)
                {
                    if (HomeFeedList[position].TotalOfJoin > 0)
                    {
                        mListener.OnPersonsListClick(HomeFeedList[position]);
                    }
                }
            }
        }

        /// <summary>
        /// The viewType argument is not read; every row inflates the same layout and gets the
        /// adapter's three callbacks.
        /// </summary>
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = LayoutInflater.From(parent.Context).
                        Inflate(Resource.Layout.CustomBarElementHomeFeed, parent, false);

            return new HomeFeedPostsAdapterViewHolder(itemView, OnClick, ImageLayoutClick, RowItemClick);
        }


        /// <summary>
        /// Raises ItemClick with the tapped row's position when the row view itself is tapped.
        /// </summary>
        void OnClick(int obj)
        {
           
            if (ItemClick != null)
                ItemClick(this, obj);
        }

        /// <summary>
        /// Each position is its own view type, so RecyclerView keeps holders per row index and only
        /// rebinds a holder to the index it was created for.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            return position;
        }

        /// <summary>
        /// Ids equal positions, so an item's id changes whenever its position in the list changes.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        /// <summary>
        /// Caches the row's child views and attaches the click handlers once; binding only changes
        /// their content, visibility and clickable flags.
        /// </summary>
        public class HomeFeedPostsAdapterViewHolder : RecyclerView.ViewHolder
        {
            public LinearLayout ImagesSelectedLayout;
            public View DoubleImagesLayout, ThreeImagesLayout, FourImagesLayout;

            public DalvirenCustomTextView UsernameTextView, TimeTextView, DescriptionTextView, PersonJoiningTextView, CommentsItemTextView, EventsCustomTextView, ReportedCustomTextView;

            public CircleImageView ProfileImageView;
            public ImageView TopUnreadDot, SingleImageLayoutFirstIV, DoubleImagesLayoutFirstIV, DoubleImagesLayoutSecondIV;

            public ImageView ThreeImagesLayoutFirstIV, ThreeImagesLayoutSecondIV, ThreeImagesLayoutThirdIV;

            public ImageView FourImagesLayoutFirstIV, FourImagesLayoutSecondIV, FourImagesLayoutThirdIV, FourImagesLayoutFouthIV;

            public RelativeLayout FouthImageLayout;

            public DalvirenCustomTextView MaxImageCount;

            public ImageView FourthImageChildView;

            public ImageButton MoreOptionsImagesView;

            /// <summary>
            /// listener handles taps on the whole row, imageItemClicked handles taps on an image
            /// tile, and rowitemClick handles taps on the counters and the more-options button.
            /// </summary>
            public HomeFeedPostsAdapterViewHolder(View itemview, Action<int> listener, Action<int, int> imageItemClicked, Action<int,PostsClickType> rowitemClick) : base(itemview)
            {
                DoubleImagesLayout = itemview.FindViewById<View>(Resource.Id.doubleImages);
                ThreeImagesLayout = itemview.FindViewById<View>(Resource.Id.threeImages);
                FourImagesLayout = itemview.FindViewById<View>(Resource.Id.fourImages);

                ImagesSelectedLayout = itemview.FindViewById<LinearLayout>(Resource.Id.imagesSelectedLayout);

                UsernameTextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.itemUsernameTextView);
                TimeTextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.itemTimeTextView);
                DescriptionTextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.itemDescriptionTextView);

                PersonJoiningTextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.itemPersonJoiningTextView);
                // Each handler reads Position when tapped, so a reused holder reports its current
                // row rather than the one it had when built.
                PersonJoiningTextView.Click += delegate
                {
                    rowitemClick(base.Position, PostsClickType.PersonsList);
                };

                CommentsItemTextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.itemCommentsTextView);
                CommentsItemTextView.Click += delegate
                {
                    rowitemClick(base.Position, PostsClickType.Comments);
                };

                EventsCustomTextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.itemEventsCustomTextView);
                ReportedCustomTextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.itemReportedCustomTextView);

                ProfileImageView = itemview.FindViewById<CircleImageView>(Resource.Id.itemProfileImageView);

                TopUnreadDot = itemview.FindViewById<ImageView>(Resource.Id.itempTopUnreadDot);

                SingleImageLayoutFirstIV = itemview.FindViewById<ImageView>(Resource.Id.singleImageFirstIV);

                DoubleImagesLayoutFirstIV = itemview.FindViewById<ImageView>(Resource.Id.doubleImagesViewFirstIV);
                DoubleImagesLayoutSecondIV = itemview.FindViewById<ImageView>(Resource.Id.doubleImagesViewSecondIV);

                ThreeImagesLayoutFirstIV = itemview.FindViewById<ImageView>(Resource.Id.threeImages1Iv);
                ThreeImagesLayoutSecondIV = itemview.FindViewById<ImageView>(Resource.Id.threeImages2Iv);
                ThreeImagesLayoutThirdIV = itemview.FindViewById<ImageView>(Resource.Id.threeImages3Iv);

                FourImagesLayoutFirstIV = itemview.FindViewById<ImageView>(Resource.Id.fourImages1IV);
                FourImagesLayoutSecondIV = itemview.FindViewById<ImageView>(Resource.Id.fourImages2Iv);
                FourImagesLayoutThirdIV = itemview.FindViewById<ImageView>(Resource.Id.fourImages3Iv);
                FourImagesLayoutFouthIV = itemview.FindViewById<ImageView>(Resource.Id.fourImages4Iv);

                FouthImageLayout = itemview.FindViewById<RelativeLayout>(Resource.Id.fourthImageLayout);

                MaxImageCount = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.maxNoOfImageUploadedTxt);
                FourthImageChildView = itemview.FindViewById<ImageView>(Resource.Id.fourthImageCHILD);

                MoreOptionsImagesView = itemview.FindViewById<ImageButton>(Resource.Id.itemMoreOptionsIV);

                MoreOptionsImagesView.Click += delegate
                {
                    rowitemClick(base.Position, PostsClickType.MoreOptionsClick);
                };

                // In the four-image grid, the first three image views report indexes 0 to 2, while
                // index 3 comes from the fourth tile's wrapping layout rather than from its image
                // view.
                FourImagesLayoutFirstIV.Click += delegate
                {
                    imageItemClicked(base.Position, 0);
                };

                FourImagesLayoutSecondIV.Click += delegate
                {
                    imageItemClicked(base.Position, 1);
                };

                FourImagesLayoutThirdIV.Click += delegate
                {
                    imageItemClicked(base.Position, 2);
                };

                FouthImageLayout.Click += delegate
                {
                    imageItemClicked(base.Position, 3);
                };

                // The three-, two- and one-image layouts each number their tiles from 0 in the
                // same order as the assets loaded into them.
                ThreeImagesLayoutFirstIV.Click += delegate
                {
                    imageItemClicked(base.Position, 0);
                };

                ThreeImagesLayoutSecondIV.Click += delegate
                {
                    imageItemClicked(base.Position, 1);
                };

                ThreeImagesLayoutThirdIV.Click += delegate
                {
                    imageItemClicked(base.Position, 2);
                };

                DoubleImagesLayoutFirstIV.Click += delegate
                {
                    imageItemClicked(base.Position, 0);
                };

                DoubleImagesLayoutSecondIV.Click += delegate
                {
                    imageItemClicked(base.Position, 1);
                };

                SingleImageLayoutFirstIV.Click += delegate
                {
                    imageItemClicked(base.Position, 0);
                };

                itemview.Click += delegate
                {
                    listener(base.Position);
                };
            }
        }


        /// <summary>
        /// Forwards to the shared SocialWallImageHelper instance; errorplaceHolder is passed on
        /// unchanged and defaults to an empty string.
        /// </summary>
        public void SetImageToFFLib(string FullUrl, ImageView imageView, string errorplaceHolder = "")
        {
            SocialWallImageHelper.Current.SetImageToFFLib(FullUrl, imageView, errorplaceHolder);
        }

        /// <summary>
        /// Copies the incoming list so later changes to the caller's list do not alter what the
        /// adapter indexes. It then redraws every row, because no finer-grained change notification
        /// is sent.
        /// </summary>
        public void UpdateListItems(List<EnMessageItem> resultList)
        {
            HomeFeedList = new List<EnMessageItem>(resultList);
            NotifyDataSetChanged();
        }

        /// <summary>
        /// Does the same replacement and full redraw as UpdateListItems.
        /// </summary>
        public void UpdateMyActivityListItems(List<EnMessageItem> resultList)
        {
            HomeFeedList = new List<EnMessageItem>(resultList);
            NotifyDataSetChanged();
        }
    }
}
