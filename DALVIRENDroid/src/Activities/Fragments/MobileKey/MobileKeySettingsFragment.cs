/*
 * Shows the mobile-key settings for this device: the device name, the endpoint, whether a key
 * connection is active, and a key-count row that opens a further screen. OnCreateView inflates and
 * binds the views, re-reads the key-code list from AssaMobiKeys into the view model, applies the
 * language labels, fills the values from the view model's DeviceMobileKeyInfo, recolours the
 * status bar and logs that the app went into settings. The view model, key source, listener and
 * timer flag all arrive through the constructor. The same view model is handed on to the key-count
 * screen.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.ViewModels.ReservationModule;
using DALVIREN.Droid.CustomRenderers;
using DALVIREN.Droid.MobileKeys.AssaAbloy;
using System;
using Android.Graphics;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Helpers;

namespace DALVIREN.Droid.Activities.Fragments.MobileKey
{
    public class MobileKeySettingsFragment : DalvirenBaseFragment, IMobileKeySettingsFragment
    {
        private DALVIREN.Droid.CustomRenderers.DalvirenCustomTextView DeviceNameLabel;
        private DALVIREN.Droid.CustomRenderers.DalvirenCustomTextView DeviceNameVal;
        private CustomRenderers.DalvirenCustomTextView EndPointLabel;
        private CustomRenderers.DalvirenCustomTextView EndpointVal;
        private CustomRenderers.DalvirenCustomTextView ActiveKeyConnectionLabel;
        private CustomRenderers.DalvirenCustomTextView ActiveKeyConnectionVal;
        private CustomRenderers.DalvirenCustomTextView KeyCountLabel;
        private CustomRenderers.DalvirenCustomTextView KeyCountVal;
        /// <summary>
        /// Passed as-is to MobileKeyCountFragment when the key count is tapped, so both screens
        /// work on one view-model instance.
        /// </summary>
        private MobileKeySettingsViewModel mobileKeySettingsViewModel;
        private string deviceName;
        
        private DALVIREN.Droid.CustomRenderers.DalvirenCustomTextView Title_textView;
        private ImageView BackButton;
        private AssaMobiKeys assaMobiKeys;
        IMobileKeyUnlockingRequest mListener;
        private bool timerRunningFlag;

        /// <summary>
        /// No argument is checked. A null view model fails on first use in OnCreateView, while a
        /// null key source only leaves LstKeyCodes null.
        /// </summary>
        public MobileKeySettingsFragment(AssaMobiKeys assaMobiKeys1, MobileKeySettingsViewModel mobileKeySettingsViewModel1, IMobileKeyUnlockingRequest listener, bool timerflag)
        {
            mobileKeySettingsViewModel = mobileKeySettingsViewModel1;
            assaMobiKeys = assaMobiKeys1;
            mListener = listener;
            timerRunningFlag = timerflag;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.dalviren_mobilekey_settings_fragment, container, false);

            deviceName = Xamarin.Essentials.DeviceInfo.Name;
            InitializeViews(view);


            // This is re-read on every view creation. With no key source the list becomes null
            // rather than empty.
            mobileKeySettingsViewModel.LstKeyCodes = assaMobiKeys?.GetKeyCardNumbersList();


            SetCopyRightLanguage();
            //Language Updated 
            mobileKeySettingsViewModel.LanguageBundleChanged += (obj)=> {
                 SetCopyRightLanguage();
            };

            // This must come after InitializeViews, because it writes straight into the bound text
            // views.
            InitializeData();
            ChangeStatusBarColor();
                DALVIRENLoger.LogMobileKeyStatus(MobileKeyLogState.MOBILEKEY_APPWENTINTOSETTINGS, mobileKeySettingsViewModel?.LstLabels, null, "AssaAbloy");
            return view;
        }
        private void ChangeStatusBarColor()
        {
            // SetStatusBarColor and the system-bar background flag exist only from API 21
            // (Lollipop), so older devices keep their default bar.
            if (Build.VERSION.SdkInt < BuildVersionCodes.Lollipop)
            {
                return;
            }
            
            Activity.Window.ClearFlags(WindowManagerFlags.TranslucentStatus);
            Activity.Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
            
            // The assignment after SetStatusBarColor replaces this value rather than adding to it,
            // which leaves LightStatusBar set, the flag for dark status icons on a light bar.
            Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LayoutFullscreen;
            Activity.Window.SetStatusBarColor(new Android.Graphics.Color(Activity.GetColor(Resource.Color.notification_header_bg_color)));
            Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LightStatusBar;
        }

        private void InitializeViews(View view)
        {
            Title_textView = view.FindViewById<DALVIREN.Droid.CustomRenderers.DalvirenCustomTextView>(Resource.Id.title_textView);
            DeviceNameLabel = view.FindViewById<DALVIREN.Droid.CustomRenderers.DalvirenCustomTextView>(Resource.Id.mobilekey_label_device_name);
            DeviceNameVal = view.FindViewById<DALVIREN.Droid.CustomRenderers.DalvirenCustomTextView>(Resource.Id.mobilekey_value_device_name);
            EndPointLabel = view.FindViewById<DALVIREN.Droid.CustomRenderers.DalvirenCustomTextView>(Resource.Id.mobilekey_label_endpoint);
            EndpointVal = view.FindViewById<DALVIREN.Droid.CustomRenderers.DalvirenCustomTextView>(Resource.Id.mobilekey_value_endpoint);
            ActiveKeyConnectionLabel = view.FindViewById<DALVIREN.Droid.CustomRenderers.DalvirenCustomTextView>(Resource.Id.mobilekey_label_active_key_con);
            ActiveKeyConnectionVal = view.FindViewById<DALVIREN.Droid.CustomRenderers.DalvirenCustomTextView>(Resource.Id.mobilekey_value_active_key_con);
            KeyCountLabel = view.FindViewById<CustomRenderers.DalvirenCustomTextView>(Resource.Id.mobilekey_label_key_count);
            KeyCountVal = view.FindViewById<CustomRenderers.DalvirenCustomTextView>(Resource.Id.mobilekey_value_key_count);
            KeyCountVal.Clickable = true;
            KeyCountVal.Click += KeyCountVal_Click;

            BackButton = view.FindViewById<ImageView>(Resource.Id.title_backbutton);
            BackButton.Clickable = true;
            // Back goes through the activity, so the back stack closes this screen the same way
            // the system back key does.
            BackButton.Click += (s, e) =>
            {
                Activity.OnBackPressed();
            };
        }

        private void InitializeData()
        {
            DeviceNameVal.Text = mobileKeySettingsViewModel.DeviceMobileKeyInfo?.DeviceName;
            EndpointVal.Text = mobileKeySettingsViewModel.DeviceMobileKeyInfo?.Endpoint;
            // With ActiveKeyConnection true this shows the language's yes option, and with false
            // the no option. Unlike the two lines above, DeviceMobileKeyInfo is read here without
            // a null check, so it must be set.
            ActiveKeyConnectionVal.Text = mobileKeySettingsViewModel.DeviceMobileKeyInfo.ActiveKeyConnection ? mobileKeySettingsViewModel.Language.Mobile_key_yes_option : mobileKeySettingsViewModel.Language.Mobile_key_no_option;
            // The count value is cleared each time data is applied; no number is written into it
            // here.
            KeyCountVal.Text = "";
        }

        public override void SetCopyRightLanguage()
        {
            Title_textView.Text = mobileKeySettingsViewModel.Language.Mobile_key_settings_title;
            DeviceNameLabel.Text = mobileKeySettingsViewModel.Language.Mobile_key_settings_device_name;
            EndPointLabel.Text = mobileKeySettingsViewModel.Language.Mobile_key_settings_endpoint;
            ActiveKeyConnectionLabel.Text = mobileKeySettingsViewModel.Language.Mobile_key_settings_active_key_connection;
            KeyCountLabel.Text = mobileKeySettingsViewModel.Language.Mobile_key_settings_key_count;
            ActiveKeyConnectionVal.Text= mobileKeySettingsViewModel.DeviceMobileKeyInfo.ActiveKeyConnection ? mobileKeySettingsViewModel.Language.Mobile_key_yes_option : mobileKeySettingsViewModel.Language.Mobile_key_no_option;
        }

        /// <summary>
        /// Only a true result re-reads the key codes and re-applies the device data. False leaves
        /// the screen unchanged.
        /// </summary>
        public void RemoveMobileKeySuccess(bool isRemoved)
        {
            if (isRemoved) { 
                mobileKeySettingsViewModel.LstKeyCodes = assaMobiKeys?.GetKeyCardNumbersList();
                InitializeData();
            }
        }

        public override void OnStop()
        {
            // The listener is told before the base stop runs, and it receives the same timer flag
            // the screen was constructed with. For example, a screen opened with true reports
            // true.
            mListener?.ComeBackFromSettingsScreen(timerRunningFlag);
            base.OnStop();
        }

        private void KeyCountVal_Click(object sender, EventArgs e)
        {
            // Comparing to true makes a null view model or a null device info count as no
            // connection, so the tap does nothing unless a key connection is active.
            if (mobileKeySettingsViewModel?.DeviceMobileKeyInfo?.ActiveKeyConnection == true)
            {
                // The count screen is added over mainFrameLayout instead of replacing it, so this
                // fragment stays underneath. This fragment is also given to the count screen so
                // that screen has a reference back to it.
                Android.Support.V4.App.FragmentTransaction transaction = this.Activity.SupportFragmentManager.BeginTransaction();
                MobileKeyCountFragment mobileKeycountFragment = new MobileKeyCountFragment(mobileKeySettingsViewModel, this);
                transaction.Add(Resource.Id.mainFrameLayout, mobileKeycountFragment);
                transaction.SetTransition(Android.Support.V4.App.FragmentTransaction.TransitFragmentOpen);
                // The back-stack entry lets back close the count screen. CommitAllowingStateLoss
                // lets the commit go ahead even after the activity has saved its state.
                transaction.AddToBackStack(null);
                transaction.CommitAllowingStateLoss();
            }
        }
    }
}
