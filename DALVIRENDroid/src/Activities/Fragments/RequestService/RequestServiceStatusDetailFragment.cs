/*
 * Shows a single past service request as a read-only screen. The constructor stores the request,
 * the view model and a language bundle. OnCreateView inflates the layout, subscribes to language
 * changes, logs the screen view and finds the views. It then fills the values from the request and
 * sets the labels from the view model's current language. The back button detaches the fragment,
 * and the labels are refreshed whenever the view model raises LanguageBundleChanged.
 */
using Android.OS;
using DALVIREN.Core.Helpers;
using DALVIREN.Droid.CustomRenderers;
using System;
using Android.Content;
using Android.Content.Res;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Models.Output;
using DALVIREN.Droid.PlatformHelper.DALVIRENAnalytics;
using View = Android.Views.View;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Core.ViewModels.RequestServiceModule;

namespace DALVIREN.Droid.Activities.Fragments.RequestService
{
    /// <summary>
    /// Read-only detail of one past request: created date, service date, notes, amount due and
    /// preferred currency.
    /// </summary>
    public class RequestServiceStatusDetailFragment : DalvirenBaseFragment
    {

        ImageView BackButton;
        DalvirenCustomTextView TopBarTitleView;

        DalvirenCustomTextView RequestCreatedLabel;
        DalvirenCustomTextView RequestCreatedValue;

        DalvirenCustomTextView ServiceDateLabel;
        DalvirenCustomTextView ServiceDateValue;

        DalvirenCustomTextView NotesLabel;
        DalvirenCustomTextView NotesValue;

        DalvirenCustomTextView AmountDueLabel;
        DalvirenCustomTextView AmountDueValue;

        DalvirenCustomTextView PrefCurrencyLabel;
        DalvirenCustomTextView PreffCurrencyValue;

        DalvirenCustomTextView PaymentInfoLabel;


        LinearLayout PrefCurrencyLayout;

        /// <summary>
        /// The only source of the displayed values. It lives only in this field and is not written
        /// to the saved-state bundle.
        /// </summary>
        private MemberServiceRequest SelectedMemberServiceRequest;

        private LangRequestService langRequestService;
        private RequestServiceViewModel requestServiceViewModel;
        /// <summary>
        /// Arguments are stored without null checks, so a null view model first fails in
        /// OnCreateView at the subscription.
        /// </summary>
        public RequestServiceStatusDetailFragment(RequestServiceViewModel requestServiceViewModel1, MemberServiceRequest memberServiceRequest, LangRequestService langRequestService1)
        {
            SelectedMemberServiceRequest = memberServiceRequest;
            langRequestService = langRequestService1;
            requestServiceViewModel = requestServiceViewModel1;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Inflates with a null parent, so the XML root's layout params are not applied against
            // the container.
            View view = inflater.Inflate(Resource.Layout.RequestService_StatusDetailLayout, null);
            // Subscribes on every OnCreateView without unsubscribing, like the sub-category
            // screen.
            requestServiceViewModel.LanguageBundleChanged += (obj) =>
            {
                SetCopyRightLanguage();
            };
            // Tracks the screen each time the view is created, for example again after the
            // fragment is re-attached.
            AdobeAnalytics.GetInstance().TrackScreen(AdobeAnalytics.ScreenNames.RequestServicesDetailLogger);
            InitializeViews(view);
            // Must follow InitializeViews, because it writes into the value views that
            // InitializeViews stores in fields.
            InitializeData();
            // Runs after InitializeViews because it writes into the label views found there.
            SetCopyRightLanguage();
            return view;
        }

        void InitializeViews(View view)
        {
            // FindViewById returns null for an id missing from this layout. InitializeData has no
            // try block, so a missing value view throws there. A missing label view only fails
            // inside SetCopyRightLanguage's catch.
            RequestCreatedLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.txtv_primary_left);
            RequestCreatedValue = view.FindViewById<DalvirenCustomTextView>(Resource.Id.txtv_primary_right);

            ServiceDateLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.request_service_bottom_values_item1_label);
            ServiceDateValue = view.FindViewById<DalvirenCustomTextView>(Resource.Id.request_service_bottom_values_item1_value);

            NotesLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.request_service_bottom_values_item2_label);
            NotesValue = view.FindViewById<DalvirenCustomTextView>(Resource.Id.request_service_bottom_values_item2_value);

            AmountDueLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.txtv_header_bottom_values_title_left);
            AmountDueValue = view.FindViewById<DalvirenCustomTextView>(Resource.Id.txtv_header_bottom_values_title_right);

            PrefCurrencyLayout = view.FindViewById<LinearLayout>(Resource.Id.request_service_pref_currency_layout);
            PrefCurrencyLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.request_service_pref_currency_item_label);
            PreffCurrencyValue = view.FindViewById<DalvirenCustomTextView>(Resource.Id.request_service_pref_currency_item_value);

            PaymentInfoLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.request_service_payment_text);

            TopBarTitleView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.txtv_sub_header_title);
            BackButton = view.FindViewById<ImageView>(Resource.Id.img_bar_return);
            BackButton.Clickable = true;
            // Detaches the fragment rather than removing it, so the instance stays in the fragment
            // manager. Uses Commit, which, unlike CommitAllowingStateLoss, throws if the activity
            // has already saved its state.
            BackButton.Click += delegate
            {
                FragmentTransaction fragmentTransaction = Activity.SupportFragmentManager.BeginTransaction();
                fragmentTransaction.Detach(this);
                fragmentTransaction.Commit();
            };
        }

        /// <summary>
        /// Refreshes only the static labels. Values set in InitializeData are not re-read when the
        /// language changes.
        /// </summary>
        public override void SetCopyRightLanguage()
        {
            try
            {
                // Reads the bundle from the view model each time rather than using the stored
                // field, so the LanguageBundleChanged callback picks up the new language.
                langRequestService = requestServiceViewModel.Language;
                RequestCreatedLabel.Text = langRequestService.Request_service_request_created;
                ServiceDateLabel.Text = langRequestService.Request_service_service_date;
                NotesLabel.Text = langRequestService.Request_service_laundry_pickup_filled_notes;
                AmountDueLabel.Text = langRequestService.Request_service_laundry_pickup_payment_summary_amount_due;
                PrefCurrencyLabel.Text = langRequestService.Request_service_preferred_currency;
                PaymentInfoLabel.Text = langRequestService.Request_service_laundry_pickup_payment_summary_payment_collected;
            }
            catch (Exception e)
            {
                // The labels keep their previous text if the language bundle or a view is null.
                CommonUtility.ReportLog(e, this.GetType()?.Name);
            }
        }


        private void InitializeData()
        {
            // The title is looked up from the category id once here. SetCopyRightLanguage does not
            // set it, so it keeps the old language after a switch.
            TopBarTitleView.Text = requestServiceViewModel.GetLanguageValueFrom(SelectedMemberServiceRequest.CategoryId);
            // ToUpper has no null guard, so a missing RequestedDisplayDate throws
            // NullReferenceException.
            RequestCreatedValue.Text = SelectedMemberServiceRequest.RequestedDisplayDate.ToUpper();

            // Empty service dates and empty notes show "-" rather than a blank value.
            ServiceDateValue.Text = (string.IsNullOrEmpty(SelectedMemberServiceRequest.RequestedEtaDisplayDate)) ? "-" : SelectedMemberServiceRequest.RequestedEtaDisplayDate;
            NotesValue.Text = string.IsNullOrEmpty(SelectedMemberServiceRequest.RequestNotes) ? "-" : SelectedMemberServiceRequest.RequestNotes;

            // Shown as supplied, without the "-" fallback used for the date and notes.
            AmountDueValue.Text = SelectedMemberServiceRequest.AmountDueDisplay;

            // The value is still assigned before the check, but "0" or an empty currency hides the
            // whole currency row.
            PreffCurrencyValue.Text = SelectedMemberServiceRequest.PreferedCurrency;
            // Equals is an exact ordinal string match, so "0" hides the row, while " 0" or "0.00"
            // leave it visible. The row is never set back to Visible in this code.
            if (string.IsNullOrEmpty(SelectedMemberServiceRequest.PreferedCurrency) || SelectedMemberServiceRequest.PreferedCurrency.Equals("0"))
            {
                PrefCurrencyLayout.Visibility = ViewStates.Gone;
            }

        }



    }
}
