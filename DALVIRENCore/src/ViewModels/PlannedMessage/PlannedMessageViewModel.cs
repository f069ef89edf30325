/*
 * Fetches the current planned announcement for the app language and device UTC offset, adding the
 * member id, token and upcoming reservations when a user is signed in. Each fetched message is
 * checked against the list stored under "plannedMessage" to decide whether it may be shown, and
 * the outcome goes to the interaction callback. The learn-more and dismiss handlers write the
 * message's dismissed flag back into that same stored list, which later fetches read.
 */
using System;
using System.Collections.Generic;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.Services.ReservationService;
using DALVIREN.Core.ViewModels.Base;
using Newtonsoft.Json;
using TinyIoC;

namespace DALVIREN.Core.ViewModels.PlannedMessage
{
    /// <summary>
    /// Planned message view model.
    /// </summary>
    public class PlannedMessageViewModel : BaseViewModel<LangPlannedMessage>
    {
        /// <summary>
        /// The reservation service.
        /// </summary>
        IReservationService _service;

        /// <summary>
        /// The planned message interaction.
        /// </summary>
        IPlannedMessageInteraction Interaction;

        /// <summary>
        /// Initializes a new instance of the <see cref="T:DALVIREN.Core.ViewModels.PlannedMessage.PlannedMessageViewModel"/> class.
        /// </summary>
        /// <param name="interaction">Interaction.</param>
        public PlannedMessageViewModel(IPlannedMessageInteraction interaction)
        {
            Interaction = interaction;
            // Registers the default reservation service only when the shared container has none.
            if (!TinyIoCContainer.Current.CanResolve<IReservationService>())
            {
                TinyIoCContainer.Current.Register<IReservationService, ReservationService>();
            }

            _service = TinyIoCContainer.Current.Resolve<IReservationService>();
        }

        /// <summary>
        /// Gets the planned messages async.
        /// </summary>
        /// <returns>The planned messages async.</returns>
        public async System.Threading.Tasks.Task<bool> GetPlannedMessagesAsync()
        {
            // Returns true whenever the service call succeeds, even if the response Status is
            // false. The message is flagged showable only when Status is true and
            // ValidateAnnouncement allows it. Offline it returns false without calling the
            // interaction; an exception reports false along with whatever response had been
            // parsed.
            bool isSuccess = false;
            PlannedMessageResponse response = null;
            bool canShowAnnouncement = false;
            if (!DalvirenConnectivityHelper.Current.IsNetworkAvailable)
            {
                return isSuccess;
            }
            try
            {
                PlannedMessageRequest parms = new PlannedMessageRequest();
                parms.Language = CopyWriteHelper.Instance().CurrentLanguage;
                parms.DeviceTimeZone = GetDeviceTimeZone();
                if (User != null)
                {
                    parms.MemberId = User.profile?.memberId;
                    parms.Reservations = new List<ReservationDetail>();
                    parms.Token = User.token;
                    var reservations = PreferenceDataHelper.Instance.GetUpcomingReservations();
                    // A missing stored reservation list is treated as empty, so the request still
                    // carries an empty Reservations list.
                    foreach (var reservation in reservations ?? new List<Models.Reservation>())
                    {
                        parms.Reservations.Add(new ReservationDetail
                        {
                            PropertyId = reservation.PropertyCode,
                            ReservationId = reservation.PmsResId,
                            ReservationStatus = reservation.ReservationStatus
                        });
                    }
                }
                var objRes = await _service.GetPlannedMessageAsync(parms);
                if (objRes?.IsSuccess == true)
                {
                    isSuccess = true;
                    response = JsonConvert.DeserializeObject<PlannedMessageResponse>(objRes.ResponseMessage);
                    if (response?.Status == true)
                    {
                        canShowAnnouncement = ValidateAnnouncement(response, false);
                        if (response != null) response.CanShowMessage = canShowAnnouncement;
                    }
                }
                // The callback receives the parsed response, which may be null, even when the
                // message is not to be shown.
                Interaction?.PlannedMessageResult(canShowAnnouncement, response);
                return isSuccess;
            }
            catch (Exception _e)
            {
                CommonUtility.ReportLog(_e, "GetPlannedMessagesAsync");
                Interaction?.PlannedMessageResult(false, response);
                return isSuccess;
            }
        }

        /// <summary>
        /// Gets the device time zone.
        /// </summary>
        /// <returns>The device time zone.</returns>
        private string GetDeviceTimeZone()
        {
            // BaseUtcOffset ignores daylight saving. TimeSpan formatting gives "08:00:00" for
            // UTC+8, which gets a leading plus to become "+08:00:00"; negative offsets such as
            // "-05:00:00" already carry a minus. An offset under one hour, such as +00:30, has
            // Hours 0 and stays unsigned.
            var timeZone = System.TimeZoneInfo.Local?.BaseUtcOffset.ToString() ?? "";
            if (System.TimeZoneInfo.Local?.BaseUtcOffset.Hours > 0 && !timeZone.Contains('+'))
            {
                timeZone = "+" + timeZone;
            }
            return timeZone;
        }

        /// <summary>
        /// Validates the announcement.
        /// </summary>
        /// <returns><c>true</c>, if announcement was validated, <c>false</c> otherwise.</returns>
        /// <param name="userClicked">If set to <c>true</c> user clicked.</param>
        private bool ValidateAnnouncement(PlannedMessageResponse messageResponse, bool userClicked)
        {
            // Decides visibility from the stored list. An empty store saves this message alone and
            // shows it, and an unknown id is appended and shown. On a fetch, a known id keeps its
            // stored dismissed state, replaces the stored copy and is shown only if not dismissed.
            // On a user click, a known id only copies the incoming dismissed flag onto the stored
            // entry and returns false.
            bool canShowAnnouncement = false;
            if(messageResponse == null)
            {
                return canShowAnnouncement;
            }
            var messageRead = PreferenceDataHelper.Instance.GetStringFor("plannedMessage");
            if (String.IsNullOrEmpty(messageRead))
            {
                SaveAnnouncement(new List<PlannedMessageResponse> { messageResponse });
                canShowAnnouncement = true;
                return canShowAnnouncement;
            }
            var existingMessages = JsonConvert.DeserializeObject<List<PlannedMessageResponse>>(messageRead);
            // A stored value that parses to an empty or null list is neither updated nor saved,
            // and the message is not shown.
            if (existingMessages?.Count > 0)
            {
                var indx = existingMessages.FindIndex(msg => msg.Id == messageResponse.Id);
                if (indx == -1)
                {
                    existingMessages.Add(messageResponse);
                    canShowAnnouncement = true;
                }
                else if (userClicked == false)
                {
                    if (existingMessages[indx].IsDismissed)
                    {
                        messageResponse.IsDismissed = true;
                    }
                    else
                    {
                        canShowAnnouncement = true;
                    }
                    // The fresh server copy replaces the stored one, so new content is kept while
                    // the dismissed flag carries over.
                    existingMessages[indx] = messageResponse;
                }
                else
                {
                    existingMessages[indx].IsDismissed = messageResponse.IsDismissed;
                }
                SaveAnnouncement(existingMessages);
            }
            return canShowAnnouncement;
        }

        /// <summary>
        /// Saves the announcement.
        /// </summary>
        /// <param name="messages">Messages.</param>
        private void SaveAnnouncement(List<PlannedMessageResponse> messages)
        {
            // The whole stored list is overwritten on each save.
            PreferenceDataHelper.Instance.SetObjectKey("plannedMessage", messages);
            DALVIRENLoger.WriteLine("Saved Messages:\n"+messages.ToJson());
        }

        /// <summary>
        /// Learns the more clicked.
        /// </summary>
        /// <param name="message">Message.</param>
        public void LearnMoreClicked(PlannedMessageResponse message)
        {
            // Stores the message's current IsDismissed on its stored entry, or appends the message
            // if its id is not stored yet.
            ValidateAnnouncement(message, true);
        }

        /// <summary>
        /// Dismisses the clicked.
        /// </summary>
        /// <param name="message">Message.</param>
        public void DismissClicked(PlannedMessageResponse message)
        {
            // Behaves the same as LearnMoreClicked: the stored entry takes whatever IsDismissed
            // value the message carries at call time.
            ValidateAnnouncement(message, true);
        }
    }
}
