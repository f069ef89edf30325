/*
 * Lets a user sign in with email and password during native booking. A text watcher on both fields
 * and a focus handler on the email field keep the sign-in button disabled, and the format error
 * label showing, until both fields are filled and the email passes ValidationManager. A sign-in
 * tap is debounced, validated again and sent to the view model's PerformLoginAsync while a
 * progress indicator shows. A failure comes back through a callback that shows a popup; a success
 * marks the view model, pops this fragment and notifies the listener. Two links open the account
 * creation and password recovery activities.
 */
using System;
using DALVIREN.Core.ViewModels.BookModule;

using Android.OS;

using Android.Support.V4.App;
using Android.Views;
using Fragment = Android.Support.V4.App.Fragment;
using Android.Widget;
using Android.Content;
using Android.Text;
using Android.Text.Style;
using DALVIREN.Core.Services;
using Java.Lang;

using DALVIREN.Droid.CustomRenderers;
using DALVIREN.Core.Helpers;
using DALVIREN.Droid.AndroidHelpers;

namespace DALVIREN.Droid.Activities.Fragments.NativeBooking
{
    /// <summary>
    /// The fragment is itself the ITextWatcher, so both edit texts share the same callbacks and
    /// each keystroke in either field rechecks the pair.
    /// </summary>
    public class NativeBookingGuestSignInFragment : Fragment , ITextWatcher
    {
        ImageView CrossButton;
        DalvirenCustomTextView MessageTitleTV, EmailTV, PasswordTV, ForgotPasswordTV, NotAMemberTV, JoinNowTV , wrongFormTxtView, PasswordErrorTV;
        DalvirenCustomEditText userNameEditText, userPasswordEditText;
        DalvirenCustomButton SignButton;
        NativeBookingViewModel nativebookingviewmodel;
        int containerViewId;
        bool formStart = false;
        private ValidationManager validate = new ValidationManager();
        INativeBookingContinueAsGuestFragment mListener;
        /// <summary>
        /// Elapsed realtime, in milliseconds, of the last accepted sign-in tap. It starts at 0, so
        /// the first tap gets through, since time since boot is far above one second.
        /// </summary>
        private long mLastClickTime = 0;
        /// <summary>
        /// The listener may be null; it is only called through ?. after a successful sign-in.
        /// </summary>
        public NativeBookingGuestSignInFragment(int containerViewId1, NativeBookingViewModel nativebookingviewmodel1, INativeBookingContinueAsGuestFragment listener) : base()
        {
            nativebookingviewmodel = nativebookingviewmodel1;
            containerViewId = containerViewId1;
            mListener = listener;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Use this to return your custom view for this Fragment
            var view = inflater.Inflate(Resource.Layout.NativeBooking_GuestSignIn, container, false);
            ChangeStatusBarColor();
            InitializeView(view);
            InitializeData();
            return view;
        }

        void InitializeView(View view)
        {
            CrossButton = view.FindViewById<ImageView>(Resource.Id.CrossButton);
            CrossButton.Clickable = true;
            CrossButton.Click += (object sender, EventArgs e) =>
            {
                GoBack();
            };
            MessageTitleTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.MessageTitleTV);
            EmailTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.EmailTV);
            wrongFormTxtView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.wrongFormTxtView);
            PasswordErrorTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.PasswordErrorTV);
            PasswordTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.PasswordTV);
            ForgotPasswordTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.ForgotPasswordTV);
            NotAMemberTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.NotAMemberTV);
            JoinNowTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.JoinNowTV);
            JoinNowTV.Click += JoinNowTV_Click;
            userNameEditText = view.FindViewById<DalvirenCustomEditText>(Resource.Id.userNameEditText);
            userPasswordEditText = view.FindViewById<DalvirenCustomEditText>(Resource.Id.userPasswordEditText);
            SignButton = view.FindViewById<DalvirenCustomButton>(Resource.Id.SignButton);
            SignButton.Click += SignButton_Click;
            // The remembered email is filled in before the watcher is attached, so it triggers no
            // check. The button is then disabled below and stays that way until a password is
            // typed.
            userNameEditText.Text = PreferenceDataHelper.Instance.GetStringFor("loggedOutUserEmail");
            userNameEditText.AddTextChangedListener(this);
            // This runs both when the field gains focus and when it loses it. An empty or valid
            // email hides the format label; a non-empty invalid one shows it.
            userNameEditText.FocusChange += (object sender, View.FocusChangeEventArgs e) =>

            {
                string userName = userNameEditText.Text;
                
                if (!string.IsNullOrEmpty(userName) && !this.validate.IsValidEmail(userNameEditText.Text))
                {
                    wrongFormTxtView.Visibility = ViewStates.Visible;
                }
                else
                {
                    wrongFormTxtView.Visibility = ViewStates.Gone;
                }
            };
            userPasswordEditText.AddTextChangedListener(this);
            SignButton.Enabled = false;
            userPasswordEditText.SetFilters(new IInputFilter[] { new PasswordInputFilter() });

            ForgotPasswordTV.Clickable = true;
            ForgotPasswordTV.Click += (object sender, EventArgs e) =>
            {
                MovetoForgotPassScreen();
            };
        }

        private void JoinNowTV_Click(object sender, EventArgs e)
        {
            // Opens account creation with IsComingfromNativebooking set to true.
            Intent intent = new Intent(Android.App.Application.Context, typeof(CreateAccountScreen));
            intent.PutExtra("IsComingfromNativebooking", true);
            StartActivity(intent);
        }

        async void SignButton_Click(object sender, EventArgs e)
        {
            // A tap within one second of the last accepted tap is dropped. For example, with the
            // last tap at 5000 ms, a tap at 5600 ms gives 600 < 1000 and returns, while a tap at
            // 6100 ms passes and becomes the new mark.
            if (SystemClock.ElapsedRealtime() - mLastClickTime < 1000){
                return;
            }
            mLastClickTime = SystemClock.ElapsedRealtime();

            // The input is checked again here because the button state only reflects the last
            // keystroke. An invalid email returns false with no popup, leaving the inline label to
            // explain it.
            if (ValidateInput())
            {
                CustomRenderers.DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, true);

                // ShowLoginFailurePopup is passed in so the view model can report a failure with a
                // title and message. The loader is stopped again after the await on both paths.
                var success = await nativebookingviewmodel.PerformLoginAsync(userNameEditText.Text, userPasswordEditText.Text, ShowLoginFailurePopup);

                CustomRenderers.DalvirenProgressIndicator.Instance.StopLoader();

                if (success)
                {
                    // The flag is set before the back press and the listener call, so it is
                    // already true when either of them runs.
                    nativebookingviewmodel.IsSignInDoneAtNativeBooking = true;
                    this.GoBack();

                    mListener?.SuccessfullSignIn();
                }
            }
        }

        private void ShowLoginFailurePopup(string title, string messgae)
        {
            // Stops the loader before showing the popup, so the spinner does not keep running
            // while the error is on screen.
            CustomRenderers.DalvirenProgressIndicator.Instance.StopLoader();
            ShowErrorMessages(title, messgae);
        }
        bool ValidateInput()
        {
            // Both fields must be non-null and non-empty. Only the empty case shows a popup, and
            // it uses string resources rather than the view model's Language strings.
            if (userNameEditText.Text != null && userNameEditText.Text.Length > 0 && userPasswordEditText.Text != null && userPasswordEditText.Text.Length > 0)
            {
                if(validate.IsValidEmail(userNameEditText.Text))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                ShowErrorMessages(GetString( Resource.String.login_proper_info_title), GetString( Resource.String.login_Email_Or_UserName_Blank_field_Message));
                return false;
            }
        }


        private void ShowErrorMessages(string title, string message)
        {
            DalvirenPopupDialog dialog = new DalvirenPopupDialog(Activity, title, message);
            // For example, a screen 1080 px wide gives (int)(1080 * 0.9) = 972 px, and the height
            // wraps the dialog's content.
            var dialogWidth = (int)(Resources.DisplayMetrics.WidthPixels * 0.9);

            // set the width to 90% of the screen width
            dialog.GetPopupDialog().Window.SetLayout(dialogWidth, ViewGroup.LayoutParams.WrapContent);
            dialog.ShowDialog();
        }
        void InitializeData()
        {
            // Set Strings here after we have language
            MessageTitleTV.Text = nativebookingviewmodel.Language.NB_Guest_Login_already_a_member_msg;
            EmailTV.Text = nativebookingviewmodel.Language.NB_Guest_Login_email_address;
            PasswordTV.Text = nativebookingviewmodel.Language.NB_Guest_Login_password;
            ForgotPasswordTV.Text = nativebookingviewmodel.Language.NB_Guest_Login_forget_password;
            NotAMemberTV.Text = nativebookingviewmodel.Language.NB_Guest_Login_not_a_member_yet;
            JoinNowTV.Text = nativebookingviewmodel.Language.NB_Guest_Login_join_now;
            SignButton.Text = nativebookingviewmodel.Language.NB_Guest_Login_sign_in;
        }

        void GoBack()
        {
            // Goes through the activity's back handling; both the cross button and a successful
            // sign-in use it.
            base.Activity.OnBackPressed();
        }

        public override void OnResume()
        {
            base.OnResume();
            ChangeStatusBarColor();
            // Throws if the host is not a DashboardActivity; the ?. only covers a null Activity.
            DashboardActivity dashboardActivity = (DashboardActivity)Activity;
            dashboardActivity?.HideTabBar();
        }

        private void MovetoForgotPassScreen()
        {
            Intent intent = new Intent(Android.App.Application.Context, typeof(ForgotPaswordActivity));
            StartActivity(intent);
        }

        /// <summary>
        /// Sets the colour from the resource, then the LightStatusBar flag replaces the Visible
        /// flag. Any exception leaves the bar unchanged.
        /// </summary>
        private void ChangeStatusBarColor()
        {
            try
            {
                if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
                {
                    Activity.Window.DecorView.SystemUiVisibility = StatusBarVisibility.Visible;
                    Activity.Window.SetStatusBarColor(new Android.Graphics.Color(Activity.GetColor(Resource.Color.filterscreenstatusbar)));
                    Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LightStatusBar;
                }
            }
            catch (System.Exception e)
            {
                return;
            }
        }

        #region "Text changer Calling"
        public void AfterTextChanged(IEditable s)
        {
            if (!formStart)
            {
                formStart = true;
            }
        }

        public void BeforeTextChanged(ICharSequence s, int start, int count, int after)
        {
        }

        /// <summary>
        /// Called on every change in either field. It recomputes the button and label state from
        /// the current text of both fields.
        /// </summary>
        public void OnTextChanged(ICharSequence s, int start, int before, int count)
        {
            checkFieldsForEmptyValues();
        }

        private void checkFieldsForEmptyValues()
        {

            var username = userNameEditText.Text;
            var password = userPasswordEditText.Text;


            // When either field is empty the button is disabled but the format label is left as it
            // was. For example, clearing the password after typing a bad email keeps the label
            // showing.
            if (username.Equals("")  || password.Equals(""))
            {
                SignButton.Enabled = false;
            }
            else //when both have values
            {
                // With both fields filled, an invalid email shows the label and disables the
                // button, and a valid one hides the label and enables it.
                if (!validate.IsValidEmail(username))
                {
                    wrongFormTxtView.Visibility = ViewStates.Visible;
                    SignButton.Enabled = false;
                }
                else
                {
                    wrongFormTxtView.Visibility = ViewStates.Gone;
                    SignButton.Enabled = true;
                }
            }
        }
        #endregion
    }
}
