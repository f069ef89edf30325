/*
 * Shows an alphabetically sorted currency list and lets the signed-in member change the preferred
 * currency. OnCreateView loads localized text and builds the views. It then reads the stored
 * preference, account preference and profile from local storage and fills the RecyclerView. The
 * adapter reports picks through OnCurrencyChange, which keeps the chosen currency and enables Save
 * only when it differs from the stored one. Save resends the member's other stored preferences
 * with the new code, updates local storage and the cached dashboard on success, then notifies the
 * owner and detaches; a failure shows an error dialog before detaching.
 */
using System;
using System.Collections.Generic;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Core.Models.CopyWriteModels;
using DALVIREN.Droid.CustomRenderers;
using Java.Lang;
using DALVIREN.Droid.Adapters;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using DALVIREN.Droid.LocalStorage;
using Newtonsoft.Json;
using DALVIREN.Droid.PlatformHelper.DALVIRENAnalytics;

namespace DALVIREN.Droid.Activities.Fragments
{
    /// <summary>
    /// Implementing CurrencyAdapterChangeInterface lets this fragment be handed to the adapter as
    /// its change callback, which routes selection changes into OnCurrencyChange.
    /// </summary>
    public class CurrencyListFragment : Android.Support.V4.App.Fragment,CurrencyAdapterChangeInterface
    {
        private Android.Support.V7.Widget.RecyclerView CurrencyRecyclerView;
        private ImageView BackButton;
        private LocalStorageUtility localStorage;
        private Android.Support.V7.Widget.RecyclerView.LayoutManager mLayoutManager;
        private CurrencyListAdapter mAdapter;
        private DalvirenCustomTextView Title_textView;
        /// <summary>
        /// Used once, after a successful save, so the owning screen can react to the new currency.
        /// </summary>
        private IUpdateAccountPrefrence updateListener;
        private DalvirenCustomButton SaveButton;
        /// <summary>
        /// Snapshot from local storage; its language, events, offers, room and notification values
        /// are resent unchanged with every currency update.
        /// </summary>
        private Preference StoredPref;
        /// <summary>
        /// Cached account preference; after a successful update, only its first preference entry is
        /// edited and saved back.
        /// </summary>
        private AccountPreference acountPrefrence;
        /// <summary>
        /// Written by both the item click handler and OnCurrencyChange; read when Save builds the
        /// request and again when the dashboard is refreshed.
        /// </summary>
        CurrencyData selectedCurrency;
        private AlertDialog progressDialog;
        private DalvirenSuccessDialog successDialog;
        private DalvirenSuccessDialog failureDialog;
        private UserProfile userProfile;
        LangAccountPreferenceModel langAccountPreference;

        public CurrencyListFragment(IUpdateAccountPrefrence updateAccountPrefrence)
        {
            updateListener = updateAccountPrefrence;
        }
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {

          
            View view = inflater.Inflate(Resource.Layout.fragment_currency_list, null);
            // Fetched before the views are built because SetCopyRightLanguage and the failure
            // dialog both read their text from it.
            langAccountPreference = (LangAccountPreferenceModel)DALVIRENApplication.Current.LanguageHelper.getLanguageData(new LangAccountPreferenceModel());

            AdobeAnalytics.GetInstance().TrackScreen(AdobeAnalytics.ScreenNames.CHANEL_SELECTION);
            ChangeStatusBarColor();
            InitializeViews(view);
            InitializeData();

            // Runs after InitializeData, so the localized title replaces the fixed "Currency" text
            // set there.
            SetCopyRightLanguage();
            return view;
        }
        private void ChangeStatusBarColor()
        {
            // On versions below Lollipop the window is left as it is.
            if (Android.OS.Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.Lollipop)
            {

                Activity.Window.ClearFlags(WindowManagerFlags.TranslucentStatus);
                Activity.Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);

                Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LayoutFullscreen;
                Activity.Window.SetStatusBarColor(new Android.Graphics.Color(Context.GetColor(Resource.Color.white)));

                // Each assignment replaces the whole flag set, so the final value is
                // LightStatusBar alone, which draws dark status-bar icons over the white bar set
                // above.
                Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LightStatusBar;

            }
        }
        private void InitializeViews(View view)
        {
            CurrencyRecyclerView = view.FindViewById<Android.Support.V7.Widget.RecyclerView>(Resource.Id.ExpiringPoints_recyclerView);
            Title_textView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.currency_list_Title_textView);
            BackButton = view.FindViewById<ImageView>(Resource.Id.currency_list_back_imageView);

            this.SaveButton = view.FindViewById<DalvirenCustomButton>(Resource.Id.preference_Save_btn);

            CurrencyRecyclerView.AddItemDecoration(new Android.Support.V7.Widget.DividerItemDecoration(CurrencyRecyclerView.Context, Android.Support.V7.Widget.DividerItemDecoration.Vertical)); //Adding Divider line

            // Save stays disabled until OnCurrencyChange sees a currency that differs from the
            // stored one. Until then selectedCurrency has no value to send.
            this.SaveButton.Enabled = false;
        }
        private void SetCopyRightLanguage()
        {
            this.Title_textView.Text = langAccountPreference.Account_prefrence_personal_prefrence_currency;
            this.SaveButton.Text = langAccountPreference.Account_details_contact_details_save;
        }
        private void InitializeData()
        {
            localStorage = LocalStorageUtility.GetInstance();
            StoredPref = localStorage.GetUserPreference();
            acountPrefrence = localStorage.GetUserAccountPreference();
            userProfile = localStorage.GetuserProfile();
            mLayoutManager = new Android.Support.V7.Widget.LinearLayoutManager(Activity);
            CurrencyRecyclerView.SetLayoutManager(mLayoutManager); //Attaching Layout Manager to the Recyclerview

            List<CurrencyData> currencyValues = CommonUtility.GetCurrencyListData();
            // Ordering by code puts, for example, AUD before EUR before USD; the adapter is built
            // from this sorted list, so click positions index into the same order.
            currencyValues.Sort((pair1, pair2) => pair1.code.CompareTo(pair2.code));

            if (currencyValues != null && currencyValues.Count > 0)
            {
                // The adapter receives the sorted list, this fragment as the change callback, and
                // the stored preferred currency code.
                mAdapter = new CurrencyListAdapter(currencyValues, this, localStorage.GetPreferredCurrency());
                mAdapter.ItemClick += CurrencyAdapterClicked;
                CurrencyRecyclerView.SetAdapter(mAdapter);//Attaching Adapter To Recyclerview
            }
            Title_textView.Text = "Currency";
            BackButton.Clickable = true;
            BackButton.Click += delegate
            {
                OnBackClicked();
            };
            SaveButton.Clickable = true;
            SaveButton.Click+= delegate {
                OnSaveButtonClicked();
            };
            // Built once here and reused for every save; because it is not cancelable, the user
            // cannot dismiss it while the request is running.
            AlertDialog.Builder diablogBuilder = new AlertDialog.Builder(Activity);
            diablogBuilder.SetCancelable(false);
            diablogBuilder.SetView(Resource.Layout.fragment_progress_loading);
            progressDialog = diablogBuilder.Create();
            // The transparent background leaves only the loading layout visible.
            progressDialog.Window.SetBackgroundDrawable(new ColorDrawable(Android.Graphics.Color.Transparent));
        }

        private void OnSaveButtonClicked()
        {
            CallUpdateMemeberInformationApi();
            
        }

        /// <summary>
        /// The click handler starts this method without waiting for it; the awaits keep the UI
        /// thread free while the progress dialog blocks input.
        /// </summary>
        private async void CallUpdateMemeberInformationApi()
        {
            UpdateAccountPreferenceInput memberInformationData = new UpdateAccountPreferenceInput();
            // When no stored preference exists, only currencyCode is filled, and memberId and the
            // other fields keep their defaults.
            if (StoredPref != null)
            {
                memberInformationData.memberId = userProfile.memberId;
                memberInformationData.language = StoredPref.language;
                memberInformationData.eventsAndActivities = StoredPref.eventsAndActivities;
                memberInformationData.offers = StoredPref.offers;
                memberInformationData.roomPreferences = StoredPref?.RoomPrefernces;
                memberInformationData.appNotification = StoredPref.AppNotification;
            }
            memberInformationData.currencyCode = selectedCurrency.code;

            // Showing the dialog goes through the UI thread, and the IsShowing check stops a
            // second Show if it is already visible.
            Activity.RunOnUiThread(() =>
            {
                if (!progressDialog.IsShowing)
                {
                    progressDialog.Show();
                }
            });
            DalvirenResult response = await DALVIRENApplication.Current.RestService.UpdateMemberPreference(memberInformationData, localStorage.GetUserToken(), 0);
            if (response.IsSuccess)
            {
                // Local copies are updated only when the cached preference has at least one entry,
                // and entry 0 is treated as the member's preference.
                if (acountPrefrence != null &&
                    acountPrefrence.preference != null &&
                    acountPrefrence.preference.Count > 0)
                {
                    acountPrefrence.preference[0].currency = selectedCurrency.code;
                    localStorage.UpdateAccountPreferences(acountPrefrence);
                    // Saving the code into the cached dashboard lets screens show the new currency
                    // without waiting for a dashboard fetch.
                    localStorage.UpdatememberDashboardCurrency(selectedCurrency.code);  // TO AVoid calling member Dashbaord
                    
                    
                }
                DalvirenResult dashboardResponse = null;
                // The refresh uses the new code together with the language from entry 0. With no
                // entry, dashboardResponse stays null, so both the refresh and the analytics call
                // are skipped.
                if (acountPrefrence != null &&
                    acountPrefrence.preference != null &&
                    acountPrefrence.preference.Count > 0)
                {
                    dashboardResponse = await DALVIRENApplication.Current.RestService.GetMemberDashBoardInfo(
                        localStorage.GetUserToken(),
                        localStorage.GetuserProfile().memberId,
                        selectedCurrency.code,
                        acountPrefrence.preference[0].language,
                        0);
                }
                // A failed dashboard refresh does not change the outcome, because the success path
                // below still runs once the preference update has succeeded.
                if (dashboardResponse != null && dashboardResponse.IsSuccess)
                {
                    string PreferenceCategory = "Personal Preferences";
                    string preferenceDetails = "Currency : " + selectedCurrency.code;
                    GuestAnalytics.GetAnalyticsInstance().TrackPreferences(PreferenceCategory, preferenceDetails);
                    // The response body is parsed as JSON; a null result leaves the previously
                    // saved dashboard in place.
                    MemberDashboardOutput dashboardData = JsonConvert.DeserializeObject<MemberDashboardOutput>(dashboardResponse.ResponseMessage);

                    if (dashboardData != null)
                    {                        
                        localStorage.SaveDashboardData(dashboardData);                      
                    }
                }

                // The progress dialog is dismissed in both branches before the screen closes or
                // the error dialog appears.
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
        /// No dialog is shown here; a successful save goes straight to notifying the listener and
        /// closing the screen.
        /// </summary>
        private void ShowSuccessDialog()
        {
            BtnSuccessOkClick();

        }
        private void ShowFailureDialog()
        {
            string title = langAccountPreference.Account_prefrence_personal_prefrence_currency;
            string message = langAccountPreference.Unexpected_error_popup_message;
            failureDialog = new DalvirenSuccessDialog(Context, title, message, new EventHandler(this.OnFailureOkClik));
            // The dialog takes 80% of the screen width (for example, 1080 px becomes 864 px), and
            // its height wraps the content.
            int width = (int)(Resources.DisplayMetrics.WidthPixels * 0.8);
            failureDialog.GetPopupDialog().Window.SetLayout(width, ViewGroup.LayoutParams.WrapContent);
            failureDialog.ShowDialog();
        }

        private void BtnSuccessOkClick()
        {
            // The listener is told first and the fragment is detached second, so the owner reacts
            // while this fragment is still attached.
            updateListener.UpdateCurrency();
            OnBackClicked();
        }

        /// <summary>
        /// After the error is acknowledged the screen closes, so the user has to reopen it to try
        /// again.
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
        /// Detaching removes the fragment's view but keeps the instance in the fragment manager,
        /// and the commit is applied asynchronously.
        /// </summary>
        private void OnBackClicked()
        {
            Android.Support.V4.App.FragmentTransaction fragmentTransaction = Activity.SupportFragmentManager.BeginTransaction();
            fragmentTransaction.Detach(this);
            fragmentTransaction.Commit();
        }
        /// <summary>
        /// Takes the item at the clicked position from the adapter's list; it leaves the Save
        /// button's state alone, since only OnCurrencyChange changes that.
        /// </summary>
        private void CurrencyAdapterClicked(object sender, int position)
        {
            selectedCurrency = mAdapter.CurrencyList[position];
        }

        /// <summary>
        /// Codes are compared as strings. With "USD" stored, picking "EUR" enables Save and keeps
        /// EUR. Picking "USD" again disables Save, while selectedCurrency still holds EUR.
        /// </summary>
        public void OnCurrencyChange(CurrencyData currency)
        {
         
            if (localStorage.GetPreferredCurrency().Equals(currency.code))
            {
                this.SaveButton.Enabled = false;
            }
            else
            {
                this.selectedCurrency = currency;
                this.SaveButton.Enabled = true;
            }
            
        }
    }
}
