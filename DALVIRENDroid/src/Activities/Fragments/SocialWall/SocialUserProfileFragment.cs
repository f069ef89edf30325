/*
 * Shows the user's social profile screen, where the user edits a nickname and changes or removes
 * the profile photo. OnCreateView inflates the layout, InitializeView binds the widgets, and
 * InitializeData fills them from the view model's language strings and the user data singleton,
 * then attaches the nickname TextChanged handler. Each edit starts an existence check on a
 * background task and passes the result to ValidateUsername on the UI thread, which toggles the
 * hint, the error text and the Save button. The photo dialog calls back through the interface
 * methods, which either launch CameraActivity for a result or confirm a removal, and both paths
 * end in UploadMemberDashboardPhoto. After a successful nickname save or photo upload, the
 * listener is notified so the home feed can refresh.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using DALVIREN.Core;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Core.ViewModels.SocialPost;
using DALVIREN.Droid.Activities.Fragments.HomeFeed;
using DALVIREN.Droid.AndroidHelpers;
using DALVIREN.Droid.CustomRenderers;
using DALVIREN.Droid.LocalStorage;
using Plugin.CurrentActivity;
using System;
using System.Threading.Tasks;

namespace DALVIREN.Droid.Activities.Fragments.SocialWall
{
    /// <summary>
    /// Implements the picture dialog interface so the dialog can call CameraClickhandle,
    /// LibraryClickHandle and RemovePhotoHandle on this fragment.
    /// </summary>
    public class SocialUserProfileFragment : DalvirenBaseFragment, DALVIREN.Droid.CustomRenderers.SocialDalvirenProfilePictureDialogInterface
    {
        /// <summary>
        /// Stays null until ShowProfilePopup runs, which is why every dialog callback checks it
        /// before hiding the dialog.
        /// </summary>
        private SocialDalvirenProfilePictureDialog profilePictureDialog;

        #region Widgets
        private ImageView BackButton;
        private DalvirenCustomTextView WelcomeNameText;
        private DalvirenCustomTextView TitleText;
        private DalvirenCustomTextView WelcomeDescText;
        private DalvirenCustomTextView EditProfileText;
        private DalvirenCustomTextView ChangeNickNameText;
        private DalvirenCustomTextView NickNameTitleText;
        private Refractored.Controls.CircleImageView profileImageView;
        private DalvirenCustomEditText NickNameEt;
        private DalvirenCustomTextView NickNameHintText;
        private DalvirenCustomTextView NicknameErrorText;
        private DalvirenCustomButton SaveButton;
        #endregion

        /// <summary>
        /// Supplies the localized texts, the nickname check and update, the profile image upload
        /// and the ProfileUrl shown after an upload.
        /// </summary>
        private HomeFeedViewModel homeFeedViewModel;
        private LocalStorageUtility localStorage;
        /// <summary>
        /// Kept in a field so its OK handler can hide the dialog before the removal upload starts.
        /// </summary>
        private DalvirenCustomPopUpDialog showRemoveCurrentPhotoDialog;

        private LangDashboard langDashboard;
        /// <summary>
        /// Notified after a successful nickname save so posts reload, and after a successful photo
        /// upload.
        /// </summary>
        IHomeFeedRootFragment mListener;


        public SocialUserProfileFragment(HomeFeedViewModel homeFeedViewModel1, IHomeFeedRootFragment listner)
        {
            this.homeFeedViewModel = homeFeedViewModel1;
            this.mListener = listner;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.social_user_profile_fragment, container, false);
            // localStorage and langDashboard are read later by ShowRemoveHandleDialog, so they
            // must be set before any dialog can open.
            localStorage = LocalStorageUtility.GetInstance();
            langDashboard = DALVIRENApplication.Current.LanguageHelper.getLanguageData(new LangDashboard()) as LangDashboard;
            // AdjustResize resizes the window when the soft keyboard opens, so the nickname field
            // and the Save button stay above it.
            Activity.Window.SetSoftInputMode(SoftInput.AdjustResize);
            // InitializeView must run before InitializeData, because InitializeData writes into
            // the widgets that InitializeView finds.
            InitializeView(view);
            InitializeData();
            return view;
        }

        private void InitializeView(View view)
        {
            TitleText = view.FindViewById<DalvirenCustomTextView>(Resource.Id.social_user_profile_title);
            WelcomeNameText = view.FindViewById<DalvirenCustomTextView>(Resource.Id.nickname_text_view);
            WelcomeDescText = view.FindViewById<DalvirenCustomTextView>(Resource.Id.username_text_view);
            profileImageView = view.FindViewById<Refractored.Controls.CircleImageView>(Resource.Id.social_profile_image);

            #region Nickname
            EditProfileText = view.FindViewById<DalvirenCustomTextView>(Resource.Id.edit_profile_text);
            ChangeNickNameText = view.FindViewById<DalvirenCustomTextView>(Resource.Id.change_nickname_text);
            NickNameTitleText = view.FindViewById<DalvirenCustomTextView>(Resource.Id.social_user_profile_nickname_title);
            NickNameEt = view.FindViewById<DalvirenCustomEditText>(Resource.Id.nickname_edit_text);
            NickNameHintText = view.FindViewById<DalvirenCustomTextView>(Resource.Id.nickname_hint_text);
            NicknameErrorText = view.FindViewById<DalvirenCustomTextView>(Resource.Id.nickname_error_text);
            SaveButton = view.FindViewById<DalvirenCustomButton>(Resource.Id.save_button);
            #endregion

            #region Event Handlers
            BackButton = view.FindViewById<ImageView>(Resource.Id.social_user_profile_close);
            BackButton.Clickable = true;
            BackButton.Click += (s, e) => { OnBackClicked(); };
            // The edit-photo text starts hidden, so ChangeProfilePhoto_Click can only fire once
            // the text is made visible.
            EditProfileText.Visibility = ViewStates.Gone;
            EditProfileText.Clickable = true;
            EditProfileText.Click += ChangeProfilePhoto_Click;
            SaveButton.Click += SaveButtonClick;
            // Save stays disabled until ValidateUsername sees a non-blank nickname that the check
            // reports as free.
            SaveButton.Enabled = false;

            #endregion
        }

        private void InitializeData()
        {
            TitleText.Text = this.homeFeedViewModel.Language.Social_wall_profile_title;
            WelcomeNameText.Text = AppSingletonHelper.Current.ObmenexUserData?.ProfileDto?.FullName;
            // If the user data or its profile is null, the null-conditional chain yields null and
            // the text becomes just "@".
            WelcomeDescText.Text = "@" + AppSingletonHelper.Current.ObmenexUserData?.ProfileDto?.UserName;

            #region Nickname

            NickNameTitleText.Text = this.homeFeedViewModel.Language.Social_wall_nickname;
            ChangeNickNameText.Text = this.homeFeedViewModel.Language.Social_wall_change_nickname;
            NickNameHintText.Text = this.homeFeedViewModel.Language.Social_wall_nickname_available;
            NicknameErrorText.Text = this.homeFeedViewModel.Language.Social_wall_nickname_taken;
            SaveButton.Text = this.homeFeedViewModel.Language.Social_wall_save_button;
            EditProfileText.Text = this.homeFeedViewModel.Language.Social_wall_edit_button;
            NickNameHintText.Visibility = ViewStates.Gone;
            NicknameErrorText.Visibility = ViewStates.Gone;
            // The field is filled before the TextChanged handler is attached, so this assignment
            // starts no check. The first check comes with the user's first edit.
            NickNameEt.Text = AppSingletonHelper.Current.ObmenexUserData?.ProfileDto?.UserName;
            NickNameEt.TextChanged += NickNameEt_TextChanged;
            #endregion
        }

        private void NickNameEt_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            // The existence check is started off the UI thread. Its result is handed to
            // ValidateUsername inside RunOnUiThread, because ValidateUsername changes views.
            Task.Run(async () =>
            {
                var UsernameAlreadyExist = homeFeedViewModel.VerifyNicknameExistsAsync(NickNameEt.Text);
                Activity.RunOnUiThread(() =>
                {
                    ValidateUsername(UsernameAlreadyExist.Result);
                });
            });
        }

        /// <summary>
        /// Whitespace-only text such as "  " hides the error and disables Save whatever the flag
        /// says. Otherwise false (name free) shows the hint and enables Save, and true shows the
        /// error and disables Save.
        /// </summary>
        private void ValidateUsername(bool usernameAlreadyExist)
        {
            if (string.IsNullOrWhiteSpace(NickNameEt.Text))
            {
                this.NicknameErrorText.Visibility = ViewStates.Gone;
                this.SaveButton.Enabled = false;
            }
            else
            {
                if (!usernameAlreadyExist)
                {
                    NickNameHintText.Visibility = ViewStates.Visible;
                    NicknameErrorText.Visibility = ViewStates.Gone;
                    SaveButton.Enabled = true;
                }
                else
                {
                    NickNameHintText.Visibility = ViewStates.Gone;
                    NicknameErrorText.Visibility = ViewStates.Visible;
                    this.SaveButton.Enabled = false;
                }
            }
        }

        /// <summary>
        /// The progress indicator brackets the awaited update. On success the screen goes back
        /// first, then the listener reloads posts so they show the new nickname. On failure the
        /// screen stays open and the Save button keeps its state.
        /// </summary>
        private async void SaveButtonClick(object sender, EventArgs e)
        {
            Activity.RunOnUiThread(() =>
            {
                DalvirenProgressIndicator.Instance.ShowProgressIndicator(this.Activity, true);
            });
            var success = await this.homeFeedViewModel.UpdateUsernameAsync(this.NickNameEt.Text);

            Activity.RunOnUiThread(() =>
            {
                DalvirenProgressIndicator.Instance.StopLoader();
            });
            if (success)
            {
                OnBackClicked();
                mListener.ReloadAllpostsAfterNicknameUpdate();
            }
        }

        void ChangeProfilePhoto_Click(object sender, EventArgs e)
        {
            this.ShowProfilePopup();
        }

        private void ShowProfilePopup()
        {
            // Passed as the dialog's last constructor argument and always false here.
            bool focusedOnSeer = false;

            profilePictureDialog = new SocialDalvirenProfilePictureDialog(this.Activity, Resources.GetString(Resource.String.remove_field_confirmation_message), Resources.GetString(Resource.String.remove_field_confirmation_title), this, focusedOnSeer);
            profilePictureDialog.ShowDialog();
        }

        public override void SetCopyRightLanguage()
        {
        }


        /// <summary>
        /// Hides the picker dialog, then starts CameraActivity with CaptureType "Camera" under
        /// request code 2002, which OnActivityResult matches.
        /// </summary>
        public void CameraClickhandle()
        {
            if (this.profilePictureDialog != null)
            {
                this.profilePictureDialog.HideDialog();
            }

            Intent intent = new Intent(this.Activity, typeof(CameraActivity));
            intent.PutExtra("CaptureType", "Camera");
            this.StartActivityForResult(intent, 2002);
        }

        /// <summary>
        /// Same path as CameraClickhandle, but with CaptureType "Library" and request code 2003.
        /// </summary>
        public void LibraryClickHandle()
        {
            if (this.profilePictureDialog != null)
            {
                this.profilePictureDialog.HideDialog();
            }

            Intent intent = new Intent(this.Activity, typeof(CameraActivity));
            intent.PutExtra("CaptureType", "Library");
            this.StartActivityForResult(intent, 2003);
        }

        /// <summary>
        /// Removal is not immediate: it goes through the confirmation in ShowRemoveHandleDialog.
        /// </summary>
        public void RemovePhotoHandle()
        {
            if (this.profilePictureDialog != null)
            {
                this.profilePictureDialog.HideDialog();
            }
            ShowRemoveHandleDialog();

        }

        private void ShowRemoveHandleDialog()
        {
            string profileImageBase64 = this.localStorage.GetProfileImageBase64();
            // The confirmation appears only when a non-empty base64 image is stored. With no
            // stored image, choosing remove does nothing.
            if (profileImageBase64 != null && !profileImageBase64.Equals(""))
            {
                this.showRemoveCurrentPhotoDialog = new DalvirenCustomPopUpDialog(this.Activity, this.langDashboard.Dashboard_member_active_sheet_upload_profile_picture_remote_current_photo, this.langDashboard.Dashboard_member_active_sheet_upload_profile_picture_remote_current_photo_message, new EventHandler(RemovePhotoHandle), false, this.langDashboard.Go_green_ok);
                this.showRemoveCurrentPhotoDialog.ShowDialog();
            }

        }

        /// <summary>
        /// OK handler of the removal confirmation. It hides the dialog and uploads an empty image
        /// string through the same path as a new photo.
        /// </summary>
        private void RemovePhotoHandle(object sender, EventArgs e)
        {
            if (this.showRemoveCurrentPhotoDialog != null)
            {
                this.showRemoveCurrentPhotoDialog.HideDialog();
            }

            this.UploadMemberDashboardPhoto("");
        }

        /// <summary>
        /// Croppedbitmap is the image string handed to UploadProfileImageAsync. An empty string
        /// comes from the removal path, and a preference value comes from the camera or library
        /// path.
        /// </summary>
        private void UploadMemberDashboardPhoto(string Croppedbitmap)
        {

            DalvirenProgressIndicator.Instance.ShowProgressIndicator(base.Activity, true);

            // When the callback's flag is true, the displayed picture is reloaded and the listener
            // is told to update its copy of the picture. When it is false, nothing changes on
            // screen.
            this.homeFeedViewModel.UploadProfileImageAsync(Croppedbitmap, (flag) =>
            {
                if (flag)
                {
                    SetProfilePicture();
                    this.mListener?.UpdateProfilePocture();
                }
            });
            DalvirenProgressIndicator.Instance.StopLoader();
        }
        private void SetProfilePicture()
        {
            // SetProfilePicture switches to the UI thread itself, so the upload callback can run
            // on any thread.
            this.Activity.RunOnUiThread(() =>
            {
                // Loads the view model's ProfileUrl into the circle image view, passing
                // "temp_profile_pic" as the helper's third argument.
                SocialWallImageHelper.Current.SetImageToFFLib(homeFeedViewModel.ProfileUrl, profileImageView, "temp_profile_pic");
            });
        }

        /// <summary>
        /// Clears focus and hides the soft keyboard for v's window. With a null v, a null token is
        /// passed. Any exception is logged and swallowed so that OnStop still reaches base.OnStop.
        /// </summary>
        private void HideKeybaord(View v)
        {
            try
            {
                if (v != null)
                {
                    v.ClearFocus();
                }
                InputMethodManager imm = ((this.Context.GetSystemService("input_method")) as InputMethodManager);
                imm.HideSoftInputFromWindow(v?.WindowToken, HideSoftInputFlags.None);
            }
            catch (Exception)
            {
                DALVIRENLoger.WriteLine("HideKeybaord Exception", false);
            }
        }

        void OnBackClicked()
        {
            this.Activity.OnBackPressed();
        }

        /// <summary>
        /// Hides the keyboard when the fragment stops, so it is not left open over the next screen.
        /// </summary>
        public override void OnStop()
        {
            HideKeybaord(this.NickNameEt);
            base.OnStop();
        }

        /// <summary>
        /// Canceled results are ignored and unknown request codes return. Codes 2002 and 2003 need
        /// Ok and non-null data, then upload the image string. Only the 2003 branch reports
        /// exceptions through CommonUtility.
        /// </summary>
        public override void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
            if (resultCode != (int)Result.Canceled)
            {
                switch (requestCode)
                {
                    case 2002:
                        if (resultCode == (int)Result.Ok && data != null)
                        {
                            // The MESSAGE extra is used as a key into PreferenceDataHelper, and
                            // the image string comes from there rather than from the intent.
                            string message = (string)data.Extras.Get("MESSAGE");
                            string bitMap = PreferenceDataHelper.Instance.GetStringFor(message);
                            this.UploadMemberDashboardPhoto(bitMap);
                        }
                        break;
                    case 2003:
                        try
                        {
                            if (resultCode == (int)Result.Ok && data != null)
                            {
                                string message = (string)data.Extras.Get("MESSAGE");
                                string bitMap = PreferenceDataHelper.Instance.GetStringFor(message);
                                this.UploadMemberDashboardPhoto(bitMap);
                            }
                        }
                        catch (Exception e)
                        {
                            CommonUtility.ReportLog(e, GetType().Name);
                        }
                        break;
                    default:
                        return;
                }
            }
        }
    }
}
