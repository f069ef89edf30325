/*
 * Shows gallery photos in a RecyclerView and lets the user tick up to a fixed number of them. On
 * bind and on tap, the adapter asks the listener whether a photo is ticked. It also keeps its own
 * SelectedImageList, adding a photo on tick and removing it by image path on untick, and reports
 * each change through ActionOnSelectedImages. Thumbnails are sized by first reading only the
 * file's bounds, then passing a reduced target size to Glide.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Models;
using DALVIREN.Droid.AndroidHelpers;
using FFImageLoading;
using Java.Lang;
using System;
using System.Collections.Generic;
using System.Linq;
using static Android.Graphics.BitmapFactory;

namespace DALVIREN.Droid.Adapters
{
    public class GalleryPickerImageAdapter : RecyclerView.Adapter
    {

        public List<EnImagePost> ImageList;
        public List<EnImagePost> SelectedImageList;
        IGalleryImageSelection mListner;
        Activity mContext;
        /// <summary>
        /// Upper bound on SelectedImageList.Count; ticking is refused once the count reaches it.
        /// </summary>
        int maxAllowedSelection;

        public GalleryPickerImageAdapter(List<EnImagePost> imageLi, IGalleryImageSelection listerner, Activity context, int maxAllowedSelection1)
        {
            ImageList = imageLi;
            SelectedImageList = new List<EnImagePost>();
            mListner = listerner;
            mContext = context;
            maxAllowedSelection = maxAllowedSelection1;
        }

        public override int ItemCount
        {
            get { return ImageList.Count; }
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var item = ImageList[position];
            var vh = holder as PickImageViewHolder;

            // The tick mark comes from the listener's view of selection, not from
            // SelectedImageList.
            if (mListner.IsEnImagePostSelected(item))
            {
                vh.btnCheck.Visibility = ViewStates.Visible;
            }
            else
            {
                vh.btnCheck.Visibility = ViewStates.Gone;
            }
            vh.ivImage.Clickable = true;

            // With InJustDecodeBounds set, DecodeFile only fills OutWidth and OutHeight and
            // allocates no pixels.
            BitmapFactory.Options options = new BitmapFactory.Options() { InJustDecodeBounds = true };

            BitmapFactory.DecodeFile(item.ImagePath, options);

            int insampleSize = AndroidImageHelper.CalculateInSampleSize(options, 200, 200);

            // For example, a 4000 by 3000 photo with an in-sample size of 8 gives a 500 by 375
            // override for Glide.
            var width = options.OutWidth / insampleSize;
            var height = options.OutHeight / insampleSize;


            // The same drawable is shown while loading and when loading fails.
            Com.Bumptech.Glide.Glide.With(mContext).Load(item.ImagePath).Apply(Com.Bumptech.Glide.Request.RequestOptions.OverrideOf(width, height).Placeholder(Resource.Drawable.placeholder_search).Error(Resource.Drawable.placeholder_search)).Into(vh.ivImage);
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {

            View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.imageitemview_layout, parent, false);

            PickImageViewHolder vh = new PickImageViewHolder(itemView);
            // Attached once per holder; the photo is read at the holder's current position.
            vh.ivImage.Click += (object a, EventArgs c) =>
            {
                var item = ImageList[vh.AdapterPosition];
                // Selection is judged by the listener, but removal below acts on
                // SelectedImageList.
                if (mListner.IsEnImagePostSelected(item))
                {
                    // Single requires exactly one entry in SelectedImageList with this path; none
                    // or several would throw.
                    var removeItem = SelectedImageList.Single(i => i.ImagePath == item.ImagePath);
                    SelectedImageList.Remove(removeItem);
                    vh.btnCheck.Visibility = ViewStates.Gone;
                    mListner.ActionOnSelectedImages(item);
                }
                else
                {
                    // When the limit is reached, for example 3 of 3 selected, the tap changes
                    // nothing and the listener is not called.
                    if (SelectedImageList.Count < this.maxAllowedSelection)
                    {
                        SelectedImageList.Add(item);
                        vh.btnCheck.Visibility = ViewStates.Visible;
                        mListner.ActionOnSelectedImages(item);
                    }
                }
            };

            return vh;
        }

        private void OnClick(int obj)
        {
        }
        /// <summary>
        /// Each position is its own view type, so holders are only reused for the same position.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            return position;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public class PickImageViewHolder : RecyclerView.ViewHolder
        {
            public View btnCheck;
            public ImageView ivImage;


            public PickImageViewHolder(View itemView) : base(itemView)
            {
                btnCheck = itemView.FindViewById(Resource.Id.btnCheck);

                ivImage = itemView.FindViewById<ImageView>(Resource.Id.ivImage);
            }
        }
    }
}
