/*
 * Collects a points purchase on one form: the amount, an optional gift recipient and billing
 * details, and for guests an optional sign-up with country, contact number and password. It then
 * submits the purchase through the shared BuyPointViewModel singleton. OnCreateView finds the
 * views, attaches listeners, sets localized copy and fills logged-in data, in that order. Every
 * input writes its value into the view model and then calls EnableMakePaymentButton with
 * IsFormValid, so the view model holds the form's state. Duplicate email and number checks run as
 * async lookups that set distinct flags on the same view model. The points and country screens
 * report back through UpdateSelectedPoints and OnActivityResult, and the confirm tap ends in the
 * summary fragment or a dialog.
 */
using System;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.Content.Res;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.ViewModels.Base;
using DALVIREN.Core.ViewModels.BuyModule;
using DALVIREN.Droid;
using DALVIREN.Droid.Activities.Fragments.BuyPoints;
using DALVIREN.Droid.CustomRenderers;
using DALVIREN.Droid.LocalStorage;
using DALVIREN.Droid.PlatformHelper.DALVIRENAnalytics;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter;
using Newtonsoft.Json;
using Java.Lang;
using Android.Content;
using DALVIREN.Core.Models.Output;
using Android.Text.Method;
using Android.Webkit;
using Android.Util;
using System.Threading.Tasks;
using DALVIREN.Droid.AndroidHelpers;

namespace DALVIREN.Droid.Activities.Fragments.BuyPoints
{
    /// <summary>
    /// Acts as its own text watcher, points-selection callback and back handler. Most fields below
    /// are view references assigned in InitializeViews. They are null until OnCreateView runs, so
    /// any method that touches them has to run after it.
    /// </summary>
    public class BuyPointsBaseFragment : Android.Support.V4.App.Fragment, IBuypointsUpdateListener, ITextWatcher, IGoBack
    {
        /// <summary>
        /// Assigned in OnCreateView before InitializeViews. This matters because
        /// SetConsentLayoutVisibility reads it from inside InitializeViews. Its
        /// IsUserProfileAvailable result chooses the logged-in or guest path in several handlers.
        /// </summary>
        LocalStorageUtility localStorage;
        string eventId = "";

        /// <summary>
        /// Id of the layout container that the points and summary screens are added into. It comes
        /// from the constructor and is written to the saved-state bundle. A fragment rebuilt
        /// through the parameterless constructor therefore still knows where to add those screens.
        /// </summary>
        int ContainerViewId;
        Spinner SalutationDropDown;
        Spinner CountryOfResidenceDropDown;
        Spinner MobileNumberDropdown;
        CheckBox GiftCheckbox;
        CheckBox TermsCheckBoxBilling;
        CheckBox TermsChk;
        CheckBox AgrrementChk;
        /// <summary>
        /// Set to true only when InitializeLoginUserData finds both profile names empty. OnStop
        /// reads it to decide whether BookFragment should refresh its copy.
        /// </summary>
        bool UpdateWelcomeScreenFirstName;
        LinearLayout GiftReceipientContainerLayout;
        LinearLayout RegisterFormLinearLayout;
        LinearLayout MobileNumberLayout;
        /// <summary>
        /// Filled from local storage only when a profile is stored. For guests it stays null.
        /// </summary>
        UserProfile userProfile;
        RelativeLayout SendCheckboxRelativeLayout;
        RelativeLayout AgreeConsentLayout;

        DalvirenCustomEditText BillingFirstName;
        DalvirenCustomEditText BillingLastName;
        DalvirenCustomEditText BillingEmailIdMember;
        DalvirenCustomEditText SendReceiptEmail;

        DalvirenCustomEditText ReceipientFirstName;
        DalvirenCustomEditText ReceipientLastName;
        DalvirenCustomEditText ReceipientEmailAddress;
        DalvirenCustomEditText ReceipientPersonalisedMessage;

        DalvirenCustomTextView TopBarTitle;
        DalvirenCustomTextView EmailReceiptWrongFormat;
        DalvirenCustomTextView PointsSpinnerTextView;
        DalvirenCustomTextView MemberEmailWrongText;

        BuyPointViewModel buyPointViewModel;

        ImageView BackButton;

        /// <summary>
        /// Name of the field most recently reported in an analytics "error" event. Each error
        /// overwrites it just before its event is sent.
        /// </summary>
        string errorField = string.Empty;

        DalvirenCustomTextView SingaporeCustomTextView;
        DalvirenCustomTextView CountryTextView;
        DalvirenCustomTextView MobileNumberTextView;

        DalvirenCustomTextView NameAssistTextView;
        DalvirenCustomTextView BillingNameAssistTextView;
        DalvirenCustomTextView recipientwrongFormEmailTxtView;
        DalvirenCustomEditText MobileNumberEditText;
        DalvirenCustomEditText PasswordEditText;
        DalvirenCustomEditText ReenterPasswordEditText;
        RadioButton YesRadioButton, NoRadioButton;
        RadioGroup YesNoRadioGroup;
        DalvirenCustomTextView TitleInfoLabel;
        DalvirenCustomTextView RequiredFieldId;
        DalvirenCustomTextView LblPurchaseInfotv;
        DalvirenCustomTextView BuyPointsForsomeoneTv;
        DalvirenCustomTextView FirstNameTv;
        DalvirenCustomTextView LastNameTv;
        DalvirenCustomTextView Lbl_Receipient_Email_Address;
        DalvirenCustomTextView Lbl_Personalised_Message;
        DalvirenCustomTextView SendReceiptEmailText;
        DalvirenCustomTextView Lbl_Payment_and_Billing;
        DalvirenCustomTextView PaymentBillingInfoLbl;
        DalvirenCustomTextView FirstNametvBilling;
        DalvirenCustomTextView LastNametvBilling;
        DalvirenCustomTextView Lbl_Member_Email;
        DalvirenCustomTextView Lbl_Yourconfirmation;
        DalvirenCustomTextView LblJoinGalrerel;
        DalvirenCustomTextView Salutationtv;
        DalvirenCustomTextView Countrytv;
        DalvirenCustomTextView ContactNumberText;
        DalvirenCustomTextView Passwordtv;
        DalvirenCustomTextView ReenterPasstv;
        DalvirenCustomTextView ViewFaqsTv;
        DalvirenCustomTextView LblTermsTitle;
        DalvirenCustomTextView AscotttermsTextView;
        DalvirenCustomTextView AgreementConsentTextView;
        DalvirenCustomTextView ViewTermsConditions;
        DalvirenCustomTextView PasswordValidationtextView;
        DalvirenCustomTextView PasswordMismatchErrortv;
        DalvirenCustomTextView MobileExistErrortv;
        DalvirenCustomButton BtnMakePayment;
        DalvirenCustomTextView UserCORTV;
        DalvirenCustomTextView UserCORValueTV;
        DalvirenCustomTextView UserContactNoTitleTV;
        DalvirenCustomTextView UserMobileCodeTV;
        DalvirenCustomTextView UserContactNoExistTV;
        LinearLayout CORContactNoLL;
        LinearLayout UserContactNoLL;
        LinearLayout TopBarLL;
        DalvirenCustomEditText UserContactNoET;
        /// <summary>
        /// Localized copy captured once from the view model in OnCreateView. Labels, assist texts,
        /// error texts and dialog texts all read from this object.
        /// </summary>
        LangBuyPoint lanaguge;

        string Loggedinusermobilenumber;
        /// <summary>
        /// Replaced on every tap of the points field by a fresh GetPointsPurchasedAsync result,
        /// which is handed to the selection screen. Nothing is cached between taps.
        /// </summary>
        private GetPointPurchaseResponse _pointsResponse;
        /// <summary>
        /// Told when this screen stops. It is null for a fragment built by the parameterless
        /// constructor, and OnStop then skips the callback.
        /// </summary>
        IUpdateComeBackBuyPoints mListener;
        /// <summary>
        /// Guards the analytics "started" event so that AfterTextChanged sends it at most once per
        /// fragment instance.
        /// </summary>
        bool isFormStarted = false;
        /// <summary>
        /// Starts at 0, so the first confirm tap passes the 1000 ms guard once the device has been
        /// up for more than a second. For example, with a last tap at 50000 ms, a tap at 50600 ms
        /// gives a gap of 600 and is dropped. A tap at 51200 ms gives 1200 and goes through.
        /// </summary>
        private long mLastClickTime;
       
        public BuyPointsBaseFragment(IUpdateComeBackBuyPoints listener, int containerViewId)
        {
            // The view model is a shared singleton. Its user-entered fields are cleared when this
            // fragment is constructed, so a new visit does not inherit a previous session's
            // values.
            BuyPointViewModel.Current.DisposeUserElements();
            mListener = listener;
            ContainerViewId = containerViewId;
        }
        /// <summary>
        /// Android recreates fragments through a public parameterless constructor. On that path
        /// mListener stays null, the view model's user fields are not cleared, and ContainerViewId
        /// is restored from the bundle in OnCreate.
        /// </summary>
        public BuyPointsBaseFragment()
        {
        }
        /// <summary>
        /// The "ContainerViewId" key written here must match the key OnCreate reads back.
        /// </summary>
        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            outState.PutInt("ContainerViewId", ContainerViewId);
        }
        /// <summary>
        /// Held as a field so that BtnPopOk_Click can hide the same dialog that
        /// ShowRegisterSuccessPopUp opened.
        /// </summary>
        DalvirenCustomPopUpDialog RegistrationSuccessPopUp;
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // The stored value wins when present. GetInt falls back to the field's current value,
            // so a bundle without the key leaves the constructor value in place.
            if (savedInstanceState != null)
                ContainerViewId = savedInstanceState.GetInt("ContainerViewId", ContainerViewId);
            // One event id is created per fragment instance, and every later "started", "error"
            // and "submitted" form event reuses it so they group as a single form session.
            eventId = DALVIRENAnalyticsEventConstant.GetAnalyticsInstance().GenerateSerialNumber();
            // A "loaded" event is sent each time OnCreate runs, including after recreation. Each
            // time it carries the eventId generated just above.
            GuestAnalytics.GetAnalyticsInstance().TrackCTAForm("loaded", "purchase", "buy points", -1, null, -1, "", eventId, null);
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // attachToRoot is false because the fragment manager adds the returned view to the
            // container itself.
            View view = inflater.Inflate(Resource.Layout.BuyPointBaseFragment, container, false);

            localStorage = LocalStorageUtility.GetInstance();

            // The same singleton the constructor cleared. Every handler in this class reads and
            // writes form state through this reference.
            buyPointViewModel = BuyPointViewModel.Current;
            lanaguge = buyPointViewModel.Language;
            // The global configuration fetch runs without being awaited. Anything on this screen
            // that reads it may still see the previous values during the first render.
            System.Threading.Tasks.Task.Run(buyPointViewModel.GetGlobalPropertyConfigurations);
            ChangeStatusBarColor();

            // Order matters here. Views must be found before listeners are attached, copy is set
            // after that, and data is filled in last. Assigning text in InitializeData fires the
            // text watchers, which need the view model and localStorage already set.
            InitializeViews(view);
            InitializeListeners();
            SetCopyrightLanguage();
            InitializeData();

            return view;
        }
        /// <summary>
        /// These window flags only exist on API 21 and above.
        /// </summary>
        private void ChangeStatusBarColor()
        {
            if (Build.VERSION.SdkInt < BuildVersionCodes.Lollipop)
            {
                return;
            }

            // Android applies SetStatusBarColor only when the window draws system bar backgrounds
            // and the status bar is not translucent. That is why these two flag changes come
            // before the colour is set.
            Activity.Window.ClearFlags(WindowManagerFlags.TranslucentStatus);

            Activity.Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
            // This assignment is replaced two lines below. Only LightStatusBar ends up in effect,
            // which gives dark status bar icons on the header colour.
            Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LayoutFullscreen;
            Activity.Window.SetStatusBarColor(new Android.Graphics.Color(Activity.GetColor(Resource.Color.AppColor_Header_Color)));
            // LightStatusBar is honoured from API 23. On API 21 and 22 the colour is applied, but
            // the icons keep their default look.
            Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LightStatusBar;
        }

        public override void OnResume()
        {
            base.OnResume();
            // Activity can be null once detached. A direct cast throws if the host is not a
            // DashboardActivity.
            var dashboardActivity = (DashboardActivity)this.Activity;
            if (dashboardActivity != null)
            {
                // Paired with ShowTabBar in OnStop, so the tab bar stays hidden from resume until
                // this fragment stops. That includes while the points or summary screens are added
                // on top.
                dashboardActivity.HideTabBar();
            }
        }

        /// <summary>
        /// Looks up every view this class uses and sets the confirm button's starting state. It
        /// must run before InitializeListeners, SetCopyrightLanguage and InitializeData, which
        /// dereference these fields without null checks.
        /// </summary>
        private void InitializeViews(View view)
        {
            TopBarTitle = view.FindViewById<DalvirenCustomTextView>(Resource.Id.topBarTitle);
            BackButton = view.FindViewById<ImageView>(Resource.Id.BackButton);
            BackButton.Clickable = true;
            // Sends the header back arrow through OnBackClicked, the same path that
            // GoBackBaseScreen uses.
            BackButton.Click += delegate
           {
               OnBackClicked();
           };

            AgreeConsentLayout = view.FindViewById<RelativeLayout>(Resource.Id.AgreeConsentLayout);
            SendCheckboxRelativeLayout = view.FindViewById<RelativeLayout>(Resource.Id.SendCheckboxRelativeLayout);

            NameAssistTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.NameAssistTextView);
            PointsSpinnerTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.PointsSpinnerTextView);
            GiftCheckbox = view.FindViewById<CheckBox>(Resource.Id.GiftCheckbox);
            GiftReceipientContainerLayout = view.FindViewById<LinearLayout>(Resource.Id.GiftReceipientContainerLayout);

            ReceipientFirstName = view.FindViewById<DalvirenCustomEditText>(Resource.Id.ReceipientFirstName);
            recipientwrongFormEmailTxtView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.recipientwrongFormEmailTxtView);

            EmailReceiptWrongFormat = view.FindViewById<DalvirenCustomTextView>(Resource.Id.EmailReceiptWrongFormat);
            ReceipientLastName = view.FindViewById<DalvirenCustomEditText>(Resource.Id.ReceipientLastName);
            ReceipientEmailAddress = view.FindViewById<DalvirenCustomEditText>(Resource.Id.ReceipientEmailAddress);
            ReceipientPersonalisedMessage = view.FindViewById<DalvirenCustomEditText>(Resource.Id.ReceipientPersonalisedMessage);
            BillingFirstName = view.FindViewById<DalvirenCustomEditText>(Resource.Id.BillingFirstName);
            BillingLastName = view.FindViewById<DalvirenCustomEditText>(Resource.Id.BillingLastName);
            BillingEmailIdMember = view.FindViewById<DalvirenCustomEditText>(Resource.Id.BillingEmailIdMember);

            TermsCheckBoxBilling = view.FindViewById<CheckBox>(Resource.Id.TermsCheckBoxBilling);
            SendReceiptEmail = view.FindViewById<DalvirenCustomEditText>(Resource.Id.SendReceiptEmail);
            ViewTermsConditions = view.FindViewById<DalvirenCustomTextView>(Resource.Id.ViewTermsConditions);
            CountryTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.Country);
            CountryOfResidenceDropDown = view.FindViewById<Spinner>(Resource.Id.CountryOfResidenceDropDown);
            MobileNumberTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.mobileNumberText);
            MobileNumberEditText = view.FindViewById<DalvirenCustomEditText>(Resource.Id.MobileNumberEditText);
            SingaporeCustomTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.SingaporeCustomTextView);
            YesRadioButton = view.FindViewById<RadioButton>(Resource.Id.YesRadio);
            NoRadioButton = view.FindViewById<RadioButton>(Resource.Id.NoRadio);
            YesNoRadioGroup = view.FindViewById<RadioGroup>(Resource.Id.RadioGroup);
            PasswordEditText = view.FindViewById<DalvirenCustomEditText>(Resource.Id.PasswordEditText);
            ReenterPasswordEditText = view.FindViewById<DalvirenCustomEditText>(Resource.Id.ReenterPasswordEditText);
            TermsChk = view.FindViewById<CheckBox>(Resource.Id.TermsChk);
            AgrrementChk = view.FindViewById<CheckBox>(Resource.Id.AgrrementChk);
            TitleInfoLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.TitleInfoLabel);
            RequiredFieldId = view.FindViewById<DalvirenCustomTextView>(Resource.Id.RequiredFieldId);
            LblPurchaseInfotv = view.FindViewById<DalvirenCustomTextView>(Resource.Id.lblpurchaseinfo);
            BuyPointsForsomeoneTv = view.FindViewById<DalvirenCustomTextView>(Resource.Id.GiftCheckboxTextView);
            FirstNameTv = view.FindViewById<DalvirenCustomTextView>(Resource.Id.lbl_First_name);
            LastNameTv = view.FindViewById<DalvirenCustomTextView>(Resource.Id.Lbl_Last_Name);
            Lbl_Receipient_Email_Address = view.FindViewById<DalvirenCustomTextView>(Resource.Id.EmailaddressTextView);
            Lbl_Personalised_Message = view.FindViewById<DalvirenCustomTextView>(Resource.Id.lblMessageTextView);
            Lbl_Payment_and_Billing = view.FindViewById<DalvirenCustomTextView>(Resource.Id.lblpaymentBillingTextView);
            PaymentBillingInfoLbl = view.FindViewById<DalvirenCustomTextView>(Resource.Id.lbl_Recipient_Payment_Billing_Info_Desc);
            FirstNametvBilling = view.FindViewById<DalvirenCustomTextView>(Resource.Id.FirstNametvBilling);
            LastNametvBilling = view.FindViewById<DalvirenCustomTextView>(Resource.Id.LastNametvBilling);
            Lbl_Member_Email = view.FindViewById<DalvirenCustomTextView>(Resource.Id.lblremailTextView);
            Lbl_Yourconfirmation = view.FindViewById<DalvirenCustomTextView>(Resource.Id.Lbl_yourconfirmation);
            LblJoinGalrerel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.LblJoinGalrerel);
            Countrytv = view.FindViewById<DalvirenCustomTextView>(Resource.Id.Countrytv);
            ContactNumberText = view.FindViewById<DalvirenCustomTextView>(Resource.Id.contactNumberText);
            Passwordtv = view.FindViewById<DalvirenCustomTextView>(Resource.Id.Passwordtv);
            ReenterPasstv = view.FindViewById<DalvirenCustomTextView>(Resource.Id.ReenterPasstv);
            ViewFaqsTv = view.FindViewById<DalvirenCustomTextView>(Resource.Id.ViewFaqsTv);
            LblTermsTitle = view.FindViewById<DalvirenCustomTextView>(Resource.Id.LblTermsTitle);
            MemberEmailWrongText = view.FindViewById<DalvirenCustomTextView>(Resource.Id.MemberEmailWrongText);
            PasswordValidationtextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.PasswordValidationtextView);
            PasswordMismatchErrortv = view.FindViewById<DalvirenCustomTextView>(Resource.Id.PasswordMismatchErrortv);
            MobileNumberLayout = view.FindViewById<LinearLayout>(Resource.Id.mobileNumberLayout);
            MobileExistErrortv = view.FindViewById<DalvirenCustomTextView>(Resource.Id.MobileExistErrortv);
            SendReceiptEmailText = view.FindViewById<DalvirenCustomTextView>(Resource.Id.lblPaymentReceiptdetails);
            BillingNameAssistTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.BillingNameAssistTextView);
            RegisterFormLinearLayout = view.FindViewById<LinearLayout>(Resource.Id.RegisterForm);


            // This listener is attached here rather than in InitializeListeners. It keeps
            // IsEUResident in step with the Yes button from the moment the views exist.
            YesNoRadioGroup.CheckedChange += YesNoRadioGroup_CheckedChange;
            AscotttermsTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.Ascotterms);

            AgreementConsentTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.AgreementConsentTextView);
            BtnMakePayment = view.FindViewById<DalvirenCustomButton>(Resource.Id.BtnMakePayment);
            // The confirm button starts disabled. Every later change goes through
            // EnableMakePaymentButton, which also requires the agreement box to be ticked.
            BtnMakePayment.Enabled = false;
            // Reads localStorage, so it depends on OnCreateView having assigned that field before
            // calling InitializeViews.
            SetConsentLayoutVisibility();

            UserCORTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.UserCORTV);
            UserCORValueTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.UserCORValueTV);
            UserContactNoTitleTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.UserContactNoTitleTV);
            CORContactNoLL = view.FindViewById<LinearLayout>(Resource.Id.CORContactNoLL);

            UserMobileCodeTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.UserMobileCodeTV);
            UserContactNoET = view.FindViewById<DalvirenCustomEditText>(Resource.Id.UserContactNoET);
            UserContactNoExistTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.UserContactNoExistTV);
            UserContactNoLL = view.FindViewById<LinearLayout>(Resource.Id.UserContactNoLL);
            TopBarLL = view.FindViewById<LinearLayout>(Resource.Id.topBarLayout);

            // Social-login sessions remove the top bar's padding. Other login types keep the
            // padding from the layout.
            if (buyPointViewModel?.LoginType == LoginType.SocialLogin)
                TopBarLL.SetPadding(0, 0, 0, 0);
        }

        /// <summary>
        /// Hooks every input to the view model. Checkboxes and the radio group update flags through
        /// CheckedChange. Most text fields share this fragment as their watcher. The two contact
        /// number fields also run server duplicate checks when they lose focus.
        /// </summary>
        private void InitializeListeners()
        {

            ViewFaqsTv.Clickable = true;
            ViewFaqsTv.Click += ViewFaqsTv_Click;
            BtnMakePayment.Click += BtnMakePayment_Click;
            ViewTermsConditions.Clickable = true;
            ViewTermsConditions.Click += ViewTermsConditions_Click;
            TermsCheckBoxBilling.CheckedChange += TermsCheckBoxBilling_CheckedChange;
            GiftCheckbox.CheckedChange += GiftCheckbox_CheckedChange;
            // Each consent box writes its state into the view model first, then re-evaluates the
            // form. IsFormValid reads these flags, so the order matters.
            TermsChk.CheckedChange += (sender, e) =>
            {
                buyPointViewModel.ILikeToJoinMailTnC = TermsChk.Checked;
                EnableMakePaymentButton(buyPointViewModel.IsFormValid());
            };

            AgrrementChk.CheckedChange += (sender, e) =>
            {
                buyPointViewModel.IHaveReadAndAgreeTnC = AgrrementChk.Checked;
                EnableMakePaymentButton(buyPointViewModel.IsFormValid());
            };

            PointsSpinnerTextView.Clickable = true;
            // Tapping the points field opens the selection screen instead of a keyboard. The
            // chosen value comes back through UpdateSelectedPoints.
            PointsSpinnerTextView.Click += PointsSpinnerTextView_Click;


            // This fragment is the single ITextWatcher for all of these fields. OnTextChanged
            // works out which field changed from focus, not from the sequence passed to it.
            PointsSpinnerTextView.AddTextChangedListener(this);

            // Text set on the points field by UpdateSelectedPoints also passes through this
            // watcher. That makes AfterTextChanged the place where the logged-in "started" event
            // fires once a value is shown.
            BillingFirstName.AddTextChangedListener(this);
            BillingLastName.AddTextChangedListener(this);
            BillingEmailIdMember.AddTextChangedListener(this);
            // Marked focusable here because OnTextChanged routes by HasFocus.
            // InitializeLoginUserData later turns focus off for names and email taken from the
            // profile, which takes those fields out of that routing.
            BillingFirstName.Focusable = true;
            BillingLastName.Focusable = true;
            BillingEmailIdMember.Focusable = true;

            ReceipientFirstName.AddTextChangedListener(this);
            ReceipientLastName.AddTextChangedListener(this);
            // The recipient email uses its own handler rather than the shared watcher, so it
            // validates even when the field does not have focus. An invalid address forces the
            // button off without consulting IsFormValid.
            ReceipientEmailAddress.TextChanged += (sender, e) =>
            {
                buyPointViewModel.RecipentEmail = ReceipientEmailAddress.Text;
                bool isValidEmail = DALVIRENApplication.Current.ValidationService.IsValidEmail(ReceipientEmailAddress.Text);

                if (isValidEmail)
                {
                    recipientwrongFormEmailTxtView.Visibility = ViewStates.Gone;
                    EnableMakePaymentButton(buyPointViewModel.IsFormValid());
                }
                else
                {
                    recipientwrongFormEmailTxtView.Visibility = ViewStates.Visible;
                    EnableMakePaymentButton(false);
                }

            }; ReceipientPersonalisedMessage.AddTextChangedListener(this);
            // Watched from the start, whether or not the field is currently shown. Its value
            // reaches the view model only while it has focus.
            SendReceiptEmail.AddTextChangedListener(this);

            MobileNumberEditText.AddTextChangedListener(this);

            CountryTextView.Clickable = true;
            // The tag "Country" or "CountryCode" travels with the request and selects the branch
            // in OnActivityResult that receives the choice.
            CountryTextView.Click += delegate { OpenCountryListActivity("Country", CountryTextView.Text); };
            MobileNumberTextView.Clickable = true;
            MobileNumberTextView.Click += delegate { OpenCountryListActivity("CountryCode", MobileNumberTextView.Text); };

            PasswordEditText.AddTextChangedListener(this);
            ReenterPasswordEditText.AddTextChangedListener(this);
            // Duplicate-number lookups run on focus loss rather than on every keystroke, which
            // avoids a server call per character.
            MobileNumberEditText.FocusChange += CheckContactNumberValidation;

            UserContactNoET.AddTextChangedListener(this);
            // The logged-in contact field is checked on every keystroke while focused, through
            // AfterTextChanged, and again here when it loses focus.
            UserContactNoET.FocusChange += CheckLoggedInUserContactNoValidation;

        }

        /// <summary>
        /// Opens the terms page for the current copy language in whichever app handles a view
        /// intent for that address.
        /// </summary>
        private void ViewTermsConditions_Click(object sender, EventArgs e)
        {
            var url = LocalStorageHelper.GetInstance().getBuyPointTandC(CopyWriteHelper.Instance().CurrentLanguage);
            var uri = Android.Net.Uri.Parse(url);
            var intent = new Intent(Intent.ActionView, uri);
            StartActivity(intent);

        }

        /// <summary>
        /// Every tap fetches the options again and adds a new selection screen on top of this one.
        /// </summary>
        private async void PointsSpinnerTextView_Click(object sender, EventArgs e)
        {
            DalvirenProgressIndicator.Instance.ShowProgressIndicator(this.Activity, true);

            // The loader is stopped only after the await. If GetPointsPurchasedAsync throws, the
            // loader stays up and no selection screen is pushed.
            this._pointsResponse = await this.buyPointViewModel.GetPointsPurchasedAsync();
            DalvirenProgressIndicator.Instance.StopLoader();

            // The transaction is built only after the await, so the selection screen appears once
            // the options have arrived and the loader is gone.
            var transaction = Activity.SupportFragmentManager.BeginTransaction();
            // The selection screen is added on top of this one rather than replacing it, so this
            // fragment keeps its state. It reports back through
            // IBuypointsUpdateListener.UpdateSelectedPoints.
            transaction.Add(ContainerViewId, new PointsSelectionScreen(this._pointsResponse, this, buyPointViewModel.Language));
            transaction.SetTransition(Android.Support.V4.App.FragmentTransaction.TransitFragmentOpen);
            transaction.AddToBackStack(null);

            transaction.Commit();

        }

        /// <summary>
        /// Unticking only hides the recipient section. Names, email and message already typed stay
        /// in the views and in the view model, and they reappear when the box is ticked again.
        /// </summary>
        private void GiftCheckbox_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            buyPointViewModel.IsGiftToSomeone = GiftCheckbox.Checked;
            EnableMakePaymentButton(buyPointViewModel.IsFormValid());
            if (GiftCheckbox.Checked)
            {
                GiftReceipientContainerLayout.Visibility = ViewStates.Visible;
            }
            else
            {
                GiftReceipientContainerLayout.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// This one checkbox has two meanings. For a logged-in user it means "send the receipt to
        /// another email". For a guest it means "join the programme", which reveals the
        /// registration form and switches the duplicate-email check on.
        /// </summary>
        private void TermsCheckBoxBilling_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            // The branch depends on whether a profile is stored, not on LoginType. The same tick
            // therefore sets a different view model flag for each kind of user.
            if (localStorage.IsUserProfileAvailable())
            {
                buyPointViewModel.SendReceiptToAnotherMail = TermsCheckBoxBilling.Checked;
                EnableMakePaymentButton(buyPointViewModel.IsFormValid());
                // Ticking shows the alternate receipt field and its label. Unticking hides them
                // along with any format error, but the typed address stays in ReceiptMailId.
                if (TermsCheckBoxBilling.Checked)
                {
                    SendReceiptEmail.Visibility = ViewStates.Visible;
                    SendReceiptEmailText.Visibility = ViewStates.Visible;

                }
                else
                {
                    SendReceiptEmailText.Visibility = ViewStates.Gone;
                    SendReceiptEmail.Visibility = ViewStates.Gone;
                    EmailReceiptWrongFormat.Visibility = ViewStates.Gone;
                }
            }
            else
            {
                // For guests this flag is also what CheckEmailIdValidations reads to decide
                // whether an edited email needs a duplicate lookup.
                buyPointViewModel.JoinDalvirenForFreeAndEnjoy = TermsCheckBoxBilling.Checked;

                if (TermsCheckBoxBilling.Checked)
                {

                    RegisterFormLinearLayout.Visibility = ViewStates.Visible;
                    // Passing false runs the server-side duplicate-email lookup. Passing true
                    // clears any duplicate flag and hides the error, because a guest who is not
                    // registering may reuse an existing email.
                    IsEmailExists(false);
                }
                else
                {
                    RegisterFormLinearLayout.Visibility = ViewStates.Gone;
                    IsEmailExists(true);
                }
                EnableMakePaymentButton(buyPointViewModel.IsFormValid());
            }
        }

        /// <summary>
        /// Writes every localized label, assist text and error text onto the views. It reads
        /// lanaguge and LoginType, so it must run after OnCreateView has assigned the view model
        /// and lanaguge.
        /// </summary>
        private void SetCopyrightLanguage()
        {
            SpannableStringBuilder str = new SpannableStringBuilder();

            TitleInfoLabel.Text = lanaguge.Buy_points_how_many_points;
            RequiredFieldId.Text = lanaguge.Buy_points_indicates_required_fields;
            BuyPointsForsomeoneTv.Text = lanaguge.Buy_points_to_someone;
            Lbl_Payment_and_Billing.Text = lanaguge.Buy_points_recipient_payment_billing_info;
            PaymentBillingInfoLbl.Text = lanaguge.Buy_points_recipient_payment_billing_info_desc;
            TopBarTitle.Text = lanaguge.Buy_points_title;

            BtnMakePayment.Text = lanaguge.Buy_points_confirm;
            Lbl_Yourconfirmation.Text = lanaguge.Buy_points_member_email_desc;
            LblTermsTitle.Text = lanaguge.Buy_points_TnC;
            // NoLogin users see the guest booking consent text, and every other login type sees
            // the login-or-join text. The HTML is converted to styled text before it is set.
            AgreementConsentTextView.SetText(
                        HtmlTextHelper.FromHtmlCompact(
                          buyPointViewModel?.LoginType == LoginType.NoLogin ? AppConfigHelper.Current.MarketingConsentForBookAsGuestCase :
                          AppConfigHelper.Current.MarketingConsentForLoginOrJoinAndBookCase), TextView.BufferType.Normal);

            // Field hints are emptied so the labels above the fields carry the prompt. The
            // personalised message field is the one exception: further down it gets its label text
            // as a hint.
            BillingFirstName.Hint = string.Empty;
            BillingLastName.Hint = string.Empty;
            BillingEmailIdMember.Hint = string.Empty;
            SendReceiptEmail.Hint = string.Empty;
            ReceipientFirstName.Hint = string.Empty;
            ReceipientLastName.Hint = string.Empty;
            ReceipientEmailAddress.Hint = string.Empty;
            NameAssistTextView.Text = lanaguge.Buy_points_name_assist;
            BillingNameAssistTextView.Text = lanaguge.Buy_points_name_assist;
            ViewFaqsTv.Text = lanaguge.Buy_points_frequently_asked_questions;
            recipientwrongFormEmailTxtView.Text = lanaguge.Buy_points_invalid_email_format;
            ViewTermsConditions.Text = lanaguge.Buy_points_view_TnC;
            ContactNumberText.Text = lanaguge.Buy_points_contact_number;
            Passwordtv.Text = lanaguge.Buy_points_password;
            ReenterPasstv.Text = lanaguge.Buy_points_confirm_password;
            SingaporeCustomTextView.Text = lanaguge.Buy_points_EU_Resident;
            YesRadioButton.Text = lanaguge.Buy_points_yes;
            NoRadioButton.Text = lanaguge.Buy_points_no;

            ContactNumberText.Text = lanaguge.Buy_points_contact_number;

            MobileExistErrortv.Text = lanaguge.Buy_points_contact_exists;

            PasswordValidationtextView.Text = lanaguge.Buy_points_password_min_8_character_required_message;
            PasswordMismatchErrortv.Text = lanaguge.Buy_points_password_not_match;
            EmailReceiptWrongFormat.Text = lanaguge.Buy_points_invalid_email_format;
            MemberEmailWrongText.Text = lanaguge.Buy_points_invalid_email_format;

            PointsSpinnerTextView.Hint = string.Empty;
            SendReceiptEmailText.Text = lanaguge.Buy_points_email_address;

            MobileNumberEditText.Hint = string.Empty;
            PasswordEditText.Hint = string.Empty;
            ReenterPasswordEditText.Hint = string.Empty;
            BillingLastName.Hint = string.Empty;
            BillingEmailIdMember.Hint = string.Empty;

            // Social-login users see the send-receipt wording on this label, and all others see
            // the join wording.
            if (buyPointViewModel.LoginType == LoginType.SocialLogin)
            {
                LblJoinGalrerel.Text = lanaguge.Buy_points_send_receipt;
            }
            else
            {
                LblJoinGalrerel.Text = lanaguge.Buy_points_join_galrerel_rewards;
            }

            // Each label ends with a required marker. The span colours only the last character,
            // from Length − 1 to Length, so an empty localized string would give a negative start
            // and throw.
            SpannableString starSpan = new SpannableString(lanaguge.Buy_points_would_like_to_purchase);
            // For example, a label "Password*" has length 9, so the span runs from 8 to 9 and
            // colours only the "*". A label without a trailing marker gets its last letter
            // coloured instead.
            starSpan.SetSpan(new ForegroundColorSpan(Color.ParseColor("#C10327")), lanaguge.Buy_points_would_like_to_purchase.Length - 1, lanaguge.Buy_points_would_like_to_purchase.Length, 0);
            LblPurchaseInfotv.SetText(starSpan, TextView.BufferType.Spannable);


            starSpan = new SpannableString(lanaguge.Buy_points_country_Region_of_Residence);
            starSpan.SetSpan(new ForegroundColorSpan(Color.ParseColor("#C10327")), lanaguge.Buy_points_country_Region_of_Residence.Length - 1, lanaguge.Buy_points_country_Region_of_Residence.Length, 0);
            str.Append(starSpan);
            Countrytv.SetText(starSpan, TextView.BufferType.Spannable);

            starSpan = new SpannableString(lanaguge.Buy_points_password);
            starSpan.SetSpan(new ForegroundColorSpan(Color.ParseColor("#C10327")), lanaguge.Buy_points_password.Length - 1, lanaguge.Buy_points_password.Length, 0);
            str.Append(starSpan);
            Passwordtv.SetText(starSpan, TextView.BufferType.Spannable);

            starSpan = new SpannableString(lanaguge.Buy_points_confirm_password);
            starSpan.SetSpan(new ForegroundColorSpan(Color.ParseColor("#C10327")), lanaguge.Buy_points_confirm_password.Length - 1, lanaguge.Buy_points_confirm_password.Length, 0);
            str.Append(starSpan);
            ReenterPasstv.SetText(starSpan, TextView.BufferType.Spannable);

            starSpan = new SpannableString(lanaguge.Buy_points_EU_Resident);
            starSpan.SetSpan(new ForegroundColorSpan(Color.ParseColor("#C10327")), lanaguge.Buy_points_EU_Resident.Length - 1, lanaguge.Buy_points_EU_Resident.Length, 0);
            str.Append(starSpan);
            SingaporeCustomTextView.SetText(starSpan, TextView.BufferType.Spannable);

            starSpan = new SpannableString(lanaguge.Buy_points_contact_number);
            starSpan.SetSpan(new ForegroundColorSpan(Color.ParseColor("#C10327")), lanaguge.Buy_points_contact_number.Length - 1, lanaguge.Buy_points_contact_number.Length, 0);
            str.Append(starSpan);
            ContactNumberText.SetText(starSpan, TextView.BufferType.Spannable);

            starSpan = new SpannableString(lanaguge.Buy_points_first_name);
            starSpan.SetSpan(new ForegroundColorSpan(Color.ParseColor("#C10327")), lanaguge.Buy_points_first_name.Length - 1, lanaguge.Buy_points_first_name.Length, 0);
            str.Append(starSpan);
            FirstNametvBilling.SetText(starSpan, TextView.BufferType.Spannable);

            starSpan = new SpannableString(lanaguge.Buy_points_last_name);
            starSpan.SetSpan(new ForegroundColorSpan(Color.ParseColor("#C10327")), lanaguge.Buy_points_last_name.Length - 1, lanaguge.Buy_points_last_name.Length, 0);
            str.Append(starSpan);
            LastNametvBilling.SetText(starSpan, TextView.BufferType.Spannable);

            starSpan = new SpannableString(lanaguge.Buy_points_member_email);
            starSpan.SetSpan(new ForegroundColorSpan(Color.ParseColor("#C10327")), lanaguge.Buy_points_member_email.Length - 1, lanaguge.Buy_points_member_email.Length, 0);
            str.Append(starSpan);
            Lbl_Member_Email.SetText(starSpan, TextView.BufferType.Spannable);

            starSpan = new SpannableString(lanaguge.Buy_points_recipient_first_name);
            starSpan.SetSpan(new ForegroundColorSpan(Color.ParseColor("#C10327")), lanaguge.Buy_points_recipient_first_name.Length - 1, lanaguge.Buy_points_recipient_first_name.Length, 0);
            str.Append(starSpan);
            FirstNameTv.SetText(starSpan, TextView.BufferType.Spannable);


            starSpan = new SpannableString(lanaguge.Buy_points_recipient_last_name);
            starSpan.SetSpan(new ForegroundColorSpan(Color.ParseColor("#C10327")), lanaguge.Buy_points_recipient_last_name.Length - 1, lanaguge.Buy_points_recipient_last_name.Length, 0);
            str.Append(starSpan);
            LastNameTv.SetText(starSpan, TextView.BufferType.Spannable);

            starSpan = new SpannableString(lanaguge.Buy_points_recipient_email);
            starSpan.SetSpan(new ForegroundColorSpan(Color.ParseColor("#C10327")), lanaguge.Buy_points_recipient_email.Length - 1, lanaguge.Buy_points_recipient_email.Length, 0);
            str.Append(starSpan);
            Lbl_Receipient_Email_Address.SetText(starSpan, TextView.BufferType.Spannable);

            starSpan = new SpannableString(lanaguge.Buy_points_recipient_personal_msg);
            starSpan.SetSpan(new ForegroundColorSpan(Color.ParseColor("#C10327")), lanaguge.Buy_points_recipient_personal_msg.Length - 1, lanaguge.Buy_points_recipient_personal_msg.Length, 0);
            str.Append(starSpan);
            Lbl_Personalised_Message.SetText(starSpan, TextView.BufferType.Spannable);


            starSpan = new SpannableString(lanaguge.Buy_points_agree_TnC);
            // This label carries its marker at the front, so it colours the range 0 to 1 instead
            // of the last character.
            starSpan.SetSpan(new ForegroundColorSpan(Color.ParseColor("#C10327")), 0, 1, 0);
            str.Append(starSpan);
            AscotttermsTextView.SetText(starSpan, TextView.BufferType.Spannable);

            ReceipientPersonalisedMessage.Hint = lanaguge.Buy_points_recipient_personal_msg;

            // The country and contact labels are applied a second time to the logged-in rows
            // UserCORTV and UserContactNoTitleTV. One localized string therefore drives both the
            // guest and logged-in headings.
            starSpan = new SpannableString(lanaguge.Buy_points_country_Region_of_Residence);
            starSpan.SetSpan(new ForegroundColorSpan(Color.ParseColor("#C10327")), lanaguge.Buy_points_country_Region_of_Residence.Length - 1, lanaguge.Buy_points_country_Region_of_Residence.Length, 0);
            str.Append(starSpan);
            UserCORTV.SetText(starSpan, TextView.BufferType.Spannable);

            starSpan = new SpannableString(lanaguge.Buy_points_contact_number);
            starSpan.SetSpan(new ForegroundColorSpan(Color.ParseColor("#C10327")), lanaguge.Buy_points_contact_number.Length - 1, lanaguge.Buy_points_contact_number.Length, 0);
            str.Append(starSpan);
            UserContactNoTitleTV.SetText(starSpan, TextView.BufferType.Spannable);

           
        }

        /// <summary>
        /// The agreement checkbox is a hard requirement on top of form validity. Callers pass false
        /// to force the button off while a field is invalid.
        /// </summary>
        private void EnableMakePaymentButton(bool isFormValid)
        {
            // For example, if the form is valid but the agreement box is unticked, the button
            // stays disabled. Ticking the box reruns IsFormValid through the box's own handler and
            // enables the button.
            if (AgrrementChk.Checked && isFormValid)
            {
                BtnMakePayment.Enabled = true;
            }
            else
            {
                BtnMakePayment.Enabled = false;
            }
        }

        /// <summary>
        /// Chooses logged-in or guest set-up based on whether a profile is stored. It runs last in
        /// OnCreateView, so any text it assigns already reaches the attached watchers.
        /// </summary>
        private void InitializeData()
        {
            if (localStorage.IsUserProfileAvailable())
            {
                userProfile = localStorage.GetuserProfile();
                InitializeLoginUserData();
            }
            else
            {
                InitializeGuestUserData();
            }
        }

        /// <summary>
        /// Copies the stored profile into the billing section and the view model. Name, email and
        /// country come from the profile, and the contact number is split into code and number.
        /// Locked fields get the disabled border and grey text.
        /// </summary>
        private void InitializeLoginUserData()
        {
            CORContactNoLL.Visibility = ViewStates.Visible;
            // The profile name is locked as soon as either part is present. Only when both are
            // empty does the user type it, and UpdateWelcomeScreenFirstName then makes OnStop
            // refresh BookFragment with the new name.
            if (!string.IsNullOrEmpty(userProfile?.firstName) || !string.IsNullOrEmpty(userProfile?.lastName))
            {
                BillingFirstName.Focusable = false;
                BillingLastName.Focusable = false;
                BillingFirstName.Enabled = false;
                BillingLastName.Enabled = false;
                BillingFirstName.Clickable = false;
                BillingLastName.Clickable = false;
                // These assignments fire the shared watcher. The fields were just made
                // non-focusable, so the name branches of OnTextChanged do not run for them, which
                // is why the view model names are set directly below.
                BillingFirstName.Text = userProfile?.firstName;
                BillingLastName.Text = userProfile?.lastName;
                BillingFirstName.SetBackgroundResource(Resource.Drawable.DalvirenCustomDesableEditText_Border);
                BillingLastName.SetBackgroundResource(Resource.Drawable.DalvirenCustomDesableEditText_Border);
                BillingFirstName.SetTextColor(Color.ParseColor("#696969"));
                BillingLastName.SetTextColor(Color.ParseColor("#696969"));
                buyPointViewModel.Firstname = userProfile?.firstName;
                buyPointViewModel.Lastname = userProfile?.lastName;
            }
            else
            {
                // Only in this case are the billing name fields editable. Their edits then reach
                // the view model through the HasFocus branches of OnTextChanged.
                UpdateWelcomeScreenFirstName = true;
                BillingFirstName.Focusable = true;
                BillingFirstName.Enabled = true;
                BillingFirstName.Clickable = true;
                BillingLastName.Clickable = true;
                BillingLastName.Enabled = true;
                BillingLastName.Focusable = true;
                BillingFirstName.SetBackgroundResource(Resource.Drawable.DalvirenCustomBuyEditText_Border);
                BillingLastName.SetBackgroundResource(Resource.Drawable.DalvirenCustomBuyEditText_Border);
                BillingFirstName.SetTextColor(Color.Black);
                BillingLastName.SetTextColor(Color.Black);
            }

#pragma warning disable 0618
            var countrydetail = DALVIRENApplication.Current.commonUtilityHelper.GetCountryDataFromCode(userProfile?.countryOfResidence);
#pragma warning restore 0618
            UserCORValueTV.Text = countrydetail?.name;
            UserCORValueTV.Clickable = true;
            UserCORValueTV.SetTextColor(Color.Black);
            // OnActivityResult picks the target views by LoginType, not by which view opened the
            // list. Only under SocialLogin does the selection land back in UserCORValueTV.
            UserCORValueTV.Click += delegate { OpenCountryListActivity("Country", UserCORValueTV.Text); };

            if (!string.IsNullOrEmpty(userProfile?.mobileNumber))
            {
                // Same split as on confirm: "code|number" is preferred, otherwise the number is
                // split on a space. For example, a stored "+65|91234567" gives "+65" as the code
                // and "91234567" as the number. A value with neither separator throws on parts[1].
                string[] parts = (userProfile?.mobileNumber.Contains("|") == true)
                            ? userProfile?.mobileNumber.Split(new Char[] { '|' })
                            : userProfile?.mobileNumber.Split(new Char[] { ' ' });
                // For example, "+65 91234567" has no "|", so it is split on the space into "+65"
                // and "91234567".
                UserMobileCodeTV.Text = parts[0];
                UserContactNoET.Text = parts[1];
                buyPointViewModel.ContactNumberCode = UserMobileCodeTV.Text;
                buyPointViewModel.ContactNumber = UserContactNoET.Text;
                // A number taken from the saved profile counts as already distinct, so the
                // duplicate check only has to run after the user edits it.
                buyPointViewModel.IsContactNumberDistinct = true;
            }


            // The contact number row is shown only for country "CN". OnActivityResult applies the
            // same rule when the country changes.
            if (countrydetail!=null && countrydetail.code.Equals("CN"))
            {
                // Only the logged-in row is toggled here. The guest MobileNumberLayout keeps
                // whatever visibility the layout gives it.
                UserContactNoLL.Visibility = ViewStates.Visible;
                UserContactNoTitleTV.Visibility= ViewStates.Visible;
            }
            else
            {
                UserContactNoLL.Visibility = ViewStates.Gone;
                UserContactNoTitleTV.Visibility = ViewStates.Gone;
            }

           

            UserMobileCodeTV.Clickable = true;
            // The chosen dial code comes back through OnActivityResult under the "CountryCode"
            // tag.
            UserMobileCodeTV.Click += delegate { OpenCountryListActivity("CountryCode", UserMobileCodeTV.Text); };

            // With focus disabled, the email branch of OnTextChanged never runs for logged-in
            // users. Neither the format check nor the duplicate lookup is applied to the profile
            // email.
            BillingEmailIdMember.Focusable = false;
            // The logged-in user's own email is treated as distinct, so no duplicate lookup is
            // made for it.
            buyPointViewModel.IsEmailDistinct = true;
            BillingEmailIdMember.Text = userProfile?.email;
            BillingEmailIdMember.SetBackgroundResource(Resource.Drawable.DalvirenCustomDesableEditText_Border);
            BillingEmailIdMember.SetTextColor(Color.ParseColor("#696969"));

            buyPointViewModel.MemberEmail = userProfile?.email;
            // A missing country becomes an empty string rather than null. That gives the later
            // CountryCode.Equals("CN") calls in the confirm handler a non-null target for
            // logged-in users.
            buyPointViewModel.CountryCode = string.IsNullOrEmpty(userProfile?.countryOfResidence) ? string.Empty : userProfile?.countryOfResidence;
            
        }

        private void InitializeGuestUserData()
        {

        }

        /// <summary>
        /// Handles the confirm tap in three stages. First comes a debounce, then an optional
        /// profile update for social-login users whose form differs from the stored profile. Last
        /// is the awaited confirm call, whose string result chooses the next screen or dialog.
        /// Being async void, it returns nothing a caller could await or catch.
        /// </summary>
        private async void BtnMakePayment_Click(object sender, EventArgs e)
        {

            // Taps closer together than 1000 ms of elapsed real time are dropped. This keeps a
            // double tap from sending two confirm requests. ElapsedRealtime keeps counting through
            // deep sleep and does not jump when the wall clock changes.
            if (SystemClock.ElapsedRealtime() - this.mLastClickTime < 1000)
            {
                return;
            }
            // The time is recorded before any work starts, so even a tap whose request later fails
            // blocks further taps for the next second.
            this.mLastClickTime = SystemClock.ElapsedRealtime();

            // The loader stays up across the awaited profile update and the confirm call, and it
            // is stopped only after the response comes back. An exception thrown before that
            // leaves it showing.
            DalvirenProgressIndicator.Instance.ShowProgressIndicator(this.Activity, true);

            // Other login types skip the profile comparison and go straight to
            // ConfirmButtonTapped.
            if (buyPointViewModel?.LoginType == LoginType.SocialLogin)
            {
                // The names and country are compared null-safely, so a social-login profile with a
                // null first name, last name or country counts as changed. The profile update runs
                // only when at least one of these differs from what the form now holds.
                if (!string.Equals(this.userProfile.firstName, buyPointViewModel.Firstname) ||
                !string.Equals(this.userProfile.lastName, buyPointViewModel.Lastname) ||
                !string.Equals(this.userProfile.countryOfResidence, buyPointViewModel.CountryCode) ||
                (buyPointViewModel.CountryCode.Equals("CN") &&
                this.userProfile.mobileNumber?.Equals(this.Loggedinusermobilenumber) != true))
                {
                    // Loggedinusermobilenumber is set only by IsContactNoExistsLoggedUser, so
                    // until that check has run it is null and this comparison is always unequal.
                    if (this.userProfile.mobileNumber?.Equals(this.Loggedinusermobilenumber) != true)
                    {
                        // For "CN", the number typed into the logged-in contact field is sent. For
                        // other countries, the stored number's local part is sent, or an empty
                        // string if there is none.
                        if (buyPointViewModel.CountryCode.Equals("CN"))
                        {
                            buyPointViewModel.ContactNumber = this.UserContactNoET.Text;

                        }
                        else if (string.IsNullOrEmpty(userProfile?.mobileNumber))
                        {
                            buyPointViewModel.ContactNumber =string.Empty;
                        }
                        else
                        {
                            // Stored mobile numbers are either "code|number" or "code number";
                            // index 1 is the local part. A value with neither separator gives a
                            // one-element array and parts[1] throws.
                            string[] parts = (userProfile?.mobileNumber.Contains("|") == true)
                                        ? userProfile?.mobileNumber.Split(new Char[] { '|' })
                                        : userProfile?.mobileNumber.Split(new Char[] { ' ' });
                            buyPointViewModel.ContactNumber = parts[1];
                        }
                    }

                    // Runs whenever any compared value differs, even when the mobile-number block
                    // above was skipped. A name or country change on its own still updates the
                    // profile.
                    buyPointViewModel.UpdateMemberProfile();
                }
            }
          
            // ConfirmButtonTapped returns a string. "success" and "registrationSuccess" both lead
            // on to the summary. "326" and the localized failure title map to dialogs. Any other
            // value is treated as a number and substituted into the exceeded-max-points message.
            var response = await buyPointViewModel.ConfirmButtonTapped();

            DalvirenProgressIndicator.Instance.StopLoader();
            // A plain registration failure is detected by comparing against the localized title
            // text, so this branch depends on the view model returning exactly that string.
            if (response == "success")
                MoveToPaymentViewSummary();
            else if (response == buyPointViewModel?.Language?.Buy_points_registration_failed_title)
            {
                ShowFailureDialog(buyPointViewModel?.Language?.Buy_points_registration_failed_title, lanaguge.Unexpected_error_popup_message);
            }
            else if (response == "326")
            {
                // "326" shows the reached-maximum message under the page title, and the user stays
                // on the form.
                ShowFailureDialog(buyPointViewModel?.Language.Buy_points_title, lanaguge.Buy_points_reached_max_points);
            }
            else if (response == "registrationSuccess")
            {
                // After registration, the user must dismiss the success pop-up before the summary
                // opens. BtnPopOk_Click does that navigation.
                ShowRegisterSuccessPopUp();
            }
            else
            {
                // For example, a response of "2500" is substituted for the {0} placeholder in the
                // exceeded-max-points text, and the result becomes the dialog message.
                string text = string.Format(lanaguge.Buy_points_exceeded_max_points, response);
                ShowFailureDialog(buyPointViewModel?.Language.Buy_points_title, text);
            }
        }
        /// <summary>
        /// The pop-up's OK handler is BtnPopOk_Click. Its title, message and button text all come
        /// from the localized copy.
        /// </summary>
        private void ShowRegisterSuccessPopUp()
        {
            RegistrationSuccessPopUp = new DalvirenCustomPopUpDialog(
                Activity,
                    lanaguge.Account_Created,
                    lanaguge.PopupSuccessMessageText,
                    BtnPopOk_Click,
                    true,
                    lanaguge.Go_green_ok);
            RegistrationSuccessPopUp.ShowDialog();
        }


        /// <summary>
        /// The dialog is hidden before navigating, so it does not remain over the summary screen.
        /// </summary>
        private void BtnPopOk_Click(object sender, EventArgs e)
        {
            if (RegistrationSuccessPopUp != null)
            {
                RegistrationSuccessPopUp.HideDialog();
            }
            MoveToPaymentViewSummary();
        }
        DalvirenSuccessDialog failureDialog;
        /// <summary>
        /// Each failure replaces the stored dialog, so OnFailureOkClik hides whichever dialog was
        /// shown last. The user stays on the form and can edit it and confirm again.
        /// </summary>
        private void ShowFailureDialog(string title, string responseString)
        {
            failureDialog = new DalvirenSuccessDialog(
                this.Activity,
                title,
                responseString, OnFailureOkClik);
            failureDialog.ShowDialog();
        }
        private void OnFailureOkClik(object sender, EventArgs e)
        {
            if (failureDialog != null)
            {
                failureDialog.HideDialog();
            }
        }
        /// <summary>
        /// Sends the "submitted" analytics event, then adds the summary on top of this fragment
        /// with a back-stack entry, so back returns to the filled form. This fragment and the
        /// container id are handed to the summary screen.
        /// </summary>
        private void MoveToPaymentViewSummary()
        {
            var transaction = Activity.SupportFragmentManager.BeginTransaction();

            // This reads Selected, not Checked. On a CheckBox these are separate states, so the
            // consent flag sent to analytics does not follow the tick box.
            var termscondition = TermsChk.Selected ? 1 : 0;
            GuestAnalytics.GetAnalyticsInstance().TrackCTAForm("submitted", "purchase", "buy points",
                -1, null, termscondition, PointsSpinnerTextView.Text, eventId, null);

            transaction.Add(ContainerViewId, new BuyPointsSummaryFragment(ContainerViewId, this));
            transaction.SetTransition(Android.Support.V4.App.FragmentTransaction.TransitFragmentOpen);
            transaction.AddToBackStack(null);

            transaction.Commit();
        }

        /// <summary>
        /// Opens the FAQ page inside RWDActivity. It passes the address for the current copy
        /// language, and the localized FAQ label both as the bar title and as the
        /// "BuypointsNavigation" extra.
        /// </summary>
        private void ViewFaqsTv_Click(object sender, EventArgs e)
        {
            var intent = new Intent(Context, typeof(RWDActivity));
            var language = DALVIRENApplication.Current.GetDeviceLanguage();
            var url =
                LocalStorageHelper.GetInstance().getBuyPointUrl(CopyWriteHelper.Instance().CurrentLanguage);
            intent.PutExtra("LoadUrl", url);
            intent.PutExtra("ActionBarLabel", lanaguge.Buy_points_FAQ);
            intent.PutExtra("BuypointsNavigation", lanaguge.Buy_points_FAQ);
            Activity.StartActivity(intent);
        }

        /// <summary>
        /// On leaving, the listener and the tab bar are restored first. BookFragment is refreshed
        /// only if the name was typed here, and only the first BookFragment in the manager is
        /// updated.
        /// </summary>
        public override void OnStop()
        {
            // The listener is told first, before the tab bar and BookFragment updates below.
            if (mListener != null)
                mListener.ComeBackFromBuyPoints();

            var dashboardActivity = (DashboardActivity)this.Activity;
            if (dashboardActivity != null)
                dashboardActivity.ShowTabBar();

            if (UpdateWelcomeScreenFirstName)
            {
                var list = Activity.SupportFragmentManager.Fragments;
                // When Fragments is null, list?.Count is null, so the comparison with i is false
                // and the loop body is skipped.
                for (int i = 0; i < list?.Count; i++)
                {
                    if (list[i] is BookFragment)
                    {
                        (list[i] as BookFragment)?.SetCopyRightLanguage();
                        (list[i] as BookFragment)?.ComeBackFromBuyPoints();
                        break;
                    }
                }
            }

            // base.OnStop runs last, after the listener, tab bar and BookFragment updates.
            base.OnStop();
        }

        /// <summary>
        /// Hands off to the activity's own back handling, so the header arrow and the system back
        /// key behave alike.
        /// </summary>
        private void OnBackClicked()
        {
            Activity.OnBackPressed();
        }

        /// <summary>
        /// Runs when the selection screen reports back. For example, Points "1000" with Bonus "0"
        /// shows the plain points text, while Bonus "200" sends both numbers to DisplayBonusPoints.
        /// Setting this text also passes through this fragment's text watcher.
        /// </summary>
        public void UpdateSelectedPoints()
        {
            // Bonus is compared as the string "0". A null SelectedPoints or a null Bonus falls
            // into the bonus-format branch.
            if (buyPointViewModel.SelectedPoints?.Bonus == "0")
                PointsSpinnerTextView.Text = buyPointViewModel?.DisplayPointsWithPts(buyPointViewModel.SelectedPoints?.Points);
            else
                PointsSpinnerTextView.Text = buyPointViewModel.DisplayBonusPoints(buyPointViewModel.SelectedPoints?.Points,
                                                            buyPointViewModel.SelectedPoints?.Bonus);
            EnableMakePaymentButton(buyPointViewModel.IsFormValid());
        }
        /// <summary>
        /// Runs after OnTextChanged for each watched field. It starts the logged-in duplicate check
        /// and sends the one-off analytics "started" event.
        /// </summary>
        public void AfterTextChanged(IEditable editable)
        {


            // While the logged-in contact field has focus, every keystroke triggers a server
            // duplicate lookup. Focus loss triggers one as well, through the FocusChange handler.
            if (UserContactNoET.HasFocus && !string.IsNullOrEmpty(UserMobileCodeTV.Text) && !string.IsNullOrEmpty(UserContactNoET.Text))
            {
                // Each qualifying keystroke starts its own async lookup. Each lookup rewrites
                // Loggedinusermobilenumber, the distinct flag and the error view when it
                // completes.
                IsContactNoExistsLoggedUser();

            }

            var emailString = this.BillingEmailIdMember.EditableText;

            if (localStorage.IsUserProfileAvailable())
            {
                // For logged-in users the "started" event is held back until a points value has
                // been chosen. Guests fire it on their first edit. The isFormStarted flag keeps it
                // to one event per fragment.
                if (isFormStarted == false && PointsSpinnerTextView.Text != "")
                {
                    GuestAnalytics.GetAnalyticsInstance().TrackCTAForm("started", "purchase", "buy points",
                        -1, null, -1, "", eventId, null);
                    isFormStarted = true;
                }
            }
            else
            {
                // For guests, the first change to any watched field is enough. That includes text
                // the code sets itself.
                if (isFormStarted == false)
                {
                    GuestAnalytics.GetAnalyticsInstance().TrackCTAForm("started", "purchase", "buy points",
                        -1, null, -1, "", eventId, null);
                    isFormStarted = true;
                }
            }

        }

        /// <summary>
        /// Required by ITextWatcher; nothing is done before a change.
        /// </summary>
        public void BeforeTextChanged(ICharSequence s, int start, int count, int after)
        {


        }

        /// <summary>
        /// Routes a change by whichever watched field has focus, not by which field fired, and only
        /// the first matching branch runs. Text assigned from code while another field has focus is
        /// therefore treated as an edit of the focused field. Invalid receipt email and password
        /// branches return early, and all other paths end with the IsFormValid check.
        /// </summary>
        public void OnTextChanged(ICharSequence s, int start, int before, int count)
        {
            if (BillingFirstName.HasFocus)
            {

                buyPointViewModel.Firstname = BillingFirstName.Text;
                // For example, a first name "Ann" with an empty last name keeps the assist text
                // visible. Once both are filled it is hidden. Clearing the first name shows it
                // again and sends an error event.
                if (BillingFirstName.Text?.Length > 0)
                {
                    // Text?.Length <= 0 evaluates to false when Text is null, so a null last name
                    // counts as filled for the hint logic.
                    if(BillingLastName.Text?.Length <= 0)
                    {
                        BillingNameAssistTextView.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        BillingNameAssistTextView.Visibility = ViewStates.Gone;
                    }
                }
                else
                {
                    BillingNameAssistTextView.Visibility = ViewStates.Visible;
                    // Each empty required field sends an analytics error tagged with the field
                    // name. Repeated deletions send repeated events.
                    errorField = "First Name";
                    GuestAnalytics.GetAnalyticsInstance().TrackCTAForm("error", "sign up", "create account",
                        -1, null, -1, "", eventId, errorField);
                }
            }

            else if (BillingLastName.HasFocus)
            {
                // Mirrors the first-name branch with the two fields' roles swapped.
                buyPointViewModel.Lastname = BillingLastName.Text;
                if (BillingLastName.Text?.Length > 0)
                {
                    if(BillingFirstName.Text ?.Length <= 0)
                    {
                        BillingNameAssistTextView.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        BillingNameAssistTextView.Visibility = ViewStates.Gone;
                    }
                }
                else
                {
                    BillingNameAssistTextView.Visibility = ViewStates.Visible;
                    errorField = "Last Name";
                    GuestAnalytics.GetAnalyticsInstance().TrackCTAForm("error", "sign up", "create account",
                        -1, null, -1, "", eventId, errorField);
                }
            }
            else if (BillingEmailIdMember.HasFocus)
            {
                // This path has no early return. An invalid member email still falls through to
                // the final IsFormValid check rather than forcing the button off.
                CheckEmailIdValidations();
            }

            else if (SendReceiptEmail.HasFocus)
            {
                // The address is stored before it is validated, so the view model holds whatever
                // was typed, valid or not.
                buyPointViewModel.ReceiptMailId = SendReceiptEmail.Text;
                bool isValidEmail = DALVIRENApplication.Current.ValidationService.IsValidEmail(SendReceiptEmail.Text);

                if (isValidEmail)
                {
                    EmailReceiptWrongFormat.Visibility = ViewStates.Gone;
                }
                else
                {errorField = "Receipt Email";GuestAnalytics.GetAnalyticsInstance().TrackCTAForm("error", "sign up", "create account",
                       -1, null, -1, "", eventId, errorField);
                    EmailReceiptWrongFormat.Visibility = ViewStates.Visible;
                    EnableMakePaymentButton(false);
                    // These early returns skip the final IsFormValid check, so the button stays
                    // forced off while the field is invalid.
                    return;
                }

            }
            else if (ReceipientFirstName.HasFocus)
            {
                // Recipient names drive their own assist text with the same rule as the billing
                // names.
                buyPointViewModel.RecipentFirstname = ReceipientFirstName.Text;
                if (ReceipientFirstName.Text?.Length > 0)
                {
                    if(ReceipientLastName.Text?.Length <= 0)
                    {
                        NameAssistTextView.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        NameAssistTextView.Visibility = ViewStates.Gone;
                    }
                }
                else
                {
                    errorField = "Receipient First Name";
                    GuestAnalytics.GetAnalyticsInstance().TrackCTAForm("error", "sign up", "create account",
                        -1, null, -1, "", eventId, errorField);
                    NameAssistTextView.Visibility = ViewStates.Visible;
                }
            }
            else if (ReceipientLastName.HasFocus)
            {
                buyPointViewModel.RecipentLastname = ReceipientLastName.Text;
                if (ReceipientLastName.Text?.Length > 0)
                {
                    if(ReceipientFirstName.Text?.Length <= 0)
                    {
                        NameAssistTextView.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        NameAssistTextView.Visibility = ViewStates.Gone;
                    }
                }
                else
                {
                    errorField = "Receipient Last Name";
                    GuestAnalytics.GetAnalyticsInstance().TrackCTAForm("error", "sign up", "create account",
                        -1, null, -1, "", eventId, errorField);
                    NameAssistTextView.Visibility = ViewStates.Visible;
                }
            }
            else if (ReceipientPersonalisedMessage.HasFocus)
            {
                // The message is not validated here. Any text is stored exactly as typed.
                buyPointViewModel.PersonalisedMessage = ReceipientPersonalisedMessage.Text;
            }
            else if (MobileNumberEditText.HasFocus)
            {
                // Only the local part is stored here. The dial code is stored separately, from
                // OnActivityResult.
                buyPointViewModel.ContactNumber = MobileNumberEditText.Text;
            }
            else if (PasswordEditText.HasFocus)
            {
                // The password rule itself lives in ValidationService.IsValidPassword. This branch
                // only decides whether the text is stored or blanked.
                var isPasswordValid = IsPasswordValid();
                if (isPasswordValid)
                {
                    buyPointViewModel.Password = PasswordEditText.Text;
                    PasswordValidationtextView.Visibility = ViewStates.Gone;
                }
                else
                {
                    // Invalid or mismatched passwords are blanked in the view model rather than
                    // kept. This way IsFormValid cannot pass with a rejected value.
                    buyPointViewModel.Password = "";
                    PasswordValidationtextView.Visibility = ViewStates.Visible;
                    errorField = "Password";
                    GuestAnalytics.GetAnalyticsInstance().TrackCTAForm("error", "sign up", "create account",
                        -1, null, -1, "", eventId, errorField);
                    EnableMakePaymentButton(false);
                    return;
                }
            }
            else if (ReenterPasswordEditText.HasFocus)
            {
                var passwordsMatch = IsPasswordMatches();

                if (passwordsMatch)
                {
                    buyPointViewModel.ReEnterPassword = ReenterPasswordEditText.Text;
                    PasswordMismatchErrortv.Visibility = ViewStates.Gone;
                }
                else
                {
                    buyPointViewModel.ReEnterPassword = "";
                    PasswordMismatchErrortv.Visibility = ViewStates.Visible;
                    errorField = "Confirm Password";
                    GuestAnalytics.GetAnalyticsInstance().TrackCTAForm("error", "sign up", "create account",
                        -1, null, -1, "", eventId, errorField);
                    EnableMakePaymentButton(false);
                    return;
                }
            }
            else if (UserContactNoET.HasFocus)
            {
                // The logged-in contact text is stored here, while the server check for it is
                // started from AfterTextChanged.
                buyPointViewModel.ContactNumber = UserContactNoET.Text;
            }
             // Reached by every branch that did not return early, and also when none of the
             // watched fields has focus.
             EnableMakePaymentButton(buyPointViewModel.IsFormValid());
        }

        /// <summary>
        /// A stored true preference hides the consent section, and false shows it.
        /// </summary>
        private void SetConsentLayoutVisibility()
        {
            if (localStorage.GetMemberOffersPrefrences())
            {
                AgreeConsentLayout.Visibility = ViewStates.Gone;
            }
            else
            {
                AgreeConsentLayout.Visibility = ViewStates.Visible;
            }
        }
      
        /// <summary>
        /// IsEUResident is true only when Yes is checked. No gives false.
        /// </summary>
        void YesNoRadioGroup_CheckedChange(object sender, RadioGroup.CheckedChangeEventArgs e)
        {
            buyPointViewModel.IsEUResident = YesRadioButton.Checked;
            EnableMakePaymentButton(buyPointViewModel.IsFormValid());
        }

        /// <summary>
        /// Checks the current password text, not the value last stored in the view model.
        /// </summary>
        private bool IsPasswordValid()
        {
            var passwordCharactorCheck = this.PasswordEditText.Text;
            return DALVIRENApplication.Current.ValidationService.IsValidPassword(passwordCharactorCheck);
        }

        /// <summary>
        /// String.Equals here is an ordinal, case-sensitive comparison, so "Secret12" and
        /// "secret12" do not match.
        /// </summary>
        private bool IsPasswordMatches()
        {
            // The match is checked only while the confirm field has focus. Editing the first
            // password afterwards does not re-check the confirmation.
            return this.PasswordEditText.Text.Equals(this.ReenterPasswordEditText.Text);
        }

        /// <summary>
        /// IGoBack entry point. It performs the same back action as the header arrow.
        /// </summary>
        public void GoBackBaseScreen()
        {
            OnBackClicked();
        }
        /// <summary>
        /// OnActivityResult does not check request code 0. It tells results apart by the
        /// TypeOfInput extra instead. The currently shown text is passed as SelectedText.
        /// </summary>
        private void OpenCountryListActivity(string typeOfInput, string selectedText)
        {
            var intent = new Intent(Activity, typeof(CountrySearchFragment));
            intent.PutExtra("TypeOfInput", typeOfInput);
            intent.PutExtra("SelectedText", selectedText);
            StartActivityForResult(intent, 0);
        }
        /// <summary>
        /// This is an async void method. Its result lands after the user may have typed further,
        /// and exceptions from the lookup are not observed by any caller. status true means skip
        /// the lookup and treat the email as distinct.
        /// </summary>
        private async void IsEmailExists(bool status)
        {

            // true skips the server and marks the email distinct. false runs a lookup only when
            // the field holds text. With an empty field, neither the flag nor the error text
            // changes, but the button state is still re-evaluated.
            if (!status)
            {
                if (!string.IsNullOrEmpty(BillingEmailIdMember.Text))
                {
                    // The second argument is true for these email lookups and false for the
                    // mobile-number lookups in the contact checks.
                    bool emailExists = await buyPointViewModel.UserAlreadyExistsAsync(BillingEmailIdMember.Text, true);

                    if (emailExists)
                    {
                        buyPointViewModel.IsEmailDistinct = false;
                        MemberEmailWrongText.Visibility = ViewStates.Visible;
                        // The error view is shared with the format message, so its text is set to
                        // the duplicate message each time it is shown.
                        MemberEmailWrongText.Text = lanaguge.Buy_points_email_exist;
                        errorField = "Member Email";
                        GuestAnalytics.GetAnalyticsInstance().TrackCTAForm("error", "sign up", "create account",
                       -1, null, -1, "", eventId, errorField);
                    }
                    else
                    {
                        buyPointViewModel.IsEmailDistinct = true;
                    }

                }
            }
            else
            {
                buyPointViewModel.IsEmailDistinct = true;
                MemberEmailWrongText.Visibility = ViewStates.Gone;
            }
            EnableMakePaymentButton(buyPointViewModel.IsFormValid());
        }

        /// <summary>
        /// Runs on each keystroke in the member email field. A valid address hides the error and is
        /// stored as MemberEmail. An invalid one shows the format message and leaves MemberEmail at
        /// the last valid value.
        /// </summary>
        private void CheckEmailIdValidations()
        {
            bool isValidEmail = DALVIRENApplication.Current.ValidationService.IsValidEmail(BillingEmailIdMember.Text);

            if (isValidEmail)
            {
                MemberEmailWrongText.Visibility = ViewStates.Gone;
                // Only guests who ticked the join box need a distinct email. Otherwise the address
                // is simply marked distinct.
                if (buyPointViewModel.JoinDalvirenForFreeAndEnjoy)
                {
                    // A new lookup runs only when the address differs from the last accepted one,
                    // so unchanged text does not hit the server again. If MemberEmail is null,
                    // this call throws.
                    if (!buyPointViewModel.MemberEmail.Equals(BillingEmailIdMember.Text))
                    {
                        IsEmailExists(false);
                    }
                }
                else
                {
                    buyPointViewModel.IsEmailDistinct = true;
                }
                // Stored after the comparison above, so the next keystroke compares against this
                // address.
                buyPointViewModel.MemberEmail = BillingEmailIdMember.Text;
            }
            else
            {
                MemberEmailWrongText.Text = lanaguge.Buy_points_invalid_email_format;
                MemberEmailWrongText.Visibility = ViewStates.Visible;
                errorField = "Member email";
                GuestAnalytics.GetAnalyticsInstance().TrackCTAForm("error", "sign up", "create account",
                       -1, null, -1, "", eventId, errorField);

            }
        }


       
        /// <summary>
        /// Guest contact numbers are checked once, when the field loses focus while holding text.
        /// An empty field triggers no lookup.
        /// </summary>
        private void CheckContactNumberValidation(object sender, View.FocusChangeEventArgs focusChangedEventArgs)
        {
            if (!focusChangedEventArgs.HasFocus && !string.IsNullOrEmpty(MobileNumberEditText.Text))
            {
                IsContactNoExists();
            }
        }

        /// <summary>
        /// The number is stored in the view model only after the lookup returns. The distinct flag
        /// and the error text then follow the lookup's result.
        /// </summary>
        private async void IsContactNoExists()
        {

            // Numbers are looked up as "dialcode|number". This is the same format the profile
            // parser splits on.
            var mobileNumber = MobileNumberTextView.Text + "|" + MobileNumberEditText.Text;
            // For example, code "+65" and number "91234567" are looked up as "+65|91234567". The
            // code is read from MobileNumberTextView as it currently shows.
            bool numberExists = await buyPointViewModel.UserAlreadyExistsAsync(mobileNumber, false);
            buyPointViewModel.ContactNumber = MobileNumberEditText.Text;
            if (numberExists)
            {
                buyPointViewModel.IsContactNumberDistinct = false;
                MobileExistErrortv.Visibility = ViewStates.Visible;
                errorField = "Mobile Phone";
                GuestAnalytics.GetAnalyticsInstance().TrackCTAForm("error", "sign up", "create account",
                       -1, null, -1, "", eventId, errorField);
            }
            else
            {
                buyPointViewModel.IsContactNumberDistinct = true;
                MobileExistErrortv.Visibility = ViewStates.Gone;
            }
            EnableMakePaymentButton(buyPointViewModel.IsFormValid());
        }

        private void CheckLoggedInUserContactNoValidation(object sender, View.FocusChangeEventArgs focusChangedEventArgs)
        {
            if (!focusChangedEventArgs.HasFocus && !string.IsNullOrEmpty(UserContactNoET.Text))
            {
                IsContactNoExistsLoggedUser();
            }
        }

        /// <summary>
        /// Logged-in counterpart of IsContactNoExists. It uses the profile's code view, the
        /// logged-in contact field and its own error text, and sends no analytics event.
        /// </summary>
        private async void IsContactNoExistsLoggedUser()
        {
            // This value is kept so the confirm handler can tell whether the user changed the
            // number compared with the profile.
            Loggedinusermobilenumber = UserMobileCodeTV.Text + "|" + UserContactNoET.Text;
            bool numberExists = await buyPointViewModel.UserAlreadyExistsAsync(Loggedinusermobilenumber, false);
            buyPointViewModel.ContactNumber = UserContactNoET.Text;
            if (numberExists)
            {
                buyPointViewModel.IsContactNumberDistinct = false;
                UserContactNoExistTV.Visibility = ViewStates.Visible;
            }
            else
            {
                buyPointViewModel.IsContactNumberDistinct = true;
                UserContactNoExistTV.Visibility = ViewStates.Gone;
            }
            EnableMakePaymentButton(buyPointViewModel.IsFormValid());
        }

        /// <summary>
        /// Applies a choice from the country list. LoginType decides which set of views is updated,
        /// and TypeOfInput decides whether a dial code or a country was picked. A result other than
        /// Ok leaves everything unchanged.
        /// </summary>
        public override void OnActivityResult(int requestCode, int resultCode, Intent data)
        {

            base.OnActivityResult(requestCode, resultCode, data);
            // The extras are read without null checks. A result without "TypeOfInput" throws when
            // Equals is called on it.
            if (resultCode == (int)Android.App.Result.Ok)
            {
                // These keys must match the ones the country list puts in its result.
                var sentFrom = data.GetStringExtra("TypeOfInput");
                var selectedOption = data.GetStringExtra("SELECTEDCOUNTRYNAME");
                var selectedOptionCode = data.GetStringExtra("SELECTEDCOUNTRYCODE");
                var selectedOptionDialCode = data.GetStringExtra("SELECTEDCOUNTRYDIALCODE");

                // Social-login users update the profile rows (UserMobileCodeTV, UserCORValueTV).
                // Every other login type updates the guest registration views.
                if (buyPointViewModel?.LoginType == LoginType.SocialLogin)
                {
                    if (sentFrom.Equals("CountryCode"))
                    {
                        // Only the code changes here. The number already typed is kept, and the
                        // form is re-evaluated.
                        UserMobileCodeTV.Text = selectedOptionDialCode;

                        buyPointViewModel.ContactNumberCode = selectedOptionDialCode;
                        EnableMakePaymentButton(buyPointViewModel.IsFormValid());
                    }
                    else if (sentFrom.Equals("Country"))
                    {
                        // The shown name and the stored code are updated together, so the view and
                        // the view model agree on the country.
                        UserCORValueTV.Text = selectedOption;
                        buyPointViewModel.CountryCode = selectedOptionCode;
                        
                        if(selectedOptionCode.Equals("CN"))
                        {
                            UserContactNoLL.Visibility = ViewStates.Visible;
                            UserContactNoTitleTV.Visibility = ViewStates.Visible;
                        }
                        else if(buyPointViewModel.ContactNumberCode.Equals("CN"))
                        {
                            UserContactNoLL.Visibility = ViewStates.Visible;
                            UserContactNoTitleTV.Visibility = ViewStates.Visible;
                        }
                        else
                        {
                            UserContactNoLL.Visibility = ViewStates.Gone;
                            UserContactNoTitleTV.Visibility = ViewStates.Gone;
                        }
                        EnableMakePaymentButton(buyPointViewModel.IsFormValid());
                    }
                }
                else
                {
                    // Guest dial codes feed the "code|number" value that IsContactNoExists looks
                    // up on the next focus loss.
                    if (sentFrom.Equals("CountryCode"))
                    {
                        MobileNumberTextView.Text = selectedOptionDialCode;
                        buyPointViewModel.ContactNumberCode = selectedOptionDialCode;
                        EnableMakePaymentButton(buyPointViewModel.IsFormValid());
                    }
                    else if (sentFrom.Equals("Country"))
                    {
                        CountryTextView.Text = selectedOption;
                        buyPointViewModel.CountryCode = selectedOptionCode;
                        // The guest contact row follows only the selected country.
                        if (selectedOptionCode.Equals("CN"))
                        {
                            MobileNumberLayout.Visibility = ViewStates.Visible;
                            ContactNumberText.Visibility = ViewStates.Visible;
                        }
                        else
                        {
                            // Hiding the row does not clear a number already stored in the view
                            // model.
                            MobileNumberLayout.Visibility = ViewStates.Gone;
                            ContactNumberText.Visibility = ViewStates.Gone;
                        }
                        EnableMakePaymentButton(buyPointViewModel.IsFormValid());
                    }
                }
                
            }
        }
    }
}
