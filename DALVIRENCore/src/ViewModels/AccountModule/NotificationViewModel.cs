/*
 * Drives a notification list screen. The view model fetches notifications from the shared
 * notification manager and keeps them in a list that is never null once construction finishes.
 * After each load or clear it tells the attached view to redraw through the interaction callback.
 * Deleting one notification reloads the whole list from the manager, while clearing all empties
 * the local list directly. The room preference classes model a category of selectable options and
 * whether the option marked selected differs from a stored value.
 */
using System;
using System.Collections.Generic;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.ViewModels.Base;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Core.Models;

namespace DALVIREN.Core.ViewModels.AccountModule
{
    public class NotificationViewModel : BaseViewModel<LangNotification>
    {
        #region Variables

        private INotificationViewModelInteraction ViewInteraction;
        private List<DalvirenNotification> _lstNotifications;
        /// <summary>
        /// The setter ignores null, so assigning null keeps whatever list was already held.
        /// </summary>
        public List<DalvirenNotification> LstNotifications 
        {
            get
            {
                return _lstNotifications;
            }
            set
            {
                if (value != null)
                {
                    _lstNotifications = value;
                }

            }
        }
        #endregion

        #region Constructor

        /// <summary>
        /// Loading runs inside the constructor, so the view is notified before construction
        /// returns; a null interaction just skips that notification.
        /// </summary>
        public NotificationViewModel(INotificationViewModelInteraction interaction)
        {
            ViewInteraction = interaction;
            LoadNotifications();
        }
        #endregion

        #region Public Methods
        private void LoadNotifications()
        {
            LstNotifications = DalvirenNotificationManager.Instance.GetNotifications();
            // This only fires on the first load. On later reloads, a null from the manager leaves
            // the previous list in place because the setter drops null.
            if (LstNotifications == null)
            {
                LstNotifications = new List<DalvirenNotification>();
            }
            ViewInteraction?.DidReceiveSuccess(this);
        }

        /// <summary>
        /// The yes button runs HandleClearAllNotifications; the no button has no handler and only
        /// closes the prompt.
        /// </summary>
        public void PromptClearAlNotification()
        {
            ShowMessageWithTwoHandler(Language.Notifications_clear_all_notification, Language.Notifications_are_you_sure_to_clear_all,
                                     Language.Webview_popup_yes, Language.Notification_clear_no, HandleClearAllNotifications, null);
        }

        public void HandlePullToRefresh()
        {
            LoadNotifications();
        }

        /// <summary>
        /// The argument is dereferenced immediately, so a null notification throws before anything
        /// is deleted.
        /// </summary>
        public void HandleDeleteNotification(DalvirenNotification dalvirenNotification)
        {
            DalvirenNotificationManager.Instance.DeleteNotification(dalvirenNotification.NotificationId);
            LoadNotifications();
        }

        public void HandleClearAllNotifications()
        {
            DalvirenNotificationManager.Instance.ClearAllNotifications();
            LstNotifications = new List<DalvirenNotification>();
            ViewInteraction?.DidReceiveSuccess(this);
        }

        /// <summary>
        /// Looks up the reservation by the notification's PmsId. Only a check-out alert with a
        /// found reservation has a side effect: it stores that reservation's confirmation number
        /// under the selected-reservation preference key. Every type returns the looked-up
        /// reservation, which may be null.
        /// </summary>
        public CurrentReservation GetCurrentReservation(DalvirenNotification dalvirenNotification)
        {
            var currentReservation = DalvirenNotificationManager.Instance.GetCurrentReservation(dalvirenNotification.PmsId);
            switch (dalvirenNotification.DalvirenNotificationType)
            {
                case NotificationType.CheckOutAlert:
                    if (currentReservation != null)
                        SaveToPreferences("selectedCurrentReservationKey", currentReservation?.ConfirmationNumber);
                    break;

                case NotificationType.CheckInAlert:

                    break;

                case NotificationType.RequestService:

                    break;

                case NotificationType.ReportDefect:
                    break;

                case NotificationType.Broadcast:
                    break;

                case NotificationType.PreArrivalProcess:
                    break;

                case NotificationType.PersonalChat:
                    break;

                case NotificationType.SocialWall:
                    break;

                case NotificationType.GuestSatisfactionSurvey:
                    break;
                default:
                    break;
            }

            return currentReservation;
        }

        public void ShowNotificationExpiredMessage()
        {            
            ShowMessageWithOneHandler(Language.Error_Notification_Heading, Language.Error_Notification_Description, Language.Go_green_ok, null);
        }
        #endregion
    }
    public class RoomPreferenceCategory
    {        
        public string CategoryTitle { get; set; }
        public RoomPreferenceType PreferenceType { get; set; }
        public List<RoomPreference> LstRoomPreference { get; set; }
        /// <summary>
        /// Compares the stored value with the Id of the first preference marked selected, using a
        /// case-sensitive check. For example, a stored "King" against a selected Id "king" reports
        /// a change, even though RoomPreference matched them. A null list or no selected item
        /// compares against null.
        /// </summary>
        internal bool ValueChanged
        {            
            get { return SelectedValue != LstRoomPreference?.Find(preference => preference.IsSelected)?.Id; }
        }
        public string SelectedValue { get; set; }
        public RoomPreferenceCategory(string title, RoomPreferenceType type, List<RoomPreference> list, string selectedValue)
        {
            CategoryTitle = title;
            PreferenceType = type;
            LstRoomPreference = list;            
            SelectedValue = selectedValue;
        }
    }
    public class RoomPreference
    {
        public string Id { get; set; }
        public string Title { get; set; }
        public bool IsSelected { get; set; }
        public RoomPreference(string prefId, string title, string selectedValue)
        {
            Id = prefId;
            Title = title;
            // Matching ignores case, and a null selectedValue never selects. For example, Id
            // "KING" with selectedValue "king" gives true.
            IsSelected = selectedValue != null && Id?.ToLower() == selectedValue.ToLower();
        }        
    }
}
