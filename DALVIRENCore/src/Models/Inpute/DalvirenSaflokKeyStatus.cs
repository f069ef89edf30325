/*
 * Keeps a record of Saflok mobile key outcomes per reservation and builds the user-facing key
 * notification text from it. Everything is stored in preferences as JSON text under three keys:
 * reservations whose key was issued, reservations whose issue failed, and per-reservation
 * notification statuses. A fourth key holds a single registration-failure flag. Each method reads
 * the lists it needs, changes them in memory and writes them back. Results are reported through
 * UpdateAllSaflokLists and the notification-sent flags. The message builders then read those
 * flags, so only reservations not yet notified appear in a message.
 */
using System;
using System.Collections.Generic;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models.CopyWrite;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace DALVIREN.Core.Models.Inpute
{
    /// <summary>
    /// A single shared instance is reached through Current. All list state lives in preferences
    /// rather than in fields, so any instance reads and writes the same stored data.
    /// </summary>
    public class DalvirenSaflokKeyStatus
    {
        /// <summary>
        /// The constructor sets this to an empty list.
        /// </summary>
        public List<string> SdkKeysList;

        /// <summary>
        /// The backing instance for Current. It is created on first read when null.
        /// </summary>
        private static DalvirenSaflokKeyStatus _current;

        private DalvirenSaflokKeyStatus()
        {
            SdkKeysList = new List<string>();
        }

        /// <summary>
        /// Lazily creates the instance on first read. Assigning null makes the next read create a
        /// fresh instance with an empty SdkKeysList.
        /// </summary>
        public static DalvirenSaflokKeyStatus Current
        {
            get
            {
                if (_current == null)
                {
                    _current = new DalvirenSaflokKeyStatus();
                }

                return _current;
            }
            set => _current = value;
        }


        /// <summary>
        /// Updates the stored Saflok lists after a key issue attempt
        /// 
        /// 1)Update List ExistingKey Reservations
        /// 2)Update List FailureIssueKeyReservation
        /// 3)Notification Message List
        /// </summary>
        public void UpdateAllSaflokLists(CurrentReservation currentReservation, bool isKeyIssued)
        {
            // The branch adds the reservation to exactly one of the success or failure lists and
            // leaves the other list as it was. The notification list is updated in both cases.
            if (isKeyIssued)
            {
                //Update List ExistingKey Reservations
                AddToSuccessIssuedKeyList(currentReservation); 
            }
            else
            {
                //Update List FailureIssueKeyReservation
                AddToFailureIssuedKeyList(currentReservation);
            }


            //Notification Message List
            UpdateNotificationReservationsList(currentReservation, isKeyIssued);
        }

        /// <summary>
        /// Keeps one notification entry per PmsResId. A new reservation gets an entry with the
        /// issue result and a sent flag of false. An existing entry only changes when a failure
        /// turns into a success. Example: an entry {success false, sent true} followed by a
        /// successful issue becomes {success true, sent false}, so the success can be notified
        /// again. A later failure never downgrades a success entry.
        /// </summary>
        public void UpdateNotificationReservationsList(CurrentReservation currentReservation, bool isKeyIssued)
        {
            // Deserialization errors are logged and marked handled by
            // HandleDeserializationNewtonsoftError. A null result is covered by the else branch,
            // which starts a new list.
            var selectedReservaionsList = JsonConvert.DeserializeObject<List<DalvirenSaflokKeyNotificationStatus>>(
                PreferenceDataHelper.Instance.GetStringFor("SafflokReservationNotificationSentList"),
                new JsonSerializerSettings
                {
                    Error = HandleDeserializationNewtonsoftError
                });

            if (selectedReservaionsList != null)
            {
                if (selectedReservaionsList?.Find(x => x.CurrentReservation.PmsResId.Equals(currentReservation.PmsResId)) == null)
                {
                    var notificationReservationStatus = new DalvirenSaflokKeyNotificationStatus(currentReservation, isKeyIssued, false);
                    selectedReservaionsList.Add(notificationReservationStatus);
                }
                else
                {
                    // Repeats the lookup from the condition above to get the matching entry
                    // itself.
                    var reservation=selectedReservaionsList?.Find(x => x.CurrentReservation.PmsResId.Equals(currentReservation.PmsResId));
                    if (reservation != null && !reservation.IsIssueKeySuccess && isKeyIssued)
                    {
                        reservation.IsIssueKeySuccess = true;
                        reservation.IsNotificationSent = false;
                    }
                }
            }
            else
            {
                selectedReservaionsList = new List<DalvirenSaflokKeyNotificationStatus>();
                var notificationReservationStatus = new DalvirenSaflokKeyNotificationStatus(currentReservation, isKeyIssued,false);
                selectedReservaionsList.Add(notificationReservationStatus);
            }
            // The whole list is rewritten after every call, including when nothing changed.
            PreferenceDataHelper.Instance.SetStringFor("SafflokReservationNotificationSentList",
                JsonConvert.SerializeObject(selectedReservaionsList));
        }

        /// <summary>
        /// Removes the reservation from all three stored lists, so a modified reservation is
        /// treated as if no issue attempt had been recorded. Only the first entry matching PmsResId
        /// is removed from each list.
        /// </summary>
        public void UpdateNotificationReservationsListAfterModifyReservation(CurrentReservation currentReservation)
        {
            #region KeyExistInSdkReservations

            // Reads the issued-key list, which AddToSuccessIssuedKeyList fills.
            var selectedIssuedKeyReservaionsList = JsonConvert.DeserializeObject<List<CurrentReservation>>(
                       PreferenceDataHelper.Instance.GetStringFor("SafflokKeyExistInSdkReservations"),
                       new JsonSerializerSettings
                       {
                           Error = HandleDeserializationNewtonsoftError
                       });

            if (selectedIssuedKeyReservaionsList!=null&& selectedIssuedKeyReservaionsList?.Count>0)
            {
                // FindIndex through ?. yields an int?. Inside this block the list is non-null, so
                // the cast below always has a value.
                var reservationIndex = selectedIssuedKeyReservaionsList?.FindIndex(x => x?.PmsResId.Equals(currentReservation?.PmsResId) ?? false);
                if (reservationIndex!=-1)
                {
                    selectedIssuedKeyReservaionsList.RemoveAt((int)reservationIndex);
                }
            }
            // This runs even when the list is null, and SerializeObject(null) stores the JSON text
            // null. That value reads back as a null list.
            PreferenceDataHelper.Instance.SetStringFor("SafflokKeyExistInSdkReservations",
                JsonConvert.SerializeObject(selectedIssuedKeyReservaionsList));

            #endregion

            #region SafflokAddressDetailsSdkFailure

            var selectedFailureKeyReservaionsList = JsonConvert.DeserializeObject<List<CurrentReservation>>(
                      PreferenceDataHelper.Instance.GetStringFor("SafflokIssueMobileKeyFailure"),
                      new JsonSerializerSettings
                      {
                          Error = HandleDeserializationNewtonsoftError
                      });

            if (selectedFailureKeyReservaionsList!=null && selectedFailureKeyReservaionsList?.Count>0)
            {
                var reservationIndex = selectedFailureKeyReservaionsList?.FindIndex(x => x?.PmsResId.Equals(currentReservation?.PmsResId) ?? false);
                if(reservationIndex!=-1)
                {
                    selectedFailureKeyReservaionsList.RemoveAt((int)reservationIndex);
                }
            }
            PreferenceDataHelper.Instance.SetStringFor("SafflokIssueMobileKeyFailure",
                JsonConvert.SerializeObject(selectedFailureKeyReservaionsList));
            #endregion

            #region Notification

            var notificationReservaionsList = JsonConvert.DeserializeObject<List<DalvirenSaflokKeyNotificationStatus>>(
                  PreferenceDataHelper.Instance.GetStringFor("SafflokReservationNotificationSentList"),
                  new JsonSerializerSettings
                  {
                      Error = HandleDeserializationNewtonsoftError
                  });

            if (notificationReservaionsList!=null && notificationReservaionsList?.Count>0)
            {
                // Matching is by PmsResId, the same key UpdateNotificationReservationsList uses to
                // add entries.
                var reservationIndex = notificationReservaionsList?.FindIndex(x => x.CurrentReservation.PmsResId.Equals(currentReservation.PmsResId));
                if (reservationIndex != -1)
                {
                    notificationReservaionsList.RemoveAt((int)reservationIndex);
                }
            }
            PreferenceDataHelper.Instance.SetStringFor("SafflokReservationNotificationSentList",
                JsonConvert.SerializeObject(notificationReservaionsList));
            #endregion
        }
        /// <summary>
        /// Classifies each issued-key reservation not yet notified. If its PmsResId appears in
        /// saffloksdkKeysList it counts as a success, otherwise as a failure. Room numbers are
        /// joined with commas into one localized message. Returns null when no reservation
        /// qualifies, so null means there is nothing to show. The sent flags are not changed here;
        /// UpdateNotificationSentStatus is the method that sets them.
        /// </summary>
        public DalvirenSaflokNotificationOutputStatus GetKeysNotificationMessage(List<string> saffloksdkKeysList)
        {
            var successRooms = "";
            var failurerooms = "";

            var copywrites = CopyWriteHelper.Instance().LanguageData<LangReservation>();
            var notificationSaflokStatus = new DalvirenSaflokNotificationOutputStatus();
            var selectedIssuedKeyReservaionsList = JsonConvert.DeserializeObject<List<CurrentReservation>>(
                       PreferenceDataHelper.Instance.GetStringFor("SafflokKeyExistInSdkReservations"),
                       new JsonSerializerSettings
                       {
                           Error = HandleDeserializationNewtonsoftError
                       });
            if (selectedIssuedKeyReservaionsList!=null)
            {
                foreach (var selectedreservation in selectedIssuedKeyReservaionsList)
                {
                    // If saffloksdkKeysList is null, Find is skipped and the comparison with null
                    // is true. Every reservation then falls into the failure branch.
                    if (saffloksdkKeysList?.Find(x => x == selectedreservation.PmsResId) == null)
                    {

                        // GetNotificationStatusForCurrentSelectedReservation re-reads the
                        // notification list from preferences for each reservation. A reservation
                        // with no notification entry counts as not yet notified.
                        if (GetNotificationStatusForCurrentSelectedReservation(selectedreservation) == false)
                        {
                            #region Notification Message - failure

                            // Builds a comma-separated room list with no spaces. Example: rooms
                            // 101 then 205 give "101,205".
                            failurerooms += string.IsNullOrEmpty(failurerooms)
                                ? selectedreservation.RoomNumber
                                : "," + selectedreservation.RoomNumber;
                            notificationSaflokStatus.ReservationsKeysFailureList.Add(selectedreservation.PmsResId);

                            #endregion
                        }



                    }
                    else
                    {

                        if (GetNotificationStatusForCurrentSelectedReservation(selectedreservation) == false)
                        {
                            #region Notification Message - success

                            successRooms += string.IsNullOrEmpty(successRooms)
                            ? selectedreservation.RoomNumber
                            : "," + selectedreservation.RoomNumber;

                            notificationSaflokStatus.ReservationsKeysSuccessList.Add(selectedreservation.PmsResId);


                            #endregion
                        }

                    }
                }
            }


            var successKeyMessage = "";
            var failureKeyMessage = "";
            var saflokMessage = "";

            // The template is chosen by how many reservations are stored, not by how many rooms
            // made it into the message. Example: three stored reservations with one pending room
            // still use the multi-room texts. A null list goes to the else branch, but both room
            // strings are then empty, so the result is null.
            if (selectedIssuedKeyReservaionsList?.Count==1)
            {
                successKeyMessage = string.Format(copywrites.Saflock_Keys_Available_for_single_room, successRooms);
                failureKeyMessage = string.Format(copywrites.Saflock_Keys_Not_available_for_single_room, failurerooms);
                saflokMessage += string.IsNullOrEmpty(successRooms) ? "" : successKeyMessage;
                saflokMessage += string.IsNullOrEmpty(failurerooms)
                    ? ""
                    : failureKeyMessage + copywrites.Saflock_Retry_or_Contact_Front_Desk;
            }
            else
            {
                successKeyMessage = string.Format(copywrites.Saflock_Keys_Available_for_multi_rooms, successRooms);
                failureKeyMessage = string.Format(copywrites.Saflock_Keys_Not_available_for_multi_rooms, failurerooms);
                // Only the multi-room success text gets the preferred-room suffix. Any failure
                // text is always followed by the retry-or-contact text.
                saflokMessage += string.IsNullOrEmpty(successRooms) ? "" : successKeyMessage+ copywrites.Saflock_Switch_to_Preferred_Room;
                saflokMessage += string.IsNullOrEmpty(failurerooms)
                    ? ""
                    : failureKeyMessage + copywrites.Saflock_Retry_or_Contact_Front_Desk;
            }


            if (string.IsNullOrEmpty(saflokMessage))
            {
                return null;
            }
            else
            {
                notificationSaflokStatus.NotificationSaflokMessage = saflokMessage;
                return notificationSaflokStatus;
            }


        }
 
        /// <summary>
        /// Returns true when the reservation is absent from the issued-key list, or when that list
        /// is null or empty. It returns false only when an entry with the same PmsResId is found.
        /// </summary>
        public bool KeyIsExisting(CurrentReservation reservation)
        {
            var isKeyMissing = false;
            var existingReservationskeyList = JsonConvert.DeserializeObject<List<CurrentReservation>>(
                PreferenceDataHelper.Instance.GetStringFor("SafflokKeyExistInSdkReservations"),
                new JsonSerializerSettings
                {
                    Error = HandleDeserializationNewtonsoftError
                });
            if(existingReservationskeyList != null && existingReservationskeyList?.Count >0)
            {
                if (existingReservationskeyList?.Find(x => x?.PmsResId.Equals(reservation?.PmsResId) ?? false) == null)
                {
                    isKeyMissing = true;
                }
            }
            else if(existingReservationskeyList == null || existingReservationskeyList?.Count==0 )
            {
                isKeyMissing= true;
            }
            return isKeyMissing;
        }
        /// <summary>
        /// Adds the reservation to the issued-key list unless its PmsResId is already there. A null
        /// or empty stored list is replaced by a new list holding just this reservation.
        /// </summary>
        private void AddToSuccessIssuedKeyList(CurrentReservation reservation)
        {
            var selectedReservaionsList = JsonConvert.DeserializeObject<List<CurrentReservation>>(
                       PreferenceDataHelper.Instance.GetStringFor("SafflokKeyExistInSdkReservations"),
                       new JsonSerializerSettings
                       {
                           Error = HandleDeserializationNewtonsoftError
                       });

            if (selectedReservaionsList!=null && selectedReservaionsList?.Count>0)
            {
                if (selectedReservaionsList?.Find(x => x?.PmsResId.Equals(reservation?.PmsResId) ?? false) == null)
                {
                    selectedReservaionsList.Add(reservation);
                }
            }
            else
            {
                selectedReservaionsList = new List<CurrentReservation>();
                selectedReservaionsList.Add(reservation);
            }
            PreferenceDataHelper.Instance.SetStringFor("SafflokKeyExistInSdkReservations",
                JsonConvert.SerializeObject(selectedReservaionsList));
        }
        /// <summary>
        /// Same pattern as AddToSuccessIssuedKeyList, but for the failure list. An empty stored
        /// list takes the first branch, and the reservation is appended to it.
        /// </summary>
        private void AddToFailureIssuedKeyList(CurrentReservation reservation)
        {
            var selectedFailureReservaionsList = JsonConvert.DeserializeObject<List<CurrentReservation>>(
                      PreferenceDataHelper.Instance.GetStringFor("SafflokIssueMobileKeyFailure"),
                      new JsonSerializerSettings
                      {
                          Error = HandleDeserializationNewtonsoftError
                      });

            if (selectedFailureReservaionsList!=null)
            {
                if (selectedFailureReservaionsList.Find(x => x?.PmsResId.Equals(reservation?.PmsResId) ?? false) == null)
                {
                    selectedFailureReservaionsList.Add(reservation);
                }
            }
            else
            {
                selectedFailureReservaionsList = new List<CurrentReservation>();
                selectedFailureReservaionsList.Add(reservation);
            }

            PreferenceDataHelper.Instance.SetStringFor("SafflokIssueMobileKeyFailure",
                JsonConvert.SerializeObject(selectedFailureReservaionsList));

        }


        /// <summary>
        /// Looks up the failure list by PmsResId. A null or unreadable stored list gives false.
        /// </summary>
        public bool IsConfirmationNumberPresentInFailureList(CurrentReservation reservation)
        {
            
            var selectedFailureReservaionsList = JsonConvert.DeserializeObject<List<CurrentReservation>>(
                      PreferenceDataHelper.Instance.GetStringFor("SafflokIssueMobileKeyFailure"),
                      new JsonSerializerSettings
                      {
                          Error = HandleDeserializationNewtonsoftError
                      });

            if (selectedFailureReservaionsList != null && selectedFailureReservaionsList.Find(x => x?.PmsResId.Equals(reservation?.PmsResId) ?? false)!=null)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Every JSON read in this class uses this handler. Setting Handled stops the error from
        /// being thrown to the caller, so the read returns whatever Newtonsoft produced, which may
        /// be null.
        /// </summary>
        public void HandleDeserializationNewtonsoftError(object sender, ErrorEventArgs errorArgs)
        {
            var currentError = errorArgs.ErrorContext.Error.Message;

            DALVIRENLoger.Write("HandleDeserializationNewtonsoftError ===== "+currentError, false);


            //Handle Error here
            errorArgs.ErrorContext.Handled = true;
        }
        /// <summary>
        /// Returns IsNotificationSent of the first entry matching the reservation's PmsResId.
        /// Returns false when the stored list is null or has no match.
        /// </summary>
        private bool GetNotificationStatusForCurrentSelectedReservation(CurrentReservation currentReservation)
        {
            var selectedReservaionsList = JsonConvert.DeserializeObject<List<DalvirenSaflokKeyNotificationStatus>>(
                       PreferenceDataHelper.Instance.GetStringFor("SafflokReservationNotificationSentList"),
                       new JsonSerializerSettings
                       {
                           Error = HandleDeserializationNewtonsoftError
                       });

            if (selectedReservaionsList?.Find(x => x.CurrentReservation.PmsResId.Equals(currentReservation.PmsResId)) != null)
            {

                return (selectedReservaionsList?.Find(x => x.CurrentReservation.PmsResId.Equals(currentReservation.PmsResId))).IsNotificationSent;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Collects notification entries whose issue failed and which are not yet notified, and
        /// joins their room numbers with " ,". Like GetKeysNotificationMessage, it leaves the sent
        /// flags unchanged and returns null when no entry qualifies.
        /// </summary>
        public DalvirenSaflokNotificationOutputStatus GetIssueMobileKeyFailureList()
        {
            var selectedReservaionsList = JsonConvert.DeserializeObject<List<DalvirenSaflokKeyNotificationStatus>>(
                PreferenceDataHelper.Instance.GetStringFor("SafflokReservationNotificationSentList"),
                new JsonSerializerSettings
                {
                    Error = HandleDeserializationNewtonsoftError
                });
            var copywrites = CopyWriteHelper.Instance().LanguageData<LangReservation>();
            var failurerooms = "";
            var notificationSaflokStatus = new DalvirenSaflokNotificationOutputStatus();
            if (selectedReservaionsList!=null)
            {
                foreach (var selectedreservation in selectedReservaionsList)
                {
                    if (!selectedreservation.IsIssueKeySuccess && !selectedreservation.IsNotificationSent)
                    {
                        notificationSaflokStatus.ReservationsIssueKeyFailureList.Add(selectedreservation
                            .CurrentReservation.PmsResId);
                        failurerooms += string.IsNullOrEmpty(failurerooms)
                            ? selectedreservation.CurrentReservation.RoomNumber
                            : " ," + selectedreservation.CurrentReservation.RoomNumber;
                    }

                }
            }
           
            // The multi-room template is chosen by whether the joined text contains a comma. The +
            // binds inside the last branch, so the retry text is appended only to the single-room
            // message. Example: "101" gives the single-room text plus the retry text. "101 ,102"
            // gives only the multi-room text.
            var saflokMessage = string.IsNullOrEmpty(failurerooms)
                ? ""
                : failurerooms.Contains(",")
                    ? string.Format(copywrites.Saflock_Issue_Key_Failure_multi_rooms, failurerooms)
                    : string.Format(copywrites.Saflock_Issue_Key_Failure_single_room, failurerooms) +
                      copywrites.Saflock_Retry_or_Contact_Front_Desk;



          

            if (string.IsNullOrEmpty(saflokMessage))
            {
                return null;
            }
            else
            {
                notificationSaflokStatus.NotificationSaflokMessage = saflokMessage;
                return notificationSaflokStatus;
            }
        }

        /// <summary>
        /// Sets the sent flag on the first entry whose PmsResId matches and saves the list. If
        /// nothing matches, or the stored list is null, nothing is written.
        /// </summary>
        public void UpdateNotificationSentStatus(string reservationPmsResId,bool isNotificationSent)
        {
            var selectedReservaionsList = JsonConvert.DeserializeObject<List<DalvirenSaflokKeyNotificationStatus>>(
                PreferenceDataHelper.Instance.GetStringFor("SafflokReservationNotificationSentList"),
                new JsonSerializerSettings
                {
                    Error = HandleDeserializationNewtonsoftError
                });
            if (selectedReservaionsList != null)
            {
                foreach (var reservations in selectedReservaionsList)
                {
                    if (reservations.CurrentReservation.PmsResId.Equals(reservationPmsResId))
                    {
                        reservations.IsNotificationSent = isNotificationSent;
                        PreferenceDataHelper.Instance.SetStringFor("SafflokReservationNotificationSentList",
                        JsonConvert.SerializeObject(selectedReservaionsList));
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// This only ever sets the flag to true. No method in this class clears it.
        /// </summary>
        public void UpdateRegistrationFailureNotificationStatus()
        {
            PreferenceDataHelper.Instance.SetBoolFor("SafflokRegistrationFailureMessageSent", true);
        }

        /// <summary>
        /// Reads the flag that UpdateRegistrationFailureNotificationStatus sets.
        /// </summary>
        public bool GetRegistrationFailureNotificationStatus()
        {
            return PreferenceDataHelper.Instance.GetBoolFor("SafflokRegistrationFailureMessageSent");
        }
    }
}
