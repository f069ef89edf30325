/*
 * Runs the mobile room key screen for one reservation: it requests a key from the backend,
 * registers the device with the LEGIC mobile SDK through the inherited mManager, and unlocks a
 * door over BLE. Setup is a chain of calls and SDK events: an endpoint request returns an
 * invitation code, InitiateRegistration and Register follow, and then an issue-key call and a
 * backend sync mark the key ready. Unlocking activates the SDK file whose ReservationNumber
 * metadata equals the reservation's PmsResId, runs a 15-second countdown and reads the lock's
 * reply in ReaderLcMessageEvent. Sync results reach BackendSynchronizeDoneEvent, which runs
 * whichever stored completion delegate is set, so flows that wait on a sync set their delegate
 * before calling SynchronizeWithBackend.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Timers;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.CopyWriteModels;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.ViewModels.Base;
using DALVIREN.Core.ViewModels.ReservationModule;
using DALVIREN.Droid.Activities.Fragments;
using DALVIREN.Droid.Activities.SafflokTesting.SafflokUtils;
using DALVIREN.Droid.CustomRenderers;
using Java.Text;
using Java.Util;
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Support.V4.App;
using Android.Text.Method;
using Android.Util;
using Android.Views;
using Android.Widget;
using Com.Legic.Mobile.Sdk.Api.Exception;
using Com.Legic.Mobile.Sdk.Api.Types;
using Xamarin.Essentials;
using Android.Graphics;
namespace DALVIREN.Droid.Activities.Fragments.SafflokMobileKey
{
    /// <summary>
    /// Receives SDK events by overriding the hooks of SafflockKeyBaseFragment, which also supplies
    /// mManager and log. It passes itself to the view model and to the key settings screen so they
    /// can call back through the interfaces it implements.
    /// </summary>
    public class SafflockMobileKeyRequestFragment : SafflockKeyBaseFragment, ISafLockMobileKeyInteraction, ISafflockMobileKeyRequestFragment
    {
  

        ProgressBar CenterProgressBar;
        DalvirenCustomTextView TimerText;
        RelativeLayout CircularLayout;
        DalvirenCustomTextView InfoTitleTextView, InfoMessgaeTextView;
        /// <summary>
        /// Endpoint id from the last endpoint response that carried an invitation code;
        /// PerformMobileKeyOperations sets it on its full setup route.
        /// </summary>
        string responseEndpoint;

        ImageView CircleBackgroundImageView, CenterTickImageView;


        DalvirenSuccessDialog failureDialog;

        DalvirenSuccessDialog InternetFailureDialog;



        DalvirenCustomTextView Title_textView, SettingsTextView;

        ImageView BackButton;

        CurrentReservation currentDisplayedReservation;
        SafLockMobileKeySettingsViewModel safLockSettingsViewModel;
        /// <summary>
        /// Handler bound to the looper of the thread that creates the fragment;
        /// UpdateUiAfterLockOpened uses it to post the delayed return after a successful unlock.
        /// </summary>
        Handler handler = new Handler();
        /// <summary>
        /// Seconds left in the unlock countdown. It starts at 15 and Timer_TickHandler lowers it
        /// once per second; the attempt counts as timed out at 0 unless the lock has already
        /// granted access.
        /// </summary>
        int elapsedTimeVal = 15;

        String MobileDeviceId;

        MobileKeyStatus mobileKeyStatus;
        MobileKeyStatusType mobileKeyStatusType;

        DalvirenCustomTextView SaflokResponseTextView;

        System.Timers.Timer _timer;
        /// <summary>
        /// True once the lock has granted access for the current attempt. It stops the timer's
        /// expiry and UpdateUiForFailure from drawing a failure screen over the success screen, and
        /// StartTimer clears it for each new attempt.
        /// </summary>
        bool StopRunnableIsDoorOpened;
        /// <summary>
        /// BackendSynchronizeDoneEvent reads the completion delegates below to decide which flow a
        /// sync result belongs to. It checks them in a fixed order and runs only the first one that
        /// is set, so a delegate that is never cleared stops the ones checked after it from ever
        /// running.
        /// </summary>
        Action<bool> SafflokInitialCompletionHandler;
        /// <summary>
        /// SystemClock.ElapsedRealtime in milliseconds of the last accepted tap on the settings
        /// text, used to drop repeat taps within one second.
        /// </summary>
        long mLastClickTime;
        Action<bool> CallActivateFilesCompletionHandler;
        Action IssueMobileKeyHandler;
        Action<bool> onSuccessCompletion;
        /// <summary>
        /// Key being removed; after each sync the SDK files are searched for it until it is gone.
        /// </summary>
        MobileKeyInfo DeletedMobileKey;
        Action<bool> UpdateRemoveKeyCompletionHandler;
        /// <summary>
        /// Number of extra syncs already requested while waiting for the removed key to leave the
        /// SDK; the removal flow stops asking for more once it reaches 3.
        /// </summary>
        int DeletKeyMaxRetryCount;

        /// <summary>
        /// The reservation drives every key lookup in this class: its PmsResId is matched against
        /// each SDK file's ReservationNumber metadata, and its RoomNumber sets the screen title.
        /// </summary>
        public SafflockMobileKeyRequestFragment(CurrentReservation currentDisplayedReservation1)
        {
            this.currentDisplayedReservation = currentDisplayedReservation1;
        }
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Views are bound before any of the work below so the completion and the status
            // layouts have targets to write to. The tab bar hidden here is shown again in OnStop.
            View view = inflater.Inflate(Resource.Layout.fragment_mobilekey_request_, container, false);
            MobileDeviceId = DALVIRENApplication.Current.GetSafflokDeviceId();
            InitializeView(view);

            if (this.Activity is DashboardActivity dashboardActivity)
                dashboardActivity.HideTabBar();

            // When the SDK is already registered, this completion runs at once on the calling
            // thread. It clears the stored initial handler and builds the view model, and then on
            // the UI thread it fills the screen, stops the shared loader and starts unlocking
            // straight away if the key was already created. When the SDK is not registered,
            // CallUpdateEndPoint fills the screen itself and never calls this delegate.
            CallUpdateEndPoint(isSuccess =>
            {
                SafflokInitialCompletionHandler = null;
                InitializeViewModel();
                Activity?.RunOnUiThread(() =>
                {
                    InitializeData();
                    DalvirenProgressIndicator.Instance.StopLoader();
                    if (mobileKeyStatus != null)
                    {
                        if (mobileKeyStatus.CurrentKeyStatus.Equals(MobileKeyStatusType.KeyCreatedSuccessfully))
                        {
                            StartUnLock();
                        }
                    }

                });
            });
            return view;
        }

        private void InitializeViewModel()
        {
            // Builds a new view model for this device name, hands it this fragment as its
            // interaction, and asks it for the reservation's key status. The cached status and its
            // type then steer the click handlers and InitializeData.
            safLockSettingsViewModel = new SafLockMobileKeySettingsViewModel(DeviceInfo.Name, new List<string>(), this);

            mobileKeyStatus = safLockSettingsViewModel.HandleMobilekeyClick(currentDisplayedReservation);
            mobileKeyStatusType = mobileKeyStatus.CurrentKeyStatus;

        }


        /// <summary>
        /// Any exception is reported through CommonUtility.ReportLog and not rethrown. Unlike
        /// UpDateEndPoint, this method does not call the completion with false when an exception
        /// occurs.
        /// </summary>
        public void CallUpdateEndPoint(Action<bool> CompletionHandler)
        {

            try
            {
                if (mManager.IsRegisteredToBackend)
                {
                    // The delegate is stored before it is invoked, and the completion passed from
                    // OnCreateView sets it back to null. BackendSynchronizeDoneEvent therefore
                    // only routes a sync to it while it is still set.
                    SafflokInitialCompletionHandler = CompletionHandler;

                    SafflokInitialCompletionHandler.Invoke(true);

                }
                else
                {
                    // On an unregistered device the screen is filled from the view model at once.
                    // It shows the request-key layout for every status other than
                    // KeyCreatedSuccessfully.
                    InitializeViewModel();

                    InitializeData();

                }
            }
            catch (Exception ex)
            {
                CommonUtility.ReportLog(ex, "UpDateEndPoint");
            }
        }
        /// <summary>
        /// Looks up every view once and wires the three tap targets. The response log view starts
        /// hidden but scrollable, so addLineToLogView can keep appending to it.
        /// </summary>
        void InitializeView(View view)
        {
            SaflokResponseTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.SaflokResponseTextView);
            SaflokResponseTextView.Visibility = ViewStates.Gone;
            SaflokResponseTextView.MovementMethod = new ScrollingMovementMethod();
            CenterProgressBar = view.FindViewById<ProgressBar>(Resource.Id.progressBar);
            Title_textView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.Title_textView);
            CenterProgressBar = view.FindViewById<ProgressBar>(Resource.Id.progressBar);
            CenterTickImageView = view.FindViewById<ImageView>(Resource.Id.MobileKeyTick);
            CircleBackgroundImageView = view.FindViewById<ImageView>(Resource.Id.whiteCentercle);
            CircularLayout = view.FindViewById<RelativeLayout>(Resource.Id.progressCircleLayout);
            TimerText = view.FindViewById<DalvirenCustomTextView>(Resource.Id.timerText);
            InfoTitleTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.infoTitle);
            InfoMessgaeTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.infoMessage);

            TimerText.Text = "";
            InfoMessgaeTextView.Text = "";


            SettingsTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.settingsTextView);
            SettingsTextView.Clickable = true;
            SettingsTextView.Click += SettingsTextView_Click;



            BackButton = view.FindViewById<ImageView>(Resource.Id.BackButton);
            BackButton.Clickable = true;
            BackButton.Click += (sender, e) =>
            {
                OnBackClicked();
            };

            CenterTickImageView.Clickable = true;
            // This method will perform the end point request and issue mobile key if required
            CenterTickImageView.Click += (sender, e) =>
            {
                // Without backend registration, the tap starts the full setup chain: an endpoint
                // token, then registration, then key issue. With registration it goes straight to
                // StartUnLock, which then finds the reservation's file or syncs to get it.
                if (!mManager.IsRegisteredToBackend)
                {
                    UpdateUiForPerformMobileKey();
                    ApiCallToGetToken();

                }
                else
                {
                    StartUnLock();
                }
            };

            TimerText.Clickable = true;
            TimerText.Click += (sender, e) =>
            {
                // The timer text doubles as the request and retry button. With status UnAvailable
                // a tap starts the request flow, with KeyCreatedSuccessfully it starts another
                // unlock attempt, and with any other status it does nothing.
                if (mobileKeyStatus != null)
                {
                    if (mobileKeyStatus.CurrentKeyStatus.Equals(MobileKeyStatusType.UnAvailable))
                    {
                        PerformMobileKeyOperations();
                    }
                }
                if (mobileKeyStatus != null)
                {
                    if (mobileKeyStatus.CurrentKeyStatus.Equals(MobileKeyStatusType.KeyCreatedSuccessfully))
                    {
                        StartUnLock();
                    }
                }
            };

        }

        /// <summary>
        /// Picks the setup route from two facts: whether the SDK is registered, and whether the
        /// view model still has earlier endpoint info. If either is missing, it makes a full
        /// endpoint request with this device's id and then registers. If both are present, it makes
        /// an endpoint request with an empty device id and, when that returns an invitation code,
        /// issues the key directly.
        /// </summary>
        public async void PerformMobileKeyOperations()
        {

            //Call Endpoint

            var existingEndpointInfo = safLockSettingsViewModel.GetPreviousEndpointInfo();
            if (!mManager.IsRegisteredToBackend || existingEndpointInfo == null)
            {
                var deviceId = DALVIRENApplication.Current.GetSafflokDeviceId();
                DALVIRENLoger.WriteLine("deviceId == " + deviceId);

                if (DalvirenConnectivityHelper.Current.IsNetworkAvailable)
                {
                    UpdateUiForPerformMobileKey();
                    var endpointoutput = await safLockSettingsViewModel.GetEndPoint(currentDisplayedReservation, deviceId); ;

                    // Success needs both a response and a non-empty invitation code. The code
                    // becomes the registration token, and the endpoint id becomes part of the SDK
                    // registration id.
                    if (endpointoutput != null && !string.IsNullOrEmpty(endpointoutput.CredentialResponse?.InvitationCode))
                    {
                        responseEndpoint = endpointoutput.CredentialResponse.EndpointId;
                        DALVIRENLoger.LogMobileKeyStatus(MobileKeyLogState.ApiSetupEndPointSuccess, safLockSettingsViewModel?.LstLabels, endpointoutput.CredentialResponse.InvitationCode, "AssaAbloy");

                        RegisterDeviceTokenFirstTime(endpointoutput.CredentialResponse.InvitationCode, endpointoutput.CredentialResponse.EndpointId);

                        ShowToast("Set up end point called succesfully");
                    }
                    else
                    {
                        // A "400" status with IsUserBlocked set shows the assistance screen with
                        // the localized unable-to-request text. Any other miss, including a null
                        // response, gets the generic request error, because its string matches
                        // none of UpdateUiForFailure's keywords.
                        if (endpointoutput?.Status == "400" && endpointoutput?.IsUserBlocked == true)
                        {
                            UpdateUiForFailure("IssueKeyFailed", safLockSettingsViewModel.Language.Mobile_key_unable_request_key);
                        }
                        else
                        {
                            UpdateUiForFailure("Get end point api failure ");
                        }


                        ShowToast("get end point api failure  ");
                    }
                }
                else
                {
                    ShowNoInternetCoonectionDialog();
                }
                
            }
            else
            {
                UpdateUiForPerformMobileKey();
                // On this route the invitation code only confirms the endpoint. Registration is
                // skipped, and CallIssueMobileKey reads the endpoint id from
                // GetPreviousEndpointInfo.
                var endpointoutput = await safLockSettingsViewModel.GetEndPoint(currentDisplayedReservation, ""); ;

                if (endpointoutput != null && !string.IsNullOrEmpty(endpointoutput.CredentialResponse?.InvitationCode))
                {
                    CallIssueMobileKey();
                    ShowToast("Issue mobile called but endpoint not required");
                }
                else
                {
                    UpdateUiForFailure("Get end point api failure ");
                    ShowToast("get end point api failure  for empty device Id");
                }

            }
        }
        void ShowToast(string message)
        {
          
        }

        public override void SetCopyRightLanguage()
        {
        }

        /// <summary>
        /// The message comes from the language data and the title from Android resources. The
        /// dialog is sized to 80% of the screen width, for example (int)(1080 * 0.8) = 864 px on a
        /// 1080 px wide display, and its OK button only hides it.
        /// </summary>
        void ShowNoInternetCoonectionDialog()
        {
            var languageData = DALVIRENApplication.Current.LanguageHelper.getLanguageData(new LangModel());
            var message = languageData?.Application_No_internet_connection;
            var title = Resources.GetString(Resource.String.OfflineServerError_Title);

            InternetFailureDialog = new DalvirenSuccessDialog(Activity, title, message,OnFailureOkClik);
            var width = (int)(Resources.DisplayMetrics.WidthPixels * 0.8);
            InternetFailureDialog.GetPopupDialog().Window.SetLayout(width, ActionBar.LayoutParams.WrapContent);
            InternetFailureDialog.ShowDialog();
        }

        void OnFailureOkClik(object sender, EventArgs e)
        {
            if (InternetFailureDialog != null)
            {
                InternetFailureDialog.HideDialog();


            }

        }


        private void SettingsTextView_Click(object sender, EventArgs e)
        {      
            // Taps less than 1000 ms after the last accepted one are dropped and do not move
            // mLastClickTime. With an accepted tap at 5000 ms, a tap at 5600 is ignored and a tap
            // at 6100 is accepted.
            if (SystemClock.ElapsedRealtime() - mLastClickTime < 1000)
                return;
            else
                mLastClickTime = SystemClock.ElapsedRealtime();
            StopScan();
            // Key labels are rebuilt from the SDK before the settings screen opens, so it lists
            // the files present at that moment.
            safLockSettingsViewModel.LstKeyCodes = GetKeyLables();

            FragmentTransaction trans = Activity.SupportFragmentManager.BeginTransaction();

            // The settings fragment is added on top of this one rather than replacing it. It
            // receives whether the countdown was running, and ComeBackFromSettingsScreen later
            // uses that flag.
            SafflockKeySettingsFragment settings = new SafflockKeySettingsFragment(safLockSettingsViewModel, this, _timer?.Enabled ?? false, currentDisplayedReservation);

            trans.Add(Resource.Id.DASHBOARD_FrameLayout, settings);
            trans.AddToBackStack(null);
            trans.CommitAllowingStateLoss();
            // A running unlock attempt is abandoned when settings open: the timer is disposed and
            // the Retry layout is shown, so the countdown does not resume on return.
            if (_timer != null && _timer.Enabled)
            {
                StopTimer();
                UpdateUiForFailure("Retry");
            }
        }

        /// <summary>
        /// Recomputes the key status from the view model and draws the matching layout. Only
        /// KeyCreatedSuccessfully gets the ready-to-unlock layout; UnAvailable and every other
        /// status, registered or not, get the request layout. The base fragment's
        /// updateInterfaceStatus then runs in both cases.
        /// </summary>
        private void InitializeData()
        {
            Title_textView.Text = safLockSettingsViewModel?.Language?.GetRoomTitle(currentDisplayedReservation?.RoomNumber);
            SettingsTextView.Text = safLockSettingsViewModel?.Language?.Mobile_key_request_error_settings;
            mobileKeyStatus = safLockSettingsViewModel?.HandleMobilekeyClick(currentDisplayedReservation);
            mobileKeyStatusType = mobileKeyStatus.CurrentKeyStatus;
            try
            {
                if (mobileKeyStatusType.Equals(MobileKeyStatusType.KeyCreatedSuccessfully))
                {
                    ShowReadyForUnlockUi();
                }
                else if (mobileKeyStatusType.Equals(MobileKeyStatusType.UnAvailable))
                {
                    ShowUiBeforeSdkInitialization();
                }
                else
                {
                    if (!mManager.IsRegisteredToBackend)
                    {
                        ShowUiBeforeSdkInitialization();
                    }

                    else
                    {
                        ShowUiBeforeSdkInitialization();
                    }


                }

                updateInterfaceStatus();

            }
            catch (LegicMobileSdkException e)
            {
                log(e.LocalizedMessage);
            }

        }

        /// <summary>
        /// Request layout: the timer text shows the localized request label and is made tappable
        /// again, because the IssueKeyFailed layout turns its clicks off.
        /// </summary>
        void ShowUiBeforeSdkInitialization()
        {
            InfoMessgaeTextView.SetTextColor(Color.ParseColor("#4D4D4D"));
            CenterProgressBar.Visibility = ViewStates.Gone;
            CenterTickImageView.Visibility = ViewStates.Gone;
            TimerText.Visibility = ViewStates.Visible;
            TimerText.Text = safLockSettingsViewModel?.Language?.Mobile_key_request_request;
            InfoTitleTextView.Text = safLockSettingsViewModel?.Language?.Mobile_key_request_request_mobile_key;
            InfoMessgaeTextView.Text = safLockSettingsViewModel?.Language?.Mobile_key_request_easy_access;
            CircleBackgroundImageView.SetImageResource(Resource.Drawable.tap_to_unlock_arc);
            TimerText.Clickable = true;
        }



        /// <summary>
        /// Resets the countdown to 15 before calling StartTimer. A retry therefore always restarts
        /// from 15, even when an earlier timer object still exists and StartTimer keeps it.
        /// </summary>
        void UpdateUiWhileStartingUnlock()
        {
            InfoMessgaeTextView.SetTextColor(Color.ParseColor("#4D4D4D"));
            elapsedTimeVal = 15;
            CircleBackgroundImageView.SetImageResource(Resource.Drawable.tap_to_unlock_arc_timer);
            CenterProgressBar.Visibility = ViewStates.Gone;
            CenterTickImageView.Visibility = ViewStates.Gone;
            TimerText.Visibility = ViewStates.Visible;
            TimerText.Text = elapsedTimeVal.ToString();
            InfoTitleTextView.Text = safLockSettingsViewModel?.Language.Mobile_key_timer_unlocking; ;
            InfoMessgaeTextView.Text = safLockSettingsViewModel?.Language.Mobile_key_timer_hold_phone_near_the_door;

            StartTimer();

        }

        void StartTimer()
        {
            // The countdown digits use a larger autosize range (50 to 56 dp) and the text_80 size.
            // StopTimer, the timer's expiry and the failure layouts restore 18 to 32 dp and
            // text_72 for label text.
            TimerText?.SetAutoSizeTextTypeUniformWithConfiguration(50, 56, 2, (int)ComplexUnitType.Dip);
            TimerText.SetTextSize(ComplexUnitType.Px, Resources.GetDimension(Resource.Dimension.text_80));


            // Each attempt starts as not opened. A timer is created only when none exists, so
            // calling this while a countdown runs keeps the same one-second timer ticking.
            StopRunnableIsDoorOpened = false;
            if (_timer == null)
            {
                elapsedTimeVal = 15;
                // System.Timers.Timer raises Elapsed on a thread-pool thread, so Timer_TickHandler
                // does its view work inside RunOnUiThread.
                _timer = new System.Timers.Timer(1000);
                _timer.Enabled = true;
                _timer.Elapsed += Timer_TickHandler;
                _timer.Start();

            }

        }


        /// <summary>
        /// Worked trace: after UpdateUiWhileStartingUnlock the text shows 15. Tick 1 shows 14 and
        /// tick 14 shows 1. Tick 15 brings the value to 0, stops the timer and, unless the lock
        /// already granted access, shows Retry and stops scanning. While Activity is null a tick
        /// does nothing, so the count does not move.
        /// </summary>
        void Timer_TickHandler(object sender, ElapsedEventArgs e)
        {
            Activity?.RunOnUiThread(() =>
            {
                elapsedTimeVal--;
                if (elapsedTimeVal <= 0)
                {
                    StopTimer();
                    try
                    {
                        TimerText?.SetAutoSizeTextTypeUniformWithConfiguration(18, 32, 2, (int)ComplexUnitType.Dip);
                        TimerText?.SetTextSize(ComplexUnitType.Px, Resources.GetDimension(Resource.Dimension.text_72));

                        if (!StopRunnableIsDoorOpened)
                        {
                            UpdateUiForFailure("Retry");
                            StopScan();
                        }

                    }
                    catch (Exception)
                    {
                        DALVIRENLoger.WriteLine("Exception during timer on finish ");
                    }
                }
                else
                {
                    TimerText.Text = elapsedTimeVal.ToString();
                }
            });
        }

        /// <summary>
        /// Can be called when no timer exists: the disposal step is skipped and only the label font
        /// is restored. Exceptions are logged rather than thrown.
        /// </summary>
        void StopTimer()
        {
            try
            {
                if (_timer != null)
                {
                    _timer.Enabled = false;
                    _timer?.Stop();
                    _timer?.Dispose();
                    _timer = null;
                }

                TimerText?.SetAutoSizeTextTypeUniformWithConfiguration(18, 32, 2, (int)ComplexUnitType.Dip);
                TimerText?.SetTextSize(ComplexUnitType.Px, Resources.GetDimension(Resource.Dimension.text_72));

            }
            catch (Exception e)
            {
                DALVIRENLoger.WriteLine("Exception" + e.Message);
            }
        }

        void UpdateTimerTextUi()
        {
            TimerText.Text = elapsedTimeVal.ToString();
        }

        /// <summary>
        /// The SDK is offered only BLE, and only when the device supports it, so the list may be
        /// empty. When unregistered, registration starts with an id built as "custom#" +
        /// MobileAppId + "-" + endpointId; for example, app id A1 and endpoint E7 give
        /// custom#A1-E7, and BackendRegistrationStartDoneEvent continues the chain. When already
        /// registered, the key is issued directly.
        /// </summary>
        void RegisterDeviceTokenFirstTime(string token, string endpointId)
        {

            List<RfInterface> rfInterfaceList = new List<RfInterface>();

            try
            {
                bool isBlEsupported = mManager.IsRfInterfaceSupported(RfInterface.Ble);
                if (isBlEsupported)
                    rfInterfaceList.Add(RfInterface.Ble);

                if (!mManager.IsRegisteredToBackend)
                {
                    mManager.InitiateRegistration("custom#" + SafLockMobileKeySettingsViewModel.MobileAppId + "-" + endpointId, rfInterfaceList, SafflokSettings.lcConfirmationMethod, token, LegicMobileSdkPushType.Gcm);
                }
                else
                {
                    // Call issue mobile key method for first time
                    CallIssueMobileKey();
                }
            }
            catch (LegicMobileSdkException e)
            {
                log("Exception during registration: " + e.LocalizedMessage);
            }
        }

        /// <summary>
        /// Ready layout: the tick image replaces the timer text as the visible tap target, and when
        /// the SDK is registered its click runs StartUnLock.
        /// </summary>
        void ShowReadyForUnlockUi()
        {
            CenterProgressBar.Visibility = ViewStates.Gone;
            CenterTickImageView.Visibility = ViewStates.Visible;
            TimerText.Visibility = ViewStates.Gone;

            CenterTickImageView.SetImageDrawable(Activity.GetDrawable(Resource.Drawable.lock_open_logo));
            CircleBackgroundImageView.SetImageResource(Resource.Drawable.tap_to_unlock_arc_timer);

            InfoTitleTextView.Text = safLockSettingsViewModel?.Language.Mobile_key_tap_to_unlock_door;
            InfoMessgaeTextView.Text = safLockSettingsViewModel?.Language.Mobile_key_15_sec_timer_start;
            InfoMessgaeTextView.SetTextColor(Color.ParseColor("#4D4D4D"));

        }

        /// <summary>
        /// Loading layout shown while the endpoint, registration or issue calls run. The spinner
        /// takes the place of both tap targets, so neither can be pressed during a request.
        /// </summary>
        void UpdateUiForPerformMobileKey()
        {
            InfoMessgaeTextView.SetTextColor(Color.ParseColor("#4D4D4D"));

            CenterProgressBar.Visibility = ViewStates.Visible;
            CenterTickImageView.Visibility = ViewStates.Gone;
            TimerText.Visibility = ViewStates.Gone;

            InfoTitleTextView.Text = safLockSettingsViewModel?.Language.Mobile_key_request_loading_requesting;
            InfoMessgaeTextView.Text = safLockSettingsViewModel?.Language.Mobile_key_request_loading_will_take_a_moment;
        }



        /// <summary>
        /// Starts the countdown first, then makes the reservation's SDK file active. A Deployed
        /// file for this reservation is activated at once. Otherwise a delegate is left for
        /// BackendSynchronizeDoneEvent and a sync is requested, and the file is activated when that
        /// sync succeeds. If the sync fails, no file is activated and the countdown ends on Retry.
        /// </summary>
        void StartUnLock()
        {

            Activity?.RunOnUiThread(() =>
            {
                InfoTitleTextView.Text = safLockSettingsViewModel?.Language.Mobile_key_timer_unlocking;
                InfoMessgaeTextView.Text = safLockSettingsViewModel?.Language.Mobile_key_timer_hold_phone_near_the_door;
                UpdateUiWhileStartingUnlock();

                if (IsKeyExistInSdk())
                {
                    Activity?.RunOnUiThread(() =>
                    {
                        activateFileForDALVIREN();
                    });
                }
                else 
                {
                    //if key is not their it will sync all keys
                    CallActivateFilesCompletionHandler = isSuccess =>
                    {
                        Activity?.RunOnUiThread(() =>
                        {
                            activateFileForDALVIREN();
                        });
                    };
                    // This method will be called after api call to sync all keys
                    mManager.SynchronizeWithBackend();

                    
                }


            });

        }


        /// <summary>
        /// Handles the lock's reply. BLEDataHandler decodes it; in both outcomes the timer stops
        /// first so its expiry cannot replace the result. The success or failure layout is then
        /// shown, both of which deactivate the file, and the raw message, interpreted message and
        /// error code are logged.
        /// </summary>
        public override void ReaderLcMessageEvent(byte[] data, LcMessageMode lcMessageMode, RfInterface rfInterface)
        {
            base.ReaderLcMessageEvent(data, lcMessageMode, rfInterface);

            BLEDataHandler BLEDataHandler = new BLEDataHandler(data);

            string strLog = "";
            if (BLEDataHandler.isAccessGranted())
            {
                // Set before StopTimer and the UI update, so that any later call to
                // UpdateUiForFailure shows the success layout instead of an error.
                StopRunnableIsDoorOpened = true;
                StopTimer();
                UpdateUiAfterLockOpened();
                strLog += "Door unlocked!!!\n";
            }
            else
            {
                StopRunnableIsDoorOpened = false;
                StopTimer();
                DoorOpenFailure();
                strLog += "Door unlock failed!!!\n";
            }

            strLog += "Raw Message from Lock:\n" + BLEDataHandler.getMessagestring() + "\n";

            strLog += "Interpreted Message from Lock:\n" + BLEDataHandler.getInterpretedMessagestring(Activity) + "\n";
            strLog += "Error code === " + BLEDataHandler.getErrorCode();

            log(strLog);
        }
        /// <summary>
        /// Deactivates the reservation's file so the key is no longer presented, shows the success
        /// layout with the tick no longer clickable, and vibrates for 300 ms. The vibration uses
        /// VibrationEffect on API 26 and later and the older call on earlier versions.
        /// </summary>
        void UpdateUiAfterLockOpened()
        {

            Activity?.RunOnUiThread(() =>
                 {
                     DeactivateFileForDALVIREN();
                     InfoMessgaeTextView.SetTextColor(Color.ParseColor("#4D4D4D"));

                     CircleBackgroundImageView.SetImageResource(Resource.Drawable.success_unlock_arc);
                     CenterProgressBar.Visibility = ViewStates.Gone;
                     CenterTickImageView.Visibility = ViewStates.Visible;
                     CenterTickImageView.SetImageDrawable(Activity.GetDrawable(Resource.Drawable.lock_confirm_logo));
                     TimerText.Visibility = ViewStates.Gone;
                     CenterTickImageView.Clickable = false;

                     InfoTitleTextView.Text = safLockSettingsViewModel?.Language.Mobile_key_unlock_successful_door_unlocked; ;
                     InfoMessgaeTextView.Text = safLockSettingsViewModel?.Language.Mobile_key_unlock_successful_have_a_pleasant_stay; ;

                     Vibrator vibrator = (Vibrator)Context.GetSystemService(Context.VibratorService);
                     // Vibrate for 300 milliseconds
                     if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
                     {
                         vibrator?.Vibrate(VibrationEffect.CreateOneShot(300, VibrationEffect.DefaultAmplitude));
                     }
                     else
                     {
                         vibrator?.Vibrate(300);
                     }
                 });

            //Going back
            handler.PostDelayed(new Java.Lang.Runnable(() =>
            {
                // After 3000 ms the fragment backs out: one back press leaves this screen, and
                // then, on the UI thread, a second one follows unless the fragment now on top is
                // the key settings or key count fragment.
                try
                {
                    OnBackClicked();



                    Activity?.RunOnUiThread(() =>
                    {

                        if (!(Activity.SupportFragmentManager.FindFragmentById(Resource.Id.DASHBOARD_FrameLayout) is SafflockKeySettingsFragment) && !(Activity?.SupportFragmentManager.FindFragmentById(Resource.Id.DASHBOARD_FrameLayout) is SafflockMobileKeyCountFragment))
                        {
                            OnBackClicked();
                        }
                    });

                }
                catch (Exception e)
                {
                    DALVIRENLoger.WriteLine("UpdateUiAfterLockOpened going back" + e.Message);
                }
            }), 3000);
        }

        /// <summary>
        /// Failure layout for a denied reply: the file is deactivated, the message switches to the
        /// error color, the timer text shows the timed-out retry label so it can be tapped again,
        /// and the phone vibrates for 500 ms, longer than the 300 ms on success.
        /// </summary>
        void DoorOpenFailure()
        {

            Activity?.RunOnUiThread(() =>
            {
                DeactivateFileForDALVIREN();
                InfoMessgaeTextView.SetTextColor(Color.ParseColor("#C10327"));
                TimerText?.SetAutoSizeTextTypeUniformWithConfiguration(18, 32, 2, (int)ComplexUnitType.Dip);
                TimerText?.SetTextSize(ComplexUnitType.Px, Resources.GetDimension(Resource.Dimension.text_72));

                InfoTitleTextView.Text = safLockSettingsViewModel?.Language.Mobile_key_retry_error_try_again;
                InfoMessgaeTextView.Text = safLockSettingsViewModel?.Language.Mobile_key_retry_error_unable_to_unlock_door;
                TimerText.Text = safLockSettingsViewModel?.Language.Mobile_key_retry_timed_out_retry;
                CenterProgressBar.Visibility = ViewStates.Gone;
                CenterTickImageView.Visibility = ViewStates.Gone;
                TimerText.Visibility = ViewStates.Visible;
                CircleBackgroundImageView.SetImageResource(Resource.Drawable.tap_to_unlock_arc);
                Vibrator vibrator = (Vibrator)Context?.GetSystemService(Context.VibratorService);
                if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
                {
                    vibrator?.Vibrate(VibrationEffect.CreateOneShot(500, VibrationEffect.DefaultAmplitude));
                }
                else
                {
                    vibrator?.Vibrate(500);
                }
            });
        }

        /// <summary>
        /// Stops and disposes the countdown timer before asking the activity to go back.
        /// </summary>
        void OnBackClicked()
        {

            StopTimer();
            Activity?.OnBackPressed();
        }


        // Delegate methods begins

        public override void BackendRegistrationStartDoneEvent(ILegicMobileSdkStatus status)
        {
            // Second step of registration. When the SDK reports that registration started
            // successfully, Register is called with the invitation code from the view model's
            // stored endpoint info. On failure nothing further happens in this method.
            base.BackendRegistrationStartDoneEvent(status);

            var existingEndpoint = safLockSettingsViewModel.GetPreviousEndpointInfo();

            if (status.IsSuccess)
            {
                log("\n Registtartion done");
                mManager.Register(existingEndpoint.InvitationCode);
            }
        }

        /// <summary>
        /// Routes one sync result to one flow. On success the checks run in this order: initial
        /// load, file activation, endpoint update, key removal, key issue. The first delegate that
        /// is set runs and the method returns; with none set, it only logs the files. On failure
        /// only the initial-load delegate runs, and it is still given true.
        /// </summary>
        public override void BackendSynchronizeDoneEvent(ILegicMobileSdkStatus status)
        {
            base.BackendSynchronizeDoneEvent(status);

            if (status.IsSuccess)
            {
                log("\n Synchronise done == " + Calendar.Instance.Time);

                
                //Triggred at initial state
                if (SafflokInitialCompletionHandler != null)
                {
                    getAllFiles();
                    SafflokInitialCompletionHandler.Invoke(true);
                    return;
                }

                //will be triggering when sdk keys does not contains booked keys
                //To activate keys
                if (CallActivateFilesCompletionHandler != null)
                {
                    getAllFiles();
                    CallActivateFilesCompletionHandler.Invoke(true);
                    return;
                }

                //On success of updating  endpoint
                if(onSuccessCompletion!=null)
                {
                    onSuccessCompletion.Invoke(true);
                    return;
                }

                //To update removed key
                if (UpdateRemoveKeyCompletionHandler != null)
                {
                    getAllFiles();

                    // Removal retry: the flow finishes when the key is gone or three extra syncs
                    // have been made. Trace: the count starts at 0 and the key is still present,
                    // so the count becomes 1 and a new sync starts; the same happens for 2 and
                    // then 3. The next sync sees the count at 3 and completes, so at most four
                    // syncs run, and the completion gets true in both cases.
                    if (!IsRoomNumberMatchingInSdk(DeletedMobileKey) || DeletKeyMaxRetryCount == 3)
                    {

                        UpdateRemoveKeyCompletionHandler.Invoke(true);
                    }
                    else
                    {
                        DeletKeyMaxRetryCount++;
                        mManager.SynchronizeWithBackend();
                    }

                    return;
                }

                //To issue mobile key
                if (IssueMobileKeyHandler != null)
                {
                    getAllFiles();
                    IssueMobileKeyHandler.Invoke();
                    return;
                }
                getAllFiles();
            }
            else
            {
                if (SafflokInitialCompletionHandler != null)
                {
                    getAllFiles();
                    SafflokInitialCompletionHandler.Invoke(true);
                }
            }
        }


        /// <summary>
        /// Last registration step. On success, BLE is switched on if it is supported and not yet
        /// active, and the key is then issued on the UI thread. On failure, the loader stops and
        /// the ready-for-unlock layout is shown.
        /// </summary>
        public override void BackendRegistrationFinishedDoneEvent(ILegicMobileSdkStatus legicSdkStatus)
        {
            base.BackendRegistrationFinishedDoneEvent(legicSdkStatus);

            if (legicSdkStatus.IsSuccess)
            {
                log("\nBackendRegistrationFinishedDoneEvent");
                if (mManager.IsRfInterfaceSupported(RfInterface.Ble) && !mManager.IsRfInterfaceActive(RfInterface.Ble))
                    mManager.ActivateRfInterface(RfInterface.Ble);

                Activity?.RunOnUiThread(() =>
                {
                    try
                    {
                        CallIssueMobileKey();
                    }
                    catch (Exception ex)
                    {
                        DALVIRENLoger.WriteLine(ex.StackTrace);
                    }
                });
            }
            else
            {
                Activity?.RunOnUiThread(() =>
                {
                    try
                    {

                        DalvirenProgressIndicator.Instance.StopLoader();
                        ShowReadyForUnlockUi();

                    }
                    catch (Exception ex)
                    {
                        DALVIRENLoger.WriteLine(ex.StackTrace);
                    }
                });
            }
        }

        /// <summary>
        /// Asks the backend to issue a key for the reservation to the stored endpoint. Success
        /// needs the status "success" in any letter case and a non-empty credential id. The new key
        /// then still has to reach the SDK, so a delegate is set and a sync started, and
        /// IssueMobileKeySynchronisationSucces marks the key ready. Otherwise the assistance layout
        /// shows the backend's error message.
        /// </summary>
        async void CallIssueMobileKey()
        {
            var existingEndpoint = safLockSettingsViewModel.GetPreviousEndpointInfo();

            System.Console.WriteLine("IssueMobielKey api call  ************* " + Calendar.Instance.Time);
            log("IssueMobielKey api call  ************* " + Calendar.Instance.Time);
            var isuueOutPut = await safLockSettingsViewModel.IssueMobilekey(currentDisplayedReservation, existingEndpoint?.EndpointId);
            if (isuueOutPut?.Status?.ToLower() == "success" && !string.IsNullOrEmpty(isuueOutPut?.VisionlineCredentialId))
            {
                // call sync to issue key
                log("\nIssue Mobile Key Succss" + Calendar.Instance.Time);
                System.Console.WriteLine("Issue Mobile Key Succss" + Calendar.Instance.Time);
                IssueMobileKeyHandler = IssueMobileKeySynchronisationSucces;
                mManager.SynchronizeWithBackend();
            }
            else
            {
                UpdateUiForFailure("IssueKeyFailed", isuueOutPut?.ErrorMessage);
                System.Console.WriteLine("IssueMobilekey", 0, "Failed");
            }
        }


        /// <summary>
        /// Endpoint request used by the tick tap on an unregistered device. Unlike
        /// PerformMobileKeyOperations, it does no connectivity check, and any miss shows the
        /// unable-to-request assistance layout.
        /// </summary>
        async void ApiCallToGetToken()
        {
            var deviceId = DALVIRENApplication.Current.GetSafflokDeviceId();

            var endpointoutput = await safLockSettingsViewModel.GetEndPoint(currentDisplayedReservation, deviceId); ;

            if (endpointoutput != null && !string.IsNullOrEmpty(endpointoutput.CredentialResponse?.InvitationCode))
            {
                RegisterDeviceTokenFirstTime(endpointoutput.CredentialResponse.InvitationCode, endpointoutput.CredentialResponse.EndpointId);
            }
            else
            {
                UpdateUiForFailure("IssueKeyFailed", safLockSettingsViewModel.Language.Mobile_key_unable_request_key);
            }

        }



        /// <summary>
        /// Chooses a failure layout by a case-sensitive substring search of failurestr, in this
        /// order: "Door", "Retry", "IssueKeyFailed", otherwise generic. For example, "Get end point
        /// api failure " contains none of them and gets the generic request error. message is used
        /// only by the IssueKeyFailed layout, and if the door has already reported open, the
        /// success layout is shown instead.
        /// </summary>
        void UpdateUiForFailure(string failurestr, string message = "")
        {
            try
            {

                if (StopRunnableIsDoorOpened)
                {
                    UpdateUiAfterLockOpened();
                }
                else
                {
                    InfoMessgaeTextView.SetTextColor(Color.ParseColor("#C10327"));
                    if (failurestr.Contains("Door"))
                    {
                        TimerText?.SetAutoSizeTextTypeUniformWithConfiguration(18, 32, 2, (int)ComplexUnitType.Dip);
                        TimerText?.SetTextSize(ComplexUnitType.Px, Resources.GetDimension(Resource.Dimension.text_72));

                        InfoTitleTextView.Text = safLockSettingsViewModel?.Language?.Mobile_key_retry_error_try_again;
                        InfoMessgaeTextView.Text = safLockSettingsViewModel?.Language.Mobile_key_retry_error_unable_to_unlock_door;
                        TimerText.Text = safLockSettingsViewModel?.Language?.Mobile_key_retry_error_retry;
                        CenterProgressBar.Visibility = ViewStates.Gone;
                        CenterTickImageView.Visibility = ViewStates.Gone;
                        TimerText.Visibility = ViewStates.Visible;
                        CircleBackgroundImageView.SetImageResource(Resource.Drawable.tap_to_unlock_arc);
                    }
                    else if (failurestr.Contains("Retry"))
                    {
                        InfoTitleTextView.Text = safLockSettingsViewModel?.Language?.Mobile_key_retry_error_try_again;
                        InfoMessgaeTextView.Text = safLockSettingsViewModel?.Language.Mobile_key_retry_timed_out_timed_out;
                        TimerText.Text = safLockSettingsViewModel?.Language?.Mobile_key_retry_error_retry;
                        CenterProgressBar.Visibility = ViewStates.Gone;
                        CenterTickImageView.Visibility = ViewStates.Gone;
                        TimerText.Visibility = ViewStates.Visible;
                        CircleBackgroundImageView.SetImageResource(Resource.Drawable.tap_to_unlock_arc);
                    }
                    else if (failurestr.Contains("IssueKeyFailed"))
                    {
                        InfoTitleTextView.Text = safLockSettingsViewModel?.Language.Mobile_key_request_assistance;
                        InfoMessgaeTextView.Text = message;
                        TimerText.Text = safLockSettingsViewModel?.Language?.Mobile_key_request_error_request;
                        CenterProgressBar.Visibility = ViewStates.Gone;
                        CenterTickImageView.Visibility = ViewStates.Gone;
                        TimerText.Visibility = ViewStates.Visible;
                        // The assistance layout turns off the timer text's clicks so the request
                        // cannot be repeated from here; ShowUiBeforeSdkInitialization turns them
                        // back on.
                        TimerText.Clickable = false;
                        CircleBackgroundImageView.SetImageResource(Resource.Drawable.sad_door_logo);
                    }
                    else
                    {
                        InfoTitleTextView.Text = safLockSettingsViewModel?.Language?.Mobile_key_request_error_try_again;
                        InfoMessgaeTextView.Text = safLockSettingsViewModel?.Language.Mobile_key_request_error_unable_to_assign_key;
                        TimerText.Text = safLockSettingsViewModel?.Language?.Mobile_key_request_error_request;
                        CenterProgressBar.Visibility = ViewStates.Gone;
                        CenterTickImageView.Visibility = ViewStates.Gone;
                        TimerText.Visibility = ViewStates.Visible;
                    }
                }
            }
            catch (Exception e)
            {
                DALVIRENLoger.WriteLine("UpdateUiForFailure " + e.Message);
            }

        }

        /// <summary>
        /// Logs every SDK file with its 1-based index and state. When the file id is non-empty, it
        /// also logs the id and each metadata pair. It reads the files only and changes nothing.
        /// </summary>
        public void getAllFiles()
        {
            log("Get all files from SDK");
            try
            {
                IList<ILegicNeonFile> sdkFiles = mManager.AllFiles;


                int index = 1;
                foreach (ILegicNeonFile file in sdkFiles)
                {
                    string info = "Index: " + (index++);
                    info += "\nState: " + file.FileState;

                    var fileId = file.GetFileId();
                    if (fileId.Length != 0)
                    {
                        info += "\nFile Id: " + SafflokKeyUtils.dataToByteString(file.GetFileId());

                        foreach (string key in file.MetaData.Keys)
                        {
                           System.Console.WriteLine("Key === " + key);
                            info += "\n" + key + ": " + file.MetaData[key].StringValue;
                        }
                    }
                   
                    log("\n sdk keys time " + Calendar.Instance.Time);
                    log("\n " + info);
                }



            }
            catch (LegicMobileSdkException e)
            {
                log("Error getting files from sdk: " + e.LocalizedMessage);
            }
        }

        /// <summary>
        /// Activates the first file the SDK lists and makes it the project default. The index is
        /// fixed at 1, so files[0] is used whenever at least one file exists.
        /// </summary>
        private void activateFile()
        {
            int index = 1;

            if (index > 0)
            {
                try
                {
                    IList<ILegicNeonFile> files = mManager.AllFiles;
                    if (index <= files.Count())
                    {

                        ILegicNeonFile file = files[index - 1];
                        log("\n file Id " + SafflokKeyUtils.dataToByteString(file.GetFileId()));
                        try
                        {
                            mManager.ActivateFile(file);
                            mManager.SetDefault(file, LegicNeonFileDefaultMode.LcProjectDefault, true);
                        }
                        catch (LegicMobileSdkException e)
                        {
                            log(e.LocalizedMessage);
                        }
                    }
                }

                catch (LegicMobileSdkException e)
                {
                    log(e.LocalizedMessage);
                }
            }
            else
            {
                log("Please use file Index > 0");
            }

        }

        /// <summary>
        /// Finds the file whose ReservationNumber metadata equals the reservation's PmsResId,
        /// logging every file while scanning, then activates it and makes it the project default.
        /// The loop does not stop at a match, so when several files match the last one wins. With
        /// no files or no match it only logs, and the countdown then ends on Retry.
        /// </summary>
        public void activateFileForDALVIREN()
        {
            IList<ILegicNeonFile> files = mManager.AllFiles;

            int index = 1;
            // Clearing this delegate ends the sync wait started by StartUnLock, so later syncs go
            // to the other flows in BackendSynchronizeDoneEvent.
            CallActivateFilesCompletionHandler = null;
            ILegicNeonFile fileToActivate = null;

            if (files != null && files.Count > 0)
            {
                foreach (ILegicNeonFile file in files)
                {
                    string info = "Index: " + (index++);
                    info += "\nState: " + file.FileState;
                    info += "\nFile Id: " + SafflokKeyUtils.dataToByteString(file.GetFileId());

                    foreach (string key in file.MetaData.Keys)
                    {
                        System.Console.WriteLine("Key === " + key);
                        info += "\n" + key + ": " + file.MetaData[key].StringValue;
                        if ((key.Equals("ReservationNumber") && file.MetaData[key].StringValue.Equals(currentDisplayedReservation.PmsResId)))
                        {
                            fileToActivate = file;
                        }
                    }

                    log("\n sdk keys time " + Calendar.Instance.Time);
                    log("\n " + info);

                }

                if (fileToActivate != null)
                {
                    try
                    {
                        mManager.ActivateFile(fileToActivate);
                        mManager.SetDefault(fileToActivate, LegicNeonFileDefaultMode.LcProjectDefault, true);
                    }
                    catch (LegicMobileSdkException e)
                    {
                        log("opening door exception   " + e.Message);
                        ActivateFilesFailureError();
                    }
                }
                else
                {
                    ActivateFilesFailureError();
                    return;
                }

            }

            else
            {
                ActivateFilesFailureError();
            }

        }


        /// <summary>
        /// Returns true only for a file in Deployed state whose ReservationNumber metadata equals
        /// PmsResId. Files in any other state are skipped, so a key that exists but is not yet
        /// deployed makes StartUnLock sync first. A null or empty list gives false.
        /// </summary>
        bool IsKeyExistInSdk()
        {
            IList<ILegicNeonFile> files = mManager.AllFiles;


            if (files != null && files.Count > 0)
            {
                foreach (ILegicNeonFile file in files)
                {

                    System.Console.WriteLine("File state == " + file.FileState?.ToString());
                    if (file.FileState == LegicNeonFileState.Deployed)
                    {
                        foreach (string key in file.MetaData.Keys)
                        {
                            if ((key.Equals("ReservationNumber") && file.MetaData[key].StringValue.Equals(currentDisplayedReservation.PmsResId)))
                            {
                                return true;
                            }
                        }

                    }
                }

                return false;
            }
            return false;

        }


        /// <summary>
        /// Runs the same search as IsKeyExistInSdk, but for the given key's reservation, and also
        /// requires the file's RoomNumber metadata to equal that reservation's room number. The
        /// removal flow keeps syncing while this returns true.
        /// </summary>
        bool IsRoomNumberMatchingInSdk(MobileKeyInfo mobileKeyInfo)
        {
            IList<ILegicNeonFile> files = mManager.AllFiles;


            if (files != null && files.Count > 0)
            {
                foreach (ILegicNeonFile file in files)
                {

                    System.Console.WriteLine("File state == " + file.FileState?.ToString());
                    if (file.FileState == LegicNeonFileState.Deployed)
                    {
                        foreach (string key in file.MetaData.Keys)
                        {
                            if ((key.Equals("ReservationNumber") && file.MetaData[key].StringValue.Equals(mobileKeyInfo.Reservation.PmsResId) && file.MetaData["RoomNumber"].StringValue.Equals(mobileKeyInfo.Reservation.RoomNumber)))
                            {
                                return true;
                            }
                        }

                    }
                }

                return false;
            }
            return false;

        }


        public void ActivateFilesFailureError()
        {
            log("\n File referenced by index does not exist");
        }


        /// <summary>
        /// The break leaves only the metadata loop, so scanning goes on over later files and the
        /// last matching file is the one deactivated. SDK exceptions from deactivation are
        /// swallowed, and the method also clears the activation delegate.
        /// </summary>
        public void DeactivateFileForDALVIREN()
        {
            IList<ILegicNeonFile> files = mManager.AllFiles;

            CallActivateFilesCompletionHandler = null;
            ILegicNeonFile fileToDeactivate = null;

            if (files != null && files.Count > 0)
            {
                foreach (ILegicNeonFile file in files)
                {
                    foreach (string key in file.MetaData.Keys)
                    {
                        if (key.Equals("ReservationNumber") && file.MetaData[key].StringValue.Equals(currentDisplayedReservation.PmsResId))
                        {
                            fileToDeactivate = file;
                            break;
                        }
                    }
                }
                if (fileToDeactivate != null)
                {
                    try
                    {
                        mManager.DeactivateFile(fileToDeactivate);
                    }
                    catch (LegicMobileSdkException)
                    {
                    }
                }
            }
        }
        public void StartScan()
        {

        }

        public void StopScan()
        {

        }

        public void RemoveEndPoint()
        {
           
        }
        
        /// <summary>
        /// Starts a sync and reports through onSuccess from BackendSynchronizeDoneEvent. If
        /// starting the sync throws, onSuccess gets false at once and the error is reported.
        /// </summary>
        public void UpDateEndPoint(Action<bool> onSuccess)
        {

            try
            {
                onSuccessCompletion = onSuccess;

                mManager.SynchronizeWithBackend();
            }
            catch (Exception ex)
            {
                onSuccess.Invoke(false);
                CommonUtility.ReportLog(ex, "UpDateEndPoint");
            }
        }

        public bool IsEndPointActive()
        {
            return mManager.IsRegisteredToBackend;
        }

        public List<string> ListMobileKeys()
        {
            return new List<string>();
        }

        /// <summary>
        /// Builds one text block per SDK file, holding its file id and all metadata pairs, for the
        /// settings screen. On an SDK exception it returns the labels built so far.
        /// </summary>
        public List<String> GetKeyLables()
        {
            List<String> keyLables = new List<String>();

            try
            {
                IList<ILegicNeonFile> files = mManager?.AllFiles;

                System.Console.WriteLine("files count === " + files.Count.ToString());
                if (files != null)
                {
                    foreach (ILegicNeonFile file in files)
                    {
                        string info = "Index: ";
                        var fileId = file.GetFileId();

                        System.Console.WriteLine("file State === " + file.FileState?.ToString());

                        info += "\nFile Id: " + SafflokKeyUtils.dataToByteString(file.GetFileId());

                        foreach (string key in file.MetaData.Keys)
                        {
                            info += "\n" + key + ": " + file.MetaData[key].StringValue;
                        }
                        keyLables.Add(info);
                    }

                }

                return keyLables;
            }
            catch (LegicMobileSdkException e)
            {
                log("\n Error getting files from sdk: " + e.LocalizedMessage);

                return keyLables;
            }

        }

        /// <summary>
        /// Clearing this delegate lets later syncs reach the key-removal and key-issue branches of
        /// BackendSynchronizeDoneEvent.
        /// </summary>
        public void RemoveKeySuccess()
        {
            onSuccessCompletion = null;
        }

        /// <summary>
        /// Reports the platform as Android, with the device name and the same device id used for
        /// endpoint requests.
        /// </summary>
        public DALVIRENDeviceInformation DeviceInformation()
        {
            DALVIRENDeviceInformation deviceInformation = new DALVIRENDeviceInformation()
            {
                DeviceType = "Android",
                DeviceName = DeviceInfo.Name,
                DeviceId = DALVIRENApplication.Current.GetSafflokDeviceId()
            };
            return deviceInformation;

        }

        /// <summary>
        /// Called with the flag captured when settings opened. If a countdown was running and the
        /// device is registered, the Retry layout is shown again.
        /// </summary>
        public void ComeBackFromSettingsScreen(bool timerRunningFlag)
        {
            if (timerRunningFlag)
            {
                if (mManager.IsRegisteredToBackend)
                {
                    UpdateUiForFailure("Retry");
                }
            }
        }

        /// <summary>
        /// Final step of key issue: clears its own delegate, then on the UI thread marks the cached
        /// status as KeyCreatedSuccessfully so a tap on the timer text starts unlocking, and shows
        /// the ready layout.
        /// </summary>
        void IssueMobileKeySynchronisationSucces()
        {
            IssueMobileKeyHandler = null;

            Activity?.RunOnUiThread(() =>
            {
                mobileKeyStatus.CurrentKeyStatus = MobileKeyStatusType.KeyCreatedSuccessfully;
                mobileKeyStatusType = MobileKeyStatusType.KeyCreatedSuccessfully;
                ShowReadyForUnlockUi();
            });


        }

        /// <summary>
        /// Syncs without setting a delegate, so the result goes to whichever delegate is already
        /// set, or, when none is set, only logs the files.
        /// </summary>
        public void SynchroniseAllFilesWithBackend()
        {
            mManager.SynchronizeWithBackend();
        }

        /// <summary>
        /// Starts the removal wait: stores the removed key and its completion, then syncs.
        /// BackendSynchronizeDoneEvent repeats the sync until the key is gone or the retry cap is
        /// reached.
        /// </summary>
        public void UpdateRemovedKey(MobileKeyInfo mobileKeyInfo, Action<bool> CompletionHandler)
        {

            DeletedMobileKey = mobileKeyInfo;
            UpdateRemoveKeyCompletionHandler = CompletionHandler;
            mManager.SynchronizeWithBackend();
        }
        /// <summary>
        /// Resets the retry count and waits for the removal syncs. It then clears all removal
        /// state, recomputes the key status, redraws the screen on the UI thread and finally calls
        /// RemoveKeyCompletion.
        /// </summary>
        public void UpdateUiAfterRemovingKey(MobileKeyInfo mobileKeyInfo, Action RemoveKeyCompletion)
        {

            DeletKeyMaxRetryCount = 0;
            UpdateRemovedKey(mobileKeyInfo, isSuccess =>
            {

                DeletKeyMaxRetryCount = 0;
                DeletedMobileKey = null;
                UpdateRemoveKeyCompletionHandler = null;

                Activity?.RunOnUiThread(() =>
                {
                    mobileKeyStatus = safLockSettingsViewModel.HandleMobilekeyClick(currentDisplayedReservation);
                    mobileKeyStatusType = mobileKeyStatus.CurrentKeyStatus;
                    InitializeData();

                    RemoveKeyCompletion.Invoke();
                });
            });
        }

        /// <summary>
        /// Shows the tab bar that OnCreateView hid, and logs that the key page was left.
        /// </summary>
        public override void OnStop()
        {
            StopScan();
        
            ShowToast("Scanning stopped  ");
         
            if (this.Activity is DashboardActivity dashboardActivity)
                dashboardActivity.ShowTabBar();

            DALVIRENLoger.LogMobileKeyStatus(MobileKeyLogState.ViewClose, "Mobile Key Page Left", null, "AssaAbloy");

            base.OnStop();
        }


        /// <summary>
        /// Appends one line to the response log view, treating null text as empty; when the view
        /// itself is null, nothing is written.
        /// </summary>
        public override void addLineToLogView(string inputLines)
        {
            var oldLines = SaflokResponseTextView == null || SaflokResponseTextView.Text == null ? "" : SaflokResponseTextView.Text;

            if (SaflokResponseTextView != null)
                SaflokResponseTextView.Text = oldLines + "\n" + inputLines;

        }

        public void GoBackToCurrentScreenAfterRemovingKey()
        {
            

            try
            {
                // The stack is cleared only when the request, settings or count mobile key screen
                // is on top of the dashboard container.
                if (Activity.SupportFragmentManager.FindFragmentById(Resource.Id.DASHBOARD_FrameLayout) is SafflockMobileKeyRequestFragment || Activity.SupportFragmentManager.FindFragmentById(Resource.Id.DASHBOARD_FrameLayout) is SafflockKeySettingsFragment || Activity.SupportFragmentManager.FindFragmentById(Resource.Id.DASHBOARD_FrameLayout) is SafflockMobileKeyCountFragment)
                {
                    // This pops fragments one at a time with CommitNow so each removal takes
                    // effect before the next lookup. The loop ends when a ReservationsFragment is
                    // on top or the container is empty. If the container holds some other
                    // fragment that cannot be removed, it does not end.
                    while (true)
                    {
                        var availablefrag = Activity.SupportFragmentManager.FindFragmentById(Resource.Id.DASHBOARD_FrameLayout);

                        var trans = Activity.SupportFragmentManager.BeginTransaction();
                        if (availablefrag == null || availablefrag is ReservationsFragment)
                        {
                            break;
                        }
                        if (availablefrag != null)
                        {
                            trans.Remove(availablefrag);
                            trans.CommitNow();
                        }
                    }                    
                }
            }
            catch (Exception e)
            {
                DALVIRENLoger.WriteLine("Exception Occured" + e.Message);
            }

        }
    }
}
