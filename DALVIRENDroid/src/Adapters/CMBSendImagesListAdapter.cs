/*
 * Binds a list of image posts to RecyclerView rows, each showing the image decoded from its file
 * path and a cross button. Click handlers are wired once when a holder is created: a row tap
 * raises ItemClick with the holder's position, and a cross tap passes the post at the holder's
 * current adapter position to the listener. The adapter holds the caller's list by reference, so
 * ItemCount follows that list's contents.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Support.V7.Widget;
using Android.Support.V7.Widget.Helper;
using FFImageLoading;
using Android.Graphics;
using DALVIREN.Core.Models;
using Android.Graphics.Drawables;
using DALVIREN.Droid.AndroidHelpers;
using DALVIREN.Core.ViewModels;

namespace DALVIREN.Droid.Adapters
{
    public class CMBSendImagesListAdapter : RecyclerView.Adapter
    {

        public List<EnImagePost> GalleryImagesList;
        public ICMBSendImagesListAdapter mListener;

        public event EventHandler<int> ItemClick;

        public CMBSendImagesListAdapter(List<EnImagePost> dataList, ICMBSendImagesListAdapter listener)
        {
            GalleryImagesList = dataList;
            mListener = listener;
        }

        public override int ItemCount
        {
            get { return GalleryImagesList.Count; }
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            // Any exception while reading the item, decoding or setting the image is caught and
            // dropped, so the row keeps whatever it showed before.
            try
            {
                var item = GalleryImagesList[position];

                CMBSendImagesListAdapterViewHolder vh = holder as CMBSendImagesListAdapterViewHolder;

                // The whole file is decoded at full resolution on every bind, with no sampling.
                Bitmap bitmapnew = BitmapFactory.DecodeFile(item.ImagePath);

                vh.mainImageView.SetImageBitmap(bitmapnew);
                vh.mainImageView.ClipToOutline = true;
                vh.CrossButton.Clickable = true;
                // The cross handler is attached once in OnCreateViewHolder and reads the holder's
                // current position when tapped.
            }
            catch (Exception exc)
            {
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.CMBGallerySendImagesLayout, parent, false);

            CMBSendImagesListAdapterViewHolder vh = new CMBSendImagesListAdapterViewHolder(itemView, OnClick);
            // The post is looked up at tap time, not at creation, so a holder rebound to another
            // position reports the post it now shows.
            vh.CrossButton.Click += (object a, EventArgs c) => mListener.CrossButtonClick(this.GalleryImagesList[vh.AdapterPosition]);

            return vh;
        }

        private void OnClick(int obj)
        {
            ItemClick?.Invoke(this, obj);
        }
        /// <summary>
        /// Returning the position gives each row its own view type, so a holder is only reused for
        /// the same position and OnCreateViewHolder runs for each new position.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            return position;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public class CMBSendImagesListAdapterViewHolder : RecyclerView.ViewHolder
        {
            public ImageView mainImageView;
            public ImageView CrossButton;

            public CMBSendImagesListAdapterViewHolder(View itemview, Action<int> listener) : base(itemview)
            {
                mainImageView = itemview.FindViewById<ImageView>(Resource.Id.GalleryImageView);
                CrossButton = itemview.FindViewById<ImageView>(Resource.Id.CrossImage);
                // A row tap goes through OnClick, which raises ItemClick with this holder's
                // position.
                itemview.Click += (sender, e) => listener(base.Position);
            }
        }
    }
}
