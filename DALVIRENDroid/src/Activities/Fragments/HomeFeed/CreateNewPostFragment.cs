/*
 * Builds the screen for composing a social-wall post: the user types up to 500 characters, may
 * tick the join checkbox, and attaches up to ten images from the gallery picker or the camera,
 * then submits through the view model. OnCreateView inflates the layout, then binds views, wires
 * handlers and applies localized text, in that order, because the later steps use the fields the
 * first one fills. Images from both sources build up in SelectedPostImagesList, which is created
 * on first use and rebound to the horizontal recycler after each change. The adapter reports
 * removals back through CrossButtonClick. A camera capture is written to a temp file whose path
 * waits in currentPhotoPath until OnActivityResult compresses it and saves it again. Missing
 * permissions go through an explanatory popup first, and the permission result resumes the action
 * the user started.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Support.Design.Widget;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models;
using DALVIREN.Core.ViewModels.SocialPost;
using DALVIREN.Droid.Adapters;
using DALVIREN.Droid.AndroidHelpers;
using DALVIREN.Droid.CustomRenderers;
using DALVIREN.Droid.LocalStorage;
using DALVIREN.Droid.PlatformHelper.DALVIRENAnalytics;
using Java.IO;
using Java.Text;
using Java.Util;
using Environment = Android.OS.Environment;
using Exception = System.Exception;
using File = Java.IO.File;
using IOException = Java.IO.IOException;
using Uri = Android.Net.Uri;
using Result = Android.App.Result;

namespace DALVIREN.Droid.Activities.Fragments.HomeFeed
{
    /// <summary>
    /// Implements the adapter callback (CrossButtonClick) and the gallery picker callback
    /// (ProcessSelectedImagesList), so both components can change this fragment's selection list
    /// directly.
    /// </summary>
    public class CreateNewPostFragment : DalvirenBaseFragment, ICMBSendImagesListAdapter, IPickGalleryImageFragment
    {
        #region Fields
        private ImageView GalleryImageView;
        private ImageView CameraImageView;
        private RecyclerView SelectedImagesRecyclerView;
        private DalvirenCustomEditText PostContentText;

        private DalvirenCustomTextView PostTextView;


        private HomeFeedViewModel homeFeedViewModel;

        /// <summary>
        /// The attached images. This stays null until the first image action, so every method that
        /// adds to it creates it first. The post click reads it with a null-conditional for the
        /// same reason.
        /// </summary>
        List<EnImagePost> SelectedPostImagesList;

        private DalvirenSuccessDialog failureDialog;
        /// <summary>
        /// The same code serves as the camera permission request code and the capture activity
        /// request code; each arrives through a different callback, so the two uses never clash.
        /// </summary>
        private static readonly int REQUEST_CAMERA = 5001;
        private static readonly int REQUEST_STORAGE = 5002;

        private DalvirenCustomTextView TitleView;
        private ImageView BackButton;

        private DalvirenCustomTextView OrganizationTitleText;
        private DalvirenCustomTextView OrganizationDescriptionText;
        private DalvirenCustomTextView AddPostTextView;
        private DalvirenCustomTextView PersonNameTextView;
        private DalvirenCustomTextView DescriptionCharacterCountText;

        /// <summary>
        /// Enforced by the input filter set in InitializeViews, and also the starting value of the
        /// remaining-characters counter.
        /// </summary>
        private const int MAX_DESC_LENGTH_COUNT = 500;
        CheckBox EventCheckBox;

        private ICreateNewPostFragment mListener;
        #endregion

        #region Constructor
        /// <summary>
        /// The listener is only told to reload after a post succeeds; the view model supplies both
        /// the localized strings and the post call.
        /// </summary>
        public CreateNewPostFragment(HomeFeedViewModel homeFeedViewModel1, ICreateNewPostFragment listener)
        {
            homeFeedViewModel = homeFeedViewModel1;
            mListener = listener;
        }
        #endregion

        #region Overrided Methods
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Passes false for attachToRoot because the fragment framework attaches the returned
            // view itself.
            var view = inflater.Inflate(Resource.Layout.layout_create_new_post_fragment, container, false);
            // AdjustPan makes the window pan so the focused field stays visible when the keyboard
            // opens, instead of resizing the layout.
            Activity.Window.SetSoftInputMode(SoftInput.AdjustPan);
            InitializeViews(view);
            InitializeData();
            SetCopyRightLanguage();
            return view;
        }
        /// <summary>
        /// Cap on attachments. The gallery picker receives the remaining allowance, and
        /// SetImagesList disables both image buttons once the list reaches exactly this count.
        /// </summary>
        private const int MAX_IMAGES_ALLOWED = 10;
        /// <summary>
        /// Time in milliseconds since boot of the last accepted Post tap, used for the 500 ms
        /// debounce.
        /// </summary>
        private long mLastClickTime;
        private void InitializeViews(View view)
        {
            GalleryImageView = view.FindViewById<ImageView>(Resource.Id.GalleryImage);
            CameraImageView = view.FindViewById<ImageView>(Resource.Id.CameraImage);
            SelectedImagesRecyclerView = view.FindViewById<RecyclerView>(Resource.Id.SelectedImagesRecyclerView);
            PostContentText = view.FindViewById<DalvirenCustomEditText>(Resource.Id.PostContentText);
            PostTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.PostText);

            // With the filter installed, the EditText itself refuses input past 500 characters, so
            // the counter can never go negative.
            SetPostCommentMaxLength(MAX_DESC_LENGTH_COUNT);

            PostTextView.Clickable = true;
            PostTextView.Click += PostTextView_Click;
            // Starts disabled; PostContentText_TextChanged enables it once there is at least one
            // character.
            PostTextView.Enabled = false;

            TitleView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.layoutTitleView);
            BackButton = view.FindViewById<ImageView>(Resource.Id.backImage);
            BackButton.Clickable = true;
            BackButton.Click += (a, c) =>
            {
                Activity.OnBackPressed();

            };


            OrganizationTitleText = view.FindViewById<DalvirenCustomTextView>(Resource.Id.OrganizationTitleText);
            OrganizationDescriptionText = view.FindViewById<DalvirenCustomTextView>(Resource.Id.OrganizationDescriptionText);
            AddPostTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.AddPostTextView);

            DescriptionCharacterCountText = view.FindViewById<DalvirenCustomTextView>(Resource.Id.DescriptionCharacterCountText);

            PersonNameTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.PersonNameTextView);
            EventCheckBox = view.FindViewById<CheckBox>(Resource.Id.EventCheckBox);

        }

        /// <summary>
        /// Clickable works as a re-entrancy guard. It is cleared on entry and restored in finally,
        /// and in an async void method that finally only runs after the awaited upload ends, so
        /// taps during an upload are ignored. The time check adds a debounce: taps at 10,000 ms and
        /// then 10,300 ms give a 300 ms gap, so the second tap returns early (finally still
        /// restores Clickable).
        /// </summary>
        private async void PostTextView_Click(object sender, EventArgs e)
        {
            try
            {
                if (PostTextView.Clickable)
                {
                    PostTextView.Clickable = false;
                    if (SystemClock.ElapsedRealtime() - mLastClickTime < 500)
                        return;
                    mLastClickTime = SystemClock.ElapsedRealtime();


                    // Empty text does nothing; the button is normally disabled in that state
                    // anyway.
                    if (PostContentText.Text?.Length > 0)
                    {
                        Activity.RunOnUiThread(() =>
                        {
                            DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, true);
                        });

                        EnMessageBoardPosting messageBoardPosting = new EnMessageBoardPosting();
                        messageBoardPosting.ContentPost = PostContentText.Text;
                        messageBoardPosting.AllowUserJoin = EventCheckBox.Checked;
                        // When the list was never created, Count? is null and comparing null with
                        // i is false, so no images are added and the post goes out as text only.
                        for (int i = 0; i < SelectedPostImagesList?.Count; i++)
                        {
                            messageBoardPosting.ListPostImage.Add(SelectedPostImagesList[i]);
                        }
                        // The view model performs the upload; its boolean result alone decides
                        // between closing the screen and showing the error dialog.
                        bool IsSuccess = await homeFeedViewModel.CreatePostAsync(messageBoardPosting, true, UploadingAction);

                        Activity.RunOnUiThread(() =>
                        {
                            DalvirenProgressIndicator.Instance.StopLoader();
                        });

                        if (IsSuccess)
                        {
                            // Records the number of attached images as a string in the analytics
                            // event.
                            GuestAnalytics.GetAnalyticsInstance().TrackInAppServices("Social Wall", -1, homeFeedViewModel.Reservation, "Create post", messageBoardPosting.ListPostImage.Count.ToString(), "");

                            // The listener reloads the feed before OnBackPressed closes this
                            // screen.
                            mListener?.NewPostAddedReloadData();
                            Activity.OnBackPressed();
                        }
                        else
                        {
                            ShowfailureDialog();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CommonUtility.ReportLog(ex, "PostContentText Button Click");
                // Activity can be null if the fragment was detached during the await; the loader
                // and dialog are skipped then, because both need it.
                if (Activity != null)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        DalvirenProgressIndicator.Instance.StopLoader();
                    });
                    ShowfailureDialog();
                }
            }
            finally
            {
                // Runs on every path, including the early debounce return, so the button never
                // stays blocked.
                if (PostTextView != null)
                {
                    PostTextView.Clickable = true;
                }
            }
        }

        private void UploadingAction(long arg1, long arg2)
        {

        }

        /// <summary>
        /// Wires the image buttons and the text watcher, and fills the initial counter (500) and
        /// the user name, which falls back to empty when profile data is missing.
        /// </summary>
        private void InitializeData()
        {

            GalleryImageView.Clickable = true;
            GalleryImageView.Click += (a, c) =>
            {
                GalleryImageView_Click();
            };

            CameraImageView.Clickable = true;
            CameraImageView.Click += CameraImageView_Click;

            // For count text change
            PostContentText.TextChanged += PostContentText_TextChanged;
            DescriptionCharacterCountText.Text = MAX_DESC_LENGTH_COUNT.ToString() ?? "";

            // Person Name
            PersonNameTextView.Text = AppSingletonHelper.Current.ObmenexUserData?.ProfileDto?.UserName ?? "";
        }

        /// <summary>
        /// Remaining = 500 − length, so 485 typed characters show 15. Above 480 characters (19 or
        /// fewer left) the counter switches to the highlight color, otherwise grey. The same length
        /// test turns the Post button on or off.
        /// </summary>
        private void PostContentText_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            var descriptionCount = MAX_DESC_LENGTH_COUNT - (PostContentText.Text?.Length > 0 ? PostContentText.Text.Length : 0);
            DescriptionCharacterCountText.Text = descriptionCount.ToString() ?? "";

            if (PostContentText.Text?.Length > 480)
            {
                DescriptionCharacterCountText.SetTextColor(new Color(Activity.GetColor(Resource.Color.mountain_meadow_600_color)));
            }
            else
            {
                DescriptionCharacterCountText.SetTextColor(Color.ParseColor("#696969"));
            }

            if (PostContentText.Text?.Length > 0)
            {
                PostTextView.Enabled = true;
            }
            else
            {
                PostTextView.Enabled = false;
            }
        }

        /// <summary>
        /// Applies localized strings to the title, button, input hint and checkbox texts.
        /// AddPostTextView receives its text as a hint.
        /// </summary>
        public override void SetCopyRightLanguage()
        {
            TitleView.Text = homeFeedViewModel.Language.Social_wall_new_post_title;
            PostTextView.Text = homeFeedViewModel.Language.Social_wall_post_button;
            PostContentText.Hint = homeFeedViewModel.Language.Social_wall_what_like_to_share;
            OrganizationTitleText.Text = homeFeedViewModel.Language.Social_wall_are_u_organising;
            OrganizationDescriptionText.Text = homeFeedViewModel.Language.Social_wall_ticking_will_allow_guest_join;
            AddPostTextView.Hint = homeFeedViewModel.Language.Social_wall_add_to_ur_post;
        }

        /// <summary>
        /// SetFilters replaces the whole filter array, so this length filter becomes the field's
        /// only input filter.
        /// </summary>
        private void SetPostCommentMaxLength(int length)
        {
            IInputFilter[] fa = new IInputFilter[1];
            fa[0] = new InputFilterLengthFilter(length);
            PostContentText.SetFilters(fa);
        }

        #endregion

        #region Event Handlers
        /// <summary>
        /// Opens the camera straight away when permission is already granted. Otherwise an
        /// explanatory popup comes first, and OnRequestPermissionsResult resumes the capture.
        /// </summary>
        private void CameraImageView_Click(object sender, EventArgs e)
        {
            if (CheckCameraPermission())
            {
                LoadImagefromCamera();
            }
            else
            {
                RequestCameraPermission();
            }
        }

        /// <summary>
        /// Same pattern for storage, resuming through REQUEST_STORAGE.
        /// </summary>
        private void GalleryImageView_Click()
        {
            if (CheckReadPermission())
            {
                LoadImageFromGallery();
            }
            else
            {
                RequestExternaStoragePermission();
            }
        }
        #endregion

        /// <summary>
        /// Opens the picker with the remaining allowance: with 3 images attached it allows 7. The
        /// picker is added over FragmentFrameLayout on the back stack, so Back closes it and
        /// returns here. It reports its choice through ProcessSelectedImagesList.
        /// CommitAllowingStateLoss avoids the exception a plain commit throws after the activity's
        /// state is saved.
        /// </summary>
        private void LoadImageFromGallery()
        {
            if (SelectedPostImagesList == null)
            {
                SelectedPostImagesList = new List<EnImagePost>();
            }

            var counter = MAX_IMAGES_ALLOWED - SelectedPostImagesList.Count;
            FragmentTransaction transaction = Activity.SupportFragmentManager.BeginTransaction();

            PickGalleryImageFragment pickImageFragment = new PickGalleryImageFragment(
                homeFeedViewModel.Language?.Upload_image_choose_from_library,
                this, counter);

            transaction.Add(Resource.Id.FragmentFrameLayout, pickImageFragment);
            transaction.SetTransition(FragmentTransaction.TransitFragmentOpen);
            transaction.AddToBackStack(null);
            transaction.CommitAllowingStateLoss();
        }

        private void LoadImagefromCamera()
        {
            Intent takePictureIntent = new Intent(MediaStore.ActionImageCapture);
            // A null result means no app can handle the capture intent, and the tap does nothing.
            if (takePictureIntent.ResolveActivity(Context.PackageManager) != null)
            {
                // Create the File where the photo should go
                File photoFile = null;
                try
                {
                    // An IOException leaves photoFile null, which skips the capture silently.
                    photoFile = CreateImageFile();
                }
                catch (IOException)
                {
                    // Error occurred while creating the File
                }
                // Continue only if the File was successfully created
                if (photoFile != null)
                {
                    // The camera app gets a content URI from the FileProvider, not a file path.
                    // The authority string must match the provider declared in the app manifest.
                    photoURI = FileProvider.GetUriForFile(Activity, "com.theascott.dalviren.fileprovider", photoFile);
                    takePictureIntent.PutExtra(MediaStore.ExtraOutput, photoURI);
                    // Started from the fragment, so the result comes to this fragment's
                    // OnActivityResult.
                    StartActivityForResult(takePictureIntent, REQUEST_CAMERA);
                }
            }
        }
        private Uri photoURI;
        /// <summary>
        /// Set by CreateImageFile before the capture starts and read by ProcessCameraImage when it
        /// returns. Only the latest capture's path is kept.
        /// </summary>
        private string currentPhotoPath;
        /// <summary>
        /// Compresses the captured file, then picks the JPEG quality from the compressed size using
        /// integer kilobytes. 600,000 bytes gives 585 KB &gt; 500, so quality 80; 512,000 bytes
        /// gives exactly 500, so quality stays 100. The copy goes to the cache under a random UUID
        /// name. SizeInByte records the size measured before this re-encode. If saving fails, the
        /// capture is dropped without notice.
        /// </summary>
        private void ProcessCameraImage()
        {
            if (SelectedPostImagesList == null)
            {
                SelectedPostImagesList = new List<EnImagePost>();
            }
            Bitmap CompressedimageBitmap = AndroidImageHelper.CompressImage(currentPhotoPath);
            long size = AndroidImageHelper.GetSizeImageInBtye(CompressedimageBitmap);
            int quality = 100;

            if ((size / 1024) > 500)
            {
                quality = 80;
            }
            var imagefilePath = SaveImageBitMapToFile(CompressedimageBitmap, UUID.RandomUUID().ToString() + ".jpeg", quality);

            if (imagefilePath != null)
            {
                var EnImagePost = new EnImagePost { ImagePath = imagefilePath, SizeInByte = size };
                SelectedPostImagesList.Add(EnImagePost);
                SetImagesList(SelectedPostImagesList);
            }
        }

        /// <summary>
        /// Writes into a cache subfolder; Mkdir simply fails when the folder already exists, and
        /// the write proceeds. FileMode.Create truncates any file with the same name. Returns the
        /// path only when Compress succeeds, otherwise null. The using block disposes the stream on
        /// both paths.
        /// </summary>
        string SaveImageBitMapToFile(Bitmap imageBitmap, string fileName, int quality)
        {

            var dir = DALVIRENApplication.Current.CacheDir?.ToString() + "/imagePost/";

            new Java.IO.File(dir).Mkdir();
            var path = dir + fileName;

            using (var filestream = new FileStream(path, FileMode.Create, FileAccess.Write))
            {
                if (imageBitmap.Compress(Bitmap.CompressFormat.Jpeg, quality, filestream))
                {
                    filestream.Flush();
                    filestream.Close();
                    return path;
                }
                else
                {
                    return null;
                }
            }
        }

        #region Permissions
        bool CheckReadPermission()
        {
            if (ContextCompat.CheckSelfPermission(Activity, Manifest.Permission.ReadExternalStorage) != Permission.Granted)
            {
                return false;
            }
            else
            {
                return true;
            }

        }

        /// <summary>
        /// OK triggers the system request with REQUEST_STORAGE, whose answer arrives in
        /// OnRequestPermissionsResult. "Don't allow" has a null handler and only closes the popup.
        /// The width is 80% of the screen, so 1080 px gives 864.
        /// </summary>
        private void RequestExternaStoragePermission()
        {
            DalvirenTwoHandlersPopUpDialog popUp = new DalvirenTwoHandlersPopUpDialog(Activity,
                homeFeedViewModel.Language.Custom_Gallery_Permission_Popup_Title,
                homeFeedViewModel.Language.Custom_Gallery_Permission_Popup_Description,
                 () =>
                 {
                     RequestPermissions(new string[] { Manifest.Permission.ReadExternalStorage }, REQUEST_STORAGE);
                 }, null,
                 homeFeedViewModel.Language.Custom_Popup_OK,
                 homeFeedViewModel.Language.Custom_Popup_Dont_Allow);

            //Setting the with of the popup, because by default it is not setting width
            int width = (int)(Resources.DisplayMetrics.WidthPixels * 0.8);
            popUp.GetPopUpdialog().Window.SetLayout(width, ViewGroup.LayoutParams.WrapContent);

            popUp.ShowDialog();
        }


        bool CheckCameraPermission()
        {
            if (ContextCompat.CheckSelfPermission(Activity, Manifest.Permission.Camera) != Permission.Granted)
            {
                return false;
            }
            else
            {
                return true;
            }

        }
        private void RequestCameraPermission()
        {
            // Same popup flow for the camera, requesting with REQUEST_CAMERA.
            DalvirenTwoHandlersPopUpDialog popUp = new DalvirenTwoHandlersPopUpDialog(Activity,
                homeFeedViewModel.Language.Custom_Camera_Permission_Popup_Title,
                homeFeedViewModel.Language.Custom_Camera_Permission_Popup_Description,
                 () =>
                 {
                     RequestPermissions(new string[] { Manifest.Permission.Camera }, REQUEST_CAMERA);
                 }, null,
                 homeFeedViewModel.Language.Custom_Popup_OK,
                 homeFeedViewModel.Language.Custom_Popup_Dont_Allow);

            //Setting the with of the popup, because by default it is not setting width
            int width = (int)(Resources.DisplayMetrics.WidthPixels * 0.8);
            popUp.GetPopUpdialog().Window.SetLayout(width, ViewGroup.LayoutParams.WrapContent);

            popUp.ShowDialog();
        }
        #endregion

        #region ActivityResult
        /// <summary>
        /// Only a successful camera capture is processed. A cancelled capture leaves the list
        /// unchanged and the temp file on disk.
        /// </summary>
        public override void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            if (requestCode == REQUEST_CAMERA && resultCode == (int)Result.Ok)
            {
                ProcessCameraImage();
            }
            else
            {
                DALVIRENLoger.WriteLine("On activity result ");
            }
        }
        #endregion

        #region Set Image On Recyclerview
        /// <summary>
        /// Builds a new layout manager and adapter on each call. The adapter always binds the field
        /// SelectedPostImagesList, so the whole list is shown; the argument only decides whether
        /// binding happens. The buttons are re-enabled whenever the count is not exactly ten, which
        /// is how a removal below the cap makes them usable again.
        /// </summary>
        private void SetImagesList(List<EnImagePost> SelectedImagesUri)
        {
            if (SelectedImagesUri?.Count >= 0)
            {
                LinearLayoutManager layoutManager = new LinearLayoutManager(Activity, LinearLayoutManager.Horizontal, false);


                CMBSendImagesListAdapter photoCollageAdapter = new CMBSendImagesListAdapter(SelectedPostImagesList, this);


                SelectedImagesRecyclerView.SetLayoutManager(layoutManager);
                SelectedImagesRecyclerView.SetAdapter(photoCollageAdapter);
            }
            else
            {
                DALVIRENLoger.WriteLine("SelectedImagesUri null or may be count 0");
            }

            if (SelectedPostImagesList?.Count == MAX_IMAGES_ALLOWED)
            {
                GalleryImageView.Enabled = false;
                CameraImageView.Enabled = false;
            }
            else
            {
                GalleryImageView.Enabled = true;
                CameraImageView.Enabled = true;
            }
        }
        #endregion 

        #region Camera PickUp
        /// <summary>
        /// The timestamp prefix is formatted with the app's stored locale. CreateTempFile adds its
        /// own unique part to the name, so two captures in the same second do not collide. It
        /// writes to the app's external Pictures folder, records the path for ProcessCameraImage,
        /// and passes any IOException on to LoadImagefromCamera.
        /// </summary>
        File CreateImageFile()
        {

            // Create an image file name
            var timeStamp = new SimpleDateFormat("yyyyMMdd_HHmmss", LocalStorageUtility.CurrentLocacle).Format(new Java.Util.Date());
            var imageFileName = "JPEG_" + timeStamp + "_";
            File storageDir = Activity.GetExternalFilesDir(Environment.DirectoryPictures);
            File image = File.CreateTempFile(
                imageFileName,  /* prefix */
                ".jpg",         /* suffix */
                storageDir      /* directory */
            );

            currentPhotoPath = image.AbsolutePath;

            return image;
        }
        #endregion

        #region Permission Result

        /// <summary>
        /// A grant expects exactly one result. A camera grant restarts the capture, and a storage
        /// grant opens the picker. A denial is only logged, so the user has to tap again. Unknown
        /// codes go to the base class.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            if (requestCode == REQUEST_CAMERA)
            {
                if (grantResults.Length == 1 && grantResults[0] == Permission.Granted)
                {
                    LoadImagefromCamera();
                }
                else
                {
                    Log.Info("TAG", "CAMERA permission was NOT granted.");
                }
            }
            else if (requestCode == REQUEST_STORAGE)
            {
                {
                    Log.Info("TAG",
                        "Received response for Camera permission request.");

                    // Check if the only required permission has been granted
                    if (grantResults.Length == 1 && grantResults[0] == Permission.Granted)
                    {
                        Log.Info("TAG", "CAMERA permission has now been granted. Showing preview.");
                        LoadImageFromGallery();
                    }
                    else
                    {
                        Log.Info("TAG", "CAMERA permission was NOT granted.");
                    }
                    return;
                }
            }
            else
            {
                base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            }
        }

        #endregion

        #region Remove the selected image in list
        /// <summary>
        /// Called by the adapter's remove button. The entry must match an item by ImagePath before
        /// anything is removed. List.Remove then deletes the first element equal to the passed
        /// object under EnImagePost's equality. Rebinding refreshes the recycler and the enabled
        /// state of the buttons.
        /// </summary>
        public void CrossButtonClick(EnImagePost eEnImagePost)
        {
            if (eEnImagePost != null && SelectedPostImagesList != null && SelectedPostImagesList.Any(x => x.ImagePath.Equals(eEnImagePost.ImagePath)))
            {
                SelectedImagesRecyclerView.Visibility = ViewStates.Visible;

                // Find last index in case duplicates are found
                int indexOf = SelectedPostImagesList.FindLastIndex(x => x.ImagePath.Equals(eEnImagePost.ImagePath));

                if (indexOf != -1)
                {
                    SelectedPostImagesList.Remove(eEnImagePost);

                    SetImagesList(SelectedPostImagesList);
                }
                else
                {
                    DALVIRENLoger.WriteLine("Print position found index  " + indexOf);
                }
            }
            else
            {
                DALVIRENLoger.WriteLine("EnImage not found in list ");
            }
        }
        #endregion

        #region Process Selected Images
        /// <summary>
        /// Called by the gallery picker. A null or empty selection is ignored. Items are appended
        /// without checking for duplicates, and staying under the cap depends on the allowance the
        /// picker was given.
        /// </summary>
        public void ProcessSelectedImagesList(List<EnImagePost> imageslist)
        {
            if (imageslist?.Count > 0)
            {
                if (SelectedPostImagesList == null)
                {
                    SelectedPostImagesList = new List<EnImagePost>();
                }
                SelectedPostImagesList.AddRange(imageslist);
                SetImagesList(imageslist);
            }
        }
        #endregion

        /// <summary>
        /// Clears focus first so the field does not reopen the keyboard. A null view gives a null
        /// token, and any exception is logged and swallowed.
        /// </summary>
        private void HideKeybaord(View v)
        {
            try
            {
                if (v != null)
                {
                    v.ClearFocus();
                }
                InputMethodManager imm = (InputMethodManager)Context.GetSystemService(Context.InputMethodService);

                imm.HideSoftInputFromWindow(v?.WindowToken, HideSoftInputFlags.None);
            }
            catch (Exception)
            {
                DALVIRENLoger.WriteLine("HideKeybaord Exception");
            }
        }

        #region FailureDialog
        private void ShowfailureDialog()
        {
            // A new dialog is built on each failure and kept in the field so the OK handler can
            // hide that same instance.
            failureDialog = new DalvirenSuccessDialog(Activity,
                    homeFeedViewModel.Language.Unexpected_error_popup_title,
                    homeFeedViewModel.Language.Unexpected_error_popup_message,
                    OnFailureOkClik);
            failureDialog.ShowDialog();

        }

        private void OnFailureOkClik(object sender, EventArgs e)
        {
            if (failureDialog != null)
            {
                failureDialog.HideDialog();
            }
        }
        #endregion

        #region On Stop
        /// <summary>
        /// Hides the keyboard while the view still exists, before the base stop logic runs.
        /// </summary>
        public override void OnStop()
        {
            HideKeybaord(PostContentText);
            base.OnStop();
        }
        #endregion
    }
}
