/*
 * A success callback that hands a NotificationViewModel back to its implementer.
 */
namespace DALVIREN.Core.ViewModels.AccountModule
{
    public interface INotificationViewModelInteraction
    {
        void DidReceiveSuccess(NotificationViewModel notificationViewModel);
    }
}
