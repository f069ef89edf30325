/*
 * Passes itself to LoginViewModel as the ILoginViewInteraction. The view model then reports back
 * through DidReceiveSuccess, DidReceiveFailure and UnexpectedErrorPopupForAndroid, and asks for
 * the device id and information. A sign-in tap goes through a one-second debounce, a blank-field
 * popup, an inline email-format error and then the awaited login with a loader. Success replaces
 * the task with the dashboard, and both failure callbacks only stop the loader.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.ViewModels.Authentication;
using DALVIREN.Droid.CustomRenderers;

namespace DALVIREN.Droid.Activities
{
    /// <summary>
    /// Member sign-in with email and password through the Core's LoginViewModel. On success the
    /// dashboard opens as the only screen; failures are shown by the view model's alert. The
    /// forgot-password link opens ForgotPaswordActivity.
    /// </summary>
    [Activity(Label = "", Theme = "@style/MyTheme.SignInPage", ScreenOrientation = ScreenOrientation.Portrait)]
    public class SignInPageScreen : DalvirenBaseActivity, ILoginViewInteraction
    {
        LoginViewModel loginViewModel;
        ImageView backButton;
        DalvirenCustomTextView titleTextView, userNameTextView, passwordTextView, wrongFormTxtView, forgotPasswordTextView;
        DalvirenCustomEditText userNameEditText, userPasswordEditText;
        DalvirenCustomButton signButton;
        /// <summary>
        /// Milliseconds from SystemClock.ElapsedRealtime. It starts at 0, so the first tap is
        /// accepted once the device has been up for more than a second.
        /// </summary>
        long mLastClickTime = 0;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.SignInPageScreen);
            // This activity is the interaction the view model calls back through.
            loginViewModel = new LoginViewModel(this);
            InitializeViews();
            // Runs after InitializeViews, because it writes texts into the views found there.
            SetCopyRightLanguage();
        }

        void InitializeViews()
        {
            backButton = FindViewById<ImageView>(Resource.Id.signInBackButton);
            backButton.Clickable = true;
            backButton.Click += (s, e) => OnBackPressed();
            titleTextView = FindViewById<DalvirenCustomTextView>(Resource.Id.signInTitleTextView);
            userNameTextView = FindViewById<DalvirenCustomTextView>(Resource.Id.userNameTextView);
            passwordTextView = FindViewById<DalvirenCustomTextView>(Resource.Id.passwordTextView);
            wrongFormTxtView = FindViewById<DalvirenCustomTextView>(Resource.Id.wrongFormTxtView);
            userNameEditText = FindViewById<DalvirenCustomEditText>(Resource.Id.userNameEditText);
            userPasswordEditText = FindViewById<DalvirenCustomEditText>(Resource.Id.userPasswordEditText);
            forgotPasswordTextView = FindViewById<DalvirenCustomTextView>(Resource.Id.forgotPasswordTextView);
            forgotPasswordTextView.Clickable = true;
            forgotPasswordTextView.Click += (s, e) => StartActivity(new Intent(this, typeof(ForgotPaswordActivity)));
            signButton = FindViewById<DalvirenCustomButton>(Resource.Id.SignButton);
            signButton.Click += SignButton_Click;
        }

        void SetCopyRightLanguage()
        {
            var lang = loginViewModel.Language;
            titleTextView.Text = lang.Login_title;
            userNameTextView.Text = lang.Login_user_name;
            passwordTextView.Text = lang.Login_password;
            wrongFormTxtView.Text = lang.EmailErrorText;
            forgotPasswordTextView.Text = lang.Login_Forgot_password;
            signButton.Text = lang.Login_title;
        }

        async void SignButton_Click(object sender, EventArgs e)
        {
            // A second tap within a second is ignored.
            if (SystemClock.ElapsedRealtime() - mLastClickTime < 1000)
            {
                return;
            }
            // The time is stored before validation, so a rejected tap also starts the window. A
            // tap at 5000 ms followed by one at 5600 ms is ignored (600 < 1000); a tap at 6100 ms
            // goes through.
            mLastClickTime = SystemClock.ElapsedRealtime();
            // Only the user name is trimmed; the password is sent exactly as typed.
            var userName = userNameEditText.Text?.Trim();
            var password = userPasswordEditText.Text;
            // A name of only spaces trims to "" and gets the blank-field popup rather than the
            // format error.
            if (string.IsNullOrEmpty(userName) || string.IsNullOrEmpty(password))
            {
                new DalvirenPopupDialog(this, GetString(Resource.String.login_proper_info_title), GetString(Resource.String.login_Email_Or_UserName_Blank_field_Message)).ShowDialog();
                return;
            }
            if (!DALVIRENApplication.Current.ValidationService.IsValidEmail(userName))
            {
                // A bad email is shown inline and no request is sent. The inline error is hidden
                // again once an email passes.
                wrongFormTxtView.Visibility = ViewStates.Visible;
                return;
            }
            wrongFormTxtView.Visibility = ViewStates.Gone;
            DalvirenProgressIndicator.Instance.ShowProgressIndicator(this, true);
            await loginViewModel.PerformLoginAsync(userName, password);
            // The callbacks also stop the loader, so the loader is closed whether a callback fires
            // or not.
            DalvirenProgressIndicator.Instance.StopLoader();
        }

        public void DidReceiveSuccess()
        {
            // The callback may arrive off the UI thread, so the navigation is posted to it.
            RunOnUiThread(() =>
            {
                DalvirenProgressIndicator.Instance.StopLoader();
                var intent = new Intent(this, typeof(DashboardActivity));
                // NewTask with ClearTask removes this and every earlier screen from the task, so
                // going back from the dashboard doesn't return to sign-in.
                intent.SetFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask);
                StartActivity(intent);
                Finish();
            });
        }

        public void DidReceiveFailure(string title, string message)
        {
            // Only the loader is stopped here; this screen shows nothing more for the failure.
            RunOnUiThread(() => DalvirenProgressIndicator.Instance.StopLoader());
        }

        public void UnexpectedErrorPopupForAndroid()
        {
            RunOnUiThread(() => DalvirenProgressIndicator.Instance.StopLoader());
        }

        public string DeviceId()
        {
            return DALVIRENApplication.Current.GetDeviceId();
        }

        public DALVIRENDeviceInformation DeviceInformation()
        {
            // The device type is always the fixed string "Android"; the name comes from
            // Xamarin.Essentials.
            return new DALVIRENDeviceInformation
            {
                DeviceType = "Android",
                DeviceName = Xamarin.Essentials.DeviceInfo.Name,
                DeviceId = DALVIRENApplication.Current.GetDeviceId()
            };
        }

        public bool IsSaflokEndPointActive()
        {
            return false;
        }
    }
}
