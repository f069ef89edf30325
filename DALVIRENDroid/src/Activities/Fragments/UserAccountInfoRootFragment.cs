/*
 * Shows the signed-in member's account details screen using locally stored profile and preference
 * data with localized labels, and lets the user open edit screens, toggle marketing consent and
 * log out. OnCreateView loads the profile, preferences and language text from local storage. It
 * then finds the views, fills the values, wires the clicks, sets the labels and hides company
 * details for company representatives, in that order. Edit screens receive this fragment as their
 * UpdateProfileData callback; OnUserDataUpdated rereads the profile, refills the views and sets a
 * flag that OnStop uses to ask the IUpdateAccountFragment listener to refresh user info. The
 * consent checkbox changes the shared offers list and sends it to the server as a preference
 * update.
 */
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.ViewModels;
using DALVIREN.Core.ViewModels.AccountModule;
using DALVIREN.Droid.LocalStorage;
using DALVIREN.Droid.PlatformHelper;
using DALVIREN.Droid.PlatformHelper.DALVIRENAnalytics;
using System;
using Android.Provider;
using static Android.App.ActionBar;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Core.Models.CopyWriteModels;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Graphics.Drawables;
using View = Android.Views.View;
using TextView = Android.Widget.TextView;
using DALVIREN.Droid.CustomRenderers;
using static DALVIREN.Droid.PlatformHelper.DALVIRENAnalytics.GuestAnalytics;
using DALVIREN.Droid.AndroidHelpers;

namespace DALVIREN.Droid.Activities.Fragments
{
    /// <summary>
    /// Implements UpdateProfileData through OnUserDataUpdated; the personal, company and contact
    /// edit fragments are each given this instance when they are opened.
    /// </summary>
    public class UserAccountInfoRootFragment : Android.Support.V4.App.Fragment, UpdateProfileData
    {
        ImageView BackButton;
        DalvirenCustomTextView SalutationLabel, SalutationValue, FirstNameLabel, FirstNameValue, LastNameLabel, LastNameValue, DOBLabel, DobValue, ContactNoLabel, ContactNoValue, EmailLabel, EmailValue, CountryLabel, CountryValue,
               CompanyNameLabel, CompanyNameValue, CompanyEmailLabel, CompanyEmailValue, SocailAccountTextView, PurchaseDalvirenPointsTitle, PurchaseDalvirenPointsValue, PurchaseDalvirenPointsLabel, LogoutLabel, MarketingConsentTV, Title_textView;
        LocalStorageUtility localStorage;
        DalvirenCustomTextView PersonalTitleTextView, CompanyTitleTextView, ContactTitleTextView, ChangePasswordTextView, VersionNumberTextView;
        UserProfile userProfile;
        LangAccountDetails langAccountDetails;
        /// <summary>
        /// Notified in OnStop. It may be null, and OnStop checks for that before every call on it.
        /// </summary>
        IUpdateAccountFragment updateListener;
         /// <summary>
         /// Set by OnUserDataUpdated and never cleared in this class, so once an update is
         /// reported, every later OnStop of this instance calls UpdateUserInfo.
         /// </summary>
         bool IsUserDataUpdated;
        LinearLayout LogoutLinearLayout, PurchaseLinearLayout, CompanyDetailsLinearLayout, MarketingConsentLL;

        /// <summary>
        /// The listener is stored as given, null included.
        /// </summary>
        public UserAccountInfoRootFragment(IUpdateAccountFragment listener)
        {
            this.updateListener = listener;
        }
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        CheckBox MarketingCheckBox;
        Preference StoredPref;
        AccountPreference acountPrefrence;
        /// <summary>
        /// Same list instance as StoredPref.offers, so checkbox changes also alter the in-memory
        /// Preference object that UpdateSwitchData reads.
        /// </summary>
        List<string> offers;
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Inflated with a null root, so layout parameters on the layout's root element are not
            // resolved against a parent.
            var view = inflater.Inflate(Resource.Layout.user_account_info_detail_fragment, null);
            localStorage = LocalStorageUtility.GetInstance();
            this.userProfile = localStorage.GetuserProfile();
            this.StoredPref = localStorage.GetUserPreference();
            this.acountPrefrence = localStorage.GetUserAccountPreference();
            // StoredPref may be null here, as UpdateSwitchData also allows; offers then stays
            // null.
            this.offers = StoredPref?.offers;
            // Must be loaded before InitializeData, which reads the points labels from it.
            this.langAccountDetails = (LangAccountDetails)DALVIRENApplication.Current.LanguageHelper.
                            getLanguageData(new LangAccountDetails());
            AdobeAnalytics.GetInstance().TrackScreen(AdobeAnalytics.ScreenNames.MemberInformation);
            ChangeStatusBarColor();
            // InitializeViews must come before InitializeData, SetCopyRightLanguage and
            // CompanyRepAccountDetails, because all three write to the view fields it assigns.
            InitializeViews(view);
            InitializeData();
            InitializeLayoutClick();
            SetCopyRightLanguage();
            CompanyRepAccountDetails();
            return view;
        }

        /// <summary>
        /// Only hides the company block; no branch makes it visible again, so for other members the
        /// layout's own visibility applies.
        /// </summary>
        private void CompanyRepAccountDetails()
        {
            if (this.userProfile != null && this.userProfile.IsCompanyRepresentative)
            {
                CompanyDetailsLinearLayout.Visibility = ViewStates.Gone;
            }
        }

        private void ChangeStatusBarColor()
        {
            // Below Lollipop (API 21) the window is left untouched and the tab bar is not hidden.
            if (Build.VERSION.SdkInt < BuildVersionCodes.Lollipop)
            {
                return;
            }
            Activity.Window.ClearFlags(WindowManagerFlags.TranslucentStatus);
            Activity.Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
            // The next SystemUiVisibility assignment replaces this value instead of combining with
            // it, so the decor view ends up with only the light status bar flag, which draws dark
            // icons on the white bar.
            Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)(SystemUiFlags.LayoutFullscreen);
            Activity.Window.SetStatusBarColor(new Android.Graphics.Color(Activity.GetColor(Resource.Color.dalviren_white)));
            Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)(SystemUiFlags.LightStatusBar);
            // The cast throws if the host is not a DashboardActivity; the null-conditional call
            // only covers a fragment with no activity.
            DashboardActivity act = (DashboardActivity)this.Activity;
            act?.HideTabBar();
        }

        /// <summary>
        /// FindViewById returns null for any id missing from this layout, and the later methods
        /// then fail when they use that field.
        /// </summary>
        private void InitializeViews(View view)
        {
            BackButton = view.FindViewById<ImageView>(Resource.Id.back_button);
            FirstNameLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.first_name_label);
            FirstNameValue = view.FindViewById<DalvirenCustomTextView>(Resource.Id.first_name_value);
            LastNameLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.last_name_label);
            LastNameValue = view.FindViewById<DalvirenCustomTextView>(Resource.Id.last_name_value);
            DOBLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.dob_label);
            DobValue = view.FindViewById<DalvirenCustomTextView>(Resource.Id.dob_value);
            ContactNoLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.contact_no_label);
            ContactNoValue = view.FindViewById<DalvirenCustomTextView>(Resource.Id.contact_no_value);
            EmailLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.email_label);
            EmailValue = view.FindViewById<DalvirenCustomTextView>(Resource.Id.email_value);
            CountryLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.country_label);
            CountryValue = view.FindViewById<DalvirenCustomTextView>(Resource.Id.country_value);
            CompanyNameLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.company_name_label);
            CompanyNameValue = view.FindViewById<DalvirenCustomTextView>(Resource.Id.company_name_value);
            CompanyEmailLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.company_email_label);
            CompanyEmailValue = view.FindViewById<DalvirenCustomTextView>(Resource.Id.company_email_value);
            LogoutLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.logout_label);
            Title_textView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.title_textView);
            PersonalTitleTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.personal_info_header);
            CompanyTitleTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.company_info_header);
            ContactTitleTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.contact_info_header);
            ChangePasswordTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.change_password_label);
            SocailAccountTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.social_account_header);
            VersionNumberTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.version_number_text_view);
            PurchaseDalvirenPointsTitle = view.FindViewById<DalvirenCustomTextView>(Resource.Id.purchase_header);
            PurchaseDalvirenPointsLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.purchase_points_text);
            PurchaseDalvirenPointsValue = view.FindViewById<DalvirenCustomTextView>(Resource.Id.purchase_points_value);
            PurchaseLinearLayout = view.FindViewById<LinearLayout>(Resource.Id.purchase_dalviren_point_layout);
            CompanyDetailsLinearLayout = view.FindViewById<LinearLayout>(Resource.Id.company_details_layout);
            MarketingConsentLL = view.FindViewById<LinearLayout>(Resource.Id.marketing_layout);
            MarketingCheckBox = view.FindViewById<CheckBox>(Resource.Id.mailing_agree_checkbox);
            MarketingConsentTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.marketing_text);

        }

        /// <summary>
        /// Also rerun from OnUserDataUpdated, so every step here must tolerate repeating. With no
        /// profile, nothing is filled, the checkbox handler is not attached and consent visibility
        /// is not set.
        /// </summary>
        private void InitializeData()
        {
            if (this.userProfile == null)
            {
                return;
            }
            FirstNameValue.Text = this.userProfile.firstName;
            LastNameValue.Text = this.userProfile.lastName;
            try
            {
                // The pattern renders a date such as "05 Mar 1990". If formatting throws, only the
                // stack trace is logged and the field keeps its previous text.
                DobValue.Text = CommonUtility.GetFormattedDate(this.userProfile.dob, "dd MMM yyyy");
            }
            catch (Exception ex)
            {
                DALVIRENLoger.Write(ex.StackTrace);
            }
            // A stored value of exactly "|" is shown as an empty field; any other value is shown
            // unchanged.
            if (userProfile.mobileNumber.Equals("|"))
            {
                ContactNoValue.Text = string.Empty;
            }
            else
            {
                ContactNoValue.Text = this.userProfile.mobileNumber;
            }
            EmailValue.Text = this.userProfile.email;
            // The raw stored value is shown first and is replaced by the country's name only when
            // the lookup below returns a match.
            CountryValue.Text = this.userProfile.countryOfResidence;
            CompanyNameValue.Text = this.userProfile.companyName;
            CompanyEmailValue.Text = this.userProfile.companyEmailAddress;
            CountryData country = DALVIRENApplication.Current.commonUtilityHelper.
                GetCountryDataFromCode(this.userProfile.countryOfResidence);
            if (country != null)
            {
                CountryValue.Text = country.name;
            }
            // With no attached activity the version is null, and the field then reads just
            // "Version :".
            string version = Activity?.PackageManager.GetPackageInfo(Activity.PackageName, 0).VersionName;
            VersionNumberTextView.Text = "Version :" + version;
            PurchaseDalvirenPointsLabel.Text = this.langAccountDetails.Jp_point_detail_total_balance_points;
            PurchaseDalvirenPointsTitle.Text = this.langAccountDetails.Jp_point_detail_title;
            // The purchase block is only ever made visible here and never hidden, so a refill
            // after the flag turns off leaves the block as it was.
            if (PreferenceDataHelper.Instance.IsJapnesePaymentEnable)
            {
                PurchaseLinearLayout.Visibility = ViewStates.Visible;
                PurchaseDalvirenPointsValue.Text = PreferenceDataHelper.Instance.PurchasedPoints;
            }


            // Detaching before attaching keeps exactly one subscription, even though this method
            // runs again after each profile update.
            MarketingCheckBox.CheckedChange -= MailingAgree_CheckedChange;
            MarketingCheckBox.CheckedChange += MailingAgree_CheckedChange;

            SetConsentLayoutVisibility();
        }

        /// <summary>
        /// The consent block is shown only when offers exists and lacks "M". Its configured HTML
        /// text is flattened to plain characters by ToString, so links and styling are dropped, and
        /// it is drawn in black. The block is hidden when "M" is present and left untouched when
        /// offers is null.
        /// </summary>
        void SetConsentLayoutVisibility()
        {
            if (offers != null)
            {
                if (!offers.Contains("M"))
                {
                    MarketingConsentLL.Visibility = ViewStates.Visible;
                    MarketingConsentTV.SetText(HtmlTextHelper.FromHtmlCompact(AppConfigHelper.Current.MarketingConsentForLoginOrJoinAndBookCase).ToString(), Android.Widget.TextView.BufferType.Normal);
                    MarketingConsentTV.SetTextColor(Android.Graphics.Color.Black);

                }
                else if (offers.Contains("M"))
                {
                    MarketingConsentLL.Visibility = ViewStates.Gone;
                }

            }

        }
        /// <summary>
        /// Sends a full preference update in which only the offers list comes from the argument.
        /// Language, currency and app notification are copied from StoredPref and stay unset when
        /// it is null; events and room preferences become null in that case. On success, only the
        /// first entry of the cached account preference list receives the new offers before the
        /// whole object is written back; on failure nothing is stored locally.
        /// </summary>
        private async Task UpdateSwitchData(List<string> offers)
        {
            UpdateAccountPreferenceInput updateAccountPreferenceInput = new UpdateAccountPreferenceInput();
            updateAccountPreferenceInput.memberId = userProfile.memberId;
            if (StoredPref != null)
            {
                updateAccountPreferenceInput.language = StoredPref.language;
                updateAccountPreferenceInput.currencyCode = StoredPref.currency;
                updateAccountPreferenceInput.appNotification = StoredPref.AppNotification;
            }
            updateAccountPreferenceInput.offers = offers;
            updateAccountPreferenceInput.eventsAndActivities = StoredPref?.eventsAndActivities;
            updateAccountPreferenceInput.roomPreferences = StoredPref?.RoomPrefernces;
            var result = await DALVIRENApplication.Current.RestService.
             UpdateMemberPreference(updateAccountPreferenceInput, localStorage.GetUserToken());

            if (result.IsSuccess && this.acountPrefrence != null && this.acountPrefrence.preference != null && this.acountPrefrence.preference.Count > 0)
            {
                this.acountPrefrence.preference[0].offers = offers;
                localStorage.UpdateAccountPreferences(this.acountPrefrence);
            }
        }
        /// <summary>
        /// Runs on every checked-state change. Checking appends both "M" and "C", and unchecking
        /// removes one occurrence of each. List.Add appends even when the code is already present,
        /// and List.Remove deletes only the first match. As an async void handler, it returns to
        /// the UI at the await, and its caller never sees the update's result.
        /// </summary>
        private async void MailingAgree_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {

            if (MarketingCheckBox.Checked)
            {
                offers.Add("M");
                offers.Add("C");
            }
            else
            {
                offers.Remove("M");
                offers.Remove("C");
            }
            await UpdateSwitchData(offers);
        }
        /// <summary>
        /// Labels come from the language data loaded in OnCreateView. The logout content
        /// description appends "link" directly, with no space.
        /// </summary>
        private void SetCopyRightLanguage()
        {
            Title_textView.Text = this.langAccountDetails.Account_details_settings_account_details;
            PersonalTitleTextView.Text = this.langAccountDetails.Account_details_settings_personal_information;
            FirstNameLabel.Text = this.langAccountDetails.Account_details_settings_first_name;
            LastNameLabel.Text = this.langAccountDetails.Account_details_settings_last_name;
            ContactTitleTextView.Text = this.langAccountDetails.Account_details_contact_details_title;
            ContactNoLabel.Text = this.langAccountDetails.Account_details_settings_contact_number;
            EmailLabel.Text = this.langAccountDetails.Account_details_settings_email;
            CountryLabel.Text = this.langAccountDetails.Account_details_settings_country;
            CompanyTitleTextView.Text = this.langAccountDetails.Account_details_settings_company_details;
            CompanyNameLabel.Text = this.langAccountDetails.Account_details_company_details_company_name;
            CompanyEmailLabel.Text = this.langAccountDetails.Account_details_company_details_company_email;
            ChangePasswordTextView.Text = this.langAccountDetails.Account_details_change_password_title;
            SocailAccountTextView.Text = this.langAccountDetails.Account_details_settings_link_social_account;
            DOBLabel.Text = this.langAccountDetails.Account_details_settings_date_of_birth;
            LogoutLabel.Text = this.langAccountDetails.Account_details_logout;
            LogoutLabel.ContentDescription = this.langAccountDetails.Account_details_logout + "link";
        }

        /// <summary>
        /// Each header opens its screen by adding a fragment into mainContent on top of this one,
        /// with the open transition and a back stack entry so that Back returns here. The personal,
        /// company and contact editors receive this fragment as their UpdateProfileData callback;
        /// the password and points screens receive nothing.
        /// </summary>
        private void InitializeLayoutClick()
        {

            // Captured by the personal information click handler, so that editor is always opened
            // with this value false.
            bool IsFromWelcomeScreen = false;
            PersonalTitleTextView.Clickable = true;
            PersonalTitleTextView.Click += delegate
            {
                Android.Support.V4.App.FragmentTransaction transaction = this.Activity.SupportFragmentManager.BeginTransaction();
                transaction.Add(Resource.Id.mainContent, new PersonalInformationEditFragment(this, IsFromWelcomeScreen));
                transaction.SetTransition(Android.Support.V4.App.FragmentTransaction.TransitFragmentOpen);
                transaction.AddToBackStack(null);
                transaction.Commit();
            };
            CompanyTitleTextView.Clickable = true;
            CompanyTitleTextView.Click += delegate
            {
                Android.Support.V4.App.FragmentTransaction transaction = this.Activity.SupportFragmentManager.BeginTransaction();
                transaction.Add(Resource.Id.mainContent, new EditCompanyDetailFragment(this));
                transaction.SetTransition(Android.Support.V4.App.FragmentTransaction.TransitFragmentOpen);
                transaction.AddToBackStack(null);
                transaction.Commit();
            };
            ContactTitleTextView.Clickable = true;
            ContactTitleTextView.Click += delegate
            {
                Android.Support.V4.App.FragmentTransaction transaction = this.Activity.SupportFragmentManager.BeginTransaction();
                transaction.Add(Resource.Id.mainContent, new EditContactDetailsFragment(this));
                transaction.SetTransition(Android.Support.V4.App.FragmentTransaction.TransitFragmentOpen);
                transaction.AddToBackStack(null);
                transaction.Commit();
            };
            ChangePasswordTextView.Clickable = true;
            ChangePasswordTextView.Click += delegate
            {
                Android.Support.V4.App.FragmentTransaction transaction = this.Activity.SupportFragmentManager.BeginTransaction();
                transaction.Add(Resource.Id.mainContent, new PasswordChangeFragment());
                transaction.SetTransition(Android.Support.V4.App.FragmentTransaction.TransitFragmentOpen);
                transaction.AddToBackStack(null);
                transaction.Commit();
            };
            LogoutLabel.Clickable = true;
            LogoutLabel.Click += delegate
            {
                LogoutOnClick();
            };
            BackButton.Clickable = true;
            BackButton.Click += delegate
            {
                this.Activity.OnBackPressed();
            };
            PurchaseDalvirenPointsTitle.Clickable = true;
            PurchaseDalvirenPointsTitle.Click += delegate
            {
                Android.Support.V4.App.FragmentTransaction transaction = this.Activity.SupportFragmentManager.BeginTransaction();
                transaction.Add(Resource.Id.mainContent, new PurchaseDalvirenPointsListFragment());
                transaction.SetTransition(Android.Support.V4.App.FragmentTransaction.TransitFragmentOpen);
                transaction.AddToBackStack(null);
                transaction.Commit();
            };
        }

        /// <summary>
        /// Finishes the activity before tracking the event and logging out the application. The
        /// push token deregistration is only queued at the end, so it runs after logout has been
        /// requested.
        /// </summary>
        private void LogoutOnClick()
        {
            this.Activity.Finish();
            GuestAnalytics.GetAnalyticsInstance().TrackGenericCTAScreen("Log Out", AdobeAnalytics.ScreenNames.MemberInformation);
            DALVIRENApplication.Current.LogoutApplication();
            CallTokenApi();
        }

        /// <summary>
        /// Queues the deregistration on a thread pool thread so the click does not wait for it.
        /// Because SendTokenToServer is async void, the work item ends at its first await, and any
        /// later failure is not reported back.
        /// </summary>
        private void CallTokenApi()
        {
            System.Threading.ThreadPool.QueueUserWorkItem(o =>
            {
                SendTokenToServer();
            });
        }

        /// <summary>
        /// Reads the push token stored under DashboardActivity.JPUSH_TOKEN_TYPE_KEY. When that
        /// token is non-empty, it requests a logout deregistration for Android with JPush as the
        /// provider; with a null or empty token nothing is sent.
        /// </summary>
        private async void SendTokenToServer()
        {
            var deviceToken = LocalStorageUtility.GetInstance().GetFirebaseDeviceToken(DashboardActivity.JPUSH_TOKEN_TYPE_KEY);
            if (!string.IsNullOrEmpty(deviceToken))
            {
                await DalvirenNotificationManager.Instance.RegisterOrDeResigsterDevice(deviceToken, PlatformType.Android, RegisterDeviceType.logout, ServiceProvider.JPush);
            }
        }

        /// <summary>
        /// Rereads the profile from local storage, refills the value fields through InitializeData,
        /// and marks this instance so that OnStop asks the listener to refresh user info.
        /// </summary>
        public void OnUserDataUpdated()
        {
            DALVIRENLoger.Write("userdataupdated");
            userProfile = localStorage.GetuserProfile();
            this.InitializeData();
            IsUserDataUpdated = true;
        }

        /// <summary>
        /// Shows the tab bar that ChangeStatusBarColor hid, with the same cast rule, and asks the
        /// listener to restore its status bar background. UpdateUserInfo is called only if an
        /// update was reported.
        /// </summary>
        public override void OnStop()
        {
            DashboardActivity act = (DashboardActivity)this.Activity;
            act?.ShowTabBar();
            if (this.updateListener != null)
            {
                this.updateListener.UpdateStatusBarBackground();
                if (IsUserDataUpdated)
                {
                    updateListener.UpdateUserInfo();
                }
            }

            base.OnStop();
        }
        /// <summary>
        /// Reapplies the white status bar and hides the tab bar again each time the screen returns,
        /// undoing the tab bar shown by OnStop.
        /// </summary>
        public override void OnResume()
        {
            ChangeStatusBarColor();
            base.OnResume();
        }
    }
}
