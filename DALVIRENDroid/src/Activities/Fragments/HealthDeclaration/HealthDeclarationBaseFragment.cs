/*
 * Builds, validates and submits a health declaration form for the reservations handed to the
 * constructor. OnCreateView creates the view model, binds the fixed views, applies localized text,
 * fetches the questions asynchronously and adds a spinner row for each one, and adds a checkbox
 * row for each guest. Every input change goes through ValidateInput: address fields, up to nine
 * extra address blocks, date ranges from the picker, countries returned by a separate activity,
 * the travel reason from a child fragment, the answer spinners and both consent checkboxes.
 * ValidateInput enables Submit only when the whole form is complete. Submit sends the primary
 * address and the extra addresses to the view model and then shows a success or failure dialog.
 * The analytics events "loaded", "started" and "submitted" all share one eventId, and "started" is
 * sent only once, guarded by isFormStarted.
 */
using Android.OS;
using Android.Support.V4.App;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Core.Models.Inpute;
using DALVIREN.Core.ViewModels.Base;
using DALVIREN.Core.ViewModels.SocialPost;
using DALVIREN.Droid.Activities.Fragments.Registration;
using DALVIREN.Droid.Adapters;
using DALVIREN.Droid.CustomRenderers;
using DALVIREN.Droid.LocalStorage;
using DALVIREN.Droid.PlatformHelper.DALVIRENAnalytics;
using Com.Dranebex.Smoothdaterangepicker.Date;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DALVIREN.Droid.Activities.Fragments.HealthDeclaration
{
    /// <summary>
    /// The fragment implements the callback interfaces itself, so the travel reason fragment, the
    /// date range picker and every text watcher registered here all call back into this instance.
    /// </summary>
    public class HealthDeclarationBaseFragment : DalvirenBaseFragment, IViewModelInteraction, IHealthDeclarationTravelreasonSelection, SmoothDateRangePickerFragment.IOnDateRangeSetListener, ITextWatcher
    {
        DalvirenCustomTextView TitleTextView;
        DalvirenCustomButton AddAdressButton, SubmitButton, SelectReasonButton;
        LinearLayout AdressLinearLayout, GuestLinearLayout, DeclarationQuestionLayout;
        HealthDeclarationViewModel healthDeclarationViewModel;
        /// <summary>
        /// Each extra address block has an entry here, keyed by the generated tag that is also set
        /// on the block's root view. The block's change handlers keep the entry's fields current.
        /// Count is used for the nine-block limit and for the number in each new block's title.
        /// </summary>
        Dictionary<string, LocationVisited> SelectedLocationDictionary;
        DalvirenCustomTextView PrimaryAdressRemoveTextView;
        DalvirenCustomEditText PrimaryAdressStreetEditText, PrimaryAdressUnitEditText, PrimaryAdressCityEditText, PrimaryAdressPostalcodeEditText;
        DalvirenCustomTextView PrimaryCountryTextView, PrimaryAdressDateTextView, PrimaryAdresstitleTextView;
        CheckBox DeclareCheckBox, AggrementCheckBox;
        /// <summary>
        /// These are set only by OnTravelSelectionReason, and ValidateInput needs at least one of
        /// them to be non-empty before it enables Submit.
        /// </summary>
        string TravelReasonSelected, TravelReasonOthres;
        DalvirenSuccessDialog failureDialog, successDialog;
        LangHealthForm langHealthForm;
        /// <summary>
        /// The counter starts at 1 and never goes down, even when a block is removed. Every
        /// generated block tag is therefore different from the ones before it.
        /// </summary>
        int counter = 1;
        DalvirenCustomTextView DeclarationTopTextView;
        DalvirenCustomTextView TravelReasonTitle, AcknowledegmmentText, MytravelReasonText, PersonalDetailsTitle, PersonalInfoMessageText;
        DalvirenCustomTextView HealthDeclarationAddressMessage, DeclarationTitleMessageText, AgreementConsentTextView, DeclareConsentTextView;
        DalvirenCustomTextView RequiredFieldTextView, PrimarystreetTitleTextView, PrimaryunitTitleTextView, PrimaryCityTitleTextView;
        DalvirenCustomTextView PrimaryPostalCodeTitleTextView, PrimaryCountryTitleTextView, PrimaryTravelDatesTextView, GuestTitleTextView;
        DalvirenCustomTextView GuestDescriptionTextView;
        DalvirenCustomTextView SelectedTravelReason;
        CurrentReservation SelectedCurrentReservation;

        /// <summary>
        /// Holds the IDs of the questions whose spinner is on a position other than 0.
        /// ValidateInput compares its count with the number of questions.
        /// </summary>
        List<string> AnsweredQuestionList;
        ImageView BackButton;
        /// <summary>
        /// This flag chooses which container the travel reason fragment is added to. It also
        /// decides whether going back finishes the activity or just performs a back press.
        /// </summary>
        bool IsFromSuccessScreen;
        LinearLayout TopBarLinearLayout;
        List<Reservation> HealthDeclarationReservations;
        /// <summary>
        /// Generated once in OnCreateView and passed with every analytics event, so the loaded,
        /// started and submitted events of one visit carry the same value.
        /// </summary>
        string eventId = "";
        string errorField = string.Empty;
        /// <summary>
        /// The constructor only stores the arguments. The view model that uses them is created in
        /// OnCreateView.
        /// </summary>
        public HealthDeclarationBaseFragment(List<Reservation> HealthDeclarationReservations1, bool IsFromSuccessScreen1)
        {
            HealthDeclarationReservations = HealthDeclarationReservations1;
            IsFromSuccessScreen = IsFromSuccessScreen1;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
        /// <summary>
        /// Set to true after the first "started" analytics event, so ValidateFormChange sends that
        /// event only once.
        /// </summary>
        bool isFormStarted = false;
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.fragment_health_declaration_base_form, container, false);

            // The view model receives the reservations and this fragment as its interaction
            // callback. It must exist before any handler calls ValidateInput, which reads its
            // question list.
            healthDeclarationViewModel = new HealthDeclarationViewModel(HealthDeclarationReservations, this);
            langHealthForm = healthDeclarationViewModel.Language;
            AnsweredQuestionList = new List<string>();
            // InitializeView must run before SetCopyRightLanguage, because SetCopyRightLanguage
            // writes into the views it finds.
            InitializeView(view);
            SetCopyRightLanguage();
            // InitializeData is async void. OnCreateView does not wait for it, so the question
            // rows appear only after the fetch completes.
            InitializeData();
            InitializeGuestDetails();

            // When the language bundle changes, the new bundle is read and the texts of the fixed
            // views are applied again.
            healthDeclarationViewModel.LanguageBundleChanged += (c) =>
            {
                langHealthForm = healthDeclarationViewModel.Language;
                SetCopyRightLanguage();
            };
            // The host's toolbar or tab bar is hidden while the form is shown. OnStop shows them
            // again.
            if (Activity is ReservationRegistrationFormActivity)
            {

                ReservationRegistrationFormActivity activity = (ReservationRegistrationFormActivity)Activity;
                activity?.HideToolBar();

            }
            if(Activity is DashboardActivity)
            {
                DashboardActivity dashboardActivity = (DashboardActivity)Activity;
                dashboardActivity?.HideTabBar();
            }
            eventId = DALVIREN.Core.Configurations.DALVIRENAnalyticsEventConstant.GetAnalyticsInstance().GenerateSerialNumber();
            // Sends one "loaded" event per reservation, all with the same eventId.
            foreach (Reservation item in healthDeclarationViewModel.LstReservation)
            {
                GuestAnalytics.GetAnalyticsInstance().TrackCTAForm("loaded", "declaration", "health declaration", -1, item, -1, "", eventId);
            }
            return view;
        }
      
        /// <summary>
        /// Finds the fixed views and wires their handlers. Every editable field and checkbox calls
        /// ValidateInput on change, so Submit's enabled state follows the form as it is edited.
        /// </summary>
        void InitializeView(View view)
        {
            TopBarLinearLayout = view.FindViewById<LinearLayout>(Resource.Id.TopBarLinearLayout);
            TitleTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.TitleTextView);
            AddAdressButton = view.FindViewById<DalvirenCustomButton>(Resource.Id.AddAdressButton);
            AdressLinearLayout = view.FindViewById<LinearLayout>(Resource.Id.AdressLayout);
            DeclarationQuestionLayout = view.FindViewById<LinearLayout>(Resource.Id.DeclarationQuestionLayout);
            AddAdressButton.Click += AddAdressButton_Click;

            SubmitButton = view.FindViewById<DalvirenCustomButton>(Resource.Id.SubmitButton);
            SubmitButton.Click += SubmitButton_Click;
            // Submit starts disabled and is enabled only by ValidateInput.
            SubmitButton.Enabled = false;

            SelectReasonButton = view.FindViewById<DalvirenCustomButton>(Resource.Id.SelectReasonButton);
            SelectReasonButton.Click += SelectReasonButton_Click;

            DeclareCheckBox = view.FindViewById<CheckBox>(Resource.Id.DeclareCheckBox);
            AggrementCheckBox = view.FindViewById<CheckBox>(Resource.Id.AggrementCheckBox);

            // Created here so the dictionary already exists before the first click on Add address.
            SelectedLocationDictionary = new Dictionary<string, LocationVisited>();

            PrimaryAdressRemoveTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.AdressRemoveTextView);
            // The primary address block is permanent, so its remove link is hidden.
            PrimaryAdressRemoveTextView.Visibility = ViewStates.Gone;

            PrimaryAdressStreetEditText = view.FindViewById<DalvirenCustomEditText>(Resource.Id.AdressStreetEditText);


            PrimaryAdressUnitEditText = view.FindViewById<DalvirenCustomEditText>(Resource.Id.AdressUnitEditText);
            PrimaryAdressCityEditText = view.FindViewById<DalvirenCustomEditText>(Resource.Id.AdressCityEditText);
            PrimaryAdressPostalcodeEditText = view.FindViewById<DalvirenCustomEditText>(Resource.Id.AdressPostalcodeEditText);
            PrimaryAdressDateTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.AdressDateTextView);
            PrimaryAdressDateTextView.Clickable = true;
            // The picker is opened without tags, which makes OnDateRangeSet write the range into
            // the primary date view.
            PrimaryAdressDateTextView.Click += (a, c) =>
            {
                ShowSmoothDateRangePicker();
            };
            PrimaryCountryTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.PrimaryCountryTextView);
            PrimaryCountryTextView.Clickable = true;
            // The ValidateInput call here runs before any country has been chosen. The chosen name
            // arrives through OnActivityResult, which sets the text and validates again.
            PrimaryCountryTextView.Click += (a, c) =>
            {
                OpenCountryListActivity("PrimaryAdressCountry", "", "", "");
                ValidateInput();
            };
            PrimaryAdresstitleTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.AdresstitleTextView);
            PrimarystreetTitleTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.AdressstreetTitleTextView);
            PrimaryunitTitleTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.AdressunitTitleTextView);
            PrimaryCityTitleTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.AdressCityTitleTextView);
            PrimaryPostalCodeTitleTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.AdressPostalCodeTitleTextView);
            PrimaryCountryTitleTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.AdressCountryTitleTextView);
            PrimaryTravelDatesTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.AdressTravelDatesTextView);
            DeclarationTopTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.DeclarationTopTextView);
            TravelReasonTitle = view.FindViewById<DalvirenCustomTextView>(Resource.Id.TravelReasonTitle);
            

            MytravelReasonText = view.FindViewById<DalvirenCustomTextView>(Resource.Id.MytravelReasonText);
            AcknowledegmmentText = view.FindViewById<DalvirenCustomTextView>(Resource.Id.AcknowledegmmentText);

            PersonalDetailsTitle = view.FindViewById<DalvirenCustomTextView>(Resource.Id.PersonalDetailsTitle);
            PersonalInfoMessageText = view.FindViewById<DalvirenCustomTextView>(Resource.Id.PersonalInfoMessageText);
            HealthDeclarationAddressMessage = view.FindViewById<DalvirenCustomTextView>(Resource.Id.HealthDeclarationAddressMessage);
            DeclarationTitleMessageText = view.FindViewById<DalvirenCustomTextView>(Resource.Id.DeclarationTitleMessageText);
            AgreementConsentTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.AgreementConsentTextView);
            DeclareConsentTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.DeclareConsentTextView);
            RequiredFieldTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.RequiredFieldTextView);
            GuestTitleTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.GuestTitleTextView);
            GuestDescriptionTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.GuestDescriptionTextView);
            GuestLinearLayout = view.FindViewById<LinearLayout>(Resource.Id.GuestLayout);
            SelectedTravelReason = view.FindViewById<DalvirenCustomTextView>(Resource.Id.SelectedTravelReason);

            BackButton = view.FindViewById<ImageView>(Resource.Id.BackButton);
            BackButton.Clickable = true;
            BackButton.Click += (a, c) =>
            {
                OnBackClicked();
            };

            PrimaryAdressStreetEditText.TextChanged += (a, c) =>
            {
                ValidateInput();
            };
            PrimaryAdressUnitEditText.TextChanged += (a, c) =>
            {
                ValidateInput();
            };
            PrimaryAdressCityEditText.TextChanged += (a, c) =>
            {
                ValidateInput();
            };
            PrimaryAdressPostalcodeEditText.TextChanged += (a, c) =>
            {
                ValidateInput();
            };
            PrimaryAdressDateTextView.TextChanged += (a, c) =>
            {
                ValidateInput();
            };
            // The selected reason label stays hidden until OnTravelSelectionReason fills it.
            SelectedTravelReason.Visibility = ViewStates.Gone;
            DeclareCheckBox.CheckedChange += (a, c) =>
            {
                ValidateInput();
            };
            AggrementCheckBox.CheckedChange += (a, c) =>
            {
                ValidateInput();
            };
        }

        /// <summary>
        /// The window flags and status bar colour are changed only on Lollipop or later, because
        /// SetStatusBarColor needs that API level.
        /// </summary>
        void ChangeStatusBarColor()
        {
            if (Android.OS.Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.Lollipop)
            {
                Activity.Window.ClearFlags(WindowManagerFlags.TranslucentStatus);
                Activity.Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
                Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LayoutFullscreen;
                Activity.Window.SetStatusBarColor(new Android.Graphics.Color(Activity.GetColor(Resource.Color.colorPrimaryDark)));
                Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LightStatusBar;
            }
        }

        /// <summary>
        /// Copies every label from the current langHealthForm bundle into the fixed views. The
        /// primary block is titled with GetAddressTitle(1).
        /// </summary>
        public override void SetCopyRightLanguage()
        {
            TravelReasonTitle.Text = langHealthForm.Health_Declaration_Reason_For_Travel;
            SelectReasonButton.Text = langHealthForm.Health_Declaration_select_Reason;
            MytravelReasonText.Text = langHealthForm.Health_Declaration_Reason_For_Travel_details;
            AcknowledegmmentText.Text = langHealthForm.Health_Declaration_acknowledge;

            PersonalDetailsTitle.Text = langHealthForm.Health_Declaration_Personal_Details;
            PersonalInfoMessageText.Text = langHealthForm.Health_Declaration_Personal_Details_Description;
            HealthDeclarationAddressMessage.Text = langHealthForm.Health_Declaration_enter_address;
            AddAdressButton.Text = langHealthForm.Health_Declaration_add_address;
            DeclarationTitleMessageText.Text = langHealthForm.Health_Declaration_declaration;

            // This text is overwritten by UpdateConsentWithGuestList at the end of this method, so
            // the single-person text is the one that shows.
            AgreementConsentTextView.Text = langHealthForm.Health_Declaration_declaration1;
            DeclareConsentTextView.Text = langHealthForm.Health_Declaration_declaration2;

            SubmitButton.Text = langHealthForm.Health_Declaration_form_submit;
            TitleTextView.Text = langHealthForm.Health_Declaration_form_title;

            RequiredFieldTextView.Text = langHealthForm.Health_Declaration_Mandatory_Field;
            PrimaryAdresstitleTextView.Text = langHealthForm.GetAddressTitle(1);
            PrimarystreetTitleTextView.Text = langHealthForm.Health_Declaration_form_street;
            PrimaryunitTitleTextView.Text = langHealthForm.Health_Declaration_form_apartment;
            PrimaryCityTitleTextView.Text = langHealthForm.Health_Declaration_form_city;
            PrimaryPostalCodeTitleTextView.Text = langHealthForm.Health_Declaration_form_postal;
            PrimaryCountryTitleTextView.Text = langHealthForm.Health_Declaration_form_country;
            PrimaryTravelDatesTextView.Text = langHealthForm.Health_Declaration_Travel_dates;
           
            PrimaryAdressDateTextView.Hint = langHealthForm.Retrive_reservation_reservation_ddmmyy;

            GuestTitleTextView.Text = langHealthForm.Health_Declaration_Guest_Details;
            GuestDescriptionTextView.Text = langHealthForm.Health_Declaration_Guest_Details_Descr;
            HighlightCovidDescriptionText();
            UpdateConsentWithGuestList();
        }

        /// <summary>
        /// Opens the travel reason fragment. The two branches differ only in the container:
        /// AbsoluteFrameLayout when coming from the success screen, BaseFrameLayout otherwise. The
        /// fragment is added, not replaced, so the form stays underneath. The back stack entry lets
        /// Back remove it. CommitAllowingStateLoss commits even after the activity has saved its
        /// state.
        /// </summary>
        private void SelectReasonButton_Click(object sender, EventArgs e)
        {
            if (IsFromSuccessScreen)
            {
                var dialogFragment = this.Activity.SupportFragmentManager.BeginTransaction();
                var HealthDeclarationTravelreasonFragment = new HealthDeclarationTravelreasonFragment(healthDeclarationViewModel, this, IsFromSuccessScreen);
                dialogFragment.Add(Resource.Id.AbsoluteFrameLayout, HealthDeclarationTravelreasonFragment);
                dialogFragment.SetTransition(4097);
                dialogFragment.AddToBackStack(null);
                dialogFragment.CommitAllowingStateLoss();
            }
            else
            {
                var dialogFragment = this.Activity.SupportFragmentManager.BeginTransaction();
                var HealthDeclarationTravelreasonFragment = new HealthDeclarationTravelreasonFragment(healthDeclarationViewModel, this,IsFromSuccessScreen);
                dialogFragment.Add(Resource.Id.BaseFrameLayout, HealthDeclarationTravelreasonFragment);
                dialogFragment.SetTransition(4097);
                dialogFragment.AddToBackStack(null);
                dialogFragment.CommitAllowingStateLoss();
            }
        }
         

        /// <summary>
        /// Reads the primary address from its views at the moment of submission. Extra blocks need
        /// no such step, because their entries are already kept current by their handlers.
        /// </summary>
        private async void SubmitButton_Click(object sender, EventArgs e)
        {
            var primaryAdress = new LocationVisited();
            primaryAdress.StreetName = PrimaryAdressStreetEditText.Text;
            primaryAdress.Unit = PrimaryAdressUnitEditText.Text;
            primaryAdress.City = PrimaryAdressCityEditText.Text;
            primaryAdress.Country = PrimaryCountryTextView.Text;
            primaryAdress.Postcode = PrimaryAdressPostalcodeEditText.Text;

            // The split uses the " - " separator that OnDateRangeSet writes. For example, "A - B"
            // gives FromDate "A" and ToDate "B". Text without the separator gives a single part
            // and leaves both dates unset.
            var dateText = PrimaryAdressDateTextView.Text?.Split(" - ");
            if (dateText.Length > 1)
            {
                primaryAdress.FromDate = dateText[0];
                primaryAdress.ToDate = dateText[1];
            }

            var locationVisitList = new List<LocationVisited>();
            locationVisitList.Add(primaryAdress);
            // The list holds the primary address first, followed by the extra addresses in the
            // dictionary's enumeration order.
            locationVisitList.AddRange(SelectedLocationDictionary.Values);

            // The progress indicator is shown before the awaited submit and stopped after it on
            // the UI thread, whatever the result.
            Activity.RunOnUiThread(() =>
            {
                DalvirenProgressIndicator.Instance.ShowProgressIndicator(this.Activity, true);
            });
            // Sends the answered questions, the locations, both travel reason values and the
            // declare checkbox state.
            var success = await healthDeclarationViewModel.SubmitHealthDeclarationForm(healthDeclarationViewModel.DalvirenQuestionList, locationVisitList, TravelReasonSelected, TravelReasonOthres, DeclareCheckBox.Checked);
            Activity.RunOnUiThread(() =>
            {
                DalvirenProgressIndicator.Instance.StopLoader();
            });

            if (success)
            {
                foreach (var item in healthDeclarationViewModel.LstReservation)
                {
                    // The submitted event carries 1 when the view model reports
                    // AnsweredDeclarationIsAccurate and 0 otherwise. One event is sent per
                    // reservation.
                    int decValue = healthDeclarationViewModel.AnsweredDeclarationIsAccurate ? 1 : 0;
                    var analytics = GuestAnalytics.GetAnalyticsInstance();
                    analytics.TrackCTAForm("submitted", "declaration", "health declaration", -1, item, decValue, "", eventId);
                }
                ShowSuccessDialog();
            }
            else
            {
                ShowFailureDialog(false);
            }
        }

        /// <summary>
        /// Adds an extra address block. Nothing is added while the primary address or any existing
        /// extra block has an empty required field, or while nine extra blocks already exist. The
        /// counter is incremented before these checks.
        /// </summary>
        private void AddAdressButton_Click(object sender, EventArgs e)
        {
            counter++;
            if (!IsPrimaryAddressDataFilled())
            {
                return;
            }
            if (!IsSecondaryAddressDataFilled())
            {
                return;
            }
            if (SelectedLocationDictionary.Count == 9)
            {
                return;
            }
          

            DALVIRENLoger.WriteLine("Random Number = "+counter, writeInFile: false);

            string generatedTag = "Abcd" + counter;
            var SelectedLocationVisit = new LocationVisited();
            // The entry is added before the title is computed, so Count already includes the new
            // block. With no extra blocks, Count becomes 1 and the title uses GetAddressTitle(2),
            // one after the primary block.
            SelectedLocationDictionary.Add(generatedTag, SelectedLocationVisit);
            LayoutInflater inflater = LayoutInflater.From(Activity);
            View mCustomView = inflater.Inflate(Resource.Layout.declaration_location_layout, null);
            // This tag is how OnActivityResult and OnDateRangeSet find the block again with
            // FindViewWithTag.
            mCustomView.Tag = generatedTag;

            var RemoveTextView = mCustomView.FindViewById<DalvirenCustomTextView>(Resource.Id.AdressRemoveTextView);
            RemoveTextView.Clickable = true;
            // Removing a block drops both its entry and its view. Below nine blocks the Add button
            // shows again, and the form is revalidated.
            RemoveTextView.Click += (a, c) =>
            {
                SelectedLocationDictionary.Remove(generatedTag);
                AdressLinearLayout.RemoveView(mCustomView);
                if (SelectedLocationDictionary.Count < 9)
                {
                    AddAdressButton.Visibility = ViewStates.Visible;
                }
                ValidateInput();
            };


            var CountryTextView = mCustomView.FindViewById<DalvirenCustomTextView>(Resource.Id.PrimaryCountryTextView);
            // The country view's tag is the block tag plus a suffix. Both tags are sent to the
            // country activity and come back in its result, which routes the chosen name to this
            // view.
            var CountryTag = generatedTag + "CountryText";
            CountryTextView.Tag = CountryTag;
            CountryTextView.Clickable = true;
            CountryTextView.Click += (a, c) =>
            {
                OpenCountryListActivity("AddressCountry", CountryTextView.Text, CountryTag, generatedTag);
            };
            CountryTextView.TextChanged += (a, c) =>
            {
                // Setting the text from OnActivityResult raises this handler, which copies the
                // country into the block's entry and revalidates.
                SelectedLocationVisit.Country = CountryTextView.Text;
                ValidateInput();
            };

            var TravelDatesEditText = mCustomView.FindViewById<DalvirenCustomTextView>(Resource.Id.AdressDateTextView);
            // The date view gets its own tag. The picker receives both this tag and the block tag,
            // so the selected range is written back into this view.
            var TravelDateTag = generatedTag + "TravelDatesText";
            TravelDatesEditText.Hint = langHealthForm.Retrive_reservation_reservation_ddmmyy;
            TravelDatesEditText.Tag = TravelDateTag;
            TravelDatesEditText.Clickable = true;
            TravelDatesEditText.Click += (a, c) =>
            {
                ShowSmoothDateRangePicker(TravelDateTag, generatedTag);
            };
            TravelDatesEditText.TextChanged += (a, c) =>
            {
                // Uses the same " - " split as the primary date. Dates are not among the fields
                // IsSecondaryAddressDataFilled checks. Validation after a date change is done by
                // OnDateRangeSet.
                var dateText = TravelDatesEditText.Text?.Split(" - ");
                if (dateText.Length > 1)
                {
                    SelectedLocationVisit.FromDate = dateText[0];
                    SelectedLocationVisit.ToDate = dateText[1];
                }
            };

            var streetEditText = mCustomView.FindViewById<DalvirenCustomEditText>(Resource.Id.AdressStreetEditText);
            var unitEditText = mCustomView.FindViewById<DalvirenCustomEditText>(Resource.Id.AdressUnitEditText);
            var cityEditText = mCustomView.FindViewById<DalvirenCustomEditText>(Resource.Id.AdressCityEditText);
            var postalcodeEditText = mCustomView.FindViewById<DalvirenCustomEditText>(Resource.Id.AdressPostalcodeEditText);

            var titleTextView = mCustomView.FindViewById<DalvirenCustomTextView>(Resource.Id.AdresstitleTextView);
            var streetTitle = mCustomView.FindViewById<DalvirenCustomTextView>(Resource.Id.AdressstreetTitleTextView);
            var uinitTitle = mCustomView.FindViewById<DalvirenCustomTextView>(Resource.Id.AdressunitTitleTextView);
            var cityTitle = mCustomView.FindViewById<DalvirenCustomTextView>(Resource.Id.AdressCityTitleTextView);
            var postalcodeTitle = mCustomView.FindViewById<DalvirenCustomTextView>(Resource.Id.AdressPostalCodeTitleTextView);
            var countryTitle = mCustomView.FindViewById<DalvirenCustomTextView>(Resource.Id.AdressCountryTitleTextView);
            var travelTitle = mCustomView.FindViewById<DalvirenCustomTextView>(Resource.Id.AdressTravelDatesTextView);

            titleTextView.Text = langHealthForm.GetAddressTitle(this.SelectedLocationDictionary.Count + 1);
            streetTitle.Text = langHealthForm.Health_Declaration_form_street;
            uinitTitle.Text = langHealthForm.Health_Declaration_form_apartment;
            cityTitle.Text = langHealthForm.Health_Declaration_form_city;
            postalcodeTitle.Text = langHealthForm.Health_Declaration_form_postal;
            countryTitle.Text = langHealthForm.Health_Declaration_form_country;
            travelTitle.Text = langHealthForm.Health_Declaration_Travel_dates;

            RemoveTextView.Text = langHealthForm.Health_Declaration_form_Remove_button;


            // Registering this fragment as a text watcher makes the first edit in these views
            // reach OnTextChanged, which sends the "started" analytics event.
            streetEditText.AddTextChangedListener(this);
            unitEditText.AddTextChangedListener(this);
            cityEditText.AddTextChangedListener(this);
            postalcodeEditText.AddTextChangedListener(this);
            PrimaryCountryTextView.AddTextChangedListener(this);
            PrimaryAdressDateTextView.AddTextChangedListener(this);
            streetEditText.TextChanged += (a, c) =>
            {
                SelectedLocationVisit.StreetName = streetEditText.Text;
                ValidateInput();
            };
            unitEditText.TextChanged += (a, c) =>
            {
                SelectedLocationVisit.Unit = unitEditText.Text;
                ValidateInput();
            };
            cityEditText.TextChanged += (a, c) =>
            {
                SelectedLocationVisit.City = cityEditText.Text;
                ValidateInput();
            };
            postalcodeEditText.TextChanged += (a, c) =>
            {
                SelectedLocationVisit.Postcode = postalcodeEditText.Text;
                ValidateInput();
            };

            // The view is attached only after all its handlers are wired.
            AdressLinearLayout.AddView(mCustomView);

            // At nine extra blocks the Add button is hidden. The remove handler shows it again.
            if (SelectedLocationDictionary.Count == 9)
            {
                AddAdressButton.Visibility = ViewStates.Gone;
            }
            ValidateInput();

        }

        /// <summary>
        /// Shows progress, awaits the question fetch and stops the loader. On failure it shows the
        /// dialog that leaves the form. Rows are then built for whatever the question list holds; a
        /// null list makes the loop condition false, so no rows are added.
        /// </summary>
        async void InitializeData()
        {
            Activity.RunOnUiThread(() =>
            {
                DalvirenProgressIndicator.Instance.ShowProgressIndicator(this.Activity, true);
            });
            var success = await healthDeclarationViewModel.GetQuestoinsAsync();
            Activity.RunOnUiThread(() =>
            {
                DalvirenProgressIndicator.Instance.StopLoader();
            });
            if (!success)
            {
                ShowFailureDialog(true);
            }
            for (int i = 0; i < healthDeclarationViewModel.DalvirenQuestionList?.Count; i++)
            {
                var question = healthDeclarationViewModel.DalvirenQuestionList[i];

                LayoutInflater inflater = LayoutInflater.From(Activity);
                View view = inflater.Inflate(Resource.Layout.healthdeclaration_form_answers_layout, null);
                var spinner = view.FindViewById<Spinner>(Resource.Id.answers_spinner);
                // Every spinner shares the answer dropdown from the language bundle. Position 0 is
                // treated as unanswered and position 1 as yes.
                var adapterHealthForm = new HealthFormAnswersSpinnerAdapter(Activity, healthDeclarationViewModel.Language.LstAnswerDropdown);
                spinner.Adapter = adapterHealthForm;
                // The question ID is stored as the spinner's tag so the shared handler can find
                // its question.
                spinner.Tag = question.QuestionId;
                spinner.ItemSelected += CustomSpinner_ItemSelected;

                var questionTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.questionTextView);
                questionTextView.Text = question.QuestionText;
                DeclarationQuestionLayout.AddView(view);
            }
        }

      
        /// <summary>
        /// Starts the country search for a result with request code 0. The input type and both tags
        /// travel as extras, and the result returns them so OnActivityResult knows which field to
        /// fill.
        /// </summary>
        private void OpenCountryListActivity(string typeOfInput, string selectedText, string CountryTag, string linearlayoutTag)
        {
            var cusCountryIntent = new Android.Content.Intent(Activity, typeof(CountrySearchFragment));

            cusCountryIntent.PutExtra("TypeOfInput", typeOfInput);
            cusCountryIntent.PutExtra("SelectedText", selectedText);
            cusCountryIntent.PutExtra("CountryTag", CountryTag);
            cusCountryIntent.PutExtra("AddressTag", linearlayoutTag);
            StartActivityForResult(cusCountryIntent, 0);
        }

        /// <summary>
        /// Adds one row per guest. The checkbox starts from the guest's Selected value. ReadOnly
        /// guests are forced checked and locked. The change handler is attached only after this
        /// setup, so the initial values are not written back to the guest.
        /// </summary>
        void InitializeGuestDetails()
        {
            for (int i = 0; i < healthDeclarationViewModel.DeclarationGuests.Count; i++)
            {
                var declarationGuest = healthDeclarationViewModel.DeclarationGuests[i];
                LayoutInflater inflater = LayoutInflater.From(Activity);
                View view = inflater.Inflate(Resource.Layout.declaration_guest_details_row_layout, null);
                var checkboxData = view.FindViewById<CheckBox>(Resource.Id.DeclareCheckBox);
                var nameData = view.FindViewById<DalvirenCustomTextView>(Resource.Id.DeclareConsentTextView);
                nameData.Text = declarationGuest.FirstName + " " + declarationGuest.LastName;

                checkboxData.Checked = declarationGuest.Selected;
                GuestLinearLayout.AddView(view);
                if (declarationGuest.ReadOnly)
                {
                    checkboxData.Checked = true;
                    checkboxData.Enabled = false;
                    checkboxData.Clickable = false;
                }
                checkboxData.CheckedChange += (a, c) =>
                {
                    // Ticking or unticking a row updates that guest's Selected field in the view
                    // model's list.
                    declarationGuest.Selected = checkboxData.Checked;
                };

            }
        }

        /// <summary>
        /// Only results with Ok are handled. "AddressCountry" finds the extra block by its address
        /// tag and then the country view by its country tag. "PrimaryAdressCountry" fills the
        /// primary country. A null country name is written as an empty string.
        /// </summary>
        public override void OnActivityResult(int requestCode, int resultCode, Android.Content.Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            if (resultCode == (int)Android.App.Result.Ok)
            {
                var typeOfInput = data.GetStringExtra("TypeOfInput");
                String countryName = data.GetStringExtra("SELECTEDCOUNTRYNAME");
                String countryCode = data.GetStringExtra("SELECTEDCOUNTRYCODE");
                String countryDialCode = data.GetStringExtra("SELECTEDCOUNTRYDIALCODE");
                var countryTag = data.GetStringExtra("CountryTag");
                var addressTag = data.GetStringExtra("AddressTag");
                if (typeOfInput.Equals("AddressCountry"))
                {
                    if (!string.IsNullOrEmpty(addressTag))
                    {

                        var layout = AdressLinearLayout.FindViewWithTag(addressTag);
                        if (layout != null && !string.IsNullOrEmpty(countryTag))
                        {
                            var textView = (DalvirenCustomTextView)layout.FindViewWithTag(countryTag);
                            if (textView != null)
                            {
                                textView.Text = countryName == null ? "" : countryName;
                            }
                        }
                    }
                }
                else if (typeOfInput.Equals("PrimaryAdressCountry"))
                {
                    PrimaryCountryTextView.Text = countryName == null ? "" : countryName;
                    ValidateInput();
                }

            }
        }

        /// <summary>
        /// Position 1 sets the answer to yes. Every other position sets it to no, including the
        /// unanswered position 0. Any position other than 0 adds the question to
        /// AnsweredQuestionList once, and the first such answer can send "started"; position 0
        /// removes it. For example, once all three of three questions are off position 0, the
        /// counts match in ValidateInput.
        /// </summary>
        void CustomSpinner_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            var spinner = (Spinner)sender;
            spinner.SetSelection(e.Position);
            string questionId = (string)spinner.Tag;

            var selectedQuestion = healthDeclarationViewModel.DalvirenQuestionList.FirstOrDefault(o=>o.QuestionId == questionId);
            if (selectedQuestion != null) {
                if (e.Position == 1)
                {
                    selectedQuestion.Answer = true;//Yes
                    ValidateFormChange();
                }
                else
                {
                    selectedQuestion.Answer = false;
                }
                if (e.Position != 0)
                {
                    if (!AnsweredQuestionList.Contains(selectedQuestion.QuestionId))
                    {
                        AnsweredQuestionList.Add(selectedQuestion.QuestionId);
                        ValidateFormChange();
                    }
                    ValidateInput();
                }
                else
                {
                    if (AnsweredQuestionList.Contains(selectedQuestion.QuestionId))
                    {
                        AnsweredQuestionList.Remove(selectedQuestion.QuestionId);
                    }

                    ValidateInput();
                }
            }
        }

        /// <summary>
        /// Submit is enabled only when all of these hold: both checkboxes are ticked, at least one
        /// travel reason value is set, every question is answered, and the primary block and every
        /// extra block are filled. Any failed condition disables it. For example, with 4 of 5
        /// questions answered, Submit stays disabled even when everything else is filled.
        /// </summary>
        public void ValidateInput()
        {
            if (DeclareCheckBox.Checked && AggrementCheckBox.Checked)
            {
                if (string.IsNullOrEmpty(TravelReasonOthres) && string.IsNullOrEmpty(TravelReasonSelected))
                {
                    SubmitButton.Enabled = false;
                    return;
                }
                if (AnsweredQuestionList?.Count == healthDeclarationViewModel.DalvirenQuestionList.Count)
                {
                    if (IsPrimaryAddressDataFilled())
                    {
                        if (IsSecondaryAddressDataFilled())
                        {
                            SubmitButton.Enabled = true;
                            return;
                        }
                        SubmitButton.Enabled = false;
                    }
                    else
                    {
                        SubmitButton.Enabled = false;
                    }
                }
                else
                {
                    SubmitButton.Enabled = false;
                }
            }
            else
            {
                SubmitButton.Enabled = false;
            }
        }

        /// <summary>
        /// This view model callback only writes a log line.
        /// </summary>
        public void DidReceiveSuccess()
        {

            DALVIRENLoger.WriteLine("Did receive susscess called",writeInFile:false);
        }

        /// <summary>
        /// Called by the travel reason fragment. The two values are stored for validation and
        /// submission. The label shows the view model's TravelReason, or OtherTravelReason when
        /// TravelReason is empty, not the parameters. The button switches to the edit text whenever
        /// the label has text.
        /// </summary>
        public void OnTravelSelectionReason(string slectedreason, string selectedOtherText)
        {
            SelectedTravelReason.Visibility = ViewStates.Visible;

            this.TravelReasonSelected = slectedreason;
            this.TravelReasonOthres = selectedOtherText;
            // The watcher makes a change to the label count as starting the form.
            SelectedTravelReason.AddTextChangedListener(this);
            SelectedTravelReason.Text = string.IsNullOrEmpty(healthDeclarationViewModel.TravelReason)
                ? healthDeclarationViewModel.OtherTravelReason : healthDeclarationViewModel.TravelReason;
            if (!string.IsNullOrEmpty(SelectedTravelReason.Text))
            {
                SelectReasonButton.Text = langHealthForm.Health_Declaration_form_edit_reason;
            }
            else
            {
                SelectReasonButton.Text = langHealthForm.Health_Declaration_select_Reason;
            }
            ValidateInput();

        }

        /// <summary>
        /// Returns true when there are no extra blocks. For each block, an empty street, unit,
        /// city, country or postcode makes it return false. This method uses IsNullOrEmpty, so a
        /// value of only spaces counts as filled here, unlike in the primary check.
        /// </summary>
        private bool IsSecondaryAddressDataFilled()
        {
            foreach (var view in SelectedLocationDictionary)
            {
                var LocationVisit = view.Value;
                if (string.IsNullOrEmpty(LocationVisit.StreetName))
                {
                    return false;
                }
                if (string.IsNullOrEmpty(LocationVisit.Unit))
                {
                    return false;
                }
                if (string.IsNullOrEmpty(LocationVisit.City))
                {
                    return false;
                }
                if (string.IsNullOrEmpty(LocationVisit.Country))
                {
                    return false;
                }
                if (string.IsNullOrEmpty(LocationVisit.Postcode))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// All five primary fields are required, and a value of only whitespace counts as empty.
        /// Travel dates are not checked.
        /// </summary>
        private bool IsPrimaryAddressDataFilled()
        {
            if (string.IsNullOrWhiteSpace(PrimaryAdressStreetEditText.Text))
            {
                return false;
            }
            if (string.IsNullOrWhiteSpace(PrimaryAdressUnitEditText.Text))
            {
                return false;
            }
            if (string.IsNullOrWhiteSpace(PrimaryAdressCityEditText.Text))
            {
                return false;
            }
            if (string.IsNullOrWhiteSpace(PrimaryAdressPostalcodeEditText.Text))
            {
                return false;
            }
            if (string.IsNullOrWhiteSpace(PrimaryCountryTextView.Text))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Tags are put into the picker's Arguments only for extra blocks. Without arguments,
        /// OnDateRangeSet writes to the primary date view. The picker is shown through the
        /// activity's platform FragmentManager.
        /// </summary>
        void ShowSmoothDateRangePicker(string travelDateTag = null, string adressLayoutTag = null)
        {
            string language = CopyWriteHelper.Instance().CurrentLanguage;
            SmoothDateRangePickerFragment smoothDateRangePickerFragment = SmoothDateRangePickerFragment.NewInstance(this);

            if (travelDateTag != null)
            {
                var bundle = new Bundle();
                bundle.PutString("TravelDateTag", travelDateTag);
                bundle.PutString("AddressLayoutTag", adressLayoutTag);
                smoothDateRangePickerFragment.Arguments = bundle;
            }
            smoothDateRangePickerFragment.AccentColor = (int)new Android.Graphics.Color(Activity.GetColor(Resource.Color.colorAccent));


            smoothDateRangePickerFragment.SetThemeDark(false);
            smoothDateRangePickerFragment.Show(Activity.FragmentManager, "DatePickerDialog");
        }

        /// <summary>
        /// Reads the routing tags back from the picker fragment's arguments and formats both ends
        /// as dd/MM/yyyy, joined by " - ". The address tag selects the block; without it, the
        /// primary date view is filled.
        /// </summary>
        public void OnDateRangeSet(SmoothDateRangePickerFragment selectedfragmment,
                                   int yearStart, int monthStart, int dayStart, int yearEnd, int monthEnd, int dayEnd)
        {
            var travelDateTag = selectedfragmment?.Arguments?.GetString("TravelDateTag");
            var adressLayoutTag = selectedfragmment?.Arguments?.GetString("AddressLayoutTag");

            // Calendar.Instance starts at the current time and only year, month and day are
            // overwritten. The time of day is not part of the format, so it does not matter.
            Java.Util.Calendar startDate = Java.Util.Calendar.Instance;
            startDate.Set(Java.Util.CalendarField.Year, yearStart);
            startDate.Set(Java.Util.CalendarField.Month, monthStart);
            startDate.Set(Java.Util.CalendarField.DayOfMonth, dayStart);
            // end date
            Java.Util.Calendar endDate = Java.Util.Calendar.Instance;
            endDate.Set(Java.Util.CalendarField.Year, yearEnd);
            endDate.Set(Java.Util.CalendarField.Month, monthEnd);
            endDate.Set(Java.Util.CalendarField.DayOfMonth, dayEnd);

            var format = new Java.Text.SimpleDateFormat("dd/MM/yyyy", LocalStorageUtility.CurrentLocacle);
            var fromDate = format.Format(startDate.Time);
            var toDate = format.Format(endDate.Time);

            if (!string.IsNullOrEmpty(adressLayoutTag))
            {
                var layout = AdressLinearLayout.FindViewWithTag(adressLayoutTag);
                if (layout != null && !string.IsNullOrEmpty(travelDateTag))
                {
                    var textView = (DalvirenCustomTextView)layout.FindViewWithTag(travelDateTag);
                    if (textView != null)
                    {
                        textView.Text = fromDate + " - " + toDate;
                    }
                }
            }
            else
            {
                PrimaryAdressDateTextView.Text = fromDate + " - " + toDate;
            }
            ValidateInput();           
        }

        private void ShowSuccessDialog()
        {
            successDialog = new DalvirenSuccessDialog(Activity, langHealthForm.Health_Declaration_form_Thanks, langHealthForm.Health_Declaration_form_Thanks_Message, BtnSuccessOkClick);
            // The dialog is 80% of the screen width. For example, 1080 pixels gives 864.
            var Width = (int)(Resources.DisplayMetrics.WidthPixels * 0.8);
            successDialog.titleText.SetTextColor(Android.Graphics.Color.Black);
            successDialog.GetPopupDialog().Window.SetLayout(Width, ViewGroup.LayoutParams.WrapContent);
            successDialog.ShowDialog();
        }

        /// <summary>
        /// Closing the success dialog also leaves the form through OnBackClicked.
        /// </summary>
        private void BtnSuccessOkClick(object sender, EventArgs e)
        {
            if (successDialog != null)
            {
                successDialog.HideDialog();
            }
            OnBackClicked();
        }

        /// <summary>
        /// When the questions failed to load, a generic error is shown and its button leaves the
        /// form. When a submit failed, the button only closes the dialog, so the user can submit
        /// again.
        /// </summary>
        private void ShowFailureDialog(bool questionsNotLoaded)
        {
            if (questionsNotLoaded)
            {


                failureDialog = new DalvirenSuccessDialog(Activity, healthDeclarationViewModel.Language.Unexpected_error_popup_title,
                healthDeclarationViewModel.Language.Unexpected_error_popup_message, OnFailureGobackClik);
                var Width = (int)(Resources.DisplayMetrics.WidthPixels * 0.8);
                failureDialog.GetPopupDialog().Window.SetLayout(Width, ViewGroup.LayoutParams.WrapContent);
                failureDialog.ShowDialog();
            }
            else
            {
                failureDialog = new DalvirenSuccessDialog(Activity, healthDeclarationViewModel.Language.Health_Declaration_form_title,
                healthDeclarationViewModel.Language.Health_Declaration_form_unable_to_submit, OnFailureOkClik);
                var Width = (int)(Resources.DisplayMetrics.WidthPixels * 0.8);
                failureDialog.GetPopupDialog().Window.SetLayout(Width, ViewGroup.LayoutParams.WrapContent);
                failureDialog.ShowDialog();
            }
        }

        private void OnFailureOkClik(object sender, EventArgs e)
        {
            if (failureDialog != null)
            {
                failureDialog.HideDialog();
            }
        }

        private void OnFailureGobackClik(object sender, EventArgs e)
        {
            if (failureDialog != null)
            {
                failureDialog.HideDialog();
            }
            OnBackClicked();
        }

        /// <summary>
        /// From the success screen, the whole activity is finished. Otherwise this is an ordinary
        /// back press.
        /// </summary>
        void OnBackClicked()
        {
            if (IsFromSuccessScreen)
            {
                Activity.Finish();
            }
            else
            {
                Activity.OnBackPressed();
            }
        }

        /// <summary>
        /// Splits the description on newlines and needs more than two lines. The first two lines
        /// are joined by a blank line, then the third follows after a blank line in bold. Lines
        /// after the third are not shown. For example, "A\nB\nC\nD" shows "A", blank, "B", blank
        /// and bold "C". Fewer than three lines are shown as plain text.
        /// </summary>
        void HighlightCovidDescriptionText()
        {
            var lines = langHealthForm.Health_Declaration_Covid_description?.Split("\n");
            var builder = new SpannableStringBuilder();
            if (lines != null && lines.Length > 2)
            {
                var medHeader = new SpannableString(lines[0] + "\n\n" + lines[1]);
                builder.Append(medHeader);
                var behindRed = new SpannableString("\n\n" + lines[2]);
                // The bold span covers the whole appended string, including its two leading
                // newlines.
                behindRed.SetSpan(new StyleSpan(Android.Graphics.TypefaceStyle.Bold), 0, behindRed.Length(), SpanTypes.ExclusiveExclusive);
                builder.Append(behindRed);
                DeclarationTopTextView.SetText(builder, TextView.BufferType.Spannable);
            }
            else
            {
                DeclarationTopTextView.Text = langHealthForm.Health_Declaration_Covid_description;
            }
        }

        /// <summary>
        /// Shows the toolbar or tab bar that OnCreateView hid.
        /// </summary>
        public override void OnStop()
        {
            if (Activity is ReservationRegistrationFormActivity)
            {

                ReservationRegistrationFormActivity activity = (ReservationRegistrationFormActivity)Activity;
                activity?.ShowToolBar();

            }
            if (Activity is DashboardActivity)
            {
                DashboardActivity dashboardActivity = (DashboardActivity)Activity;
                dashboardActivity?.ShowTabBar();
            }
            base.OnStop();
        }

        /// <summary>
        /// On resume only the registration activity's toolbar is hidden again. The dashboard tab
        /// bar is not hidden here.
        /// </summary>
        public override void OnResume()
        {
            if (Activity is ReservationRegistrationFormActivity)
            {

                ReservationRegistrationFormActivity activity = (ReservationRegistrationFormActivity)Activity;
                activity?.HideToolBar();

            }
            base.OnResume();

        }

        void UpdateConsentWithGuestList()
        {

            // The single-person consent text is set here without reading the guest list.
            AgreementConsentTextView.Text = langHealthForm.Health_Declaration_declaration_single_person;

        }

        /// <summary>
        /// Every text view that registers this fragment as a watcher reaches this method on each
        /// change.
        /// </summary>
        public void OnTextChanged(Java.Lang.ICharSequence s, int start, int before, int count)
        {
            ValidateFormChange();
            
        }
        /// <summary>
        /// The first call sends a "started" event for each reservation with the shared eventId.
        /// Later calls do nothing because isFormStarted stays true.
        /// </summary>
        private void ValidateFormChange()
        {
            if (!isFormStarted)
            {
                foreach (var reservation in healthDeclarationViewModel.LstReservation)
                {
                    var analytics = GuestAnalytics.GetAnalyticsInstance();
                    analytics.TrackCTAForm("started", "declaration", "health declaration", -1, reservation, -1, "", eventId);
                }
                isFormStarted = true;
            }
            
        }

        /// <summary>
        /// Required by ITextWatcher. Only OnTextChanged is acted on.
        /// </summary>
        public void AfterTextChanged(IEditable s)
        {
            
        }

        public void BeforeTextChanged(Java.Lang.ICharSequence s, int start, int count, int after)
        {
           
        }
    }
}
