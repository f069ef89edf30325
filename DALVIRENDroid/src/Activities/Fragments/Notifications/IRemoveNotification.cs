/*
 * Callbacks for the notification list: one removes a DalvirenNotification and the other handles a
 * tap on it. Both pass the notification object itself rather than an index.
 */
using Android.App;
using Android.OS;
using Android.Views;
using DALVIREN.Core.Models.Output;
using DALVIREN.Droid.AndroidHelpers;
using DALVIREN.Droid.CustomRenderers;

namespace DALVIREN.Droid.Activities.Fragments.Notifications
{
    public interface IRemoveNotification
    {
        void RemoveNotificationFromList(DalvirenNotification position);
		void NotificationItemClickFromList(DalvirenNotification position);
    }
}
