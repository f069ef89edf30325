/*
 * Lets a signed-in user change their password. Save is enabled only when all three fields are
 * filled, the new password passes the app's validation service and the confirmation matches it;
 * pressing Save then sends the change request. OnCreateView reads the profile and login info from
 * local storage, loads localized copy, binds the views and wires the events; the fragment itself
 * is the text watcher on the new and confirm fields. A successful change shows an alert whose OK
 * finishes the activity and logs the user out, a failure shows an error alert and leaves the
 * screen open, and the back button detaches the fragment.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Droid.CustomRenderers;
using DALVIREN.Droid.LocalStorage;

namespace DALVIREN.Droid.Activities.Fragments
{
    /// <summary>
    /// Implements ITextWatcher so it can be attached directly to the password fields; only
    /// OnTextChanged does any work.
    /// </summary>
    public class PasswordChangeFragment : Android.Support.V4.App.Fragment, ITextWatcher
    {
        private LocalStorageUtility localStorage;
        private UserProfile userProfile;

        private DalvirenCustomEditText OldPasswordEt;
        private DalvirenCustomEditText NewPasswordEt;
        private DalvirenCustomEditText ConfirmPasswordEt;
        private DalvirenCustomTextView CurrentPassLabel;
        private DalvirenCustomTextView NewPassNoteLabel;
        private DalvirenCustomTextView NewPassNoteDesc;
        private DalvirenCustomTextView NewPasswordLabel;
        private DalvirenCustomTextView ConfirmNewPassLabel;
        private DalvirenCustomTextView PassErrorLabel;
        private DalvirenCustomTextView ConfirmPassErrorLabel;
        private ImageView BackButton;
        private DalvirenCustomTextView Title_textView;
        private DalvirenCustomButton SaveButton;
        private DalvirenCustomTextView passwordValTxtView;
        private DalvirenCustomTextView PasswordMismatchErrortv;

        /// <summary>
        /// Localized strings for labels, hints and dialogs, loaded in OnCreateView before
        /// SetCopyRightLanguage reads them.
        /// </summary>
        private LangAccountDetails langAccountDetails;
        private AlertDialog progressDialog;
        /// <summary>
        /// Stored login info; its token is sent with the change request.
        /// </summary>
        private UserInfo userInfo;
        /// <summary>
        /// Holds the dialog created by ShowSuccessDialog or ShowFailureDialog so BtnSuccessOkClick
        /// can hide it.
        /// </summary>
        private DalvirenSuccessDialog ResponseDialog;
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            



         
        }
        /// <summary>
        /// Storage and language data are loaded before the views are bound. SetCopyRightLanguage
        /// runs after InitializeEvents so its localized title replaces the fixed "Change Password"
        /// text.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {

            View view = inflater.Inflate(Resource.Layout.UserPassword, null);          
            localStorage = LocalStorageUtility.GetInstance();
            userProfile = localStorage.GetuserProfile();
            userInfo = localStorage.GetUserInfo();
           
            langAccountDetails = (LangAccountDetails)DALVIRENApplication.Current.LanguageHelper.getLanguageData(new LangAccountDetails());
            AdobeAnalytics.GetInstance().TrackScreen(28);
            ChangeStatusBarColor();
            InitializeViews(view);
            InitializeEvents();
            // AdjustPan shifts the window when the keyboard opens instead of resizing it, which
            // keeps the focused field in view.
            Activity.Window.SetSoftInputMode(SoftInput.AdjustPan);

          
            SetCopyRightLanguage();
            return view;




        }

        private void ChangeStatusBarColor()
        {
            if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
            {
                Activity.Window.ClearFlags(WindowManagerFlags.TranslucentStatus);
                Activity.Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
                Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LayoutFullscreen;
                Activity.Window.SetStatusBarColor(new Android.Graphics.Color(Activity.GetColor(Resource.Color.dark_grey)));
                Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LightStatusBar;
            }
        }

        private void SetCopyRightLanguage()
        {
            CurrentPassLabel.Text = langAccountDetails.Account_details_change_password_current_password;
            NewPasswordLabel.Text = langAccountDetails.Account_details_change_password_new_password;
            ConfirmNewPassLabel.Text = langAccountDetails.Account_details_change_password_confirm_new_password;
            NewPassNoteLabel.Text = langAccountDetails.Account_details_change_password_enter_password_message;
            Title_textView.Text = langAccountDetails.Account_details_change_password_title;
            NewPassNoteDesc.Text = langAccountDetails.Account_details_change_password_min_8_character_required_message;
            // The same minimum-length message fills both the note and the validation label that
            // IsPasswordValid shows or hides.
            passwordValTxtView.Text = langAccountDetails.Account_details_change_password_min_8_character_required_message;
            SaveButton.Text = langAccountDetails.Account_details_change_password_update;
            OldPasswordEt.Hint = langAccountDetails.Account_details_change_password_enter_currenct_password;
            NewPasswordEt.Hint = langAccountDetails.Account_details_change_password_enter_new_password;
            ConfirmPasswordEt.Hint = langAccountDetails.Account_details_change_password_enter_confirm_password;
            PasswordMismatchErrortv.Text = langAccountDetails.Account_details_password_not_matching;
        }

        private void InitializeViews(View view)
        {
            OldPasswordEt = view.FindViewById<DalvirenCustomEditText>(Resource.Id.oldPasswordEt);

            NewPasswordEt = view.FindViewById<DalvirenCustomEditText>(Resource.Id.newPasswordEt);
            ConfirmPasswordEt = view.FindViewById<DalvirenCustomEditText>(Resource.Id.confirmPasswordEt);
            CurrentPassLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.curenntPassLabel);
            NewPassNoteLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.newPassNoteLabel);
            NewPassNoteDesc = view.FindViewById<DalvirenCustomTextView>(Resource.Id.newPassNoteDesc);
            NewPasswordLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.newPassLabel);
            ConfirmNewPassLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.confirmPassLabel);
            passwordValTxtView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.passwordValTxtView);
            PasswordMismatchErrortv = view.FindViewById<DalvirenCustomTextView>(Resource.Id.passwordMismatchValTxtView);

            SaveButton = view.FindViewById<DalvirenCustomButton>(Resource.Id.saveBtn);
            BackButton = view.FindViewById<ImageView>(Resource.Id.back_button);
            Title_textView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.ContactGrouproot_title);

            SaveButton.Click += delegate
            {
                SaveButtonClick();

            };
            // Save starts disabled; only SaveButtonEnableValidations turns it on.
            SaveButton.Enabled = false;
           


            // One spinner dialog is built here and reused for each save attempt; it cannot be
            // cancelled while showing.
            AlertDialog.Builder dialogBuilder = new AlertDialog.Builder(Activity);
            dialogBuilder.SetCancelable(false);
            dialogBuilder.SetView(Resource.Layout.progress_bar);
            progressDialog = dialogBuilder.Create();
            progressDialog.Window.SetBackgroundDrawable(new Android.Graphics.Drawables.ColorDrawable(Color.Transparent));



        }

        private void InitializeEvents()
        {
            // Only the new and confirm fields are watched, so OnTextChanged recomputes the Save
            // state when either of them changes; edits to the current-password field do not
            // trigger it.
            NewPasswordEt.AddTextChangedListener(this);
            ConfirmPasswordEt.AddTextChangedListener(this);
            Title_textView.Text = "Change Password";
            BackButton.Clickable = true;
            BackButton.Click += delegate
            {

                MoveToPrevScreen();
            };

            // These handlers run on every edit of their own field and update the error labels
            // directly, apart from the Save check, which may skip the same calls.
            NewPasswordEt.AfterTextChanged += (sender, e) => 
            {
                IsPasswordValid();
            };
            ConfirmPasswordEt.AfterTextChanged += (sender, e) =>
            {
                IsPasswordMatches();
            };



        }

        /// <summary>
        /// async void, triggered only by the Save click. With no connection the method returns
        /// without showing a spinner or a message.
        /// </summary>
        private async void SaveButtonClick()
        {

            if (DalvirenConnectivityHelper.IsInternetConnectionAvailable())
            {

                Activity.RunOnUiThread(() =>
                {

                    if (!progressDialog.IsShowing)
                    {
                        progressDialog.Show();
                    }
                });

                // The request carries the stored token and email along with the raw text of the
                // current and new fields; the confirm field is not sent, since Save is only
                // enabled when it equals the new one.
                ChangePassInput changePassInput = new ChangePassInput();
                changePassInput.sysToken = "";
                changePassInput.token = userInfo.token;
                changePassInput.email = userProfile.email;
                changePassInput.oldPassword = OldPasswordEt.Text;
                changePassInput.newPassword = NewPasswordEt.Text;




                var result = await DALVIRENApplication.Current.RestService.ChangePassword(changePassInput);
             
             
                // The spinner is dismissed before the result is examined, so it is gone whether
                // the change succeeded or not.
                Activity.RunOnUiThread(() =>
                {

                    if (progressDialog.IsShowing)
                    {
                        progressDialog.Dismiss();
                    }
                });

                // Both outcomes go through ShowErrorMessages; only the last argument decides
                // whether OK logs the user out.
                if (!result.IsSuccess)
                {

                    ShowErrorMessages(langAccountDetails.Account_details_change_password_title, langAccountDetails.Unexpected_error_popup_message,false);
                }
                else
                {

                    ShowErrorMessages(langAccountDetails.Account_details_change_password_title, langAccountDetails.Genric_Success_message,true);

                }

            }
        }



        public void AfterTextChanged(IEditable s)
        {
        }

        public void BeforeTextChanged(Java.Lang.ICharSequence s, int start, int count, int after)
        {
        }

        /// <summary>
        /// Fires for each character change in a watched field and re-evaluates whether Save is
        /// enabled.
        /// </summary>
        public void OnTextChanged(Java.Lang.ICharSequence s, int start, int before, int count)
        {
            SaveButtonEnableValidations();
        }
        /// <summary>
        /// The &amp;&amp; checks run from left to right, so when a field is empty the later checks
        /// and their label updates are skipped. With new "abc" and confirm empty, ValidateInput
        /// returns false and Save is disabled without touching the error labels here.
        /// </summary>
        private void SaveButtonEnableValidations()
        {
            if (ValidateInput() && IsPasswordValid() && IsPasswordMatches())
            {
                SaveButton.Enabled = true;
            }
            else
            {
                SaveButton.Enabled = false;
            }
        }

        /// <summary>
        /// Leaves the rule to the app's validation service and mirrors the outcome on
        /// passwordValTxtView: visible when invalid, gone when valid.
        /// </summary>
        private bool IsPasswordValid()
        {

            string password = NewPasswordEt.Text;
         
            bool isPasswordValid = DALVIRENApplication.Current.ValidationService.IsValidPassword(password);
            if (!isPasswordValid)
            {
                passwordValTxtView.Visibility = ViewStates.Visible;
            }
            else
            {
                passwordValTxtView.Visibility = ViewStates.Gone;
            }
            return isPasswordValid;
        }

        /// <summary>
        /// string.Equals compares ordinally and is case-sensitive, so "Abc" and "abc" count as a
        /// mismatch and show the mismatch label.
        /// </summary>
        private bool IsPasswordMatches()
        {

            bool isPasswordMatches = NewPasswordEt.Text.Equals(ConfirmPasswordEt.Text);
            if (isPasswordMatches)
            {
                PasswordMismatchErrortv.Visibility = ViewStates.Gone;
            }
            else
            {
                PasswordMismatchErrortv.Visibility = ViewStates.Visible;
            }
            return isPasswordMatches;
        }

        /// <summary>
        /// Returns false as soon as any of the three fields is null or empty; text of only spaces
        /// has a nonzero length and counts as filled.
        /// </summary>
        private bool ValidateInput()
        {
            if (OldPasswordEt.Text == null || OldPasswordEt.Text.Length == 0)
            {

                return false;
            }

            if (NewPasswordEt.Text == null || NewPasswordEt.Text.Length == 0)
            {

                return false;
            }

            if (ConfirmPasswordEt.Text == null || ConfirmPasswordEt.Text.Length == 0)
            {

                return false;
            }

            return true;
        }

        /// <summary>
        /// Used for both failure and success. The alert is created from the builder first and then
        /// configured; its single button uses the localized OK text and, when success is true, logs
        /// out after dismissing.
        /// </summary>
        private void ShowErrorMessages(string title, string message, bool success)
        {
            AlertDialog.Builder builder = new AlertDialog.Builder(Activity);
            AlertDialog alert = builder.Create();
            alert.SetTitle(title);
            alert.SetMessage(message);
           
            alert.SetButton(langAccountDetails.Go_green_ok, (c, ev) =>
            {
                alert.Dismiss();
                if (success)
                {
                    LogoutOnClick();
                }
                
            });
            alert.Show();
        }


        /// <summary>
        /// The activity is finished before the application-level logout runs.
        /// </summary>
        private void LogoutOnClick()
        {

            Activity.Finish();
            DALVIRENApplication.Current.LogoutApplication();


        }

        /// <summary>
        /// Detach removes the fragment's view but keeps the fragment in the FragmentManager; the
        /// change takes effect on Commit.
        /// </summary>
        private void MoveToPrevScreen()
        {
            FragmentTransaction trans = this.Activity.SupportFragmentManager.BeginTransaction();
            trans.Detach(this);
            trans.Commit();
        }


        /// <summary>
        /// Both dialog methods wire BtnSuccessOkClick as their OK handler, which only hides the
        /// dialog and neither navigates nor logs out.
        /// </summary>
        private void ShowSuccessDialog()
        {
            ResponseDialog = new DalvirenSuccessDialog(Activity, langAccountDetails.Account_details_settings_personal_information, langAccountDetails.Genric_Success_message, BtnSuccessOkClick);
            ResponseDialog.ShowDialog();
        }

        private void ShowFailureDialog()
        {
            ResponseDialog = new DalvirenSuccessDialog(Activity, langAccountDetails.Account_details_settings_personal_information, langAccountDetails.Unexpected_error_popup_message, BtnSuccessOkClick);
            ResponseDialog.ShowDialog();
        }

        /// <summary>
        /// The null check is needed because ResponseDialog is only set once one of the dialog
        /// methods has run.
        /// </summary>
        void BtnSuccessOkClick(object sender, EventArgs e)
        {
            if (ResponseDialog != null)
            {
                ResponseDialog.HideDialog();
            }
        }






    }
}
