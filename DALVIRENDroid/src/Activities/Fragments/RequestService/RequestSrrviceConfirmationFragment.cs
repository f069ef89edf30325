/*
 * Displays a summary of a pending service request and submits it through the
 * RequestServiceViewModel. OnCreateView finds the views, fills them from the PlatformRequestInput
 * and applies the localized labels, in that order. InitializeData builds the list of charge rows
 * in one of two ways, depending on whether the category id is "ADDCLEAN". A submit tap awaits the
 * view model, reports analytics, and then either notifies the listener or shows a failure dialog.
 * Each outcome ends by detaching the fragment through OnBackClicked, and the isSubmitting flag
 * blocks repeat submissions while a request is in flight.
 */
using Calendar = Java.Util.Calendar;
using System;
using System.Globalization;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models.Output;
using DALVIREN.Droid.Activities.Fragments;
using DALVIREN.Droid.CustomRenderers;
using DALVIREN.Droid.LocalStorage;
using DALVIREN.Droid.PlatformHelper;
using DALVIREN.Core.ViewModels.RequestServiceModule;
using Java.Util;
using Android.Content;
using Android.Widget;
using Android.OS;
using Java.Text;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Views;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Core.Models.Inpute;

namespace DALVIREN.Droid.Activities.Fragments.RequestService
{
    public class RequestSrrviceConfirmationFragment : DalvirenBaseFragment
    {
        /// <summary>
        /// Request being confirmed. Its CategoryId, SubCategories and display strings feed every
        /// value view, and the same object is passed unchanged to the submission call.
        /// </summary>
        PlatformRequestInput platformRequestInput;
        DalvirenCustomTextView RequestServiceCategoryTitle;
        DalvirenCustomTextView SummaryChargesLabel;
        LinearLayout ServiceDateLinearLayout;
        DalvirenCustomTextView ServiceDateLabel;
        DalvirenCustomTextView ServiceDateValue;
        LinearLayout SummaryListLinearLayout;
        DalvirenCustomTextView AmountDueLabel;
        DalvirenCustomTextView AmountDueValue;
        DalvirenCustomTextView PrefCurrrencyLabel;
        DalvirenCustomTextView PrefCurrencyValue;
        LinearLayout PrefCurrencyLinearLayout;
        DalvirenCustomButton SubmitButton;
        DalvirenCustomTextView PaymentInfoLabel;
        LayoutInflater mInflater;
        RequestServiceViewModel ServiceViewModel;
        /// <summary>
        /// True only while SubmitButtonOnClick awaits the view model, so extra taps in that window
        /// return at once.
        /// </summary>
        private bool isSubmitting;
        /// <summary>
        /// Keeps the latest failure dialog so that OnFailureOkClik can hide it before leaving the
        /// screen.
        /// </summary>
        DalvirenSuccessDialog failureDialog;
        LangRequestService langRequestService;
        /// <summary>
        /// Told about a successful submission just before the fragment detaches itself.
        /// </summary>
        ISuccessFragment mCategorylistener;
        /// <summary>
        /// ServiceViewModel.Language is read here, so the view model must be non-null when the
        /// fragment is constructed.
        /// </summary>
        public RequestSrrviceConfirmationFragment(PlatformRequestInput platformRequestInput1, RequestServiceViewModel requestServiceViewModel, ISuccessFragment mListener) : base()
        {
            this.platformRequestInput = platformRequestInput1;
            ServiceViewModel = requestServiceViewModel;
            langRequestService = ServiceViewModel.Language;
            mCategorylistener = mListener;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

        }

        /// <summary>
        /// InitializeViews must run first, because InitializeData and SetCopyRightLanguage write
        /// into the fields it assigns. The LanguageBundleChanged handler applies the labels again
        /// whenever the view model reports a new bundle.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.request_service_confirmation_layout, null);
            ServiceViewModel.LanguageBundleChanged += (obj) =>
            {
                SetCopyRightLanguage();
            };
            AdobeAnalytics.GetInstance().TrackScreen(AdobeAnalytics.State.RequestServiceConfirmationState);
            InitializeViews(view);
            InitializeData();
            SetCopyRightLanguage();
            return view;
        }
        DalvirenCustomTextView TopBarTitleView;
        ImageView BackButton;
        /// <summary>
        /// Looks up every view once. The top bar title is set here from the bundle current at that
        /// moment, and SetCopyRightLanguage does not refresh it.
        /// </summary>
        private void InitializeViews(View view)
        {
            RequestServiceCategoryTitle = view.FindViewById<DalvirenCustomTextView>(Resource.Id.RequestServiceCategoryTitle);

            ServiceDateLinearLayout = view.FindViewById<LinearLayout>(Resource.Id.ServiceDateLinearLayout);
            ServiceDateLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.ServiceDateLabel);
            ServiceDateValue = view.FindViewById<DalvirenCustomTextView>(Resource.Id.ServiceDateValue);

            SummaryChargesLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.SummaryChargesLabel);
            SummaryListLinearLayout = view.FindViewById<LinearLayout>(Resource.Id.SummaryListLinearLayout);

            AmountDueLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.AmountDueLabel);
            AmountDueValue = view.FindViewById<DalvirenCustomTextView>(Resource.Id.AmountDueValue);

            PrefCurrrencyLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.PrefCurrrencyLabel);
            PrefCurrencyValue = view.FindViewById<DalvirenCustomTextView>(Resource.Id.PrefCurrencyValue);
            PrefCurrencyLinearLayout = view.FindViewById<LinearLayout>(Resource.Id.PrefCurrencyLinearLayout);

            PaymentInfoLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.PaymentInfoLabel);

            SubmitButton = view.FindViewById<DalvirenCustomButton>(Resource.Id.SubmitButton);

            TopBarTitleView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.TopBarTitleView);
            TopBarTitleView.Text = langRequestService.Request_service_laundry_pickup_payment_summary_confirmation;

            BackButton = view.FindViewById<ImageView>(Resource.Id.BackButton);
            BackButton.Clickable = true;
            BackButton.Click += delegate
            {
                this.OnBackClicked();
            };
        }

        /// <summary>
        /// Reads Language from the view model again so a changed bundle takes effect. If an
        /// exception is thrown, only its stack trace is logged, and labels assigned before the
        /// failure keep their new text.
        /// </summary>
        public override void SetCopyRightLanguage()
        {
            try
            {
                langRequestService = ServiceViewModel.Language;
                SubmitButton.Text = langRequestService.Request_service_submit;
                SummaryChargesLabel.Text = langRequestService.Request_service_summary_of_charges;
                AmountDueLabel.Text = langRequestService.Request_service_laundry_pickup_payment_summary_amount_due;
                PrefCurrrencyLabel.Text = langRequestService.Request_service_preferred_currency;
                PaymentInfoLabel.Text = langRequestService.Request_service_laundry_pickup_payment_summary_payment_collected;
            }
            catch(Exception ex)
            {
                DALVIRENLoger.Write(ex.StackTrace);
            }
           
        }

        /// <summary>
        /// Hooks up the submit handler, then fills the header, total, currency and date rows before
        /// building the per-sub-category rows.
        /// </summary>
        private void InitializeData()
        {
            SubmitButton.Clickable = true;
            SubmitButton.Click += SubmitButtonOnClick;

            RequestServiceCategoryTitle.Text = ServiceViewModel.GetLanguageValueFrom(platformRequestInput.CategoryId);
            AmountDueValue.Text = platformRequestInput.TotalAmountDueDisplay;
            
            PrefCurrencyValue.Text = platformRequestInput.PreferedCurrency;
            // The currency row is hidden when the preferred currency is empty or exactly "0". For
            // example, "0" hides the row and "USD" shows it.
            if(string.IsNullOrEmpty(platformRequestInput.PreferedCurrency) ||platformRequestInput.PreferedCurrency.Equals("0"))
            {
                PrefCurrencyLinearLayout.Visibility = ViewStates.Gone;
            }
            else
            {
                PrefCurrencyLinearLayout.Visibility = ViewStates.Visible;
            }
            // Only the "ADDCLEAN" category shows a service date, taken from
            // RequestedEtaDisplayDate. All other categories collapse that row.
            if (platformRequestInput.CategoryId.Equals("ADDCLEAN"))
            {
                ServiceDateLinearLayout.Visibility = ViewStates.Visible;
                ServiceDateLabel.Text = langRequestService.Request_service_service_date;
                ServiceDateValue.Text = platformRequestInput.RequestedEtaDisplayDate;

            }
            else
            {
                ServiceDateLinearLayout.Visibility = ViewStates.Gone;
            }

            // Inflater from the hosting Activity, shared by both row builders below.
            mInflater = LayoutInflater.From(Activity);
            if (platformRequestInput.CategoryId.Equals("ADDCLEAN"))
            {
                AddDataForCleaningCategory();
            }
            else
            {
                AddDataForOtherThanCleaningCategory();
            }

        }

        /// <summary>
        /// Cleaning rows all use the same generic charges label and show the unit amount. A row is
        /// added only when that amount is non-empty and not "0".
        /// </summary>
        private void AddDataForCleaningCategory()
        {
            int count = platformRequestInput.SubCategories.Count;
            for (int counter = 0; counter < count; counter++)
            {
                RequestSubCategory requestSubCategory = platformRequestInput.SubCategories[counter];
                View subCategoryItemListItem = mInflater.Inflate(Resource.Layout.subcategory_summary_item_layout, null);
                DalvirenCustomTextView subCategoryName = subCategoryItemListItem.FindViewById<DalvirenCustomTextView>(Resource.Id.ItemCategoryName);
                DalvirenCustomTextView chargeValue = subCategoryItemListItem.FindViewById<DalvirenCustomTextView>(Resource.Id.ChargeValue);
                // The row is tagged with its sub-category id.
                subCategoryItemListItem.Tag = requestSubCategory.SubCategoryId;

                
              
                subCategoryName.Text = langRequestService.Request_service_laundry_pickup_payment_summary_charges;
                chargeValue.Text = requestSubCategory.TotalAmountUnitDisplay;

                if (!string.IsNullOrEmpty(requestSubCategory.TotalAmountUnitDisplay) && !requestSubCategory.TotalAmountUnitDisplay.Equals("0"))
                {
                    // Overwrites the header set in InitializeData, so the description of the last
                    // row that passes the amount check ends up as the title.
                    RequestServiceCategoryTitle.Text = ServiceViewModel.GetLanguageValueFrom(requestSubCategory.SubCategoryDescription);
                    SummaryListLinearLayout.AddView(subCategoryItemListItem);
                }
            }
        }

        /// <summary>
        /// Each row is labelled with the localized sub-category description and added only when
        /// Quantity is not exactly the string "0".
        /// </summary>
        private void AddDataForOtherThanCleaningCategory()
        {
            int count = platformRequestInput.SubCategories.Count;
            for (int counter = 0; counter < count; counter++)
            {
                RequestSubCategory requestSubCategory = platformRequestInput.SubCategories[counter];
                View subCategoryItemListItem = mInflater.Inflate(Resource.Layout.subcategory_summary_item_layout, null);
                DalvirenCustomTextView subCategoryName = subCategoryItemListItem.FindViewById<DalvirenCustomTextView>(Resource.Id.ItemCategoryName);
                DalvirenCustomTextView chargeValue = subCategoryItemListItem.FindViewById<DalvirenCustomTextView>(Resource.Id.ChargeValue);
                subCategoryItemListItem.Tag = requestSubCategory.SubCategoryId;
                subCategoryName.Text = ServiceViewModel.GetLanguageValueFrom(requestSubCategory.SubCategoryDescription);
                chargeValue.Text = requestSubCategory.TotalAmountUnitDisplay;

                if (!requestSubCategory.Quantity.Equals("0"))
                {
                    SummaryListLinearLayout.AddView(subCategoryItemListItem);
                    // Quantity is parsed with the invariant culture. For "3", the label becomes
                    // the raw, unlocalized description followed by " x3", while a quantity of 1
                    // keeps the localized label.
                    var index = Convert.ToInt16(requestSubCategory.Quantity, CultureInfo.InvariantCulture);
                    //Show the quantity when more than one is requested
                    if (index > 1)
                    {
                        subCategoryName.Text = requestSubCategory.SubCategoryDescription + " x" + index.ToString();
                    }

                }
            }
        }

        /// <summary>
        /// Further taps are ignored until the request returns.
        /// </summary>
        private async void SubmitButtonOnClick(object sender, EventArgs e)
        {
            // Ignores taps while an earlier submission is still awaiting its response.
            if (isSubmitting)
            {
                return;
            }
            isSubmitting = true;
            DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity);
            SimpleDateFormat sdf = new SimpleDateFormat("dd-MMM-yyyy", LocalStorageUtility.CurrentLocacle);
            Calendar calendar = LocalStorageUtility.GlobalCalendar;
            string requestedDate = sdf.Format(calendar.Time);
            // Once the response arrives the flag is cleared, whatever the outcome, so the same
            // screen can submit again if it stays open.
            SubmitRequestOutput submitRequestOutput = await ServiceViewModel.SubmitMemberServiceRequests(platformRequestInput);
            isSubmitting = false;
            var requestSubCategoryList = "";
            //Analytics - pass the requested items with their quantities
            for (int counter = 0; counter < platformRequestInput.SubCategories.Count; counter++)
            {
                if ((Int16.Parse(platformRequestInput.SubCategories[counter].Quantity)) > 0)
                {
                    requestSubCategoryList = requestSubCategoryList + platformRequestInput.SubCategories[counter].SubCategoryDescription + " x " + platformRequestInput.SubCategories[counter].Quantity;
                }
            }
            // Reports the request name and the item string, using the view model's reservation
            // details.
            PlatformHelper.DALVIRENAnalytics.GuestAnalytics.GetAnalyticsInstance().TrackInAppServices("Request Service", -1, ServiceViewModel.ReservationDetail, platformRequestInput.RequestName, requestSubCategoryList,"");
            // The loader stops only after analytics, so it stays visible until just before the
            // result handling.
            DalvirenProgressIndicator.Instance.StopLoader();
            // A non-empty RegisteredRequestId means success. Otherwise ShowDuplicateError picks
            // the duplicate message, and a null output falls back to the generic error.
            if (submitRequestOutput != null)
            {
                if (!string.IsNullOrEmpty(submitRequestOutput.RegisteredRequestId))
                {
                    ShowSuccessDialog();
                }
                else
                {
                    if (submitRequestOutput.ShowDuplicateError)
                    {
                        ShowFailureDialog(true);
                    }
                    else
                    {
                        ShowFailureDialog(false);
                    }

                }
            }
            else
            {
                //Unexpected Error
                ShowFailureDialog(false);
            }
        }
       

        /// <summary>
        /// Shows no dialog itself. It notifies the listener first, then detaches the fragment.
        /// </summary>
        private void ShowSuccessDialog()
        {
            mCategorylistener.onSuccessSubmission();
            OnBackClicked();
        }

        /// <summary>
        /// With the flag set, the empty-request title is shown with a message looked up by the key
        /// "RequestDuplicateError". Without it, the generic error title and message are used.
        /// </summary>
        private void ShowFailureDialog(bool duplicateerrorFlag)
        {
            if (duplicateerrorFlag)
            {
                 failureDialog = new DalvirenSuccessDialog(Activity, langRequestService.Request_service_status_empty_request, ServiceViewModel.GetLanguageValueFrom("RequestDuplicateError"), OnFailureOkClik);
            }
            else
            {
                failureDialog = new DalvirenSuccessDialog(Activity, langRequestService.Unexpected_error_popup_title, langRequestService.Unexpected_error_popup_message, OnFailureOkClik);
            }
            // The dialog is sized to 80% of the screen width. For example, 1080 px gives 864 px,
            // with the height wrapping its content.
            int dialogwidth = (int)(Resources.DisplayMetrics.WidthPixels * 0.8);
            failureDialog.GetPopupDialog().Window.SetLayout(dialogwidth, ViewGroup.LayoutParams.WrapContent);
            failureDialog.ShowDialog();

        }
        /// <summary>
        /// Both failure cases leave the screen once the user confirms the dialog.
        /// </summary>
        private void OnFailureOkClik(object sender, EventArgs e)
        {
            if (failureDialog != null)
                failureDialog.HideDialog();
            OnBackClicked();
        }
        /// <summary>
        /// Does nothing when the fragment is no longer attached to an Activity. Detach tears down
        /// the view but leaves the fragment in the manager, and CommitAllowingStateLoss lets the
        /// commit proceed even after state has been saved, at the cost of possibly losing that
        /// change on restore.
        /// </summary>
        private void OnBackClicked()
        {
            if (Activity == null)
                return;
            FragmentTransaction tx = Activity.SupportFragmentManager.BeginTransaction();
            tx.Detach(this);
            tx.CommitAllowingStateLoss();
        }

    }
}
