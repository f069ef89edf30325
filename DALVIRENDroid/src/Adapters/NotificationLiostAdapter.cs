/*
 * Binds a list of strings into rows built from notification_list_item, putting each string into
 * the row's title text. The holder looks up four text views, but binding fills only the title. A
 * tap on the row's content view travels through OnClick to ItemClick with the row position.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Support.V7.Widget;
using Android.Views;
using DALVIREN.Droid.CustomRenderers;

namespace DALVIREN.Droid.Adapters
{
    /// <summary>
    /// The rows of the plain notification list, a text each; ItemClick gives the row position.
    /// </summary>
    public class NotificationLiostAdapter : RecyclerView.Adapter
    {
        Context mContext;
        List<string> notificationList;
        public event EventHandler<int> ItemClick;

        public NotificationLiostAdapter(Context context, List<string> list)
        {
            mContext = context;
            notificationList = list;
        }

        public override int ItemCount => notificationList.Count;

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var vh = holder as NotificationViewHolder;
            vh.TitleTextView.Text = notificationList[position];
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.notification_list_item, parent, false);
            return new NotificationViewHolder(itemView, OnClick);
        }

        void OnClick(int position)
        {
            ItemClick?.Invoke(this, position);
        }

        public class NotificationViewHolder : RecyclerView.ViewHolder
        {
            public DalvirenCustomTextView TitleTextView;
            public DalvirenCustomTextView DescriptionTextView;
            public DalvirenCustomTextView DateTextView;
            public DalvirenCustomTextView DeleteTextView;

            public NotificationViewHolder(View itemview, Action<int> listener) : base(itemview)
            {
                TitleTextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.notification_item_title);
                DescriptionTextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.notification_item_description);
                DateTextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.notification_item_date);
                DeleteTextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.notification_item_delete);
                // Only the notification_item_content view takes the tap, not the whole row, and
                // the position is read from the holder when the tap happens.
                itemview.FindViewById<View>(Resource.Id.notification_item_content).Click += (sender, e) => listener(base.Position);
            }
        }
    }
}
