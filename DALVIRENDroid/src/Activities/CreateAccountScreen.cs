/*
 * Checks the form locally in a fixed order and stops at the first problem, which is shown alone in
 * errorTextView. The view model then confirms that the email, and any entered mobile number, are
 * not already registered. Only after that is RegisterationInput filled and RegisterUserAsync
 * awaited. Success comes back through IViewModelInteraction.DidReceiveSuccess. A one-second guard
 * drops repeated taps, and a progress indicator covers each server step.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.ViewModels.Authentication;
using DALVIREN.Core.ViewModels.Base;
using DALVIREN.Droid.CustomRenderers;

namespace DALVIREN.Droid.Activities
{
    /// <summary>
    /// New membership through the Core's AccountRegisterationViewModel. A referral code from a
    /// deep link ("DeepLinkReferralCode") is filled in. Once the view model's success popup is
    /// closed, the sign-in screen opens, or, when started from a booking
    /// ("IsComingfromNativebooking"), the booking's own sign-in is shown again.
    /// </summary>
    [Activity(Label = "", Theme = "@style/MyTheme.SignInPage", ScreenOrientation = ScreenOrientation.Portrait)]
    public class CreateAccountScreen : DalvirenBaseActivity, IViewModelInteraction
    {
        AccountRegisterationViewModel registerationViewModel;
        /// <summary>
        /// Read once in OnCreate; DidReceiveSuccess uses it to choose between opening the sign-in
        /// screen and just finishing.
        /// </summary>
        bool IsComingfromNativebooking;
        ImageView backButton;
        DalvirenCustomTextView titleTextView, errorTextView;
        DalvirenCustomEditText firstNameEditText, lastNameEditText, emailEditText, mobileNumberEditText, passwordEditText, rePasswordEditText, referralCodeEditText;
        CheckBox termsCheckBox;
        DalvirenCustomButton createAccountButton;
        /// <summary>
        /// ElapsedRealtime in milliseconds of the last accepted tap; starting at 0 lets the first
        /// tap through.
        /// </summary>
        long mLastClickTime = 0;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.CreateAccountScreen);
            // Built with this activity as its interaction target so it can call DidReceiveSuccess;
            // it must exist before SetCopyRightLanguage reads its Language.
            registerationViewModel = new AccountRegisterationViewModel(this);
            IsComingfromNativebooking = Intent?.GetBooleanExtra("IsComingfromNativebooking", false) ?? false;
            // Views are looked up before the texts and the referral code are written into them.
            InitializeViews();
            SetCopyRightLanguage();
            // A referral code fills the field only when it is non-empty.
            var referralCode = Intent?.GetStringExtra("DeepLinkReferralCode");
            if (!string.IsNullOrEmpty(referralCode))
            {
                referralCodeEditText.Text = referralCode;
            }
        }

        void InitializeViews()
        {
            backButton = FindViewById<ImageView>(Resource.Id.createAccountBackButton);
            backButton.Clickable = true;
            backButton.Click += (s, e) => OnBackPressed();
            titleTextView = FindViewById<DalvirenCustomTextView>(Resource.Id.createAccountTitleTextView);
            errorTextView = FindViewById<DalvirenCustomTextView>(Resource.Id.createAccountErrorTextView);
            firstNameEditText = FindViewById<DalvirenCustomEditText>(Resource.Id.firstNameEditText);
            lastNameEditText = FindViewById<DalvirenCustomEditText>(Resource.Id.lastNameEditText);
            emailEditText = FindViewById<DalvirenCustomEditText>(Resource.Id.emailEditText);
            mobileNumberEditText = FindViewById<DalvirenCustomEditText>(Resource.Id.mobileNumberEditText);
            passwordEditText = FindViewById<DalvirenCustomEditText>(Resource.Id.passwordEditText);
            rePasswordEditText = FindViewById<DalvirenCustomEditText>(Resource.Id.rePasswordEditText);
            referralCodeEditText = FindViewById<DalvirenCustomEditText>(Resource.Id.referralCodeEditText);
            termsCheckBox = FindViewById<CheckBox>(Resource.Id.termsCheckBox);
            createAccountButton = FindViewById<DalvirenCustomButton>(Resource.Id.createAccountButton);
            createAccountButton.Click += CreateAccountButton_Click;
        }

        void SetCopyRightLanguage()
        {
            var lang = registerationViewModel.Language;
            titleTextView.Text = lang.Create_account_title;
            firstNameEditText.Hint = lang.Create_account_frist_name;
            lastNameEditText.Hint = lang.Create_account_last_name;
            emailEditText.Hint = lang.Create_account_email;
            // The mobile hint reuses the contact-number text from the account details.
            mobileNumberEditText.Hint = lang.Account_details_contact_details_contact_number;
            passwordEditText.Hint = lang.Create_account_password;
            rePasswordEditText.Hint = lang.Create_account_repassword;
            referralCodeEditText.Hint = lang.Create_account_refferal_code;
            termsCheckBox.Text = lang.Create_account_tnc;
            createAccountButton.Text = lang.Create_account_Create_account;
        }

        async void CreateAccountButton_Click(object sender, EventArgs e)
        {
            // Taps within 1000 ms of the last accepted one are ignored. With a last tap at 50,000
            // ms, a tap at 50,600 is dropped and one at 51,200 proceeds. The time is stored before
            // validation, so a tap that fails validation still starts a new window.
            if (SystemClock.ElapsedRealtime() - mLastClickTime < 1000)
            {
                return;
            }
            mLastClickTime = SystemClock.ElapsedRealtime();
            var error = ValidateInput();
            if (error == null)
            {
                DalvirenProgressIndicator.Instance.ShowProgressIndicator(this, true);
                // A false answer for the email gives the already-exists text; the mobile number is
                // checked only when entered and only after the email has passed.
                if (!await registerationViewModel.IsUserAuthentic(emailEditText.Text.Trim(), true))
                {
                    error = registerationViewModel.Language.EmailAlreayExistErrorText;
                }
                else if (!string.IsNullOrEmpty(mobileNumberEditText.Text) && !await registerationViewModel.IsUserAuthentic(mobileNumberEditText.Text.Trim(), false))
                {
                    error = registerationViewModel.Language.ContactAlreadExistErrorText;
                }
                // The loader stops before any error is shown, whichever check failed.
                DalvirenProgressIndicator.Instance.StopLoader();
            }
            if (error != null)
            {
                errorTextView.Text = error;
                errorTextView.Visibility = ViewStates.Visible;
                return;
            }
            errorTextView.Visibility = ViewStates.Gone;
            var input = registerationViewModel.RegisterationInput;
            input.firstName = firstNameEditText.Text.Trim();
            input.lastName = lastNameEditText.Text.Trim();
            input.email = emailEditText.Text.Trim();
            // Mobile number and referral code may be empty. The password is kept untrimmed, as
            // ValidateInput checked it.
            input.mobileNumber = mobileNumberEditText.Text?.Trim();
            input.password = passwordEditText.Text;
            input.referralCode = referralCodeEditText.Text?.Trim();
            input.IsTermsNConditionAgree = termsCheckBox.Checked;
            DalvirenProgressIndicator.Instance.ShowProgressIndicator(this, true);
            // The outcome reaches this screen through DidReceiveSuccess; the loader is stopped
            // once the call returns, whatever its result.
            await registerationViewModel.RegisterUserAsync();
            DalvirenProgressIndicator.Instance.StopLoader();
        }

        /// <summary>
        /// The first thing wrong with the form, or null.
        /// </summary>
        string ValidateInput()
        {
            // Order decides which message is shown. Required fields and the ticked terms box come
            // first; mobile and referral are optional. Then come the names, the email, the
            // password rule, the match and the referral code. Names and email are trimmed before
            // checking, but passwords are compared exactly, so "abc" and "abc " differ.
            var lang = registerationViewModel.Language;
            var validation = DALVIRENApplication.Current.ValidationService;
            if (string.IsNullOrEmpty(firstNameEditText.Text) || string.IsNullOrEmpty(lastNameEditText.Text) || string.IsNullOrEmpty(emailEditText.Text)
                || string.IsNullOrEmpty(passwordEditText.Text) || !termsCheckBox.Checked)
            {
                return lang.General_feedback_required_fields;
            }
            if (!validation.IsValidName(firstNameEditText.Text.Trim()) || !validation.IsValidName(lastNameEditText.Text.Trim()))
            {
                return lang.Create_account_name_assist;
            }
            if (!validation.IsValidEmail(emailEditText.Text.Trim()))
            {
                return lang.EmailInvalidFormatErrorText;
            }
            if (!validation.IsValidPassword(passwordEditText.Text))
            {
                return lang.PasswordErrorText;
            }
            if (passwordEditText.Text != rePasswordEditText.Text)
            {
                return lang.ReEnterPasswordErrorText;
            }
            if (!string.IsNullOrEmpty(referralCodeEditText.Text) && !validation.ValidReferralCode(referralCodeEditText.Text.Trim()))
            {
                // The referral code's hint text doubles as its error message.
                return lang.Create_account_refferal_code;
            }
            return null;
        }

        public void DidReceiveSuccess()
        {
            // Runs on the UI thread whichever thread the view model calls from. From a booking,
            // Finish alone returns to the screen below.
            RunOnUiThread(() =>
            {
                if (!IsComingfromNativebooking)
                {
                    StartActivity(new Intent(this, typeof(SignInPageScreen)));
                }
                Finish();
            });
        }
    }
}
