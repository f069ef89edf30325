/*
 * Manages the guest list of one upcoming reservation: guests are added or removed through a remote
 * edit-guest call, and each successful change is copied into the locally stored reservations and
 * published. The constructor assigns UpcomingReservation, whose setter picks the matching
 * apartment detail and takes over the reservation's guest list. AddGuest and RemoveGuest each
 * build a single GuestInput and send it through AddOrRemoveGuest. Only a "Success" status lets
 * them change LstGuests and call UpdateLocalReservationData. The confirmation dialogs and the
 * email check are separate methods, kept apart from the network calls.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Messenger;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Core.Models.Inpute;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.ViewModels.Base;
using DALVIREN.Helper;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;


namespace DALVIREN.Core.ViewModels.ReservationModule
{
    public class EditGuestViewModel : BaseViewModel<LangReservation>
    {
        #region
        public CurrentReservation _upcomingReservation;
        private List<Guest> _lstGuests = null;
        
        #endregion

        #region Public Properties
        
        /// <summary>
        /// Compares the guest count with the apartment's occupant limit converted to Int16. For
        /// example, a limit of 4 with 4 guests listed gives 4 &gt;= 4, so this is true and AddGuest
        /// returns null. If LstGuests is null, the lifted comparison yields false.
        /// </summary>
        public bool CanShowMaxOcuupencyFilled { get { return (LstGuests?.Count >= (Convert.ToInt16(_upcomingReservation?.ApartmentMaxOccupants, CultureInfo.InvariantCulture))); } }

        public ApartmentDetail apartmentDetail { get; set; }

        public CurrentReservation UpcomingReservation
        {
            get
            {
                return _upcomingReservation;
            }
            set
            {
                // A null assignment is ignored, so the previous reservation, apartment detail and
                // guest list stay in place.
                if (value != null)
                {
                    _upcomingReservation = value;
                    // Find returns the first apartment detail whose type equals the reservation's
                    // type, or null when none matches.
                    apartmentDetail = _upcomingReservation.PropertyDetails.ApartmentDetails.Find(x => x.ApartmentType == _upcomingReservation.ApartmentType);
                    LstGuests = _upcomingReservation.Guests;
               }
            }
        }

        public List<Guest> LstGuests
        {
            get
            {
                return _lstGuests;
            }
            set
            {
                // Null is ignored here as well, so a reservation whose Guests is null leaves the
                // earlier list in place.
                if (value != null)
                {
                    _lstGuests = value;
                }
            }
        }
        #endregion

        #region Constructors
        public EditGuestViewModel(CurrentReservation upcomingReservation)
        {
            UpcomingReservation = upcomingReservation;
        }
 
        #endregion

        #region ViewLyfe Cycle
        public override void ViewDidLoad()
        {
            base.ViewDidLoad();
        }

        #endregion

        #region User Action
        /// <summary>
        /// No handler is given for the first choice. completionHandler is passed after the null, in
        /// the same position as the "yes" label.
        /// </summary>
        public void ConfirmToGoBack(Action completionHandler)
        {
            ShowMessageWithTwoHandler(Language.Account_details_deactivate_account_are_you_sure_message,
                                      Language.Add_guest_details_discard_popup_message,
                                      Language.Add_guest_confirm_go_back_popup_no, Language.Add_guest_confirm_go_back_popup_yes,
                                      null,
                                      completionHandler
                                     );
        }

        public void ConfirmRemoveGuest(Action completionHandler)
        {
            ShowMessageWithTwoHandler(Language.Account_details_deactivate_account_are_you_sure_message,
                                      Language.Add_guest_details_remove_guest_popup_message,
                                      Language.AddGuest_no_do_not_please_proceed, Language.AddGuest_yes_please_proceed,
                                      null,
                                      completionHandler
                                     );
        }
        
        /// <summary>
        /// The guest is identified by RmsMemberId. When the call does not report success, the local
        /// list and stored data are left untouched and the response, possibly null, is returned
        /// unchanged.
        /// </summary>
        public async Task<EditGuestResponse> RemoveGuest(Guest aGuest)
        {
            GuestInput vGuest = new GuestInput();
            vGuest.FirstName = aGuest.FirstName;
            vGuest.EmailAddress = aGuest.Email;
            vGuest.LastName = aGuest.LastName;
            vGuest.RmsMemberId = aGuest.RmsMemberId;
            vGuest.Action = "remove";

            var removeResposne = await AddOrRemoveGuest(vGuest);
            if ((removeResposne != null) && (removeResposne.Status == "Success"))
            {
                // RemoveAll drops every entry with that member id, not only the first.
                LstGuests.RemoveAll(x => x.RmsMemberId == vGuest.RmsMemberId);
                UpdateLocalReservationData();
            }
            return removeResposne;
        }

        public async Task<EditGuestResponse> AddGuest(string aFirstName, string aLastName, string aEmailAddress)
        {
            // When the list is already full, no request is sent and null is returned.
            if (CanShowMaxOcuupencyFilled)
            {
                return null;
            }
            GuestInput vGuestInput = new GuestInput();
            vGuestInput.Action = "add";
            vGuestInput.FirstName = aFirstName;
            vGuestInput.EmailAddress = aEmailAddress;
            vGuestInput.LastName = aLastName;
            // A new guest has no member id yet. The id assigned by the service is taken from the
            // response below.
            vGuestInput.RmsMemberId = string.Empty;

            var response = await AddOrRemoveGuest(vGuestInput);
            if ((response != null ) && (response.Status == "Success"))
            {
                Guest vguest = new Guest();
                vguest.FirstName = aFirstName;
                vguest.LastName = aLastName;
                vguest.Email = aEmailAddress;
                vguest.RmsMemberId = response.RmsMemberId;
                LstGuests.Add(vguest);
                UpdateLocalReservationData();
            }
            else 
            {
                // Any response other than "Success", including null, shows the generic error here.
                ShowUnexpectedError(null);
            }
            return response;
        }

        /// <summary>
        /// Sends one guest change for the current reservation, using the user's member id and
        /// token. The raw response body is parsed into an EditGuestResponse. Any exception is
        /// reported to analytics and the log, an error is shown, and null is returned.
        /// </summary>
        public async Task<EditGuestResponse> AddOrRemoveGuest (GuestInput aGuest)
        {
            try
            {
                IsBusy = true;
                EditGuestInput vAddOrRemoveGuestDetail = new EditGuestInput();
                vAddOrRemoveGuestDetail.MemberId = User.profile.memberId;
                // A null PMS member id is sent as an empty string.
                vAddOrRemoveGuestDetail.PmsMemberId = string.IsNullOrEmpty(UpcomingReservation.PmsMemberID) ? "" : UpcomingReservation.PmsMemberID;
                vAddOrRemoveGuestDetail.PmsId = UpcomingReservation.PmsResId.ToString();
                vAddOrRemoveGuestDetail.PropertyCode = UpcomingReservation.PropertyCode;
                vAddOrRemoveGuestDetail.Guests.Add(aGuest);
                var resultResponse = await APIHelper.GetInstance().RestService.EditGuest(vAddOrRemoveGuestDetail, User.token);

               // Parse errors are routed to HandleDeserializationError through the serializer
               // settings.
               EditGuestResponse vEditGuestResponse = JsonConvert.DeserializeObject
                                            <EditGuestResponse>(resultResponse.ResponseMessage, new JsonSerializerSettings
                                            {
                                                Error = HandleDeserializationError
                                            });
                IsBusy = false;
                return vEditGuestResponse;
            }
            catch (Exception exception)
            {
                CrashAnalytics(exception, new Dictionary<string, string> {
                    { "Method Name", "AddOrRemoveGuest" }
                    });
                CommonUtility.ReportLog(exception, "AddOrRemoveGuest");
                ShowUnexpectedError(null);
                return null;
            }
            finally
            {
                // Clearing IsBusy in finally ensures the busy state ends on the exception path
                // too.
                IsBusy = false;
            }
        }

        private void UpdateLocalReservationData()
        {
            var allReservations = PreferenceDataHelper.Instance.GetUpcomingReservations();
            if ((allReservations != null) && (allReservations.Count > 0))
            {
                // Skipped if no stored booking has this confirmation number, since Find returns
                // null.
                var vStoredReservation = allReservations.Find(x => x.ConfirmationNumber == UpcomingReservation.ConfirmationNumber);
                if (vStoredReservation != null)
                {
                    vStoredReservation.Guests = LstGuests;
                }
            }
            // Saving and publishing run even when no stored reservations were found or none
            // matched.
            SaveReservations(allReservations, ReservationType.Upcoming);
            // Publishes the in-memory reservation so that subscribers receive the edited guest
            // list.
            DALVIRENMessenger.GetInstance().Publish(UpcomingReservation);
        }

        public string IsValidEmail(string email)
        {
            if (LstGuests.Find(x => x.Email == email) != null) {
                return "Duplicate Mail";
            }
            if (!(ValidationHelper.GetInstance().ValidationService.IsValidEmail(email) == true)) {
                return "Invalid Mail";
            }
            return string.Empty;
        }


        public void ShowSuccessMesssage()
        {
            // Shows a single-button confirmation after a guest is added. No handler is attached.
            ShowMessageWithOneHandler(Language.Add_guest_details2_add_details, Language.Guest_added_successfully, Language.Go_green_ok, null);
        }
        #endregion

    } 
}
