/*
 * Displays one reported defect from a view model, a defect object and a language bundle passed to
 * the constructor. OnCreateView finds the views, then SetCopyRightLanguage takes the view model's
 * current bundle and fills the fields, the title and one attachment row per image through
 * Initializedata. The same refresh runs on each LanguageBundleChanged event, which is subscribed
 * while the view exists and removed in OnDestroyView. Tapping an attachment row adds an image
 * preview fragment on top of this one, and back removes it.
 */
using System;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.ViewModels.RequestServiceModule;
using DALVIREN.Droid.CustomRenderers;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.Models.CopyWrite;
using Android.Content;
using Android.Support.V4.App;
using Android.Util;
using Refractored.Controls;
using FFImageLoading;
using DALVIREN.Core.Helpers;

namespace DALVIREN.Droid.Activities.Fragments.ReportDefect
{
    /// <summary>
    /// Read-only detail for one reported defect: created date, description, and one tappable row
    /// for each attached image.
    /// </summary>
    public class ReportDefectStatusDetailFragment : DalvirenBaseFragment
    {
        DalvirenCustomTextView TitleView;
        ImageView BackButton;
        View ShadowTopBar;
        DalvirenCustomTextView RequestCreatedLabel;
        DalvirenCustomTextView RequestCreatedValue;
        DalvirenCustomTextView DescriptionLabel;
        DalvirenCustomTextView DescriptionValue;
        DalvirenCustomTextView AttachmentLabel;
        LinearLayout AttachmentLinearLayout;
        ReportDefectViewModel defectViewModel;
        MemberDefect selectedDefect;
        LangReportDefect language;

        /// <summary>
        /// The defect is held by reference; later changes to that object show only after the next
        /// SetCopyRightLanguage.
        /// </summary>
        public ReportDefectStatusDetailFragment(ReportDefectViewModel defectViewModel, MemberDefect selectedDefect, LangReportDefect language)
        {
            this.defectViewModel = defectViewModel;
            this.selectedDefect = selectedDefect;
            // This bundle is replaced by the view model's bundle at the start of
            // SetCopyRightLanguage, before any text is read from it.
            this.language = language;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.ReportDefectStatusDetailFragmentLayout, null);
            // InitializeView must run before SetCopyRightLanguage, because that method writes to
            // the view fields found here; reversing the order would dereference null views.
            InitializeView(view);
            SetCopyRightLanguage();
            // The handler is added after the first fill, so the initial text is set exactly once.
            // Removing it in OnDestroyView keeps a recreated view from getting a second handler
            // that would update views already destroyed.
            defectViewModel.LanguageBundleChanged += OnLanguageBundleChanged;
            return view;
        }

        public override void OnDestroyView()
        {
            defectViewModel.LanguageBundleChanged -= OnLanguageBundleChanged;
            base.OnDestroyView();
        }

        void OnLanguageBundleChanged(LangReportDefect langModel)
        {
            this.SetCopyRightLanguage();
        }

        private void InitializeView(View view)
        {
            TitleView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.topbar_title);
            BackButton = view.FindViewById<ImageView>(Resource.Id.backBtn);
            BackButton.Clickable = true;
            BackButton.Click += (a, c) =>
            {
                OnBackClicked();
            };
            RequestCreatedLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.tv_RequestCreatedLabel_ReportDefect);
            RequestCreatedValue = view.FindViewById<DalvirenCustomTextView>(Resource.Id.tv_RequestCreatedValue_ReportDefect);
            DescriptionLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.tv_DescriptionLabel_ReportDefect);
            DescriptionValue = view.FindViewById<DalvirenCustomTextView>(Resource.Id.tv_descriptionValue_ReportDefect);
            AttachmentLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.tv_AttachmentLabel_ReportDefect);
            AttachmentLinearLayout = view.FindViewById<LinearLayout>(Resource.Id.AttachmentLayout_ReportDefect);
        }

        private void OnBackClicked()
        {
            this.Activity.OnBackPressed();
        }

        /// <summary>
        /// Fills the fields from the selected defect. Any exception is only logged, so fields
        /// filled before the failure keep their values.
        /// </summary>
        private void Initializedata()
        {
            try
            {
                RequestCreatedValue.Text = selectedDefect.RequestedDisplayDate;
                DescriptionValue.Text = selectedDefect.Description;
                TitleView.Text = defectViewModel.GetTitleFromDefectCategory(selectedDefect.CategoryId);
                // A null image list is treated the same as an empty one and hides the attachment
                // label.
                if (selectedDefect.DefectImages?.Count > 0)
                {
                    AttachmentLabel.Visibility = ViewStates.Visible;
                    // Rows are cleared first because this runs again on every language change;
                    // without it the attachment rows would duplicate.
                    AttachmentLinearLayout.RemoveAllViews();
                    for (int i = 0; i < selectedDefect.DefectImages.Count; i++)
                    {
                        // Each row's click lambda captures this loop-local image rather than i.
                        // Capturing i would make every row read the index equal to Count when
                        // tapped, one past the last image.
                        var defectImage = selectedDefect.DefectImages[i];
                        LayoutInflater inflater = LayoutInflater.From(this.Activity);
                        var imageItemView = inflater.Inflate(Resource.Layout.ReportDefectImageCellLayout, null);
                        DalvirenCustomTextView attachmentText = imageItemView.FindViewById<DalvirenCustomTextView>(Resource.Id.tv_AttachmentText_ReportDefect);
                        // All rows carry the same label text and differ only in which image they
                        // open; for example, three images give three identical rows.
                        attachmentText.Text = language.Report_defect_view_attachment;
                        AttachmentLinearLayout.AddView(imageItemView);
                        imageItemView.Clickable = true;
                        imageItemView.Click += (a, c) =>
                        {
                            MoveToImagePreviewScreen(defectImage);
                        };
                    }
                }
                else
                {
                    AttachmentLabel.Visibility = ViewStates.Gone;
                }
            }
            catch (Exception ex)
            {
                // A null stack trace is logged as an empty string, so the log call itself does not
                // fail.
                Log.Debug("ReportDefectStatusDetailFragment", ex.StackTrace ?? "");
            }

        }

        void MoveToImagePreviewScreen(DefectImage defectImage)
        {
            // Images without an id are not opened; tapping them does nothing.
            if (defectImage != null && !string.IsNullOrEmpty(defectImage.ImageId))
            {
                // Add is used rather than Replace, so this detail stays underneath the preview.
                // The back-stack entry lets back remove the preview and show this screen again.
                var transaction = this.Activity.SupportFragmentManager.BeginTransaction();
                var fragment = new ReportDefectImagePreviewFragment(defectViewModel, defectImage.ImageId);
                transaction.Add(Resource.Id.frame_report_defect_content, fragment);
                transaction.SetTransition((int)FragmentTransit.FragmentOpen);
                transaction.AddToBackStack(null);
                // Committing with state loss still opens the preview if the activity has already
                // saved its state, but this transaction may then not be restored.
                transaction.CommitAllowingStateLoss();
            }
        }

        public override void SetCopyRightLanguage()
        {
            language = defectViewModel.Language;
            // Data is filled before the labels so the title and attachment row text use the bundle
            // just assigned.
            Initializedata();
            // These label texts come from the bundle just assigned at the top of this method, so
            // they match the title and row text set by Initializedata.
            RequestCreatedLabel.Text = language.Report_defect_request_created;
            AttachmentLabel.Text = language.Report_defect_category_detailed_view_attachment;
            DescriptionLabel.Text = language.Report_defect_category_detailed_view_description;
        }
    }
}
