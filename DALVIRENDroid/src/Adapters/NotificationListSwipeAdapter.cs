/*
 * Shows a list of notifications and turns taps on a row or its delete action into calls on an
 * IRemoveNotification listener. The adapter keeps the caller's list object, not a copy, so the
 * count and the rows follow whatever that list holds when the view asks. After the list changes,
 * the caller must notify the adapter. Row views come from
 * NotificationLiostAdapter.NotificationViewHolder, which this adapter reuses.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Support.V7.Widget;
using Android.Views;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Core.Models.Output;
using DALVIREN.Droid.Activities.Fragments.Notifications;

namespace DALVIREN.Droid.Adapters
{
    /// <summary>
    /// The member's notifications: title, message and date, with a delete action behind each row.
    /// Tapping a row or its delete action is handed to the listener with the notification.
    /// </summary>
    public class NotificationListSwipeAdapter : RecyclerView.Adapter
    {
        Context mContext;
        List<DalvirenNotification> notificationList;
        IRemoveNotification mListener;
        LangNotification langNotification;

        public NotificationListSwipeAdapter(Context context, List<DalvirenNotification> list, IRemoveNotification listener, LangNotification language)
        {
            mContext = context;
            notificationList = list;
            mListener = listener;
            langNotification = language;
        }

        public override int ItemCount => notificationList.Count;

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var vh = holder as NotificationLiostAdapter.NotificationViewHolder;
            var notification = notificationList[position];
            vh.TitleTextView.Text = notification.Title;
            vh.DescriptionTextView.Text = notification.Descrition;
            vh.DateTextView.Text = notification.NotificationTime;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.notification_list_item, parent, false);
            // The holder's callback passes a position, and the notification is looked up in
            // notificationList when the tap happens, so it matches the list as it is at that
            // moment.
            var vh = new NotificationLiostAdapter.NotificationViewHolder(itemView, position => mListener.NotificationItemClickFromList(notificationList[position]));
            // AdapterPosition is read at click time rather than captured here, because one holder
            // is rebound to many positions while scrolling.
            vh.DeleteTextView.Click += (sender, e) => mListener.RemoveNotificationFromList(notificationList[vh.AdapterPosition]);
            return vh;
        }
    }
}
