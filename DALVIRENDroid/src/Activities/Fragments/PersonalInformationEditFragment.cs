/*
 * Lets the signed-in user edit their first name, last name and date of birth, and ask to delete
 * their account, from a fragment shown inside DashboardActivity. OnCreateView loads the stored
 * profile and localized text, finds the views, fills them and wires their events. Names and birth
 * date are locked once they already hold values. Typing and date picks run ValidateInput, which
 * enables Save only for certain combinations of changes. Save sends the merged profile to the REST
 * service and, on success, writes it to local storage and to the app-wide user object before a
 * result dialog detaches the fragment. Deletion needs a checkbox tick and a confirmation, and a
 * successful call logs the user out only when no current reservation exists.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Graphics.Drawables;
using Android.Icu.Text;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Core.Models.CopyWriteModels;
using DALVIREN.Core.ViewModels.ReservationModule;
using DALVIREN.Droid.CustomRenderers;
using DALVIREN.Droid.LocalStorage;
using DALVIREN.Droid.PlatformHelper.DALVIRENAnalytics;
using Java.Util;
using Newtonsoft.Json;
using Refractored.Controls;
using Color = Android.Graphics.Color;
using Exception = System.Exception;

namespace DALVIREN.Droid.Activities.Fragments
{
    public class PersonalInformationEditFragment : Android.Support.V4.App.Fragment, Android.Text.ITextWatcher
    {
        /// <summary>
        /// Shared storage instance; OnCreateView sets it and reads the profile and user token
        /// through it.
        /// </summary>
        private LocalStorageUtility localStorage;
        /// <summary>
        /// Profile as loaded from local storage; it is the baseline ValidateInput compares against,
        /// and it is updated in place after a successful save.
        /// </summary>
        private UserProfile userProfile;
        private DalvirenCustomButton SaveButton;
        private Spinner SalutationSpinner;
        private DalvirenCustomTextView NationalityTextView;
        private DalvirenCustomEditText FirstNameEt;
        private DalvirenCustomEditText LastNameEt;
        private DalvirenCustomTextView BirthDateEt;
        private ImageView BackButton;
        private DalvirenCustomTextView Title_textView;
        /// <summary>
        /// Country code returned by the country picker; while null or empty, the save request and
        /// the stored profile keep the existing nationality.
        /// </summary>
        private string NationalitySelectedCountrycode;
        private LangAccountDetails langAccountDetails;
        private DalvirenCustomTextView SalutationTextView;
        private DalvirenCustomTextView FirstNameTv;
        private DalvirenCustomTextView LastNameTv;
        private DalvirenCustomTextView BirthDateTextView;
        private DalvirenCustomTextView NationalityTextLabel;
        private DalvirenCustomTextView DeactivateLabel;
        private DalvirenCustomTextView DeactivateValue;
        private DalvirenCustomTextView LabelCheckboxDeactivate;
        private AlertDialog progressDialog;
        UpdateProfileData UpdateListsener;
        DalvirenSuccessDialog successDialog;
        DalvirenSuccessDialog failureDialog;
        DalvirenDeactivateDialog deactivateDialog;
        private CheckBox DeactivateCheckbox;
        /// <summary>
        /// When true, OnStop shows the tab bar again and the success OK handler skips the listener
        /// callback.
        /// </summary>
        private bool IsFromWelcomeScreen;
        /// <summary>
        /// Set only when both stored names are empty, so the name fields are editable; after a
        /// successful save it triggers a refresh of the BookFragment.
        /// </summary>
        private bool UpdateWelcomeName;
        /// <summary>
        /// Birth date in yyyy-MM-dd form, empty until the user picks one; when set it replaces the
        /// stored dob in the request and the profile.
        /// </summary>
        private string SelectedDateOfBirth;
        /// <summary>
        /// Created on the first birth-date tap and reused after that, so later taps only move its
        /// selected date.
        /// </summary>
        private DatePickerDialog dialog;
        private int SelectedYear;
        /// <summary>
        /// Zero-based month, as DatePicker and Java Calendar expect: 0 is January and 11 is
        /// December.
        /// </summary>
        private int SelectedMonth;
        private int SelectedDay;


        /// <summary>
        /// Keeps the listener notified after a successful save and the flag that changes what
        /// happens on stop and on success OK.
        /// </summary>
        public PersonalInformationEditFragment(UpdateProfileData updateDataListeners,bool isFromWelcomeScreen)
        {
            UpdateListsener = updateDataListeners;
            IsFromWelcomeScreen = isFromWelcomeScreen;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Inflated with no parent, so the layout's root parameters come from whatever hosts
            // the view.
            var mView = inflater.Inflate(Resource.Layout.personal_info_edit_layout, null);
            localStorage = LocalStorageUtility.GetInstance();
            userProfile = localStorage.GetuserProfile();
            // The cast relies on getLanguageData returning an object of the same type as the
            // template passed in.
            langAccountDetails = (LangAccountDetails)DALVIRENApplication.Current.LanguageHelper.getLanguageData(new LangAccountDetails());
            AdobeAnalytics.GetInstance().TrackScreen(AdobeAnalytics.ScreenNames.PersonalInfoScreen);
            ChangeStatusBarColor();
            // InitializeViews reads userProfile and langAccountDetails, so the two loads above
            // must run first.
            InitializeViews(mView);
            // The text watchers are already attached, so filling the names here fires
            // OnTextChanged; InitializeData then switches Save off again at its end.
            InitializeData();
            InitializeEvents();
            // Keeps the soft keyboard closed when the screen opens.
            Activity.Window.SetSoftInputMode(SoftInput.StateHidden);
            SetCopyRightLanguage();
            // Runs after SetCopyRightLanguage and writes the same text again, adding the greyed
            // colour that shows the delete link as inactive.
            SetDeactivateSpannbleText();
            CompanyRepAccountDetails();

            return mView;
        }

        /// <summary>
        /// Hides all four delete-account controls for company representatives, so those users never
        /// reach the deactivate flow; other users keep the defaults from the layout.
        /// </summary>
        public void CompanyRepAccountDetails()
        {
            //Company details 
            if (userProfile.IsCompanyRepresentative)
            {
                DeactivateLabel.Visibility = ViewStates.Gone;
                DeactivateValue.Visibility = ViewStates.Gone;
                DeactivateCheckbox.Visibility = ViewStates.Gone;
                LabelCheckboxDeactivate.Visibility = ViewStates.Gone;
            }
        }

        private void ChangeStatusBarColor()
        {
            // The window calls below exist only from Lollipop on; on older versions the status bar
            // and the tab bar are left as they are.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
            {
                Activity.Window.ClearFlags(WindowManagerFlags.TranslucentStatus);
                Activity.Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
                // Replaces all system UI flags with LightStatusBar alone, which asks for dark
                // status-bar icons on the olive background.
                Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LightStatusBar;
                Activity.Window.SetStatusBarColor(new Color(Activity.GetColor(Resource.Color.olive)));
                // This is a direct cast, so the host must be DashboardActivity; the
                // null-conditional call below only guards against a null activity.
                DashboardActivity dashboardActivity = (DashboardActivity)Activity;
                dashboardActivity?.HideTabBar();

            }
        }


        public override void OnResume()
        {
            // Runs again on resume because other screens can change the window flags and the tab
            // bar while this fragment is in the background.
            ChangeStatusBarColor();
            base.OnResume();
        }

        /// <summary>
        /// Puts localized labels on every static view; langAccountDetails must already be loaded.
        /// </summary>
        void SetCopyRightLanguage()
        {
            SaveButton.Text = langAccountDetails.Account_details_contact_details_save;
            Title_textView.Text = langAccountDetails.Account_details_settings_personal_information;
            FirstNameTv.Text = langAccountDetails.Account_details_personal_information_first_name;
            LastNameTv.Text = langAccountDetails.Account_details_personal_information_last_name;
            BirthDateTextView.Text = langAccountDetails.Account_details_personal_information_date_of_birth;
            NationalityTextLabel.Text = langAccountDetails.Account_details_personal_information_nationality;
            DeactivateLabel.Text = langAccountDetails.Account_details_personal_information_delete_account;
            LabelCheckboxDeactivate.Text = langAccountDetails.Account_details_delete_account_notice;
            DeactivateValue.Text = langAccountDetails.Personal_info_delete_my_account;
        }



        void InitializeViews(Android.Views.View view)
        {

            SaveButton = view.FindViewById<DalvirenCustomButton>(Resource.Id.SaveButton);
            FirstNameEt = view.FindViewById<DalvirenCustomEditText>(Resource.Id.FirstNameEt);
            LastNameEt = view.FindViewById<DalvirenCustomEditText>(Resource.Id.LastNameEt);
            BirthDateEt = view.FindViewById<DalvirenCustomTextView>(Resource.Id.BirthDateEt);
            NationalityTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.NationalityTextView);
            BackButton = view.FindViewById<ImageView>(Resource.Id.backImageView);
            Title_textView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.Title_textView);
            FirstNameTv = view.FindViewById<DalvirenCustomTextView>(Resource.Id.FirstNameTv);
            LastNameTv = view.FindViewById<DalvirenCustomTextView>(Resource.Id.LastNameTv);
            BirthDateTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.BirthDateTextView);
            NationalityTextLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.NationalityTextLabel);
            DeactivateLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.DeactivateLabel);
            DeactivateValue = view.FindViewById<DalvirenCustomTextView>(Resource.Id.DeactivateValue);
            LabelCheckboxDeactivate = view.FindViewById<DalvirenCustomTextView>(Resource.Id.LabelCheckboxDeactivate);
            DeactivateCheckbox = view.FindViewById<CheckBox>(Resource.Id.DeactivateCheckBox);
            //Hide Nationality 
            NationalityTextLabel.Visibility = ViewStates.Gone;
            NationalityTextView.Visibility = ViewStates.Gone;
            //Loading Progress
            AlertDialog.Builder builder = new AlertDialog.Builder(Activity);
            // A non-cancelable dialog keeps the user from dismissing the spinner while a request
            // is running.
            builder.SetCancelable(false); // if you want user to wait for some process to finish,
            builder.SetView(Resource.Layout.load_progress_layout);
            progressDialog = builder.Create();
            // A transparent window background leaves only the progress layout itself visible.
            progressDialog.Window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));

            // The delete link starts disabled; only DeactivateCheckboxChangedListener turns it on.
            DeactivateValue.Enabled = false;
            // Both name fields report each keystroke to this fragment's OnTextChanged, which
            // re-runs ValidateInput.
            FirstNameEt.AddTextChangedListener(this);
            LastNameEt.AddTextChangedListener(this);

            // A single non-empty name is enough to lock both fields, which also get the plain
            // rounded_box background instead of the editable one.
            if (!string.IsNullOrEmpty(userProfile.firstName) || !string.IsNullOrEmpty(userProfile.lastName))
            {
                FirstNameEt.Enabled = false;
                FirstNameEt.Clickable = false;
                FirstNameEt.Focusable = false;
                FirstNameEt.Background = Activity.GetDrawable(Resource.Drawable.rounded_box);
                LastNameEt.Enabled = false;
                LastNameEt.Clickable = false;
                LastNameEt.Focusable = false;
                LastNameEt.Background = Activity.GetDrawable(Resource.Drawable.rounded_box);
            }
            else
            {
                // Both names are empty, so the user is setting a name for the first time; this
                // flag later refreshes the BookFragment after a save.
                UpdateWelcomeName = true;
                FirstNameEt.Clickable = true;
                FirstNameEt.Enabled = true;
                FirstNameEt.Focusable = true;
                FirstNameEt.Background = Activity.GetDrawable(Resource.Drawable.rounded_box_default_new);
                LastNameEt.Clickable = true;
                LastNameEt.Enabled = true;
                LastNameEt.Focusable = true;
                LastNameEt.Background = Activity.GetDrawable(Resource.Drawable.rounded_box_default_new);
            }
            // The birth date can be picked only while the stored BirthDate is empty; once it is
            // set, the field is disabled.
            if (string.IsNullOrEmpty(userProfile.BirthDate))
            {
                BirthDateEt.Clickable = true;
                BirthDateEt.Background = Activity.GetDrawable(Resource.Drawable.rounded_box_default_new);
            }
            else
            {
                BirthDateEt.Enabled = false;
                BirthDateEt.Clickable = false;
                BirthDateEt.Background = Activity.GetDrawable(Resource.Drawable.rounded_box);
            }
        }

        private void InitializeEvents()
        {
            BackButton.Clickable = true;
            BackButton.Click += delegate { OnBackClicked(); };
            // Until the checkbox is ticked, the click handler below does not run because the view
            // is not clickable.
            DeactivateValue.Clickable = false;
            DeactivateValue.Click += delegate { DeactivateOnClick(); };
            DeactivateCheckbox.CheckedChange += delegate { DeactivateCheckboxChangedListener(); };
            
            BirthDateEt.Click += (sender, e) =>
            {
                // The picker's default is day 1 of the current month, 18 years back; for example,
                // if the current month is June of year Y, it opens at 1 June of Y−18.
                var currentDate = DateTime.Today;
                Calendar c = Calendar.GetInstance(LocalStorageUtility.CurrentLocacle);
                if (dialog == null)
                {
                    // DatePicker months are zero-based, so the .NET month (1 to 12) is reduced by
                    // one.
                    dialog = new DatePickerDialog(Activity, Resource.Style.DialogTheme, OnDateSet, currentDate.Year - 18, currentDate.Month - 1, 1);
                    // Sets the latest selectable day to 31 December of the year 18 years back,
                    // where month 11 is December in Java Calendar, so later dates in that year
                    // cannot be picked either.
                    c.Add(CalendarField.Year, -18);
                    c.Set(CalendarField.Date, 31);
                    c.Set(CalendarField.Month, 11);
                    dialog.DatePicker.MaxDate = c.TimeInMillis;
                }
                else
                {
                    // If nothing has been picked yet, the dialog goes back to the same default
                    // date; otherwise it reopens on the last selection.
                    if (string.IsNullOrEmpty(SelectedDateOfBirth))
                    {
                        SelectedYear = currentDate.Year - 18;
                        SelectedMonth = currentDate.Month - 1;
                        SelectedDay = 1;
                    }
                    dialog.UpdateDate(SelectedYear, SelectedMonth , SelectedDay);
                }
                dialog.Show();
            };

        }

        /// <summary>
        /// Stores the pick, shows it as dd/MM/yyyy and keeps a yyyy-MM-dd copy for the server, then
        /// re-runs ValidateInput so Save can turn on.
        /// </summary>
        private void OnDateSet(object sender, DatePickerDialog.DateSetEventArgs e)
        {
            var dateFormat = new SimpleDateFormat("dd/MM/yyyy", LocalStorageUtility.CurrentLocacle);
            var serverDateFormat = new SimpleDateFormat("yyyy-MM-dd", LocalStorageUtility.CurrentLocacle);

            DatePicker view = (DatePicker)sender;
            SelectedYear = view.Year;
            SelectedMonth = view.Month;
            SelectedDay = view.DayOfMonth;

            // GlobalCalendar comes from LocalStorageUtility and may be used elsewhere; Set changes
            // only year, month and day and leaves its time-of-day fields as they were.
            Calendar userAge = LocalStorageUtility.GlobalCalendar;
            // SelectedMonth is already zero-based here, so it goes straight into Calendar.Set with
            // no adjustment.
            userAge.Set(SelectedYear, SelectedMonth, SelectedDay);

            var DisplayFormatedDate = dateFormat.Format(userAge.Time);
            var ServerFormatedDate = serverDateFormat.Format(userAge.Time);
            BirthDateEt.Text =  DisplayFormatedDate.ToString();
            SelectedDateOfBirth = ServerFormatedDate.ToString();
            ValidateInput();

        }

        private void DeactivateCheckboxChangedListener()
        {
            // Ticking enables the link and gives it a stronger colour; unticking makes it
            // unclickable again and restores the grey used in SetDeactivateSpannbleText.
            if (DeactivateCheckbox.Checked)
            {
                DeactivateValue.Enabled = true;
                DeactivateValue.Clickable = true;
                DeactivateValue.SetTextColor(Color.ParseColor("#87674F"));
                DeactivateValue.ContentDescription = langAccountDetails.Personal_info_delete_my_account + "Disabled";
            }
            else
            {
                DeactivateValue.Clickable = false;
                DeactivateValue.SetTextColor(Color.ParseColor("#cfc0b4"));
                DeactivateValue.ContentDescription = langAccountDetails.Personal_info_delete_my_account;
            }
        }

        void SetDeactivateSpannbleText()
        {
            DeactivateValue.Text = langAccountDetails.Personal_info_delete_my_account;
            DeactivateValue.SetTextColor(Color.ParseColor("#cfc0b4"));
        }
        /// <summary>
        /// Gets the position of a salutation by comparing each UserSalutations key with the target,
        /// ignoring case and with dots removed from the target; for example, "Mr." becomes "mr" and
        /// matches a key "MR". It expects the spinner to hold that same list in the same order and
        /// returns 0 when nothing matches.
        /// </summary>
        private int GetIndex(Spinner spinner, string myString)
        {
            for (int i = 0; i < spinner.Count; i++)
            {
                SalutationModel salutationItem = langAccountDetails.UserSalutations()[i];
                if (salutationItem.Key.ToLower().Equals(myString.ToLower().Replace(".","")))
                {
                    return i;
                }
            }
            return 0;
        }
        void InitializeData()
        {
            FirstNameEt.Text = userProfile.firstName;
            LastNameEt.Text = userProfile.lastName;
            // Shows the stored dob as "dd MMM yyyy" first; SetBirthDate then replaces it when
            // BirthDate parses.
            BirthDateEt.Text = CommonUtility.GetFormattedDate(userProfile.dob, "dd MMM yyyy");
            SetBirthDate(userProfile.BirthDate);
            // If the stored nationality code has no country entry, the raw code is shown instead.
            CountryData countryData = DALVIRENApplication.Current.commonUtilityHelper.GetCountryDataFromCode(userProfile.nationality);
            if (countryData != null)
            {
                NationalityTextView.Text = countryData.name;
            }
            else
            {
                NationalityTextView.Text = userProfile.nationality;
            }
            NationalityTextView.Clickable = true;
            NationalityTextView.Click += delegate { OpenCountryListActivity("Nationality", NationalityTextView.Text); };
            SaveButton.Click += delegate { SaveButtonClick(); };
            // Disabled last, so the OnTextChanged calls fired while the names were filled in
            // cannot leave Save enabled at the start.
            SaveButton.Enabled = false;
        }

        /// <summary>
        /// Reads a "dd MMM yyyy" string in the current locale and shows it as dd/MM/yyyy. Any
        /// exception, such as a parse failure, is only logged, and the field keeps its earlier
        /// text.
        /// </summary>
        private void SetBirthDate(string date)
        {
            try
            {
                var dateFormat = new SimpleDateFormat("dd MMM yyyy", LocalStorageUtility.CurrentLocacle);
                var serverdateFormat = new SimpleDateFormat("dd/MM/yyyy", LocalStorageUtility.CurrentLocacle);
                Java.Util.Date dateins = dateFormat.Parse(date);
                var formatedDate = serverdateFormat.Format(dateins.Time);
                BirthDateEt.Text = formatedDate;
            }
            catch (System.Exception ex)
            {
                CommonUtility.ReportLog(ex, this.GetType()?.Name);
            }
        }

        /// <summary>
        /// Trace of the cases: both names non-empty and both different from the profile enables
        /// Save; either name empty disables it; both names unchanged with a picked date enables it.
        /// Anything else disables it, including a change to only one name, even with a picked date.
        /// </summary>
        private void ValidateInput()
        {
            //Eneble the save button only when there is a change when compared to original data

            if (!string.IsNullOrEmpty(FirstNameEt.Text) && !FirstNameEt.Text.Equals(userProfile.firstName) &&
                    !string.IsNullOrEmpty(LastNameEt.Text) && !LastNameEt.Text.Equals(userProfile.lastName))
            {
                EnableSaveButton(true);
            }
            else if (string.IsNullOrEmpty(FirstNameEt.Text) || FirstNameEt.Text.Length == 0 || string.IsNullOrEmpty(LastNameEt.Text) || LastNameEt.Text.Length == 0)
            {
                EnableSaveButton(false);
            }
            else if (!string.IsNullOrEmpty(FirstNameEt.Text) && FirstNameEt.Text.Equals(userProfile.firstName) &&
                    !string.IsNullOrEmpty(LastNameEt.Text) && LastNameEt.Text.Equals(userProfile.lastName) && !string.IsNullOrEmpty(SelectedDateOfBirth))
            {
                EnableSaveButton(true);
            }
            else
            {
                EnableSaveButton(false);
            }
        }

        public void EnableSaveButton(bool enable)
        {
            SaveButton.Enabled = enable;
        }

        public void AfterTextChanged(IEditable s)
        {
        }

        public void BeforeTextChanged(Java.Lang.ICharSequence s, int start, int count, int after)
        {
        }

        /// <summary>
        /// The only watcher callback in use; every keystroke in either name field re-checks whether
        /// Save may be enabled.
        /// </summary>
        public void OnTextChanged(Java.Lang.ICharSequence s, int start, int before, int count)
        {
            ValidateInput();
        }
        private void SaveButtonClick()
        {
            // The task is not awaited, so the click handler returns at once while the request
            // keeps running.
            CallUpdateMemeberInformationApi(userProfile);
        }
        /// <summary>
        /// The request takes most fields from the stored profile, the names from the edit fields,
        /// and the birth date and nationality from the user's picks when there are any.
        /// </summary>
        private async Task CallUpdateMemeberInformationApi(UserProfile userInfo)
        {
            var model = new AccountDetailsIntput
            {
                memberId = userProfile.memberId,
                displayName = userInfo.displayName,
                dateOfBirth = string.IsNullOrEmpty(SelectedDateOfBirth)? userInfo.dob: SelectedDateOfBirth,
                mobileNumber = userInfo.mobileNumber,
                countryOfResidence = userInfo.countryOfResidence,
                companyName = userInfo.companyName,
                companyEmailAddress = userInfo.companyEmailAddress,
                euResident = userInfo.euResident,
                firstName = FirstNameEt.Text,
                lastName = LastNameEt.Text,
            };

            if (NationalitySelectedCountrycode != null && NationalitySelectedCountrycode.Length > 0)
            {
                model.nationality = NationalitySelectedCountrycode;
            }
            else
            {
                model.nationality = userInfo.nationality;
            }
            
            // The progress dialog is shown on the UI thread, and the IsShowing check stops a
            // second Show call while it is already visible.
            Activity.RunOnUiThread(() =>
            {
                if(!progressDialog.IsShowing)
                {
                    progressDialog.Show();
                }
            });
            // The stored user token is sent as the credential for the update call.
            DalvirenResult result = await DALVIRENApplication.Current.RestService.AccountDetails(model, localStorage.GetUserToken());

            if (result.IsSuccess)
            {
                // After success, the local profile gets the same values that were sent, so it
                // matches the server before it is saved.
                userProfile.firstName = FirstNameEt.Text;
                userProfile.lastName = LastNameEt.Text;
                if (NationalitySelectedCountrycode != null && NationalitySelectedCountrycode.Length > 0)
                {
                    userProfile.nationality = NationalitySelectedCountrycode;
                }
                else
                {
                    userProfile.nationality = userInfo.nationality;
                }
                if (!string.IsNullOrEmpty(SelectedDateOfBirth))
                {
                    userProfile.dob = SelectedDateOfBirth;
                }
                // Persisted before UpdateProfile, so local storage and the app-wide user object
                // end up with the same values.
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
                if (UpdateWelcomeName)
                {
                    // Only the first BookFragment found is refreshed, so its text can pick up the
                    // newly set name.
                    var fragments = Activity.SupportFragmentManager.Fragments;
                    int count = (int) fragments?.Count;
                    for (var fragmentNumber = 0; fragmentNumber < count; fragmentNumber++)
                    {
                        if (fragments[fragmentNumber] is BookFragment)
                        {
                            var fragment = (BookFragment)fragments[fragmentNumber];
                            fragment?.SetCopyRightLanguage();
                            fragment?.ComeBackFromBuyPoints();
                            break;
                        }
                    }
                }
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
        /// Copies the saved fields into AppSingletonHelper's user and hands it back under the
        /// "userInfo" key. Both contactNumber and mobileNumber take mobileNumber, and any exception
        /// is only written to the console.
        /// </summary>
        private void UpdateProfile(UserProfile savedProfile)
        {
            try
            {
                var User = AppSingletonHelper.Current.User;
                User.profile.firstName = savedProfile?.firstName;
                User.profile.lastName = savedProfile?.lastName;
                User.profile.dob = savedProfile?.dob;
                User.profile.nationality = savedProfile?.nationality;
                User.profile.contactNumber = savedProfile?.mobileNumber;
                User.profile.mobileNumber = savedProfile?.mobileNumber;
                User.profile.countryOfResidence = savedProfile?.countryOfResidence;
                User.profile.companyName = savedProfile?.companyName;
                User.profile.companyEmailAddress = savedProfile?.companyEmailAddress;
                User.profile.euResident = savedProfile?.euResident;
                AppSingletonHelper.Current.RefreshObjectV1(User, "userInfo");
            }
            catch (System.Exception e)
            {
                System.Console.WriteLine(e.Message);
            }

        }

        private void ShowSuccessDialog()
        {
            // BtnSuccessOkClick is the OK handler; it notifies the listener when needed and closes
            // this screen.
            successDialog = new DalvirenSuccessDialog(Activity, langAccountDetails.Account_details_settings_personal_information, langAccountDetails.Genric_Success_message, BtnSuccessOkClick);
            // The dialog is 80% of the screen width, and its height wraps its content.
            int width = (int)(Resources.DisplayMetrics.WidthPixels * 0.8);
            successDialog.GetPopupDialog().Window.SetLayout(width, ViewGroup.LayoutParams.WrapContent);
            successDialog.ShowDialog();
        }

        private void ShowFailureDialog()
        {
            failureDialog = new DalvirenSuccessDialog(Activity, langAccountDetails.Account_details_settings_personal_information, langAccountDetails.Unexpected_error_popup_message, OnFailureOkClik);
            // Same sizing as the success dialog: for a 1080-pixel-wide screen, the width is 864
            // pixels.
            int width = (int)(Resources.DisplayMetrics.WidthPixels * 0.8);
            failureDialog.GetPopupDialog().Window.SetLayout(width, ViewGroup.LayoutParams.WrapContent);
            failureDialog.ShowDialog();
        }

        private void BtnSuccessOkClick(object sender, EventArgs e)
        {
            if (successDialog != null)
            {
                successDialog.HideDialog();
            }

            // Coming from the welcome screen, the listener is not notified; the fragment is closed
            // either way.
            if (IsFromWelcomeScreen == false)
            {
                UpdateListsener.OnUserDataUpdated();
            }
            OnBackClicked();
        }

        /// <summary>
        /// Shared by the save failure dialog and the deactivate error dialog, so both close the
        /// dialog and then leave this screen.
        /// </summary>
        private void OnFailureOkClik(object sender, EventArgs e)
        {
            if (failureDialog != null)
            {
                failureDialog.HideDialog();
            }

            OnBackClicked();

        }

        /// <summary>
        /// Detach removes the fragment's view in a new transaction, but the fragment stays
        /// registered with the manager.
        /// </summary>
        private void OnBackClicked()
        {
            var fragmentTransaction = Activity.SupportFragmentManager.BeginTransaction();
            fragmentTransaction.Detach(this);
            fragmentTransaction.Commit();
        }

        public override void OnStop()
        {
            // Only the welcome-screen path restores the tab bar that ChangeStatusBarColor hid.
            if (IsFromWelcomeScreen)
            {
                var dashboardActivity = (DashboardActivity)Activity;
                dashboardActivity?.ShowTabBar();
            }

            base.OnStop();

        }


        private void OpenCountryListActivity(string typeOfInput,string selectedText)
        {
            // The target type is given to an Intent, so it is started as an activity and its
            // result comes back through OnActivityResult.
            Android.Content.Intent intent = new Android.Content.Intent(Activity, typeof(CountrySearchFragment));
            intent.PutExtra("TypeOfInput", typeOfInput);
            intent.PutExtra("SelectedText", selectedText);
            // OnActivityResult checks the result code and the TypeOfInput extra, not this request
            // code.
            this.StartActivityForResult(intent, 3005);

        }

        void DeactivateOnClick()
        {
           
            var message = langAccountDetails.Account_details_delete_account_delete_account_message;
            // With a current reservation, the dialog explains that the account cannot be deleted,
            // but its confirm action is still CallDeactivateApi.
            if (ReservationManager.GetInstance().IsCurrentReservationsAvilable())
            {
                message = langAccountDetails.Account_details_unable_to_delete_account_existing_booking_message;
               
            }
            deactivateDialog = new DalvirenDeactivateDialog(Activity, langAccountDetails.Account_details_delete_account_are_you_sure_message,
               message, CallDeactivateApi);
            deactivateDialog.ShowDialog();
           
        }

       /// <summary>
       /// Runs when the delete is confirmed: it hides the prompt, shows progress and sends only the
       /// member id. On success it dismisses progress, and if no current reservation exists it
       /// finishes the activity and logs out. Otherwise it shows an error dialog whose OK closes
       /// this screen.
       /// </summary>
       public async void CallDeactivateApi(object sender, EventArgs e)
        {
            deactivateDialog.HideDialog();
            Activity.RunOnUiThread(() =>
              {
                  if (!progressDialog.IsShowing)
                    progressDialog.Show();
              });
            var model = new DeactivateAccount
            {
                memberId = userProfile.memberId,
            };
            DalvirenResult result = await DALVIRENApplication.Current.RestService.DeactivateAccount(model, localStorage.GetUserToken());
            if (result.IsSuccess)
            {
                GuestAnalytics.GetAnalyticsInstance().TrackGenericCTAScreen("Deactivate my account", AdobeAnalytics.ScreenNames.PersonalInfoScreen);
                Activity.RunOnUiThread(() =>
                {
                    if (progressDialog.IsShowing)
                        progressDialog.Dismiss();
                });
                // After a successful call, the app finishes and logs out only when no current
                // reservation remains; otherwise the user stays on this screen.
                if(!ReservationManager.GetInstance().IsCurrentReservationsAvilable())
                {
                    Activity.RunOnUiThread(() =>
                    {
                        this.Activity.Finish();
                        DALVIRENApplication.Current.LogoutApplication(false);
                    });
                }
            }
            else
            {
                // The localized message is the fallback when the error text is empty, does not
                // parse as JSON, or has no ErrorMessage field.
                var ErrorTittle =  langAccountDetails.Account_details_delete_account_error_message;
                if (!String.IsNullOrEmpty(result.ErrorMessage))
                {
                    // Expects the error text to be JSON. Non-JSON text keeps the localized default.
                    try
                    {
                        var apiErrorMesssage = JsonConvert.DeserializeObject<ApiErrorResponse>(result.ErrorMessage);
                        ErrorTittle = !String.IsNullOrEmpty(apiErrorMesssage?.ErrorMessage) ?
                           apiErrorMesssage?.ErrorMessage : langAccountDetails.Account_details_delete_account_error_message;
                    }
                    catch (JsonException ex)
                    {
                        // Only JsonException is caught; a parse failure is logged and the
                        // localized message stays.
                        CommonUtility.ReportLog(ex, this.GetType()?.Name);
                    }
                }
                Activity.RunOnUiThread(() =>
                {
                    if (progressDialog.IsShowing)
                        progressDialog.Dismiss();
                });
                ShowResponseDialog(langAccountDetails.Account_details_unable_to_delete_account_title, ErrorTittle);
            }
        }

        /// <summary>
        /// Unlike the save dialogs, this one keeps its default size, and its OK button closes this
        /// screen through OnFailureOkClik.
        /// </summary>
        private void ShowResponseDialog(string title,string text)
        {
            failureDialog = new DalvirenSuccessDialog(Activity, title, text, OnFailureOkClik);
            failureDialog.ShowDialog();
        }

        public override void OnActivityResult(int requestCode, int resultCode, Android.Content.Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // A cancelled picker returns a result code other than Ok, and then nothing changes.
            if (resultCode == (int)Result.Ok)
            {
                var TypeOfInput = data.GetStringExtra("TypeOfInput");
                var SelectedCountryname = data.GetStringExtra("SELECTEDCOUNTRYNAME");
                var SelectedCountrycode = data.GetStringExtra("SELECTEDCOUNTRYCODE");
                var SelectedCountryDialCode = data.GetStringExtra("SELECTEDCOUNTRYDIALCODE");

                if (TypeOfInput.Equals("Nationality"))
                {
                    NationalityTextView.Text = SelectedCountryname;
                    NationalitySelectedCountrycode = SelectedCountrycode;
                    // Compares the picked country's name with the stored nationality code, so any
                    // pick whose name differs from that code enables Save, bypassing
                    // ValidateInput.
                    if (!SelectedCountryname.Equals(userProfile.nationality))
                    {
                        EnableSaveButton(true);
                    }
                }
            }
        }
    }
}
