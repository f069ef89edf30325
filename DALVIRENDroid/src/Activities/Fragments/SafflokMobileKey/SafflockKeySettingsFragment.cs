/*
 * Shows the mobile key settings held by SafLockMobileKeySettingsViewModel: device name, endpoint,
 * whether a key connection is active, and a tappable key count entry. Texts come from the view
 * model's Language bundle and are applied again whenever its LanguageBundleChanged event fires.
 * Tapping the key count opens SafflockMobileKeyCountFragment only while a key connection is
 * active, and passes this fragment so that screen can call back into it, such as through
 * RemoveMobileKeySuccess. The listener given at construction receives sync requests and, in
 * OnStop, the timer flag it was given.
 */
using System;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.ViewModels.Base;
using DALVIREN.Core.ViewModels.ReservationModule;
using DALVIREN.Droid.CustomRenderers;
using Xamarin.Essentials;
using Com.Assaabloy.Mobilekeys.Api;
using DALVIREN.Core.Models;
using DALVIREN.Core.Helpers;
using Android.App;
using Android.Graphics;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Models.CopyWrite;


namespace DALVIREN.Droid.Activities.Fragments.SafflokMobileKey
{
    public class SafflockKeySettingsFragment : DalvirenBaseFragment, ISafflockKeySettingsFragment
    {
        /// <summary>
        /// Label and value pairs: labels come from the language bundle, values from
        /// DeviceMobileKeyInfo.
        /// </summary>
        private DalvirenCustomTextView DeviceNameLabel,
            DeviceNameVal,
            EndPointLabel,
            EndpointVal,
            ActiveKeyConnectionLabel,
            ActiveKeyConnectionVal,
            KeyCountLabel,
            KeyCountVal;

        private SafLockMobileKeySettingsViewModel mobileKeySettingsViewModel;

        private string deviceName;
        private DalvirenCustomTextView Title_textView;

        private ImageView BackButton;
        /// <summary>
        /// Owning screen; every call on it uses ?., so a null listener just skips the call.
        /// </summary>
        private ISafflockMobileKeyRequestFragment mListener;
        /// <summary>
        /// Not read here except to be handed back unchanged to the listener in OnStop.
        /// </summary>
        private bool timerRunningFlag;

        /// <summary>
        /// Reservation passed on to the key count fragment.
        /// </summary>
        private CurrentReservation CurrentDisplayedReservation;

        /// <summary>
        /// All state comes from the caller. DeviceMobileKeyInfo must be set on the view model
        /// before the view is created, because InitializeData and SetCopyRightLanguage read its
        /// ActiveKeyConnection without a null check.
        /// </summary>
        public SafflockKeySettingsFragment(SafLockMobileKeySettingsViewModel mobileKeySettingsViewModel1, ISafflockMobileKeyRequestFragment listener, bool timerflag, CurrentReservation selectedReserervation)
        {
            this.mobileKeySettingsViewModel = mobileKeySettingsViewModel1;
            this.mListener = listener;
            this.timerRunningFlag = timerflag;
            CurrentDisplayedReservation = selectedReserervation;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.saffelock_key_settings_fragment, container, false);

            //Get Device Name
            deviceName = DeviceInfo.Name;
            InitializeViews(view);
            SetCopyRightLanguage();

            //Subscribe to change language delegate
            mobileKeySettingsViewModel.LanguageBundleChanged += (c) =>
            {
                SetCopyRightLanguage();
            };

            InitializeData();
            ChangeStatusBarColor();
            // Logs that the page loaded, with the view model's labels and the provider name.
            DALVIRENLoger.LogMobileKeyStatus(MobileKeyLogState.SafflockKeySettingsPageLoaded, mobileKeySettingsViewModel?.LstLabels, null, "AssaAbloy");

            return view;
        }
        private void ChangeStatusBarColor()
        {
            if (Build.VERSION.SdkInt < BuildVersionCodes.Lollipop)
            {
                return;
            }

            Activity.Window.ClearFlags(WindowManagerFlags.TranslucentStatus);
            Activity.Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
            Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LayoutFullscreen;
            Activity.Window.SetStatusBarColor(new Color(Activity.GetColor(Resource.Color.asc_black)));
            Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LightStatusBar;
        }

        private void InitializeViews(View view)
        {
            Title_textView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.SafflockSettingsTitle);
            DeviceNameLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.DeviceNameLabel);
            DeviceNameVal = view.FindViewById<DalvirenCustomTextView>(Resource.Id.DeviceNameVal);
            EndPointLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.EndPointLabel);
            EndpointVal = view.FindViewById<DalvirenCustomTextView>(Resource.Id.EndpointVal);
            ActiveKeyConnectionLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.ActiveKeyConnectionLabel);
            ActiveKeyConnectionVal = view.FindViewById<DalvirenCustomTextView>(Resource.Id.ActiveKeyConnectionVal);
            KeyCountLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.KeyCountLabel);
            KeyCountVal = view.FindViewById<DalvirenCustomTextView>(Resource.Id.KeyCountVal);
            KeyCountVal.Clickable = true;
            KeyCountVal.Click += (object sender, EventArgs e) => {

                // The == true comparison treats a null view model or null key info the same as no
                // active connection, so nothing opens.
                if (this.mobileKeySettingsViewModel?.DeviceMobileKeyInfo?.ActiveKeyConnection == true)
                {
                    var transaction = Activity.SupportFragmentManager.BeginTransaction();

                    // Passes this fragment so the key count screen can call back into it, along
                    // with the same listener and reservation.
                    var fragment = new SafflockMobileKeyCountFragment(mobileKeySettingsViewModel, this,mListener, CurrentDisplayedReservation);

                    transaction.Add(Resource.Id.MobileKeyCountRelativeLayout, fragment);
                    transaction.SetTransition(Android.Support.V4.App.FragmentTransaction.TransitFragmentOpen);
                    transaction.AddToBackStack(null);
                    // CommitAllowingStateLoss lets the transaction commit even after the activity
                    // has saved its state, at the cost of it not being restored.
                    transaction.CommitAllowingStateLoss();
                }
            };

            BackButton = view.FindViewById<ImageView>(Resource.Id.BackButton);
            BackButton.Clickable = true;
            BackButton.Click += (sender, e) =>
            {
                Activity.OnBackPressed();
            };
        }
        /// <summary>
        /// Fills the values from DeviceMobileKeyInfo. Device name and endpoint tolerate null info,
        /// but the yes/no text does not. The key count value is left blank.
        /// </summary>
        private void InitializeData()
        {
            //START :Android Saffelock - once enrole Device is avilable -values to be populated from DeviceMobileKeyInfo
            DeviceNameVal.Text = mobileKeySettingsViewModel.DeviceMobileKeyInfo?.DeviceName;
            EndpointVal.Text = mobileKeySettingsViewModel.DeviceMobileKeyInfo?.Endpoint;
            ActiveKeyConnectionVal.Text = mobileKeySettingsViewModel.DeviceMobileKeyInfo.ActiveKeyConnection ? mobileKeySettingsViewModel.Language.Mobile_key_yes_option : mobileKeySettingsViewModel.Language.Mobile_key_no_option;
            KeyCountVal.Text = "";

            //END :
        }
        /// <summary>
        /// Also recomputes the yes/no value, because it is localized text and must change with the
        /// language.
        /// </summary>
        public override void SetCopyRightLanguage()
        {
            Title_textView.Text = mobileKeySettingsViewModel.Language.Mobile_key_settings_title;
            DeviceNameLabel.Text = mobileKeySettingsViewModel.Language.Mobile_key_settings_device_name;
            EndPointLabel.Text = mobileKeySettingsViewModel.Language.Mobile_key_settings_endpoint;
            ActiveKeyConnectionLabel.Text = mobileKeySettingsViewModel.Language.Mobile_key_settings_active_key_connection;
            KeyCountLabel.Text = mobileKeySettingsViewModel.Language.Mobile_key_settings_key_count;
            ActiveKeyConnectionVal.Text = mobileKeySettingsViewModel.DeviceMobileKeyInfo.ActiveKeyConnection ? mobileKeySettingsViewModel.Language.Mobile_key_yes_option : mobileKeySettingsViewModel.Language.Mobile_key_no_option;
        }

        /// <summary>
        /// After a removal succeeds, the values are reloaded and the connection text is then
        /// replaced using the remaining keys: yes when LstMobileKeys has any entry, no when it is
        /// empty. For example, removing the only key shows no. Nothing happens when isRemoved is
        /// false.
        /// </summary>
        public void RemoveMobileKeySuccess(bool isRemoved)
        {
            if (isRemoved)
            {
                InitializeData();
                ActiveKeyConnectionVal.Text = mobileKeySettingsViewModel.DeviceMobileKeyInfo.LstMobileKeys.Count > 0 ? mobileKeySettingsViewModel.Language.Mobile_key_yes_option : mobileKeySettingsViewModel.Language.Mobile_key_no_option;
            }
        }

        /// <summary>
        /// Forwards a sync request to the listener.
        /// </summary>
        public void SynchroniseSettingsFragment()
        {
            mListener?.SynchroniseAllFilesWithBackend();
        }

        /// <summary>
        /// Tells the listener the settings screen is stopping, passing back the timer flag received
        /// in the constructor.
        /// </summary>
        public override void OnStop()
        {
            mListener?.ComeBackFromSettingsScreen(timerRunningFlag);
            base.OnStop();
        }
    }
}
