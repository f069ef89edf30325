/*
 * Drives the check-in registration form for one or more selected reservations. OnCreateView
 * creates a view model and wires every view in InitializeViews. It then starts
 * CallRegistrationFormData, which loads the server's field list and passes it to InitializeData to
 * show, prefill and bind each field. Edits reach the matching RegistrationFormField.FieldValue
 * through TextChanged handlers, date pickers and the country search screen's result, and each
 * write calls ValidateInput to enable or disable the agree button. Submitting goes through
 * AgreementButtonOnClick, which picks the next screen from the response, and the loaded, started
 * and submitted analytics events all share one eventId per fragment instance.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Support.Design.Widget;
using Android.Support.V4.App;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.ViewModels.ReservationModule;
using DALVIREN.Droid.CustomRenderers;
using DALVIREN.Droid.LocalStorage;
using FragmentTransaction = Android.Support.V4.App.FragmentTransaction;
using DALVIREN.Droid.AndroidHelpers;

namespace DALVIREN.Droid.Activities.Fragments.Registration
{
    /// <summary>
    /// The fragment implements the view model's interaction interface and is also its own text
    /// watcher. Registering it on an edit field with AddTextChangedListener routes that field's
    /// changes to OnTextChanged, which only records the form-started analytics event.
    /// </summary>
    public class ReservationRegistrationFragment : Android.Support.V4.App.Fragment,
        IRegisterationFormViewModelInteraction, Android.Text.ITextWatcher
    {
        /// <summary>
        /// Disabled when the views are wired. Only ValidateInput changes it afterwards, so the
        /// button follows the view model's verdict on the current field values.
        /// </summary>
        DalvirenCustomButton AgreeButton;
        /// <summary>
        /// Created in OnCreateView. It owns the loaded RegistrationForm, whose FieldList entries
        /// every handler below writes into and which SubmitRegistrationForm sends.
        /// </summary>
        RegisterFormViewModel registerFormViewModel;

        /// <summary>
        /// Page heading and section titles. SetTitlesVisibility shows or hides the section titles
        /// once the form has loaded.
        /// </summary>
        DalvirenCustomTextView RegistrationPageTitle, RegistrationPageTitleMessage, RequiredFieldTextView, EnglishcharLabelTextView,
            PersonalDetailTitleLabel, ContactInformationTitleLabel, PassportInfoTitleLabel, AddressTitleLabel, EmergencyContactLabel;


        /// <summary>
        /// Personal details. Birthday and country are plain text views filled by a date picker or
        /// the country search, while the two names are typed into edit fields.
        /// </summary>
        DalvirenCustomTextView FirstNameLabel, LastNameLabel, BirthDayLabel, BirthdayValue, PersonalCountryLabel, PersonalCountryValue;
        DalvirenCustomEditText FirstNameValue, LastNameValue;


        /// <summary>
        /// Contact fields. The phone code is chosen through the country search and is stored
        /// together with the typed number as one value of the form code|number.
        /// </summary>
        DalvirenCustomTextView EmailLabel, PhoneNumberLabel, PhoneCodeValue;
        DalvirenCustomEditText EmailValue, PhoneNumberValue;

        /// <summary>
        /// Passport and visa fields. Nationality and visa expiry are text views set only through
        /// the country search and the date picker.
        /// </summary>
        DalvirenCustomTextView PassportNoLabel, NationalityLabel, VisaExpiryLabel, VisaExpiryValue, VisaNumberLabel, NationalityValue;
        DalvirenCustomEditText PassportNoValue, VisaNumberValue;

        /// <summary>
        /// Address fields. The country is a text view filled from the country search, and the rest
        /// are typed.
        /// </summary>
        DalvirenCustomTextView AdressStreetLabel, AddressUnitLabel, AddressCityLabel, AddressCountryLabel, AddressPostalLabel, AddressCountryValue;
        DalvirenCustomEditText AdressStreetValue, AddressUnitValue, AddressCityValue, AddressPostalValue;

        /// <summary>
        /// Emergency contact fields. The phone number uses the same code|number storage as the main
        /// contact number.
        /// </summary>
        DalvirenCustomTextView EmergencyFirstNameLabel, EmergencyLastNameLabel, EmergencyRelationShipLabel, EmergencyPhoneNumberLabel, EmergencyPhoneCodeValue;
        DalvirenCustomEditText EmergencyFirstNameValue, EmergencyLastNameValue, EmergencyRelationValue, EmergencyPhoneNumberValue;

        /// <summary>
        /// Reservations this form is for. They are used for the room rows, passed to the view
        /// model, and each one gets its own analytics event at every stage.
        /// </summary>
        List<Reservation> SelectedReservationsList;

        DalvirenCustomTextView AgreementConsentLabel, DraronoTermsLabel, ViewTermsConditionsLabel;

        /// <summary>
        /// RoomDisplayLayout receives one inflated row per reservation in AddRoomData. Each phone
        /// layout is shown or hidden as a whole together with its label.
        /// </summary>
        RelativeLayout AgreeConsentLayout;
        LinearLayout PhoneNumberContactLayout, EmergencyPhoneNumberContactLayout, RoomDisplayLayout;

        /// <summary>
        /// Localized texts taken from the view model. Every label, button and dialog text in this
        /// fragment comes from here.
        /// </summary>
        LangReservationRegisterationForm langRegistrationReservation;
        /// <summary>
        /// Holds whichever of the failure or thank-you dialogs was shown last, so OnFailureOkClik
        /// can hide it.
        /// </summary>
        DalvirenSuccessDialog failureDialog;
        LocalStorageUtility localStorageUtility;
        ReservationRegistrationFormActivity RegistrationFormActivity;
        /// <summary>
        /// Non-cancelable spinner dialog built in InitializeViews. It is shown while the form loads
        /// and while it is being submitted.
        /// </summary>
        AlertDialog progressDialog;
        /// <summary>
        /// Serial generated once in OnCreate and sent with every loaded, started and submitted
        /// event, so all of them can be tied to one pass through the form.
        /// </summary>
        String eventId = "";
        /// <summary>
        /// Set after the first watched text change, so the started events go out only once per
        /// fragment instance.
        /// </summary>
        bool isFormStarted;

        /// <summary>
        /// Parameterless constructor, which is the one Android uses when it recreates a fragment.
        /// It leaves SelectedReservationsList null.
        /// </summary>
        public ReservationRegistrationFragment()
        {
        }

        /// <summary>
        /// Keeps the reference it is given. Later reads see the same list object the caller passed
        /// in.
        /// </summary>
        public ReservationRegistrationFragment(List<Reservation> reservationsList)
        {
            SelectedReservationsList = reservationsList;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // The serial is generated before the loaded events so that every one of them carries
            // it.
            eventId = DALVIREN.Core.Configurations.DALVIRENAnalyticsEventConstant.GetAnalyticsInstance().GenerateSerialNumber();
            // Skipped when the fragment was built without a list, so no loaded event is sent in
            // that case.
            if (SelectedReservationsList != null)
            {
                foreach (var reservation in SelectedReservationsList)
                {
                    DALVIREN.Droid.PlatformHelper.DALVIRENAnalytics.GuestAnalytics.GetAnalyticsInstance().TrackCTAForm("loaded", "registration", "check in registration", -1, reservation, -1, "", eventId);
                }
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Inflated without a parent here. The returned view is attached to the container by
            // the fragment manager.
            View view = inflater.Inflate(Resource.Layout.ReservationRegistrationFormFoundLayout, null, false);
            // The view model must exist before InitializeViews, which reads the language texts
            // from it and wires handlers that use it.
            registerFormViewModel = new RegisterFormViewModel(this, SelectedReservationsList);
            langRegistrationReservation = registerFormViewModel.Language;
            localStorageUtility = LocalStorageUtility.GetInstance();

            // A direct cast: an activity of any other type throws here. The null check below only
            // covers the case where the fragment has no activity.
            RegistrationFormActivity = (ReservationRegistrationFormActivity)Activity;

            if (RegistrationFormActivity != null)
            {
                RegistrationFormActivity.ChangeActionBarForRegistraionForm(langRegistrationReservation.Upcoming_multiple_reservation_registration_form_title);
            }

            AdobeAnalytics.GetInstance().TrackScreen(AdobeAnalytics.ScreenNames.CheckinRegistrationFormFragment);
            InitializeViews(view);
            // Started without awaiting, so the view is returned at once while the form loads. The
            // progress dialog it shows immediately was built by InitializeViews on the line above.
            CallRegistrationFormData();

            return view;
        }

        void InitializeViews(View view)
        {
            AgreeButton = view.FindViewById<DalvirenCustomButton>(Resource.Id.btn_agreeButton);
            // Submission happens only through this handler. The button is disabled until
            // ValidateInput enables it, so an invalid form cannot be submitted from here.
            AgreeButton.Click += (a, c) =>
            {
                AgreementButtonOnClick();
            };
            AgreeButton.Enabled = false;

            RegistrationPageTitle = view.FindViewById<DalvirenCustomTextView>(Resource.Id.txt_pageTitleLabel);
            RegistrationPageTitleMessage = view.FindViewById<DalvirenCustomTextView>(Resource.Id.text_pageTitleMessage);
            RequiredFieldTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.txt_requiredFieldInfo);

            //section title and label
            PersonalDetailTitleLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.txt_personalDetailLabel);
            ContactInformationTitleLabel =
                view.FindViewById<DalvirenCustomTextView>(Resource.Id.txt_contactInformationTitleLabel);
            PassportInfoTitleLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.txt_passportInfoTitleLabel);
            AddressTitleLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.txt_addressTitleLabel);
            EmergencyContactLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.txt_emergencyContactTitleLabel);

            FirstNameLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.txt_firstNameLabel);
            LastNameLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.txt_lastNameLabel);
            BirthDayLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.txt_birthdayLabel);
            BirthdayValue = view.FindViewById<DalvirenCustomTextView>(Resource.Id.txt_birthdayValue);
            PersonalCountryLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.txt_personalCountryLabel);
            PersonalCountryValue = view.FindViewById<DalvirenCustomTextView>(Resource.Id.txt_personalCountryValue);
            FirstNameValue = view.FindViewById<DalvirenCustomEditText>(Resource.Id.edt_firstNameValue);
            LastNameValue = view.FindViewById<DalvirenCustomEditText>(Resource.Id.edt_lastNameValue);

            EnglishcharLabelTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.txt_englishCharLabel);

            EmailLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.txt_emailLabel);
            PhoneNumberLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.txt_phoneNumberLabel);
            PhoneCodeValue = view.FindViewById<DalvirenCustomTextView>(Resource.Id.txt_phoneCodeValue);
            EmailValue = view.FindViewById<DalvirenCustomEditText>(Resource.Id.edt_emailValue);
            PhoneNumberValue = view.FindViewById<DalvirenCustomEditText>(Resource.Id.edt_phoneNumberValue);

            PassportNoLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.txt_passportLabel);
            NationalityLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.txt_nationalityLabel);
            VisaExpiryLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.txt_visaExpiryLabel);
            VisaNumberLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.txt_visaNumberLabel);
            NationalityValue = view.FindViewById<DalvirenCustomTextView>(Resource.Id.txt_nationalityValue);
            PassportNoValue = view.FindViewById<DalvirenCustomEditText>(Resource.Id.edt_passportValue);
            VisaExpiryValue = view.FindViewById<DalvirenCustomTextView>(Resource.Id.txt_visaExpiryValue);
            VisaNumberValue = view.FindViewById<DalvirenCustomEditText>(Resource.Id.edt_visaNumberValue);

            AdressStreetLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.text_addressStreet);
            AddressUnitLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.text_apartmentLabel);
            AddressCityLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.text_cityLabel);
            AddressCountryLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.text_addressCountrylabel);
            AddressPostalLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.text_postalLabel);
            AddressCountryValue = view.FindViewById<DalvirenCustomTextView>(Resource.Id.edt_countryValue);
            AdressStreetValue = view.FindViewById<DalvirenCustomEditText>(Resource.Id.edt_addressStreet);
            AddressUnitValue = view.FindViewById<DalvirenCustomEditText>(Resource.Id.edt_apartmentValue);
            AddressCityValue = view.FindViewById<DalvirenCustomEditText>(Resource.Id.edt_cityValue);
            AddressPostalValue = view.FindViewById<DalvirenCustomEditText>(Resource.Id.edt_postalValue);

            EmergencyFirstNameLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.txt_emergerncyFirstNameLabel);
            EmergencyLastNameLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.txt_emergencyLastNameLabel);
            EmergencyRelationShipLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.txt_relationshipLabel);
            EmergencyPhoneNumberLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.txt_emergencyPhoneNumberLabel);
            EmergencyPhoneCodeValue = view.FindViewById<DalvirenCustomTextView>(Resource.Id.txt_emergencyPhoneCodeValue);
            EmergencyFirstNameValue = view.FindViewById<DalvirenCustomEditText>(Resource.Id.edt_emergencyFirstName);
            EmergencyLastNameValue = view.FindViewById<DalvirenCustomEditText>(Resource.Id.edt_emergencyLastNameValue);
            EmergencyRelationValue = view.FindViewById<DalvirenCustomEditText>(Resource.Id.edt_relationValue);
            EmergencyPhoneNumberValue = view.FindViewById<DalvirenCustomEditText>(Resource.Id.edt_emergencyPhoneNumberValue);

            AgreementConsentLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.txt_agreementConsent);
            DraronoTermsLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.txt_terms);
            ViewTermsConditionsLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.view_termsConditions);

            AgreeConsentLayout = view.FindViewById<RelativeLayout>(Resource.Id.layout_agreeConsent);
            PhoneNumberContactLayout = view.FindViewById<LinearLayout>(Resource.Id.ll_phoneNumber);
            EmergencyPhoneNumberContactLayout = view.FindViewById<LinearLayout>(Resource.Id.ll_emergencyPhoneNumber);
            RoomDisplayLayout = view.FindViewById<LinearLayout>(Resource.Id.layout_roomDisplay);

            // Opening the terms adds a terms fragment over this one and puts it on the back stack,
            // so pressing back returns to this form. The terms text is read from the loaded
            // RegistrationForm.
            ViewTermsConditionsLabel.Clickable = true;
            ViewTermsConditionsLabel.Click += (sender, e) =>
            {
                FragmentTransaction registrationFormFragmentTransaction = Activity.SupportFragmentManager.BeginTransaction();
                registrationFormFragmentTransaction.Add(Resource.Id.detailFragmentContainer,
                    new RegistrationTermsConditions(registerFormViewModel.RegistrationForm.TnC, RegistrationFormActivity, langRegistrationReservation.Tnc_galrerel_tnc_title,
                                                                                             langRegistrationReservation.Upcoming_multiple_reservation_registration_form_title));
                registrationFormFragmentTransaction.AddToBackStack(null);
                registrationFormFragmentTransaction.Commit();
            };

            // The configured HTML is parsed and then turned back into a plain string, so only its
            // text reaches the label, not its styling.
            AgreementConsentLabel.SetText(HtmlTextHelper.FromHtmlCompact(AppConfigHelper.Current.MarketingConsentForLoginOrJoinAndBookCase).ToString(), TextView.BufferType.Normal);
            PersonalDetailTitleLabel.Text = langRegistrationReservation.Registration_form_personal_details;
            AddressTitleLabel.Text = langRegistrationReservation.Checkout_address;
            RegistrationPageTitleMessage.Text = langRegistrationReservation.Upcoming_multiple_reservation_registration_form_make_sure_details_correct;
            RequiredFieldTextView.Text = langRegistrationReservation.General_feedback_required_fields;
            ContactInformationTitleLabel.Text = langRegistrationReservation.Registeration_form_contact_info;
            PassportInfoTitleLabel.Text = langRegistrationReservation.Registeration_form_passport_info;
            EmergencyContactLabel.Text = langRegistrationReservation.Registeration_form_emergency_contact;

            DraronoTermsLabel.Text = langRegistrationReservation.Registration_form_agree_t_and_c;
            ViewTermsConditionsLabel.Text = langRegistrationReservation.Create_account_view_terms_n_conditions;
            EnglishcharLabelTextView.Text = langRegistrationReservation.Create_account_name_assist;
            AgreeButton.Text = langRegistrationReservation.Reservation_details_Regiteration_form_agree_n_continue;

            // Consent visibility and the room rows depend only on local data and the reservation
            // list, so they are set before the form has loaded.
            SetConsentLayoutVisibility();
            AddRoomData();

            // Built here because CallRegistrationFormData, which runs right after this method
            // returns, shows it immediately. Making it non-cancelable keeps the user from
            // dismissing it while a request is running.
            AlertDialog.Builder dialogBuilder = new AlertDialog.Builder(Activity);
            dialogBuilder.SetCancelable(false);
            dialogBuilder.SetView(Resource.Layout.ProgressLayout);
            progressDialog = dialogBuilder.Create();
            // Transparent window background, so only the progress layout itself is visible.
            progressDialog.Window.SetBackgroundDrawable(new Android.Graphics.Drawables.ColorDrawable(Android.Graphics.Color.Transparent));

            // These registrations only feed the started analytics event; the values themselves are
            // captured by TextChanged handlers added in InitializeData. The first name, last name,
            // email and visa number fields are not in this list. The main phone views get their
            // registrations in SetContactInformationMobileData.
            EmergencyFirstNameValue.AddTextChangedListener(this);
            EmergencyLastNameValue.AddTextChangedListener(this);
            EmergencyRelationValue.AddTextChangedListener(this);
            EmergencyPhoneNumberValue.AddTextChangedListener(this);
            AddressCountryValue.AddTextChangedListener(this);
            AdressStreetValue.AddTextChangedListener(this);
            AddressUnitValue.AddTextChangedListener(this);
            AddressCityValue.AddTextChangedListener(this);
            AddressPostalValue.AddTextChangedListener(this);
            PassportNoValue.AddTextChangedListener(this);
        }

        void SetConsentLayoutVisibility()
        {
            // A stored member-offers preference of true hides the consent block. Otherwise the
            // block is shown.
            if (localStorageUtility.GetMemberOffersPrefrences())
            {
                AgreeConsentLayout.Visibility = ViewStates.Gone;
            }
            else
            {
                AgreeConsentLayout.Visibility = ViewStates.Visible;
            }
        }

        /// <summary>
        /// Adds one row per reservation under RoomDisplayLayout, in list order. Each row shows the
        /// room number, or the not-assigned text plus the reservation's one-based position,
        /// followed by a colon and the apartment name. For example, a second reservation with no
        /// room and apartment A shows the not-assigned text, then " 2:A". A reservation with room
        /// 1203 and apartment A shows "1203:A".
        /// </summary>
        void AddRoomData()
        {
            // The inflater comes from the activity's context, so the rows use the activity's
            // theme.
            var inflator = LayoutInflater.FromContext(Activity);
            for (int j = 0; j < SelectedReservationsList.Count; j++)
            {
                Reservation reservation = SelectedReservationsList[j];
                var storekeydetails = inflator.Inflate(Resource.Layout.StoreKeyDetailsCell, null, false);
                DalvirenCustomTextView roomNumber = storekeydetails.FindViewById<DalvirenCustomTextView>(Resource.Id.storekeyroomnoapt);
                String roomNumberAndApartmentName = "";

                // Null and empty room numbers both count as unassigned. A room number made of
                // spaces is shown as it is.
                if (reservation.RoomNumber == null || reservation.RoomNumber.Equals(""))
                {
                    roomNumberAndApartmentName = langRegistrationReservation.Current_reservation_not_assigned_room + (" " + (j + 1).ToString()); ;
                }
                else
                {
                    roomNumberAndApartmentName = reservation.RoomNumber;
                }

                roomNumber.Text = roomNumberAndApartmentName + ":" + reservation.ApartmentName;
                RoomDisplayLayout.AddView(storekeydetails);
            }
        }

        /// <summary>
        /// Walks the server's field list once. For each known field name it shows or hides the
        /// label and value, prefills the value, marks the label when the field is mandatory and,
        /// for visible typed fields, attaches a handler that writes edits back to that same
        /// RegistrationFormField and revalidates. Names are trimmed before matching, and names
        /// without a case here are skipped. Each lambda captures its own item, so later edits
        /// update the entry they were created for.
        /// </summary>
        void InitializeData()
        {
            foreach (RegistrationFormField item in registerFormViewModel.RegistrationForm.FieldList)
            {
                var isVisible = item.IsVisible;
                switch (item.FieldName.Trim())
                {
                    case "firstName":
                        if (isVisible)
                        {
                            // The handler is attached before ShowFields sets the prefilled text,
                            // so that assignment already runs it once. The stored name is written
                            // back trimmed, and ValidateInput gives the agree button its first
                            // verdict.
                            FirstNameValue.TextChanged += (a, c) =>
                                                            {
                                                                item.FieldValue = FirstNameValue.Text?.Trim();
                                                                ValidateInput();
                                                            };
                        }

                        // The title is the stored first name followed by the closure text; a
                        // stored value of Alex gives "Alex" plus that text. It is built from the
                        // loaded value and is not updated by later edits.
                        RegistrationPageTitle.Text = item.FieldValue + langRegistrationReservation.Registration_form_step_closure_title;
                        ShowFields(FirstNameLabel, FirstNameValue, isVisible, item.FieldValue, langRegistrationReservation.Reg_form_frist_name, item.IsMandatory);
                        break;

                    case "lastName":
                        if (isVisible)
                        {
                            LastNameValue.TextChanged += (a, c) =>
                                                            {
                                                                item.FieldValue = LastNameValue.Text?.Trim();
                                                                ValidateInput();
                                                            };
                        }

                        ShowFields(LastNameLabel, LastNameValue, isVisible, item.FieldValue, langRegistrationReservation.Reg_form_last_name, item.IsMandatory);
                        break;

                    case "countryOfResidence":
                        // The stored value is a country code, and it is shown as a country name.
                        // When the lookup finds nothing, the raw stored text is shown instead.
                        // FieldValue keeps the code until OnActivityResult replaces it.
                        CountryData countryData = DALVIRENApplication.Current.commonUtilityHelper.GetCountryDataFromCode(string.IsNullOrEmpty(item.FieldValue) ? "" : item.FieldValue);
                        if (countryData != null)
                        {
                            ShowFields(PersonalCountryLabel, PersonalCountryValue, isVisible, countryData.name, langRegistrationReservation.Reg_form_country, item.IsMandatory);
                        }
                        else
                        {
                            ShowFields(PersonalCountryLabel, PersonalCountryValue, isVisible, item.FieldValue, langRegistrationReservation.Reg_form_country, item.IsMandatory);
                        }

                        // The click handler is attached whether or not the field is visible. A
                        // view that is gone cannot be tapped, so for a hidden field it never runs.
                        PersonalCountryValue.Clickable = true;
                        PersonalCountryValue.Click += (a, c) =>
                                                    {
                                                        OpenCountryListActivity("Country", PersonalCountryValue.Text);
                                                    };

                        break;

                    case "birthDay":
                        // ShowFields first shows the raw stored text. SetDate then replaces it
                        // with the dd/MM/yyyy form, or leaves the raw text if the value does not
                        // parse.
                        ShowFields(BirthDayLabel, BirthdayValue, isVisible, item.FieldValue, langRegistrationReservation.Reg_form_birthday, item.IsMandatory);
                        if (!string.IsNullOrEmpty(item.FieldValue))
                        {
                            SetDate(BirthdayValue, item.FieldValue);
                        }

                        if (isVisible)
                        {
                            BirthdayValue.Clickable = true;
                            BirthdayValue.Click += (a, c) =>
                                                    {
                                                        // Passes the displayed text so the picker can open
                                                        // on the date already shown.
                                                        ShowBirthDatePicker(BirthdayValue.Text);
                                                    };
                        }

                        break;

                    case "phoneNumber":
                        // The phone number needs a code view and a number view inside its own
                        // layout, so it has a separate setup instead of ShowFields.
                        SetContactInformationMobileData();
                        break;

                    case "email":
                        if (isVisible)
                        {
                            EmailValue.TextChanged += (a, c) =>
                                                        {
                                                            // This field and the typed fields below store their
                                                            // text untrimmed, unlike the two name fields.
                                                            item.FieldValue = EmailValue.Text;
                                                            ValidateInput();
                                                        };
                        }

                        ShowFields(EmailLabel, EmailValue, isVisible, item.FieldValue, langRegistrationReservation.Reg_form_email, item.IsMandatory);
                        break;

                    case "passport":
                        if (isVisible)
                        {
                            PassportNoValue.TextChanged += (a, c) =>
                                                            {
                                                                item.FieldValue = PassportNoValue.Text;
                                                                ValidateInput();
                                                            };
                        }

                        ShowFields(PassportNoLabel, PassportNoValue, isVisible, item.FieldValue, langRegistrationReservation.Reg_form_passport, item.IsMandatory);
                        break;

                    case "nationality":
                        // Handled like countryOfResidence: the stored code is shown as a country
                        // name, and a new pick stores a new code. The label uses the travel
                        // document text.
                        CountryData countryName = DALVIRENApplication.Current.commonUtilityHelper.GetCountryDataFromCode(string.IsNullOrEmpty(item.FieldValue) ? "" : item.FieldValue);
                        if (countryName != null)
                        {
                            ShowFields(NationalityLabel, NationalityValue, isVisible, countryName.name, langRegistrationReservation.Reg_form_travel_document, item.IsMandatory);
                        }
                        else
                        {
                            ShowFields(NationalityLabel, NationalityValue, isVisible, item.FieldValue, langRegistrationReservation.Reg_form_travel_document, item.IsMandatory);
                        }

                        NationalityValue.Clickable = true;
                        NationalityValue.Click += (a, c) =>
                                                {
                                                    OpenCountryListActivity("Nationality", NationalityValue.Text);
                                                };

                        break;

                    case "visaNumber":

                        if (isVisible)
                        {
                            VisaNumberValue.TextChanged += (a, c) =>
                                                            {
                                                                item.FieldValue = VisaNumberValue.Text;
                                                                ValidateInput();
                                                            };
                        }

                        ShowFields(VisaNumberLabel, VisaNumberValue, isVisible, item.FieldValue, langRegistrationReservation.Reg_form_visa_number, item.IsMandatory);
                        break;

                    case "visaExpire":
                        ShowFields(VisaExpiryLabel, VisaExpiryValue, isVisible, item.FieldValue, langRegistrationReservation.Reg_form_visa_expiry, item.IsMandatory);
                        // Same display rule as the birthday: the raw text is shown first and then
                        // reformatted when it parses.
                        if (!string.IsNullOrEmpty(item.FieldValue))
                        {
                            SetDate(VisaExpiryValue, item.FieldValue);
                        }

                        if (isVisible)
                        {
                            VisaExpiryValue.Clickable = true;
                            VisaExpiryValue.Click += (a, c) =>
                                                        {
                                                            // Unlike the birthday picker, this one does not open
                                                            // on the date already shown.
                                                            ShowVisaExpireDatePicker();
                                                        };
                        }

                        break;

                    case "streetNameAndNumber":
                        if (isVisible)
                        {
                            AdressStreetValue.TextChanged += (a, c) =>
                                                            {
                                                                item.FieldValue = AdressStreetValue.Text;
                                                                ValidateInput();
                                                            };
                        }

                        ShowFields(AdressStreetLabel, AdressStreetValue, isVisible, item.FieldValue, langRegistrationReservation.Reg_form_street, item.IsMandatory);
                        break;

                    case "unitOrApartment":
                        if (isVisible)
                        {
                            AddressUnitValue.TextChanged += (a, c) =>
                                                            {
                                                                item.FieldValue = AddressUnitValue.Text;
                                                                ValidateInput();
                                                            };
                        }

                        ShowFields(AddressUnitLabel, AddressUnitValue, isVisible, item.FieldValue, langRegistrationReservation.Reg_form_apartment, item.IsMandatory);
                        break;

                    case "city":
                        if (isVisible)
                        {
                            AddressCityValue.TextChanged += (a, c) =>
                                                            {
                                                                item.FieldValue = AddressCityValue.Text;
                                                                ValidateInput();
                                                            };
                        }

                        ShowFields(AddressCityLabel, AddressCityValue, isVisible, item.FieldValue, langRegistrationReservation.Reg_form_city, item.IsMandatory);
                        break;

                    case "postalCode":
                        if (isVisible)
                        {
                            AddressPostalValue.TextChanged += (a, c) =>
                                                            {
                                                                item.FieldValue = AddressPostalValue.Text;
                                                                ValidateInput();
                                                            };
                        }

                        ShowFields(AddressPostalLabel, AddressPostalValue, isVisible, item.FieldValue, langRegistrationReservation.Reg_form_postal, item.IsMandatory);
                        break;

                    case "country":
                        // Handled like countryOfResidence, but for the address country: the stored
                        // code is shown as a name, and the search result stores a code.
                        CountryData countryDataFromCode = DALVIRENApplication.Current.commonUtilityHelper.GetCountryDataFromCode(string.IsNullOrEmpty(item.FieldValue) ? "" : item.FieldValue);
                        if (countryDataFromCode != null)
                        {
                            ShowFields(AddressCountryLabel, AddressCountryValue, isVisible, countryDataFromCode.name, langRegistrationReservation.Reg_form_country, item.IsMandatory);
                        }
                        else
                        {
                            ShowFields(AddressCountryLabel, AddressCountryValue, isVisible, item.FieldValue, langRegistrationReservation.Reg_form_country, item.IsMandatory);
                        }

                        AddressCountryValue.Clickable = true;
                        AddressCountryValue.Click += (a, c) =>
                                                {
                                                    OpenCountryListActivity("AddressCountry", AddressCountryValue.Text);
                                                };

                        break;

                    case "emergencyFirstName":
                        if (isVisible)
                        {
                            EmergencyFirstNameValue.TextChanged += (a, c) =>
                                                            {
                                                                item.FieldValue = EmergencyFirstNameValue.Text;
                                                                ValidateInput();
                                                            };
                        }

                        ShowFields(EmergencyFirstNameLabel, EmergencyFirstNameValue, isVisible, item.FieldValue, langRegistrationReservation.Reg_form_frist_name, item.IsMandatory);
                        break;

                    case "emergencyPhoneNumber":
                        // The emergency phone number uses the same code and number handling as the
                        // main phone number.
                        SetEmergencyContactInformationMobileData();
                        break;

                    case "relationship":
                        if (isVisible)
                        {
                            EmergencyRelationValue.TextChanged += (a, c) =>
                                                            {
                                                                item.FieldValue = EmergencyRelationValue.Text;
                                                                ValidateInput();
                                                            };
                        }

                        ShowFields(EmergencyRelationShipLabel, EmergencyRelationValue, isVisible, item.FieldValue, langRegistrationReservation.Reg_form_relationship, item.IsMandatory);
                        break;

                    case "emergencyLastName":
                        if (isVisible)
                        {
                            EmergencyLastNameValue.TextChanged += (a, c) =>
                                                            {
                                                                item.FieldValue = EmergencyLastNameValue.Text;
                                                                ValidateInput();
                                                            };
                        }

                        ShowFields(EmergencyLastNameLabel, EmergencyLastNameValue, isVisible, item.FieldValue, langRegistrationReservation.Reg_form_last_name, item.IsMandatory);
                        break;

                    default:
                        break;
                }
            }

            // Loading ends here, once every field has been set up and the first prefill-triggered
            // validation has run.
            progressDialog.Dismiss();
        }

        /// <summary>
        /// Shows or hides a label together with its editable value. When visible, the value is set
        /// to the given text (null becomes empty) and the hint is cleared if the value ends up
        /// empty. The label gets the given text, with a colored star appended when the field is
        /// mandatory, so the label text Email becomes Email*. When hidden, both views are set to
        /// gone and neither text is changed.
        /// </summary>
        void ShowFields(DalvirenCustomTextView label, DalvirenCustomEditText value, bool isVisible,
                        string valuetobediaplyed, string labelvalue, bool isMandatory)
        {
            if (isVisible)
            {
                label.Visibility = ViewStates.Visible;
                value.Visibility = ViewStates.Visible;
                value.Text = string.IsNullOrEmpty(valuetobediaplyed) ? "" : valuetobediaplyed;

                if (value.Text == null || value.Text.Equals(""))
                {
                    value.Hint = string.Empty;
                }

                if (isMandatory)
                {
                    // The star is its own spannable, so the color span covers only its one
                    // character and not the label text before it.
                    SpannableStringBuilder spannableStringBuilder = new SpannableStringBuilder();

                    string star = "*";
                    SpannableString redSpannable = new SpannableString(star);
                    redSpannable.SetSpan(new ForegroundColorSpan(Android.Graphics.Color.ParseColor("#C10327")), 0, star.Length, 0);

                    spannableStringBuilder.Append(labelvalue);

                    spannableStringBuilder.Append(redSpannable);

                    label.SetText(spannableStringBuilder, TextView.BufferType.Spannable);
                }
                else
                {
                    label.Text = labelvalue;
                }
            }
            else
            {
                label.Visibility = ViewStates.Gone;
                value.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// The same logic for values that are plain text views, such as dates and countries, which
        /// the user fills through pickers rather than by typing.
        /// </summary>
        void ShowFields(DalvirenCustomTextView label, DalvirenCustomTextView value, bool isVisible,
                      string valuetobediaplyed, string labelvalue, bool isMandatory)
        {
            if (isVisible)
            {
                label.Visibility = ViewStates.Visible;
                value.Visibility = ViewStates.Visible;
                value.Text = string.IsNullOrEmpty(valuetobediaplyed) ? "" : valuetobediaplyed;

                if (value.Text == null || value.Text.Equals(""))
                {
                    value.Hint = string.Empty;
                }

                if (isMandatory)
                {
                    SpannableStringBuilder spannableStringBuilder = new SpannableStringBuilder();

                    string star = "*";
                    SpannableString redSpannable = new SpannableString(star);
                    redSpannable.SetSpan(new ForegroundColorSpan(Android.Graphics.Color.ParseColor("#C10327")), 0, star.Length, 0);

                    spannableStringBuilder.Append(labelvalue);

                    spannableStringBuilder.Append(redSpannable);

                    label.SetText(spannableStringBuilder, TextView.BufferType.Spannable);
                }
                else
                {
                    label.Text = labelvalue;
                }
            }
            else
            {
                label.Visibility = ViewStates.Gone;
                value.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Shows the spinner, awaits the form from the view model, and then either builds the
        /// fields or shows the error popup, which closes the screen. A form with no fields, or a
        /// null field list, is treated as an error just like a null form.
        /// </summary>
        async Task CallRegistrationFormData()
        {
            progressDialog.Show();
            await registerFormViewModel.GetRegistrationForm();

            if (registerFormViewModel.RegistrationForm != null)
            {
                if (registerFormViewModel.RegistrationForm.FieldList == null || registerFormViewModel.RegistrationForm.FieldList.Count == 0)
                {
                    ShowErrorMessage();
                }
                else
                {
                    InitializeData();
                    // Section titles are set after the fields so they follow the flags of the form
                    // that has just loaded.
                    SetTitlesVisibility();
                }
            }
            else
            {
                progressDialog.Dismiss();
                ShowErrorMessage();
            }
        }

        /// <summary>
        /// Popup with the form error texts. Dismissing it finishes the whole activity, so the user
        /// is not left on an empty form.
        /// </summary>
        void ShowErrorMessage()
        {
            var popup = new DalvirenPopupDialog(Activity, langRegistrationReservation.Reg_form_error_title,
               langRegistrationReservation.Reg_form_error_message);
            popup.AlertDismissed += (c, ev) =>
            {
                Activity.Finish();
            };

            // The popup is 80 percent of the screen width, truncated to whole pixels; on a
            // 1080-pixel-wide screen that is 864.
            int width = (int)(Resources.DisplayMetrics.WidthPixels * 0.8);

            popup.GetPopupDialog().Window.SetLayout(width, ViewGroup.LayoutParams.WrapContent);
            popup.ShowDialog();
        }


        /// <summary>
        /// Submits the form through the view model and routes on the response. A submitted response
        /// sends one submitted event per reservation and then continues by NextScreen. A null
        /// response, one not marked as submitted, or a next screen with no branch here all show the
        /// failure dialog.
        /// </summary>
        async void AgreementButtonOnClick()
        {
            progressDialog.Show();

            var formSubmitResponse = await registerFormViewModel.SubmitRegistrationForm();

            // The spinner is dismissed before any branch runs, so every outcome, including
            // failure, ends with it closed.
            progressDialog.Dismiss();

            if (formSubmitResponse != null && formSubmitResponse.FormSubmitted)
            {
                foreach (var reservation in SelectedReservationsList)
                {
                    DALVIREN.Droid.PlatformHelper.DALVIRENAnalytics.GuestAnalytics.GetAnalyticsInstance().TrackCTAForm("submitted", "registration", "check in registration", -1, reservation, -1, "", eventId);
                }

                if (formSubmitResponse.NextScreen == NavigationScreen.SampleHealthForm)
                {
                    // The checked-in status is saved before the success screen is pushed. That
                    // screen receives the reservations, the view model's health form flag and key
                    // collection message, and the response's alert type.
                    await registerFormViewModel.SaveCheckedInStatus();
                    FragmentTransaction fragmentTransaction = Activity.SupportFragmentManager.BeginTransaction();
                    fragmentTransaction.Add(Resource.Id.detailFragmentContainer,
                                            new SuccessRegistrationFragment(false, false, null, SelectedReservationsList, registerFormViewModel.CanShowHealthForm, registerFormViewModel?.CollectKeyMessage, formSubmitResponse.SuccessAlertType));
                    fragmentTransaction.SetTransition((int)FragmentTransit.FragmentOpen);
                    fragmentTransaction.AddToBackStack(null);
                    fragmentTransaction.Commit();
                }
                else if (formSubmitResponse.NextScreen == NavigationScreen.ReservationSummary)
                {
                    FragmentTransaction fragmentTransaction = Activity.SupportFragmentManager.BeginTransaction();
                    // The summary screen receives the charges from the submit response. Like the
                    // success screen, it is added over this form and placed on the back stack.
                    fragmentTransaction.Add(Resource.Id.detailFragmentContainer,
                                            new ReservationSummaryFragment(formSubmitResponse.ReservationCharges));
                    fragmentTransaction.SetTransition((int)FragmentTransit.FragmentOpen);
                    fragmentTransaction.AddToBackStack(null);
                    fragmentTransaction.Commit();
                }
                else if (formSubmitResponse.NextScreen == NavigationScreen.ThankYou)
                {
                    ShowThankYouSuccessMessage();
                }
                else
                {
                    ShowFailureMessage();
                }
            }
            else
            {
                ShowFailureMessage();
            }
        }

        /// <summary>
        /// Shows the unexpected error dialog. Its OK button goes to OnFailureOkClik, which also
        /// leaves the form.
        /// </summary>
        void ShowFailureMessage()
        {
            failureDialog = new DalvirenSuccessDialog(Activity, langRegistrationReservation.Unexpected_error_popup_title,
                                 langRegistrationReservation.Unexpected_error_popup_message, OnFailureOkClik);

            int width = (int)(Resources.DisplayMetrics.WidthPixels * 0.8);
            failureDialog.GetPopupDialog().Window.SetLayout(width, ViewGroup.LayoutParams.WrapContent);
            failureDialog.ShowDialog();
        }

        /// <summary>
        /// The thank-you dialog reuses failureDialog and the same OK handler, so confirming it also
        /// leaves the form by a back press.
        /// </summary>
        void ShowThankYouSuccessMessage()
        {
            failureDialog = new DalvirenSuccessDialog(Activity, langRegistrationReservation.Registration_submitted_info_received,
                                 langRegistrationReservation.Registration_submitted_thank_you, OnFailureOkClik);
            int width = (int)(Resources.DisplayMetrics.WidthPixels * 0.8);
            failureDialog.GetPopupDialog().Window.SetLayout(width, ViewGroup.LayoutParams.WrapContent);
            failureDialog.ShowDialog();
        }

        /// <summary>
        /// OK handler shared by both dialogs. It hides whichever dialog failureDialog holds, then
        /// acts as a back press to leave the form.
        /// </summary>
        void OnFailureOkClik(object sender, EventArgs e)
        {
            if (failureDialog != null)
            {
                failureDialog.HideDialog();
            }
            Activity.OnBackPressed();
        }

        /// <summary>
        /// Parses the stored date with the invariant culture and shows it with the pattern
        /// dd/MM/yyyy, so 1990-04-23 becomes 23/04/1990. A value that fails to parse is logged, and
        /// the view keeps the text it already had.
        /// </summary>
        void SetDate(DalvirenCustomTextView textView, String dateresponse)
        {
            String datetobdeisplayedonui = "";
            try
            {
                datetobdeisplayedonui = DateTime.Parse(dateresponse, CultureInfo.InvariantCulture, DateTimeStyles.None).ToString("dd/MM/yyyy");
                textView.Text = datetobdeisplayedonui;
            }
            catch (Exception e)
            {
                DALVIRENLoger.Write(e.ToString());
            }

        }


        /// <summary>
        /// Sets up the main phone row from the phoneNumber field. It marks the label, shows or
        /// hides the whole row, wires the code search and a handler that stores code|number, then
        /// splits a stored code|number back into the two views. Nothing happens when the form has
        /// no field with that exact name; unlike the switch in InitializeData, this lookup does not
        /// trim the name.
        /// </summary>
        void SetContactInformationMobileData()
        {
            var PhoneNumberField = registerFormViewModel.RegistrationForm.FieldList.Find(item => item.FieldName.Equals("phoneNumber"));
            if (PhoneNumberField != null)
            {
                if (PhoneNumberField.IsMandatory)
                {
                    SpannableStringBuilder spannableStringBuilder = new SpannableStringBuilder();

                    string star = "*";
                    SpannableString redSpannable = new SpannableString(star);
                    redSpannable.SetSpan(new ForegroundColorSpan(Android.Graphics.Color.ParseColor("#C10327")), 0, star.Length, 0);

                    spannableStringBuilder.Append(langRegistrationReservation.Reg_form_phone);

                    spannableStringBuilder.Append(redSpannable);

                    // The fragment's watcher is registered on the code view only when the field is
                    // mandatory.
                    PhoneCodeValue.AddTextChangedListener(this);
                    PhoneNumberLabel.SetText(spannableStringBuilder, TextView.BufferType.Spannable);
                }
                else
                {
                    PhoneNumberLabel.Text = langRegistrationReservation.Reg_form_phone;
                }

                if (PhoneNumberField.IsVisible)
                {
                    PhoneNumberContactLayout.Visibility = ViewStates.Visible;
                    PhoneNumberLabel.Visibility = ViewStates.Visible;

                    PhoneCodeValue.Clickable = true;
                    PhoneCodeValue.Click += (a, c) =>
                                           {
                                               OpenCountryListActivity("CountryCode", PhoneCodeValue.Text);
                                           };

                    // This registration is only for the started event; the TextChanged handler
                    // below does the storing.
                    PhoneNumberValue.AddTextChangedListener(this);
                    PhoneNumberValue.TextChanged += (a, c) =>
                    {
                        // The code and number are joined with a pipe: code 44 and number 12345
                        // give 44|12345, and an empty number still gives 44|.
                        if (PhoneCodeValue.Text != null)
                        {
                            string phoneCode = PhoneCodeValue.Text + "|" + PhoneNumberValue.Text;
                            PhoneNumberField.FieldValue = phoneCode;
                            ValidateInput();
                        }
                    };
                    // The handler above is already attached, so setting the number from the stored
                    // value also rewrites FieldValue and revalidates.
                    if (!string.IsNullOrEmpty(PhoneNumberField.FieldValue) && PhoneNumberField.FieldValue.Contains("|"))
                    {
                        // Split on every pipe, but only the first two parts are used. So 44|12345
                        // gives code 44 and number 12345, and any text after a second pipe is
                        // dropped.
                        var phoneArray = PhoneNumberField.FieldValue.Split("|");
                        if (phoneArray != null && phoneArray.Count() > 1)
                        {
                            PhoneCodeValue.Text = phoneArray[0];
                            PhoneNumberValue.Text = phoneArray[1];
                        }
                        else
                        {
                            PhoneNumberValue.Hint = string.Empty;
                        }
                    }
                    else
                    {
                        PhoneNumberValue.Hint = string.Empty;

                    }
                }
                else
                {
                    PhoneNumberContactLayout.Visibility = ViewStates.Gone;
                    PhoneNumberLabel.Visibility = ViewStates.Gone;
                }
            }
        }

        /// <summary>
        /// Same setup as the main phone row, for the emergencyPhoneNumber field, with the code
        /// search opened as EmergencyCountryCode. No watcher is added here; the number view already
        /// has one from InitializeViews, and the code view has none.
        /// </summary>
        void SetEmergencyContactInformationMobileData()
        {
            var PhoneNumberField = registerFormViewModel.RegistrationForm.FieldList.Find(item => item.FieldName.Equals("emergencyPhoneNumber"));
            if (PhoneNumberField != null)
            {
                if (PhoneNumberField.IsMandatory)
                {
                    SpannableStringBuilder spannableStringBuilder = new SpannableStringBuilder();

                    string star = "*";
                    SpannableString redSpannable = new SpannableString(star);
                    redSpannable.SetSpan(new ForegroundColorSpan(Android.Graphics.Color.ParseColor("#C10327")), 0, star.Length, 0);

                    spannableStringBuilder.Append(langRegistrationReservation.Reg_form_phone);

                    spannableStringBuilder.Append(redSpannable);

                    EmergencyPhoneNumberLabel.SetText(spannableStringBuilder, TextView.BufferType.Spannable);
                }
                else
                {
                    EmergencyPhoneNumberLabel.Text = langRegistrationReservation.Reg_form_phone;
                }

                if (PhoneNumberField.IsVisible)
                {
                    EmergencyPhoneNumberContactLayout.Visibility = ViewStates.Visible;
                    EmergencyPhoneNumberLabel.Visibility = ViewStates.Visible;

                    EmergencyPhoneCodeValue.Clickable = true;
                    EmergencyPhoneCodeValue.Click += (a, c) =>
                    {
                        OpenCountryListActivity("EmergencyCountryCode", EmergencyPhoneCodeValue.Text);
                    };

                    EmergencyPhoneNumberValue.TextChanged += (a, c) =>
                    {
                        if (EmergencyPhoneCodeValue.Text != null)
                        {
                            string phoneCode = EmergencyPhoneCodeValue.Text + "|" + EmergencyPhoneNumberValue.Text;
                            PhoneNumberField.FieldValue = phoneCode;
                            ValidateInput();
                        }
                    };
                    if (!string.IsNullOrEmpty(PhoneNumberField.FieldValue) && PhoneNumberField.FieldValue.Contains("|"))
                    {
                        var phoneArray = PhoneNumberField.FieldValue.Split("|");
                        if (phoneArray != null && phoneArray.Count() > 1)
                        {
                            EmergencyPhoneCodeValue.Text = phoneArray[0];
                            EmergencyPhoneNumberValue.Text = phoneArray[1];
                        }
                        else
                        {
                            EmergencyPhoneNumberValue.Hint = string.Empty;
                        }
                    }
                    else
                    {
                        EmergencyPhoneNumberValue.Hint = string.Empty;
                    }
                }
                else
                {
                    EmergencyPhoneNumberContactLayout.Visibility = ViewStates.Gone;
                    EmergencyPhoneNumberLabel.Visibility = ViewStates.Gone;
                }
            }
        }

        /// <summary>
        /// Opens a date picker on the displayed birthday or, when there is none, on the first day
        /// of the current month. The latest selectable date is the current moment, so no future
        /// date can be picked.
        /// </summary>
        void ShowBirthDatePicker(string currentSelectedDate)
        {
            var currentDate = DateTime.Today;
            var year = currentDate.Year;
            var month = currentDate.Month - 1;
            var day = 1;

            if (!string.IsNullOrEmpty(currentSelectedDate))
            {
                // Expects dd/MM/yyyy as written by SetDate and OnBirthDateSet: 23/04/1990 gives
                // year 1990, zero-based month 3 and day 23. Fewer than three parts keep the
                // defaults. A part that is not a number is logged, and whatever was parsed before
                // it is kept.
                var dateArray = currentSelectedDate.Split("/");
                try
                {
                    if (dateArray.Length > 2)
                    {
                        year = Java.Lang.Integer.ParseInt(dateArray[2]);
                        // Picker months are zero-based, and a month of 0 or less is clamped to
                        // January.
                        month = Java.Lang.Integer.ParseInt(dateArray[1]) > 0 ? Java.Lang.Integer.ParseInt(dateArray[1]) - 1 : 0;
                        day = Java.Lang.Integer.ParseInt(dateArray[0]);
                    }
                }
                catch (Exception ex)
                {
                    DALVIREN.Core.Helpers.DALVIRENLoger.WriteLine(ex.Message);
                }
            }

            // The calendar is taken now, in the stored locale, so its time is the upper bound
            // applied as MaxDate below.
            var calendar = Java.Util.Calendar.GetInstance(LocalStorageUtility.CurrentLocacle);
            var currentLanguage = CopyWriteHelper.Instance().CurrentLanguage;

            // The language check is case-insensitive and accepts either "chinese" or "zh". In that
            // case the default locale and the activity's configuration locale are changed before
            // the dialog is built.
            if (currentLanguage.ToLower().Equals("chinese") || currentLanguage.ToLower().Equals("zh"))
            {
                Java.Util.Locale.Default = Java.Util.Locale.Chinese;
                Configuration config = Activity.Resources.Configuration;
                config.SetLocale(Java.Util.Locale.Chinese);
            }

            DatePickerDialog datePickerDialog = new DatePickerDialog(Activity, Resource.Style.DatePickerDialogCutomTheme, OnBirthDateSet, year, month, day);
            datePickerDialog.DatePicker.MaxDate = calendar.TimeInMillis;
            datePickerDialog.Show();
        }

        /// <summary>
        /// Opens a picker on today with no upper or lower bound, so past and future dates can both
        /// be picked. Its buttons are relabelled with localized OK and cancel texts.
        /// </summary>
        void ShowVisaExpireDatePicker()
        {
            var currentDate = DateTime.Today;
            var currentLanguage = CopyWriteHelper.Instance().CurrentLanguage;

            if (currentLanguage.ToLower().Equals("chinese") || currentLanguage.ToLower().Equals("zh"))
            {
                Java.Util.Locale.Default = Java.Util.Locale.TraditionalChinese;
                Configuration config = Activity.Resources.Configuration;
                config.SetLocale(Java.Util.Locale.Chinese);
            }
            DatePickerDialog datePickerDialog = new DatePickerDialog(Activity, Resource.Style.DatePickerDialogCutomTheme, OnVisaExpiryDateSet, currentDate.Year, currentDate.Month - 1, currentDate.Day);

            // The dialog itself is passed as the click listener, so the relabelled buttons keep
            // the dialog's own date-set and cancel behavior.
            datePickerDialog.SetButton((int)DialogButtonType.Positive, langRegistrationReservation.Go_green_ok, datePickerDialog);
            datePickerDialog.SetButton((int)DialogButtonType.Negative, langRegistrationReservation.Report_defect_gallery_cancel, datePickerDialog);

            datePickerDialog.Show();
        }

        /// <summary>
        /// Turns the picked date into two strings: dd/MM/yyyy for the view and yyyy-MM-dd for
        /// FieldValue. Picking 23 April 1990 gives month 3 from the picker, shows 23/04/1990 and
        /// stores 1990-04-23.
        /// </summary>
        void OnBirthDateSet(object sender, DatePickerDialog.DateSetEventArgs e)
        {
            var dateFormat = new Android.Icu.Text.SimpleDateFormat("dd/MM/yyyy", LocalStorageUtility.CurrentLocacle);
            var serverdateFormat = new Android.Icu.Text.SimpleDateFormat("yyyy-MM-dd", LocalStorageUtility.CurrentLocacle);

            var picker = (DatePicker)sender;

            var year = picker.Year;
            var month = picker.Month;
            var date = picker.DayOfMonth;

            // A shared calendar. Set changes only the year, month and day, so its time of day
            // stays whatever it held before, which the date-only formats ignore.
            var calendarInstance = LocalStorageUtility.GlobalCalendar;
            calendarInstance.Set(year, month, date);

            var formattedDate = dateFormat.Format(calendarInstance.Time);
            var serverFormattedDate = serverdateFormat.Format(calendarInstance.Time);

            BirthdayValue.Text = formattedDate.ToString();
            // The field is looked up by name when the date is picked. Without a birthDay field,
            // only the view changes and no validation runs.
            var birthDayField = registerFormViewModel.RegistrationForm.FieldList.Find(item => item.FieldName.Equals("birthDay"));
            if (birthDayField != null)
            {
                birthDayField.FieldValue = serverFormattedDate.ToString();
                ValidateInput();
            }
        }

        /// <summary>
        /// Same conversion as OnBirthDateSet, for the visa expiry. The view gets dd/MM/yyyy and the
        /// visaExpire field gets yyyy-MM-dd.
        /// </summary>
        void OnVisaExpiryDateSet(object sender, DatePickerDialog.DateSetEventArgs e)
        {
            var dateFormat = new Android.Icu.Text.SimpleDateFormat("dd/MM/yyyy", LocalStorageUtility.CurrentLocacle);
            var serverdateFormat = new Android.Icu.Text.SimpleDateFormat("yyyy-MM-dd", LocalStorageUtility.CurrentLocacle);

            var picker = (DatePicker)sender;

            var year = picker.Year;
            var month = picker.Month;
            var date = picker.DayOfMonth;

            var calendarInstance = LocalStorageUtility.GlobalCalendar;
            calendarInstance.Set(year, month, date);

            var formattedDate = dateFormat.Format(calendarInstance.Time);
            var serverFormattedDate = serverdateFormat.Format(calendarInstance.Time);

            VisaExpiryValue.Text = formattedDate.ToString();
            var visaExpireField = registerFormViewModel.RegistrationForm.FieldList.Find(item => item.FieldName.Equals("visaExpire"));
            if (visaExpireField != null)
            {
                visaExpireField.FieldValue = serverFormattedDate.ToString();
                ValidateInput();
            }
        }

        /// <summary>
        /// Called right after each FieldValue write, so the button reflects the model as it has
        /// just been updated.
        /// </summary>
        public void ValidateInput()
        {
            AgreeButton.Enabled = registerFormViewModel.ValidateModel();
        }

        /// <summary>
        /// Starts the country search screen for a result with request code 0, passing which input
        /// asked and its current text. OnActivityResult relies on TypeOfInput coming back in the
        /// result to know which field to fill.
        /// </summary>
        void OpenCountryListActivity(String typeOfInput, String selectedText)
        {
            Intent intent = new Intent(Activity, typeof(CountrySearchFragment));
            intent.PutExtra("TypeOfInput", typeOfInput);
            intent.PutExtra("SelectedText", selectedText);
            StartActivityForResult(intent, 0);
        }

        public override void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // A cancelled search leaves every field unchanged.
            if (resultCode == (int)Result.Ok)
            {
                // The result carries a country name, code and dial code. Which of them is used
                // depends on the input that asked.
                var clickedInput = data.GetStringExtra("TypeOfInput");
                var selectedCountryName = data.GetStringExtra("SELECTEDCOUNTRYNAME");
                var selectedCountryCode = data.GetStringExtra("SELECTEDCOUNTRYCODE");
                var selectedCountryDialCode = data.GetStringExtra("SELECTEDCOUNTRYDIALCODE");

                // For the three country fields, the view shows the name and FieldValue stores the
                // code, then the form is revalidated.
                if (clickedInput.Equals("Nationality"))
                {
                    NationalityValue.Text = selectedCountryName;
                    var nationalityField = registerFormViewModel.RegistrationForm.FieldList.Find(item => item.FieldName.Equals("nationality"));
                    if (nationalityField != null)
                    {
                        nationalityField.FieldValue = selectedCountryCode;
                        ValidateInput();
                    }
                }
                else if (clickedInput.Equals("Country"))
                {
                    PersonalCountryValue.Text = selectedCountryName;
                    // Despite its variable name, this is the countryOfResidence entry.
                    var nationalityField = registerFormViewModel.RegistrationForm.FieldList.Find(item => item.FieldName.Equals("countryOfResidence"));
                    if (nationalityField != null)
                    {
                        nationalityField.FieldValue = selectedCountryCode;
                        ValidateInput();
                    }
                }
                else if (clickedInput.Equals("AddressCountry"))
                {
                    AddressCountryValue.Text = selectedCountryName;
                    var countryField = registerFormViewModel.RegistrationForm.FieldList.Find(item => item.FieldName.Equals("country"));
                    if (countryField != null)
                    {
                        countryField.FieldValue = selectedCountryCode;
                        ValidateInput();
                    }
                }
                else if (clickedInput.Equals("CountryCode"))
                {
                    // For phone codes, the view shows the dial code and FieldValue stores dial
                    // code and number as code|number, the same format the number's TextChanged
                    // handler writes.
                    var PhoneNumberField = registerFormViewModel.RegistrationForm.FieldList.Find(item => item.FieldName.Equals("phoneNumber"));
                    PhoneCodeValue.Text = selectedCountryDialCode;
                    if (PhoneNumberValue.Text != null)
                    {
                        string phoneCode = selectedCountryDialCode + "|" + PhoneNumberValue.Text;
                        PhoneNumberField.FieldValue = phoneCode;
                        ValidateInput();
                    }
                }
                else if (clickedInput.Equals("EmergencyCountryCode"))
                {
                    var PhoneNumberField = registerFormViewModel.RegistrationForm.FieldList.Find(item => item.FieldName.Equals("emergencyPhoneNumber"));
                    EmergencyPhoneCodeValue.Text = selectedCountryDialCode;
                    if (EmergencyPhoneNumberValue.Text != null)
                    {
                        string phoneCode = selectedCountryDialCode + "|" + EmergencyPhoneNumberValue.Text;
                        PhoneNumberField.FieldValue = phoneCode;
                        ValidateInput();
                    }
                }
            }
        }

        /// <summary>
        /// Interface callbacks that only write a log line here.
        /// </summary>
        public void DidReceiveSuccess()
        {
            DALVIREN.Core.Helpers.DALVIRENLoger.WriteLine("DidReceiveSuccess");
        }

        public void DidReceiveFailure()
        {
            DALVIREN.Core.Helpers.DALVIRENLoger.WriteLine("DidReceiveFailure");
        }

        /// <summary>
        /// Each section title follows its flag on the loaded form. The fields under a title are
        /// shown or hidden separately by their own IsVisible.
        /// </summary>
        void SetTitlesVisibility()
        {
            if (registerFormViewModel.RegistrationForm.CanShowAddress)
            {
                AddressTitleLabel.Visibility = ViewStates.Visible;
            }
            else
            {
                AddressTitleLabel.Visibility = ViewStates.Gone;
            }

            if (registerFormViewModel.RegistrationForm.CanShowContactInformation)
            {
                ContactInformationTitleLabel.Visibility = ViewStates.Visible;
            }
            else
            {
                ContactInformationTitleLabel.Visibility = ViewStates.Gone;
            }

            if (registerFormViewModel.RegistrationForm.CanShowEmergencyContact)
            {
                EmergencyContactLabel.Visibility = ViewStates.Visible;
            }
            else
            {
                EmergencyContactLabel.Visibility = ViewStates.Gone;
            }

            if (registerFormViewModel.RegistrationForm.CanShowPassportInformation)
            {
                PassportInfoTitleLabel.Visibility = ViewStates.Visible;
            }
            else
            {
                PassportInfoTitleLabel.Visibility = ViewStates.Gone;
            }

            if (registerFormViewModel.RegistrationForm.CanShowPersonalDetails)
            {
                PersonalDetailTitleLabel.Visibility = ViewStates.Visible;
            }
            else
            {
                PersonalDetailTitleLabel.Visibility = ViewStates.Gone;
            }
        }

        #region ITextWatcher implementation
        /// <summary>
        /// Any change on a watched field counts, including text set by code. The first change sends
        /// a started event per reservation and sets isFormStarted, so later changes do nothing.
        /// </summary>
        public void OnTextChanged(Java.Lang.ICharSequence s, int start, int before, int count)
        {
            if (!isFormStarted)
            {
                foreach (var reservation in SelectedReservationsList)
                {
                    DALVIREN.Droid.PlatformHelper.DALVIRENAnalytics.GuestAnalytics.GetAnalyticsInstance().TrackCTAForm("started", "registration", "check in registration", -1, reservation, -1, "", eventId);
                }
                isFormStarted = true;
            }
        }

        /// <summary>
        /// Required by ITextWatcher and left empty; only OnTextChanged is used.
        /// </summary>
        public void AfterTextChanged(IEditable s)
        {
        }

        public void BeforeTextChanged(Java.Lang.ICharSequence s, int start, int count, int after)
        {
        }
        #endregion
    }
}
