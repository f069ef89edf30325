/*
 * Runs the guest registration form for one or more selected reservations. The constructors take
 * the view callback and the reservations, and Init reads the property's settings from FileManager.
 * GetRegistrationForm fetches and parses the form, builds its terms text and sets which sections
 * to show. The view then edits fields through UpdateListItem and checks them with ValidateModel.
 * SubmitRegistrationForm sends the values, picks the next screen from the reservation charges and
 * stores the outcome on each reservation through SaveLocalReservationStatus. Most members read
 * SelectedReservations[0], and all but GetRegistrationForm need RegistrationForm loaded first.
 */
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Messenger;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Core.Models.Inpute;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.Services.ReservationService;
using DALVIREN.Core.ViewModels.Base;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DALVIREN.Core.ViewModels.ReservationModule
{
    /// <summary>
    /// The text type argument supplies the Language strings used for titles, messages and bubble
    /// text in this view model.
    /// </summary>
    public class RegisterFormViewModel: BaseViewModel<LangReservationRegisterationForm>
    {
		/// <summary>
		/// Resolved from the TinyIoC container when the instance is created, so the service must be
		/// registered before any form view model is built.
		/// </summary>
		private IReservationService reservationService = TinyIoC.TinyIoCContainer.Current.Resolve<IReservationService>();
		IRegisterationFormViewModelInteraction ViewInteraction;
		public RegistrationForm RegistrationForm { get; set; }
		private Reservation _reservationDetail;
		/// <summary>
		/// Set only when the server returns a form in which no field is visible.
		/// </summary>
		public bool FormNotAvilable { get; set; } = false;
		public string PropertyCode { get; set; }
		public List<Reservation> SelectedReservations { get; set; }
		/// <summary>
		/// Reads FileManager again on every access rather than keeping a copy.
		/// </summary>
		public List<PropertyInformation> LocalPropertyInformations => FileManager.GetInstance().PropertyInformations;
		/// <summary>
		/// Loaded once per instance and used only by GetCountryNameFromCode to turn country codes
		/// into English names.
		/// </summary>
		private List<CountryData> LstCountries = new CommonUtility().GetCountryListData().ToList();
		/// <summary>
		/// Comes from the property's health-declaration setting in Init and stays false when the
		/// property is not found.
		/// </summary>
		public bool CanShowHealthForm = false;
		public string CollectKeyMessage;

		#region HideTermsAndCondition
		/// <summary>
		/// True only when member dashboard preferences exist and their offers contain "M". Missing
		/// preferences give false.
		/// </summary>
		public bool HideTermsAndCondition
		{
			get
			{
				var prefer = PreferenceDataHelper.Instance.GetMemberDashboardPreferences();
                if (prefer != null && prefer.offers.Contains("M"))
                {
					return true;
                }
				return false;
			}
		}
        #endregion
        #region CTOR
        /// <summary>
        /// The first reservation supplies the property code for the whole form. A null list leaves
        /// PropertyCode null, and a non-null list must hold at least one reservation.
        /// </summary>
        public RegisterFormViewModel(IRegisterationFormViewModelInteraction reservationInteraction, List<Reservation> LstReservations)
        {
            PropertyCode = LstReservations?[0]?.PropertyCode;
			SelectedReservations = LstReservations;
            ViewInteraction = reservationInteraction;
			Init();
        }
		/// <summary>
		/// Wraps the single current reservation in a one-item list so that every other member can
		/// treat both cases the same way.
		/// </summary>
		public RegisterFormViewModel(IRegisterationFormViewModelInteraction reservationInteraction, CurrentReservation currentReservation)
		{
			PropertyCode = currentReservation?.PropertyCode;
			SelectedReservations = new List<Reservation> { currentReservation };
			ViewInteraction = reservationInteraction;
			Init();
		}

		/// <summary>
		/// Runs after PropertyCode and SelectedReservations are set, because it uses both.
		/// </summary>
		private void Init()
		{
			// Matches the property by comparing the text form of its SynxisCode with PropertyCode.
			var propertyInformation = FileManager.GetInstance().PropertyInformations?.Find(x => x.PropertyDetails.SynxisCode.ToString() == PropertyCode);
			// Bubble text is chosen from the first reservation's check-in date, with one message
			// for collecting keys and another for the not-assigned case.
			CollectKeyMessage = CommonUtility.GetCheckInBubbleText(SelectedReservations?[0].CheckInDate.ToString(), Language.Upcoming_reservation_list_collect_your_keys, Language.Current_reservation_not_assigned_collect_key);

			if (propertyInformation != null)
			{
				CanShowHealthForm = propertyInformation.PropertyDetails.IsHealthDeclarationEnabled;
			}
		}
		#endregion CTOR
		public override void ViewDidLoad()
        {
            base.ViewDidLoad();
        }

        /// <summary>
        /// Returns true when a usable form is held in RegistrationForm. On false, the user sees an
        /// error and ViewInteraction.DidReceiveFailure runs once the message is closed. IsBusy is
        /// cleared in finally on every path.
        /// </summary>
        public async Task<bool> GetRegistrationForm()
        {
            try
            {
                IsBusy = true;
                RegisterFormInput input = new RegisterFormInput();
                // The PMS member id comes from the first selected reservation and the member id
                // from the signed-in user's profile.
                input.PmsMemberId = SelectedReservations[0].PmsMemberID;
                input.MemberId = this.User.profile.memberId;
                input.PropertyCode = PropertyCode;
                var response = await reservationService.GetRegistrationForm(input,this.User.token);

                // Dummy Data
                if (response.ResponseMessage == null)
                {
                    // With dummy data on, a null response message loads the local sample form.
                    // That form skips the terms text and section flags built further down.
                    if (DalvirenConfig.ShowDummyData)
                    {
                        RegistrationForm = FileManager.GetInstance().GetRegisterForm();
                        return true;
                    }
                    ShowMessageWithOkNCloseHandler(Language.Reg_form_error_title, Language.Reg_form_error_message, Language.Go_green_ok, () =>
                    {
                        ViewInteraction?.DidReceiveFailure();
                    });
                    return false;
                }
                // Parse errors go to HandleDeserializationError, so a malformed field may come
                // back as a partly filled form or null. A null form fails the visibility check
                // below.
                var responseFormModel = JsonConvert.DeserializeObject<RegistrationForm>(response.ResponseMessage, new JsonSerializerSettings { Error = HandleDeserializationError });

                // The form is accepted only if at least one field is visible. A null form, a null
                // field list or all-hidden fields count as unavailable.
                if (responseFormModel?.FieldList?.Find(x => x.IsVisible) != null)
                {
                    // The raw JSON is saved under a key for this property before any field values
                    // are changed, so the cached copy stays in server form.
                    SaveToPreferences(LocalStorageHelper.GetRegisterFormKey(PropertyCode), response.ResponseMessage);
                    RegistrationForm = responseFormModel;

                    // Needs RegistrationForm to be set first, because GetTNCText reads its English
                    // and local terms and its local language.
                    RegistrationForm.TnC = GetTNCText();
                    // Decodes the four HTML entities &quot;, &amp;, &gt; and &lt; in the joined
                    // text. The spacer's "&nbsp" is not one of them and stays as it is.
                    RegistrationForm.TnC= RegistrationForm.TnC.Replace("&quot;", "\"").Replace("&amp;","&").Replace("&gt;",">").Replace("&lt;","<");
                    // Turns the server's date values into display format and sets the section
                    // flags. It must run after RegistrationForm is assigned.
                    ProcecssRegisterForm();
                    return true;
                }else
                {
                    // Flags that no form is available, then shows the same error and failure
                    // callback as a missing response.
                    FormNotAvilable = true;
                    ShowMessageWithOkNCloseHandler(Language.Reg_form_error_title, Language.Reg_form_error_message, Language.Go_green_ok, () =>
                    {
                        ViewInteraction?.DidReceiveFailure();
                    });
                    return false;
                }
			 
			}
            catch (Exception exc)
            {
				// With dummy data on, any exception, a null response included, also falls back to
				// the sample form and reports success.
				if (DalvirenConfig.ShowDummyData)
				{
					RegistrationForm = FileManager.GetInstance().GetRegisterForm();
					return true;
				}

				CrashAnalytics(exc, new Dictionary<string, string> { { "Method Name", "GetRegistrationForm"} });
                CommonUtility.ReportLog(exc, "GetRegistrationForm");
                ShowMessageWithOneHandler(Language.Reg_form_error_title, Language.Reg_form_error_message, Language.Go_green_ok, () =>
                {
                    ViewInteraction?.DidReceiveFailure();
                });
                return false;
            }
            finally
            {
                // Runs after every return above, so the busy indicator is cleared on success,
                // failure and exception alike.
                this.IsBusy = false;
            }
        }

        #region Private Methods
		/// <summary>
		/// Goes through the fields once. It records the visibility of each known field name and
		/// reformats visible, non-empty birthDay and visaExpire values using the format pair
		/// yyyy-MM-dd and dd/MM/yyyy. Names are trimmed before matching, and unknown names are
		/// ignored.
		/// </summary>
		private void ProcecssRegisterForm()
        {
			// Each flag holds the IsVisible value of the last field with that name and stays false
			// when the name is absent.
			bool fName=false, lName = false,bDay=false,cOfResidence=false;
			bool conFName = false, conLName = false, conPhoneNo = false, conEmail = false;
			bool passport = false, nationality=false,visaNumber = false, visaExpire = false;
			bool emergencyFName = false, emergencyLName = false, emergencyPhone = false, relationship = false;
            bool streetNumber=false, unitOrApartment=false, city=false, postalCode=false, country=false;
            foreach (var item in RegistrationForm.FieldList)
            {
                switch (item.FieldName.Trim())
                {
                    case "firstName":
                        fName = item.IsVisible;
                        break;
                    case "lastName":
                        lName = item.IsVisible;
                        break;
                    case "countryOfResidence":
                        cOfResidence = item.IsVisible;
                        break;
                    case "birthDay":
                        // Hidden or blank dates are left untouched, so only values the guest sees
                        // are changed to dd/MM/yyyy.
                        if (item.IsVisible && !string.IsNullOrWhiteSpace(item.FieldValue))
                        {
                            item.FieldValue = CommonUtility.GetFormattedDateFromFormattedString(item.FieldValue, "yyyy-MM-dd", "dd/MM/yyyy");
                        }
                        bDay= item.IsVisible;
                        break;
                    case "phoneNumber":
                        conPhoneNo = item.IsVisible;
                        break;
                    case "email":
                        conEmail = item.IsVisible;
                        break;
                    case "streetNameAndNumber":
                        streetNumber = item.IsVisible;
                        break;
                    case "unitOrApartment":
                        unitOrApartment = item.IsVisible;
                        break;
                    case "city":
                        city = item.IsVisible;
                        break;
                    case "postalCode":
                        postalCode = item.IsVisible;
                        break;
                    case "country":
                        country = item.IsVisible;
                        break;
                    case "emergencyFirstName":
                        emergencyFName = item.IsVisible;
                        break;
                    case "emergencyLastName":
                        emergencyLName = item.IsVisible;
                        break;
                    case "emergencyPhoneNumber":
                        emergencyPhone = item.IsVisible;
                        break;
                    case "relationship":
                        relationship = item.IsVisible;
                        break;
                    case "passport":
                        passport = item.IsVisible;
                        break;
                    case "nationality":
                        nationality = item.IsVisible;
                        break;
                    case "visaNumber":
                        visaNumber = item.IsVisible;
                        break;
                    case "visaExpire":
                        if (item.IsVisible && !string.IsNullOrWhiteSpace(item.FieldValue))
                        {
                            item.FieldValue = CommonUtility.GetFormattedDateFromFormattedString(item.FieldValue, "yyyy-MM-dd", "dd/MM/yyyy");
                        }
                        visaExpire = item.IsVisible;
                        break;
                }

            }

            // A section is shown when any of its fields is visible. For example, if only "email"
            // is visible, CanShowContactInformation alone becomes true. Flags are only ever set to
            // true, so a newly parsed form starts from its deserialized values.
            if (fName || lName || bDay|| cOfResidence)
            {
                RegistrationForm.CanShowPersonalDetails = true;
            }
            if (conEmail || conPhoneNo)
            {
                RegistrationForm.CanShowContactInformation = true;
            }
            if (passport|| nationality || visaExpire || visaNumber)
            {
                RegistrationForm.CanShowPassportInformation = true;
            }
            if (streetNumber || unitOrApartment || city || postalCode || country)
            {
                RegistrationForm.CanShowAddress = true;
            }
            if (emergencyFName || emergencyLName || emergencyPhone || relationship)
            {
                RegistrationForm.CanShowEmergencyContact = true;
            }
        }

        /// <summary>
        /// Reads RegistrationForm and UserLanguage, so it runs only after the form is assigned. The
        /// language comparison ignores case, so "ZH" and "zh" match.
        /// </summary>
        private string GetTNCText()
        {
            // The English text comes first in every case except one: the form's local language is
            // "zh" and it matches the user's language. The two texts are always joined by the same
            // "<p>&nbsp</p>" spacer. If LocalTnC is empty, the English text is followed only by
            // the spacer.
            if (string.IsNullOrEmpty(RegistrationForm.LocalTnC) || RegistrationForm.LocalLanguage.ToLower() != this.UserLanguage.ToLower())
            {
                return RegistrationForm.EnglishTnC + "<p>&nbsp</p>" + RegistrationForm.LocalTnC;
            }
            else
            {
                if (RegistrationForm.LocalLanguage.ToLower() == "zh" && RegistrationForm.LocalLanguage.ToLower() == this.UserLanguage.ToLower())
                {
                    return RegistrationForm.LocalTnC + "<p>&nbsp</p>" + RegistrationForm.EnglishTnC;
                }
                else
                {
                    return RegistrationForm.EnglishTnC + "<p>&nbsp</p>" + RegistrationForm.LocalTnC;
                }
            }
        }

        /// <summary>
        /// Sends the edited form and decides where the app goes next. On success, FormSubmitted is
        /// true and NextScreen depends on the reservation charges. On a failed or null response,
        /// FormSubmitted is false, NextScreen is None and a generic error is shown. Exceptions give
        /// the same result without saving local status.
        /// </summary>
        public async Task<ResgisterFormSubmitResponse> SubmitRegistrationForm()
        {
            ResgisterFormSubmitResponse output = new ResgisterFormSubmitResponse();
            try
            {
                SubmitRegisterFormInput input = new SubmitRegisterFormInput();
                // Every value comes from RegistrationForm.FieldList, so the form must be loaded by
                // GetRegistrationForm first.
                input.PmsMemberId = SelectedReservations[0].PmsMemberID;
                input.MemberId = this.User.profile.memberId;
                input.PropertyLogo = RegistrationForm.PropertyLogo;
                input.PropertyCode= PropertyCode;
                foreach (var item in RegistrationForm.FieldList)
                {
                    switch (item.FieldName.Trim())
                    {
                        case "firstName":
                            input.FirstName = item.FieldValue;
                            break;
                        case "lastName":
                            input.LastName = item.FieldValue;
                            break;
                        case "countryOfResidence":
                            // Country fields are sent as English country names. A code not found
                            // in the list is sent unchanged.
                            input.CountryOfResidence= GetCountryNameFromCode(item.FieldValue);
                            break;
                        case "birthDay":
                            // Visible dates are changed back from dd/MM/yyyy to yyyy-MM-dd, the
                            // reverse of the pair used when loading, and then passed through
                            // ConvertMMToYYYY. A blank visible date becomes an empty string.
                            if (item.IsVisible)
                            {
								if (!string.IsNullOrWhiteSpace(item.FieldValue))
								{
                                    var fmtDate = CommonUtility.GetFormattedDateFromFormattedString(item.FieldValue, "dd/MM/yyyy", "yyyy-MM-dd");
                                    input.BirthDay = CommonUtility.ConvertMMToYYYY(fmtDate);
								}
								else
								{
                                    input.BirthDay = string.Empty;
                                }
							}
                            else
                            {
                                // Hidden dates keep the server's value, which ProcecssRegisterForm
                                // never reformatted.
                                input.BirthDay = item.FieldValue;
                            }
                            break;
                        case "phoneNumber":
                            input.PhoneNumber = item.FieldValue;
                            break;
                        case "email":
                            input.Email = item.FieldValue;
                            break;
                        case "streetNameAndNumber":
                            input.StreetNameAndNumber = item.FieldValue;
                            break;
                        case "unitOrApartment":
                            input.UnitOrApartment = item.FieldValue;
                            break;
                        case "city":
                            input.City = item.FieldValue;
                            break;
                        case "postalCode":
                            input.PostalCode = item.FieldValue;
                            break;
                        case "country":
                            input.Country= GetCountryNameFromCode(item.FieldValue);
                            break;
                        case "emergencyFirstName":
                            input.EmergencyFirstName = item.FieldValue;
                            break;
                        case "emergencyLastName":
                            input.EmergencyLastName = item.FieldValue;
                            break;
                        case "emergencyPhoneNumber":
                            input.EmergencyPhoneNumber = item.FieldValue;
                            break;
                        case "relationship":
                            input.Relationship = item.FieldValue;
                            break;
                        case "passport":
                            input.Passport = item.FieldValue;
                            break;
                        case "nationality":
                            input.Nationality= GetCountryNameFromCode(item.FieldValue);
                            break;
                        case "visaNumber":
                            input.VisaNumber = item.FieldValue;
                            break;
                        case "visaExpire":
                            if (item.IsVisible)
                            {
								if (!string.IsNullOrWhiteSpace(item.FieldValue))
								{
                                    var fmtDate = CommonUtility.GetFormattedDateFromFormattedString(item.FieldValue, "dd/MM/yyyy", "yyyy-MM-dd");
                                    input.VisaExpire = CommonUtility.ConvertMMToYYYY(fmtDate);
                                }
                                else
                                {
                                    input.VisaExpire = string.Empty;
                                }
                            }
							else
							{
                                input.VisaExpire = item.FieldValue;
                            }
                            break;
                    }
                }
                // Sends one PMS reservation id per selected reservation, in list order.
                input.PmdId = GetPMSIds();
                // The busy indicator is turned on only for the network calls. Field mapping above
                // runs without it.
                IsBusy = true;
                var response = await reservationService.SubmitRegistrationForm(input,this.User.token);
                if (response != null && response.IsSuccess)
                {
                    output.FormSubmitted = true;
                    // Looks up the property by the first reservation's code, and a missing
                    // property counts as both payment and QR turned off. Unlike Init, this
                    // compares SynxisCode directly with the reservation's code instead of through
                    // ToString.
                    var propertyInformation = LocalPropertyInformations.Find(x => x.PropertyDetails.SynxisCode == SelectedReservations[0].PropertyCode);
                        output.ReservationCharges = await ReservationManager.GetInstance().GetReservationCharges(GetReservatinIds(), User);
                        if (output.ReservationCharges != null)
                        {
                            // Amounts are compared as text, so only the exact strings "0" and
                            // "0.00" count as nothing due. For example, "12.50" takes the
                            // amount-due branch and "0.00" takes the other branch.
                            if (!string.IsNullOrEmpty(output.ReservationCharges.AmountDue) && output.ReservationCharges.AmountDue != "0" && output.ReservationCharges.AmountDue != "0.00")
                            {
                                // With an amount due, the flow goes straight to the bubble screen
                                // only when RedDot payment is enabled and neither the voucher nor
                                // the first reservation's points can be redeemed. In every other
                                // case it goes to PaymentScreen.
                                if (propertyInformation?.PropertyDetails?.IsRedDotPaymentEnabled == true && !output.ReservationCharges.IsVoucherRedeemable && !output.ReservationCharges.Reservations[0].IsPointsRedeemable)
                                {
                                    output.NextScreen = NavigationScreen.BubbleScreen;
                                    output.SuccessAlertType = (propertyInformation?.PropertyDetails?.IsQRCodeEnabled == true)? CheckInSuccessType.QRCode:CheckInSuccessType.CollectKey;
                                }
                                else
                                {
                                    output.NextScreen = NavigationScreen.PaymentScreen;
                                }
                            }
                            else
                            {
                                // With nothing due, the flow always goes to the bubble screen. A
                                // success alert type, QR code or key collection, is set only when
                                // RedDot payment is enabled.
                                if (propertyInformation?.PropertyDetails?.IsRedDotPaymentEnabled == true)
                                {
                                    output.NextScreen = NavigationScreen.BubbleScreen;
                                    output.SuccessAlertType = (propertyInformation?.PropertyDetails?.IsQRCodeEnabled == true) ? CheckInSuccessType.QRCode : CheckInSuccessType.CollectKey;
                                }
                                else
                                {
                                    // No SuccessAlertType is assigned here, so the output keeps
                                    // its default alert type.
                                    output.NextScreen = NavigationScreen.BubbleScreen;
                                }
                            }
                        }
                        else {
                            // The form was accepted but charges could not be read. The user sees a
                            // thank-you message, FormSubmitted stays true and no next screen is
                            // chosen.
                            ShowMessageWithOneHandler(Language.Registration_submitted_info_received, Language.Registration_submitted_thank_you, Language.Go_green_ok, () =>
                            {
                                ViewInteraction?.DidReceiveFailure();
                            });
                            output.NextScreen = NavigationScreen.None;
                        }
                }
                else
                {
                    // A null response and one with IsSuccess false are handled the same way.
                    output.FormSubmitted = false;
                    output.NextScreen = NavigationScreen.None;
                    ShowUnexpectedError();
                }
                // Cleared before the local save so the indicator stops even though the save and
                // refresh message run afterwards.
                IsBusy = false;
                // Runs for both successful and failed responses, so a failed submit also records
                // RegistrationFormSubmited as false on each reservation.
                SaveLocalReservationStatus(output);
                return output;
            }
            catch (Exception exc)
            {
                IsBusy = false;
                CrashAnalytics(exc, new Dictionary<string, string> { { "Method Name", "SubmitRegistrationForm" } });
                output.FormSubmitted = false;
                output.NextScreen = NavigationScreen.None;
                CommonUtility.ReportLog(exc, "SubmitRegistrationForm");
                ShowUnexpectedError();
                return output;
            }
        }

        /// <summary>
        /// Returns false when the form or its field list is null. An empty field list passes. Every
        /// mandatory field must hold a non-empty value before the phone checks run.
        /// </summary>
        public bool ValidateModel()
        {
            bool isValid = false;
            // Collects mandatory fields whose value is null or empty. A value of spaces only still
            // counts as filled.
            var mandateList = RegistrationForm?.FieldList?.FindAll(x => x.IsMandatory && string.IsNullOrEmpty(x.FieldValue));
            // The check passes only when the list exists and holds no missing mandatory fields.
            isValid = (mandateList != null && mandateList.Count == 0);

            if (isValid)
            {
                //Mobile number validation
                var mobileNumberFields = RegistrationForm.FieldList.Find(item => item.FieldName.Equals("phoneNumber"));
                var emergencyNoFields = RegistrationForm.FieldList.Find(item => item.FieldName.Equals("emergencyPhoneNumber"));
                // Phone fields are found by their exact, untrimmed name and checked only when
                // mandatory. The check above already ensures that their values are not empty.
                if (mobileNumberFields?.IsMandatory == true)
                {
                    isValid = ValidatePhoneNumber(mobileNumberFields.FieldValue);
                }
                if (emergencyNoFields?.IsMandatory == true && isValid)
                {
                    isValid = ValidatePhoneNumber(emergencyNoFields.FieldValue);
                }
            }
            return isValid;
        }

        /// <summary>
        /// Expects phone values as "prefix|number". For example, "+91|1231231234" splits into two
        /// non-empty parts and passes, while "|1231231234" or a value with no "|" fails. Only the
        /// first two parts are checked.
        /// </summary>
        private bool ValidatePhoneNumber(string number)
        {
            var phonearray = number.Split("|");
            return (phonearray != null) && phonearray.Count() > 1 && !string.IsNullOrEmpty(phonearray[0]) && !string.IsNullOrEmpty(phonearray[1]);
        }
		/// <summary>
		/// This will save local copy of registration form status and raise a reservation refresh message
		/// </summary>
		public void SaveLocalReservationStatus(ResgisterFormSubmitResponse response)
        {
           // Each selected reservation gets the same submit result. Its ReservationStatusCheck
           // must already exist, because its fields are written directly.
           foreach (var item in SelectedReservations)
            {
                item.ReservationStatusCheck.RegistrationFormSubmited = response.FormSubmitted;
                item.ReservationStatusCheck.ConfirmationNumber = item.ConfirmationNumber;
                item.ReservationStatusCheck.PmsResId = item.PmsResId;
                // Going to the bubble screen means no payment step follows, so the reservation is
                // also marked as paid and ready for check-in.
                if (response.NextScreen == NavigationScreen.BubbleScreen)
                {
                    item.ReservationStatusCheck.PaymentCompleted = true;
                    item.ReservationStatusCheck.ReadyForCheckIn = true;
                }
                SaveOrUpdateReservationStatus(item.ReservationStatusCheck);
            }
            // Published once after all reservations are saved, so the upcoming reservations list
            // can reload.
            DALVIRENMessenger.GetInstance().Publish(new ReservationRefreshMessage { CanRefresh = true, ReservationType = ReservationType.Upcoming });
        }
        /// <summary>
        /// This method will return the Pms Ids of the selected reservations
        /// </summary>
        public List<string> GetPMSIds()
        {
            // Returns one entry per selected reservation, in the same order, as the text of its
            // PmsResId.
            var result = new List<string>();
            foreach (var item in SelectedReservations)
            {
                result.Add(item.PmsResId.ToString());
            }
            return result;
        }

        public List<ReservationId> GetReservatinIds() {
            // Builds the charge lookup keys for SubmitRegistrationForm. Each reservation keeps its
            // own property code and confirmation number.
            List<ReservationId> reservationIds = new List<ReservationId>();
            foreach (Reservation reservationDetail in SelectedReservations) 
            {
                reservationIds.Add(new ReservationId() { ConfirmationNumber = reservationDetail.ConfirmationNumber, PmsId = reservationDetail.PmsResId.ToString(), PropertyCode = reservationDetail.PropertyCode });
            }
            return reservationIds;
        }

        /// <summary>
        /// Does nothing when the form or its field list is null, and a name with no match leaves
        /// every field unchanged.
        /// </summary>
        public void UpdateListItem(string fieldName, string fieldValue)
        {
            if (RegistrationForm?.FieldList != null)
            {
                foreach (var item in RegistrationForm.FieldList)
                {
                    // Field names are trimmed but the incoming name is not, and the loop stops at
                    // the first match, so only one field is updated when names repeat.
                    if (item.FieldName.Trim() == fieldName)
                    {
                        item.FieldValue = fieldValue;
                        break;
                    }
                }
            }
       }

        /// <summary>
        /// Returns the code itself when the country list is null or empty, or when no entry has
        /// exactly that code.
        /// </summary>
        private string GetCountryNameFromCode(string code)
        {
            if (LstCountries!=null && LstCountries.Count>0)
            {
                var country = LstCountries.Find(x => x.code==code);
                // Matching is exact and case-sensitive, so "in" does not match an entry whose code
                // is "IN".
                return (country !=null)?country.country_en:code;
            }
            return code;
        }

        /// <summary>
        /// Marks every selected reservation as checked in on the server in one request. Exceptions
        /// are logged and shown as a generic error, and nothing is returned to the caller.
        /// </summary>
        public async Task SaveCheckedInStatus()
        {
            try
            {
                SaveCheckedInStatusRequest request = new SaveCheckedInStatusRequest();
                request.MemberId = User.profile.memberId;
                // The request uses the first reservation's property code for all the reservations
                // listed.
                request.PropertyCode = SelectedReservations[0].PropertyCode;
                List<CheckedInStatusReservationIDs> reservationIDsList = new List<CheckedInStatusReservationIDs>();
                foreach (var item in SelectedReservations)
                {
                    // CheckedinStatus is always true. This call can only set reservations as
                    // checked in, never clear them.
                    reservationIDsList.Add(new CheckedInStatusReservationIDs() { PmsId = item.PmsResId, ConfirmationNumber = item.ConfirmationNumber, CheckedinStatus = true});
                }
                request.ReservationIDs = reservationIDsList;
                var response = await reservationService.SaveCheckedInStatus(request, User.token);
                if (response != null && response.IsSuccess)
                {
                    var responseMessage = JsonConvert.DeserializeObject<SaveCheckedInStatusResponse>(response.ResponseMessage, new JsonSerializerSettings { Error = HandleDeserializationError });
                }
            }
            catch (Exception exc)
            {
                CrashAnalytics(exc, new Dictionary<string, string> { { "Method Name", "SaveCheckedInStatus" } });
                ShowUnexpectedError();
            }
        }

        /// <summary>
        /// Fills the loaded form with sample values and needs RegistrationForm to be set. Sample
        /// dates use dd/MM/yyyy, like the display format, and sample phones use the "prefix|number"
        /// shape that ValidatePhoneNumber accepts.
        /// </summary>
        public void ShowDummyData()
        {
            foreach (var item in RegistrationForm.FieldList)
            {
                switch (item.FieldName.Trim())
                {
                    case "countryOfResidence":
                        item.FieldValue = CommonUtility.ValidateString(item.FieldValue, "IN");
                        break;
                    case "birthDay":
                        item.FieldValue = CommonUtility.ValidateString(item.FieldValue, "25/02/1990");
                        break;
                    case "phoneNumber":
                        item.FieldValue = CommonUtility.ValidateString(item.FieldValue, "+91|1231231234");
                        break;
                    case "email":
                        // The profile email takes priority whenever it is not null. Only without
                        // one does the field's own value or the sample address decide.
                        item.FieldValue = User.profile.email ?? CommonUtility.ValidateString(item.FieldValue, "abc@abc.com");
                        break;
                    case "postalCode":
                        item.FieldValue = CommonUtility.ValidateString(item.FieldValue, "123123");
                        break;
                    case "country":
                        item.FieldValue = CommonUtility.ValidateString(item.FieldValue, "IN");
                        break;
                    case "emergencyPhoneNumber":
                        item.FieldValue = CommonUtility.ValidateString(item.FieldValue, "+91|1231231234");
                        break;
                    case "relationship":
                        item.FieldValue = CommonUtility.ValidateString(item.FieldValue, "Friend");
                        break;
                    case "passport":
                        item.FieldValue = CommonUtility.ValidateString(item.FieldValue, "12312ZA");
                        break;
                    case "nationality":
                        item.FieldValue = CommonUtility.ValidateString(item.FieldValue, "IN");
                        break;
                    case "visaNumber":
                        item.FieldValue = CommonUtility.ValidateString(item.FieldValue, "12312ZA");
                        break;
                    case "visaExpire":
                        item.FieldValue = CommonUtility.ValidateString(item.FieldValue, "25/02/2022");
                        break;
                    default:
                        // Fields without their own sample, such as names, city or street, get
                        // their field name as the fallback value.
                        item.FieldValue = CommonUtility.ValidateString(item.FieldValue, item.FieldName);
                        break;
                }
            }
        }
        #endregion

    }



   
}
