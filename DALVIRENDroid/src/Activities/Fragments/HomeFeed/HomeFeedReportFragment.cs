/*
 * Lets the user report a post or a comment by choosing one reason from a list fetched through the
 * shared HomeFeedViewModel. OnCreateView wires the views with submit disabled, then InitializeData
 * sets the localized texts and loads the reasons asynchronously, adding one radio button per
 * reason with the reason Id stored in its Tag. Checking a reason enables submit.
 * SubmitButton_Click takes the target id from the post or the comment according to
 * SelectedReportType and sends it with the chosen reason. It then shows a success dialog that
 * navigates back, or a failure dialog. When the fragment stops, the listener is asked to reload
 * its data.
 */
using System;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.MessageObmenex;
using DALVIREN.Core.ViewModels.SocialPost;
using DALVIREN.Droid.AndroidHelpers;
using DALVIREN.Droid.CustomRenderers;
using static Android.Views.ViewGroup;
using DALVIREN.Droid.PlatformHelper.DALVIRENAnalytics;

namespace DALVIREN.Droid.Activities.Fragments.HomeFeed
{
    /// <summary>
    /// Screen that submits one report for the post or comment it was created with; it relies on the
    /// caller passing a view model whose Language texts are already available.
    /// </summary>
    public class HomeFeedReportFragment : DalvirenBaseFragment
    {
        DalvirenCustomTextView QuestionTextView;
        RadioGroup AnswersRadioGroup;
        DalvirenCustomButton SubmitButton;

        /// <summary>
        /// Shared with the caller; it supplies the texts, the reason list and the report request.
        /// </summary>
        HomeFeedViewModel homeFeedViewModel;
        EnMessageItem SelectedMessageItem;
        EnMessageComment SelectedCommentItem;
        /// <summary>
        /// Decides which of SelectedMessageItem or SelectedCommentItem supplies the id that is
        /// reported.
        /// </summary>
        ReportType SelectedReportType;
        /// <summary>
        /// Kept as fields so the OK handlers can hide the dialog that was shown.
        /// </summary>
        DalvirenSuccessDialog failureDialog, successDialog;

        DalvirenCustomTextView TitleView;
        ImageView BackButton;
        
        /// <summary>
        /// Notified from OnStop so the screen underneath can refresh after this one closes.
        /// </summary>
        private ICreateNewPostFragment mListener;

        /// <summary>
        /// All inputs are kept in fields rather than a Bundle, so every value must be supplied
        /// here.
        /// </summary>
        public HomeFeedReportFragment(HomeFeedViewModel homeFeedViewModel1, EnMessageItem enMessageItem, ReportType postOption, EnMessageComment CommentItem, ICreateNewPostFragment listener)
        {
            homeFeedViewModel = homeFeedViewModel1;
            SelectedMessageItem = enMessageItem;
            SelectedReportType = postOption;
            SelectedCommentItem = CommentItem;
            mListener = listener;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // attachToRoot is false because the fragment manager adds the returned view to the
            // container itself.
            View view = inflater.Inflate(Resource.Layout.homefeed_report_fragment, container, false);
            InitializeViews(view);
            // InitializeData writes to the views found by InitializeViews, so it must run second.
            InitializeData();
            return view;
        }

        void InitializeViews(View view)
        {
            TitleView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.homefeed_root_title_tv);
            BackButton = view.FindViewById<ImageView>(Resource.Id.homefeed_root_back);
            BackButton.Clickable = true;
            BackButton.Click += (s, e) =>
            {
                Activity.OnBackPressed();
            };
            QuestionTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.homefeed_report_question_tv);
            AnswersRadioGroup = view.FindViewById<RadioGroup>(Resource.Id.homefeed_report_reasons_rg);
            SubmitButton = view.FindViewById<DalvirenCustomButton>(Resource.Id.homefeed_report_submit_button);
            // Submit stays disabled until a reason is checked, which guarantees a checked radio
            // button when SubmitButton_Click runs.
            SubmitButton.Enabled = false;
            AnswersRadioGroup.CheckedChange += AnswersRadioGroup_CheckedChange;
            SubmitButton.Click += SubmitButton_Click;
        }

        async void SubmitButton_Click(object sender, EventArgs e)
        {
            // The progress indicator is shown before the request and stopped after it, whatever
            // the result.
            Activity.RunOnUiThread(() => { DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, true); });
            // Stays empty if the report type is neither Post nor Comment.
            string Id = "";
            if (SelectedReportType.Equals(ReportType.Post))
            {
                Id = SelectedMessageItem.PostId;
            }
            else if (SelectedReportType.Equals(ReportType.Comment))
            {
                Id = SelectedCommentItem.CommentId;
            }
            var SelectedRadioId = AnswersRadioGroup.CheckedRadioButtonId;
            // The checked id is resolved back to its RadioButton so its Tag and Text can be read.
            RadioButton SelectedRadioBtn = (RadioButton)AnswersRadioGroup.FindViewById(SelectedRadioId);
            // The Tag holds the reason Id set in InitializeData, and the button text is sent as
            // the description.
            var SelectedReasonId = (int)SelectedRadioBtn?.Tag;
            string RationaleDescription = SelectedRadioBtn?.Text;
            bool isSucceededReport = await homeFeedViewModel.ReportCommentOrPostAsync(SelectedReportType, Id, SelectedReasonId, RationaleDescription);

            Activity.RunOnUiThread(() => { DalvirenProgressIndicator.Instance.StopLoader(); });
            if (isSucceededReport)
            {
                // Analytics are recorded only for a successful report, with the chosen reason text
                // as the detail.
                GuestAnalytics.GetAnalyticsInstance().TrackInAppServices($"{"Social Wall"}", -1, homeFeedViewModel.Reservation,
                   $"{"Report post"}", $"{RationaleDescription}", $"{""}");
                ShowSuccessDialog();
            }
            else
            {
                //Show the Failure Dialog here
                ShowFailureDialog();
            }
        }

        /// <summary>
        /// Shows the generic error dialog at 80% of the screen width, e.g. 1080 px wide gives
        /// (int)(1080 * 0.8) = 864 px, with height wrapping its content.
        /// </summary>
        void ShowFailureDialog()
        {
            failureDialog = new DalvirenSuccessDialog(Activity, homeFeedViewModel.Language.Unexpected_error_popup_title, homeFeedViewModel.Language.Unexpected_error_popup_message
                                , OnFailureOkClik);
            int width = (int)((float)(Resources.DisplayMetrics.WidthPixels) * 0.8);
            failureDialog.GetPopupDialog().Window.SetLayout(width, ViewGroup.LayoutParams.WrapContent);
            failureDialog.ShowDialog();
        }

        /// <summary>
        /// Only closes the dialog, so the user stays on the report screen.
        /// </summary>
        void OnFailureOkClik(object sender, EventArgs e)
        {
            if (failureDialog != null)
                failureDialog.HideDialog();
        }
        void OnBackClicked()
        {
            Activity.OnBackPressed();
        }
        public override void SetCopyRightLanguage()
        {

        }

        /// <summary>
        /// Any check change enables submit; nothing in this class disables it again.
        /// </summary>
        void AnswersRadioGroup_CheckedChange(object sender, RadioGroup.CheckedChangeEventArgs e)
        {
            SubmitButton.Enabled = true;
        }

        /// <summary>
        /// Sets the texts, then fetches the reasons for SelectedMessageItem and builds one radio
        /// button per reason; the message item is passed for both post and comment reports.
        /// </summary>
        async void InitializeData()
        {
            TitleView.Text = homeFeedViewModel.Language.Social_wall_report_title;
            SubmitButton.Text = homeFeedViewModel.Language.Social_wall_submit_button;
            QuestionTextView.Text = homeFeedViewModel.Language.Social_wall_whats_wrong_with_comment;
            Activity.RunOnUiThread(() => { DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, true); });
            bool isSucced = await homeFeedViewModel.GetReportReasonsAsync(SelectedMessageItem);
            Activity.RunOnUiThread(() => { DalvirenProgressIndicator.Instance.StopLoader(); });
            if (isSucced)
            {
                // A null or empty reason list is treated like a failed request and shows the error
                // dialog.
                if (homeFeedViewModel.LstReasons?.Count > 0)
                {
                    for (int i = 0; i < homeFeedViewModel.LstReasons.Count; i++)
                    {
                        RadioButton radioButton = new RadioButton(Activity);
                        radioButton.Text = homeFeedViewModel.LstReasons[i].RationaleDescription;
                        // The Id read back as the reason id in SubmitButton_Click.
                        radioButton.Tag = homeFeedViewModel.LstReasons[i].Id;
                        AnswersRadioGroup.AddView(radioButton as View);
                    }
                }
                else
                {
                    ShowFailureDialog();
                }
            }
            else
            {
                ShowFailureDialog();
            }
        }

        /// <summary>
        /// Confirms the report using the same 80% width sizing as the failure dialog.
        /// </summary>
        void ShowSuccessDialog()
        {
            successDialog = new DalvirenSuccessDialog(Activity, homeFeedViewModel.Language.Social_wall_report_received, homeFeedViewModel.Language.Social_wall_we_will_look_into_matter
                                , BtnSuccessOkClick);
            int width = (int)((float)(Resources.DisplayMetrics.WidthPixels) * 0.8);
            successDialog.GetPopupDialog().Window.SetLayout(width, ViewGroup.LayoutParams.WrapContent);
            successDialog.ShowDialog();
        }

        /// <summary>
        /// Closes the confirmation and leaves the report screen by triggering back navigation.
        /// </summary>
        void BtnSuccessOkClick(object sender, EventArgs e)
        {
            if (successDialog != null)
                successDialog.HideDialog();
            OnBackClicked();
        }

        public override void OnStop()
        {
            // Runs on every stop, including after back navigation, whether or not a report was
            // sent.
            mListener?.NewPostAddedReloadData();
            base.OnStop();
        }
    }
}
