/*
 * Shows the gallery images picked for a new post as a RecyclerView list of thumbnails, each with a
 * cross button. Binding loads each thumbnail straight from its Android Uri. A cross tap passes
 * that image's Uri to the INewPostImagesListAdapter listener, and a tap on the row raises
 * ItemClick with its position.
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
using Android.Support.V4.App;
using Refractored.Controls;

using FFImageLoading;
using FFImageLoading.Work;

using DALVIREN.Droid.CustomRenderers;
using DALVIREN.Core.Models;


using Android.Net;

namespace DALVIREN.Droid.Adapters
{
    public class NewPostImagesListAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// Stored by reference, not copied; ItemCount and the cross handler read it at the moment
        /// they run.
        /// </summary>
        public List<Android.Net.Uri> GalleryImagesList;

        public event EventHandler<int> ItemClick;

        public INewPostImagesListAdapter mListener;

        public NewPostImagesListAdapter(List<Android.Net.Uri>dataList, INewPostImagesListAdapter listener)
        {

            this.GalleryImagesList = dataList;

            this.mListener = listener;
        }

        public override int ItemCount
        {
            get { return GalleryImagesList.Count; }
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            // Any exception thrown while binding is caught and dropped, leaving the row as it was
            // before this bind.
            try
            {
                NewPostImagesListAdapterViewHolder viewHolder = holder as NewPostImagesListAdapterViewHolder;

                // SetImageURI reads and decodes the image on the calling thread.
                viewHolder.mainImageView.SetImageURI(GalleryImagesList[position]);

                viewHolder.mainImageView.ClipToOutline = true;

                viewHolder.CrossButton.Clickable = true;
            }catch(Exception e)
            {

            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = LayoutInflater.From(parent.Context).
                        Inflate(Resource.Layout.HomeFeedImageSelectedListItem, parent, false);

            NewPostImagesListAdapterViewHolder vh = new NewPostImagesListAdapterViewHolder(itemView, OnClick);

            // The Click handler is added once per holder and reads the holder's current position on tap.
            vh.CrossButton.Click += delegate
            {
                // AdapterPosition is -1 when the holder has no current position, for example while
                // the row is being removed. The check drops such taps, as well as taps on a row
                // index past the end of the list.
                int pos = vh.AdapterPosition;
                if (pos >= 0 && pos < GalleryImagesList.Count)
                    mListener.CrossButtonClick(GalleryImagesList[pos]);
            };

            return vh;
        }

        void OnClick(int obj)
        {
            if (ItemClick != null)
                ItemClick(this, obj);
        }

        /// <summary>
        /// Each row is its own view type, so RecyclerView keeps holders per row index.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            return position;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public class NewPostImagesListAdapterViewHolder : RecyclerView.ViewHolder
        {
            public ImageView mainImageView, CrossButton;
      

            public NewPostImagesListAdapterViewHolder(View itemview, Action<int> listener) : base(itemview)
            {
                mainImageView = itemview.FindViewById<ImageView>(Resource.Id.btnImage);
                CrossButton = itemview.FindViewById<ImageView>(Resource.Id.newpostImageDeleteBtn);

                // Row taps pass the position read at tap time to OnClick.
                itemview.Click += delegate
                {
                    listener(base.Position);
                };

               
            }
        }
    }
}
