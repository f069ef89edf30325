/*
 * Callbacks for the comment action dialog: mute, report and delete. Each is given both the
 * EnMessageItem and the EnMessageComment, so the implementer knows which post and which comment
 * were acted on.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Models;


namespace DALVIREN.Droid.CustomRenderers
{
    public interface CommentsActionDilaogInterface
    {
        void MuteNotificationClickhandle(EnMessageItem enMessageItem, EnMessageComment enMessageComment);
        void ReportNotificationClickHandle(EnMessageItem enMessageItem, EnMessageComment enMessageComment);

        void DeleteClickHandle(EnMessageItem enMessageItem, EnMessageComment enMessageComment);
    }
}
