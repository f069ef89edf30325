/*
 * Collects the details of a room service request for one category (laundry pickup, other, extra
 * bed or additional cleaning), fills a shared PlatformRequestInput and either submits it at once
 * or opens a charges confirmation screen. OnCreateView derives the selectable date window (from
 * view creation up to the reservation's check-out day) and then wires views, per-category
 * visibility, events and localized text, in that order. Date pickers and the notes field feed the
 * input fields and re-evaluate whether the Next button is enabled. After a successful submission
 * the listeners are notified and the screen navigates back, once more when built for a cleaning
 * sub-category.
 */
namespace DALVIREN.Droid.Activities.Fragments.RequestService {
	using System;
	using System.Linq;
	using Android.App;
	using Android.Graphics;
	using Android.Graphics.Drawables;
	using Android.Net;
	using Android.OS;
	using Android.Support.V4.App;
	using Android.Text;
	using Android.Text.Style;
	using Android.Views;
	using Android.Widget;
	using DALVIREN.Core.Helpers;
	using DALVIREN.Core.ViewModels.RequestServiceModule;
	using DALVIREN.Droid.Activities.Fragments.RetrieveReservation;
	using DALVIREN.Droid.CustomRenderers;
	using DALVIREN.Droid.LocalStorage;
	using DALVIREN.Droid.PlatformHelper.DALVIRENAnalytics;
	using Com.Dranebex.Smoothdaterangepicker.Date;
	using Java.Lang;
	using Java.Text;
	using Java.Util;
	using DALVIREN.Core.Models;
	using DALVIREN.Core.Models.CopyWrite;
	using DALVIREN.Core.Models.Inpute;
	using DALVIREN.Core.Models.Output;
	using DALVIREN.Core.Models.CopyWriteModels;

	/// <summary>
	/// Acts as its own date-range listener and as the ISuccessFragment handed to the confirmation
	/// screen, so success there returns through onSuccessSubmission.
	/// </summary>
	public class NoSubCategoryRequestServiceFragment : DalvirenBaseFragment, ICustomRangeDatePicker, ISuccessFragment, SmoothDateRangePickerFragment.IOnDateRangeSetListener {

		/// <summary>
		/// Its CategoryId is compared against the four category constants below to choose layouts,
		/// labels and the rule that enables Next.
		/// </summary>
		private ServiceRequest SelectedServiceRequest;
		private LinearLayout NotesLinearLayout, MultiDateLinearLayout , SingleDateLayout ;
		private RelativeLayout MultidateRelLayout;
		private ImageView BackButton;
		private DalvirenCustomTextView TopBarTitleView;
		/// <summary>
		/// Shared request object that the click handler fills; the view model and confirmation
		/// screen receive this same instance.
		/// </summary>
		private PlatformRequestInput platformRequestInput;
		private DalvirenCustomTextView SelectSingleDateLabel , NotesTextLabel , MutiDateLabel , SingleDateValue , MultidateValue;
		private DalvirenCustomEditText NotesTextValue;
		private DalvirenCustomButton NextButton;
		private DalvirenCustomTextView CleaningTextLabel , RequiredFieldlabel , SingleDateBottomLabel , MultidateBottomLabel , NotesBottonTextView;
		private RequestServiceViewModel ServiceViewModel;
		/// <summary>
		/// Guards SubmitButtonOnClick so a second tap before the awaited call returns sends
		/// nothing.
		/// </summary>
		private bool isSubmitting;
		/// <summary>
		/// SelectedSingleDate stays empty until a single date is picked, so a category without a
		/// date picker submits an empty ETA date.
		/// </summary>
		private string SelectedSingleDate = "" , LaundryConstant = "LPKUP" , OtherConstant ="OTHERS" , ExtraBedConstant = "EXBED" , CleaningConstant = "ADDCLEAN";

		/// <summary>
		/// Check-in and check-out of the extra bed range in dd-MMM-yyyy form; both stay empty until
		/// a range is chosen, which IsExtrabedDataFilled relies on.
		/// </summary>
		private string strCheckInformattedDate = "";

		private string strCheckoutformattedDate = "";

		private CurrentReservation SelectedCurrentReservation;

		private DalvirenSuccessDialog failureDialog;
		private LangRequestService langRequestService;
		private IUpdateRequestService UpdateRequestServiceListener;
		/// <summary>
		/// Lower bound for every picker, set to the moment the view is created.
		/// </summary>
		private Calendar CalenderMinDate;
		/// <summary>
		/// Upper bound for every picker: the reservation's check-out day, with the time of day
		/// taken from view creation.
		/// </summary>
		private Calendar CalenderCheckoutDate;

		private SubCategory CleaningSubCategory;
		private ISuccessFragment SubCateagorySuccessListener;
		/// <summary>
		/// True only when the cleaning sub-category constructor is used; success then triggers one
		/// extra back press.
		/// </summary>
		private bool AddCleanFlag = false;
		/// <summary>
		/// Used for categories without sub-categories; CleaningSubCategory stays null, so the
		/// additional cleaning branches, which read its name and id, need the other constructor.
		/// </summary>
		public NoSubCategoryRequestServiceFragment(ServiceRequest serviceRequest, RequestServiceViewModel serviceViewModel, PlatformRequestInput platformRequestInput1 , CurrentReservation currentReser , IUpdateRequestService listener) {
			this.SelectedServiceRequest = serviceRequest;
			this.platformRequestInput = platformRequestInput1;
			this.ServiceViewModel = serviceViewModel;
			this.SelectedCurrentReservation = currentReser;
			this.langRequestService = serviceViewModel.Language;
			this.UpdateRequestServiceListener = listener;
		}

		/// <summary>
		/// Used for the additional cleaning flow, carrying the chosen sub-category and a listener
		/// that is told about a successful submission.
		/// </summary>
		public NoSubCategoryRequestServiceFragment(ServiceRequest serviceRequest, RequestServiceViewModel serviceViewModel, PlatformRequestInput platformRequestInput1 , CurrentReservation currentReser , IUpdateRequestService listener , SubCategory cleaningSubCategory , ISuccessFragment successListener) {
			this.SelectedServiceRequest = serviceRequest;
			this.platformRequestInput = platformRequestInput1;
			this.ServiceViewModel = serviceViewModel;
			this.SelectedCurrentReservation = currentReser;
			this.langRequestService = serviceViewModel.Language;
			this.UpdateRequestServiceListener = listener;
			this.CleaningSubCategory = cleaningSubCategory;
			this.SubCateagorySuccessListener = successListener;
			AddCleanFlag = true;
		}

		public override void OnCreate(Bundle savedInstanceState) {
			base.OnCreate(savedInstanceState);
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) {
			// Inflated with a null root, so layout parameters of the root view are not taken from
			// the container.
			View view = inflater.Inflate(Resource.Layout.no_sub_cat_request_service_layout, null);
			// calendar

			CalenderMinDate = Calendar.GetInstance(Java.Util.Locale.Default);
			// Both calendars start at the current time; only the check-out calendar's date fields
			// are replaced below.
			CalenderCheckoutDate = Calendar.GetInstance(Java.Util.Locale.Default);

			DateTime outDate = CommonUtility.GetDateFromString(SelectedCurrentReservation.CheckOutDate);

			this.CalenderCheckoutDate.Set(CalendarField.Year, outDate.Year);
			this.CalenderCheckoutDate.Set(CalendarField.Date, outDate.Day);
			// Java Calendar months are zero-based, so a .NET month of 3 is stored as 2.
			this.CalenderCheckoutDate.Set(CalendarField.Month, (outDate.Month - 1));

			// Each language bundle change refreshes the cached strings and re-applies all labels.
			this.ServiceViewModel.LanguageBundleChanged += (obj) => {
				this.langRequestService = this.ServiceViewModel.Language;
				SetCopyRightLanguage();
			};

			// Order matters: the later steps read the views found here, and SetCopyRightLanguage
			// overwrites the button and label text set during initialization.
			InitializeViews(view);
			InitializeData();
			InitializeEvents();
			SetCopyRightLanguage();
			return view;
		}

		private void InitializeViews(View view) {
			this.NotesLinearLayout = view.FindViewById<LinearLayout>(Resource.Id.NotesLinearLayout);
			this.MultiDateLinearLayout = view.FindViewById<LinearLayout>(Resource.Id.MultiDateLinearLayout);
			this.SingleDateLayout = view.FindViewById<LinearLayout>(Resource.Id.SingleDateLLayout);
			this.SelectSingleDateLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.SelectSingleDateLabel);
			this.NotesTextLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.NotesTextLabel);
			this.MutiDateLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.MutiDateLabel);
			this.SingleDateValue = view.FindViewById<DalvirenCustomTextView>(Resource.Id.SingleDateValue);
			this.NotesTextValue = view.FindViewById<DalvirenCustomEditText>(Resource.Id.NotesTextValue);
			this.NextButton = view.FindViewById<DalvirenCustomButton>(Resource.Id.nextButton);
			this.MultidateValue = view.FindViewById<DalvirenCustomTextView>(Resource.Id.Multidate_DateValue);
			this.MultidateBottomLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.MultidateBottomLabel);
			this.MultidateRelLayout = view.FindViewById<RelativeLayout>(Resource.Id.multidate_rel_layout);
			this.NotesBottonTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.NotesBottonTextView);
			this.CleaningTextLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.cleaningBottomLabel);
			this.RequiredFieldlabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.required_field_label);
			this.SingleDateBottomLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.SingleDateBottomLabel);

			this.TopBarTitleView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.top_bar_title_view);

			// The title is the localized category text unless a cleaning sub-category was
			// supplied, in which case its name replaces it.
			this.TopBarTitleView.Text = this.ServiceViewModel.GetLanguageValueFrom(this.SelectedServiceRequest.CategoryId);

			if (CleaningSubCategory != null) {
				this.TopBarTitleView.Text = this.CleaningSubCategory.SubCategoryName;
			}

			this.BackButton = view.FindViewById<ImageView>(Resource.Id.btn_back);
			BackButton.Clickable = true;

			// Detaches this fragment from the support manager instead of popping the back stack.
			BackButton.Click += delegate {
				Android.Support.V4.App.FragmentTransaction fragmentTransaction = this.Activity.SupportFragmentManager.BeginTransaction();
				fragmentTransaction.Detach(this);
				fragmentTransaction.Commit();
			};

			// Next stays disabled until a category's required input is present; see
			// EnableNextButton and the range handlers.
			NextButton.Enabled = false;
			NextButton.Clickable = true;
			NextButton.Click += NextButton_Click;

			// Without a charges summary the button submits directly; with one it leads to the
			// confirmation screen, matching the branch in NextButton_Click.
			if(!platformRequestInput.CanShowChargesSummary){
				NextButton.Text = langRequestService.Request_service_submit;
			}
			else{
				NextButton.Text = langRequestService.Request_service_laundry_pickup_filled_next;
			}
		}

		/// <summary>
		/// Re-applies every language-dependent text. Optional labels are first hidden and then
		/// shown again only for the matching category, so repeated calls after a language change
		/// end in the same state. Any exception is logged, leaving the labels after the failing one
		/// unchanged.
		/// </summary>
		public override void SetCopyRightLanguage() {
			try {
				this.TopBarTitleView.Text = this.ServiceViewModel.GetLanguageValueFrom(this.SelectedServiceRequest.CategoryId);
				this.SelectSingleDateLabel.Text = langRequestService.Request_service_additional_cleaning_3_select_date;
				this.NotesTextLabel.Text = langRequestService.Request_service_laundry_pickup_filled_notes;
				this.MutiDateLabel.Text = langRequestService.Request_service_extra_bed_select_dates;
				this.RequiredFieldlabel.Text = langRequestService.Request_service_laundry_pickup_empty_required_fields;
				this.MultidateValue.Hint = langRequestService.Request_service_extra_bed_ddmmyy;
				this.SingleDateValue.Hint = langRequestService.Request_service_laundry_ddmmyy;
				this.SingleDateValue.ContentDescription = "Edit Date field ";

				this.CleaningTextLabel.Visibility = ViewStates.Gone;
				this.RequiredFieldlabel.Visibility = ViewStates.Gone;
				this.SingleDateBottomLabel.Visibility = ViewStates.Gone;
				this.MultidateBottomLabel.Text = langRequestService.Request_service_extra_bed_subjected_to_availability;

				if(!platformRequestInput.CanShowChargesSummary){
					this.NextButton.Text = langRequestService.Request_service_submit;
				}
				else{
					this.NextButton.Text = langRequestService.Request_service_laundry_pickup_filled_next;
				}

				//set label & bottom text according to categorie

				if (SelectedServiceRequest.CategoryId.Equals(ExtraBedConstant)) {
					this.SelectSingleDateLabel.Text = langRequestService.Request_service_extra_bed_select_dates;
					this.MultidateBottomLabel.Visibility = ViewStates.Visible;
				}
				else {
					this.MultidateBottomLabel.Visibility = ViewStates.Gone;
				}

				if (SelectedServiceRequest.CategoryId.Equals(LaundryConstant)) {
					this.RequiredFieldlabel.Visibility = ViewStates.Visible;
					this.NotesBottonTextView.Text = ServiceViewModel.GetLanguageValueFrom("LaundryChargesTitle");
					this.NotesTextValue.Hint = langRequestService.Request_service_laundry_pickup_empty_anything_we_need_to_know;
					// Builds the date label as the localized text followed by a separately
					// coloured asterisk marking it as required.
					SpannableStringBuilder builder1 = new SpannableStringBuilder();
					string requiredText = "*";
					SpannableString redSpannable = new SpannableString(requiredText);
					redSpannable.SetSpan(new ForegroundColorSpan(Color.ParseColor("#C10327")), 0, requiredText.Length, 0);
					builder1.Append(langRequestService.Request_service_additional_cleaning_3_select_date);
					builder1.Append(redSpannable);
					this.SelectSingleDateLabel.SetText(builder1, TextView.BufferType.Spannable);
				}
				else if (SelectedServiceRequest.CategoryId.Equals(OtherConstant)) {
					this.NotesTextValue.SetHintTextColor(Color.ParseColor("#696969"));
					this.NotesTextValue.Hint = langRequestService.Request_service_others_what_else_you_need;
					this.NotesBottonTextView.Text = ServiceViewModel.GetLanguageValueFrom("OthersAvilabilityMessage");
				}
				else if (SelectedServiceRequest.CategoryId.Equals(CleaningConstant)) {
					this.SingleDateBottomLabel.Visibility = ViewStates.Visible;
					this.SingleDateBottomLabel.Text = langRequestService.Request_service_additional_cleaning_2_subjected_to_availability;
					this.CleaningTextLabel.Visibility = ViewStates.Visible;
					// Looks up the cleaning category in the view model and shows the remarks of
					// the sub-category with the same name, or nothing when none matches.
					var currentServiceObj = this.ServiceViewModel?.RoomServices.Find(x => x.CategoryId == "ADDCLEAN");
					if (currentServiceObj != null) {
						var subCatServive = currentServiceObj.SubCategories.Find(x => x.SubCategoryName == CleaningSubCategory.SubCategoryName);
						this.CleaningTextLabel.Text = subCatServive?.Remarks ?? string.Empty;
					}
				}

			}
			catch (System.Exception exp) {
				DALVIRENLoger.Write(exp.StackTrace);
			}
		}

		/// <summary>
		/// Copies all form values into the shared input before branching, so both the direct submit
		/// and the confirmation path send the same data.
		/// </summary>
		private void NextButton_Click(object sender, EventArgs e) {
			SimpleDateFormat requestDateFormatter = new SimpleDateFormat("dd-MM-yyyy", LocalStorageUtility.CurrentLocacle);

			Calendar calendar = LocalStorageUtility.GlobalCalendar;
			// The request date is today's date from the global calendar in dd-MM-yyyy form, unlike
			// the dd-MMM-yyyy form used for ETA and range dates.
			string requestDate = requestDateFormatter.Format(calendar.Time);

			platformRequestInput.Notes = this.NotesTextValue.Text;
			platformRequestInput.RequestedEtaDate = this.SelectedSingleDate;
			platformRequestInput.RequestedDate = requestDate;

			platformRequestInput.StartDate = strCheckInformattedDate;
			platformRequestInput.EndDate = strCheckoutformattedDate;

			if(!platformRequestInput.CanShowChargesSummary){
				SubmitButtonOnClick();
				return;
			}

			// Charges are computed on the shared input before the confirmation screen is shown.
			this.ServiceViewModel.CalculateCharges(platformRequestInput);

			Android.Support.V4.App.FragmentTransaction fragmentTransaction = this.Activity.SupportFragmentManager.BeginTransaction();
			// This fragment is passed as the success listener, so a confirmed submission ends in
			// onSuccessSubmission.
			RequestSrrviceConfirmationFragment confirmationFragment = new RequestSrrviceConfirmationFragment(platformRequestInput, this.ServiceViewModel, this);
			fragmentTransaction.Add(Resource.Id.fragment_container, confirmationFragment);
			fragmentTransaction.SetTransition(4097);
			// Added on top of this fragment and kept on the back stack, so back returns to this
			// form with its entries intact.
			fragmentTransaction.AddToBackStack(null);
			fragmentTransaction.CommitAllowingStateLoss();
		}

		/// <summary>
		/// An async void handler. The progress indicator is stopped before the result is checked,
		/// so it is dismissed on both success and failure. An exception from the awaited call is
		/// not caught here. Further taps are ignored until the request returns.
		/// </summary>
		private async void SubmitButtonOnClick() {
			if (isSubmitting) {
				return;
			}
			isSubmitting = true;
			DalvirenProgressIndicator.Instance.ShowProgressIndicator(this.Activity, true);

			SubmitRequestOutput submitRequestOutput = await this.ServiceViewModel.SubmitMemberServiceRequests( platformRequestInput);

			// Stopping the loader and clearing the guard happen before the result is inspected, so
			// every outcome re-enables submitting.
			DalvirenProgressIndicator.Instance.StopLoader(); 
			isSubmitting = false;
			if (submitRequestOutput != null) {

				// A non-empty registered id is the only success signal; a result without one leads
				// to a failure dialog.
				if (!string.IsNullOrEmpty(submitRequestOutput.RegisteredRequestId)) {

					// Analytics are recorded only for successful submissions.
					GuestAnalytics.GetAnalyticsInstance().TrackInAppServices("Request Service", -1, SelectedCurrentReservation, platformRequestInput.RequestName, platformRequestInput.Notes, "");

					ShowSuccessDialog();
				}
				else {
					// The duplicate flag chooses the dedicated duplicate message; any other
					// failure gets the generic error text.
					if (submitRequestOutput.ShowDuplicateError) {
						ShowFailureDialog(duplicateerrorFlag: true);
					}
					else {
						ShowFailureDialog(duplicateerrorFlag: false);
					}
				}
			}
			else {
				ShowFailureDialog(duplicateerrorFlag: false);
			}

		}
		/// <summary>
		/// Shows no dialog: it tells the status listener to refresh and navigates back, twice in
		/// the cleaning sub-category flow.
		/// </summary>
		private void ShowSuccessDialog() {
			if (this.UpdateRequestServiceListener != null) {
				this.UpdateRequestServiceListener.UpdateRequestServiceStatus();
			}
			this.OnBackClicked();
			if (AddCleanFlag) {
				this.Activity.OnBackPressed();
			}
		}
		/// <summary>
		/// Keeps the dialog in a field so the OK handler can hide the same instance.
		/// </summary>
		private void ShowFailureDialog(bool duplicateerrorFlag) {

			if (duplicateerrorFlag) {
				this.failureDialog = new DalvirenSuccessDialog(this.Activity, langRequestService.Request_service_status_empty_request, this.ServiceViewModel.GetLanguageValueFrom("RequestDuplicateError"), OnFailureOkClik);
			}
			else {
				this.failureDialog = new DalvirenSuccessDialog(this.Activity, langRequestService.Unexpected_error_popup_title, langRequestService.Unexpected_error_popup_message, OnFailureOkClik);
			}
			// The dialog takes 80% of the screen width; its height follows the content.
			var width = (int)(this.Resources.DisplayMetrics.WidthPixels * 0.80);
			this.failureDialog.GetPopupDialog().Window.SetLayout(width, ViewGroup.LayoutParams.WrapContent);
			this.failureDialog.ShowDialog();
		}
		private void OnBackClicked() {
			this.Activity.OnBackPressed();
		}
		/// <summary>
		/// Dismissing a failure also leaves this screen.
		/// </summary>
		private void OnFailureOkClik(object sender, EventArgs e) {
			if (this.failureDialog != null) {
				this.failureDialog.HideDialog();
			}
			this.OnBackClicked();
		}

		/// <summary>
		/// Chooses which input sections are visible per category: laundry keeps the single date and
		/// notes, others keeps only notes, extra bed keeps only the date range and cleaning keeps
		/// only the single date. Other category ids leave the inflated layout unchanged.
		/// </summary>
		private void InitializeData() {
			if (SelectedServiceRequest.CategoryId.Equals(LaundryConstant)) {
				MultiDateLinearLayout.Visibility = ViewStates.Gone;
			}
			else if (SelectedServiceRequest.CategoryId.Equals(OtherConstant)) {
				MultiDateLinearLayout.Visibility = ViewStates.Gone;
				SingleDateLayout.Visibility = ViewStates.Gone;
			}
			else if (SelectedServiceRequest.CategoryId.Equals(ExtraBedConstant)) {
				NotesLinearLayout.Visibility = ViewStates.Gone;
				SingleDateLayout.Visibility = ViewStates.Gone;
				this.MultidateBottomLabel.Visibility = ViewStates.Visible;
				this.MultiDateLinearLayout.Visibility = ViewStates.Visible;
				this.MultidateBottomLabel.Text = langRequestService.Request_service_extra_bed_subjected_to_availability;
			}
			else if (SelectedServiceRequest.CategoryId.Equals(CleaningConstant)) {
				MultiDateLinearLayout.Visibility = ViewStates.Gone;
				SingleDateLayout.Visibility = ViewStates.Visible;
				NotesLinearLayout.Visibility = ViewStates.Gone;
			}
		}
		/// <summary>
		/// Enables Next from the category's required input: a single date for laundry and cleaning,
		/// non-empty notes for others, and both range ends for extra bed.
		/// </summary>
		private void EnableNextButton() {
			//Check textVal for each field
			if (SelectedServiceRequest.CategoryId.Equals(LaundryConstant)) {
				if (IsLaundyDataFilled()) {
					NextButton.Enabled = true;
				}
				else {
					NextButton.Enabled = false;
				}
			}
			else if (SelectedServiceRequest.CategoryId.Equals(OtherConstant)) {
				if (IsOthersDataFilled()) {
					NextButton.Enabled = true;
				}
				else {
					NextButton.Enabled = false;
				}
			}
			else if (SelectedServiceRequest.CategoryId.Equals(ExtraBedConstant)) {
				if (IsExtrabedDataFilled()) {
					NextButton.Enabled = true;
				}
				else {
					NextButton.Enabled = false;
				}
			}
			else if (SelectedServiceRequest.CategoryId.Equals(CleaningConstant)) {
				if (IsLaundyDataFilled()) {
					// For cleaning, the sub-category entry in the input whose id matches the
					// chosen one gets quantity "1".
					var requestSubCat = platformRequestInput.SubCategories.FirstOrDefault(requestSub => requestSub.SubCategoryId.Equals(CleaningSubCategory.SubCategoryId));
					if(requestSubCat != null){
						requestSubCat.Quantity = 1.ToString() ?? "";
					}
					NextButton.Enabled = true;
				}
				else {
					NextButton.Enabled = false;
				}
			}
		}

		/// <summary>
		/// Checks the displayed date text, which is set only by OnDateSet.
		/// </summary>
		private bool IsLaundyDataFilled() {
			if (string.IsNullOrEmpty(SingleDateValue.Text)) {
				return false;
			}
			return true;
		}
		private bool IsOthersDataFilled() {
			if (string.IsNullOrEmpty(this.NotesTextValue.Text)) {
				return false;
			}
			return true;
		}
		private bool IsExtrabedDataFilled() {
			if (string.IsNullOrEmpty(this.strCheckInformattedDate) || string.IsNullOrEmpty(this.strCheckoutformattedDate)) {
				return false;
			}
			return true;
		}
		/// <summary>
		/// Wires the single date picker, notes changes and the range picker.
		/// </summary>
		private void InitializeEvents() {

			this.SingleDateValue.Clickable = true;
			this.SingleDateValue.Hint = this.langRequestService.Request_service_laundry_ddmmyy;
			this.SingleDateValue.ContentDescription = "Edit Date field ";
			this.SingleDateValue.Click += delegate {
				string currLocale = CopyWriteHelper.Instance().CurrentLanguage;
				DatePickerDialog datePickerDialog = new DatePickerDialog(this.Activity, Resource.Style.DatePickerTheme);
				datePickerDialog.DateSet += OnDateSet;

				// The picker opens only when the check-out bound is not earlier than the minimum;
				// otherwise the tap has no effect.
				if (this.CalenderCheckoutDate.TimeInMillis >= this.CalenderMinDate.TimeInMillis) {
					Calendar calendar = LocalStorageUtility.GlobalCalendar;
					datePickerDialog.DatePicker.MinDate = this.CalenderMinDate.TimeInMillis;
					datePickerDialog.DatePicker.MaxDate = this.CalenderCheckoutDate.TimeInMillis;
					datePickerDialog.Show();
				}

			};

			// Each edit of the notes re-evaluates Next, which is what enables it for the others
			// category.
			this.NotesTextValue.TextChanged += (a, param) => {
				this.EnableNextButton();
			};

			this.MultidateRelLayout.Clickable = true;
			this.MultidateRelLayout.Click += delegate {
				this.ShowSmoothDateRangePicker();
			};
		}
		/// <summary>
		/// The range picker uses the same bounds and the same guard as the single date picker.
		/// </summary>
		private void ShowSmoothDateRangePicker() {

			SmoothDateRangePickerFragment smoothDateRangePickerFragment = SmoothDateRangePickerFragment.NewInstance(this); // this the listener

			if (this.CalenderCheckoutDate.TimeInMillis >= this.CalenderMinDate.TimeInMillis) {
				smoothDateRangePickerFragment.MinDate = this.CalenderMinDate;
				smoothDateRangePickerFragment.MaxDate = this.CalenderCheckoutDate;
				int accentColor = new Color(this.Activity.GetColor(Resource.Color.lightMaroonColor));
				smoothDateRangePickerFragment.AccentColor = accentColor; // custom accent color

				smoothDateRangePickerFragment.SetThemeDark(false);
				// Shown through the activity's framework FragmentManager rather than the support
				// manager used for the other screens.
				smoothDateRangePickerFragment.Show(this.Activity.FragmentManager, "DatePickerDialog");
			}
		}
		private void OnDateSet(object sender, DatePickerDialog.DateSetEventArgs e) {
			SimpleDateFormat dateFormatter = new SimpleDateFormat("dd/MM/yyyy", LocalStorageUtility.CurrentLocacle);
			SimpleDateFormat informattedDateFormatter = new SimpleDateFormat("dd-MMM-yyyy", LocalStorageUtility.CurrentLocacle);

			// DatePicker months are zero-based, matching what Calendar.Set expects, so no
			// adjustment is needed.
			DatePicker datePicker = (DatePicker)sender;
			int year = datePicker.Year;
			int month = datePicker.Month;
			int day = datePicker.DayOfMonth;

			Calendar calendar = Calendar.GetInstance(Locale.Default);
			calendar.Set(year, month, day);

			// The same day is formatted twice: dd/MM/yyyy for display and dd-MMM-yyyy for the
			// request, e.g. day 5 in month index 2 shows as 05/03/yyyy.
			string strDate = dateFormatter.Format(calendar.Time);
			string strInformatDate = informattedDateFormatter.Format(calendar.Time);

			SingleDateValue.Text = strDate.ToString();

			// This value becomes RequestedEtaDate when Next is tapped.
			this.SelectedSingleDate = strInformatDate.ToString();

			EnableNextButton();
		}

		/// <summary>
		/// Callback for a custom range picker; it reuses the same update path as a picker result.
		/// </summary>
		public void UpdateDateRange(Calendar checkindate, Calendar checkoutDate) {
			this.UpdateDateUi(checkindate, checkoutDate);
		}

		/// <summary>
		/// Stores both range ends for the request, shows them as "start - end" and enables Next
		/// only when the range lies inside the allowed window.
		/// </summary>
		private void UpdateDateUi(Calendar checkindate, Calendar checkoutDate) {
			SimpleDateFormat dateFormatter = new SimpleDateFormat("dd/MM/yyyy", LocalStorageUtility.CurrentLocacle);
			SimpleDateFormat informattedDateFormatter = new SimpleDateFormat("dd-MMM-yyyy", LocalStorageUtility.CurrentLocacle);

			// Check in

			string strCheckIn = dateFormatter.Format(checkindate.Time);
			this.strCheckInformattedDate = informattedDateFormatter.Format(checkindate.Time);

			// Check out
			string strCheckout = dateFormatter.Format(checkoutDate.Time);
			this.strCheckoutformattedDate = informattedDateFormatter.Format(checkoutDate.Time);

			string strOut = strCheckout.ToString();
			string strIn = strCheckIn.ToString();

			this.MultidateValue.Text = strIn + " - " + strOut;

			try {
				// Formatting and re-parsing with a date-only pattern drops the time of day, so the
				// comparisons below work on whole days.
				Date dateIn = dateFormatter.Parse(strIn);
				Date dateOut = dateFormatter.Parse(strOut);


				Date dateMin = dateFormatter.Parse(dateFormatter.Format(this.CalenderMinDate.Time));
				Date dateCheckout = dateFormatter.Parse(dateFormatter.Format(this.CalenderCheckoutDate.Time));


				// Both ends are inclusive: a range starting on the minimum day and ending on the
				// check-out day is accepted.
				if ((dateIn.After(dateMin) || dateIn.CompareTo(dateMin) == 0) && (dateOut.Before(dateCheckout) || dateOut.CompareTo(dateCheckout) == 0)) {
					this.NextButton.Enabled = true;
				}
				else {
					if (dateIn.CompareTo(dateMin) == 0 && dateOut.CompareTo(dateCheckout) == 0) {
						this.NextButton.Enabled = true;
					}
					else {
						this.NextButton.Enabled = false;
					}
				}
			}
			catch (System.Exception exp) {
				// A parse failure is logged and Next keeps its previous state.
				DALVIRENLoger.Write(exp.Message);
			}
		}

		/// <summary>
		/// Called after the confirmation screen succeeds. It forwards success to the sub-category
		/// listener first, refreshes the request status and then navigates back, once more when
		/// AddCleanFlag is set.
		/// </summary>
		public void onSuccessSubmission() {
			if (this.SubCateagorySuccessListener != null) {
				this.SubCateagorySuccessListener.onSuccessSubmission();
			}
			if (this.UpdateRequestServiceListener != null) {
				this.UpdateRequestServiceListener.UpdateRequestServiceStatus();
			}
			this.OnBackClicked();
			if (AddCleanFlag) {
				this.Activity.OnBackPressed();
			}
		}
		/// <summary>
		/// Receives the range chosen in ShowSmoothDateRangePicker and applies the same storing,
		/// display and window check as UpdateDateUi.
		/// </summary>
		public void OnDateRangeSet(SmoothDateRangePickerFragment p0, int yearStart, int monthStart, int dayStart, int yearEnd, int monthEnd, int dayEnd) {

			// Each calendar starts at the current time and only its date fields are replaced, so
			// the time of day is dropped later by the date-only parse.
			Calendar checkinDate = Calendar.Instance;
			checkinDate.Set(CalendarField.Year, yearStart);
			checkinDate.Set(CalendarField.Month, monthStart);
			checkinDate.Set(CalendarField.Date, dayStart);

			Calendar checkoutDate = Calendar.Instance;
			checkoutDate.Set(CalendarField.Year, yearEnd);
			checkoutDate.Set(CalendarField.Month, monthEnd);
			checkoutDate.Set(CalendarField.Date, dayEnd);

			SimpleDateFormat dateFormatter = new SimpleDateFormat("dd/MM/yyyy", LocalStorageUtility.CurrentLocacle);
			SimpleDateFormat informattedDateFormatter = new SimpleDateFormat("dd-MMM-yyyy", LocalStorageUtility.CurrentLocacle);

			// Check in

			string strCheckIn = dateFormatter.Format(checkinDate.Time);
			this.strCheckInformattedDate = informattedDateFormatter.Format(checkinDate.Time);

			// Check out
			string strCheckout = dateFormatter.Format(checkoutDate.Time);
			this.strCheckoutformattedDate = informattedDateFormatter.Format(checkoutDate.Time);

			string strOut = strCheckout.ToString();
			string strIn = strCheckIn.ToString();

			this.MultidateValue.Text = strIn + " - " + strOut;

			try {

				Date dateIn = dateFormatter.Parse(strIn);
				Date dateOut = dateFormatter.Parse(strOut);

				Date dateMin = dateFormatter.Parse(dateFormatter.Format(this.CalenderMinDate.Time));
				Date dateMax = dateFormatter.Parse(dateFormatter.Format(this.CalenderCheckoutDate.Time));


				// Inclusive on both ends; any day outside the minimum to check-out window disables
				// Next.
				if ((dateIn.After(dateMin) || dateIn.CompareTo(dateMin) == 0) && (dateOut.Before(dateMax) || dateOut.CompareTo(dateMax) == 0)) {
					this.NextButton.Enabled = true;
				}
				else {
					if (dateIn.CompareTo(dateMin) == 0 && dateOut.CompareTo(dateMax) == 0) {
						this.NextButton.Enabled = true;
					}
					else {
						this.NextButton.Enabled = false;
					}
				}
			}
			catch (System.Exception exp) {
				// A parse failure is logged and Next keeps its previous state.
				DALVIRENLoger.Write(exp.Message);
			}
		}
	}
}
