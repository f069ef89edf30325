/*
 * Displays up to three award images in a RecyclerView, each loaded from a URL by FFImageLoading,
 * and passes the index of a tapped row to ItemClick subscribers. Awards after the third in the
 * list are never bound.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Models.Output;
using FFImageLoading;
using FFImageLoading.Work;

namespace DALVIREN.Droid.Adapters
{
    public class NativeBookingPropertyAwardsAdapter : RecyclerView.Adapter
    {
        public event EventHandler<int> ItemClick;
        Context context;
        List<ListOfAwards> ImageList;


        public NativeBookingPropertyAwardsAdapter(Context context, List<ListOfAwards> imageList1)
        {
            this.context = context;
            this.ImageList = imageList1;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var viewHolder = holder as PropertyAwardsAdapterViewHolder;

            // DisplaySupportedCards is used as the image URL; if the load fails, the compiled
            // resource native_booking_default_image is shown instead.
            ImageService.Instance.LoadUrl(ImageList[position].DisplaySupportedCards).ErrorPlaceholder("native_booking_default_image", ImageSource.CompiledResource).Into(viewHolder.AwardImage);

        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var itemView = LayoutInflater.From(parent.Context).
            Inflate(Resource.Layout.native_booking_property_awards_card, parent, false);
            return new PropertyAwardsAdapterViewHolder(itemView, OnClick);
        }

        /// <summary>
        /// When nothing is subscribed to ItemClick, a tap is ignored.
        /// </summary>
        void OnClick(int obj)
        {
            if (ItemClick != null)
                ItemClick(this, obj);
        }

        /// <summary>
        /// The count is capped at three: a list of five awards shows rows 0 to 2, while a list of
        /// two shows both. ImageList must be non-null.
        /// </summary>
        public override int ItemCount
        {
            get
            {
                if (ImageList.Count <= 3)
                {
                    return ImageList.Count;
                }
                else
                {
                    return 3;
                }
            }
        }


        public class PropertyAwardsAdapterViewHolder : RecyclerView.ViewHolder
        {
            public ImageView AwardImage;
            public PropertyAwardsAdapterViewHolder(View itemview, Action<int> listener) : base(itemview)
            {
                AwardImage = itemview.FindViewById<ImageView>(Resource.Id.native_booking_awards_image_view);

                // Position is read when the click fires, which gives the holder's current index.
                itemview.Click += (sender, e) => listener(Position);
            }
        }


    }
}
