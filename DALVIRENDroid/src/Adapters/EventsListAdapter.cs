/*
 * Binds the events list into rows built from events_list_item, loading each event image from its
 * URL and clipping the image to rounded corners. UpdateList can swap the list reference. Taps
 * travel from the holder's click handler through OnClick to ItemClick with the row position.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Models.Output;
using DALVIREN.Droid.CustomRenderers;
using FFImageLoading;

namespace DALVIREN.Droid.Adapters
{
    /// <summary>
    /// The events of a property: image, title, dates and place, a row each. ItemClick gives the
    /// row position; UpdateList replaces the list after a further page.
    /// </summary>
    public class EventsListAdapter : RecyclerView.Adapter
    {
        Context mContext;
        List<PropertyEvent> eventsList;
        public event EventHandler<int> ItemClick;

        public EventsListAdapter(Context context, List<PropertyEvent> list)
        {
            mContext = context;
            eventsList = list;
        }

        /// <summary>
        /// This only replaces the reference and raises no change notification, so the caller has to
        /// notify the adapter before the rows show the new list.
        /// </summary>
        public void UpdateList(List<PropertyEvent> list)
        {
            eventsList = list;
        }

        public override int ItemCount => eventsList.Count;

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var vh = holder as EventsViewHolder;
            var propertyEvent = eventsList[position];
            vh.TitleTextView.Text = propertyEvent.Title;
            vh.DateTextView.Text = propertyEvent.EventStartEndDate;
            vh.LocationTextView.Text = propertyEvent.EventLocation;
            // Without an image URL, nothing is loaded for this row.
            if (propertyEvent.ImageUrl != null)
            {
                ImageService.Instance.LoadUrl(propertyEvent.ImageUrl.ToString()).Into(vh.EventImageView);
            }
            // The outline is set on every bind; with ClipToOutline on, the image is drawn only
            // inside the rounded rectangle its provider describes.
            vh.EventImageView.OutlineProvider = new ClipOutlineProvider();
            vh.EventImageView.ClipToOutline = true;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.events_list_item, parent, false);
            return new EventsViewHolder(itemView, OnClick);
        }

        void OnClick(int position)
        {
            ItemClick?.Invoke(this, position);
        }

        /// <summary>
        /// Rounds the corners of an image.
        /// </summary>
        public class ClipOutlineProvider : ViewOutlineProvider
        {
            public override void GetOutline(View view, Outline outline)
            {
                // The outline covers the whole view at its current size with a corner radius of 20
                // pixels; for a 300 by 200 view it is the rectangle from (0,0) to (300,200) with
                // rounded corners.
                outline.SetRoundRect(0, 0, view.Width, view.Height, 20f);
            }
        }

        public class EventsViewHolder : RecyclerView.ViewHolder
        {
            public ImageView EventImageView;
            public DalvirenCustomTextView TitleTextView;
            public DalvirenCustomTextView DateTextView;
            public DalvirenCustomTextView LocationTextView;

            public EventsViewHolder(View itemview, Action<int> listener) : base(itemview)
            {
                EventImageView = itemview.FindViewById<ImageView>(Resource.Id.event_item_image);
                TitleTextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.event_item_title);
                DateTextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.event_item_date);
                LocationTextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.event_item_location);
                // The position is read from the holder at tap time rather than captured when the
                // holder is created, since one holder shows many rows over its life.
                itemview.Click += (sender, e) => listener(base.Position);
            }
        }
    }
}
