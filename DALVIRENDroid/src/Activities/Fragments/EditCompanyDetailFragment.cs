/*
 * Lets the user edit the company name and company email on their stored profile and save them to
 * the server. OnCreateView loads the stored profile and language strings, finds the views, fills
 * the fields and wires the handlers. From then on, typing and focus events decide whether Save is
 * enabled. The email error label is shared state: once shown, it blocks Save and keeps the old
 * email out of the request. A successful save writes the profile to local storage and the app-wide
 * user object, then shows a dialog whose OK button notifies the listener and detaches the
 * fragment.
 */
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Support.V4.App;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Droid.CustomRenderers;
using DALVIREN.Droid.LocalStorage;
using Newtonsoft.Json;
using System;

namespace DALVIREN.Droid.Activities.Fragments
{
    public class EditCompanyDetailFragment : Android.Support.V4.App.Fragment
    {
        /// <summary>
        /// localStorage and userProfile are set in OnCreateView before any other method runs, and
        /// the handlers compare field text against userProfile to detect edits.
        /// </summary>
        LocalStorageUtility localStorage;
        UserProfile userProfile;
        DalvirenCustomTextView CompanyNameLabel, CompanyEmailLabel;
        DalvirenCustomEditText CompanyNameEt, CompanyEmailEt;
        DalvirenCustomButton SaveButton;
        DalvirenCustomTextView TitleDescLabel;
        ImageView BackButton;
        DalvirenCustomTextView Title_textView;
        /// <summary>
        /// Works as a flag as well as a message: while it is Visible, IsEmailValid returns false
        /// and the save request keeps the stored email.
        /// </summary>
        DalvirenCustomTextView wrongFormTxtView;
        LangAccountDetails langAccountDetails;
        /// <summary>
        /// The listener is only called from the success dialog's OK button, after the profile has
        /// been saved.
        /// </summary>
        public EditCompanyDetailFragment(UpdateProfileData updateDataListeners)
        {
            UpdateListsener = updateDataListeners;
        }
        AlertDialog progressDialog;
        UpdateProfileData UpdateListsener;
        DalvirenSuccessDialog successDialog;
        DalvirenSuccessDialog failureDialog;
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The order below matters: the profile and language strings must be loaded before the
            // fields are filled and the labels set. SetCopyRightLanguage runs last, so its
            // localized title replaces the fixed title set in InitializeEvents.
            View view = inflater.Inflate(Resource.Layout.fragment_edit_company_details, null);
            localStorage = LocalStorageUtility.GetInstance();
            userProfile = localStorage.GetuserProfile();
            langAccountDetails = DALVIRENApplication.Current.LanguageHelper.getLanguageData(new LangAccountDetails()) as LangAccountDetails;
            AdobeAnalytics.GetInstance().TrackScreen(27);
            ChangeStatusBarColor();
            InitializeViews(view);
            InitializeData();
            InitializeEvents();
            // Keeps the soft keyboard hidden when the screen opens, even though the layout holds
            // edit fields.
            Activity.Window.SetSoftInputMode(SoftInput.StateHidden);
            SetCopyRightLanguage();
            return view;
        }

        #region StatusBarChange
        private void ChangeStatusBarColor()
        {
            // Before Lollipop there is no status bar color call, so the window is left unchanged.
            if (Build.VERSION.SdkInt < BuildVersionCodes.Lollipop)
                return;

            Activity.Window.ClearFlags(WindowManagerFlags.TranslucentStatus);
            Activity.Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
            Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LayoutFullscreen;
            Activity.Window.SetStatusBarColor(new Android.Graphics.Color(Activity.GetColor(Resource.Color.transparentColor)));
            Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LightStatusBar;
        }
        #endregion

        #region   UI Code
        void InitializeViews(View view)
        {
            CompanyNameLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.tvCompanyNameLabel);
            CompanyEmailLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.tveCompanyEmailLabel);
            CompanyNameEt = view.FindViewById<DalvirenCustomEditText>(Resource.Id.etCompanyName);
            CompanyEmailEt = view.FindViewById<DalvirenCustomEditText>(Resource.Id.etCompanyEmail);
            SaveButton = view.FindViewById<DalvirenCustomButton>(Resource.Id.btnSave);
            TitleDescLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.tvTitleDesc);
            wrongFormTxtView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.tvTextEmailError);
            BackButton = view.FindViewById<ImageView>(Resource.Id.ivBackShadow);
            Title_textView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.tv_title);
            // The progress dialog is built once here and reused by each save call. Because it is
            // not cancelable, back presses and outside taps cannot dismiss it while a request
            // runs.
            AlertDialog.Builder progressBuilder = new AlertDialog.Builder(Activity);
            progressBuilder.SetCancelable(false); // if you want user to wait for some process to finish,
            progressBuilder.SetView(Resource.Layout.progressbar_layout);
            progressDialog = progressBuilder.Create();
            progressDialog.Window.SetBackgroundDrawable(new ColorDrawable(Android.Graphics.Color.Transparent));

        }

        void InitializeEvents()
        {
            Title_textView.Text = "Company Details";
            BackButton.Clickable = true;
            BackButton.Click += delegate
            {
                OnBackClicked();
            };

            // A changed name (compared after trimming) asks for Save to be enabled.
            // EnableSaveButton still refuses if the email is bad. An unchanged name falls back to
            // ValidateInput, which checks the email.
            CompanyNameEt.TextChanged += delegate
                {

                    if (!CompanyNameEt.Text.Trim().Equals(userProfile.companyName))
                    {
                        EnableSaveButton(true);
                    }
                    else
                    {
                        ValidateInput();
                    }
                };
            CompanyEmailEt.TextChanged += delegate
                {
                    // There are four cases: the email is unchanged, changed and valid, cleared, or
                    // changed and invalid. Only the last shows the format error and forces Save
                    // off. Clearing the field hides the error so that the email can be removed.
                    if (!CompanyEmailEt.Text.ToLower().Equals(userProfile.companyEmailAddress))
                    {
                        var validateMail = DALVIRENApplication.Current.ValidationService.IsValidEmail(CompanyEmailEt.Text.ToLower());
                        if (validateMail)
                        {
                            wrongFormTxtView.Visibility = ViewStates.Gone;
                            EnableSaveButton(true);
                        }
                        else
                        {
                            if (string.IsNullOrEmpty(CompanyEmailEt.Text))
                            {
                                wrongFormTxtView.Visibility = ViewStates.Gone;
                                ValidateInput();
                            }
                            else
                            {
                                wrongFormTxtView.Text = langAccountDetails.Account_details_invalid_email_format;
                                wrongFormTxtView.Visibility = ViewStates.Visible;
                                EnableSaveButton(false);
                            }
                        }
                    }
                    else
                    {
                        wrongFormTxtView.Visibility = ViewStates.Gone;
                        ValidateInput();
                    }
                };

            // Runs on every focus change, whether the field gains or loses focus, and only queries
            // the server when the email differs from the stored one, ignoring case, and is well
            // formed.
            CompanyEmailEt.FocusChange += delegate
            {
                if (!string.Equals(userProfile.companyEmailAddress?.ToLower(), CompanyEmailEt.Text.ToLower()))
                {
                    var textBoxText = CompanyEmailEt.Text;
                    var validateMail = DALVIRENApplication.Current.ValidationService.IsValidEmail(textBoxText);

                    if (validateMail)
                    {
                        // Runs asynchronously; its result can show the "already taken" error after
                        // Save was enabled, and then disables Save.
                        CallUserExistenceData(CompanyEmailEt.Text.ToLower());
                    }
                    else
                        DALVIRENLoger.WriteLine("Is Valid Condition false");
                }
                else
                {
                    DALVIRENLoger.WriteLine("Company email id not changed");
                }
            };

            SaveButton.Click += delegate
            {
                SaveButtonClick();
            };
            // Save starts disabled after the handlers are attached, so the screen opens with
            // nothing to save.
            SaveButton.Enabled = false;
        }

        void SaveButtonClick()
        {
            // The whole stored profile is passed so that the request resends every other field
            // unchanged with the new company values.
            CallUpdateMemeberInformationApi(userProfile);
        }


        void SetCopyRightLanguage()
        {

            SaveButton.Text = langAccountDetails.Account_details_contact_details_save;
            CompanyNameLabel.Text = langAccountDetails.Account_details_company_details_company_name;
            CompanyEmailLabel.Text = langAccountDetails.Account_details_company_details_company_email;
            Title_textView.Text = langAccountDetails.Account_details_settings_company_details;
            CompanyEmailEt.Hint = langAccountDetails.Account_details_company_details_enter_company_email;
            CompanyNameEt.Hint = langAccountDetails.Account_details_company_details_enter_company_name;
            wrongFormTxtView.Visibility = ViewStates.Gone;

            TitleDescLabel.Text = langAccountDetails.Account_details_company_details_add_name_and_email_message;
        }

        private void InitializeData()
        {
            // Null profile values become empty strings so that the text boxes never hold null.
            // InitializeEvents runs after this, so setting Text here fires no TextChanged handler.
            CompanyNameEt.Text = (userProfile?.companyName != null) ? (userProfile?.companyName) : ("");
            CompanyEmailEt.Text = (userProfile?.companyEmailAddress != null) ? (userProfile?.companyEmailAddress) : ("");

            if (userProfile?.companyName != null && !userProfile.companyName.Equals(""))
            {
                SaveButton.Enabled = false;
            }

        }



        /// <summary>
        /// Returns false when an error is on screen or when the text is non-empty and fails
        /// validation. An empty email counts as valid. For example, "a@" returns false, and "" with
        /// the label hidden returns true.
        /// </summary>
        bool IsEmailValid()
        {
            var textBoxText = CompanyEmailEt.Text;
            var validateMail = DALVIRENApplication.Current.ValidationService.IsValidEmail(textBoxText);
            if (wrongFormTxtView.Visibility == ViewStates.Visible || (!validateMail && !string.IsNullOrEmpty(CompanyEmailEt.Text)))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Decides Save from both fields. A changed name wins at once. Otherwise, a changed email
        /// enables Save when it is empty or valid with no error shown. If neither field changed,
        /// Save is turned off.
        /// </summary>
        void ValidateInput()
        {



            if (!CompanyNameEt.Text.Trim().Equals(userProfile.companyName))
            {
                EnableSaveButton(true);
                return;
            }
            if (!CompanyEmailEt.Text.Trim().Equals(userProfile.companyEmailAddress))
            {
                var validateMail = DALVIRENApplication.Current.ValidationService.IsValidEmail(CompanyEmailEt.Text.ToLower());
                if (string.IsNullOrEmpty(CompanyEmailEt.Text))
                {
                    EnableSaveButton(true);
                }
                else if (wrongFormTxtView.Visibility == ViewStates.Visible || !validateMail)
                {
                    EnableSaveButton(false);
                }
                else
                {
                    EnableSaveButton(true);
                }
                return;
            }

            EnableSaveButton(false);

        }

        /// <summary>
        /// Enables the save button or not if email not valid
        /// </summary>
        /// <param name="enable"></param>
        public void EnableSaveButton(bool enable)
        {
            // The email check overrides the caller. EnableSaveButton(true) still leaves Save
            // disabled while the email is invalid or its error label is showing.
            if (IsEmailValid())
            {
                SaveButton.Enabled = enable;
            }
            else
            {
                SaveButton.Enabled = false;
            }
        }
        #endregion

        /// <summary>
        /// Builds the request from the passed profile plus the trimmed field values, shows the
        /// progress dialog, and awaits the server. On either result it dismisses the dialog before
        /// showing the outcome dialog.
        /// </summary>
        async void CallUpdateMemeberInformationApi(UserProfile userInfo)
        {

            AccountDetailsIntput inputModel = new AccountDetailsIntput();
            // memberId comes from the field userProfile, not the parameter. The only caller passes
            // the same object.
            inputModel.memberId = userProfile.memberId;
            inputModel.displayName = userInfo.displayName;
            inputModel.dateOfBirth = userInfo.dob;
            inputModel.mobileNumber = userInfo.mobileNumber;
            inputModel.countryOfResidence = userInfo.countryOfResidence;
            inputModel.nationality = userInfo.nationality;
            inputModel.firstName = userInfo.firstName;
            inputModel.lastName = userInfo.lastName;
            inputModel.euResident = userInfo.euResident;


            inputModel.companyName = CompanyNameEt.Text?.Trim();
            if (wrongFormTxtView.Visibility == ViewStates.Visible)//donot update email in this case
            {
                inputModel.companyEmailAddress = userInfo.companyEmailAddress;
            }
            else
            {
                inputModel.companyEmailAddress = CompanyEmailEt.Text?.Trim();
            }


            Activity.RunOnUiThread(() =>
            {
                if (!progressDialog.IsShowing)
                {
                    progressDialog.Show();
                }
            });
            // The progress dialog stays up for the whole await. Each branch below closes it, so
            // the outcome dialog never appears on top of it.
            var response = await DALVIRENApplication.Current.RestService.AccountDetails(inputModel, localStorage.GetUserToken());
            if (response.IsSuccess)
            {
                // The local profile takes the email that the request carried, so local and server
                // values match after a save.
                userProfile.companyName = CompanyNameEt.Text?.Trim();
                userProfile.companyEmailAddress = inputModel.companyEmailAddress;
                // The saved profile is written to local storage before the app-wide user object is
                // refreshed, so both hold the same values when the success dialog appears.
                await localStorage.UpdateUserProfile(userProfile);
                UpdateProfile(userProfile);
                Activity.RunOnUiThread(() =>
                {
                    if (progressDialog.IsShowing)
                    {
                        progressDialog.Dismiss();
                    }
                });
                ShowSuccessDialog();
            }
            else
            {
                Activity.RunOnUiThread(() =>
                {
                    if (progressDialog.IsShowing)
                    {
                        progressDialog.Dismiss();
                    }
                });
                ShowFailureDialog();
            }
        }

        /// <summary>
        /// Copies the saved fields onto the shared user object and hands it to RefreshObjectV1
        /// under the key "userInfo". mobileNumber fills both contactNumber and mobileNumber. Any
        /// exception is only written to the console, so the success dialog still shows.
        /// </summary>
        void UpdateProfile(UserProfile savedProfile)
        {
            try
            {
                var user = AppSingletonHelper.Current.User;
                user.profile.firstName = savedProfile?.firstName;
                user.profile.lastName = savedProfile?.lastName;
                user.profile.dob = savedProfile?.dob;
                user.profile.nationality = savedProfile?.nationality;
                user.profile.contactNumber = savedProfile?.mobileNumber;
                user.profile.mobileNumber = savedProfile?.mobileNumber;
                user.profile.countryOfResidence = savedProfile?.countryOfResidence;
                user.profile.companyName = savedProfile?.companyName;
                user.profile.companyEmailAddress = savedProfile?.companyEmailAddress;
                user.profile.euResident = savedProfile?.euResident;
                AppSingletonHelper.Current.RefreshObjectV1(user, "userInfo");
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex.Message);
            }
        }

        #region Success tooltip dialog
        void ShowSuccessDialog()
        {
            successDialog = new DalvirenSuccessDialog(Activity, langAccountDetails.Account_details_settings_company_details,
                langAccountDetails.Genric_Success_message, BtnSuccessOkClick);
            // The dialog is sized to 80% of the screen width. For example, a 1080-pixel-wide
            // screen gives (int)(1080 * 0.80) = 864 pixels, and the height wraps the content.
            var width = (int)(Resources.DisplayMetrics.WidthPixels * 0.80);
            successDialog.GetPopupDialog().Window.SetLayout(width, ViewGroup.LayoutParams.WrapContent);
            successDialog.ShowDialog();
        }
        void ShowFailureDialog()
        {
            // Failure reuses the success dialog class with the unexpected-error message. Its OK
            // button closes the screen without notifying the listener.
            failureDialog = new DalvirenSuccessDialog(Activity, langAccountDetails.Account_details_settings_company_details,
                langAccountDetails.Unexpected_error_popup_message, OnFailureOkClik);
            var width = (int)(Resources.DisplayMetrics.WidthPixels * 0.80);
            failureDialog.GetPopupDialog().Window.SetLayout(width, ViewGroup.LayoutParams.WrapContent);
            failureDialog.ShowDialog();
        }

        private void BtnSuccessOkClick(object sender, EventArgs e)
        {
            if (successDialog != null)
            {
                successDialog.HideDialog();
            }
            // The listener is notified only here, after a successful save, and then the fragment
            // is detached.
            UpdateListsener.OnUserDataUpdated();
            OnBackClicked();
        }

        private void OnFailureOkClik(object sender, EventArgs e)
        {
            if (failureDialog != null)
            {
                failureDialog.HideDialog();
            }
            OnBackClicked();
        }
        #endregion
        /// <summary>
        /// Leaves the screen by detaching this fragment in a new transaction on the activity's
        /// support fragment manager.
        /// </summary>
        void OnBackClicked()
        {
            var transaction = Activity.SupportFragmentManager.BeginTransaction();
            transaction.Detach(this);
            transaction.Commit();
        }


        /// <summary>
        /// Runs only with a connection. A failed request, an empty email or no connection leaves
        /// the error label and Save as they were.
        /// </summary>
        async void CallUserExistenceData(string email)
        {
            if (DalvirenConnectivityHelper.IsInternetConnectionAvailable())
            {

                var response = await DALVIRENApplication.Current.RestService.CheckUserEmailExist(email);
                if (!email.Equals("") && response.IsSuccess)
                {
                    // The response body is parsed as JSON into UserExistenceOutput. If the email
                    // is already taken, the label shows that message and blocks Save until a later
                    // text change hides it again. Otherwise the label is hidden, but Save is not
                    // re-enabled here.
                    var singleUser = JsonConvert.DeserializeObject<UserExistenceOutput>(response.ResponseMessage);
                    if (singleUser.exist == true)
                    {
                        wrongFormTxtView.Visibility = ViewStates.Visible;
                        wrongFormTxtView.Text = langAccountDetails.Create_account_email_exist;
                        EnableSaveButton(false);
                    }
                    else
                    {
                        wrongFormTxtView.Visibility = ViewStates.Gone;
                    }
                }

            }
        }
    }
}
