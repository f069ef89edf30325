/*
 * Shows one logo row for each supported-card entry, so the row count is the list length.
 * OnCreateViewHolder inflates a row and keeps its ImageView in the holder. OnBindViewHolder then
 * has FFImageLoading fetch that entry's DisplaySupportedCards URL into the view, downsampled to
 * 64x64, with a bundled image shown if loading fails. OnClick raises ItemClick with the given
 * index only when a subscriber is attached.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Models.Output;
using FFImageLoading;
using FFImageLoading.Work;

namespace DALVIREN.Droid.Adapters
{
    /// <summary>
    /// Logos of accepted card brands, one per entry, with no limit on how many are shown.
    /// </summary>
    class NativeBookingPropertyCreditCardAdapter : RecyclerView.Adapter
    {
        public event EventHandler<int> ItemClick;
        Context context;
        List<SupportedCardsList> ImageList;


        public NativeBookingPropertyCreditCardAdapter(Context context, List<SupportedCardsList> imageList1)
        {
            this.context = context;
            this.ImageList = imageList1;
        }

        public override long GetItemId(int position)
        {
            // Item ids are just positions, so an id names a slot in the list rather than a
            // particular card brand.
            return position;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var viewHolder = holder as PropertyCreditCardAdapterViewHolder;
            // The position passed in stays below ItemCount, which is the full list length, so
            // every entry in the list can be bound.
            var supportedCard = ImageList[position];

            // Downsampled to 64x64 so logo bitmaps stay small. If loading fails, the bundled
            // default image is shown.
            ImageService.Instance.LoadUrl(supportedCard.DisplaySupportedCards).DownSample(64, 64).ErrorPlaceholder("native_booking_default_image", ImageSource.CompiledResource).Into(viewHolder.CreditCardImage);

        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var itemView = LayoutInflater.From(parent.Context).
            Inflate(Resource.Layout.native_booking_property_supported_credit_card_item, parent, false);
            return new PropertyCreditCardAdapterViewHolder(itemView, OnClick);
        }

        void OnClick(int obj)
        {
            if (ItemClick != null)
                ItemClick(this, obj);
        }

        public override int ItemCount
        {
            get {return ImageList.Count; }
        }


        public class PropertyCreditCardAdapterViewHolder : RecyclerView.ViewHolder
        {
            public ImageView CreditCardImage;
            public PropertyCreditCardAdapterViewHolder(View itemview, Action<int> listener) : base(itemview)
            {
                CreditCardImage = itemview.FindViewById<ImageView>(Resource.Id.native_booking_credit_card_image_view);
            }
        }

    }
}
