/*
 * Shows the users who joined a post as a RecyclerView list of name-and-avatar rows, and turns a
 * row tap into an ItemClick event carrying the row position. GetItemViewType returns the position,
 * so the viewType handed to OnCreateViewHolder is the row index. That method therefore reads the
 * list entry, inflates the row and fills in the name and avatar itself, while OnBindViewHolder
 * sets nothing. Taps go from the holder's click handler through OnClick to the ItemClick
 * subscribers.
 */
using System;
using System.Collections.Generic;

using System.Net.Http;
using System.Runtime.CompilerServices;

using Android.OS;
using Android.App;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Content;
using Android.Support.V7.Widget;
using Refractored.Controls;

using FFImageLoading;
using FFImageLoading.Work;

using DALVIREN.Core.Models;
using DALVIREN.Droid.AndroidHelpers;
using DALVIREN.Droid.CustomRenderers;


namespace DALVIREN.Droid.Adapters
{
    public class HomeFeedJoiningListAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// Stored by reference, not copied; ItemCount and OnCreateViewHolder read it at the moment
        /// they run.
        /// </summary>
        public List<EnMessageJoiningUser> HomeFeedList;

        public event EventHandler<int> ItemClick;

        public HomeFeedJoiningListAdapter(List<EnMessageJoiningUser>dataList)
        {

            this.HomeFeedList = dataList;

        }

        public override int ItemCount
        {
            get { return HomeFeedList.Count; }
        }



        /// <summary>
        /// Only casts the holder. All row content is set when the holder is created, so a rebind
        /// leaves the row showing what it showed at creation.
        /// </summary>
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
           
            HomeFeedJoiningAdapterViewHolder viewHolder = holder as HomeFeedJoiningAdapterViewHolder;


        }

        /// <summary>
        /// The parameter receives the view type, which GetItemViewType makes equal to the row
        /// index; that is why it can index HomeFeedList.
        /// </summary>
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int position)
        {
            var item = HomeFeedList[position];

            View itemView = LayoutInflater.From(parent.Context).
                        Inflate(Resource.Layout.HomeFeedJoiningListItems, parent, false);

            HomeFeedJoiningAdapterViewHolder vh = new HomeFeedJoiningAdapterViewHolder(itemView, OnClick);
            vh.UserNameTextView.Text = item.UserName;
            SetImageToFFLib (item.GetAvatarUrl(), vh.ProfileImageView);

            return vh;
        }


        void OnClick(int obj)
        {
            if (ItemClick != null)
                ItemClick(this, obj);
        }

        public void SetImageToFFLib(string fullUrl, ImageView imageView)
        {
            SocialWallImageHelper.Current.SetImageToFFLib(fullUrl, imageView, "temp_profile_pic");
        }

        /// <summary>
        /// Each row is its own view type, so RecyclerView creates a holder per row index and only
        /// reuses it for that same index.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            return position;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public class HomeFeedJoiningAdapterViewHolder : RecyclerView.ViewHolder
        {
            public DalvirenCustomTextView UserNameTextView;

            public CircleImageView ProfileImageView;


            public HomeFeedJoiningAdapterViewHolder(View itemview, Action<int> listener) : base(itemview)
            {
                // Position is read when the row is tapped, not captured at construction, and is
                // passed to the adapter's OnClick.
                itemview.Click += delegate
                {
                    listener(base.Position);
                };

                UserNameTextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.itemUsernameTextView);
                ProfileImageView = itemview.FindViewById<CircleImageView>(Resource.Id.itemProfileImageView);
            }
        }
    }
}
