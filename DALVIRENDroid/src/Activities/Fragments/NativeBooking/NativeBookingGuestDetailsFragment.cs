/*
 * Collects and checks a booking guest's name, email, country, phone number and, for guests who
 * choose to join, a password and referral code, then writes them into the shared booking view
 * model. The constructor receives the view model and a summary listener. OnCreateView binds the
 * widgets, fills labels and fields from either the saved guest record or the user profile, and
 * wires the confirm button. Text changes, focus loss, checkbox toggles and country picks each end
 * in EnableButton, which sets the confirm button from field contents and from which error labels
 * are visible. On confirm a new GuestInformation replaces the model's one; non-guest logins also
 * get a profile update before the listener is told and the screen is popped.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Widget;
using Android.Text;
using Android.Text.Method;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;
using System;
using System.Linq;
using Activity = Android.Support.V4.App.FragmentActivity;
using View = Android.Views.View;
using Android.Support.V7.Widget;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Core.Models.CopyWriteModels;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.Services;
using DALVIREN.Core.ViewModels.BookModule;
using DALVIREN.Droid.CustomRenderers;
using DALVIREN.Droid.LocalStorage;

namespace DALVIREN.Droid.Activities.Fragments.NativeBooking
{
    /// <summary>
    /// Acts as the ITextWatcher for six of its own edit texts. The callbacks never compare their
    /// arguments with a field, so OnTextChanged and AfterTextChanged use which field has focus to
    /// tell where the edit happened.
    /// </summary>
    public class NativeBookingGuestDetailsFragment : Android.Support.V4.App.Fragment, ITextWatcher
    {

        #region Variables

        private DalvirenCustomTextView BeAMemberTV, JoinGalrerelTV, PasswordTitleTV, ConfirmPasswordTV, ReferralCodeTV;
        private DalvirenCustomEditText PasswordEditText, ConfirmPasswordET, ReferralCodeET;
        private RelativeLayout DobRelativeBackground;
        private Android.Widget.ImageView BackButton, CalendarIcon;
        private CheckBox BeAMemberCheckBox;
        /// <summary>
        /// PhoneNumberET is a text view, not an edit text: it shows the picked dial code with a
        /// leading '+' and opens the country picker when tapped.
        /// </summary>
        DalvirenCustomTextView TitleTextView, CheckDetailsTV, RequiredFieldTV, ReservationDetailsTV, FirstNameTV, LastNameTV, DateOfBirthTV,
            CountryTitleTV, CountryValueTV, ContactInfoTV, EmailAddressTV, PhoneNumberTV, PhoneNumberET, SalutationTextView;
        private DalvirenCustomEditText FirstNameET, LastNameET, DateOfBirthET, EmailAddressET, MobileNoET;
        private DalvirenCustomButton ConfirmButton;
        /// <summary>
        /// Language strings, login type, apartment flags and PaymentInfoModel are all read from
        /// this instance, and ConfirmButton_Click writes the finished guest record back into it.
        /// </summary>
        private NativeBookingViewModel nativebookingviewmodel;
        /// <summary>
        /// The error labels below are more than display: IsUserDetailsValid and
        /// IsRegisterationDetailsValid read their Visibility back as part of the form state, so
        /// whatever shows or hides a label also decides the confirm button.
        /// </summary>
        DalvirenCustomTextView NameErrorMsgTV;
        DalvirenCustomTextView EmailErrorMsgTV;
        private readonly ValidationManager validate = new ValidationManager();
        private int containerViewId;
        private RelativeLayout BeAMemberRelLayot;
        private LinearLayout BeAMemberParentLL;
        private LinearLayout MemberPasswordLayout, PhoneNumLL;
        DalvirenCustomTextView PasswordErrorTV, ConfirmPasswordErrorTV;
        NestedScrollView scrollView;
        Spinner SalutationSpinner;
        /// <summary>
        /// CountryRegionSelectedCountrycode holds the code behind the country text in
        /// CountryValueTV. It is set from the saved record, the profile or the picker, and
        /// IsUserDetailsValid compares it with "CN".
        /// </summary>
        string SelectedSalutionText, SelectedDateOfBirth, CountryRegionSelectedCountrycode;
        /// <summary>
        /// Result of the last finished email lookup in EmailValidation. While the join box is
        /// checked, IsRegisterationDetailsValid keeps confirm disabled as long as this is true.
        /// </summary>
        bool UserAlreadyExist = false;
        /// <summary>
        /// Set only when the password field loses focus: true if the validation service rejected
        /// the password at that moment. Both validity checks read it while the join box is checked.
        /// </summary>
        bool IsPasswordError = false;
        DalvirenCustomTextView MobileNumberErrorTV;
        private LangAccountDetails langAccountDetails;
        private UserProfile profile;

        /// <summary>
        /// Told through UpdateGuestDetails once the new guest record is in the view model, just
        /// before this fragment pops itself.
        /// </summary>
        private INativeBookingSummaryPaymentFragment SummaryPaymentListener;

        public NativeBookingGuestDetailsFragment(int containerViewId1, NativeBookingViewModel nativebookingviewmodel1, INativeBookingSummaryPaymentFragment SummaryPaymentListener1)
        {
            nativebookingviewmodel = nativebookingviewmodel1;
            containerViewId = containerViewId1;
            SummaryPaymentListener = SummaryPaymentListener1;

            // Guarantees a non-null GuestInformation before any view exists, so a first visit
            // reaches InitializeDataFields with an empty record rather than null.
            if (nativebookingviewmodel.PaymentInfoModel.GuestInformation == null)
            {
                nativebookingviewmodel.PaymentInfoModel.GuestInformation = new GuestInformation();
            }
        }
        #endregion Variables

        #region Methods



        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
        {

            // attachToRoot is false because the fragment manager attaches the returned view to the
            // container itself.
            View view = inflater.Inflate(Resource.Layout.NativeBookingGuestDetailsActivity, container, false);
            profile = LocalStorageUtility.GetInstance().GetUserInfo()?.profile;
            // This language data is the source of the salutation list that GetIndex searches.
            langAccountDetails = (LangAccountDetails)DALVIRENApplication.Current.LanguageHelper.getLanguageData(new LangAccountDetails());
            // Order matters: InitializeView must bind every widget before InitializeData writes
            // into them, and the confirm handler is attached only after the fields have been
            // filled.
            InitializeView(view);
            InitializeData();
            ConfirmButton.Click += ConfirmButton_Click;
            ChangeStatusBarColor();
            return view;
        }

        private void InitializeView(View view)
        {
            BackButton = (Android.Widget.ImageView)view.FindViewById(Resource.Id.backButton);
            TitleTextView = (DalvirenCustomTextView)view.FindViewById(Resource.Id.activity_title_textview);
            CheckDetailsTV = (DalvirenCustomTextView)view.FindViewById(Resource.Id.checkdetails_textview);
            RequiredFieldTV = (DalvirenCustomTextView)view.FindViewById(Resource.Id.requiredfield_textview);
            ReservationDetailsTV = (DalvirenCustomTextView)view.FindViewById(Resource.Id.reservation_tv);
            FirstNameTV = (DalvirenCustomTextView)view.FindViewById(Resource.Id.firstname_textview);
            LastNameTV = (DalvirenCustomTextView)view.FindViewById(Resource.Id.lastname_textview);
            CountryTitleTV = (DalvirenCustomTextView)view.FindViewById(Resource.Id.country_textview);
            CountryValueTV = (DalvirenCustomTextView)view.FindViewById(Resource.Id.country_spinner);
            ContactInfoTV = (DalvirenCustomTextView)view.FindViewById(Resource.Id.contactinfo_textview);
            EmailAddressTV = (DalvirenCustomTextView)view.FindViewById(Resource.Id.email_tv);
            PhoneNumberTV = (DalvirenCustomTextView)view.FindViewById(Resource.Id.phonenumber_tv);
            FirstNameET = (DalvirenCustomEditText)view.FindViewById(Resource.Id.firstname_edittext);
            LastNameET = (DalvirenCustomEditText)view.FindViewById(Resource.Id.lastname_edittext);
            EmailAddressET = (DalvirenCustomEditText)view.FindViewById(Resource.Id.email_edittext);
            PhoneNumberET = (DalvirenCustomTextView)view.FindViewById(Resource.Id.mobileno_code_textview);
            MobileNoET = (DalvirenCustomEditText)view.FindViewById(Resource.Id.mobileno_edittext);
            ConfirmButton = (DalvirenCustomButton)view.FindViewById(Resource.Id.note_reservation_button);

            scrollView = (NestedScrollView)view.FindViewById(Resource.Id.nestedScrollView);
            PhoneNumberET.Clickable = true;
            // Tapping the dial code opens the picker in "CountryCode" mode and passes the current
            // text along. The choice comes back through OnActivityResult, which fills this field.
            PhoneNumberET.Click += delegate
            {
                OpenCountryListActivity("CountryCode", PhoneNumberET.Text);
            };
            CountryValueTV.Click += delegate
            {
                // Same picker in "Country" mode. AfterTextChanged runs the phone lookup only while
                // the mobile field has focus, so dropping focus here keeps that lookup from firing
                // until the user taps the field again.
                OpenCountryListActivity("Country", CountryValueTV.Text);
                if (MobileNoET.HasFocus)
                    MobileNoET.ClearFocus();
            };
            LinearLayout llLayout = view.FindViewById<LinearLayout>(Resource.Id.nativeBookingLL);
            // Guests get zero padding on the outer layout; every other login keeps the padding set
            // in the layout file.
            if (nativebookingviewmodel?.LoginType == LoginType.Guest)
                llLayout.SetPadding(0, 0, 0, 0);

            BeAMemberParentLL = view.FindViewById<LinearLayout>(Resource.Id.beAMemberLLLayout);
            BeAMemberTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.topMemberBenefitsText);
            BeAMemberRelLayot = view.FindViewById<RelativeLayout>(Resource.Id.relLayotBeAMember);
            BeAMemberCheckBox = view.FindViewById<CheckBox>(Resource.Id.beAMemberCheckbox);
            JoinGalrerelTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.joinGalrerelRewardMsgText);
            MemberPasswordLayout = view.FindViewById<LinearLayout>(Resource.Id.beAMeberLayout);
            PasswordTitleTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.tvPasswordTitle);
            PasswordEditText = view.FindViewById<DalvirenCustomEditText>(Resource.Id.etPassword);
            ConfirmPasswordTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.tvConfirmPassword);
            ConfirmPasswordET = view.FindViewById<DalvirenCustomEditText>(Resource.Id.etConformPassword);
            ReferralCodeTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.tvReferralCode);
            ReferralCodeET = view.FindViewById<DalvirenCustomEditText>(Resource.Id.etReferralCode);
            NameErrorMsgTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.nameError_tv);
            EmailErrorMsgTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.emailError_tv);
            PasswordErrorTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.password_error_tv);
            ConfirmPasswordErrorTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.confirmPasswordError_tv);
            MobileNumberErrorTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.mobileNumberError_tv);
            PhoneNumLL = view.FindViewById<LinearLayout>(Resource.Id.phoneNumberLLLayout);
            // All six registrations share this fragment. ReferralCodeET is not registered, so
            // typing a referral code never re-evaluates the form.
            FirstNameET.AddTextChangedListener(this);
            LastNameET.AddTextChangedListener(this);
            MobileNoET.AddTextChangedListener(this);
            EmailAddressET.AddTextChangedListener(this);
            PasswordEditText.AddTextChangedListener(this);
            ConfirmPasswordET.AddTextChangedListener(this);

        }

        private void InitializeData()
        {
            // Every visible label and hint comes from the view model's Language strings rather
            // than from Android resources.
            TitleTextView.Text = nativebookingviewmodel.Language.NB_Guest_Details_guest_details_title;
            CheckDetailsTV.Text = nativebookingviewmodel.Language.NB_Guest_Details_make_sure_your_details_are_correct_below;
            RequiredFieldTV.Text = nativebookingviewmodel.Language.NB_Guest_Details_indicates_required_fields;
            ReservationDetailsTV.Text = nativebookingviewmodel.Language.NB_Guest_Details_reservation_details;
            ContactInfoTV.Text = nativebookingviewmodel.Language.NB_Guest_Details_contact_information;
            ConfirmButton.Text = nativebookingviewmodel.Language.NB_Guest_Details_confirm;

            BackButton.Clickable = true;
            BackButton.Click += BackButton_Click;

            FirstNameET.Hint = nativebookingviewmodel.Language.NB_Guest_Details_first_name_hint_text;
            FirstNameET.SetHintTextColor(Color.ParseColor("#B2B2B2"));
            LastNameET.Hint = nativebookingviewmodel.Language.NB_Guest_Details_last_name_hint_text;
            LastNameET.SetHintTextColor(Color.ParseColor("#B2B2B2"));
            EmailAddressET.Hint = nativebookingviewmodel.Language.NB_Guest_Details_email_address_hint_text;
            EmailAddressET.SetHintTextColor(Color.ParseColor("#B2B2B2"));
            MobileNoET.Hint = nativebookingviewmodel.Language.NB_Guest_Details_phone_number_hint_text;
            MobileNoET.SetHintTextColor(Color.ParseColor("#B2B2B2"));
            PasswordEditText.Hint = nativebookingviewmodel.Language.NB_Guest_Details_password_hint_text;
            PasswordEditText.SetHintTextColor(Color.ParseColor("#B2B2B2"));
            ConfirmPasswordET.Hint = nativebookingviewmodel.Language.NB_Guest_Details_confirm_password_hint_text;
            ConfirmPasswordET.SetHintTextColor(Color.ParseColor("#B2B2B2"));
            ReferralCodeET.Hint = nativebookingviewmodel.Language.NB_Guest_Details_enter_code;
            ReferralCodeET.SetHintTextColor(Color.ParseColor("#B2B2B2"));
            CountryValueTV.Hint = nativebookingviewmodel.Language.NB_Guest_Details_select;
            // The two picker fields show their hint in black, unlike the grey hints on the edit
            // texts above.
            CountryValueTV.SetHintTextColor(Color.Black);
            PhoneNumberET.Hint = nativebookingviewmodel.Language.NB_Guest_Details_select;
            PhoneNumberET.SetHintTextColor(Color.Black);
            BeAMemberTV.Text = nativebookingviewmodel.Language.NB_Guest_Details_be_a_member;
            NameErrorMsgTV.Text = nativebookingviewmodel.Language.NB_Guest_Details_Name_error_msg;
            PasswordErrorTV.Text = nativebookingviewmodel.Language.NB_Guest_Details_Password_error_msg;
            ConfirmPasswordErrorTV.Text = nativebookingviewmodel.Language.NB_Guest_Details_Confirm_Password_error_msg;


            SpannableStringBuilder builder = new SpannableStringBuilder();

            SpannableString firstNameSpan, lastNameSpan, emailAddressSpan, countryRegionSpan, passwordSpan, confirmPasswordSpan;

            var salutationText = nativebookingviewmodel.Language.NB_Guest_Details_salutation;
            var firstName = nativebookingviewmodel.Language.NB_Guest_Details_firstname;
            var lastName = nativebookingviewmodel.Language.NB_Guest_Details_lastname;
            var emailAddress = nativebookingviewmodel.Language.NB_Guest_Details_emailaddress;
            var dob = "Date of Birth* ";
            var countryRegion = nativebookingviewmodel.Language.NB_Guest_Details_country_region_of_residence;
            var phoneNumber = "Phone Number*";
            var password = nativebookingviewmodel.Language.NB_Guest_Details_password;
            var confirmPassword = nativebookingviewmodel.Language.NB_Guest_Details_confirm_password;

            // Each required label gets a span from Length - 1 to Length, which colors only its
            // last character. For a six-character label the span covers index 5 alone. Each such
            // label string must therefore be non-empty.
            firstNameSpan = new SpannableString(firstName);
            firstNameSpan.SetSpan(new ForegroundColorSpan(Color.ParseColor("#C10327")), firstName.Length - 1, firstName.Length, 0);
            FirstNameTV.SetText(firstNameSpan, TextView.BufferType.Spannable);
            lastNameSpan = new SpannableString(lastName);
            lastNameSpan.SetSpan(new ForegroundColorSpan(Color.ParseColor("#C10327")), lastName.Length - 1, lastName.Length, 0);
            LastNameTV.SetText(lastNameSpan, TextView.BufferType.Spannable);
            emailAddressSpan = new SpannableString(emailAddress);
            emailAddressSpan.SetSpan(new ForegroundColorSpan(Color.ParseColor("#C10327")), emailAddress.Length - 1, emailAddress.Length, 0);
            EmailAddressTV.SetText(emailAddressSpan, TextView.BufferType.Spannable);
            countryRegionSpan = new SpannableString(countryRegion);
            countryRegionSpan.SetSpan(new ForegroundColorSpan(Color.ParseColor("#C10327")), countryRegion.Length - 1, countryRegion.Length, 0);
            CountryTitleTV.SetText(countryRegionSpan, TextView.BufferType.Spannable);
            passwordSpan = new SpannableString(password);
            passwordSpan.SetSpan(new ForegroundColorSpan(Color.ParseColor("#C10327")), password.Length - 1, password.Length, 0);
            PasswordTitleTV.SetText(passwordSpan, TextView.BufferType.Spannable);
            confirmPasswordSpan = new SpannableString(confirmPassword);
            confirmPasswordSpan.SetSpan(new ForegroundColorSpan(Color.ParseColor("#C10327")), confirmPassword.Length - 1, confirmPassword.Length, 0);
            ConfirmPasswordTV.SetText(confirmPasswordSpan, TextView.BufferType.Spannable);
            JoinGalrerelTV.Text = nativebookingviewmodel.Language.NB_Guest_Details_join_galrerel_star_rewards_message;
            ReferralCodeTV.Text = nativebookingviewmodel.Language.NB_Guest_Details_referral_code;

            // Password errors are judged on focus loss rather than per keystroke, so
            // IsPasswordError changes only when the user leaves a password field.
            PasswordEditText.FocusChange += PasswordErrorMsgHandling;
            ConfirmPasswordET.FocusChange += ConfirmPasswordErrorMsgHandling;
            // Guests get the saved record restored and the join-membership block shown. Every
            // other login type gets profile data, and its membership block is hidden.
            if (nativebookingviewmodel?.LoginType == LoginType.Guest)
            {
                InitializeDataFields();
                InitializeGuestData();
            }
            else
            {
                InitializeLoggedUserData();
            }
        }

        /// <summary>
        /// Whenever focus is lost the password label is shown either way. A valid password turns it
        /// grey and clears IsPasswordError; an invalid one turns it the error color and sets the
        /// flag, so the same text serves as a rules hint or an error. EnableButton also runs when
        /// focus is gained.
        /// </summary>
        private void PasswordErrorMsgHandling(object sender, View.FocusChangeEventArgs e)
        {
            if (e.HasFocus == false)
            {
                if (IsPasswordValid())
                {
                    PasswordErrorTV.Visibility = ViewStates.Visible;
                    IsPasswordError = false;
                    PasswordErrorTV.SetTextColor(Color.ParseColor("#696969"));
                }
                else
                {
                    PasswordErrorTV.Visibility = ViewStates.Visible;
                    IsPasswordError = true;
                    PasswordErrorTV.SetTextColor(Color.ParseColor("#C10327"));
                }
            }
            EnableButton();
        }

        /// <summary>
        /// Shows the mismatch label if the two password texts differ when focus leaves the
        /// confirmation field. That label's visibility is what both validity checks read, not a
        /// fresh comparison.
        /// </summary>
        private void ConfirmPasswordErrorMsgHandling(object sender, View.FocusChangeEventArgs e)
        {
            if (e.HasFocus == false)
            {
                if (IsPasswordMatches())
                {
                    ConfirmPasswordErrorTV.Visibility = ViewStates.Gone;
                }
                else
                {
                    ConfirmPasswordErrorTV.Visibility = ViewStates.Visible;
                }
            }
            EnableButton();
        }

        /// <summary>
        /// Restores what the guest last confirmed. Assigning Text fires OnTextChanged, but it acts
        /// only on the focused field, so the refill does not by itself show the name or email
        /// errors.
        /// </summary>
        private void InitializeDataFields()
        {
            if (nativebookingviewmodel.PaymentInfoModel.GuestInformation != null)
            {
                FirstNameET.Text = nativebookingviewmodel.PaymentInfoModel.GuestInformation?.GivenName;
                LastNameET.Text = nativebookingviewmodel.PaymentInfoModel.GuestInformation?.Surname;
                EmailAddressET.Text = nativebookingviewmodel.PaymentInfoModel.GuestInformation?.Email;
                if (!string.IsNullOrEmpty(nativebookingviewmodel.PaymentInfoModel.GuestInformation?.MobileNumber))
                {
                    // MobileNumber is stored as dial code, '|' and number, the format
                    // ConfirmButton_Click writes, so "dialcode|number" splits into exactly the two
                    // parts used below. The stored value must contain the separator.
                    string[] phoneParts = nativebookingviewmodel.PaymentInfoModel.GuestInformation?.MobileNumber.Split('|');
                    PhoneNumberET.Text = phoneParts[0];
                    MobileNoET.Text = phoneParts[1];
                }
                // The phone label is chosen from the saved country code so that "CN" shows the
                // required marker at once.
                SetPhoneNumberTitle(nativebookingviewmodel.PaymentInfoModel.GuestInformation?.CountryCode);
                CountryRegionSelectedCountrycode = nativebookingviewmodel.PaymentInfoModel.GuestInformation?.CountryCode;
                CountryValueTV.Text = nativebookingviewmodel.PaymentInfoModel.GuestInformation?.CountryOfResidence;

                // Join-and-book forces membership: the box is checked and locked, and the saved
                // passwords and referral code are restored. A guest who earlier ticked the box
                // voluntarily gets the same fields back but may still untick it.
                if (nativebookingviewmodel.ApartmentInfoModel.IsJoinAndBook)
                {
                    BeAMemberCheckBox.Checked = true;
                    BeAMemberCheckBox.Enabled = false;
                    BeAMemberCheckBox.Clickable = false;
                    MemberPasswordLayout.Visibility = ViewStates.Visible;
                    PasswordEditText.Text = nativebookingviewmodel.PaymentInfoModel.GuestInformation?.Password;
                    ConfirmPasswordET.Text = nativebookingviewmodel.PaymentInfoModel.GuestInformation?.ReEnterPassword;
                    ReferralCodeET.Text = nativebookingviewmodel.PaymentInfoModel.GuestInformation?.ReferralCode;
                }
                else if (nativebookingviewmodel.PaymentInfoModel.GuestInformation.IsJoinDALVIREN == true)
                {
                    BeAMemberCheckBox.Checked = true;
                    BeAMemberCheckBox.Enabled = true;
                    BeAMemberCheckBox.Clickable = true;
                    MemberPasswordLayout.Visibility = ViewStates.Visible;
                    PasswordEditText.Text = nativebookingviewmodel.PaymentInfoModel.GuestInformation?.Password;
                    ConfirmPasswordET.Text = nativebookingviewmodel.PaymentInfoModel.GuestInformation?.ReEnterPassword;
                    ReferralCodeET.Text = nativebookingviewmodel.PaymentInfoModel.GuestInformation?.ReferralCode;
                }
                else
                {
                    MemberPasswordLayout.Visibility = ViewStates.Gone;
                }
                // Runs again after the checkbox and password block are set. The watcher calls made
                // during the refill ran before that state existed.
                EnableButton();
            }
        }

        /// <summary>
        /// If the profile lacks a first or last name, both name fields stay editable with the
        /// normal background. If both exist they are locked, and only in that case are phone and
        /// country filled from the profile. With a profile the email is taken from it and locked;
        /// with no profile the email field is opened for typing. The membership block is hidden in
        /// every case.
        /// </summary>
        private void InitializeLoggedUserData()
        {
            if (nativebookingviewmodel?.User?.profile != null)
            {
                if (string.IsNullOrEmpty(nativebookingviewmodel.User.profile?.firstName) || string.IsNullOrEmpty(nativebookingviewmodel.User.profile?.lastName))
                {
                    FirstNameET.Text = nativebookingviewmodel.User.profile?.firstName;
                    LastNameET.Text = nativebookingviewmodel.User.profile?.lastName;
                    FirstNameET.Enabled = true;
                    FirstNameET.Clickable = true;
                    FirstNameET.Background = Activity.GetDrawable(Resource.Drawable.input_normal);
                    LastNameET.Enabled = true;
                    LastNameET.Clickable = true;
                    LastNameET.Background = Activity.GetDrawable(Resource.Drawable.input_normal);
                }
                else
                {
                    FirstNameET.Text = nativebookingviewmodel.User.profile?.firstName;
                    LastNameET.Text = nativebookingviewmodel.User.profile?.lastName;
                    FirstNameET.Enabled = false;
                    FirstNameET.Clickable = false;
                    FirstNameET.Background = Activity.GetDrawable(Resource.Drawable.input_normal_disabled);
                    LastNameET.Enabled = false;
                    LastNameET.Clickable = false;
                    LastNameET.Background = Activity.GetDrawable(Resource.Drawable.input_normal_disabled);

                    if (!string.IsNullOrEmpty(nativebookingviewmodel.User.profile?.mobileNumber))
                    {
                        // Profile numbers may separate dial code and number with '|' or a space. A
                        // value with neither separator yields a single part, which goes to the
                        // mobile field and leaves the dial code empty.
                        string[] phoneParts = nativebookingviewmodel.User.profile?.mobileNumber.Contains("|") == true ? nativebookingviewmodel.User.profile?.mobileNumber.Split('|') : nativebookingviewmodel.User.profile?.mobileNumber.Split(' ');
                        if (phoneParts.Length > 1)
                        {
                            PhoneNumberET.Text = phoneParts[0];
                            MobileNoET.Text = phoneParts[1];
                        }
                        else
                        {
                            MobileNoET.Text = phoneParts[0];
                        }
                    }
                    // countryOfResidence is treated as a code and resolved to a country record. A
                    // null result leaves the name and code null and the phone label in its
                    // non-"CN" form.
                    Core.Models.CountryData country = DALVIRENApplication.Current.commonUtilityHelper.GetCountryDataFromCode(nativebookingviewmodel.User.profile?.countryOfResidence);
                    SetPhoneNumberTitle(country?.code);
                    CountryValueTV.Text = country?.name;
                    CountryRegionSelectedCountrycode = country?.code;
                }
                EmailAddressET.Text = nativebookingviewmodel.User.profile?.email;
                EmailAddressET.Enabled = false;
                EmailAddressET.Clickable = false;
                EmailAddressET.Background = Activity.GetDrawable(Resource.Drawable.input_normal_disabled);
            }
            else
            {
                EmailAddressET.Enabled = true;
                EmailAddressET.FocusableInTouchMode = true;
                EmailAddressET.Background = Activity.GetDrawable(Resource.Drawable.input_normal);
            }

            BeAMemberParentLL.Visibility = ViewStates.Gone;
        }

        /// <summary>
        /// Shows the membership block. Join-and-book locks the box checked and attaches no change
        /// handler. Continue-as-guest mirrors the saved IsJoinDALVIREN. With neither flag the box
        /// keeps its layout default and gets no handler.
        /// </summary>
        private void InitializeGuestData()
        {
            BeAMemberParentLL.Visibility = ViewStates.Visible;
            if (nativebookingviewmodel.ApartmentInfoModel.IsJoinAndBook)
            {
                BeAMemberCheckBox.Checked = true;
                BeAMemberCheckBox.Enabled = false;
                BeAMemberCheckBox.Clickable = false;
                MemberPasswordLayout.Visibility = ViewStates.Visible;
                BeAMemberCheckBox.Background = Activity.GetDrawable(Resource.Drawable.icon_check);
            }
            else if (nativebookingviewmodel.ApartmentInfoModel.IsContinueAsGuest)
            {
                BeAMemberCheckBox.Checked = nativebookingviewmodel.PaymentInfoModel.GuestInformation?.IsJoinDALVIREN == true;
                BeAMemberCheckBox.Enabled = true;
                BeAMemberCheckBox.Clickable = true;
                BeAMemberCheckBox.Background = Activity.GetDrawable(BeAMemberCheckBox.Checked ? Resource.Drawable.icon_check : Resource.Drawable.icon_uncheck);
                // The handler is attached after Checked is restored, so setting the initial state
                // does not run BeAMemberCheckBox_CheckedChange, which would clear the restored
                // password fields on an unchecked start.
                BeAMemberCheckBox.CheckedChange += BeAMemberCheckBox_CheckedChange;
            }
        }

        private void OpenCountryListActivity(string typeOfInput, string selectedText)
        {
            // Started from the fragment, so the result is delivered to this fragment's
            // OnActivityResult. TypeOfInput tells the picker which field asked, and SelectedText
            // is the value shown now.
            Intent countryListIntent = new Intent(this.Activity, typeof(CountrySearchFragment));
            countryListIntent.PutExtra("TypeOfInput", typeOfInput);
            countryListIntent.PutExtra("SelectedText", selectedText);
            this.StartActivityForResult(countryListIntent, 0);
        }

        public override void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // Only an Ok result changes anything. TypeOfInput read back from the result decides
            // which field the selection fills; any other value is ignored.
            if (resultCode == (int)Result.Ok)
            {
                var typeOfInput = data.GetStringExtra("TypeOfInput");
                var getSetCountryName = data.GetStringExtra("SELECTEDCOUNTRYNAME");
                var getSetCountryCode = data.GetStringExtra("SELECTEDCOUNTRYCODE");
                var getSetCountryDialCode = data.GetStringExtra("SELECTEDCOUNTRYDIALCODE");
                if (typeOfInput.Equals("CountryCode"))
                {
                    // The dial code is shown with a leading '+'. That displayed text is what
                    // ConfirmButton_Click and IsContactNoExists later put in front of the '|'.
                    PhoneNumberET.Text = "+" + getSetCountryDialCode;
                    string number = getSetCountryDialCode + "|";
                    number = number + (MobileNoET.Text ?? "");
                    EnableButton();
                }
                else if (typeOfInput.Equals("Country"))
                {
                    CountryValueTV.Text = getSetCountryName;
                    CountryRegionSelectedCountrycode = getSetCountryCode;
                    // A new country updates both the stored code checked by IsUserDetailsValid and
                    // the phone label, so picking "CN" makes both phone fields required at once.
                    SetPhoneNumberTitle(getSetCountryCode);
                    EnableButton();
                }
            }
        }

        /// <summary>
        /// For "CN" the phone label uses the phone-number string with its last character in the
        /// error color, like the other required labels. Any other code, null included, shows the
        /// hint-text string without a marker. This mirrors IsUserDetailsValid, which requires both
        /// phone parts only for "CN".
        /// </summary>
        private void SetPhoneNumberTitle(string selectedCountryCode)
        {
            if (selectedCountryCode?.Equals("CN") == true)
            {
                SpannableString phoneNumberSpan;
                var phoneNumber = nativebookingviewmodel.Language.NB_Guest_Details_phone_number;
                phoneNumberSpan = new SpannableString(phoneNumber);
                phoneNumberSpan.SetSpan(new ForegroundColorSpan(Color.ParseColor("#C10327")), phoneNumber.Length - 1, phoneNumber.Length, 0);
                PhoneNumberTV.SetText(phoneNumberSpan, TextView.BufferType.Spannable);
            }
            else
            {
                PhoneNumberTV.Text = nativebookingviewmodel.Language.NB_Guest_Details_phone_number_hint_text;
            }
        }

        /// <summary>
        /// Checking shows the password block. Unchecking clears password, confirmation and referral
        /// code before hiding them, so the hidden values cannot reach ConfirmButton_Click. The
        /// email is rechecked either way because EmailValidation runs the account lookup only while
        /// the box is checked; unchecking a valid email therefore hides an "exists" error.
        /// </summary>
        private void BeAMemberCheckBox_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            if (BeAMemberCheckBox.Checked)
            {
                BeAMemberCheckBox.Background = Activity.GetDrawable(Resource.Drawable.icon_check);
                MemberPasswordLayout.Visibility = ViewStates.Visible;
                // Posted so the scroll runs after layout has measured the newly visible block;
                // scrolling at once would use the old bottom.
                scrollView.Post(() => scrollView.SmoothScrollTo(0, scrollView.Bottom));

            }
            else
            {
                BeAMemberCheckBox.Background = Activity.GetDrawable(Resource.Drawable.icon_uncheck);
                PasswordEditText.Text = string.Empty;
                ConfirmPasswordET.Text = string.Empty;
                ReferralCodeET.Text = string.Empty;
                MemberPasswordLayout.Visibility = ViewStates.Gone;
            }
            if (!string.IsNullOrEmpty(EmailAddressET.Text))
                EmailValidation(EmailAddressET.Text);
            EnableButton();
        }

        /// <summary>
        /// Returns the index of the salutation whose key equals myString ignoring case, after the
        /// dots are removed from myString. For example "Mr." matches a key "mr". When nothing
        /// matches it returns 0, the first entry. The loop runs to the spinner's count but reads
        /// from the language list, so the list needs at least that many items.
        /// </summary>
        private int GetIndex(Spinner spinner, string myString)
        {
            for (int index = 0; index < spinner.Count; index++)
            {
                SalutationModel salutation = langAccountDetails.NativeBookingGuestSalutations()[index];
                if (salutation.Key.ToLower().Equals(myString.ToLower().Replace(".", "")))
                {
                    return index;
                }
            }
            return 0;
        }

        /// <summary>
        /// The only place the confirm button's state is set; every validator and handler in this
        /// fragment finishes by calling it.
        /// </summary>
        private void EnableButton()
        {
            ConfirmButton.Enabled = IsFormValid();

        }
        /// <summary>
        /// Fires after edits in any watched field, but runs the phone-exists lookup only while the
        /// mobile field has focus and both dial code and number are non-empty.
        /// </summary>
        public void AfterTextChanged(IEditable s)
        {
            if (MobileNoET.HasFocus && !string.IsNullOrEmpty(PhoneNumberET.Text) && !string.IsNullOrEmpty(MobileNoET.Text))
                IsContactNoExists(MobileNoET.Text, PhoneNumberET.Text);
        }
        public void BeforeTextChanged(Java.Lang.ICharSequence s, int start, int count, int after)
        {

        }
        /// <summary>
        /// While a name field has focus, the shared name error shows if the edited name is empty or
        /// the other name is. For example, typing into the first name while the last name is blank
        /// keeps the error visible. A null Text makes the length comparison false, which hides the
        /// error. Email is checked again on every keystroke, which may start a lookup.
        /// </summary>
        public void OnTextChanged(Java.Lang.ICharSequence s, int start, int before, int count)
        {
            if (FirstNameET.HasFocus)
            {
                if (FirstNameET.Text?.Length > 0)
                {
                    if (LastNameET.Text?.Length <= 0)
                    {
                        NameErrorMsgTV.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        NameErrorMsgTV.Visibility = ViewStates.Gone;
                    }
                }
                else
                {
                    NameErrorMsgTV.Visibility = ViewStates.Visible;
                }
            }
            else if (LastNameET.HasFocus)
            {
                if (LastNameET.Text?.Length > 0)
                {
                    if (FirstNameET.Text?.Length <= 0)
                    {
                        NameErrorMsgTV.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        NameErrorMsgTV.Visibility = ViewStates.Gone;
                    }
                }
                else
                {
                    NameErrorMsgTV.Visibility = ViewStates.Visible;
                }
            }
            else if (EmailAddressET.HasFocus)
            {
                EmailValidation(EmailAddressET.Text);
            }
            EnableButton();
        }

        private bool IsPasswordMatches()
        {
            var password = PasswordEditText.Text;
            var confirmPassword = ConfirmPasswordET.Text;
            // Ordinal equality, so two empty fields count as a match. IsRegisterationDetailsValid
            // therefore also requires both to be non-blank.
            return password.Equals(confirmPassword);
        }

        private bool IsPasswordValid()
        {
            var password = PasswordEditText.Text;
            // The password rules live entirely in the shared validation service; this fragment
            // only reports its answer.
            return DALVIRENApplication.Current.ValidationService.IsValidPassword(password);
        }

        /// <summary>
        /// Trims first, and treats an empty result as invalid without calling the validator. Only a
        /// guest with the join box checked triggers the server lookup, which sets UserAlreadyExist
        /// and the email label. Being async void, the lookup finishes later and then calls
        /// EnableButton again, so the button can change after the reply arrives.
        /// </summary>
        private async void EmailValidation(string UserEmail)
        {
            UserEmail = (UserEmail ?? string.Empty).Trim();
            bool IsEmailValid = UserEmail.Length > 0 ? DALVIRENApplication.Current.ValidationService.IsValidEmail(UserEmail) : false;
            if (IsEmailValid)
            {
                EmailErrorMsgTV.Visibility = ViewStates.Gone;
                if (nativebookingviewmodel.LoginType == LoginType.Guest && BeAMemberCheckBox.Checked)
                {
                    // The same existence lookup as the phone check, called here with the email and
                    // true where the phone check passes false.
                    UserAlreadyExist = await nativebookingviewmodel.PaymentInfoModel.UserAlreadyExistsAsync(UserEmail, true);
                    if (UserAlreadyExist)
                    {
                        EmailErrorMsgTV.Visibility = ViewStates.Visible;

                        EmailErrorMsgTV.Text = nativebookingviewmodel.Language.NB_Payment_summary_page_email_exist;

                    }
                    else
                    {
                        EmailErrorMsgTV.Visibility = ViewStates.Gone;
                    }
                }
            }
            else
            {
                EmailErrorMsgTV.Visibility = ViewStates.Visible;
                // An invalid format replaces any earlier "exists" text on the same label, so only
                // one email message shows at a time.
                EmailErrorMsgTV.Text = nativebookingviewmodel.Language.NB_Payment_summary_page_invalid_email_format;
            }
            EnableButton();
        }
        /// <summary>
        /// Focus-loss counterpart of the check in AfterTextChanged. It runs the phone lookup when
        /// the field loses focus with both parts filled.
        /// </summary>
        private void CheckContactNumberValidation(object sender, EditText.FocusChangeEventArgs e)
        {
            if (!e.HasFocus && !string.IsNullOrEmpty(PhoneNumberET.Text) && !string.IsNullOrEmpty(MobileNoET.Text))
                IsContactNoExists(MobileNoET.Text, PhoneNumberET.Text);
        }
        /// <summary>
        /// Builds the lookup key from the current field texts in the same "dialcode|number" form
        /// that ConfirmButton_Click stores. A hit shows the contact-exists label, which
        /// IsUserDetailsValid treats as blocking until a later lookup hides it.
        /// </summary>
        private async void IsContactNoExists(string MobileNumber, string CountryDialCode)
        {
            MobileNumber = (MobileNumber ?? string.Empty).Trim();
            bool isUserAlreadyExists = false;
            if (!string.IsNullOrEmpty(PhoneNumberET.Text) && !string.IsNullOrEmpty(PhoneNumberET.Text))
            {
                var mobileNumber = PhoneNumberET.Text + "|" + MobileNoET.Text;
                isUserAlreadyExists = await nativebookingviewmodel.PaymentInfoModel.UserAlreadyExistsAsync(mobileNumber, false);
                if (isUserAlreadyExists)
                {
                    MobileNumberErrorTV.Visibility = ViewStates.Visible;
                    MobileNumberErrorTV.Text = nativebookingviewmodel.Language.NB_Payment_summary_page_contact_exists;

                }
                else
                {
                    MobileNumberErrorTV.Visibility = ViewStates.Gone;
                }
            }


            EnableButton();
        }


        /// <summary>
        /// IsFromGuest is decided from the previous record before it is replaced. It is true when
        /// that record lacked a given name, surname or email, and after a successful profile update
        /// it makes the open BookFragment reload its texts.
        /// </summary>
        private async void ConfirmButton_Click(object sender, EventArgs e)
        {
            bool IsFromGuest = false;
            if (nativebookingviewmodel.PaymentInfoModel.GuestInformation != null)
            {
                if (string.IsNullOrEmpty(nativebookingviewmodel.PaymentInfoModel.GuestInformation.GivenName) ||
                    string.IsNullOrEmpty(nativebookingviewmodel.PaymentInfoModel.GuestInformation.Surname)
                    || string.IsNullOrEmpty(nativebookingviewmodel.PaymentInfoModel.GuestInformation.Email))
                {
                    IsFromGuest = true;
                }
            }
            var guestInformation = new GuestInformation();

            guestInformation.Email = EmailAddressET.Text;
            guestInformation.GivenName = FirstNameET.Text;
            guestInformation.Surname = LastNameET.Text;

            // The phone is stored only when both parts are filled and the dial code is not the
            // literal "Select". Otherwise MobileNumber, PhoneNumber and ContactNumberCode stay
            // null on the new record.
            if (!string.IsNullOrEmpty(MobileNoET.Text) && !string.IsNullOrEmpty(PhoneNumberET.Text)
                    && PhoneNumberET.Text.Equals("Select", StringComparison.OrdinalIgnoreCase) == false)
            {
                guestInformation.MobileNumber = PhoneNumberET.Text + "|" + MobileNoET.Text;
                guestInformation.PhoneNumber = MobileNoET.Text;
                guestInformation.ContactNumberCode = PhoneNumberET.Text;
            }

            guestInformation.CountryOfResidence = CountryValueTV.Text;
            guestInformation.CountryCode = CountryRegionSelectedCountrycode;

            // Password fields are copied whatever the checkbox state; IsJoinDALVIREN records that
            // state so InitializeDataFields can restore it.
            guestInformation.Password = PasswordEditText.Text;
            guestInformation.ReEnterPassword = ConfirmPasswordET.Text;
            guestInformation.ReferralCode = ReferralCodeET.Text;
            guestInformation.IsJoinDALVIREN = BeAMemberCheckBox.Checked;
            // This is a whole new record, not an edit of the old one, so any property not set
            // above is lost. A later visit refills from these values through InitializeDataFields.
            nativebookingviewmodel.PaymentInfoModel.GuestInformation = guestInformation;

            // Non-guest logins push the details to the profile first, behind a loader. If the
            // update returns false the screen stays open and the listener is not told.
            if (nativebookingviewmodel?.LoginType != LoginType.Guest)
            {
                DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, false);
                var result = await nativebookingviewmodel.PaymentInfoModel.UpdateMemberProfile();
                DalvirenProgressIndicator.Instance.StopLoader();
                if (result)
                {
                    SummaryPaymentListener.UpdateGuestDetails();
                    if (IsFromGuest)
                    {
                        var fragments = Activity.SupportFragmentManager.Fragments;
                        // If the fragment list is null, n is null and i < n is false, so the loop
                        // never runs. Otherwise the first BookFragment found is refreshed and the
                        // loop stops.
                        var n = fragments?.Count;
                        for (int i = 0; i < n; i++)
                        {
                            if (fragments[i] is BookFragment)
                            {
                                var actInstance = fragments[i] as BookFragment;
                                if (actInstance == null)
                                {
                                    break;
                                }
                                else
                                {
                                    actInstance.SetCopyRightLanguage();
                                    break;
                                }
                            }
                        }
                    }

                    // Pops this screen only after the listener and the book screen have been
                    // updated.
                    Activity.OnBackPressed();
                }
            }
            else
            {
                // Guests store the record locally only: there is no server call, and the listener
                // is told at once.
                SummaryPaymentListener.UpdateGuestDetails();
                Activity.OnBackPressed();
            }


        }

        /// <summary>
        /// Both checks run every time, and the form is valid only when both pass.
        /// </summary>
        public bool IsFormValid()
        {

            bool isUserValid = IsUserDetailsValid();
            bool isRegisterationValid = IsRegisterationDetailsValid();
            return isUserValid && isRegisterationValid;
        }

        /// <summary>
        /// Requires first name, last name, email and country. For country "CN" both dial code and
        /// number are needed and the dial code must not read "Select". For other countries the two
        /// must be both filled or both empty; for example a number without a dial code fails, and
        /// so does a dial code without a number.
        /// </summary>
        private bool IsUserDetailsValid()
        {
            bool isValid = false;
            if (string.IsNullOrWhiteSpace(FirstNameET.Text)
                || string.IsNullOrWhiteSpace(LastNameET.Text)
                || string.IsNullOrWhiteSpace(EmailAddressET.Text)
                || string.IsNullOrWhiteSpace(CountryValueTV.Text))
                isValid = false;
            else
            {

                // CountryRegionSelectedCountrycode is set from the saved country or by the country
                // picker.
                if (CountryRegionSelectedCountrycode == "CN"
                    && (string.IsNullOrWhiteSpace(PhoneNumberET.Text) || PhoneNumberET.Text.Equals("Select", StringComparison.OrdinalIgnoreCase) ||
                      string.IsNullOrWhiteSpace(MobileNoET.Text)))
                {
                    isValid = false;
                }
                else if (!string.IsNullOrWhiteSpace(MobileNoET.Text)
                    && (string.IsNullOrWhiteSpace(PhoneNumberET.Text) || PhoneNumberET.Text.Equals("Select", StringComparison.OrdinalIgnoreCase)))
                {
                    isValid = false;
                }
                else if (!string.IsNullOrWhiteSpace(PhoneNumberET.Text) && string.IsNullOrWhiteSpace(MobileNoET.Text))
                {
                    isValid = false;
                }
                else
                {
                    isValid = true;
                }
            }
            // Visible error labels veto the form even when the texts now look valid, so a label
            // left visible by an earlier keystroke or lookup blocks confirm until its handler
            // hides it.
            if (EmailErrorMsgTV.Visibility == ViewStates.Visible || NameErrorMsgTV.Visibility == ViewStates.Visible || MobileNumberErrorTV.Visibility == ViewStates.Visible)
                isValid = false;
            // IsPasswordError only changes on focus loss, so a corrected password still blocks
            // confirm until the user leaves the field.
            if (BeAMemberCheckBox.Checked)
            {
                if (IsPasswordError || ConfirmPasswordErrorTV.Visibility == ViewStates.Visible)
                {
                    isValid = false;
                }
            }
            return isValid;
        }

        /// <summary>
        /// Guests who tick the join box need both password fields non-blank and equal, and the last
        /// email lookup must not have found an account. Guests who do not join, and every other
        /// login type, pass.
        /// </summary>
        private bool IsRegisterationDetailsValid()
        {
            bool IsValid = false;
            if (nativebookingviewmodel?.LoginType == LoginType.Guest)
            {
                if (BeAMemberCheckBox.Checked)
                {
                    if (!string.IsNullOrWhiteSpace(PasswordEditText.Text)
                    && !string.IsNullOrWhiteSpace(ConfirmPasswordET.Text)
                    && IsPasswordMatches())
                    {
                        if (!UserAlreadyExist)
                        {
                            IsValid = true;
                        }
                        else
                        {
                            IsValid = false;
                        }
                    }
                    else
                    {
                        IsValid = false;
                    }
                }
                else
                {
                    IsValid = true;
                }
            }
            else
            {
                IsValid = true;
            }
            // The focus-based password errors apply whenever the box is checked, after the
            // login-type branch above.
            if (BeAMemberCheckBox.Checked)
            {
                if (IsPasswordError || ConfirmPasswordErrorTV.Visibility == ViewStates.Visible)
                {
                    IsValid = false;
                }
            }
            return IsValid;
        }

        #endregion Methods

        /// <summary>
        /// Reapplies the status bar style on every return and hides the tab bar. The host must be a
        /// DashboardActivity: the direct cast throws for any other type, and the ?. covers only a
        /// null Activity.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();
            ChangeStatusBarColor();


            DashboardActivity DashBoardActivity = (DashboardActivity)Activity;
            DashBoardActivity?.HideTabBar();
        }

        #region Private Methods
        /// <summary>
        /// Returns early below Lollipop. Otherwise it drops translucency so the bar draws its own
        /// background, then colors it from a resource. Assigning SystemUiVisibility sets only the
        /// light-status-bar flag, which gives dark icons and replaces any flags set before.
        /// </summary>
        private void ChangeStatusBarColor()
        {
            if (Android.OS.Build.VERSION.SdkInt < Android.OS.BuildVersionCodes.Lollipop)
                return;
            this.Activity.Window.ClearFlags(WindowManagerFlags.TranslucentStatus);
            this.Activity.Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
            this.Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LightStatusBar;
            this.Activity.Window.SetStatusBarColor(new Android.Graphics.Color(this.Activity.GetColor(Resource.Color.dark_grey_status)));
        }

        /// <summary>
        /// Leaves without saving: unlike ConfirmButton_Click, nothing is written to the view model
        /// and the listener is not told.
        /// </summary>
        private void BackButton_Click(object sender, EventArgs e)
        {
            this.Activity.OnBackPressed();
        }
        #endregion Private Methods

    }
}
