/*
 * Runs the form for reporting a defect against one chosen service category. The user types a
 * description and may attach one photo, taken with the camera or picked from the library, before
 * submitting it through the shared ReportDefectViewModel. OnCreateView inflates the layout,
 * subscribes to language changes, wires the widgets and then fills in their text. An attachment is
 * kept as a base64 string in SelectedCroppedImage, and while one is held the camera and gallery
 * entries are disabled. When the request is registered the listener is told and the screen goes
 * back; otherwise an error dialog opens, and its OK button also goes back.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using Android.Support.V4.App;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.ViewModels.RequestServiceModule;
using DALVIREN.Droid.CustomRenderers;
using DALVIREN.Droid.PlatformHelper.DALVIRENAnalytics;

namespace DALVIREN.Droid.Activities.Fragments.ReportDefect
{
    public class ReportDefectCategoryDetailFragment : DalvirenBaseFragment
    {
        /// <summary>
        /// The category being reported. Its CategoryId sets the title, its CategoryName goes to
        /// analytics, and the whole object is passed to the submit call.
        /// </summary>
        private ReportDefectService SelectedReportDefectService;
        DalvirenCustomTextView TitleView;
        ImageView BackButton;
        View ShadowTopBar;
        DalvirenCustomTextView DescriptionLabel;
        DalvirenCustomTextView AttachmentLabel;
        DalvirenCustomButton SubmitButton;
        DalvirenCustomEditText DescriptionValue;
        DalvirenCustomTextView CameraLabel;
        ImageView CameraImageView;
        ImageView SelectedImageView;
        ImageView CrossButtonImageVIew;
        LinearLayout CameraLayout;
        RelativeLayout SelectedLayout;

        ReportDefectViewModel reportDefectViewModel;
        LangReportDefect languageReportDefect;
        DalvirenProfilePictureDialog profilePictureDialog;
        IUpdateReportDefect listsner;
        DalvirenSuccessDialog failureDialog;
        /// <summary>
        /// Base64 image text for the attachment, or null when there is none. Only SetSelectedImage
        /// sets it, after decoding succeeds, and the cross button clears it. It also decides the
        /// hasImage flag sent to analytics.
        /// </summary>
        string SelectedCroppedImage;
        ImageView galleryImageView;
        DalvirenCustomTextView GalleryLabel;
        LinearLayout GalleryImageLayout;
        private DalvirenCustomTextView MaxImageTextView;
        /// <summary>
        /// True while a submit request is awaiting its response; taps on Submit are dropped during
        /// that time.
        /// </summary>
        private bool isSubmitting;

        /// <summary>
        /// Only stores the collaborators, because no views exist yet. The widgets are created later
        /// in OnCreateView.
        /// </summary>
        public ReportDefectCategoryDetailFragment(ReportDefectViewModel reportDefectViewModel1, ReportDefectService reportDefectService1, IUpdateReportDefect lisetener1)
        {
            this.SelectedReportDefectService = reportDefectService1;
            this.reportDefectViewModel = reportDefectViewModel1;
            this.listsner = lisetener1;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.ReportDefectCategoryDetailFragmentLayout, null);
            languageReportDefect = reportDefectViewModel.Language;
            // This handler is added each time the view is created and removed in OnDestroyView.
            reportDefectViewModel.LanguageBundleChanged += OnLanguageBundleChanged;
            // InitializeView must run before SetCopyRightLanguage, because the language step
            // writes into the widgets that InitializeView looks up.
            InitializeView(view);
            SetCopyRightLanguage();
            return view;
        }

        public override void OnDestroyView()
        {
            // Detaches the language handler so that a later language change does not write into
            // the widgets of a destroyed view.
            reportDefectViewModel.LanguageBundleChanged -= OnLanguageBundleChanged;
            base.OnDestroyView();
        }

        void OnLanguageBundleChanged(LangReportDefect langModel)
        {
            this.SetCopyRightLanguage();
        }

        /// <summary>
        /// Looks up every widget and hooks its click or text handler. The form starts with the
        /// image preview hidden and Submit disabled until the user types.
        /// </summary>
        private void InitializeView(View view)
        {
            TitleView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.topbar_title);
            BackButton = view.FindViewById<ImageView>(Resource.Id.backBtn);
            BackButton.Clickable = true;
            BackButton.Click += (a, c) =>
            {
                OnBackClicked();
            };
            DescriptionLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.DescrptionLabel);
            AttachmentLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.AttachmentLabel);
            SubmitButton = view.FindViewById<DalvirenCustomButton>(Resource.Id.SubmitButton);
            SubmitButton.Click += SubmitButton_ClickAsync;
            DescriptionValue = view.FindViewById<DalvirenCustomEditText>(Resource.Id.DescriptionValue);
            DescriptionValue.TextChanged += DescriptionValue_TextChanged;
            CameraLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.cameraLabel);
            MaxImageTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.MaxImageTextView);
            CameraImageView = view.FindViewById<ImageView>(Resource.Id.cameraImage);
            galleryImageView = view.FindViewById<ImageView>(Resource.Id.GalleryImage);
            GalleryLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.LibraryLabel);
            GalleryImageLayout = view.FindViewById<LinearLayout>(Resource.Id.GalleryLayout);
            SelectedImageView = view.FindViewById<ImageView>(Resource.Id.SelectedImageComplaint);
            CameraImageView.SetImageResource(Resource.Drawable.add_photo_4x);
            galleryImageView.SetImageResource(Resource.Drawable.gallery_4x);
            CameraLayout = view.FindViewById<LinearLayout>(Resource.Id.cameraLayout);
            SelectedLayout = view.FindViewById<RelativeLayout>(Resource.Id.SelectedView);
            CrossButtonImageVIew = view.FindViewById<ImageView>(Resource.Id.cross_Button_Image);
            CameraLayout.Click += (a, c) =>
            {
                CameraClickhandle();
            };
            GalleryImageLayout.Click += (a, c) =>
            {
                LibraryClickHandle();
            };
            CrossButtonImageVIew.Click += (a, c) =>
            {
                CrossButtonviewClicked();
            };

            SelectedLayout.Visibility = ViewStates.Gone;
            SubmitButton.Enabled = false;

        }

        /// <summary>
        /// Submit is enabled exactly when the description has at least one character. Whitespace
        /// counts, so a single space enables it.
        /// </summary>
        private void DescriptionValue_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            if (DescriptionValue.Text != null && DescriptionValue.Text.Length > 0)
            {
                SubmitButton.Enabled = true;
            }
            else
            {
                SubmitButton.Enabled = false;
            }
        }

        /// <summary>
        /// The loader stays up for the whole request, and further taps are ignored until it
        /// returns.
        /// </summary>
        private async void SubmitButton_ClickAsync(object sender, EventArgs e)
        {
            if (isSubmitting)
            {
                return;
            }
            isSubmitting = true;
            DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, true);
            var response = await reportDefectViewModel.SubmitMemberServiceRequests(SelectedReportDefectService, DescriptionValue.Text, SelectedCroppedImage);
            // The loader is stopped and the guard is reset before the response is checked, so
            // every outcome allows a new tap.
            DalvirenProgressIndicator.Instance.StopLoader();
            isSubmitting = false;
            // A non-empty RegisteredRequestId means success. Otherwise ShowDuplicateError picks
            // the duplicate-request message. A null response, or any other result, shows the
            // generic error.
            if (response != null)
            {
                if (!string.IsNullOrEmpty(response.RegisteredRequestId))
                {
                    // The last analytics argument is "1" when an image was attached and "0" when
                    // none was.
                    var hasImage = "0";
                    if (SelectedCroppedImage != null)
                    {
                        hasImage = "1";
                    }
                    GuestAnalytics.GetAnalyticsInstance().TrackInAppServices("Report Defect", -1, reportDefectViewModel.ReservationDetail, SelectedReportDefectService.CategoryName, DescriptionValue.Text, hasImage);
                    ShowSuccessDialog();
                }
                else if (response.ShowDuplicateError)
                {
                    ShowFailureDialog(true);
                }
                else
                {
                    ShowFailureDialog(false);
                }
            }
            else
            {
                ShowFailureDialog(false);
            }
        }

        /// <summary>
        /// Calls the listener's update hook if a listener was given, then leaves this form through
        /// the activity's back press. No dialog is shown here.
        /// </summary>
        private void ShowSuccessDialog()
        {
            if (listsner != null)
            {
                listsner.UpdateReportDefectStatus();
            }
            this.OnBackClicked();

        }

        /// <summary>
        /// Both cases share the same title, and the flag only changes the message. The dialog is
        /// 80% of the screen width, so on a 1080 px wide screen it is 864 px, with height set to
        /// wrap its content.
        /// </summary>
        private void ShowFailureDialog(bool duplicateerrorFlag)
        {
            if (duplicateerrorFlag)
            {
                failureDialog = new DalvirenSuccessDialog(this.Activity, languageReportDefect.Unexpected_error_popup_title, languageReportDefect.Current_reservation_duplucate_service_request, OnFailureOkClik);
            }
            else
            {
                failureDialog = new DalvirenSuccessDialog(this.Activity, languageReportDefect.Unexpected_error_popup_title, languageReportDefect.Unexpected_error_popup_message, OnFailureOkClik);
            }
            var width = (int)(Resources.DisplayMetrics.WidthPixels * 0.8);
            failureDialog.GetPopupDialog().Window.SetLayout(width, ViewGroup.LayoutParams.WrapContent);
            failureDialog.ShowDialog();
        }

        /// <summary>
        /// Going back after hiding the dialog means a failed submit also leaves the form.
        /// </summary>
        private void OnFailureOkClik(object sender, EventArgs e)
        {
            if (failureDialog != null)
            {
                failureDialog.HideDialog();
            }
            this.OnBackClicked();
        }

        /// <summary>
        /// Dropping the attachment re-enables the camera and gallery entries so another photo can
        /// be chosen.
        /// </summary>
        private void CrossButtonviewClicked()
        {
            SelectedLayout.Visibility = ViewStates.Gone;
            this.SelectedCroppedImage = null;
            UpdateLayoutBackgrounds(true);
        }

        private void OnBackClicked()
        {
            this.Activity.OnBackPressed();
        }

        /// <summary>
        /// Rebuilds all text from the view model's current language bundle, so it can run again on
        /// every language change. An asterisk is appended to the description label and coloured by
        /// itself. For example, "Description" becomes "Description*" and the span covers index 11
        /// to 12.
        /// </summary>
        public override void SetCopyRightLanguage()
        {
            languageReportDefect = reportDefectViewModel.Language;
            TitleView.Text = reportDefectViewModel.GetTitleFromDefectCategory(SelectedReportDefectService.CategoryId);
            string descriptionText = languageReportDefect.Report_defect_category_detailed_view_description + "*";
            var cs = new SpannableStringBuilder();
            SpannableString descriptionSpan = new SpannableString(descriptionText);
            descriptionSpan.SetSpan(new ForegroundColorSpan(Color.ParseColor("#C10327")), descriptionText.Length - 1, descriptionText.Length, (SpanTypes)0);
            cs.Append(descriptionSpan);
            DescriptionLabel.SetText(descriptionSpan, TextView.BufferType.Spannable);
            AttachmentLabel.Text = languageReportDefect.Report_defect_category_detailed_view_attachment_added_attachment_optional;
            SubmitButton.Text = languageReportDefect.Report_defect_category_detailed_view_submit;
            DescriptionValue.Hint = languageReportDefect.Report_defect_category_detailed_view_enter_description_here;
            CameraLabel.Text = languageReportDefect.Report_defect_category_detailed_view_take_photo;
            GalleryLabel.Text = languageReportDefect.Report_defect_gallery;
            MaxImageTextView.Text = languageReportDefect.Report_defect_category_detailed_view_attachment_added_max_1_images;
        }

        /// <summary>
        /// Hides the profile picture dialog if one exists, then opens CameraActivity in "Camera"
        /// mode with request code 2002. The result comes back in OnActivityResult.
        /// </summary>
        public void CameraClickhandle()
        {
            if (profilePictureDialog != null)
            {
                profilePictureDialog.HideDialog();
            }
            Intent intent = new Intent(Activity, typeof(CameraActivity));
            intent.PutExtra("CaptureType", "Camera");
            StartActivityForResult(intent, 2002);
        }

        /// <summary>
        /// Same as the camera path, but in "Library" mode with request code 2003.
        /// </summary>
        public void LibraryClickHandle()
        {
            if (profilePictureDialog != null)
            {
                profilePictureDialog.HideDialog();
            }
            Intent intent = new Intent(Activity, typeof(CameraActivity));
            intent.PutExtra("CaptureType", "Library");
            StartActivityForResult(intent, 2003);
        }

        /// <summary>
        /// For both request codes, a result of Ok with data carries a "MESSAGE" extra. That extra
        /// is a key, and PreferenceDataHelper looks it up to get the image string. Only the library
        /// branch catches and logs exceptions.
        /// </summary>
        public override void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
            // Cancelled captures are ignored.
            if (resultCode != (int)Result.Canceled)
            {
                switch (requestCode)
                {
                    case 2002:
                        if (resultCode == (int)Result.Ok && data != null)
                        {
                            String message = (string)data.Extras.Get("MESSAGE");
                            String messagestring = PreferenceDataHelper.Instance.GetStringFor(message);
                            SetSelectedImage(messagestring);
                        }
                        break;
                    case 2003:
                        try
                        {
                            if (resultCode == (int)Result.Ok && data != null)
                            {
                                String message = (string)data.Extras.Get("MESSAGE");
                                String messagestring = PreferenceDataHelper.Instance.GetStringFor(message);
                                SetSelectedImage(messagestring);
                            }
                        }
                        catch (Exception ex)
                        {
                            Core.Helpers.CommonUtility.ReportLog(ex, this.GetType()?.Name);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// A null or empty string is ignored and any earlier attachment stays. If decoding throws,
        /// the exception is logged, and the stored string and preview stay as they were, because
        /// the field is set only after decoding.
        /// </summary>
        private void SetSelectedImage(string croppedImage)
        {
            try
            {
                if (croppedImage != null && !croppedImage.Equals(""))
                {
                    var decodedString = Android.Util.Base64.Decode(croppedImage, Android.Util.Base64Flags.Default);
                    var decodedBitmap = BitmapFactory.DecodeByteArray(decodedString, 0, decodedString.Length);
                    SelectedImageView.SetImageBitmap(decodedBitmap);
                    SelectedImageView.ClipToOutline = true;
                    this.SelectedCroppedImage = croppedImage;
                    SelectedLayout.Visibility = ViewStates.Visible;
                    UpdateLayoutBackgrounds(false);
                   
                }
            }
            catch (Exception ex)
            {
                Core.Helpers.CommonUtility.ReportLog(ex, this.GetType()?.Name);
            }
        }

        /// <summary>
        /// Enabled and Clickable are set together. Passing false after an image is attached keeps
        /// the form to one attachment.
        /// </summary>
        void UpdateLayoutBackgrounds(bool isEnabled)
        {
            CameraLayout.Enabled = isEnabled;
            GalleryImageLayout.Enabled = isEnabled;
            CameraLayout.Clickable = isEnabled;
            GalleryImageLayout.Clickable = isEnabled;
        }
    }
}
