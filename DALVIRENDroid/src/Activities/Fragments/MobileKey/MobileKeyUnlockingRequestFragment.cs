/*
 * Runs the mobile key screen for one reservation, in one of two flows picked by the status the
 * view model returns. In the request flow it fetches an endpoint, sets it up in the key SDK if
 * needed, issues a key and refreshes the endpoint. In the unlocking flow it starts a Bluetooth
 * unlock with a 15-second on-screen countdown. SDK callbacks, timer ticks and button taps share
 * the fields mobileKeyStatusType, FailureString, StopRunnableIsDoorOpened and _timer. The
 * UpdateUi* methods each redraw the circle image, the center progress and tick, the timer text and
 * the info texts for one state. A successful unlock closes the screen three seconds later unless
 * another key fragment sits on top.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using Android.App;
using Android.Bluetooth;
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Core.Models.CopyWriteModels;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.Services;
using DALVIREN.Core.ViewModels.ReservationModule;
using DALVIREN.Droid.Activities.Fragments.MobileKeyNative;
using DALVIREN.Droid.CustomRenderers;
using DALVIREN.Droid.MobileKeys;
using DALVIREN.Droid.MobileKeys.AssaAbloy;
using DALVIREN.Droid.PlatformHelper.DALVIRENAnalytics;
using Com.Assaabloy.Mobilekeys.Api;
using Java.Lang;
using Xamarin.Essentials;
using Android.Net;
using static Android.Views.View;
using AlertDialog = Android.Support.V7.App.AlertDialog;
using Android.Locations;

namespace DALVIREN.Droid.Activities.Fragments.MobileKey
{
    /// <summary>
    /// The fragment passes itself as the callback target to the view model (as its third
    /// constructor argument), to ClosestLockTrigger and to MobileKeySettingsFragment. That is why
    /// RemoveKeySuccess, ComeBackFromSettingsScreen, onLockInRange and the endpoint helpers are
    /// public.
    /// </summary>
    public class MobileKeyUnlockingRequestFragment :DalvirenBaseFragment, IMobileKeyInteraction, ClosestLockTrigger.LockInRangeListener, IMobileKeyUnlockingRequest

    {
        DalvirenCustomTextView TimerText;
        RelativeLayout CircularLayout;
        DalvirenCustomTextView InfoTitleTextView;
        DalvirenCustomTextView InfoMessgaeTextView;
        /// <summary>
        /// Decides which flow the screen shows. It is set in OnCreateView and read again after a
        /// key is issued or removed. Only RequestMobileKey and Unlocking change the layout in
        /// InitializeData and SetCopyRightLanguage.
        /// </summary>
        MobileKeyStatusType mobileKeyStatusType;
        CurrentReservation currentDisplayedReservation;
        /// <summary>
        /// Endpoint id taken from the credential response in PerformMobileKeyOperations and then
        /// passed to IssueMobilekey in DisplayOnSuccessMobileKeyAction, so the fetch has to store
        /// it before the issue runs.
        /// </summary>
        string responseEndpoint;

        ImageView CircleBackgroundImageView;
        ImageView CenterTickImageView;
        ProgressBar CenterProgressBar;

        DalvirenSuccessDialog failureDialog;
        DalvirenSuccessDialog InternetFailureDialog;
        /// <summary>
        /// Created with the fragment and used only by UpdateUiAfterLockOpened to post the delayed
        /// close after a successful unlock.
        /// </summary>
        private Android.OS.Handler handler = new Android.OS.Handler();
        DalvirenCustomTextView Title_textView;
        DalvirenCustomTextView SettingsTextView;
        ImageView BackButton;
        MobileKeySettingsViewModel mobileKeySettingsViewModel;
        /// <summary>
        /// Seconds left on the countdown. It is reset to 15 by UpdateUiWhileStartingUnlock and by
        /// StartTimer when that creates a timer, and it drops by one on each tick.
        /// </summary>
        int elapsedTimeVal = 15;
        ClosestLockTrigger closestLockTrigger;
        public DalvirenCustomButton LockinrangeButton;
        MobileKeyStatus mobileKeyStatus;

        /// <summary>
        /// Request code passed with the system intent that asks the user to turn Bluetooth on.
        /// </summary>
        readonly int REQUEST_ENABLE_BT = 4009;
        /// <summary>
        /// Counts endpoint refresh attempts in OnUpdateKeyFailed. Starting at 1, the first failure
        /// retries and sets it to 2. The next failure resets it to 1 and only logs, so each failure
        /// cycle makes at most one extra UpdateEndpoint call.
        /// </summary>
        int RetryCount = 1;
        /// <summary>
        /// Key of the failure state currently shown. When it is non-empty, SetCopyRightLanguage
        /// redraws the failure after a language change. Every non-failure UI update clears it.
        /// </summary>
        string FailureString = "";
        /// <summary>
        /// Elapsed-realtime milliseconds of the last accepted Settings tap, used for a one-second
        /// debounce.
        /// </summary>
        long mLastClickTime;

        /// <summary>
        /// Set on a successful open and cleared when a countdown starts. Timer expiry and
        /// UpdateUiForFailure check it, so a late timeout or failure callback does not overwrite
        /// the success screen.
        /// </summary>
        bool StopRunnableIsDoorOpened;

        /// <summary>
        /// Non-null only while a countdown exists. StopTimer sets it to null, and StartTimer
        /// creates one only when it is null. Its Enabled flag is what
        /// PerformReadyForUnlockOperation and the Settings tap read.
        /// </summary>
        System.Timers.Timer _timer;

        /// <summary>
        /// Every view model call and analytics event in the fragment uses the stored reservation.
        /// </summary>
        public MobileKeyUnlockingRequestFragment(CurrentReservation currentDisplayedReservation)
        {
            this.currentDisplayedReservation = currentDisplayedReservation;
        }


        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The layout is inflated outside the try, so a view is returned even when the setup
            // below throws.
            View view = inflater.Inflate(Resource.Layout.mobilekeys_pop_up_layout, container, false);
            try
            {
                var deviceName = DeviceInfo.Name;
                // Refreshes the endpoint and reloads keys only when an endpoint is already set up
                // in the SDK.
                UpDateEndPoint();
                mobileKeySettingsViewModel = new MobileKeySettingsViewModel(deviceName, new List<string>(), this);

                // The returned status picks the first screen. The whole object is kept because
                // OnDoorFailure uses its EndPoint to issue a replacement key.
                mobileKeyStatus = mobileKeySettingsViewModel.HandleMobilekeyClick(currentDisplayedReservation);
                mobileKeyStatusType = mobileKeyStatus.CurrentKeyStatus;
                // The trigger has to exist before PerformReadyForUnlockOperation runs, because
                // StartUnLock adds it to the SDK scan configuration.
                closestLockTrigger = new ClosestLockTrigger(this);
                InitializeViews(view);
                // In the Unlocking state a loader is shown and unlock preparation starts at once.
                // The loader is stopped by the endpoint update callbacks, or just before an
                // offline scan starts.
                if (mobileKeyStatusType.Equals(MobileKeyStatusType.Unlocking))
                {
                    DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, true);
                    PerformReadyForUnlockOperation();
                }

                // A language bundle change re-applies every visible text for the current state.
                mobileKeySettingsViewModel.LanguageBundleChanged += c =>
                {
                    SetCopyRightLanguage();
                };

                // The tab bar stays hidden while this screen is up; OnStop shows it again.
                DashboardActivity dashboardActivity = (DashboardActivity)Activity;
                if (dashboardActivity != null)
                {
                    dashboardActivity.HideTabBar();
                }
                DALVIRENLoger.LogMobileKeyStatus(MobileKeyLogState.UnlockingFragment, mobileKeySettingsViewModel?.LstLabels);
            }
            catch (System.Exception e)
            {
                // Any setup exception is only logged, and the inflated view is still returned.
                DALVIRENLoger.WriteLine(e.StackTrace);
            }
            return view;
        }

        void InitializeViews(View view)
        {
            // The lock-in-range button starts hidden and enabled; a tap asks the trigger to open
            // the nearest reader.
            LockinrangeButton = view.FindViewById<DalvirenCustomButton>(Resource.Id.lockinrange);
            LockinrangeButton.Enabled = true;
            LockinrangeButton.Click += (sender, e) =>
            {
                closestLockTrigger.openClosestReader();
            };
            LockinrangeButton.Visibility = ViewStates.Gone;

            Title_textView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.title_textView);

            CenterProgressBar = view.FindViewById<ProgressBar>(Resource.Id.centerProgressBar);
            CenterTickImageView = view.FindViewById<ImageView>(Resource.Id.centerTickImageView);
            CircleBackgroundImageView = view.FindViewById<ImageView>(Resource.Id.circleBackgroundImageView);
            CircularLayout = view.FindViewById<RelativeLayout>(Resource.Id.circleLayout);
            TimerText = view.FindViewById<DalvirenCustomTextView>(Resource.Id.timerText);
            InfoTitleTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.infoTitleTextView);
            InfoMessgaeTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.infoMessgaeTextView);
            // Texts are cleared first so InitializeData fills them only for the state it
            // recognises.
            TimerText.Text = "";
            InfoMessgaeTextView.Text = "";

            SettingsTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.settingsTextView);
            SettingsTextView.Clickable = true;
            SettingsTextView.Click += SettingsTextView_Click;

            // The timer text also works as the action button. In RequestMobileKey it starts the
            // key request; in Unlocking it retries unlock preparation, which does nothing while a
            // countdown is running.
            TimerText.Click += (sender, e) =>
            {
                if (mobileKeyStatusType.Equals(MobileKeyStatusType.RequestMobileKey))
                {
                    PerformMobileKeyOperations();
                }
                else if (mobileKeyStatusType.Equals(MobileKeyStatusType.Unlocking))
                {
                    PerformReadyForUnlockOperation();
                }
            };
            // The tick image starts an unlock directly. UpdateUiBeforeStartUnlock makes it
            // clickable once a key is issued, and the success screen makes it unclickable again.
            CenterTickImageView.Click += (sender, e) =>
            {
                StartUnLock(OnDoorOpenSuccess, OnDoorFailure);
            };

            CircularLayout.Clickable = true;

            BackButton = view.FindViewById<ImageView>(Resource.Id.backButton);
            BackButton.Clickable = true;
            BackButton.Click += (sender, e) =>
            {
                OnBackClicked();
            };
            // Has to run after every view above is looked up, because it writes to all of them.
            InitializeData();
        }

        /// <summary>
        /// The timer is stopped before leaving so that no tick touches the fragment after back
        /// navigation.
        /// </summary>
        private void OnBackClicked()
        {
            StopTimer();
            Activity.OnBackPressed();
        }

        /// <summary>
        /// Sets the room title and settings label, then the texts and visibility for the current
        /// status. Any other status keeps the layout's defaults.
        /// </summary>
        void InitializeData()
        {
            Title_textView.Text = mobileKeySettingsViewModel?.Language?.GetRoomTitle(currentDisplayedReservation?.RoomNumber);
            SettingsTextView.Text = mobileKeySettingsViewModel.Language.Mobile_key_request_error_settings;
            // Puts the timer text back to its default size, since the countdown uses a larger
            // autosize range.
            TimerText.SetTextSize(Android.Util.ComplexUnitType.Px, Resources.GetDimension(Resource.Dimension.TimerTextDefaultSize));

            if (mobileKeyStatusType.Equals(MobileKeyStatusType.RequestMobileKey))
            {
                // Neutral message color; the failure state uses a red color instead.
                InfoMessgaeTextView.SetTextColor(Android.Graphics.Color.ParseColor("#4D4D4D"));
                CenterProgressBar.Visibility = ViewStates.Gone;
                CenterTickImageView.Visibility = ViewStates.Gone;
                TimerText.Visibility = ViewStates.Visible;
                TimerText.Text = mobileKeySettingsViewModel.Language.Mobile_key_request_error_request;
                InfoTitleTextView.Text = mobileKeySettingsViewModel.Language.Mobile_key_request_request_mobile_key;
                InfoMessgaeTextView.Text = mobileKeySettingsViewModel.Language.Mobile_key_request_easy_access;
                CircleBackgroundImageView.SetImageResource(Resource.Drawable.RequestMobileKeyIcon);
                TimerText.Clickable = true;
            }
            else if (mobileKeyStatusType.Equals(MobileKeyStatusType.Unlocking))
            {
                CenterProgressBar.Visibility = ViewStates.Gone;
                CenterTickImageView.Visibility = ViewStates.Gone;
                TimerText.Visibility = ViewStates.Visible;
                InfoTitleTextView.Text = mobileKeySettingsViewModel.Language.Mobile_key_timer_unlocking;
                InfoMessgaeTextView.Text = mobileKeySettingsViewModel.Language.Mobile_key_timer_hold_phone_near_the_door;
                InfoMessgaeTextView.SetTextColor(Android.Graphics.Color.ParseColor("#4D4D4D"));
            }
        }

        void SettingsTextView_Click(object sender, System.EventArgs e)
        {
            // Taps within one second of the last accepted tap are ignored. Example: accepted at
            // 5000 ms, next tap at 5600 ms gives 600 < 1000, so it returns.
            if (SystemClock.ElapsedRealtime() - mLastClickTime < 1000)
            {
                return;
            }
            mLastClickTime = SystemClock.ElapsedRealtime();

            // Scanning stops before the settings screen opens on top.
            StopScan();
            var transaction = Activity.SupportFragmentManager.BeginTransaction();
            // The last argument records whether the countdown was running. It is computed before
            // StopTimer below, and the settings fragment hands it back through
            // ComeBackFromSettingsScreen.
            var frag = new MobileKeySettingsFragment(DALVIRENApplication.Current.assaMobiKeys, mobileKeySettingsViewModel, this, _timer?.Enabled ?? false);
            // The settings fragment is added on top, not swapped in, so this fragment stays
            // underneath and the back stack entry returns to it.
            transaction.Add(Resource.Id.flMenuContainer, frag);
            transaction.SetTransition(Android.Support.V4.App.FragmentTransaction.TransitFragmentOpen);
            transaction.AddToBackStack(null);
            transaction.CommitAllowingStateLoss();
            // The timer is stopped only after its running state has been captured for the settings
            // fragment.
            if (_timer != null && _timer.Enabled)
            {
                StopTimer();
            }
        }

        #region Timer Actions
        private void StartTimer()
        {
            // Records an unlock analytics event each time a countdown is requested, even when a
            // timer already exists.
            PlatformHelper.DALVIRENAnalytics.GuestAnalytics.GetAnalyticsInstance().TrackInAppServices("Mobile Key", -1, currentDisplayedReservation, "Unlock",
                "", "");

            // Switches the timer text to a larger autosize range for the countdown digits;
            // StopTimer and expiry restore the 18–32 range.
            TimerText?.SetAutoSizeTextTypeUniformWithConfiguration(50, 56, 2, 1);
            TimerText.SetTextSize(Android.Util.ComplexUnitType.Px, Resources.GetDimension(Resource.Dimension.TimerTextAuoSize));

            // Cleared so this attempt's expiry can show the timeout state.
            StopRunnableIsDoorOpened = false;
            // A new one-second timer is made only when none exists. Otherwise the running timer
            // keeps ticking from whatever elapsedTimeVal holds.
            if (_timer == null)
            {
                elapsedTimeVal = 15;
                _timer = new System.Timers.Timer(1000);
                _timer.Enabled = true;
                _timer.Elapsed += Timer_TickHandler;
                _timer.Start();
            }
        }

        /// <summary>
        /// Elapsed fires on a thread-pool thread, so the count and every view change run on the UI
        /// thread. Trace: starting at 15, the first tick shows 14; the fifteenth tick reaches 0,
        /// stops the timer and shows the timeout unless the door has opened.
        /// </summary>
        private void Timer_TickHandler(object sender, ElapsedEventArgs e)
        {
            Activity.RunOnUiThread(() =>
            {
                elapsedTimeVal = elapsedTimeVal - 1;
                if (elapsedTimeVal <= 0)
                {
                    StopTimer();
                    try
                    {
                        TimerText?.SetAutoSizeTextTypeUniformWithConfiguration(18, 32, 2, 1);
                        TimerText?.SetTextSize(Android.Util.ComplexUnitType.Px, Resources.GetDimension(Resource.Dimension.TimerTextDefaultSize));

                        // If the door opened during the countdown, the success screen is left as
                        // it is.
                        if (StopRunnableIsDoorOpened == false)
                        {
                            // "Retry" selects the timed-out branch of UpdateUiForFailure.
                            UpdateUiForFailure("Retry");
                            StopScan();                            
                            DALVIRENLoger.LogMobileKeyStatus(MobileKeyLogState.Retry_on_Set_timer, GetKeyLables());
                        }
                    }
                    catch (System.Exception)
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
        /// Can be called with no timer; then it only resets the text size. Setting the field to
        /// null lets the next StartTimer create a fresh timer.
        /// </summary>
        private void StopTimer()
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
                TimerText?.SetAutoSizeTextTypeUniformWithConfiguration(18, 32, 2, 1);
                TimerText?.SetTextSize(Android.Util.ComplexUnitType.Px, Resources.GetDimension(Resource.Dimension.TimerTextDefaultSize));
            }
            catch (System.Exception e)
            {
                DALVIRENLoger.WriteLine("Exception" + e.Message);
            }
        }
        private void UpdateTimerTextUi()
        {
            TimerText.Text = elapsedTimeVal.ToString();
        }

        #endregion

        void OnAssabloyFailureOkClik(object sender, System.EventArgs e)
        {
            if (failureDialog != null)
            {
                failureDialog.HideDialog();
            }
        }

        /// <summary>
        /// Repeats InitializeData's texts for the current state and then redraws any recorded
        /// failure, so an error message survives a language change.
        /// </summary>
        public override void SetCopyRightLanguage()
        {
            Title_textView.Text = mobileKeySettingsViewModel?.Language?.GetRoomTitle(currentDisplayedReservation?.RoomNumber);
            SettingsTextView.Text = mobileKeySettingsViewModel.Language.Mobile_key_request_error_settings;
            if (mobileKeyStatusType.Equals(MobileKeyStatusType.RequestMobileKey))
            {
                InfoMessgaeTextView.SetTextColor(Android.Graphics.Color.ParseColor("#4D4D4D"));
                CenterProgressBar.Visibility = ViewStates.Gone;
                CenterTickImageView.Visibility = ViewStates.Gone;
                TimerText.Visibility = ViewStates.Visible;
                TimerText.Text = mobileKeySettingsViewModel.Language.Mobile_key_request_error_request;
                InfoTitleTextView.Text = mobileKeySettingsViewModel.Language.Mobile_key_request_request_mobile_key;
                InfoMessgaeTextView.Text = mobileKeySettingsViewModel.Language.Mobile_key_request_easy_access;
                CircleBackgroundImageView.SetImageResource(Resource.Drawable.RequestMobileKeyIcon);
                TimerText.Clickable = true;
            }
            else if (mobileKeyStatusType.Equals(MobileKeyStatusType.Unlocking))
            {
                CenterProgressBar.Visibility = ViewStates.Gone;
                CenterTickImageView.Visibility = ViewStates.Gone;
                TimerText.Visibility = ViewStates.Visible;
                InfoTitleTextView.Text = mobileKeySettingsViewModel.Language.Mobile_key_timer_unlocking;
                InfoMessgaeTextView.Text = mobileKeySettingsViewModel.Language.Mobile_key_timer_hold_phone_near_the_door;
                InfoMessgaeTextView.SetTextColor(Android.Graphics.Color.ParseColor("#4D4D4D"));
            }
            if (!string.IsNullOrEmpty(FailureString))
            {
                UpdateUiForFailure(FailureString);
            }
        }

        private void OnDoorOpenSuccess()
        {
            // The flag is set first so a timer tick or failure callback arriving afterward leaves
            // the success screen in place.
            StopRunnableIsDoorOpened = true;
            // Scan and timer are stopped inside a try so an exception there does not keep the
            // success texts and vibration from running.
            try
            {
                StopScan();

                StopTimer();
            }
            catch (System.Exception exception)
            {
                DALVIRENLoger.WriteLine(exception.StackTrace);
            }
           
            System.Console.WriteLine("assaMobiKeys onOpened");

            InfoTitleTextView.Text = mobileKeySettingsViewModel.Language.Mobile_key_unlock_successful_door_unlocked;
            InfoMessgaeTextView.Text = mobileKeySettingsViewModel.Language.Mobile_key_unlock_successful_have_a_pleasant_stay;

            ShowToast("Mobile key door opened");
            // A 300 ms buzz. From API level 26 VibrationEffect is used; older versions use the
            // plain duration overload.
            Vibrator vibrator = (Vibrator)Context.GetSystemService(Context.VibratorService);

            if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
            {
                vibrator?.Vibrate(VibrationEffect.CreateOneShot(300, VibrationEffect.DefaultAmplitude));
            }
            else
            {
                vibrator?.Vibrate(300);
            }
            // Draws the success screen and schedules the automatic close.
            UpdateUiAfterLockOpened();
        }
        private void OnDoorFailure(int errorCode, string error)
        {
            // The message begins with "Door", which selects the unable-to-unlock branch of
            // UpdateUiForFailure.
            string failureMessage = $"Door Opening failed code==={errorCode}  error ==  {error}";
            System.Console.WriteLine(failureMessage);
            StopTimer();
            UpdateUiForFailure(failureMessage);
            ShowToast(failureMessage);
            // When the error text names an expired card, contains "expired" in any case, or equals
            // one of the two listed values, a replacement key is requested. It uses the endpoint
            // from the status read in OnCreateView.
            if (error == "CardHasExpired" || error.ToLower().Contains("expired") || error == "142" ||error =="322")
                {
                ReservationManager.GetInstance().IssueMobileKey(currentDisplayedReservation, mobileKeyStatus?.EndPoint);
            }
            Vibrator vibrator = (Vibrator)Context.GetSystemService(Context.VibratorService);
            // Error code 8911 gets one 500 ms buzz. Any other code gets a waveform: 0 ms delay,
            // 150 ms on, 200 ms off, 150 ms on, with -1 meaning no repeat.
            if (errorCode == 8911)
            {
                if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
                {
                    vibrator?.Vibrate(VibrationEffect.CreateOneShot(500, VibrationEffect.DefaultAmplitude));
                }
                else
                {
                    vibrator?.Vibrate(500);
                }
            }
            else
            {
                if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
                {
                    vibrator?.Vibrate(VibrationEffect.CreateWaveform(new long[] { 0, 150, 200, 150 }, -1));
                }
                else
                {

                    vibrator?.Vibrate(new long[] { 0, 150, 200, 150 }, -1);
                }
            }

        }
        /// <summary>
        /// Bluetooth counts as off when the manager or adapter is missing. With it on, the unlock
        /// is started through the key service using this fragment's own handlers. The closest-lock
        /// trigger is added to the SDK scan configuration and the countdown begins. With it off,
        /// only the system enable request is shown and no countdown starts.
        /// </summary>
        public void StartUnLock(Action onOpened, Action<int, string> onFailure)
        {
            var blueManager = (BluetoothManager)Activity.GetSystemService(Context.BluetoothService);
            bool isEnabled = blueManager?.Adapter?.IsEnabled ?? false;
            if (isEnabled)
            {
                // The delegate reads Activity when it is called, not when it is assigned.
                MobileKeysConfig.GetActivity = () => Activity;
                AndroidMobileKeyHelper.Instance._mobileKeyService.StartUnLock(OnDoorOpenSuccess, OnDoorFailure);
                DALVIRENApplication.Current.assaMobiKeyApi?.ScanConfiguration.RootOpeningTrigger.Add(closestLockTrigger);
                ShowToast($"Unlocking started DALVIRENApplication.Current.assaMobiKeys.DeviceIsOK == {DALVIRENApplication.Current.assaMobiKeys.DeviceIsOK()}");
                UpdateUiWhileStartingUnlock();
            }
            else
            {
                Intent enableBTIntent = new Intent(BluetoothAdapter.ActionRequestEnable);
                StartActivityForResult(enableBTIntent, REQUEST_ENABLE_BT);
                return;
            }
        }

        /// <summary>
        /// Starts the request flow. Without a set-up endpoint it needs the network: it fetches an
        /// endpoint for this device and hands the invitation code to SetupEndpoint. The SDK then
        /// calls DisplayOnSuccessMobileKeyAction or DisplayOnFailureMobileKeyAction. With an
        /// endpoint already set up, it fetches without a device id and goes straight to issuing the
        /// key.
        /// </summary>
        public async void PerformMobileKeyOperations()
        {
            PlatformHelper.DALVIRENAnalytics.GuestAnalytics.GetAnalyticsInstance().TrackInAppServices("Mobile Key", -1, 
                currentDisplayedReservation, "Request", "", "");
            DALVIRENLoger.WriteLine("IsEndPoint set up == " + DALVIRENApplication.Current.assaMobiKeys.IsEndpointSetup.ToString());

            if (!DALVIRENApplication.Current.assaMobiKeys.IsEndpointSetup)
            {
                string deviceId = DALVIRENApplication.Current.GetDeviceId();
                DALVIRENLoger.WriteLine("deviceId == " + deviceId);
                // The network is checked only on this branch; when offline a dialog appears and
                // the current screen stays unchanged.
                if (DalvirenConnectivityHelper.Current.IsNetworkAvailable)
                {
                    UpdateUiForPerformMobileKey();

                    DalvirenEndPointOutput endPointOutput = await mobileKeySettingsViewModel.GetEndPoint(currentDisplayedReservation, deviceId);

                    // Only a non-null response with a non-empty invitation code counts as success.
                    if (endPointOutput != null && !string.IsNullOrEmpty(endPointOutput.CredentialResponse?.InvitationCode))
                    {
                        responseEndpoint = endPointOutput.CredentialResponse.EndpointId;
                        DALVIRENLoger.LogMobileKeyStatus(MobileKeyLogState.EndPointResponseCarrierAssigned, mobileKeySettingsViewModel?.LstLabels, endPointOutput.CredentialResponse.InvitationCode);

                        DALVIRENApplication.Current.assaMobiKeys.SetupEndpoint(endPointOutput.CredentialResponse.InvitationCode, DisplayOnSuccessMobileKeyAction, DisplayOnFailureMobileKeyAction);
                        ShowToast("Set up end point called succesfully");
                    }
                    else
                    {
                        // A 400 status for a blocked user shows the IssueKeyFailed state with the
                        // unable-to-request text. The assignment inside the argument records
                        // FailureString and passes the same value.
                        if (endPointOutput?.Status == "400" && endPointOutput?.IsUserBlocked == true)
                        {
                            UpdateUiForFailure(FailureString = "IssueKeyFailed", message: mobileKeySettingsViewModel.Language.Mobile_key_unable_request_key);
                        }
                        else
                        {
                            // This text matches none of the keywords, so the generic request-error
                            // state is drawn.
                            UpdateUiForFailure(FailureString = "Get end point api failure ");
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
                // The loading state is shown before the await so the user sees progress while the
                // endpoint is fetched.
                UpdateUiForPerformMobileKey();

                var endPointOutput = await mobileKeySettingsViewModel.GetEndPoint(currentDisplayedReservation);
                if (endPointOutput != null && !string.IsNullOrEmpty(endPointOutput.CredentialResponse?.InvitationCode))
                {
                    responseEndpoint = endPointOutput.CredentialResponse.EndpointId;
                    DisplayOnSuccessMobileKeyAction();
                    ShowToast("Issue mobile called but endpoint not required");
                }
                else
                {
                    UpdateUiForFailure(FailureString = "Get end point api failure ");
                    ShowToast("get end point api failure  for empty device Id");
                }
            }
        }

        /// <summary>
        /// SDK setup failure: the generic error state is drawn and the exception's code and message
        /// are logged.
        /// </summary>
        private void DisplayOnFailureMobileKeyAction(MobileKeysException exception)
        {
            ShowToast("DisplayOnFailureMobileKeyAction ");
            UpdateUiForFailure(FailureString = "DisplayOnFailureMobileKeyAction ");
            DALVIRENLoger.LogMobileKeyStatus(MobileKeyLogState.EndPointResponseCarrierAssigned, mobileKeySettingsViewModel?.LstLabels, "Code: " + exception?.ErrorCode + " Message: " + exception?.Message);
        }

        /// <summary>
        /// Issues a key for the reservation on the stored endpoint. Success needs a non-empty
        /// VisionlineCredentialId and a Status equal to "success" in any case, and then moves on to
        /// the endpoint refresh. Anything else shows IssueKeyFailed with the server's error
        /// message, which is null when there is no response.
        /// </summary>
        public async void DisplayOnSuccessMobileKeyAction()
        {
            var issueMobileKeyOutput = await mobileKeySettingsViewModel?.IssueMobilekey(currentDisplayedReservation, responseEndpoint);
            if (issueMobileKeyOutput != null)
            {
                if (!string.IsNullOrEmpty(issueMobileKeyOutput?.VisionlineCredentialId) && issueMobileKeyOutput.Status.ToLower().Equals("success"))
                {
                    System.Console.WriteLine("IssueMobilekeyClick success ");
                    ShowToast("IssueMobilekey success ");
                    CallUpdateEndPoint();
                }
                else
                {
                    UpdateUiForFailure(FailureString = "IssueKeyFailed", message: issueMobileKeyOutput?.ErrorMessage);
                    ShowToast("IssueMobilekey response fails ");
                }
            }
            else
            {
                UpdateUiForFailure(FailureString = "IssueKeyFailed", message: issueMobileKeyOutput?.ErrorMessage);
                ShowToast("IssueMobilekey response fails ");
            }
        }

        /// <summary>
        /// Starts an endpoint update and then assigns the SDK's success and failure delegates,
        /// replacing any set before. It returns false only when a MobileKeysException is thrown
        /// synchronously here.
        /// </summary>
        private bool CallUpdateEndPoint()
        {
            
            try
            {
                DALVIRENApplication.Current.assaMobiKeys.UpdateEndpoint();
                DALVIRENApplication.Current.assaMobiKeys.OnUpdateKeySuccess = () =>
                {
                    DalvirenProgressIndicator.Instance.StopLoader();

                    // The callback is reset before HasKeys is read.
                    DALVIRENApplication.Current.assaMobiKeys.ResetCallback();
                    var hasKeys = DALVIRENApplication.Current.assaMobiKeys.HasKeys;
                    // In Unlocking the unlock starts directly. In RequestMobileKey with keys
                    // present, the reservation is marked issued, the status is read again and the
                    // tap-to-unlock screen is shown. Without keys nothing changes on screen.
                    if (mobileKeyStatusType.Equals(MobileKeyStatusType.Unlocking))
                    {
                        StartUnLock(OnDoorOpenSuccess, OnDoorFailure);
                    }
                    else if (mobileKeyStatusType.Equals(MobileKeyStatusType.RequestMobileKey))
                    {
                        if (hasKeys)
                        {
                            mobileKeySettingsViewModel.UpdatetMobilekeyStatus(currentDisplayedReservation, KeyIssued: true);
                            // This local hides the mobileKeyStatus field, so the field, and the
                            // EndPoint it holds for reissue, keeps its earlier value.
                            MobileKeyStatus mobileKeyStatus = mobileKeySettingsViewModel.HandleMobilekeyClick(currentDisplayedReservation);
                            mobileKeyStatusType = mobileKeyStatus.CurrentKeyStatus;
                            ShowToast("OnUpdateKeySuccess HasKeys response == " + hasKeys.ToString());
                            UpdateUiBeforeStartUnlock();
                            DALVIRENLoger.LogMobileKeyStatus(MobileKeyLogState.UpdateEndPointSuccess, GetKeyLables());
                        }
                        else
                        {
                            ShowToast("OnUpdateKeySuccess HasKeys response == " + hasKeys.ToString());
                        }
                    }
                };

                // Stops the loader and shows the timed-out retry state. Trace: RetryCount 1 < 2,
                // so it retries and becomes 2; the next failure resets it to 1 and logs.
                DALVIRENApplication.Current.assaMobiKeys.OnUpdateKeyFailed = (MobileKeysException ex) =>
                {
                    DalvirenProgressIndicator.Instance.StopLoader();
                    UpdateUiForFailure("Retry");
                    if (RetryCount < 2)
                    {
                        ShowToast("OnUpdateKeyFailed retry started ");
                        DALVIRENApplication.Current.assaMobiKeys.UpdateEndpoint();
                        RetryCount += 1;
                    }
                    else
                    { 
                        RetryCount = 1;
                        ShowToast("OnUpdateKeyFailed retry count reached max limit ");
                        DALVIRENLoger.LogMobileKeyStatus(MobileKeyLogState.UpdateEndPointFailed, mobileKeySettingsViewModel.LstLabels);

                    }
                };
            }

            catch (MobileKeysException)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Does nothing while a countdown timer is enabled. Online, it refreshes the endpoint, and
        /// the refresh callback starts the unlock. Offline, only in Unlocking, it drops the loader
        /// and scans with the keys already on the device.
        /// </summary>
        private void PerformReadyForUnlockOperation()
        {
            ShowToast("PerformReadyForUnlockOperation ");
            if (_timer == null || !_timer.Enabled)
            {
                if (IsNetworkAvailableForScanning())
                {
                    CallUpdateEndPoint();
                }
                else
                {
                    if (mobileKeyStatusType.Equals(MobileKeyStatusType.Unlocking))
                    {
                        DalvirenProgressIndicator.Instance.StopLoader();
                       StartScan();
                    }
                }
            }
            else
            {
                Android.Util.Log.Info("PerformReadyForUnlockOperation", "Timer already running ");
            }

        }


        #region Common Calls
        /// <summary>
        /// The description comes from the language data and the title from an Android string
        /// resource.
        /// </summary>
        private void ShowNoInternetCoonectionDialog()
        {
            LangModel languageData = DALVIRENApplication.Current.LanguageHelper.getLanguageData(new LangModel());
            string errorDescription = languageData?.Application_No_internet_connection;

            string titleStr = Resources.GetString(Resource.String.PhoneStateListener_UnknownTitle);
            InternetFailureDialog = new DalvirenSuccessDialog(Activity, titleStr, errorDescription, OnFailureOkClik);
            // The dialog is 80% of the screen width; for example, 1080 px gives 864 px.
            int width = (int)(Resources.DisplayMetrics.WidthPixels * 0.80);
            InternetFailureDialog.GetPopupDialog().Window.SetLayout(width, Android.Views.ViewGroup.LayoutParams.WrapContent);
            InternetFailureDialog.ShowDialog();
        }

        void OnFailureOkClik(object sender, System.EventArgs e)
        {
            if (InternetFailureDialog != null)
            {
                InternetFailureDialog.HideDialog();
            }
        }
        #endregion

        #region assaAbloy Calls

        /// <summary>
        /// Starts an unlock with this fragment's door handlers, including the Bluetooth check and
        /// countdown.
        /// </summary>
        public void StartScan()
        {
            StartUnLock(OnDoorOpenSuccess, OnDoorFailure);
        }
        /// <summary>
        /// Called when opening settings, on success, on timeout and in OnStop.
        /// </summary>
        public void StopScan()
        {
            DALVIRENApplication.Current.assaMobiKeys.StopScanning();
            ShowToast("StopScan action ");
        }

        public void RemoveEndPoint()
        {
            DALVIRENApplication.Current.assaMobiKeys?.UnRegisterEnpoint(DALVIRENApplication.Current.assaMobiKeys);
        }
        /// <summary>
        /// Reports through the callback: true when the key reload succeeds, false when it fails or
        /// throws. The callback must not be null.
        /// </summary>
        public void UpDateEndPoint(Action<bool> onSuccess)
        {
            try
            {
                AndroidMobileKeyHelper.Instance._mobileKeyService.ReloadKeys(() =>
                {
                    onSuccess(true);
                }, (code, error) =>
                {
                    onSuccess(false);
                    DALVIRENLoger.WriteLine("UpDateEndPoint fails  " + error);
                });
            }
            catch (System.Exception exception)
            {
                onSuccess(false);

                CommonUtility.ReportLog(exception, "UpDateEndPoint");
            }
        }

        /// <summary>
        /// Acts only when an endpoint is set up; exceptions are logged and not rethrown.
        /// </summary>
        public void UpDateEndPoint()
        {
            try
            {
                if(DALVIRENApplication.Current.assaMobiKeys?.IsEndpointSetup ?? false)
                {
                    DALVIRENApplication.Current.assaMobiKeys?.UpdateEndpoint();
                    DALVIRENApplication.Current.assaMobiKeys?.ReloadKeys();
                }
            }
            catch (System.Exception e)
            {
                DALVIRENLoger.WriteLine("UpDateEndPoint fails  " + e.Message);
            }
           
        }
        /// <summary>
        /// Returns null when the SDK object is missing.
        /// </summary>
        public List<string> ListMobileKeys()
        {

            return DALVIRENApplication.Current.assaMobiKeys?.GetKeyCardNumbersList();
        }

        /// <summary>
        /// Key-ready state: the countdown is hidden and the tick shows the unlock icon and is
        /// clickable. Clearing FailureString stops a language change from bringing back an old
        /// error.
        /// </summary>
        private void UpdateUiBeforeStartUnlock()
        {
            try
            {
                FailureString = "";
                InfoMessgaeTextView.SetTextColor(Android.Graphics.Color.ParseColor("#4D4D4D"));
                CircleBackgroundImageView.SetImageResource(Resource.Drawable.CircleDefaultBackground);

                CenterProgressBar.Visibility = ViewStates.Gone;
                CenterTickImageView.Visibility = ViewStates.Visible;
                CenterTickImageView.SetImageDrawable(Activity.GetDrawable(Resource.Drawable.UnlockTheDoorIcon));
                TimerText.Visibility = ViewStates.Gone;
                CenterTickImageView.Clickable = true;
                InfoTitleTextView.Text = mobileKeySettingsViewModel?.Language?.Mobile_key_tap_to_unlock_door;
                InfoMessgaeTextView.Text = mobileKeySettingsViewModel?.Language?.Mobile_key_15_sec_timer_start;
            }
            catch (System.Exception e)
            {
                DALVIRENLoger.WriteLine("UpdateUiBeforeStartUnlock " + e.StackTrace);
            }
        }

        private void UpdateUiAfterClickingSettingsScreens()
        {
            FailureString = "";
            TimerText.Text = elapsedTimeVal.ToString();
        }

        /// <summary>
        /// elapsedTimeVal is set to 15 before StartTimer, so a timer that still exists carries on
        /// counting down from 15.
        /// </summary>
        private void UpdateUiWhileStartingUnlock()
        {
            FailureString = "";
            InfoMessgaeTextView.SetTextColor(Android.Graphics.Color.ParseColor("#4D4D4D"));
            elapsedTimeVal = 15;
            CircleBackgroundImageView.SetImageResource(Resource.Drawable.CircleUnlockingBackground);
            CenterProgressBar.Visibility = ViewStates.Gone;
            CenterTickImageView.Visibility = ViewStates.Gone;
            TimerText.Visibility = ViewStates.Visible;
            TimerText.Text = elapsedTimeVal.ToString();
            InfoTitleTextView.Text = mobileKeySettingsViewModel?.Language?.Mobile_key_timer_unlocking;
            InfoMessgaeTextView.Text = mobileKeySettingsViewModel?.Language?.Mobile_key_timer_hold_phone_near_the_door;
            StartTimer();
        }

        /// <summary>
        /// Loading state used while an endpoint is fetched: progress bar on, tick and timer text
        /// hidden.
        /// </summary>
        private void UpdateUiForPerformMobileKey()
        {
            FailureString = "";
            InfoMessgaeTextView.SetTextColor(Android.Graphics.Color.ParseColor("#4D4D4D"));
            CenterProgressBar.Visibility = ViewStates.Visible;
            CenterTickImageView.Visibility = ViewStates.Gone;
            TimerText.Visibility = ViewStates.Gone;
            InfoTitleTextView.Text = mobileKeySettingsViewModel?.Language?.Mobile_key_request_loading_requesting;
            InfoMessgaeTextView.Text = mobileKeySettingsViewModel?.Language?.Mobile_key_request_loading_will_take_a_moment;
        }

        /// <summary>
        /// Failure state is chosen by substring: "Door" comes first, then "Retry", then
        /// "IssueKeyFailed", and anything else gets the generic request-error text. An empty string
        /// therefore shows the generic error; SetCopyRightLanguage skips the redraw when it is
        /// empty. failurestr must not be null.
        /// </summary>
        private void UpdateUiForFailure(string failurestr,string message="")
        {
            try
            {
                // Once the door has opened, any failure call redraws the success screen instead.
                if (StopRunnableIsDoorOpened) { UpdateUiAfterLockOpened(); }
                else
                {
                // Recorded before the branches so SetCopyRightLanguage can replay the same
                // failure.
                FailureString = failurestr;
                    // Red message color marks every failure branch.
                    InfoMessgaeTextView.SetTextColor(Android.Graphics.Color.ParseColor("#C10327"));
                    if (failurestr.Contains("Door"))
                    {
                        // The door branch also restores the default timer text size that the
                        // countdown enlarged.
                        TimerText?.SetAutoSizeTextTypeUniformWithConfiguration(18, 32, 2, 1);
                        TimerText?.SetTextSize(Android.Util.ComplexUnitType.Px, Resources.GetDimension(Resource.Dimension.TimerTextDefaultSize));
                    InfoTitleTextView.Text = mobileKeySettingsViewModel?.Language?.Mobile_key_retry_error_try_again;
                    InfoMessgaeTextView.Text = mobileKeySettingsViewModel?.Language.Mobile_key_retry_error_unable_to_unlock_door;
                    TimerText.Text = mobileKeySettingsViewModel?.Language?.Mobile_key_retry_error_retry;
                        CenterProgressBar.Visibility = ViewStates.Gone;
                        TimerText.Visibility = ViewStates.Visible;
                        CircleBackgroundImageView.SetImageResource(Resource.Drawable.CircleBackgroundForRetry);

                    }

                    else if (failurestr.Contains("Retry"))
                {
                    InfoTitleTextView.Text = mobileKeySettingsViewModel?.Language?.Mobile_key_retry_error_try_again;
                    InfoMessgaeTextView.Text = mobileKeySettingsViewModel?.Language.Mobile_key_retry_timed_out_timed_out;
                    TimerText.Text = mobileKeySettingsViewModel?.Language?.Mobile_key_retry_error_retry;
                        CenterProgressBar.Visibility = ViewStates.Gone;
                        TimerText.Visibility = ViewStates.Visible;
                        CircleBackgroundImageView.SetImageResource(Resource.Drawable.CircleBackgroundForRetry);

                    }

                    else if (failurestr.Contains("IssueKeyFailed"))
                    {
                        InfoTitleTextView.Text = mobileKeySettingsViewModel?.Language.Mobile_key_request_assistance;
                        InfoMessgaeTextView.Text = message;
                        TimerText.Text = mobileKeySettingsViewModel?.Language?.Mobile_key_request_error_request;
                        CenterProgressBar.Visibility = ViewStates.Gone;
                        TimerText.Visibility = ViewStates.Visible;
                        // The request button is made unclickable in this state.
                        TimerText.Clickable = false;
                        CircleBackgroundImageView.SetImageResource(Resource.Drawable.RequestMobileKeyBackground);

                    }
                    else
                    {
                        InfoTitleTextView.Text = mobileKeySettingsViewModel?.Language?.Mobile_key_request_error_try_again;
                        InfoMessgaeTextView.Text = mobileKeySettingsViewModel?.Language.Mobile_key_request_error_unable_to_assign_key;
                        TimerText.Text = mobileKeySettingsViewModel?.Language?.Mobile_key_request_error_request;
                        CenterProgressBar.Visibility = ViewStates.Gone;
                        TimerText.Visibility = ViewStates.Visible;
                    }

                }
            }
            catch (System.Exception e)
            {
                // Any exception while drawing, for example a null failurestr, is only logged.
                DALVIRENLoger.WriteLine("UpdateUiForFailure " + e.Message);
            }
        }

        #endregion

        #region Closest Lock Trigger
        /// <summary>
        /// Re-enables the lock-in-range button on the UI thread. When a lock is in range, the
        /// trigger opens the nearest reader on the calling thread.
        /// </summary>
        public void onLockInRange(bool lockInRange)
        {
            try
            {
                Activity.RunOnUiThread(() =>
                {
                    if (LockinrangeButton != null)
                    {
                        LockinrangeButton.Enabled = true;
                    }
                });

                if (lockInRange)
                {
                    closestLockTrigger.openClosestReader();
                }
                
            }
            catch (System.Exception e)
            {
                DALVIRENLoger.WriteLine(e.Message);
            }
        }
        #endregion

        /// <summary>
        /// Each time the fragment stops, scanning stops and the tab bar returns. The countdown
        /// timer is not stopped here.
        /// </summary>
        public override void OnStop()
        {
            StopScan();
            ShowToast("Scanning stopped  ");
            DashboardActivity dashboardActivity = (DashboardActivity)Activity;
            if (dashboardActivity != null)
            {
                dashboardActivity.ShowTabBar();
            }

            DALVIRENLoger.LogMobileKeyStatus(MobileKeyLogState.OnStopMobileKey, "Mobile Key Page Left");
            base.OnStop();
        }

        #region Key Remove Actions
        
        /// <summary>
        /// Runs on the UI thread after a key removal. It reads the status again, redraws the base
        /// state and, if still Unlocking, restarts unlock preparation. The local again hides the
        /// mobileKeyStatus field.
        /// </summary>
        public void RemoveKeySuccess()
        {
            Activity.RunOnUiThread(() =>
            {
                try
                {
                    FailureString = "";

                    MobileKeyStatus mobileKeyStatus = mobileKeySettingsViewModel.HandleMobilekeyClick(currentDisplayedReservation);
                    mobileKeyStatusType = mobileKeyStatus.CurrentKeyStatus;
                    InitializeData();
                    if (mobileKeyStatusType.Equals(MobileKeyStatusType.Unlocking))
                    {
                        PerformReadyForUnlockOperation();
                    }
                }
                catch (System.Exception)
                {
                    DALVIRENLoger.WriteLine("Remmove key sucees exception");
                }
            });
        }

        /// <summary>
        /// False when the SDK object is missing.
        /// </summary>
        public bool IsEndPointActive()
        {
            return DALVIRENApplication.Current.assaMobiKeys?.IsEndpointSetup ?? false;
        }
        #endregion

        private void ShowToast(string message)
        {
        }

        /// <summary>
        /// Success screen: the tick shows the success icon and is no longer clickable. After 3000
        /// ms the runnable goes back, unless the top fragment in flMenuContainer is the settings or
        /// count fragment. The posted runnable is not cancelled by anything shown here.
        /// </summary>
        private void UpdateUiAfterLockOpened()
        {
            FailureString = "";
            InfoMessgaeTextView.SetTextColor(Android.Graphics.Color.ParseColor("#4D4D4D"));
            CircleBackgroundImageView.SetImageResource(Resource.Drawable.CircleUnlockingSuccessBackground);
            CenterProgressBar.Visibility = ViewStates.Gone;
            CenterTickImageView.Visibility = ViewStates.Visible;
            CenterTickImageView.SetImageDrawable(Activity.GetDrawable(Resource.Drawable.UnlockingSuccessIcon));
            TimerText.Visibility = ViewStates.Gone;
            CenterTickImageView.Clickable = false;
            InfoTitleTextView.Text = mobileKeySettingsViewModel.Language.Mobile_key_unlock_successful_door_unlocked;
            InfoMessgaeTextView.Text = mobileKeySettingsViewModel.Language.Mobile_key_unlock_successful_have_a_pleasant_stay;
            Java.Lang.Runnable successSplash = new Java.Lang.Runnable(() =>
             {
                 try
                 {
                     Activity.RunOnUiThread(() =>
                     {
                         var lastFragment = Activity.SupportFragmentManager.FindFragmentById(Resource.Id.flMenuContainer);
                         if (!(lastFragment is MobileKeySettingsFragment) && !(lastFragment is MobileKeyCountFragment))
                         {
                             OnBackClicked();
                         }
                     });
                 }
                 catch (System.Exception e)
                 {
                     DALVIRENLoger.WriteLine("UpdateUiAfterLockOpened going back" + e.Message);
                 }
             });
            handler.PostDelayed(successSplash, 3000);
        }

        /// <summary>
        /// True only when an active network exists and reports itself connected.
        /// </summary>
        public bool IsNetworkAvailableForScanning()
        {
            bool status=true;
            Context context = Activity as Context;
            var connectivityManager = (ConnectivityManager)context.GetSystemService("connectivity");
            var networkInfo = connectivityManager.ActiveNetworkInfo;
        
            if(networkInfo == null || !networkInfo.IsConnected )
                {
                    status = false;
                }

            return status;
        }

        private bool isNetworkAvailable()
        {
            var connectivityManager = (ConnectivityManager)Context.GetSystemService(Context.ConnectivityService);
            if (Build.VERSION.SdkInt >= BuildVersionCodes.M)
            {
                var activeNetwork = connectivityManager.ActiveNetwork;
                if (activeNetwork == null)
                    return false;
                var networkCapabilities = connectivityManager.GetNetworkCapabilities(activeNetwork);
                return networkCapabilities != null && (networkCapabilities.HasTransport(TransportType.Cellular) ||
                                                       networkCapabilities.HasTransport(TransportType.Wifi) ||
                                                       networkCapabilities.HasTransport(TransportType.Ethernet) ||
                                                       networkCapabilities.HasTransport(TransportType.Bluetooth));
            }
            else
            {
                var networkInfo = connectivityManager.ActiveNetworkInfo;
                return networkInfo != null && networkInfo.IsConnected;
            }
        }

        /// <summary>
        /// Returns null when the SDK object is missing.
        /// </summary>
        public List<string> GetKeyLables()
        {
            return DALVIRENApplication.Current.assaMobiKeys?.GetKeyLables();
        }

        /// <summary>
        /// Scanning restarts only if the countdown was running when settings opened and the state
        /// is Unlocking. StartScan then starts a new countdown from 15.
        /// </summary>
        public void ComeBackFromSettingsScreen(bool timerRunningFlag)
        {
            if (timerRunningFlag && mobileKeyStatusType.Equals(MobileKeyStatusType.Unlocking))
            {
                StartScan();
            }
        }

        private bool CheckLocationIsEnabled()
        {
            var manager =(LocationManager)Activity.GetSystemService(Context.LocationService);
            return manager.IsProviderEnabled(LocationManager.GpsProvider);
    }

        /// <summary>
        /// Builds a new object on each call, with device type fixed as "Android" and the device id
        /// taken from the application.
        /// </summary>
        public DALVIRENDeviceInformation DeviceInformation()
        {
            DALVIRENDeviceInformation DALVIRENDeviceInformation = new DALVIRENDeviceInformation
            {
                DeviceType = "Android",
                DeviceName = DeviceInfo.Name,
                DeviceId= DALVIRENApplication.Current.GetDeviceId(),
            };
            return DALVIRENDeviceInformation;
        }
    }
}
