/*
 * Backs a health declaration form for the guests on a set of reservations. The constructor
 * collects the guests from every reservation, drops duplicates by case-insensitive email, and
 * builds the localized travel reasons alongside a parallel English list. GetQuestoinsAsync fetches
 * question texts for the first reservation's property, and assigning Questions turns them into
 * DalvirenQuestionList. IsFormValid checks answers, addresses, guest selection, travel reason and
 * both agreements. SubmitHealthDeclarationFormAsync then maps answers and selected guests into a
 * HealthFormInput, converts country and reason names to English when the language is zh, and posts
 * the result.
 */
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Core.Models.Inpute;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.ViewModels.Base;
using DALVIREN.Helper;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DALVIREN.Core.ViewModels.SocialPost
{
    /// <summary>
    /// Treats two guests as equal when their emails match ignoring case, so two null emails count
    /// as equal. A null email hashes to 0, which keeps the hash consistent with Equals.
    /// </summary>
    public class GuestEqualityComparer : IEqualityComparer<DeclarationGuest>
    {
        public bool Equals(DeclarationGuest x, DeclarationGuest y)
        {
            return x.Email?.ToLower() == y.Email?.ToLower();
        }

        public int GetHashCode(DeclarationGuest obj)
        {
            return obj?.Email?.ToLower()?.GetHashCode() ?? 0;
        }
    }

    public class HealthDeclarationViewModel : BaseViewModel<LangHealthForm>
    {
        private List<DalvirenQuestion> _dalvirenQuestionList;
        private Questions _questions;
        private List<DeclarationGuest> _declarationGuest;
        IViewModelInteraction Interaction;
        /// <summary>
        /// The setter ignores null, so the list can be replaced but never cleared to null through
        /// the property.
        /// </summary>
        public List<DalvirenQuestion> DalvirenQuestionList { get => _dalvirenQuestionList; set { if (value != null) { _dalvirenQuestionList = value; }; } }
        /// <summary>
        /// Assigning non-null questions rebuilds DalvirenQuestionList at once; a null assignment is
        /// ignored and keeps the previous list.
        /// </summary>
        public Questions Questions { get => _questions; set { if (value != null) { _questions = value; ProcessQuestions(); }; } }
        /// <summary>
        /// The constructor starts this with one blank entry. IsFormValid requires every entry to
        /// pass IsAddressValid.
        /// </summary>
        public List<LocationVisited> LstAddress;
        /// <summary>
        /// LstReason and LstEnReasons are parallel lists in the same Id order, and ProcessInput
        /// translates a localized reason by its position here.
        /// </summary>
        public List<TravelReason> LstReason;
        public List<TravelReason> LstEnReasons;
        public List<DeclarationGuest> DeclarationGuests { get => _declarationGuest; set { if (value != null) { _declarationGuest = value; }; } }

        /// <summary>
        /// This is the country table ProcessInput uses to map a localized country name to its
        /// country_en value. The constructor loads it again.
        /// </summary>
        List<CountryData> LstCountries { get; set; } = new CommonUtility().GetCountryListData();
        public List<Reservation> LstReservation;
        public bool WeAgreeToComplySocialDistance { get; set; }
        public bool AnsweredDeclarationIsAccurate { get; set; }
        public string TravelReason { get; set; }
        public string OtherTravelReason { get; set; }
        /// <summary>
        /// Gives the first reservation's property code, or empty when there are no reservations or
        /// that code is null. Both the question request and the submission send it.
        /// </summary>
        string PropertyCode
        {
            get
            {
                if (LstReservation?.Count > 0)
                {
                    return LstReservation?.First() ?.PropertyCode ?? string.Empty;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// These ids tie each DalvirenQuestion to its numbered Questions text and to its
        /// HealthFormInput answer field. ProcessQuestions and ProcessInput both switch on them.
        /// </summary>
        public const string Question1 = "AcknowledgementQuestion1";
        public const string Question2 = "AcknowledgementQuestion2";
        public const string Question3 = "AcknowledgementQuestion3";
        public const string Question4 = "AcknowledgementQuestion4";
        public const string Question5 = "AcknowledgementQuestion5";
        public const string Question6 = "AcknowledgementQuestion6";
        public const string Question7 = "AcknowledgementQuestion7";
        public const string Question8 = "AcknowledgementQuestion8";
        public const string Question9 = "AcknowledgementQuestion9";
        public const string Question10 = "AcknowledgementQuestion10";
        public string HDSerialNumber;
        /// <summary>
        /// Order matters: LstReservation must be set before PopulateGuest, which iterates it, so
        /// currentReservations must not be null. The interaction is optional and is notified only
        /// after questions load.
        /// </summary>
        public HealthDeclarationViewModel(List<Reservation> currentReservations, IViewModelInteraction interaction = null)
        {
            Interaction = interaction;
            DalvirenQuestionList = new List<DalvirenQuestion>();
            LstAddress = new List<LocationVisited> { new LocationVisited() };
            LstCountries = new CommonUtility().GetCountryListData();
            TravelReason = string.Empty;
            OtherTravelReason = string.Empty;
            LstReservation = currentReservations;
            PopulateGuest();
            // This fills both reason lists; the returned list is not needed here.
            GetReasonForTravel();
        }

        void PopulateGuest()
        {
            DeclarationGuests = new List<DeclarationGuest>();
            
            foreach (var reserve in LstReservation)
            {
                // Null reservations and reservations with null or empty Guests are skipped.
                if (reserve?.Guests?.Count > 0)
                {
                    foreach(var guest in reserve.Guests)
                    {
                        var declarationGuest = new DeclarationGuest(guest, User?.profile?.email);
                        DeclarationGuests.Add(declarationGuest);
                    }
                }
            }

            //Equality Comparer is user here because - Guest equality is solely based on their email, hence everything else remaining same, it wont treat it as different item
            DeclarationGuests = DeclarationGuests.Distinct(new GuestEqualityComparer())?.ToList();
        }

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();
        }

        /// <summary>
        /// Creates the ten questions in fixed order, all with Answer false, then drops those whose
        /// text is null or empty. For example, texts set only for questions 1 to 3 yield three
        /// entries. The method runs only from the Questions setter, so Questions is non-null here.
        /// </summary>
        void ProcessQuestions()
        {
            List<DalvirenQuestion> dalvirenQuestions = new List<DalvirenQuestion>();
            var question1 = new DalvirenQuestion { QuestionId = Question1, QuestionText = Questions.AcknowledgementQuestion1, Answer = false };
            dalvirenQuestions.Add(question1);
            var question2 = new DalvirenQuestion { QuestionId = Question2, QuestionText = Questions.AcknowledgementQuestion2, Answer = false };
            dalvirenQuestions.Add(question2);
            var question3 = new DalvirenQuestion { QuestionId = Question3, QuestionText = Questions.AcknowledgementQuestion3, Answer = false };
            dalvirenQuestions.Add(question3);
            var question4 = new DalvirenQuestion { QuestionId = Question4, QuestionText = Questions.AcknowledgementQuestion4, Answer = false };
            dalvirenQuestions.Add(question4);
            var question5 = new DalvirenQuestion { QuestionId = Question5, QuestionText = Questions.AcknowledgementQuestion5, Answer = false };
            dalvirenQuestions.Add(question5);
            var question6 = new DalvirenQuestion { QuestionId = Question6, QuestionText = Questions.AcknowledgementQuestion6, Answer = false };
            dalvirenQuestions.Add(question6);
            var question7 = new DalvirenQuestion { QuestionId = Question7, QuestionText = Questions.AcknowledgementQuestion7, Answer = false };
            dalvirenQuestions.Add(question7);
            var question8 = new DalvirenQuestion { QuestionId = Question8, QuestionText = Questions.AcknowledgementQuestion8, Answer = false };
            dalvirenQuestions.Add(question8);
            var question9 = new DalvirenQuestion { QuestionId = Question9, QuestionText = Questions.AcknowledgementQuestion9, Answer = false };
            dalvirenQuestions.Add(question9);
            var question10 = new DalvirenQuestion { QuestionId = Question10, QuestionText = Questions.AcknowledgementQuestion10, Answer = false };
            dalvirenQuestions.Add(question10);

            dalvirenQuestions.RemoveAll(x => string.IsNullOrEmpty(x.QuestionText));
            // Assigned through the property; the list is never null at this point, so the setter
            // always accepts it.
            DalvirenQuestionList = new List<DalvirenQuestion>(dalvirenQuestions);
        }

        /// <summary>
        /// Returns false without calling the service when offline, and also on a null or
        /// unsuccessful response or on an exception, which is logged. It returns true only after
        /// Questions is assigned and Interaction is notified. IsBusy stays true during the call and
        /// is reset in finally.
        /// </summary>
        public async Task<bool> GetQuestoinsAsync()
        {
            if (!DalvirenConnectivityHelper.Current.IsNetworkAvailable)
            {
                return false;
            }

            try
            {
                IsBusy = true;
                GetHealthDeclationQuestionsInput inputModel = new GetHealthDeclationQuestionsInput
                {
                    MemberId = User?.profile?.memberId ?? string.Empty,
                    PropertyCode = PropertyCode
                };

                // User and its token may be null here; the member id falls back to empty above.
                var response = await APIHelper.GetInstance().RestService.GetHealthDeclationQuestions(inputModel, User?.token, 0);

                if (response?.IsSuccess == true)
                {
                
                    // Deserialization errors are routed to HandleDeserializationError. If the
                    // result is null, the Questions setter ignores it and the previous questions
                    // stay, yet the method still returns true.
                    Questions = JsonConvert.DeserializeObject<Questions>(response.ResponseMessage, new JsonSerializerSettings
                    {
                        Error = HandleDeserializationError
                    });
                    Interaction?.DidReceiveSuccess();
                    return true;
                }

                   return false;
            }
            catch (Exception e)
            {
                CommonUtility.ReportLog(e, $"{nameof(GetQuestoinsAsync)}");
                return false;
            }
            finally
            {
                IsBusy = false;
            }
        }
        /// <summary>
        /// Builds the request before IsBusy is set. The method returns true only for a successful
        /// response, and false when offline, on failure, or on any exception, including one thrown
        /// while mapping input; exceptions are logged.
        /// </summary>
        public async Task<bool> SubmitHealthDeclarationForm(List<DalvirenQuestion> dalvirenQuestions, List<LocationVisited> locations,string resonTravel, string resonOtherTravel, bool stateChecked)
        {
            if (!DalvirenConnectivityHelper.Current.IsNetworkAvailable)
            {
                return false;
            }

            

            try
            {

                HealthFormInput healthFormInput = ProcessInput(dalvirenQuestions, locations, resonTravel, resonOtherTravel, stateChecked);

                // These overwrite the member id and property code that ProcessInput set, using the
                // null-safe values.
                healthFormInput.MemberId = User?.profile?.memberId ?? string.Empty;
                healthFormInput.PropertyCode = PropertyCode;

                IsBusy = true;

                var response = await APIHelper.GetInstance().RestService.SubmitHealthDeclation(healthFormInput, User?.token, 0);
                if (response?.IsSuccess ?? false)
                {
                    return true;
                }
            }
            catch (Exception e)
            {
                CommonUtility.ReportLog(e, $"{nameof(SubmitHealthDeclarationForm)}");
                return false;
            }
            finally
            {
                IsBusy = false;
            }
            return false;
        }
        /// <summary>
        /// Copies each question's Answer into its numbered field by QuestionId. Unknown ids are
        /// ignored, and questions missing from the list leave their fields at the default.
        /// </summary>
        HealthFormInput ProcessInput(List<DalvirenQuestion> dalvirenQuestions, List<LocationVisited> locations, string resonTravel, string resonOtherTravel, bool stateChecked)
        {
            var input = new HealthFormInput();

            foreach (var question in dalvirenQuestions)
            {
                switch (question.QuestionId)
                {
                    case Question1:
                        input.AcknowledgementQuestion1 = question.Answer;
                        break;
                    case Question2:
                        input.AcknowledgementQuestion2 = question.Answer;
                        break;
                    case Question3:
                        input.AcknowledgementQuestion3 = question.Answer;
                        break;
                    case Question4:
                        input.AcknowledgementQuestion4 = question.Answer;
                        break;
                    case Question5:
                        input.AcknowledgementQuestion5 = question.Answer;
                        break;
                    case Question6:
                        input.AcknowledgementQuestion6 = question.Answer;
                        break;
                    case Question7:
                        input.AcknowledgementQuestion7 = question.Answer;
                        break;
                    case Question8:
                        input.AcknowledgementQuestion8 = question.Answer;
                        break;
                    case Question9:
                        input.AcknowledgementQuestion9 = question.Answer;
                        break;
                    case Question10:
                        input.AcknowledgementQuestion10 = question.Answer;
                        break;
                }
            }
            input.HealthFormReservations = ProcessReservations();
            // The caller replaces this with PropertyCode after ProcessInput returns.
            input.PropertyCode = LstReservation?[0].PropertyCode ?? "";
            input.LocationsVisited = new List<LocationVisited>(locations);
            // Under the zh language, localized country names and the chosen reason are swapped for
            // English before sending. Other languages send values as entered.
            if (UserLanguage.ToLower() == "zh")
            {
                foreach (var location in input.LocationsVisited)
                {
                    // Countries are matched by exact localized name; a country with no match is
                    // sent unchanged.
                    var country = LstCountries.Find(x => x.name == location.Country);

                    if (country != null)
                    {
                        location.Country = country.country_en;
                    }
                }

                if (!string.IsNullOrEmpty(resonTravel) && resonTravel != Language.Health_Declaration_Select_Reason_others)
                {
                    // Translates by position: the localized reason's index in LstReason picks the
                    // text from LstEnReasons. For example, the second localized reason becomes
                    // "I/We do not have permanent residence." A reason missing from LstReason
                    // gives index -1, the indexer throws, and the caller catches it and returns
                    // false.
                    var selectedReson = LstReason.FindIndex(x => x.Reason == resonTravel);
                    string reason = LstEnReasons[selectedReson]?.Reason;
                    if (!string.IsNullOrEmpty(reason))
                    {
                        resonTravel = LstEnReasons[selectedReson].Reason;
                    }
                }
            }



            // The free-text reason is sent when the choice is empty or is the localized "others"
            // entry; otherwise the chosen, possibly translated, reason is sent.
            input.ReasonForTravel = resonTravel == Language.Health_Declaration_Select_Reason_others || string.IsNullOrEmpty(resonTravel) ? resonOtherTravel : resonTravel;
            input.StatmentsAccepted = stateChecked;

            // Takes the RmsMemberId of the first guest flagged ReadOnly, or empty when no guest
            // has that flag.
            input.PmsMemberId = DeclarationGuests?.Find(guest => guest.ReadOnly)?.RmsMemberId ?? string.Empty;
            return input;
        }
        /// <summary>
        /// Builds one entry per reservation, keyed by PmsResId, listing only the guests marked
        /// Selected in DeclarationGuests.
        /// </summary>
        List<HealthFormReservation> ProcessReservations()
        {
            List<HealthFormReservation> healthFormReservations = new List<HealthFormReservation>();
            foreach (var reservation in LstReservation)
            {
                HealthFormReservation temp = new HealthFormReservation { PmsId = reservation.PmsResId };
                temp.Guests = GetSelectedGuests(reservation.Guests);

                healthFormReservations.Add(temp);
            }
            return healthFormReservations;
        }

        List<Guest> GetSelectedGuests(List<Guest> guests)
        {
            List<Guest> selectedGuests = new List<Guest>();

            foreach (var guest in guests ?? new List<Guest>())
            {
                // Matches by lower-cased email as the comparer does; a guest absent from
                // DeclarationGuests makes this throw.
                var selectedGuest = DeclarationGuests.Find(x => x.Email?.ToLower() == guest.Email?.ToLower());
                bool guestSelected = selectedGuest.Selected;
                if (guestSelected)
                {
                    selectedGuests.Add(guest);
                }
            }

            return selectedGuests;
        }

        /// <summary>
        /// Builds both lists only on the first call, so later calls return the same LstReason with
        /// any Selected flags kept. Localized texts are read once, at that first call. Both lists
        /// must keep the same order because ProcessInput translates by index.
        /// </summary>
        public List<TravelReason> GetReasonForTravel()
        {
            if (LstReason == null)
            {
                LstReason = new List<TravelReason>
                    {
                        new TravelReason { Reason = Language.Health_Declaration_Select_Reason1, Id="1",Selected = false },
                        new TravelReason { Reason = Language.Health_Declaration_Select_Reason2, Id="2", Selected = false },
                        new TravelReason { Reason = Language.Health_Declaration_Select_Reason3, Id="3", Selected = false },
                        new TravelReason { Reason = Language.Health_Declaration_Select_Reason4, Id="4", Selected = false },
                        new TravelReason { Reason = Language.Health_Declaration_Select_Reason_others, Id="5", Selected = false },
                    };

                LstEnReasons = new List<TravelReason>
                    {
                        new TravelReason { Reason = "I/We am/are travelling for leisure purposes.", Id="1",Selected = false },
                        new TravelReason { Reason = "I/We do not have permanent residence.", Id="2", Selected = false },
                        new TravelReason { Reason = "I/We are not able to stay at my/our primary place of residence due to distance and/or border closures.", Id="3", Selected = false },
                        new TravelReason { Reason = "My/Our job requires/require me to travel.", Id="4", Selected = false },
                        new TravelReason { Reason = "Others", Id="5", Selected = false },
                    };
            }

            return LstReason;
        }

        /// <summary>
        /// Stores the raw values; the English translation and the "others" choice are applied in
        /// ProcessInput at submit time.
        /// </summary>
        public void SetTravelReason(string travelReason, string otherTravelReason)
        {
            TravelReason = travelReason;
            OtherTravelReason = otherTravelReason;
        }


        /// <summary>
        /// Submits the stored state: the current questions, addresses and reasons.
        /// StatmentsAccepted is true only when both agreement flags are set.
        /// </summary>
        public async Task<bool> SubmitHealthDeclarationFormAsync()
        {
            var acknowledgementQuestionState = WeAgreeToComplySocialDistance && AnsweredDeclarationIsAccurate;

            var selectedReson = LstReason?.Find(reason => reason.Selected);

            return await SubmitHealthDeclarationForm(DalvirenQuestionList, LstAddress, TravelReason, OtherTravelReason, acknowledgementQuestionState);
        }

        /// <summary>
        /// The form is valid only when every question has a SelectedAnswer other than the
        /// placeholder, every address passes IsAddressValid, at least one guest is selected, a
        /// travel reason is set, and both agreements are true. A null question, address or guest
        /// list makes it invalid, while an empty question or address list passes.
        /// </summary>
        public bool IsFormValid() 
        {

            var isQuestionAvailable = DalvirenQuestionList?.FindAll(question => string.IsNullOrEmpty(question.SelectedAnswer) || question.SelectedAnswer == Language.Health_Declaration_form_Select)?.Count == 0;
            var isAddressAvailable = LstAddress?.FindAll(address => !address.IsAddressValid).Count == 0;
            var isGuestAvailable = DeclarationGuests?.FindAll(guest => guest.Selected).Count > 0;

            var isValid = true && isQuestionAvailable && isAddressAvailable && isGuestAvailable && !string.IsNullOrEmpty(TravelReason) && WeAgreeToComplySocialDistance && AnsweredDeclarationIsAccurate;

            return isValid;
        }

        /// <summary>
        /// The caller's OkHandler is handed to the single-button thank-you dialog.
        /// </summary>
        public void ShowSuccessMessage(System.Action OkHandler)
        {
            ShowMessageWithOneHandler(Language.Health_Declaration_form_Thanks, Language.Health_Declaration_form_Thanks_Message, Language.Go_green_ok, OkHandler);
        }

        /// <summary>
        /// Shows the submit-failure dialog with the same single OK button and the caller's handler.
        /// </summary>
        public void ShowFormSubmitFailureMessage(System.Action OkHandler)
        {
            ShowMessageWithOneHandler(Language.Health_Declaration_form_title, Language.Health_Declaration_form_unable_to_submit, Language.Go_green_ok, OkHandler);
        }
    }
}
