/*
 * Lets a signed-in user edit the mobile number (a dial code plus a local number), the country of
 * residence and a Yes/No residency answer held in the stored profile, with the email shown
 * alongside. OnCreateView loads the profile and language strings, finds the views, fills them from
 * the profile, attaches events and then locks the fields for company representatives. The country
 * and dial-code pickers report back through OnActivityResult. Typing a number starts an async
 * existence check, and every change re-evaluates whether Save is enabled. Saving posts the profile
 * to the account-details endpoint, then updates local storage and the app-wide user before a
 * success or failure dialog closes the screen.
 */
using System;
using Android.App;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Content;
using DALVIREN.Droid.CustomRenderers;
using DALVIREN.Droid.LocalStorage;
using DALVIREN.Core.Models;
using DALVIREN.Core.Helpers;
using Newtonsoft.Json;
using Android.Text;
using Android.Text.Style;
using DALVIREN.Core.Models.AccountDetail;
using DALVIREN.Core.Models.CopyWrite;

namespace DALVIREN.Droid.Activities.Fragments
{
    /// <summary>
    /// The fragment is its own text watcher for the mobile number field, and it is the
    /// IGdprConfirmation callback for the GDPR dialog it opens, which answers through GdprYesClick
    /// and GdprNoClick.
    /// </summary>
    public class EditContactDetailsFragment : Android.Support.V4.App.Fragment, Android.Text.ITextWatcher, IGdprConfirmation
    {

        LocalStorageUtility localStorage;
        UserProfile userProfile;
        DalvirenCustomTextView ContactLabelText;
        DalvirenCustomTextView MobileCodeText;
        DalvirenCustomTextView EmailIdLabel;
        DalvirenCustomTextView CountryLabel;
        DalvirenCustomTextView CountryValue;
        DalvirenCustomEditText MobileNoEt;
        DalvirenCustomEditText EmailIdEt;
        ImageView BackButton;
        DalvirenCustomTextView Title_textView;
        DalvirenCustomButton SaveButton;
        private DalvirenCustomTextView MobileExistErrortv;
        private LangAccountDetails langAccountDetails;
        UpdateProfileData UpdateListsener;
        DalvirenSuccessDialog successDialog;
        DalvirenSuccessDialog failureDialog;
        LinearLayout ContactNumberLayout;
        /// <summary>
        /// mobileNoStr and mobileNoCode keep the local number and dial code as first loaded from
        /// the profile, and serve as the baseline for deciding whether the user changed the number;
        /// both stay empty when the profile has no number.
        /// </summary>
        string mobileNoStr = "";
        string mobileNoCode = string.Empty;
        /// <summary>
        /// Set by the country picker, or in InitializeData when the stored code has no country
        /// entry; when null or empty, saving sends the profile's existing country instead.
        /// </summary>
        string CountryRegionSelectedCountrycode;
        Android.App.AlertDialog progressDialog;
        private DalvirenCustomTextView SingaporeCustomTextView;
        private RadioButton YesRadioButton;
        private RadioButton NoRadioButton;
        /// <summary>
        /// The model is built from the profile and subscribed to, but its handler only logs, so
        /// nothing on screen depends on it.
        /// </summary>
        ContactDetailsModel _ContactDetailsModel;
        /// <summary>
        /// These exact strings are sent as euResident and written back to the profile; stored
        /// values are matched against them case-insensitively when the screen loads.
        /// </summary>
        const string YesText = "Yes";
        const string NoText = "No";
        RadioGroup RadioGroupSingapore;

        /// <summary>
        /// The listener is notified only from BtnSuccessOkClick, that is, after a successful save.
        /// </summary>
        public EditContactDetailsFragment(UpdateProfileData updateDataListeners)
        {
            UpdateListsener = updateDataListeners;
        }
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
        public override Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            Android.Views.View View = inflater.Inflate(Resource.Layout.new_edit_phone_details, null);
            localStorage = LocalStorageUtility.GetInstance();
            userProfile = localStorage.GetuserProfile();

            // Language data must be loaded before InitializeViews, because SetPhoneNumberTitle
            // there already reads label text from it.
            langAccountDetails = (LangAccountDetails)DALVIRENApplication.Current.LanguageHelper.getLanguageData(new LangAccountDetails());
            _ContactDetailsModel = new ContactDetailsModel(userProfile);
            _ContactDetailsModel.PropertyChanged += _ContactDetailsModel_PropertyChanged;

            AdobeAnalytics.GetInstance().TrackScreen(26);
            ChangeStatusBarColor();



            // Views must be found before data and events touch them, and the data is filled before
            // the text watcher is attached, so setting the loaded number does not trigger
            // AfterTextChanged.
            InitializeViews(View);
            InitializeData();
            InitializeEvents();
            Activity.Window.SetSoftInputMode(SoftInput.StateHidden);
            SetCopyRightLanguage();

            // This runs after InitializeEvents so its Clickable = false settings override the
            // Clickable = true set there for the dial code and country fields.
            CompanyRepContactDetails();

            return View;
        }

        /// <summary>
        /// For company representatives, greys out and disables the dial code, number and country
        /// fields and both residency radio buttons; the email field is not touched here, and other
        /// users see no change.
        /// </summary>
        public void CompanyRepContactDetails()
        {
            if (userProfile.IsCompanyRepresentative)
            {
                MobileCodeText.Enabled = false;
                MobileCodeText.Clickable = false;
                MobileCodeText.Background = Activity.GetDrawable(Resource.Drawable.grey_rounded_Corner);
                MobileNoEt.Enabled = false;
                MobileNoEt.Clickable = false;
                MobileNoEt.Background = Activity.GetDrawable(Resource.Drawable.disabled_rounded_Corner);
                CountryValue.Enabled = false;
                CountryValue.Clickable = false;
                CountryValue.Background = Activity.GetDrawable(Resource.Drawable.grey_rounded_Corner);
                YesRadioButton.Enabled = false;
                YesRadioButton.Clickable = false;
                NoRadioButton.Enabled = false;
                NoRadioButton.Clickable = false;
            }
        }

        /// <summary>
        /// Called from InitializeViews for company representatives only, giving both radio buttons
        /// the same alternate drawable.
        /// </summary>
        private void SetCompanyRepDrawableToRadioButtons()
        {
            YesRadioButton.SetButtonDrawable(Activity.GetDrawable(Resource.Drawable.radio_group_castone));
            NoRadioButton.SetButtonDrawable(Activity.GetDrawable(Resource.Drawable.radio_group_castone));
        }

        private void _ContactDetailsModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            Android.Util.Log.Info("EditCOntactDetails", "_ContactDetailsModel_PropertyChanged ");

        }

        /// <summary>
        /// Does nothing below Lollipop. Otherwise sets the status bar colour and hides the
        /// dashboard tab bar; it is also called from OnResume so the styling is reapplied when the
        /// screen returns to the foreground.
        /// </summary>
        private void ChangeStatusBarColor()
        {

            if (Android.OS.Build.VERSION.SdkInt < Android.OS.BuildVersionCodes.Lollipop)
                return;

            Activity.Window.ClearFlags(WindowManagerFlags.TranslucentStatus);
            Activity.Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);

            Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LayoutFullscreen;
            Activity.Window.SetStatusBarColor(new Android.Graphics.Color(Activity.GetColor(Resource.Color.new_primary)));
            // This assignment replaces the LayoutFullscreen value set two lines above, so
            // LightStatusBar is the flag that remains.
            Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LightStatusBar;

            var dashboardActivity = (DashboardActivity)Activity;
            if (dashboardActivity is DashboardActivity)
            {
                dashboardActivity.HideTabBar();
            }
        }


        /// <summary>
        /// Fills the localized texts; the residency question is first set as plain text and then
        /// replaced by a spannable copy with a red asterisk appended, marking the answer as
        /// required.
        /// </summary>
        private void SetCopyRightLanguage()
        {
            SaveButton.Text = langAccountDetails.Account_details_contact_details_save;
            Title_textView.Text = langAccountDetails.Account_details_settings_contact_details;
            MobileNoEt.Hint = string.Empty;
            EmailIdLabel.Text = langAccountDetails.Account_details_contact_details_email;
            CountryLabel.Text = langAccountDetails.Account_details_contact_details_country_or_region_of_residence;
            MobileExistErrortv.Text = langAccountDetails.Create_account_mobile_exist;
            SingaporeCustomTextView.Text = langAccountDetails.Create_account_are_you_eu_resident;
            YesRadioButton.Text = langAccountDetails.Account_details_unlink_social_login_yes;
            NoRadioButton.Text = langAccountDetails.Create_account_eu_resident_no;
            SpannableStringBuilder sb = new SpannableStringBuilder();
            string star = "*";
            var redStar = new SpannableString(star);
            // The colour span covers only the single star character, from 0 to star.Length (1).
            redStar.SetSpan(new ForegroundColorSpan(Color.ParseColor("#C10327")), 0, star.Length, 0);
            sb.Append(langAccountDetails.Create_account_are_you_eu_resident);
            sb.Append(redStar);
            SingaporeCustomTextView.SetText(sb, TextView.BufferType.Spannable);
        }

        void InitializeViews(Android.Views.View view)
        {
            ContactLabelText = view.FindViewById<DalvirenCustomTextView>(Resource.Id.ContactLabelText);
            MobileCodeText = view.FindViewById<DalvirenCustomTextView>(Resource.Id.MobileCodeText);
            MobileCodeText.Hint = string.Empty;
            MobileNoEt = view.FindViewById<DalvirenCustomEditText>(Resource.Id.MobileNoEt);
            EmailIdLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.EmailIdLabel);
            EmailIdEt = view.FindViewById<DalvirenCustomEditText>(Resource.Id.EmailIdEt);
            CountryLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.CountryLabel);
            CountryValue = view.FindViewById<DalvirenCustomTextView>(Resource.Id.CountryValue);
            ContactNumberLayout = view.FindViewById<LinearLayout>(Resource.Id.ContactNumberLayout);
            SaveButton = view.FindViewById<DalvirenCustomButton>(Resource.Id.SaveButton);
            BackButton = view.FindViewById<ImageView>(Resource.Id.BackButton);
            Title_textView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.Title_textView);
            MobileExistErrortv = view.FindViewById<DalvirenCustomTextView>(Resource.Id.MobileExistErrortv);
            SingaporeCustomTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.SingaporeCustomTextView);
            YesRadioButton = view.FindViewById<RadioButton>(Resource.Id.YesRadioButton);
            NoRadioButton = view.FindViewById<RadioButton>(Resource.Id.NoRadioButton);
            RadioGroupSingapore = view.FindViewById<RadioGroup>(Resource.Id.RadioGroupSingapore);

            // The loader dialog is built once and reused for every save; it cannot be cancelled,
            // so the user cannot dismiss it while a request is running, and its transparent window
            // leaves only the loader layout visible.
            var dialogBuilder = new AlertDialog.Builder(Activity);
            dialogBuilder.SetCancelable(false);
            dialogBuilder.SetView(Resource.Layout.dialog_loader_animation_layout);
            progressDialog = dialogBuilder.Create();
            progressDialog.Window.SetBackgroundDrawable(new Android.Graphics.Drawables.ColorDrawable(Android.Graphics.Color.Transparent));

            if (userProfile.IsCompanyRepresentative)
            {
                SetCompanyRepDrawableToRadioButtons();
            }

            // The label starts out reflecting the stored country, and OnActivityResult updates it
            // when a new country is picked.
            SetPhoneNumberTitle(userProfile?.countryOfResidence);


        }

        /// <summary>
        /// Save starts disabled, and only EnableSaveButton or the existence check can change that
        /// afterwards.
        /// </summary>
        void InitializeEvents()
        {
            BackButton.Clickable = true;
            BackButton.Click += (object sender, EventArgs e) =>
            {
                OnBackButtonClicked();
            };

            MobileNoEt.AddTextChangedListener(this);

            MobileCodeText.Clickable = true;
            MobileCodeText.Click += (object sender, EventArgs e) =>
            {
                OpenCountryListActivity("CountryCode", MobileCodeText.Text);
            };

            CountryValue.Clickable = true;
            CountryValue.Click += (object sender, EventArgs e) =>
            {

                // Clearing focus on the number field makes AfterTextChanged, which acts only while
                // that field has focus, skip later text changes.
                OpenCountryListActivity("Country", CountryValue.Text);
                if(MobileNoEt.HasFocus)
                {
                    MobileNoEt.ClearFocus();
                }

            };

            SaveButton.Click += (object sender, EventArgs e) =>
            {
                SaveButtonClick();
            };
            SaveButton.Enabled = false;
        }
        /// <summary>
        /// Null-safe: for "CN" the contact label gets a red "*" appended, marking the number as
        /// required, which matches the CN rule in ValidateInput; any other code, including null,
        /// gets the plain label.
        /// </summary>
        private void SetPhoneNumberTitle(string selectedCountryCode)
        {
            if (selectedCountryCode?.Equals("CN") == true)
            {
                SpannableStringBuilder sb = new SpannableStringBuilder();
                string star = "*";
                var redStar = new SpannableString(star);
                redStar.SetSpan(new ForegroundColorSpan(Color.ParseColor("#C10327")), 0, star.Length, 0);
                sb.Append(langAccountDetails.Account_details_settings_contact_number);
                sb.Append(redStar);
                ContactLabelText.SetText(sb, TextView.BufferType.Spannable);
            }
            else
            {
                ContactLabelText.Text = langAccountDetails.Account_details_settings_contact_number;
            }
        }

        /// <summary>
        /// Starts the picker with request code 0; TypeOfInput tells the result handler which field
        /// to update, and SelectedText passes the value currently shown.
        /// </summary>
        void OpenCountryListActivity(string typeOfInput, string selectedText)
        {
            Intent intent = new Intent(Activity, typeof(CountrySearchFragment));
            intent.PutExtra("TypeOfInput", typeOfInput);
            intent.PutExtra("SelectedText", selectedText);
            StartActivityForResult(intent, 0);
        }

        /// <summary>
        /// The request code is ignored and only Ok results are handled; the returned TypeOfInput
        /// decides whether the dial code or the country field is updated.
        /// </summary>
        public override void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            if (resultCode == (int)Result.Ok)
            {
                var typeOfInput = data.GetStringExtra("TypeOfInput");
                string selectedCountryName = data.GetStringExtra("SELECTEDCOUNTRYNAME");
                string selectedCountryCode = data.GetStringExtra("SELECTEDCOUNTRYCODE");
                string selectedCountryDialCode = data.GetStringExtra("SELECTEDCOUNTRYDIALCODE");

                if (typeOfInput.Equals("CountryCode"))
                {
                    MobileCodeText.Text = selectedCountryDialCode;

                    // Example: dial code "+65" and number "91234567" give "+65|91234567", the same
                    // pipe-joined format stored in userProfile.mobileNumber; Save is re-evaluated
                    // only when that string differs.
                    string tempNumber = selectedCountryDialCode + "|";
                    tempNumber += MobileNoEt.Text == null ? "" : MobileNoEt.Text;
                    if (!tempNumber.Equals(userProfile.mobileNumber))
                    {
                        EnableSaveButton();
                    }

                }
                else if (typeOfInput.Equals("Country"))
                {

                    CountryValue.Text = selectedCountryName;
                    // Picking a country always re-evaluates Save, even when the same country is
                    // chosen again; ValidateInput then compares the pick with the profile.
                    CountryRegionSelectedCountrycode = selectedCountryCode;
                    SetPhoneNumberTitle(CountryRegionSelectedCountrycode);
                    EnableSaveButton();


                }

            }
        }

        void SaveButtonClick()
        {
            CallUpdateMemeberInformationApi(userProfile, "");
        }

        /// <summary>
        /// Copies the profile's unchanged fields into the request and adds the three editable
        /// values. An empty selectionfromPopUp takes the residency answer from the radio buttons,
        /// while a value from the GDPR dialog overrides them. It shows the loader, awaits the
        /// endpoint, and on success writes the new values to the profile before persisting it and
        /// showing a dialog.
        /// </summary>
        async void CallUpdateMemeberInformationApi(UserProfile userInfo, string selectionfromPopUp)
        {
            AccountDetailsIntput inputData = new AccountDetailsIntput();


            // memberId is read from the userProfile field and the rest from userInfo; every caller
            // passes userProfile, so both are the same object.
            inputData.memberId = userProfile.memberId;
            inputData.displayName = userInfo.displayName;
            inputData.dateOfBirth = userInfo.dob;
            inputData.companyName = userInfo.companyName;
            inputData.companyEmailAddress = userInfo.companyEmailAddress;
            inputData.firstName = userInfo.firstName;
            inputData.lastName = userInfo.lastName;
            inputData.salutation = userInfo.salutation;
            inputData.nationality = userInfo.nationality;
            if (string.IsNullOrEmpty(selectionfromPopUp))
            {
                inputData.euResident = YesRadioButton.Checked ? YesText : NoText;
            }
            else
            {
                inputData.euResident = selectionfromPopUp;
            }


            //  Update changes for API call purpose
            string updatedContactNo = MobileCodeText.Text == null ? "" : MobileCodeText.Text;
            // Builds "code|number"; with both fields empty the result is just "|".
            updatedContactNo += "|";
            updatedContactNo += MobileNoEt.Text == null ? "" : MobileNoEt.Text;
            bool IsContactNoUpdated = false;
            // A picked country code wins; otherwise the profile's current country is resent
            // unchanged.
            if (CountryRegionSelectedCountrycode != null && CountryRegionSelectedCountrycode.Length > 0)
            {
                inputData.countryOfResidence = CountryRegionSelectedCountrycode;
            }
            else
            {
                inputData.countryOfResidence = userInfo.countryOfResidence;

            }



            // When the stored number is null and nothing was typed, the stored value is sent.
            if ((userInfo.mobileNumber != null || !updatedContactNo.Equals("|")) && !updatedContactNo.Equals(userInfo.mobileNumber))
            {
                // The flag makes the local profile take the new number only after a successful
                // response. Example: stored "+65|91234567" and the same values on screen fail the
                // test, so the stored string is sent and the flag stays false.
                inputData.mobileNumber = updatedContactNo;
                IsContactNoUpdated = true;
            }
            else
            {
                inputData.mobileNumber = userInfo.mobileNumber;
            }

            //1. Call API
            Activity.RunOnUiThread(() =>
            {
                // Posted to the UI thread and guarded by IsShowing, so a second save while the
                // loader is up does not show it twice.
                if (!progressDialog.IsShowing)
                {
                    progressDialog.Show();
                }
            });

            DalvirenResult apiResponse = await DALVIRENApplication.Current.RestService.AccountDetails(inputData, localStorage.GetUserToken(),0);

            // The local updates below mirror exactly what was sent: the picked country, the number
            // only if flagged, and the same residency answer chosen as for the request.
            if (apiResponse.IsSuccess)
            {

                // 2. Update local objeccts
                if (CountryRegionSelectedCountrycode != null && CountryRegionSelectedCountrycode.Length > 0)
                {
                    userInfo.countryOfResidence = CountryRegionSelectedCountrycode;
                }
                if (IsContactNoUpdated)
                {
                    userInfo.mobileNumber = updatedContactNo;
                }
                if (string.IsNullOrEmpty(selectionfromPopUp))
                {
                    userProfile.euResident = YesRadioButton.Checked ? YesText : NoText;
                }
                else
                {
                    userProfile.euResident = selectionfromPopUp;
                }


                // The profile is persisted first, and then UpdateProfile copies it into the
                // app-wide user object.
                await localStorage.UpdateUserProfile(userProfile);
                UpdateProfile(userProfile);
                Activity.RunOnUiThread(() =>
                {
                    if (progressDialog.IsShowing)
                    {
                        progressDialog.Dismiss();
                    }
                });
                // 3. Show sucess dialog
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
                // On failure the local profile is left as it was, and the dialog's OK button
                // leaves the screen.
                ShowFailureDialog();
            }



        }

        /// <summary>
        /// Copies the saved fields into AppSingletonHelper.Current.User.profile, setting
        /// contactNumber and mobileNumber to the same pipe-joined string, and refreshes the object
        /// under the "userInfo" key. Any exception, such as a missing user or profile, is caught
        /// and written to the console, so the success dialog still follows.
        /// </summary>
        private void UpdateProfile(UserProfile savedProfile)
        {
            try
            {
                UserInfo currentUserInfo = AppSingletonHelper.Current.User;
                currentUserInfo.profile.firstName = savedProfile?.firstName;
                currentUserInfo.profile.lastName = savedProfile?.lastName;
                currentUserInfo.profile.dob = savedProfile?.dob;
                currentUserInfo.profile.nationality = savedProfile?.nationality;
                currentUserInfo.profile.contactNumber = savedProfile?.mobileNumber;
                currentUserInfo.profile.mobileNumber = savedProfile?.mobileNumber;
                currentUserInfo.profile.countryOfResidence = savedProfile?.countryOfResidence;
                currentUserInfo.profile.companyName = savedProfile?.companyName;
                currentUserInfo.profile.companyEmailAddress = savedProfile?.companyEmailAddress;
                currentUserInfo.profile.euResident = savedProfile?.euResident;
                AppSingletonHelper.Current.RefreshObjectV1(currentUserInfo, "userInfo");

            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

        }
        /// <summary>
        /// When the stored country code has no entry, the raw code is shown and kept as the
        /// selection, so a save resends it. When an entry is found its name is shown and the
        /// selection stays null, so the save falls back to the profile's value.
        /// </summary>
        void InitializeData()
        {
            EmailIdEt.Text = userProfile.email;
            var country = DALVIRENApplication.Current.commonUtilityHelper.GetCountryDataFromCode(userProfile.countryOfResidence);
            if (country == null)
            {
                CountryValue.Text = userProfile.countryOfResidence;
                CountryRegionSelectedCountrycode = userProfile.countryOfResidence;
            }
            else
            {
                CountryValue.Text = country.name;
            }

            if (userProfile.mobileNumber != null && !userProfile.mobileNumber.Equals(""))
            {
                // Example: "+65|91234567" splits into the dial code "+65" and the number
                // "91234567". A value with no pipe yields one element, which goes to the number
                // field, while the dial code stays empty. Segments after the second are ignored.
                string[] mobileNumberDecode = userProfile.mobileNumber.Split("|");

                if (mobileNumberDecode != null && mobileNumberDecode.Length > 1)
                {
                    MobileCodeText.Text = mobileNumberDecode[0];
                    MobileNoEt.Text = mobileNumberDecode[1];
                    mobileNoCode = mobileNumberDecode[0];
                    mobileNoStr = mobileNumberDecode[1];
                }
                else if (mobileNumberDecode != null && mobileNumberDecode.Length > 0 && mobileNumberDecode.Length < 2)
                {
                    MobileNoEt.Text = mobileNumberDecode[0];
                    mobileNoStr = mobileNumberDecode[0];
                }


            }


            // Case-insensitive match; any other value, including none, clears the group, which
            // keeps Save disabled until the user picks an answer.
            if (!string.IsNullOrEmpty(userProfile.euResident) && userProfile.euResident.ToLower().Equals(YesText.ToLower()))
            {
                YesRadioButton.Checked = true;
            }
            else if (!string.IsNullOrEmpty(userProfile.euResident) && userProfile.euResident.ToLower().Equals(NoText.ToLower()))
            {
                NoRadioButton.Checked = true;
            }
            else
            {
                RadioGroupSingapore.ClearCheck();

            }
            // Attached after the initial check state is set, so setting Checked above does not
            // fire the handler.
            RadioGroupSingapore.CheckedChange += (object sender, RadioGroup.CheckedChangeEventArgs e) =>
            {
                RadioGroupSelectionChnaged();
            };
        }

        /// <summary>
        /// Turns the radio state into "Yes", "No" or "", lowercases it and compares it with the
        /// stored euResident text as stored; on any difference Save is re-evaluated.
        /// </summary>
        private void RadioGroupSelectionChnaged()
        {
            string selectionStatus = "";
            if (YesRadioButton.Checked)
            {
                selectionStatus = YesText;
            }
            else if (NoRadioButton.Checked)
            {
                selectionStatus = NoText;
            }




            if (!selectionStatus.ToLower().Equals(userProfile.euResident))
            {
                EnableSaveButton();
            }
        }

        /// <summary>
        /// Acts only while the number field has focus, so text set in code is ignored. If the
        /// number is non-empty, differs from the loaded one and a dial code is present, the
        /// combined "code|number" is checked for existence unless it equals the stored number.
        /// Otherwise the exists error is hidden. Save is re-evaluated right away and again when the
        /// check returns.
        /// </summary>
        public void AfterTextChanged(IEditable s)
        {

            if (MobileNoEt.HasFocus) //this check added for user enter number manually the screen will show the bottom tabbar that time  keyboard hided
            {

                if (!string.IsNullOrEmpty(MobileNoEt.Text) && !MobileNoEt.Text.Equals(mobileNoStr) && MobileCodeText.Text != null && !MobileCodeText.Text.Equals(""))
                {
                    string mobileNumberText = MobileCodeText.Text + "|" + MobileNoEt.Text;

                    if (!mobileNumberText.Equals(userProfile.mobileNumber))
                    {
                        CallMobileExistenceData(mobileNumberText);
                    }
                    else
                    {
                        Android.Util.Log.Info("********", "mobile no not changed dont call api ");
                    }
                }
                else
                {
                    MobileExistErrortv.Visibility = ViewStates.Gone;
                }
                EnableSaveButton();

            }


        }

        /// <summary>
        /// The other ITextWatcher callbacks are required by the interface and do nothing here.
        /// </summary>
        public void BeforeTextChanged(Java.Lang.ICharSequence s, int start, int count, int after)
        {
        }

        public void OnTextChanged(Java.Lang.ICharSequence s, int start, int before, int count)
        {
        }



        /// <summary>
        /// Called when the existence check reports the number is free; it re-evaluates Save only if
        /// the number differs from the loaded one and a dial code is present.
        /// </summary>
        private void EnableSaveButtonAfterMobileNoChnages()
        {
            if (MobileNoEt.Text != null && !MobileNoEt.Text.Equals(mobileNoStr) && MobileCodeText.Text != null && !MobileCodeText.Text.Equals(""))
            {

                EnableSaveButton();
            }

        }

        /// <summary>
        /// Decides Save availability and has two branches: one when the picked country differs from
        /// the profile and one when it does not. A visible exists error blocks every true result.
        /// Example with "+65|91234567" loaded and the country unchanged: clearing only the number
        /// leaves the dial code filled, so neither the both-empty nor the both-filled case holds,
        /// and the result is false.
        /// </summary>
        bool ValidateInput()
        {
            if (CountryRegionSelectedCountrycode != null && !CountryRegionSelectedCountrycode.Equals(userProfile.countryOfResidence))
            {
                // For China both the dial code and the number are required before the general
                // checks apply.
                if (CountryRegionSelectedCountrycode == "CN")
                {
                    if (string.IsNullOrEmpty(MobileNoEt.Text) || string.IsNullOrEmpty(MobileCodeText.Text))
                    {
                        return false;
                    }
                }

                // The number may be cleared entirely or fully filled in; having only one of the
                // two parts returns false.
                if (string.IsNullOrEmpty(MobileCodeText.Text) && string.IsNullOrEmpty(MobileNoEt.Text) && MobileExistErrortv.Visibility == ViewStates.Gone)
                {
                    return true;
                }
                else if (!string.IsNullOrEmpty(MobileCodeText.Text) && !string.IsNullOrEmpty(MobileNoEt.Text) && MobileExistErrortv.Visibility == ViewStates.Gone)
                {
                    return true;
                }
                else if (MobileCodeText.Text.Equals(mobileNoCode) && MobileNoEt.Text.Equals(mobileNoStr) && CountryRegionSelectedCountrycode.Equals(userProfile.countryOfResidence) && MobileExistErrortv.Visibility == ViewStates.Gone)
                {
                    if (YesRadioButton.Checked || NoRadioButton.Checked)
                    {
                        return true;
                    }

                }

                return false;

            }
            else
            {
                // With the country unchanged, the number must be fully cleared, or fully filled
                // and different from the loaded one, or unchanged with a residency answer chosen.
                if (string.IsNullOrEmpty(MobileCodeText.Text) && string.IsNullOrEmpty(MobileNoEt.Text) && MobileExistErrortv.Visibility == ViewStates.Gone)
                {
                    return true;

                }
                else if (!string.IsNullOrEmpty(MobileCodeText.Text) && !string.IsNullOrEmpty(MobileNoEt.Text) && (!MobileNoEt.Text.Equals(mobileNoStr) || !MobileCodeText.Text.Equals(mobileNoCode)) && MobileExistErrortv.Visibility == ViewStates.Gone)
                {
                    return true;

                }
                else if (MobileCodeText.Text.Equals(mobileNoCode) && MobileNoEt.Text.Equals(mobileNoStr) && MobileExistErrortv.Visibility == ViewStates.Gone)
                {
                    if (YesRadioButton.Checked || NoRadioButton.Checked)
                    {
                        return true;
                    }
                }
                return false;
            }


        }
        /// <summary>
        /// Both conditions must hold, one button checked and a checked id other than -1, which the
        /// group uses for no selection, before ValidateInput decides. Every path assigns Enabled,
        /// so this call can also disable Save.
        /// </summary>
        public void EnableSaveButton()
        {
            if (YesRadioButton.Checked || NoRadioButton.Checked)
            {
                if (RadioGroupSingapore.CheckedRadioButtonId != -1)
                {
                    SaveButton.Enabled = ValidateInput();
                }
                else
                {
                    SaveButton.Enabled = false;
                }
            }
            else
            {
                SaveButton.Enabled = false;
            }
        }


        /// <summary>
        /// The dialog is sized to 80% of the screen width, for example 864 px on a 1080 px screen,
        /// with wrap-content height.
        /// </summary>
        private void ShowSuccessDialog()
        {
            successDialog = new DalvirenSuccessDialog(Activity, langAccountDetails.Account_details_settings_contact_details, langAccountDetails.Genric_Success_message, BtnSuccessOkClick);
            int width = (int)(Resources.DisplayMetrics.WidthPixels * 0.80);
            successDialog.GetPopupDialog().Window.SetLayout(width, ViewGroup.LayoutParams.WrapContent);
            successDialog.ShowDialog();
        }

        private void ShowFailureDialog()
        {
            failureDialog = new DalvirenSuccessDialog(Activity, langAccountDetails.Account_details_settings_contact_details, langAccountDetails.Unexpected_error_popup_message, OnFailureOkClik);
            int width = (int)(Resources.DisplayMetrics.WidthPixels * 0.80);
            failureDialog.GetPopupDialog().Window.SetLayout(width, ViewGroup.LayoutParams.WrapContent);
            failureDialog.ShowDialog();
        }
        /// <summary>
        /// The listener is told before navigating back, so the previous screen can refresh from the
        /// updated profile.
        /// </summary>
        private void BtnSuccessOkClick(object sender, EventArgs e)
        {
            if (successDialog != null)
            {
                successDialog.HideDialog();
            }
            UpdateListsener.OnUserDataUpdated();
            OnBackClicked();
        }
        /// <summary>
        /// Failure also leaves the screen but does not notify the listener.
        /// </summary>
        private void OnFailureOkClik(object sender, EventArgs e)
        {
            if (failureDialog != null)
            {
                failureDialog.HideDialog();
            }
            OnBackClicked();
        }

        void OnBackClicked()
        {
            Activity.OnBackPressed();
        }

        void OnBackButtonClicked()
        {
            Activity.OnBackPressed();
        }

        /// <summary>
        /// Asks the service whether "code|number" is already registered. If it is, the error is
        /// shown and Save is disabled; if not, the error is hidden and Save is re-evaluated. A
        /// failed call leaves the error and Save as they were, and the error's visibility is what
        /// ValidateInput checks.
        /// </summary>
        private async void CallMobileExistenceData(string mobilenumber)
        {
            DalvirenResult existenceResponse = await DALVIRENApplication.Current.RestService.CheckUserMobileNumberExist(mobilenumber);
            if (!mobilenumber.Equals("") && existenceResponse.IsSuccess)
            {
                UserExistenceOutput userExistenceOutput = (UserExistenceOutput)JsonConvert.DeserializeObject(existenceResponse.ResponseMessage, typeof(UserExistenceOutput));

                if (userExistenceOutput.exist)
                {
                    MobileExistErrortv.Visibility = ViewStates.Visible;
                    SaveButton.Enabled = false;
                }
                else
                {
                    MobileExistErrortv.Visibility = ViewStates.Gone;
                    EnableSaveButtonAfterMobileNoChnages();
                }
            }
        }

        public override void OnStop()
        {
            base.OnStop();
        }

        /// <summary>
        /// Reapplies the status bar styling and hides the tab bar again whenever the fragment
        /// resumes.
        /// </summary>
        public override void OnResume()
        {
            ChangeStatusBarColor();
            base.OnResume();
        }

        /// <summary>
        /// Shows the GDPR residency dialog with this fragment as its callback; its Yes and No
        /// answers go straight into a save.
        /// </summary>
        public void ConfirmToGoBack()
        {
            GDPRConfirmationDialog dialog = new GDPRConfirmationDialog(Activity, langAccountDetails.Contact_details_provide_gdpr_declaration_popup,
        langAccountDetails.Create_account_are_you_eu_resident, this, langAccountDetails.Account_details_unlink_social_login_yes, langAccountDetails.Account_details_unlink_social_login_no);

            dialog.ShowDialog();
        }

        /// <summary>
        /// Saves with "Yes" whatever the radio buttons show, and that value is also written to the
        /// profile if the save succeeds.
        /// </summary>
        public void GdprYesClick()
        {
            CallUpdateMemeberInformationApi(userProfile, YesText);
        }

        /// <summary>
        /// Same as GdprYesClick, but forces "No".
        /// </summary>
        public void GdprNoClick()
        {
            CallUpdateMemeberInformationApi(userProfile, NoText);
        }
    }
}
