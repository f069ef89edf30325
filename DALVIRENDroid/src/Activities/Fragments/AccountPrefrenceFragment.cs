/*
 * Shows and edits the signed-in user's account preferences: currency, language, room and interest
 * choices, push notifications and two email offer switches. OnCreateView reads the stored
 * preference, profile and account preference from local storage, then fills the views and attaches
 * handlers. Language, currency, room and interest screens are pushed over the main container, and
 * the public Update methods re-read storage to refresh this screen. Offer switch changes send a
 * full preference record to the REST service and write the new offers back only on success. A
 * failure dialog's OK reloads the switches while failToUpdate is set, so the reload does not start
 * another update.
 */
using System;
using System.Collections.Generic;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Core.Services.Core;
using DALVIREN.Core.ViewModels.AccountModule;
using DALVIREN.Droid.CustomRenderers;
using DALVIREN.Droid.LocalStorage;
using DALVIREN.Droid.PlatformHelper.DALVIRENAnalytics;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;

namespace DALVIREN.Droid.Activities.Fragments
{
    /// <summary>
    /// Hosts the preference screen and exposes the refresh methods that language, currency and room
    /// screens can reach through IUpdateAccountPrefrence.
    /// </summary>
    public class AccountPrefrenceFragment : Android.Support.V4.App.Fragment, IUpdateAccountPrefrence
    {
        DalvirenCustomTextView Title_textView;
        DalvirenCustomTextView currencyValueTv;
        DalvirenCustomTextView languageValueTv;
        DalvirenCustomTextView bedTypeTv;
        DalvirenCustomTextView roomLocationTv;
        DalvirenCustomTextView smokingprefTv;
        DalvirenCustomTextView bedTypeValue;
        DalvirenCustomTextView roomLocationValue;
        DalvirenCustomTextView smokingprefValue;
        DalvirenCustomTextView notificationswitchTitle;
        DalvirenCustomTextView notificationTitle;
        LocalStorageUtility localStorageUtility;
        Switch notificationprefSwitch;
        Switch corpPrefSwitch;
        Switch memberPrefSwitch;
        DalvirenCustomTextView currencyLabelTv;
        DalvirenCustomTextView languageLabelTv;
        DalvirenCustomTextView personalPrefTv;
        DalvirenCustomTextView emailPrefTv;
        DalvirenCustomTextView corporateoffersLabel;
        DalvirenCustomTextView receiveoffersLabel;

        ImageView BackButton;

        /// <summary>
        /// Localized labels; reloaded in SetCopyRightLanguage and ShowSuccessDialog, and used as-is
        /// by ShowFailureDialog.
        /// </summary>
        private LangAccountPreferenceModel langAccountPreference = null;
        /// <summary>
        /// Null when the parameterless constructor is used, and then back and detach send no
        /// notifications.
        /// </summary>
        private IUpdateAccountFragment UpdateAccountFragListener;
        /// <summary>
        /// Set only by UpdateCurrency and never reset here, so once set it holds for the life of
        /// this instance.
        /// </summary>
        bool IsCurrencyUpdated = false;
        /// <summary>
        /// Cached stored preference, re-read before each offer update so the request carries values
        /// that other screens have saved.
        /// </summary>
        Preference StoredPref;
        Android.App.AlertDialog progressDialog;
        DalvirenSuccessDialog successDialog;
        DalvirenSuccessDialog failureDialog;
        UserProfile userProfile;
        AccountPreference acountPrefrence;


        DalvirenCustomTextView InterestPrefTextView;
        DalvirenCustomTextView RoomPrefTextView;
        LinearLayout RoomPrefLinearLayout;
        LinearLayout InterestPrefLinearLayout;
        /// <summary>
        /// While true, the three switch handlers skip analytics and server calls, so setting
        /// Checked in code does not start a new update.
        /// </summary>
        bool failToUpdate = false;
        /// <summary>
        /// Shared with preferenceType as the analytics payload of the latest switch change.
        /// </summary>
        string details;
        string preferenceType;

        /// <summary>
        /// Shared by reference with the room and interest screens, so their edits show up here when
        /// the same instance is read again.
        /// </summary>
        private PreferenceViewModel preferenceViewModel;
        /// <summary>
        /// ElapsedRealtime of the last accepted room preference tap, used for the one-second
        /// debounce.
        /// </summary>
        private long mLastClickTime = 0;
        /// <summary>
        /// Keeps the listener but no view model; OnCreateView creates the view model before
        /// anything uses it.
        /// </summary>
        public AccountPrefrenceFragment(IUpdateAccountFragment listener)
        {
            UpdateAccountFragListener = listener;
        }
        /// <summary>
        /// The view model built here with a null argument is replaced in OnCreateView.
        /// </summary>
        public AccountPrefrenceFragment()
        {
            if (preferenceViewModel == null)
            {
                preferenceViewModel = new PreferenceViewModel(null);
            }
        }
        public override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

        }


        /// <summary>
        /// Order matters: views must exist before InitializeData fills them, and InitializeData
        /// runs before InitializeEvents so its initial Checked values raise no switch handler.
        /// </summary>
        public override View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            // Inflates with a null root, so the container's layout parameters are not applied to
            // the view.
            var view = inflater.Inflate(Resource.Layout.layout_accountprefrencefragment, null);
            localStorageUtility = LocalStorageUtility.GetInstance();
            langAccountPreference = (LangAccountPreferenceModel)DALVIRENApplication.Current.LanguageHelper.getLanguageData(new LangAccountPreferenceModel());
            StoredPref = localStorageUtility.GetUserPreference();
            userProfile = localStorageUtility.GetuserProfile();
            acountPrefrence = localStorageUtility.GetUserAccountPreference();
            // Replaces any view model set by a constructor, so this screen always starts from a
            // fresh one.
            preferenceViewModel = new PreferenceViewModel();
            AdobeAnalytics.GetInstance().TrackScreen(AdobeAnalytics.ScreenNames.personal_preference);
            ChangeStatusBarColor();
            InitializeViews(view);
            InitializeData();
            InitializeEvents();
            // Runs after InitializeData, so the localized title replaces the string resource title
            // set there.
            SetCopyRightLanguage();
            DALVIRENAnalytics.TrackEvent("Updating Personal Info");
            return view;
        }

        /// <summary>
        /// Sends the same listener calls as BackButtonOnClick, and asks for currency data only
        /// after a currency change.
        /// </summary>
        public override void OnDetach()
        {
            if (UpdateAccountFragListener != null)
            {
                UpdateAccountFragListener.UpdateAccountFragmentCopyright();
                UpdateAccountFragListener.UpdateStatusBarBackground();
                if (IsCurrencyUpdated)
                {
                    UpdateAccountFragListener.UpdateCurrencyData();
                }
            }
            base.OnDetach();
        }

        /// <summary>
        /// Below Lollipop nothing changes. The second SystemUiVisibility assignment replaces the
        /// first, so the flags left at the end are LightStatusBar alone.
        /// </summary>
        private void ChangeStatusBarColor()
        {
            if (Android.OS.Build.VERSION.SdkInt < Android.OS.BuildVersionCodes.Lollipop)
                return;
            Activity.Window.ClearFlags(WindowManagerFlags.TranslucentStatus);
            Activity.Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
            Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LayoutFullscreen;
            Activity.Window.SetStatusBarColor(new Color(Activity.GetColor(Resource.Color.colorPrimary)));
            Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LightStatusBar;
        }

        private void InitializeViews(View view)
        {
            Title_textView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.appBarFragmentTv);
            BackButton = view.FindViewById<ImageView>(Resource.Id.iv_close);
            currencyValueTv = view.FindViewById<DalvirenCustomTextView>(Resource.Id.currencyValueTv);
            languageValueTv = view.FindViewById<DalvirenCustomTextView>(Resource.Id.languageValueTv);
            bedTypeValue = view.FindViewById<DalvirenCustomTextView>(Resource.Id.bedTypeValue);
            roomLocationValue = view.FindViewById<DalvirenCustomTextView>(Resource.Id.roomLocationValue);
            smokingprefValue = view.FindViewById<DalvirenCustomTextView>(Resource.Id.smokingprefValue);

            bedTypeTv = view.FindViewById<DalvirenCustomTextView>(Resource.Id.bedTv);
            roomLocationTv = view.FindViewById<DalvirenCustomTextView>(Resource.Id.bedRoomTv);
            smokingprefTv = view.FindViewById<DalvirenCustomTextView>(Resource.Id.smokingpreftv);
            notificationTitle = view.FindViewById<DalvirenCustomTextView>(Resource.Id.notificationTitle);
            notificationprefSwitch = view.FindViewById<Switch>(Resource.Id.notifyswitch);
            notificationswitchTitle = view.FindViewById<DalvirenCustomTextView>(Resource.Id.notificationswitchtv);
            corpPrefSwitch = view.FindViewById<Switch>(Resource.Id.corpPrefSwitch);
            memberPrefSwitch = view.FindViewById<Switch>(Resource.Id.memberPrefSwitch);

            currencyLabelTv = view.FindViewById<DalvirenCustomTextView>(Resource.Id.currencyLabelTv);
            languageLabelTv = view.FindViewById<DalvirenCustomTextView>(Resource.Id.languageLabelTv);

            personalPrefTv = view.FindViewById<DalvirenCustomTextView>(Resource.Id.accountprefrencepersonalpreferenceTextView);
            emailPrefTv = view.FindViewById<DalvirenCustomTextView>(Resource.Id.accountprefrenceemailsubscriptiontextView);

            corporateoffersLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.corpPrefTv);
            receiveoffersLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.memberPrefTv);
            InterestPrefTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.InterestPrefTextView);
            InterestPrefLinearLayout = view.FindViewById<LinearLayout>(Resource.Id.InterestPrefLinearLayout);
            RoomPrefTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.RoomPrefTextView);
            RoomPrefLinearLayout = view.FindViewById<LinearLayout>(Resource.Id.RoomPrefLinearLayout);



            //Dialog

            Android.App.AlertDialog.Builder builder = new Android.App.AlertDialog.Builder(Activity);
            builder.SetCancelable(false); // This blocks the 'BACK' button  
            builder.SetView(Resource.Layout.layout_progressdialog);
            progressDialog = builder.Create();
            // A transparent window background leaves only the inflated progress layout visible.
            progressDialog.Window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));

            // The text views take the taps for the interest and room sections.
            InterestPrefTextView.Clickable = true;
            InterestPrefTextView.Click += InterestPrefTextView_Click;

            RoomPrefTextView.Clickable = true;
            // The room title's tap goes to the handler named for the room layout.
            RoomPrefTextView.Click += RoomPrefLinearLayout_Click;


        }

        /// <summary>
        /// Called at start, after a language or currency change and after a failed update; each
        /// call rewrites every value from the view model and local storage.
        /// </summary>
        private void InitializeData()
        {
            Title_textView.Text = GetString(Resource.String.s37_preference_title);
            currencyValueTv.Text = localStorageUtility.GetPreferredCurrency();
            currencyValueTv.ContentDescription = localStorageUtility.GetPreferredCurrency() + "Click To Change";
            // Bed type, room location and smoking show the titles that the view model maps from
            // the ids stored in its Preference.
            bedTypeValue.Text = preferenceViewModel.GetTitleFromPreferenceId(RoomPreferenceType.BedType, preferenceViewModel.Preference.BedType);
            roomLocationValue.Text = preferenceViewModel.GetTitleFromPreferenceId(RoomPreferenceType.SelectedRoomLocation, preferenceViewModel.Preference.SelectedRoomLocation);
            smokingprefValue.Text = preferenceViewModel.GetTitleFromPreferenceId(RoomPreferenceType.SelectedSmokingPreference, preferenceViewModel.Preference.SelectedSmokingPreference);
            // The notification switch comes from the view model, while the two offer switches come
            // from local storage.
            notificationprefSwitch.Checked = preferenceViewModel.Preference.AppNotification;
            corpPrefSwitch.Checked = localStorageUtility.GetCorporateOffersPrefrences();
            memberPrefSwitch.Checked = localStorageUtility.GetMemberOffersPrefrences();
            // Cleared only after all three switches are set, so the Checked changes made above are
            // still skipped by the handlers when OnFailureOkClik set the flag.
            failToUpdate = false;
            SetPreffredLanguage();
            RoomPrefLinearLayout.Visibility = ViewStates.Visible;
            InterestPrefTextView.Visibility = ViewStates.Visible;

        }

        /// <summary>
        /// Debounce example: a tap at 5000 ms passes and is stored, a tap at 5600 ms (600 &lt;
        /// 1000) is ignored, and a tap at 6100 ms (1100) passes.
        /// </summary>
        void RoomPrefLinearLayout_Click(object sender, EventArgs e)
        {
            if (SystemClock.ElapsedRealtime() - mLastClickTime < 1000)
            {
                return;
            }
            mLastClickTime = SystemClock.ElapsedRealtime();
            var transaction = Activity.SupportFragmentManager.BeginTransaction();
            EditBedroomPrefrenceFragment fragment = new EditBedroomPrefrenceFragment(preferenceViewModel, this);
            transaction.Add(Resource.Id.mainfragmentcontainer, fragment);
            transaction.SetTransition(Android.Support.V4.App.FragmentTransaction.TransitFragmentOpen);
            transaction.AddToBackStack(null);
            // Unlike Commit, CommitAllowingStateLoss does not throw if the activity has already
            // saved its state.
            transaction.CommitAllowingStateLoss();
        }

        /// <summary>
        /// No debounce here, so quick repeated taps can add more than one interest screen.
        /// </summary>
        void InterestPrefTextView_Click(object sender, EventArgs e)
        {
            var transaction = Activity.SupportFragmentManager.BeginTransaction();
            // Gets only the shared view model, not this fragment.
            transaction.Add(Resource.Id.mainfragmentcontainer, new IntererstPreference.InterestPreferenceFragment(preferenceViewModel));
            transaction.SetTransition(Android.Support.V4.App.FragmentTransaction.TransitFragmentOpen);
            transaction.AddToBackStack(null);
            transaction.Commit();
        }


        /// <summary>
        /// Reloads the language model on every call, so the labels follow a language change
        /// reported through UpdateAccountPrefrences.
        /// </summary>
        private void SetCopyRightLanguage()
        {
            langAccountPreference = (LangAccountPreferenceModel)DALVIRENApplication.Current.LanguageHelper.getLanguageData(new LangAccountPreferenceModel());
            Title_textView.Text = langAccountPreference.Account_prefrence_title;
            currencyLabelTv.Text = langAccountPreference.Account_prefrence_personal_prefrence_currency;
            languageLabelTv.Text = langAccountPreference.Account_prefrence_personal_prefrence_language;
            personalPrefTv.Text = langAccountPreference.Account_prefrence_personal_prefrence;
            emailPrefTv.Text = langAccountPreference.Account_prefrence_email_subscription;
            corporateoffersLabel.Text = langAccountPreference.Account_prefrence_receive_corporate_offers;
            receiveoffersLabel.Text = langAccountPreference.Account_prefrence_receive_member_offers;
            // Room and notification labels come from the view model's language data, not from the
            // account preference model.
            RoomPrefTextView.Text = preferenceViewModel.Language.RoomPreferenceTitleText;
            bedTypeTv.Text = preferenceViewModel.Language.BedTypeText;
            roomLocationTv.Text = preferenceViewModel.Language.RoomLocationText;
            smokingprefTv.Text = preferenceViewModel.Language.SmokingPreferenceText;
            notificationTitle.Text = preferenceViewModel.Language.NotificationPreferenceTitleText;
            notificationswitchTitle.Text = preferenceViewModel.Language.EnablePushNotificationText;
            InterestPrefTextView.Text = preferenceViewModel?.Language.InterestPreferencesText;

        }

        /// <summary>
        /// Back, language and currency taps go to navigation helpers. Each switch change is logged
        /// and sent to the server unless failToUpdate is set.
        /// </summary>
        private void InitializeEvents()
        {
            BackButton.Clickable = true;
            BackButton.Click += delegate
            {
                BackButtonOnClick();
            };

            languageValueTv.Clickable = true;
            languageValueTv.Click += delegate
            {

                OpenLanguageListFragment();
            };

            currencyValueTv.Clickable = true;
            currencyValueTv.Click += delegate
            {
                OpenCurrencyListFragment();
            };

            // Example: turning corporate offers on logs type "Email Subscription" with details
            // "Receive Corporate Offers : Enabled", then starts the offers update.
            corpPrefSwitch.CheckedChange += delegate (object sender, CompoundButton.CheckedChangeEventArgs e)
            {
                if (!failToUpdate)
                {
                    var switchState = e.IsChecked ? "Enabled" : "Disabled";
                    preferenceType = "Email Subscription";
                    details = "Receive Corporate Offers : " + switchState;
                    GuestAnalytics.GetAnalyticsInstance().TrackPreferences(preferenceType, details);
                    UpdateCorpSwitchChange();
                }
            };
            // Same flow as the corporate switch, but for member offers and the "M" entry.
            memberPrefSwitch.CheckedChange += delegate (object sender, CompoundButton.CheckedChangeEventArgs e)
            {
                if (!failToUpdate)
                {
                    var switchState = e.IsChecked ? "Enabled" : "Disabled";
                    preferenceType = "Email Subscription";
                    details = "Receive Member Offers : " + switchState;
                    GuestAnalytics.GetAnalyticsInstance().TrackPreferences(preferenceType, details);
                    UpdatememeberSwitchChange();
                }
            };
            // Logs under "Notification Preferences" and starts the notification update.
            notificationprefSwitch.CheckedChange+= delegate (object sender, CompoundButton.CheckedChangeEventArgs e) 
            {
                if (!failToUpdate)
                {
                    var switchState = e.IsChecked ? "Enabled" : "Disabled";
                    preferenceType = "Notification Preferences";
                    details = "Enable Push Notifications : " + switchState;
                    GuestAnalytics.GetAnalyticsInstance().TrackPreferences(preferenceType, details);
                    UpdateNotificationSwitchChange();
                }
            };

        }


        /// <summary>
        /// Being async void, errors thrown here do not reach the caller. The progress dialog is
        /// shown before the view model call and dismissed after it.
        /// </summary>
        private async void UpdateNotificationSwitchChange()
        {
            // Shown only if not already visible, since an offer update may have it open.
            Activity.RunOnUiThread(() =>
            {
                if (!this.progressDialog.IsShowing)
                    this.progressDialog.Show();
            });
            // The switch's current state is the value sent.
            bool status = await preferenceViewModel.UpdateNotificationSubscription(notificationprefSwitch.Checked);

            // Not awaited, and it runs whatever the status, so token registration follows the
            // switch even if the preference save failed.
            SendTokenToServer(notificationprefSwitch.Checked);

            Activity.RunOnUiThread(() =>
            {
                if (this.progressDialog.IsShowing)
                    this.progressDialog.Dismiss();
            });
            // A failure shows the dialog whose OK reloads every switch from stored data.
            if (!status)
            {
                ShowFailureDialog();
            }
            // Runs whenever the config flag is set, whatever the status or switch state; a null
            // Activity skips it.
            if (DalvirenConfig.NotificationEnabled)
            {
                var act = ((DashboardActivity)Activity);
                if (act != null)
                    act.ScheduleNotificationsAfterUnmutingPrefrence();
            }

        }

        /// <summary>
        /// Registers or deregisters the device push token with the server.
        /// </summary>
        async void SendTokenToServer(bool register)
        {
            // A null or empty token skips the call. Otherwise true registers the device and false
            // deregisters it.
            var userToken = LocalStorageUtility.GetInstance().GetFirebaseDeviceToken(DashboardActivity.JPUSH_TOKEN_TYPE_KEY);
            if (!string.IsNullOrEmpty(userToken))
                await DalvirenNotificationManager.Instance.RegisterOrDeResigsterDevice(userToken, PlatformType.Android, register ? RegisterDeviceType.JPNotificationRegister : RegisterDeviceType.JPNotificationDeRegister, ServiceProvider.JPush);
        }

        /// <summary>
        /// Runs from the corporate switch handler; async void, so the switch handler does not wait
        /// for the server.
        /// </summary>
        private async void UpdateCorpSwitchChange()
        {
            // Read again: the view model's saves on this screen (push notifications, rooms,
            // interests) update the stored preference too.
            StoredPref = localStorageUtility.GetUserPreference();
            acountPrefrence = localStorageUtility.GetUserAccountPreference();

            // This is a copy of the stored preference's list, so StoredPref.offers changes only
            // after the server has accepted it. If the list is null, null is sent as the
            // offers.
            List<string> offers = StoredPref.offers == null ? null : new List<string>(StoredPref.offers);

            // Example: stored ["M"] with the switch on gives ["M","C"]; stored ["M","C"] with it
            // off gives ["M"]. The Contains checks keep "C" from being added twice.
            if (offers != null)
            {
                if (corpPrefSwitch.Checked && !offers.Contains("C"))
                    offers.Add("C");
                else if (!corpPrefSwitch.Checked && offers.Contains("C"))
                    offers.Remove("C");
            }

            await UpdateSwitchData(offers);


        }

        /// <summary>
        /// Mirrors UpdateCorpSwitchChange, toggling "M" instead of "C".
        /// </summary>
        private async void UpdatememeberSwitchChange()
        {
            // Re-read for the same reason as in the corporate update.
            StoredPref = localStorageUtility.GetUserPreference();
            acountPrefrence = localStorageUtility.GetUserAccountPreference();

            // Copied so the cached list changes only after the server accepts the update.
            List<string> offers = StoredPref.offers == null ? null : new List<string>(StoredPref.offers);

            if (offers != null)
            {
                // Example: stored ["C"] with the switch on gives ["C","M"]; off with ["C","M"]
                // gives ["C"].
                if (memberPrefSwitch.Checked && !offers.Contains("M"))
                    offers.Add("M");
                else if (!memberPrefSwitch.Checked && offers.Contains("M"))
                    offers.Remove("M");
            }

            await UpdateSwitchData(offers);


        }

        /// <summary>
        /// Sends the whole preference record with the new offers list; the stored preference and
        /// account preference get that list only when the server reports success.
        /// </summary>
        private async System.Threading.Tasks.Task UpdateSwitchData(List<string> offers)
        {
            UpdateAccountPreferenceInput accountPreferenceInput = new UpdateAccountPreferenceInput();
            // userProfile is read once in OnCreateView and must not be null here.
            accountPreferenceInput.memberId = userProfile.memberId;

            // With no stored preference, language, currency and notification stay at the input's
            // defaults, and events and room preferences are sent as null.
            if (StoredPref != null)
            {
                accountPreferenceInput.language = StoredPref.language;
                accountPreferenceInput.currencyCode = StoredPref.currency;
                accountPreferenceInput.appNotification = StoredPref.AppNotification;
            }
            accountPreferenceInput.offers = offers;
            accountPreferenceInput.eventsAndActivities = StoredPref?.eventsAndActivities;
            accountPreferenceInput.roomPreferences = StoredPref?.RoomPrefernces;

            Activity.RunOnUiThread(() =>
            {
                if (!this.progressDialog.IsShowing)
                    this.progressDialog.Show();
            });

            DalvirenResult result;
            // The request carries the stored user token.
            result = await DALVIRENApplication.Current.RestService.UpdateMemberPreference(accountPreferenceInput, localStorageUtility.GetUserToken());
            if (result.IsSuccess)
            {
                // The copied list replaces the cached one only now, so a failed call leaves
                // StoredPref.offers unchanged.
                if (StoredPref != null)
                    StoredPref.offers = offers;
                // Only the first preference entry gets the new offers, and the account preference
                // is saved only when at least one entry exists.
                if (acountPrefrence != null && acountPrefrence.preference != null && acountPrefrence.preference.Count > 0)
                {
                    acountPrefrence.preference[0].offers = offers;
                    localStorageUtility.UpdateAccountPreferences(acountPrefrence);
                }

                Activity.RunOnUiThread(() =>
                {
                    if (this.progressDialog.IsShowing)
                        this.progressDialog.Dismiss();
                });
            }
            else
            {
                // The dialog is dismissed before the failure dialog is shown, so the two do not
                // overlap.
                Activity.RunOnUiThread(() =>
                {
                    if (this.progressDialog.IsShowing)
                        this.progressDialog.Dismiss();
                });
                ShowFailureDialog();

            }
        }

        /// <summary>
        /// Reloads the language model first, so the success text matches the current language.
        /// </summary>
        private void ShowSuccessDialog()
        {
            langAccountPreference = (LangAccountPreferenceModel)DALVIRENApplication.Current.LanguageHelper.getLanguageData(new LangAccountPreferenceModel());
            successDialog = new DalvirenSuccessDialog(this.Activity, langAccountPreference.Account_prefrence_personal_prefrence, langAccountPreference.Genric_Success_message, BtnSuccessOkClick);
            successDialog.ShowDialog();
        }

        /// <summary>
        /// Uses the cached language model; its OK handler resets the screen from storage.
        /// </summary>
        private void ShowFailureDialog()
        {
            failureDialog = new DalvirenSuccessDialog(this.Activity, langAccountPreference.Account_prefrence_personal_prefrence, langAccountPreference.Unexpected_error_popup_message, OnFailureOkClik);
            failureDialog.ShowDialog();
        }
        private void BtnSuccessOkClick(object sender, EventArgs e)
        {
            if (successDialog != null)
                successDialog.HideDialog();
        }

        /// <summary>
        /// Setting failToUpdate before InitializeData makes the switches go back to their stored
        /// state without sending another update; InitializeData then clears the flag.
        /// </summary>
        private void OnFailureOkClik(object sender, EventArgs e)
        {
            if (failureDialog != null)
            {
                failureDialog.HideDialog();
            }
            failToUpdate = true;
            InitializeData();

        }

        /// <summary>
        /// Adds the language list over the container rather than replacing it, and the back stack
        /// entry lets back return here.
        /// </summary>
        private void OpenLanguageListFragment()
        {
            var transaction = Activity.SupportFragmentManager.BeginTransaction();
            transaction.Add(Resource.Id.mainfragmentcontainer, new LanguageListFragment(this));
            transaction.SetTransition(Android.Support.V4.App.FragmentTransaction.TransitFragmentOpen);
            transaction.AddToBackStack(null);
            transaction.Commit();
        }

        /// <summary>
        /// Same pattern as the language list, passing this fragment to the currency list.
        /// </summary>
        private void OpenCurrencyListFragment()
        {

            var transaction = Activity.SupportFragmentManager.BeginTransaction();
            transaction.Add(Resource.Id.mainfragmentcontainer, new CurrencyListFragment(this));
            transaction.SetTransition(Android.Support.V4.App.FragmentTransaction.TransitFragmentOpen);
            transaction.AddToBackStack(null);
            transaction.Commit();
        }

        /// <summary>
        /// Detach removes this fragment's view, then the listener is updated as in OnDetach.
        /// </summary>
        private void BackButtonOnClick()
        {
            Android.Support.V4.App.FragmentTransaction transaction = Activity.SupportFragmentManager.BeginTransaction();
            transaction.Detach(this);
            transaction.Commit();
            if (UpdateAccountFragListener != null)
            {
                UpdateAccountFragListener.UpdateAccountFragmentCopyright();
                UpdateAccountFragListener.UpdateStatusBarBackground();
                if (IsCurrencyUpdated)
                {
                    UpdateAccountFragListener.UpdateCurrencyData();
                }
            }
        }

        /// <summary>
        /// Rebuilds the view model so it picks up new language data, then refreshes values and
        /// labels. Screens opened earlier keep the old view model instance.
        /// </summary>
        public void UpdateAccountPrefrences()
        {
            Log.Debug("Language updated", "");
            StoredPref = localStorageUtility.GetUserPreference();
            preferenceViewModel = new PreferenceViewModel();
            InitializeData();
            SetCopyRightLanguage();
            // A null Activity skips the dashboard refresh.
            DashboardActivity dashboardActivity = (DashboardActivity)Activity;
            dashboardActivity?.RefreshAdapterText();
        }


        /// <summary>
        /// Refreshes the values and marks the currency as changed, so leaving the screen asks the
        /// listener for updated currency data.
        /// </summary>
        public void UpdateCurrency()
        {
            Log.Debug("Currency updated", "");
            StoredPref = localStorageUtility.GetUserPreference();
            InitializeData();
            // Set after InitializeData; nothing in this method reads it.
            IsCurrencyUpdated = true;
        }

        /// <summary>
        /// Refreshes only room location and smoking, and leaves bed type as it was.
        /// </summary>
        public void UpdateRoomPrefrence()
        {
            Log.Debug("Room prefrence updated ", "");

            StoredPref = localStorageUtility.GetUserPreference();
            roomLocationValue.Text = preferenceViewModel.GetTitleFromPreferenceId(RoomPreferenceType.SelectedRoomLocation, preferenceViewModel.Preference.SelectedRoomLocation);
            smokingprefValue.Text = preferenceViewModel.GetTitleFromPreferenceId(RoomPreferenceType.SelectedSmokingPreference, preferenceViewModel.Preference.SelectedSmokingPreference);
            string pType = "Room Preference";
            string roomPref = "Room Location : " + roomLocationValue.Text;
            string smokingPref = "Smoking Preference : " + smokingprefValue.Text;
            // Example payload: "Room Location : A|Smoking Preference : B". This local details is
            // separate from the field of the same name.
            String details = roomPref + "|" + smokingPref;
            GuestAnalytics.GetAnalyticsInstance().TrackPreferences(pType, details);
        }

        /// <summary>
        /// Prefers the display names from the config JSON for English and Chinese, then falls back
        /// to fixed labels; any language not matched shows "Indonesia".
        /// </summary>
        private void SetPreffredLanguage()
        {
            // The dictionary keys are the language constants in upper case.
            var langDictionary = JsonConvert.DeserializeObject<Dictionary<string, string>>(DalvirenConfig.LanguageJson);
            // The default description changes only when Chinese is matched.
            languageValueTv.ContentDescription = "English Click To Change";
            // Only the stored value is lowercased, so a match needs the constant itself to be in
            // lower case; a null stored language would throw here.
            if (localStorageUtility.GetPreferredLanguage().ToLower().Equals(DalvirenLanguage.ENGLISH) && langDictionary != null && langDictionary.ContainsKey(DalvirenLanguage.ENGLISH.ToUpper()))
            {
                languageValueTv.Text = langDictionary.GetValueOrDefault(DalvirenLanguage.ENGLISH.ToUpper());
            }
            else if (localStorageUtility.GetPreferredLanguage().ToLower().Equals(DalvirenLanguage.CHINESE) && langDictionary != null && langDictionary.ContainsKey(DalvirenLanguage.CHINESE.ToUpper()))
            {
                languageValueTv.Text = langDictionary.GetValueOrDefault(DalvirenLanguage.CHINESE.ToUpper());
                languageValueTv.ContentDescription = "Chinese Click To Change";
            }
            else if (localStorageUtility.GetPreferredLanguage().ToLower().Equals(DalvirenLanguage.ENGLISH))
            {
                languageValueTv.Text = "English";
            }
            else if (localStorageUtility.GetPreferredLanguage().ToLower().Equals(DalvirenLanguage.CHINESE))
            {
                languageValueTv.Text = "中文";
                languageValueTv.ContentDescription = "Chinese Click To Change";
            }
            else if (localStorageUtility.GetPreferredLanguage().ToLower().Equals(DalvirenLanguage.JAPANESE))
            {
                languageValueTv.Text = "日本語";
            }
            else if (localStorageUtility.GetPreferredLanguage().ToLower().Equals(DalvirenLanguage.KOREAN))
            {
                languageValueTv.Text = "한국어";
            }
            else if (localStorageUtility.GetPreferredLanguage().ToLower().Equals(DalvirenLanguage.FRENCH))
            {
                languageValueTv.Text = "Français";
            }

            else
            {
                // Any value not matched above, including an empty one, ends here.
                languageValueTv.Text = "Indonesia";
            }

        }
    }
}
