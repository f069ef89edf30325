/*
 * Holds the results of a Saflok key and notification run. One class carries a message and three
 * reservation-key lists (success, failure, issue-key failure). The other pairs one reservation
 * with its issue-key and notification outcome.
 */
using System.Collections.Generic;

namespace DALVIREN.Core.Models.Inpute
{
    public class DalvirenSaflokNotificationOutputStatus
    {
        public string NotificationSaflokMessage;
        public List<string> ReservationsKeysSuccessList;
        public List<string> ReservationsKeysFailureList;
        public List<string> ReservationsIssueKeyFailureList;

        /// <summary>
        /// The lists are created here, so callers can Add to a new instance without null checks.
        /// </summary>
        public DalvirenSaflokNotificationOutputStatus()
        {
            ReservationsKeysSuccessList = new List<string>();
            ReservationsKeysFailureList = new List<string>();
            ReservationsIssueKeyFailureList = new List<string>();
        }
    }

    public class DalvirenSaflokKeyNotificationStatus
    {
        public CurrentReservation CurrentReservation;
        public bool IsNotificationSent;
        public bool IsIssueKeySuccess;

        /// <summary>
        /// The argument order differs from the field order: issueKeySuccess comes before
        /// notificationSent, so swapping the two booleans at a call site compiles but records the
        /// wrong outcome.
        /// </summary>
        public DalvirenSaflokKeyNotificationStatus(CurrentReservation reservation, bool issueKeySuccess, bool notificationSent)
        {
            CurrentReservation = reservation;
            IsIssueKeySuccess = issueKeySuccess;
            IsNotificationSent = notificationSent;
        }
    }
}
