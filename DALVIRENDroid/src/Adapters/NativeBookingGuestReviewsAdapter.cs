/*
 * Supplies one review row per string in the reviews list, inflating a review layout for each
 * holder and using the row position as the item id.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using DALVIREN.Droid.CustomRenderers;

namespace DALVIREN.Droid.Adapters
{
    /// <summary>
    /// Review list whose row count follows the reviews list, but bind fills no views, so each row shows
    /// only what the layout itself holds.
    /// </summary>
    class NativeBookingGuestReviewsAdapter : RecyclerView.Adapter
    {
        Context context;
        public event EventHandler<int> ItemClick;
        List<string> reviews;
        /// <summary>
        /// The list reference is kept, not copied, so the row count follows later changes to it
        /// once the adapter is notified.
        /// </summary>
        public NativeBookingGuestReviewsAdapter(Context context, List<string> reviews)
        {
            this.context = context;
            this.reviews = reviews;
        }

        /// <summary>
        /// Ids equal positions, so an insert or removal shifts the id of every later row instead of
        /// keeping an id tied to one review.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        /// <summary>
        /// The cast result is unused; no text or rating is set here, and the reviews' contents never
        /// reach the screen.
        /// </summary>
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var viewHolder = holder as NativeBookingGuestReviewsAdapterViewHolder;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            //Setup your layout here
            View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.template_itemview_nativebookingguestreviews, parent, false);
            return new NativeBookingGuestReviewsAdapterViewHolder(itemView, OnClick);
        }

        /// <summary>
        /// The null-conditional call makes raising ItemClick do nothing when nobody has subscribed.
        /// </summary>
        void OnClick(int obj) => ItemClick?.Invoke(this, obj);

        public override int ItemCount
        {
            get
            {
                // A null reviews list would make this throw when the list first asks for its
                // count.
                return reviews.Count;
            }
        }

        public class NativeBookingGuestReviewsAdapterViewHolder : RecyclerView.ViewHolder
        {
            public DalvirenCustomTextView GuestNameTV;
            public DalvirenCustomTextView ReviewDateTV;
            public DalvirenCustomTextView BookingValueTV;
            public DalvirenCustomTextView GuestReviewTV;
            public DalvirenCustomTextView GuestReviewDescTV;
            public RatingBar GuestRatings;
            /// <summary>
            /// The six views are looked up once when a holder is inflated, so binds can reuse the
            /// references instead of searching the layout again.
            /// </summary>
            public NativeBookingGuestReviewsAdapterViewHolder(View itemview, Action<int> listener) : base(itemview)
            {
                GuestNameTV = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.guestNameTV);
                ReviewDateTV = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.reviewDateTV);
                BookingValueTV = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.bookingValueTV);
                GuestReviewTV = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.guestReviewTV);
                GuestReviewDescTV = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.guestReviewDescTV);
                GuestRatings = itemview.FindViewById<RatingBar>(Resource.Id.guestRatings);
            }
        }
    }
}
