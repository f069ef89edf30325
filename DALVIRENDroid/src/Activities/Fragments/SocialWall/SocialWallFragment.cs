/*
 * Runs a nickname-and-photo setup screen for one reservation before the home feed opens.
 * OnCreateView inflates the layout, binds views and handlers, and then creates a HomeFeedViewModel
 * that every later step shares. Each text change asks the view model whether the nickname exists,
 * and submit is enabled only for a non-blank, unused name. Submitting saves the nickname, pops
 * this screen and pushes a HomeFeedRootFragment. Photo choices come back from the picture dialog
 * through its callback interface and return from CameraActivity in OnActivityResult, where the
 * image is uploaded and the avatar reloaded; the dashboard tab bar stays hidden while the screen
 * is resumed.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Support.V4.App;
using Android.Text;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Core.ViewModels.Base;
using DALVIREN.Core.ViewModels.SocialPost;
using DALVIREN.Droid.AndroidHelpers;
using DALVIREN.Droid.Activities.Fragments.HomeFeed;
using DALVIREN.Droid.CustomRenderers;
using DALVIREN.Droid.LocalStorage;
using Microsoft.AppCenter.Crashes;
using Refractored.Controls;

namespace DALVIREN.Droid.Activities.Fragments.SocialWall
{
    /// <summary>
    /// Implements the picture dialog's callback interface; ShowProfilePopup passes this fragment to
    /// the dialog, which then calls CameraClickhandle, LibraryClickHandle or RemovePhotoHandle on
    /// it.
    /// </summary>
    public class SocialWallFragment : DalvirenBaseFragment, SocialDalvirenProfilePictureDialogInterface
    {
        /// <summary>
        /// Kept after ShowProfilePopup so each dialog callback can hide the dialog before acting;
        /// it stays null until the photo area is first tapped.
        /// </summary>
        private SocialDalvirenProfilePictureDialog profilePictureDialog;
        private LocalStorageUtility localStorage;
        private LangDashboard langDashboard;
        /// <summary>
        /// Held so the confirm handler RemovePhotoHandle(object, EventArgs) can close the dialog
        /// that invoked it.
        /// </summary>
        private DalvirenCustomPopUpDialog showRemoveCurrentPhotoDialog;

        //ui
        private CircleImageView profileImageView;
        private LinearLayout ChangeProfilePhoto;
        private DalvirenCustomButton SocialWallButton;
        private ImageView BackButton;
        private DalvirenCustomTextView WelcomeTitleText, WelcomeDescriptionText, CreateNickNameText, OptionalText,
             GalrerelTermsText, TitleText, ViewTermsTextTitle, ChnageprofileText;
        private DalvirenCustomEditText NickNameEt;
        private DalvirenCustomTextView NickNameHintText, NicknameErrorText;

        /// <summary>
        /// Passed into the view model and into the HomeFeedRootFragment that is pushed after a
        /// successful submit.
        /// </summary>
        private CurrentReservation CurrentDisplayedReservation;

        //vm
        HomeFeedViewModel homeFeedViewModel;

        #region Lifecycle

        /// <summary>
        /// Only stores the reservation; views and the view model are built later, in OnCreateView.
        /// </summary>
        public SocialWallFragment(CurrentReservation currentReservation)
        {
            CurrentDisplayedReservation = currentReservation;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Use this to return your custom view for this Fragment
            View view = inflater.Inflate(Resource.Layout.fragment_social_wall, container, false);
            // Order matters: localStorage and langDashboard must be set before the remove-photo
            // prompt reads them, and InitializeData creates homeFeedViewModel, whose ProfileUrl
            // SetProfilePicture then reads.
            localStorage = LocalStorageUtility.GetInstance();
            langDashboard = DALVIRENApplication.Current.LanguageHelper.getLanguageData(new LangDashboard()) as LangDashboard;

            InitializeView(view);
            InitializeData();
            SetProfilePicture();
            return view;
        }

        public override void OnResume()
        {
            base.OnResume();
            // The direct cast requires the host to be a DashboardActivity; the null-conditional
            // call only covers a null Activity, for example when the fragment is detached.
            var activity = (DashboardActivity)Activity;
            activity?.HideTabBar();
        }

        #endregion

        #region UI

        /// <summary>
        /// Paired with OnResume: the tab bar is restored as this screen leaves the foreground,
        /// before the base stop runs.
        /// </summary>
        public override void OnStop()
        {
            var activity = (DashboardActivity)Activity;
            activity?.ShowTabBar();
            base.OnStop();
        }

        void InitializeView(View view)
        {

            TitleText = view.FindViewById<DalvirenCustomTextView>(Resource.Id.SocialWallToolBar_TitleText);
            profileImageView = view.FindViewById<CircleImageView>(Resource.Id.profilepic);
            ChangeProfilePhoto = view.FindViewById<LinearLayout>(Resource.Id.ChangeProfilePhoto);
            SocialWallButton = view.FindViewById<DalvirenCustomButton>(Resource.Id.SocialWallButton);
            WelcomeTitleText = view.FindViewById<DalvirenCustomTextView>(Resource.Id.SocialWallWelcomText);
            WelcomeDescriptionText = view.FindViewById<DalvirenCustomTextView>(Resource.Id.SocialWallWelcomeDecriptionText);
            NickNameEt = view.FindViewById<DalvirenCustomEditText>(Resource.Id.NickName_Et);
            NickNameHintText = view.FindViewById<DalvirenCustomTextView>(Resource.Id.NickName_info_tv);
            NicknameErrorText = view.FindViewById<DalvirenCustomTextView>(Resource.Id.NickName_error_tv);
            CreateNickNameText = view.FindViewById<DalvirenCustomTextView>(Resource.Id.SocialWallCreateNickNameText);
            OptionalText = view.FindViewById<DalvirenCustomTextView>(Resource.Id.SocialWallOptionalText);
            ChnageprofileText = view.FindViewById<DalvirenCustomTextView>(Resource.Id.ChnageprofileText);
            GalrerelTermsText = view.FindViewById<DalvirenCustomTextView>(Resource.Id.SocialWallasscottText);
            ViewTermsTextTitle = view.FindViewById<DalvirenCustomTextView>(Resource.Id.SocialWallTermsTilte);
            // The terms title and the back arrow are plain views, so each is made clickable before
            // its handler is attached.
            ViewTermsTextTitle.Clickable = true;
            ViewTermsTextTitle.Click += OpenTermsRwdPage;

            BackButton = view.FindViewById<ImageView>(Resource.Id.ToolBar_BackArrow);
            BackButton.Clickable = true;
            BackButton.Click += (sender, e) => { OnBackClicked(); };
            ChangeProfilePhoto.Clickable = true;
            ChangeProfilePhoto.Click += ChangeProfilePhoto_Click;
            SocialWallButton.Click += SocialWallButton_Click;
            // These handlers call homeFeedViewModel, which does not exist until InitializeData
            // runs; that method never sets the nickname text, so no text change fires before then.
            NickNameEt.TextChanged += NickNameEt_TextChanged;
        }

        private void OpenTermsRwdPage(Object sender, EventArgs args)
        {

            // With no local app config, or with empty terms HTML, the tap does nothing; otherwise
            // RWDActivity is started with the HTML and a label under the two extra keys.
            AppConfigOutput appConfig = AppConfigHelper.Current.GetLocalAppConfig();

            if (appConfig != null && !string.IsNullOrEmpty(appConfig.appTncContent))
            {
                var intent = new Intent(Activity, typeof(RWDActivity));
                intent.PutExtra("DalvirenTermsLoadingHtmlContent", appConfig.appTncContent);
                intent.PutExtra("ActionBarLabel", "TncContentDialog");
                StartActivity(intent);
            }
        }

        private void NickNameEt_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Each keystroke starts its own background check on the current text, and
            // ValidateUsername applies that check's result on the UI thread.
            System.Threading.Tasks.Task.Run(async () =>
            {
                var usernameAlreadyExist = await homeFeedViewModel.VerifyNicknameExistsAsync(NickNameEt.Text);

                // The check is awaited on a pool thread rather than the UI thread. The view
                // updates are marshalled back to the UI thread.
                Activity.RunOnUiThread(() => ValidateUsername(usernameAlreadyExist));

            });
        }

        /// <summary>
        /// Example: with text "  " the error is hidden and submit is disabled, whatever the check
        /// returned. With "sam" and false, the available hint shows and submit is enabled; with
        /// true, the taken error shows and submit is disabled. Blank input returns early and leaves
        /// the hint's visibility unchanged.
        /// </summary>
        void ValidateUsername(bool usernameAlreadyExist)
        {
            if (string.IsNullOrWhiteSpace(NickNameEt.Text))
            {
                NicknameErrorText.Visibility = ViewStates.Gone;
                SocialWallButton.Enabled = false;
                return;
            }

            if (!usernameAlreadyExist)
            {
                NickNameHintText.Visibility = ViewStates.Visible;
                NicknameErrorText.Visibility = ViewStates.Gone;
                SocialWallButton.Enabled = true;
            }
            else
            {
                NickNameHintText.Visibility = ViewStates.Gone;
                NicknameErrorText.Visibility = ViewStates.Visible;
                SocialWallButton.Enabled = false;
            }

        }

        /// <summary>
        /// Creates the view model with a null second argument and fills each label from its
        /// Language strings.
        /// </summary>
        private void InitializeData()
        {
            homeFeedViewModel = new HomeFeedViewModel(CurrentDisplayedReservation, null);

            TitleText.Text = homeFeedViewModel.Language.Social_wall_title;

            // The user's first name fills the format placeholder; with no user or profile, the
            // null-conditional yields null, which string.Format renders as empty.
            WelcomeTitleText.Text = string.Format(homeFeedViewModel.Language.Social_wall_welcome_title, DALVIREN.Core.Helpers.AppSingletonHelper.Current.User?.profile?.firstName);
            WelcomeDescriptionText.Text = homeFeedViewModel.Language.Social_wall_communiate_plan_with_neighbours;

            CreateNickNameText.Text = homeFeedViewModel.Language.Social_wall_create_nickname;
            NickNameHintText.Text = homeFeedViewModel.Language.Social_wall_nickname_available;
            NicknameErrorText.Text = homeFeedViewModel.Language.Social_wall_nickname_taken;

            OptionalText.Text = homeFeedViewModel.Language.Social_wall_optional;
            ChnageprofileText.Text = homeFeedViewModel.Language.Social_wall_upload_profile_img;
            SocialWallButton.Text = homeFeedViewModel.Language.Social_wall_lets_get_social;
            GalrerelTermsText.Text = homeFeedViewModel.Language.Social_wall_read_and_agree_tnc;
            ViewTermsTextTitle.Text = homeFeedViewModel.Language.Social_wall_terms_conditions;

            // Starting state: both nickname messages are hidden and submit is disabled, so the
            // button stays off until a text change validates a non-blank, unused name.
            NickNameHintText.Visibility = ViewStates.Gone;
            NicknameErrorText.Visibility = ViewStates.Gone;
            SocialWallButton.Enabled = false;
        }

        /// <summary>
        /// async void because it is an event handler. The progress indicator is shown, the nickname
        /// is saved and the loader is stopped once the save returns; on false the screen stays open
        /// with the current text.
        /// </summary>
        async void SocialWallButton_Click(object sender, EventArgs e)
        {
            var activity = Activity;
            Activity.RunOnUiThread(() => DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, true));
            var updateUsernameResult = await homeFeedViewModel.UpdateUsernameAsync(NickNameEt.Text);
            activity.RunOnUiThread(() => DalvirenProgressIndicator.Instance.StopLoader());

            if (updateUsernameResult)
            {
                // This screen is popped before the feed is pushed, so going back from the feed
                // skips the nickname step. The activity captured before the await is used
                // afterwards, so the fragment need not still be attached at that point.
                activity.OnBackPressed();

                // The feed is added over the dashboard container and put on the back stack, so
                // pressing back removes it again.
                var transaction = activity.SupportFragmentManager.BeginTransaction();
                var socialWallFragment = new HomeFeedRootFragment(CurrentDisplayedReservation, "", "", "");

                transaction.Add(Resource.Id.DASHBOARD_FrameLayout, socialWallFragment);
                transaction.SetTransition((int)FragmentTransit.FragmentOpen);
                transaction.AddToBackStack(null);
                // CommitAllowingStateLoss lets the commit go through even if the activity saved
                // its state while the save was awaited.
                transaction.CommitAllowingStateLoss();
            }
        }
        void ChangeProfilePhoto_Click(object sender, EventArgs e)
        {
            ShowProfilePopup();
        }

        public override void SetCopyRightLanguage()
        {
        }

        private void OnBackClicked()
        {
            Activity.OnBackPressed();
        }


        /// <summary>
        /// Skip is turned off; this fragment receives the dialog's camera, library and remove
        /// choices.
        /// </summary>
        private void ShowProfilePopup()
        {
            bool showSkipEnabled = false;
            profilePictureDialog = new SocialDalvirenProfilePictureDialog(Activity, GetString(Resource.String.upload_profile_image_title), GetString(Resource.String.upload_profile_image_message), this, showSkipEnabled);
            profilePictureDialog.ShowDialog();
        }

        /// <summary>
        /// Request code 2002 marks a camera capture and 2003 marks a library pick; OnActivityResult
        /// switches on these codes to upload the image.
        /// </summary>
        public void CameraClickhandle()
        {
            if (profilePictureDialog != null)
            {
                profilePictureDialog.HideDialog();
            }
            var cameraActivity = new Intent(Activity, typeof(CameraActivity));
            cameraActivity.PutExtra("CaptureType", "Camera");
            StartActivityForResult(cameraActivity, 2002);
        }

        public void LibraryClickHandle()
        {
            if (profilePictureDialog != null)
            {
                profilePictureDialog.HideDialog();
            }
            var cameraActivity = new Intent(Activity, typeof(CameraActivity));
            cameraActivity.PutExtra("CaptureType", "Library");
            StartActivityForResult(cameraActivity, 2003);
        }

        /// <summary>
        /// This parameterless overload is the dialog callback: it closes the picker and asks for
        /// confirmation. The two-argument overload below handles the confirm.
        /// </summary>
        public void RemovePhotoHandle()
        {
            if (profilePictureDialog != null)
            {
                profilePictureDialog.HideDialog();
            }
            ShowRemoveHandleDialog();
        }

        /// <summary>
        /// Prompts only when a non-empty base64 image is in local storage; with nothing stored, the
        /// choice ends after the picker closes. Confirming runs RemovePhotoHandle(object,
        /// EventArgs).
        /// </summary>
        void ShowRemoveHandleDialog()
        {
            string profileImageBase64 = localStorage.GetProfileImageBase64();
            if (profileImageBase64 != null && !profileImageBase64.Equals(""))
            {
                showRemoveCurrentPhotoDialog = new DalvirenCustomPopUpDialog(Activity,
                        langDashboard.Dashboard_member_active_sheet_upload_profile_picture_remote_current_photo,
                        langDashboard.Dashboard_member_active_sheet_upload_profile_picture_remote_current_photo_message,
                        new EventHandler(RemovePhotoHandle),
                        false, langDashboard.Go_green_ok);
                showRemoveCurrentPhotoDialog.ShowDialog();
            }
        }

        void RemovePhotoHandle(object sender, EventArgs e)
        {
            if (showRemoveCurrentPhotoDialog != null)
            {
                showRemoveCurrentPhotoDialog.HideDialog();
            }

            // An empty image string goes through the same upload path as a captured photo.
            UploadMemberDashboardPhoto("");
        }

        /// <summary>
        /// When the view model reports true, the callback reloads the avatar through
        /// SetProfilePicture; a false result leaves the current image in place.
        /// </summary>
        void UploadMemberDashboardPhoto(string Croppedbitmap)
        {

            Activity.RunOnUiThread(() => DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, true));
            homeFeedViewModel.UploadProfileImageAsync(Croppedbitmap, flag =>
            {
                if (flag)
                {
                    SetProfilePicture();
                }
            });
            Activity.RunOnUiThread(() => DalvirenProgressIndicator.Instance.StopLoader());
        }

        /// <summary>
        /// Posted to the UI thread so it can be called both from OnCreateView and from the upload
        /// callback; it loads the view model's ProfileUrl into the circular image.
        /// </summary>
        private void SetProfilePicture()
        {
            Activity.RunOnUiThread(() => SocialWallImageHelper.Current.SetImageToFFLib(homeFeedViewModel.ProfileUrl, profileImageView, "temp_profile_pic"));
        }

        #endregion

        #region Image Upload Copied from Dashboard Fragment 

        public override void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
            // A cancelled result is ignored. The cases below also require Ok and non-null data.
            if (resultCode != (int)Result.Canceled)
            {
                switch (requestCode)
                {
                    case 2002:
                        if (resultCode == (int)Result.Ok && data != null)
                        {
                            // The result carries a preference key under MESSAGE rather than the
                            // image itself; the base64 string is read from PreferenceDataHelper by
                            // that key.
                            string key = (string)data.Extras.Get("MESSAGE");
                            string imgbase64String = PreferenceDataHelper.Instance.GetStringFor(key);
                            UploadMemberDashboardPhoto(imgbase64String);
                        }
                        break;
                    case 2003:
                        // In the library branch, an exception while reading or uploading the
                        // result is logged through CommonUtility and sent to App Center crash
                        // tracking, and the result is dropped instead of propagating.
                        try
                        {
                            if (resultCode == (int)Result.Ok && data != null)
                            {
                                string key = (string)data.Extras.Get("MESSAGE");
                                string imgbase64String = PreferenceDataHelper.Instance.GetStringFor(key);

                                UploadMemberDashboardPhoto(imgbase64String);
                            }
                        }
                        catch (Exception ex)
                        {
                            CommonUtility.ReportLog(ex, GetType()?.Name);
                            Crashes.TrackError(ex);
                        }
                        break;
                }
            }
        }
        #endregion
    }
}
