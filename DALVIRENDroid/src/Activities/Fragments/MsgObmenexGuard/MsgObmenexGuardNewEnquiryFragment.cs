/*
 * Lets the user raise a new enquiry: pick a category from a spinner, type a description and submit
 * it as a ticket. OnViewCreated wires the views, starts loading the category list and sets the
 * captions, and the spinner adapter is attached only once that list has loaded. Submitting first
 * asks the view model whether another ticket is allowed and then posts the ticket. On success it
 * records an analytics event, tells the IRefreshMsgObmenexGuardList listener to reload its list
 * and leaves the screen. Each failure shows a dialog whose OK button also asks the listener to
 * refresh.
 */
using System;
using Android.OS;
using Android.Util;
using Android.Views;
using DALVIREN.Core.ViewModels.Base;
using DALVIREN.Core.ViewModels.ReservationModule.MessageEltarel;
using DALVIREN.Droid.Activities.Fragments;
using DALVIREN.Droid.CustomRenderers;
using Android.Widget;
using DALVIREN.Core.Models;
using DALVIREN.Core.Helpers;
using DALVIREN.Droid.Adapters;
using DALVIREN.Core.Models.CopyWrite;
using Android.Text.Style;
using Android.Text;
using Android.Graphics;
using DALVIREN.Core.ViewModels.ReservationModule;
using DALVIREN.Droid.PlatformHelper;

namespace DALVIREN.Droid.Activities.Fragments.MsgObmenexGuard
{
    public class MsgObmenexGuardNewEnquiryFragment : DalvirenBaseFragment
    {
        private Spinner CategorySpinner;
        private DalvirenCustomTextView CategoryTextView;
        private DalvirenCustomTextView DescriptionTextView;
        private DalvirenCustomEditText DescriptionValueTextView;
        private DalvirenCustomButton SubmitButton;
        private DalvirenCustomTextView TitleView;
        private ImageView BackButton;
        /// <summary>
        /// Holds the category list, the language strings and the reservation, and performs the
        /// category load, the ticket-count check and the post.
        /// </summary>
        private MessageObmenexGuardViewModel messageObmenexGuardViewModel;
        private DalvirenSuccessDialog failureDialog;
        /// <summary>
        /// Told to refresh its list after a successful post and after any failure dialog is
        /// dismissed; it may be null.
        /// </summary>
        private IRefreshMsgObmenexGuardList mListener;

        public MsgObmenexGuardNewEnquiryFragment(MessageObmenexGuardViewModel messageObmenexGuardViewMode, IRefreshMsgObmenexGuardList listener)
        {
            this.messageObmenexGuardViewModel = messageObmenexGuardViewMode;
            this.mListener = listener;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.layout_msg_eltarel_guard_new_enquiry, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            InitializeView(view);
            // InitializeData is async void and returns at its first await, so SetCopyRightLanguage
            // runs while the categories are still loading.
            InitializeData();
            SetCopyRightLanguage();
        }

        void InitializeView(View view)
        {
            CategorySpinner = view.FindViewById<Spinner>(Resource.Id.CategorySpinner);
            TitleView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.TitleView);
            CategoryTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.CategoryTextView);
            DescriptionTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.DescriptionTextView);
            DescriptionValueTextView = view.FindViewById<DalvirenCustomEditText>(Resource.Id.DescriptionValueTextView);
            DescriptionValueTextView.TextChanged += DescriptionValueTextView_TextChanged;
            SubmitButton = view.FindViewById<DalvirenCustomButton>(Resource.Id.SubmitButton);
            SubmitButton.Click += SubmitButton_Click;
            // Submit starts disabled and is enabled only through the description's TextChanged
            // handler.
            SubmitButton.Enabled = false;
            TitleView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.TitleView);
            BackButton = view.FindViewById<ImageView>(Resource.Id.BackButton);
            BackButton.Clickable = true;
            BackButton.Click += (object sender, EventArgs e) =>
            {
                Activity.OnBackPressed();
            };
        }

        private void DescriptionValueTextView_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            // Any non-empty text enables Submit, including whitespace such as " ", and clearing
            // the field disables it again. The category selection plays no part here.
            EnableSubmitButton(!string.IsNullOrEmpty(DescriptionValueTextView.Text));
        }


        private void EnableSubmitButton(bool enabled) 
        {
            SubmitButton.Enabled = enabled;
        }


        private async void SubmitButton_Click(object sender, EventArgs e)
        {
            SubmitButton.Clickable = false;
            // With no adapter (the load failed or hasn't finished) or no selection, the category
            // is null and the click does nothing more. Otherwise the spinner position indexes
            // LstServiceCatory, the same list the adapter was built from, so position 2 picks the
            // third category.
            EnServiceRequestCategory categoryObject = CategorySpinner.Adapter == null || CategorySpinner.SelectedItemPosition < 0 ? null : messageObmenexGuardViewModel.LstServiceCatory[CategorySpinner.SelectedItemPosition];

            if (categoryObject != null) 
            {
                DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, true);
                // A true result lets the ticket be posted, and false leads to the
                // max-request-count dialog. The loader covers only this check, not the post below.
                bool isSuccess = await messageObmenexGuardViewModel.GetIsMaxTicketCount();
                DalvirenProgressIndicator.Instance.StopLoader();

                if (isSuccess)
                {
                    bool isPostSuccess = await messageObmenexGuardViewModel.PostNewTicket(categoryObject, DescriptionValueTextView.Text);

                    if (isPostSuccess)
                    {
                        // The analytics event records the chosen category name and the description
                        // text as typed.
                        PlatformHelper.DALVIRENAnalytics.GuestAnalytics.GetAnalyticsInstance().TrackInAppServices("Enquiry Obmenex Guard", -1, messageObmenexGuardViewModel.Reservation, categoryObject.CategoryName, DescriptionValueTextView.Text, "");
                        this.mListener?.RefreshDataMsgObmenexGuardList();
                        // The listener refreshes first and then the fragment pops itself. Activity
                        // is null-checked because the fragment can be detached during the awaits.
                        Activity?.OnBackPressed();
                    }
                    else if (Activity != null)
                    {
                        // Dialogs are built only while the fragment is still attached, because
                        // they take the Activity as their context.
                        failureDialog = new DalvirenSuccessDialog(Activity, messageObmenexGuardViewModel.Language.Unexpected_error_popup_title, messageObmenexGuardViewModel.Language.Unexpected_error_popup_message, OnFailureOkClik);
                        failureDialog.ShowDialog();
                    }
                }
                else if (Activity != null)
                {	
                    failureDialog = new DalvirenSuccessDialog(Activity, messageObmenexGuardViewModel.Language.Mlg_title, messageObmenexGuardViewModel.Language.Mlg_max_request_count_reached_message, OnFailureOkClik);
                    failureDialog.ShowDialog();
                }
            }
        }

        /// <summary>
        /// Shared by every failure dialog on this screen, including a failed category load. Besides
        /// closing the dialog, it always asks the listener to refresh its list.
        /// </summary>
        private void OnFailureOkClik(object sender, EventArgs e)
        {
            if (failureDialog != null) 
            {
                failureDialog.HideDialog();
            }

            this.mListener?.RefreshDataMsgObmenexGuardList();
        }

        private async void InitializeData()
        {
            DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, true);
            // A false result leaves the spinner without an adapter, and Submit then finds no
            // category and posts nothing.
            bool isSuccess = await messageObmenexGuardViewModel.GetServiceCategoryList();
            DalvirenProgressIndicator.Instance.StopLoader();

            if (isSuccess)
            {
                // The adapter and the submit lookup both read LstServiceCatory, which keeps
                // spinner positions and list indexes in step.
                MsgObmenexGuardCategorySpinnerAdapter categoriesSpinnerAdaptor = new MsgObmenexGuardCategorySpinnerAdapter(Activity, messageObmenexGuardViewModel.LstServiceCatory, messageObmenexGuardViewModel);
                CategorySpinner.Adapter = categoriesSpinnerAdaptor;
            }
            else 
            {
                failureDialog = new DalvirenSuccessDialog(Activity, messageObmenexGuardViewModel.Language.Unexpected_error_popup_title ,messageObmenexGuardViewModel.Language.Unexpected_error_popup_message, OnFailureOkClik);
                failureDialog.ShowDialog();
            }
        }


        public override void SetCopyRightLanguage()
        {   
            CategoryTextView.Text = messageObmenexGuardViewModel?.Language.Mlg_category;
            DescriptionTextView.Text = messageObmenexGuardViewModel?.Language.Mlg_description;
            SubmitButton.Text = messageObmenexGuardViewModel?.Language.Mlg_submit;
            TitleView.Text = messageObmenexGuardViewModel?.Language.Mlg_new_enquiry;
            DescriptionValueTextView.Hint = messageObmenexGuardViewModel?.Language.Mlg_please_enter_description;

            // Appends an asterisk and colours only that last character. For "Category*" (9
            // characters) the span runs from 8 to 9, and with a null language string the text is
            // just "*" with a span from 0 to 1. This replaces the plain caption set a few lines
            // above.
            string category = messageObmenexGuardViewModel?.Language.Mlg_category + "*";
            var sbCategory = new SpannableString(category);
            sbCategory.SetSpan(new ForegroundColorSpan(Color.ParseColor("#C10327")), category.Length - 1, category.Length, 0);
            CategoryTextView.SetText(sbCategory, TextView.BufferType.Spannable);

            // The description caption gets the same marked asterisk, which replaces its plain text
            // set earlier.
            string description = messageObmenexGuardViewModel?.Language.Mlg_description + "*";
            var sbDescription = new SpannableString(description);
            sbDescription.SetSpan(new ForegroundColorSpan(Color.ParseColor("#C10327")), description.Length - 1, description.Length, 0);
            DescriptionTextView.SetText(sbDescription, TextView.BufferType.Spannable);
        }

        public override void OnResume()
        {
            base.OnResume();
            // As on the info screen, the host must be a DashboardActivity, and a null Activity
            // only skips hiding the tab bar.
            DashboardActivity dashboardActivity = (DashboardActivity)Activity;
            if (dashboardActivity != null)
                dashboardActivity.HideTabBar();
        }

        public void ShowMaxCountReachedPopup(Action success)
        {
        }
    }
}
