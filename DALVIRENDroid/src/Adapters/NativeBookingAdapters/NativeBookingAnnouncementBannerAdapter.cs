/*
 * Pages through booking announcements in a RecyclerView. Each row renders the announcement's HTML
 * description in a WebView and shows a counter of the form "(n/total)". Taps go from the holder's
 * Click handler through OnClick to the ItemClick event, with the row position.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using DALVIREN.Core.Models.Output;
using DALVIREN.Droid.CustomRenderers;

namespace DALVIREN.Droid.Adapters.NativeBookingAdapters
{
    public class NativeBookingAnnouncementBannerAdapter : RecyclerView.Adapter
    {
        private Context context;
        private List<Announcements> announcements;
        private string selectedItem;
        public event EventHandler<int> ItemClick;

        public NativeBookingAnnouncementBannerAdapter(Context context, List<Announcements> items)
        {
            this.context = context;
            announcements = items;
        }

        public override int ItemCount
        {
            get { return announcements.Count; }
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            NativeBookingAnnouncementBannerViewHolder newHolder = holder as NativeBookingAnnouncementBannerViewHolder;
            // The description is placed into the body without escaping, so its markup is rendered.
            // The viewport fixes the scale at 1.0 and turns off user zoom, and Arial is set as the
            // body font.
            var fullHtml = "<html>\r\n" +
                            "<head><meta name = 'viewport' content = 'width=device-width, initial-scale=1.0, maximum-scale=1.0, minimum-scale=1.0, user-scalable=no' > " +
                            "<style>body {font-family : Arial} </style>" +
                            "</head>\r\n" +
                  "<body>" + announcements[position].AnnouncementDescription + "</body" +
                   " </html>";
            // The content is loaded as UTF-8 text/html with a null base URL and a null history
            // URL.
            newHolder.announcenmentdescriptionLabel.LoadDataWithBaseURL(null, fullHtml, "text/html", "UTF-8", null);
            // Position is zero-based; for example, position 0 in a list of 3 gives "(1/3)".
            var announcementNumber = position + 1;
            // The total is read from the list on every bind, so the counter stays correct after
            // the list changes, provided the adapter is notified.
            String countText = "(" + announcementNumber.ToString() + "/" + announcements.Count.ToString() + ")";
            newHolder.announcementcountlabel.Text = countText;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // attachToRoot is false because the RecyclerView attaches the inflated row itself.
            View itemview = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.native_booking_announcement_banner_cell, parent, false);

            return new NativeBookingAnnouncementBannerViewHolder(itemview, OnClick);
        }

        void OnClick(int obj)
        {
            if (ItemClick != null)
                ItemClick(this, obj);
        }

        public class NativeBookingAnnouncementBannerViewHolder : RecyclerView.ViewHolder
        {
            public WebView announcenmentdescriptionLabel;
            public DalvirenCustomTextView announcementcountlabel;

            public NativeBookingAnnouncementBannerViewHolder(View itemview, Action<int> listener) : base(itemview)
            {
                announcenmentdescriptionLabel = itemview.FindViewById<WebView>(Resource.Id.announcementWebview);
                announcementcountlabel = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.countLabel);
                // The click handler is set on the row view, and LayoutPosition is read at tap
                // time.
                itemview.Click += (sender, e) => { listener(LayoutPosition); };
            }
        }
    }
}
