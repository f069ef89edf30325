/*
 * Lets a member ask for a password reset by email. OnCreate loads the localized strings, binds the
 * views and wires the back arrow and the return-to-login text to leave the screen. The reset
 * button runs ResetPasswordButton_Click. It checks the trimmed address, shows a progress indicator
 * around the Core's forgot-password call, and then either opens the success popup or writes the
 * error text into the assist line under the email field.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Droid.CustomRenderers;

namespace DALVIREN.Droid.Activities
{
    /// <summary>
    /// Forgot password: the member's email is sent to the Core's forgot-password call; on success
    /// a popup says the reset mail is on its way and OK returns to sign-in.
    /// </summary>
    [Activity(Label = "", Theme = "@style/MyTheme.SignInPage", ScreenOrientation = ScreenOrientation.Portrait)]
    public class ForgotPaswordActivity : DalvirenBaseActivity
    {
        LangForgotPassword language;
        DalvirenCustomTextView titleTextView, emailTextView, emailAssistTextView, returnToLoginTextView;
        DalvirenCustomEditText emailEditText;
        DalvirenCustomButton resetPasswordButton;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.ForgotPaswordActivity);
            // getLanguageData is given an empty LangForgotPassword and its result is cast back to
            // that type. All the label texts set at the end of OnCreate read from this object, so
            // it has to be loaded before them.
            language = (LangForgotPassword)DALVIRENApplication.Current.LanguageHelper.getLanguageData(new LangForgotPassword());
            var backButton = FindViewById<ImageView>(Resource.Id.forgotBackButton);
            backButton.Clickable = true;
            // The back arrow goes through OnBackPressed, so any override in the base activity
            // applies to it; the return-to-login text further down calls Finish directly.
            backButton.Click += (s, e) => OnBackPressed();
            titleTextView = FindViewById<DalvirenCustomTextView>(Resource.Id.forgotTitleTextView);
            emailTextView = FindViewById<DalvirenCustomTextView>(Resource.Id.forgotEmailTextView);
            emailEditText = FindViewById<DalvirenCustomEditText>(Resource.Id.forgotEmailEditText);
            emailAssistTextView = FindViewById<DalvirenCustomTextView>(Resource.Id.forgotEmailAssistTextView);
            resetPasswordButton = FindViewById<DalvirenCustomButton>(Resource.Id.resetPasswordButton);
            returnToLoginTextView = FindViewById<DalvirenCustomTextView>(Resource.Id.returnToLoginTextView);
            returnToLoginTextView.Clickable = true;
            returnToLoginTextView.Click += (s, e) => Finish();
            resetPasswordButton.Click += ResetPasswordButton_Click;

            titleTextView.Text = language.TitleText;
            emailTextView.Text = language.Forgot_password_email;
            emailAssistTextView.Text = language.Forgot_password_email_assist;
            resetPasswordButton.Text = language.Forgot_password_reset_password;
            returnToLoginTextView.Text = language.Forgot_password_return_login;
        }

        async void ResetPasswordButton_Click(object sender, EventArgs e)
        {
            var email = emailEditText.Text?.Trim();
            // An empty field never reaches the validator. Either failure reuses the assist line
            // for the error message and sends no request.
            if (string.IsNullOrEmpty(email) || !DALVIRENApplication.Current.ValidationService.IsValidEmail(email))
            {
                emailAssistTextView.Text = language.Login_email_error_message;
                return;
            }
            DalvirenProgressIndicator.Instance.ShowProgressIndicator(this, true);
            var result = await DALVIRENApplication.Current.RestService.ForgotPassword(email);
            // The loader is stopped before the result is read, so it closes on both success and
            // failure.
            DalvirenProgressIndicator.Instance.StopLoader();
            // A null result and a result with IsSuccess false both show the same error text as an
            // invalid address.
            if (result != null && result.IsSuccess)
            {
                // Finish is passed as the popup's action, so the activity stays open until the
                // user presses OK.
                new DalvirenSuccessDialog(this, language.PopupSuccessTitleText, language.PopupSuccessMessageText, language.OkButtonText, () => Finish()).ShowDialog();
            }
            else
            {
                emailAssistTextView.Text = language.Login_email_error_message;
            }
        }
    }
}
