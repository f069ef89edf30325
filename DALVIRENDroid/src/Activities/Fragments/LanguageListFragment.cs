/*
 * Lets the user pick an app language from a list parsed from a configured JSON object, and saves
 * that choice to the member's account. OnCreateView loads localized copy, binds the views and
 * reads the stored preferences and profile from local storage. It then fills the RecyclerView
 * through LanguageListAdapter, which reports picks back through OnLanguageChange. That callback
 * records the picked pair and enables Save only when it differs from the stored language. Save
 * sends the preference set with the new language to the server; on success the language is applied
 * locally and the fragment detaches itself, and on failure an error dialog is shown before it
 * detaches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Droid.Adapters;
using DALVIREN.Droid.CustomRenderers;
using DALVIREN.Droid.LocalStorage;
using Newtonsoft.Json;

namespace DALVIREN.Droid.Activities.Fragments
{
    /// <summary>
    /// Implements LanguageAdapterChangeInterface so the adapter can call OnLanguageChange whenever
    /// an item is selected.
    /// </summary>
    public class LanguageListFragment : Android.Support.V4.App.Fragment, LanguageAdapterChangeInterface
    {
        private RecyclerView LanguageRecyclerView;
        private ImageView BackButton;
        private LocalStorageUtility localStorage;
        private RecyclerView.LayoutManager mLayoutManager;
        private LanguageListAdapter mAdapter;
        private List<KeyValuePair<string, string>> languageList;
        private DalvirenCustomTextView Title_textView;

        /// <summary>
        /// Host-supplied callback, told to refresh account preferences after a list tap and after a
        /// successful save.
        /// </summary>
        private IUpdateAccountPrefrence updateListener;

        private DalvirenCustomButton SaveButton;
        private Preference StoredPref;
        private AccountPreference acountPrefrence;
        private UserProfile userProfile;

        /// <summary>
        /// Pair recorded by the last OnLanguageChange call whose value differed from the stored
        /// language. Its Key is sent to the server and applied locally, and its Value goes into the
        /// analytics description. It keeps its default until such a pick, which is why Save starts
        /// disabled.
        /// </summary>
        private KeyValuePair<string, string> changedLanguage;

        /// <summary>
        /// Spinner dialog built once in InitializeData and shown while the update request runs.
        /// </summary>
        private AlertDialog progressDialog;
        private DalvirenSuccessDialog successDialog;
        private DalvirenSuccessDialog failureDialog;
        private LangAccountPreferenceModel langAccountPreference;
        /// <summary>
        /// Parsed form of DalvirenConfig.LanguageJson; each JSON property becomes one key/value
        /// pair in languageList.
        /// </summary>
        private Dictionary<string, string> languagevaluesDicitionary;

        public LanguageListFragment(IUpdateAccountPrefrence updateAccountPrefrence)
        {
            updateListener = updateAccountPrefrence;
        }
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

        }

        /// <summary>
        /// Order matters: langAccountPreference must be loaded before SetCopyRightLanguage reads
        /// it, and InitializeViews must bind the views that InitializeData configures.
        /// SetCopyRightLanguage runs last so its localized title replaces the fixed "Language" text
        /// set in InitializeData.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.language_list_fragment, null);
            langAccountPreference = (LangAccountPreferenceModel)DALVIRENApplication.Current.LanguageHelper.getLanguageData(new LangAccountPreferenceModel());
            AdobeAnalytics.GetInstance().TrackScreen(37);
            ChangeStatusBarColor();
            InitializeViews(view);
            InitializeData();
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

        private void InitializeViews(View view)
        {
            LanguageRecyclerView = view.FindViewById<RecyclerView>(Resource.Id.language_list_fragment_recycler_view);
            Title_textView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.ContactGrouproot_title);

            BackButton = view.FindViewById<ImageView>(Resource.Id.back_button);
            SaveButton = view.FindViewById<DalvirenCustomButton>(Resource.Id.saveBtn);

            // The vertical orientation matches the vertical LinearLayoutManager set in
            // InitializeData.
            LanguageRecyclerView.AddItemDecoration(new DividerItemDecoration(LanguageRecyclerView.Context, DividerItemDecoration.Vertical));
            // Save stays disabled until OnLanguageChange reports a language different from the
            // stored one, so changedLanguage is set before any save can start.
            SaveButton.Enabled = false;

        }

        /// <summary>
        /// Reads the stored preference, account preference and profile once; the save flow later
        /// reuses these cached objects rather than reading storage again.
        /// </summary>
        private void InitializeData()
        {
            localStorage = LocalStorageUtility.GetInstance();
            mLayoutManager = new Android.Support.V7.Widget.LinearLayoutManager(Activity);
            LanguageRecyclerView.SetLayoutManager(mLayoutManager);
            StoredPref = localStorage.GetUserPreference();
            acountPrefrence = localStorage.GetUserAccountPreference();
            userProfile = localStorage.GetuserProfile();

            languageList = new List<KeyValuePair<string, string>>();
            InitializeLanguageList();

            // The adapter, and with it the item click handler, is only created when the parsed
            // list has at least one entry; with an empty list the RecyclerView has no adapter.
            if (languageList != null && languageList.Count > 0)
            {
                var preferredLanguage = localStorage.GetPreferredLanguage();
                // The adapter gets the stored preferred language and this fragment as its change
                // callback.
                mAdapter = new LanguageListAdapter(languageList, preferredLanguage, this);
                mAdapter.ItemClick += LanguageAdapterClicked;

                LanguageRecyclerView.SetAdapter(mAdapter);
            }


            Title_textView.Text = "Language";
            BackButton.Clickable = true;
            BackButton.Click += delegate
            {
                OnBackClicked();
            };

            SaveButton.Clickable = true;
            SaveButton.Click += delegate
            {
                OnSaveButtonClicked();
            };

            // Built once and reused by every save; SetCancelable(false) stops a back press from
            // dismissing the spinner while the request runs.
            AlertDialog.Builder dialogBuilder = new AlertDialog.Builder(Activity);
            dialogBuilder.SetCancelable(false);
            dialogBuilder.SetView(Resource.Layout.progress_bar);
            progressDialog = dialogBuilder.Create();
            progressDialog.Window.SetBackgroundDrawable(new Android.Graphics.Drawables.ColorDrawable(Color.Transparent));

        }

        private void SetCopyRightLanguage()
        {
            Title_textView.Text = langAccountPreference.Account_prefrence_personal_prefrence_language;
            SaveButton.Text = langAccountPreference.Account_details_contact_details_save;
        }

        private void OnSaveButtonClicked()
        {
            CallUpdateMemeberInformationApi();
        }

        /// <summary>
        /// async void, so the click handler does not wait; the method keeps running after the
        /// request returns to update storage and the UI. memberId and the new language code are
        /// always set, and the remaining fields are copied from StoredPref when it exists, so the
        /// other stored settings are sent alongside the new language.
        /// </summary>
        private async void CallUpdateMemeberInformationApi()
        {
            UpdateAccountPreferenceInput updateMemberInfoInput = new UpdateAccountPreferenceInput();
            updateMemberInfoInput.memberId = userProfile.memberId;
            updateMemberInfoInput.language = changedLanguage.Key;
            if (StoredPref != null)
            {
                updateMemberInfoInput.eventsAndActivities = StoredPref.eventsAndActivities;
                updateMemberInfoInput.offers = StoredPref.offers;
                updateMemberInfoInput.currencyCode = StoredPref.currency;
                updateMemberInfoInput.roomPreferences = StoredPref?.RoomPrefernces;
                updateMemberInfoInput.appNotification = StoredPref.AppNotification;
            }

            Activity.RunOnUiThread(() =>
            {

                // The IsShowing guard avoids calling Show a second time if the spinner is already
                // up.
                if (!progressDialog.IsShowing)
                {
                    progressDialog.Show();
                }
            });

            var result = await DALVIRENApplication.Current.RestService.UpdateMemberPreference(updateMemberInfoInput, localStorage.GetUserToken());

            if (result != null && result.IsSuccess)
            {
                // Local state changes only when the account preference has at least one entry.
                // Entry 0 gets the new language code, and then the app language, stored account
                // preferences and dashboard language are updated in that order.
                if (acountPrefrence != null && acountPrefrence.preference != null && acountPrefrence.preference.Count > 0)
                {
                    string name = "Personal Preferences";
                    string description = "Language : " + changedLanguage.Value;
                    DALVIREN.Droid.PlatformHelper.DALVIRENAnalytics.GuestAnalytics.GetAnalyticsInstance().TrackPreferences(name, description);

                    acountPrefrence.preference[0].language = changedLanguage.Key;
                    DALVIRENApplication.Current.ChangeLanguage(changedLanguage.Key);
                    localStorage.UpdateAccountPreferences(acountPrefrence);
                    localStorage.UpdatememberDashboardLanguge(changedLanguage.Key);

                    // A null Activity casts to null, and the check below skips it.
                    var dashboardActivity = (DashboardActivity)Activity;

                    if (dashboardActivity != null)
                    {
                        dashboardActivity.UpdateLocalNotificaitonStr();
                    }
                }

                // The listener refresh and the culture and language-bundle resets run before the
                // marketing consent is fetched; the spinner is dismissed only after that await
                // completes.
                updateListener.UpdateAccountPrefrences();
                CommonUtility.SetCultureInfo();
                AppConfigHelper.Current?.SetLanguageBundlePriority();
                await AppConfigHelper.Current?.GetMarketingConsent();
                Activity.RunOnUiThread(() =>
                {

                    if (progressDialog.IsShowing)
                    {
                        progressDialog.Dismiss();
                    }
                });

                // ShowSuccessDialog shows no dialog; it goes straight to BtnSuccessOkClick, which
                // ends by detaching the fragment.
                ShowSuccessDialog();
            }
            else
            {
                // A null result and a result whose IsSuccess is false both land here.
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

        private void ShowSuccessDialog()
        {
            BtnSuccessOkClick();
        }

        private void ShowFailureDialog()
        {
            // The OK handler is OnFailureOkClik, which hides this dialog and then detaches the
            // fragment.
            failureDialog = new DalvirenSuccessDialog(Activity, langAccountPreference.Account_prefrence_personal_prefrence_language, langAccountPreference.Unexpected_error_popup_message, OnFailureOkClik);
            // The dialog width is 80% of the screen width, truncated to whole pixels: a screen
            // 1080 px wide gives 864.
            var width = (int)(Resources.DisplayMetrics.WidthPixels * 0.80);
            failureDialog.GetPopupDialog().Window.SetLayout(width, ViewGroup.LayoutParams.WrapContent);
            failureDialog.ShowDialog();
        }

        /// <summary>
        /// Runs the listener refresh and the culture and language-bundle steps, then leaves the
        /// screen through OnBackClicked.
        /// </summary>
        void BtnSuccessOkClick()
        {
            updateListener.UpdateAccountPrefrences();
            CommonUtility.SetCultureInfo();
            AppConfigHelper.Current?.SetLanguageBundlePriority();
            OnBackClicked();
        }

        void OnFailureOkClik(object sender, EventArgs e)
        {
            if (failureDialog != null)
            {
                failureDialog.HideDialog();
            }
            OnBackClicked();
        }

        /// <summary>
        /// Detach removes the fragment's view but keeps the fragment in the FragmentManager; the
        /// change takes effect when the transaction commits.
        /// </summary>
        private void OnBackClicked()
        {
            FragmentTransaction trans = this.Activity.SupportFragmentManager.BeginTransaction();
            trans.Detach(this);
            trans.Commit();
        }

        /// <summary>
        /// A tap here only asks the listener to refresh account preferences; the selected language
        /// reaches this fragment through OnLanguageChange instead.
        /// </summary>
        private void LanguageAdapterClicked(object sender, int position)
        {
            var selectedDict = this.mAdapter.LanguageList[position];
            updateListener.UpdateAccountPrefrences();
        }

        /// <summary>
        /// Replaces the empty list created in InitializeData with one pair per JSON property, in
        /// the dictionary's enumeration order.
        /// </summary>
        private void InitializeLanguageList()
        {
            languagevaluesDicitionary = JsonConvert.DeserializeObject<Dictionary<string, string>>(DalvirenConfig.LanguageJson);
            languageList = languagevaluesDicitionary.ToList();
        }

        /// <summary>
        /// Called by the adapter on selection, comparing the stored preferred language with the
        /// pair's Value. A match disables Save and leaves changedLanguage as it was; any other
        /// value records the pair and enables Save. For example, picking another language and then
        /// tapping the pair whose Value equals the stored one disables Save again.
        /// </summary>
        public void OnLanguageChange(KeyValuePair<string, string> language)
        {

            if (localStorage.GetPreferredLanguage().Equals(language.Value))
            {
                SaveButton.Enabled = false;
            }
            else
            {
                changedLanguage = language;
                SaveButton.Enabled = true;
            }
        }
    }




}
