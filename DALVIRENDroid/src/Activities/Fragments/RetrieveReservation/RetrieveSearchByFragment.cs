/*
 * Lets a guest look up a reservation by first name, stay dates and property, with the last name
 * taken from the stored profile. Input arrives three ways: typing in the first-name field through
 * the text-watcher callbacks, a date range picker through OnDateRangeSet, and a property picker
 * screen returning through OnActivityResult. Each way re-runs ValidateInput to enable or disable
 * the Find button. Pressing Find opens a result screen with the collected values; if that screen
 * reports "ConfirmAdded", the host activity is finished with the same message. All analytics
 * events share one eventId generated when the view is created.
 */
using Calendar = Java.Util.Calendar;
using System;
using System.Globalization;
using Android.App;
using Android.Content;
using Android.Widget;
using Android.OS;
using Android.Support.V4.App;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Views.InputMethods;
using DALVIREN.Core.Models;
using DALVIREN.Core.Configurations;
using DALVIREN.Droid.PlatformHelper.DALVIRENAnalytics;
using Fragment = Android.Support.V4.App.Fragment;
using Newtonsoft.Json;
using DALVIREN.Core.Helpers;
using Android.Graphics;
using Java.Util;
using DALVIREN.Droid.LocalStorage;
using DALVIREN.Core.ViewModels.ReservationModule;
using DALVIREN.Core.Models.CopyWrite;
using Com.Dranebex.Smoothdaterangepicker.Date;
using DALVIREN.Droid.CustomRenderers;
using DALVIREN.Core.Models.Output;
using Android.Icu.Text;

namespace DALVIREN.Droid.Activities.Fragments.RetrieveReservation
{
    public class RetrieveSearchByFragment : Android.Support.V4.App.Fragment, Android.Text.ITextWatcher, ICustomRangeDatePicker, SmoothDateRangePickerFragment.IOnDateRangeSetListener
    {
        /// <summary>
        /// Request code for the property picker screen, matched in OnActivityResult.
        /// </summary>
        const int Select_Property_Filter_Item = 700;
        /// <summary>
        /// Request code for the search result screen, matched in OnActivityResult.
        /// </summary>
        const int Retrieve_Reservation_Error_Screen = 300;
        string eventId = "";
        /// <summary>
        /// Machine format used for the dates passed to the result screen and written into the email
        /// body.
        /// </summary>
        const string dateFormatFrom = "yyyy-MM-dd";
        /// <summary>
        /// Display format shown in the date field.
        /// </summary>
        const string dateFormatTo = "dd/MM/yyyy";
        DalvirenCustomTextView PropertyValueText;
        DalvirenCustomEditText FirstNameEt;
        DalvirenCustomEditText LastNameEt;
        DalvirenCustomButton SearchButton;
        DalvirenCustomTextView FirstnameTextLabel;
        DalvirenCustomTextView LastNameTextLabel;
        DalvirenCustomTextView DateLabel;
        DalvirenCustomTextView Propertylabel;
        DalvirenCustomTextView ReservationTitleLabel;
        DalvirenCustomTextView ReservationInfoLabel;
        DalvirenCustomTextView indicatefieldlabel;
        DalvirenCustomTextView UnableTofindLabel;
        DalvirenCustomTextView UnableTofindDetailLabel;
        DalvirenCustomTextView SendEmailTextView;
        DalvirenCustomTextView CheckIndateEt;
        /// <summary>
        /// Check-in and check-out dates in yyyy-MM-dd form. Both stay null until a range is picked.
        /// </summary>
        string CheckIndateStr;
        string CheckoutDateStr;
        /// <summary>
        /// The property chosen in the picker. It is set in the same step as PropertyValueText's
        /// text, so a non-empty property field means this value is set.
        /// </summary>
        Property SearchproperyItem;
        LocalStorageUtility localStorage;
        LangReservation langReservation;
        RetrieveReservationViewModel retrieveReservationView;
        ReservationDetails reservationDetails;
        /// <summary>
        /// Millisecond timestamps parsed back from the machine-format strings in UpdateDateUi.
        /// </summary>
        long CheckInDateValue;
        long CheckOutDateValue;
        RelativeLayout DateLabelBackground;
        /// <summary>
        /// Makes the "started" analytics event fire only on the first text change.
        /// </summary>
        bool isFormEditing = false;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }



        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.fragment_retrieve_reservation_by_name, null);
            // Language strings are loaded before SetCopyRightLanguage writes them into the views.
            langReservation = (LangReservation)DALVIRENApplication.Current.LanguageHelper.getLanguageData(new LangReservation());
            localStorage = LocalStorageUtility.GetInstance();
            // A new id is generated each time the view is created, tying together the loaded,
            // started and submitted events of one form session.
            eventId = DALVIRENAnalyticsEventConstant.GetAnalyticsInstance().GenerateSerialNumber();
            this.InitializeView(view);
            InitializeData();
            // Runs after InitializeView because every localized string targets a view bound there.
            SetCopyRightLanguage();
            return view;
        }

        void InitializeView(View view)
        {

            PropertyValueText = view.FindViewById<DalvirenCustomTextView>(Resource.Id.txt_value_property);
            SearchButton = view.FindViewById<DalvirenCustomButton>(Resource.Id.btn_find_reservation);
            FirstnameTextLabel = view.FindViewById<Droid.CustomRenderers.DalvirenCustomTextView>(Resource.Id.txt_name_first);
            LastNameTextLabel = view.FindViewById<Droid.CustomRenderers.DalvirenCustomTextView>(Resource.Id.txt_last_name);
            DateLabel = view.FindViewById<Droid.CustomRenderers.DalvirenCustomTextView>(Resource.Id.txt_name_date);
            Propertylabel = view.FindViewById<Droid.CustomRenderers.DalvirenCustomTextView>(Resource.Id.txt_name_property);
            ReservationTitleLabel = view.FindViewById<Droid.CustomRenderers.DalvirenCustomTextView>(Resource.Id.txt_reservation_title);
            ReservationInfoLabel = view.FindViewById<Droid.CustomRenderers.DalvirenCustomTextView>(Resource.Id.txt_reservation_info);
            indicatefieldlabel = view.FindViewById<Droid.CustomRenderers.DalvirenCustomTextView>(Resource.Id.txt_fields_are_required);
            UnableTofindLabel = view.FindViewById<Droid.CustomRenderers.DalvirenCustomTextView>(Resource.Id.txt_to_pms_title);
            UnableTofindDetailLabel = view.FindViewById<Droid.CustomRenderers.DalvirenCustomTextView>(Resource.Id.txt_to_pms_info);
            SendEmailTextView = view.FindViewById<Droid.CustomRenderers.DalvirenCustomTextView>(Resource.Id.send_email);

            FirstNameEt = view.FindViewById<DalvirenCustomEditText>(Resource.Id.txt_value_first);
            LastNameEt = view.FindViewById<DalvirenCustomEditText>(Resource.Id.txt_value_last);
            CheckIndateEt = view.FindViewById<DalvirenCustomTextView>(Resource.Id.txt_value_date);
            // A placeholder hint, replaced by the localized hint in SetCopyRightLanguage.
            CheckIndateEt.Hint = "DD/MM/YYYY - DD/MM/YYYY";
            DateLabelBackground = view.FindViewById<RelativeLayout>(Resource.Id.ll_names);
            // Starts disabled until ValidateInput passes.
            SearchButton.Enabled = false;
        }

        void SetCopyRightLanguage() {

            SearchButton.Text = langReservation.Retrive_reservation_name_find_reservation;
            FirstNameEt.Hint = langReservation.Upcoming_and_past_reservation_empty_past_reservation_detailed_view_first_name;
            FirstnameTextLabel.SetText(GetSpannableString(langReservation.Retrive_reservation_name_first_name), TextView.BufferType.Spannable);
            LastNameEt.Hint = langReservation.Upcoming_and_past_reservation_empty_past_reservation_detailed_view_last_name;
            LastNameTextLabel.SetText(GetSpannableString(langReservation.Retrive_reservation_name_last_name), TextView.BufferType.Spannable);
            DateLabel.SetText(GetSpannableString(langReservation.Retrive_reservation_name_date),TextView.BufferType.Spannable);
            Propertylabel.SetText(GetSpannableString(langReservation.Retrive_reservation_name_property_name), TextView.BufferType.Spannable);
            ReservationTitleLabel.Text = langReservation.Retrive_reservation_name_reservation_info;
            ReservationInfoLabel.Text = langReservation.Retrive_reservation_reservation_add_reservation_to_app;
            indicatefieldlabel.Text = langReservation.Retrive_reservation_name_required_fields;
            UnableTofindLabel.Text = langReservation.Retrive_reservation_name_still_unable_to_find_reservation_title;
            UnableTofindDetailLabel.Text = langReservation.Retrieve_reservation_send_email_to_person_description;
            SendEmailTextView.Text = langReservation.Retrieve_reservation_send_request_via_email;
            PropertyValueText.Hint = langReservation.Retrive_reservation_name_property_name;
            CheckIndateEt.Hint = langReservation.Retrive_reservation_reservation_ddmmyy;



        }

        /// <summary>
        /// Returns a copy of the label with only its last character colored, using a span from
        /// index Length - 1 to Length. For a 5-character label the span covers index 4 to 5.
        /// </summary>
        SpannableString GetSpannableString(string input) {


            SpannableStringBuilder stringBuilder = new SpannableStringBuilder();
            SpannableString spannableString = new SpannableString(input);
            spannableString.SetSpan(new ForegroundColorSpan(Android.Graphics.Color.ParseColor("#C10327")), input.Length - 1, input.Length, 0);
            stringBuilder.Append(spannableString);
            return spannableString;
        }

       
        void InitializeData()
        {
            LastNameEt.Enabled = false;
            // The last name comes from the stored profile and cannot be edited, which is why
            // ValidateInput does not check it.
            LastNameEt.Text = localStorage.GetuserProfile().lastName;
            PropertyValueText.Clickable = true;
            PropertyValueText.Click += PropertyValueText_Click;
            SearchButton.Clickable = true;
            SearchButton.Click += SearchButton_Click;
            // Only the first-name field has a watcher; date and property changes re-validate in
            // their own handlers.
            FirstNameEt.AddTextChangedListener(this);
            CheckIndateEt.Clickable = true;
            CheckIndateEt.Click += (object sender, EventArgs e) => {
                ShowSmoothDateRangePicker();
            };
            SendEmailTextView.Clickable = true;
            SendEmailTextView.Click += (object sender, EventArgs e) => {
                OpenEmailComposer();
            };
        }

      
        /// <summary>
        /// Opens the range picker with this fragment as the listener; the chosen range arrives in
        /// OnDateRangeSet.
        /// </summary>
        void ShowSmoothDateRangePicker()
        {
            string currLanguage = CopyWriteHelper.Instance().CurrentLanguage;
            SmoothDateRangePickerFragment smoothDateRangePickerFragment;
            // For "chinese" or "zh" in any letter case, the JVM default locale and the activity's
            // configuration are switched to Chinese before the picker is created. The default
            // locale change stays in effect after the picker closes.
            if (currLanguage.ToLower().Equals("chinese") || currLanguage.ToLower().Equals("zh") )
            {
                Java.Util.Locale.Default = Java.Util.Locale.Chinese;
                var config = Activity.Resources.Configuration;
                config.SetLocale(Java.Util.Locale.Chinese);
                smoothDateRangePickerFragment = SmoothDateRangePickerFragment.NewInstance(this);
            }
            else {
                 smoothDateRangePickerFragment = SmoothDateRangePickerFragment.NewInstance(this);
            }
            // The accent color is read from app resources so the picker matches the app's primary
            // color.
            smoothDateRangePickerFragment.AccentColor = new Android.Graphics.Color(Activity.GetColor(Resource.Color.primarycolor));
            smoothDateRangePickerFragment.SetThemeDark(false);
            // Shown through the activity's framework FragmentManager, not the support manager that
            // hosts this fragment.
            smoothDateRangePickerFragment.Show((Activity).FragmentManager, "DatePickerDialog");

        }

       

        /// <summary>
        /// Builds a send intent whose subject and body come from the language data. The body
        /// receives the machine-format dates and the property name, with nulls replaced by empty
        /// strings so an incomplete form still produces a message.
        /// </summary>
        void OpenEmailComposer()
        {
            DALVIREN.Core.Helpers.DALVIRENLoger.Write("Send email");

            var email = new Intent(Intent.ActionSend);
            // The rfc822 type limits the chooser to apps that handle email messages.
            email.SetType("message/rfc822");

            email.PutExtra(Android.Content.Intent.ExtraSubject, langReservation.Retrieve_Reservation_send_email_subject);
            var bodyText = langReservation.GetRetrieveReservationEmailBody(CheckIndateStr == null ? "" : (CheckIndateStr), CheckoutDateStr == null ? "" : CheckoutDateStr, PropertyValueText.Text == null ? "" : PropertyValueText.Text);
            email.PutExtra(Android.Content.Intent.ExtraText, bodyText);
            try
            {
                // The chooser lets the user pick a mail app each time the intent is sent.
                Activity.StartActivity(Intent.CreateChooser(email, "Send mail..."));
                DALVIREN.Core.Helpers.DALVIRENLoger.Write("Finished sending email...");
            }
            catch (Android.Content.ActivityNotFoundException ex)
            {
                // If no app can take the intent, the failure is only logged and the form stays as
                // it is.
                DALVIREN.Core.Helpers.DALVIRENLoger.Write(ex.StackTrace);
            }
        }

        void EnableFindButton(bool enabled) {
            SearchButton.Enabled = enabled;
        }

        /// <summary>
        /// Returns true only when the trimmed first name, the date range text and the property text
        /// are all non-empty. A first name made only of spaces fails; the other two fields are
        /// checked without trimming.
        /// </summary>
        bool ValidateInput()
        {
            if (FirstNameEt.Text == null || FirstNameEt.Text.Trim().Length == 0)
            {
                return false;
            }
            if (CheckIndateEt.Text == null || CheckIndateEt.Text.Length == 0)
            {
                return false;
            }
            if (PropertyValueText.Text == null || PropertyValueText.Text.Length == 0)
            {
                return false;
            }
            return true;
        }

        public void AfterTextChanged(IEditable s)
        {
            if (!isFormEditing)
            {
                // Flipping the flag means this event is sent once per fragment instance.
                GuestAnalytics.GetAnalyticsInstance().TrackCTAForm("started", "search", "retrieve reservation by name", -1, null, -1, "", eventId, null);
                isFormEditing = !isFormEditing;
            }
           
        }

        public void BeforeTextChanged(Java.Lang.ICharSequence s, int start, int count, int after)
        {
           
        }

        public void OnTextChanged(Java.Lang.ICharSequence s, int start, int before, int count)
        {
            // Runs on every keystroke in the first-name field, so clearing the field disables Find
            // immediately.
            this.EnableFindButton(ValidateInput());
        }
        void SearchButton_Click(object sender, EventArgs e)
        {
            // The keyboard is hidden before the result screen opens.
            HideSoftKeyboard();
            GuestAnalytics.GetAnalyticsInstance().TrackCTAForm("submitted", "search", "retrieve reservation by name", -1, null, -1, "", eventId, null);
            CallResponseActivity();
        }

        /// <summary>
        /// Passes the dates in yyyy-MM-dd form, both names and the property's hotel code.
        /// SearchproperyItem is non-null here because Find is enabled only after a property has
        /// been picked.
        /// </summary>
        void CallResponseActivity()
        {
            var tagIntent = new Intent(Activity, typeof(RetrieveReservationResponseActivity));          
            tagIntent.PutExtra("CheckInDate", this.CheckIndateStr);
            tagIntent.PutExtra("CheckoutDate", this.CheckoutDateStr);
            tagIntent.PutExtra("FirstName", this.FirstNameEt.Text);
            tagIntent.PutExtra("LastName", this.LastNameEt.Text);
            tagIntent.PutExtra("PropertyCode", this.SearchproperyItem.HotelCode.ToString() ?? "");
            this.StartActivityForResult(tagIntent, Retrieve_Reservation_Error_Screen);
        }


        public override void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
            // A cancelled child screen is ignored.
            if (resultCode != (int)Result.Canceled)
            {
                // Canceled results are skipped above. Each request code below also requires an Ok
                // result and non-null data.
                switch (requestCode)
                {
                    case Select_Property_Filter_Item:
                        if (resultCode == (int)Result.Ok && data != null)
                        {
                            // This extra key must match the one written by the property picker
                            // screen.
                            String propertyItem = data.GetStringExtra("SELECTEDPROPERTYNAME");
                            if (propertyItem != null && !propertyItem.Equals(""))
                            {
                                // The picker returns the property as JSON. It is stored whole so
                                // the hotel code is available when the search runs.
                                var SelectedProperty = JsonConvert.DeserializeObject<DALVIREN.Core.Models.Property>(propertyItem);
                                SearchproperyItem = SelectedProperty;
                                this.PropertyValueText.Text = SelectedProperty.PropertyName;
                                EnableFindButton(ValidateInput());
                            }
                        }
                        break;
                    case Retrieve_Reservation_Error_Screen:
                        if (resultCode == (int)Result.Ok && data != null)
                        {
                            String message = data.GetStringExtra("MESSAGE");
                            // Only the "ConfirmAdded" reply passes upward: the same message is
                            // returned as Ok to whatever started the host activity, which then
                            // closes. Any other message leaves the form open.
                            if (message != null && message.Equals("ConfirmAdded"))
                            {
                                Intent itemIntnet = new Intent();
                                itemIntnet.PutExtra("MESSAGE", "ConfirmAdded");
                                Activity.SetResult(Android.App.Result.Ok, (itemIntnet));
                                Activity.Finish();
                            }
                        }
                        break;
                }
            }
        }

    

        void PropertyValueText_Click(object sender, EventArgs e)
        {
            var propertyIntent = new Intent(Activity, typeof(RetrieveReservationPropertySearchActivity));
            this.StartActivityForResult(propertyIntent, Select_Property_Filter_Item);

        }

        /// <summary>
        /// Formats the range twice, dd/MM/yyyy for the field and yyyy-MM-dd for the stored strings,
        /// then parses the stored strings back into milliseconds. For example, check-in on day 3 of
        /// month index 2 shows as 03/03/YYYY and is stored as YYYY-03-03.
        /// </summary>
        void UpdateDateUi(Calendar checkindate, Calendar checkoutDate)
        {
            SimpleDateFormat simpleDateFormatForDisplay = new SimpleDateFormat(dateFormatTo, LocalStorageUtility.CurrentLocacle);
            SimpleDateFormat simpleDateFormatForDate = new SimpleDateFormat(dateFormatFrom, LocalStorageUtility.CurrentLocacle);
            var displayCheckinDateString = simpleDateFormatForDisplay.Format(checkindate.Time);
            var CheckinDateString = simpleDateFormatForDate.Format(checkindate.Time);
            var displayCheckoutDateString = simpleDateFormatForDisplay.Format(checkoutDate.Time);
            var CheckoutDateString = simpleDateFormatForDate.Format(checkoutDate.Time);

            CheckoutDateStr = CheckoutDateString.ToString();
            CheckIndateEt.Text = displayCheckinDateString.ToString();
            CheckIndateStr = CheckinDateString.ToString();
            // The field ends up showing both dates joined by " - ".
            CheckIndateEt.Text = displayCheckinDateString + " - " + displayCheckoutDateString;
            try
            {
                CheckOutDateValue = simpleDateFormatForDate.Parse(CheckoutDateStr).Time;
                CheckInDateValue = simpleDateFormatForDate.Parse(CheckIndateStr).Time;
            }
            catch (Exception e)
            {
                // A parse failure is only logged, and the previous timestamps are kept.
                DALVIREN.Core.Helpers.DALVIRENLoger.Write(e.Message);
            }
            // Re-validates here because date changes do not pass through the text watcher.
            EnableFindButton(ValidateInput());
        }

        /// <summary>
        /// Entry point for ICustomRangeDatePicker; it follows the same path as the picker callback.
        /// </summary>
        public void UpdateDateRange(Calendar checkindate, Calendar checkoutDate)
        {
           this.UpdateDateUi(checkindate, checkoutDate);
        }

        public void HideSoftKeyboard()
        {
            InputMethodManager inputMethodManager = (InputMethodManager)Activity.GetSystemService(Context.InputMethodService);
            View currentFocus = Activity.CurrentFocus;
            // Nothing is hidden when no view has focus.
            if (currentFocus != null)
                inputMethodManager.HideSoftInputFromWindow(currentFocus.WindowToken, HideSoftInputFlags.None);
        }

        /// <summary>
        /// Builds calendars from the picker's fields. Calendar.Instance starts at the current
        /// moment, so only year, month and day change and the time of day is kept. The month goes
        /// to java.util.Calendar unchanged, and that class counts months from zero.
        /// </summary>
        public void OnDateRangeSet(SmoothDateRangePickerFragment p0, int yearStart, int monthStart, int dayStart, int yearEnd, int monthEnd, int dayEnd)
        {
            Calendar calendarStart = Calendar.Instance;
            calendarStart.Set(CalendarField.Year, yearStart);
            calendarStart.Set(CalendarField.Month, monthStart);
            calendarStart.Set(CalendarField.DayOfMonth, dayStart);
            Calendar calendarEnd = Calendar.Instance;
            calendarEnd.Set(CalendarField.Year, yearEnd);
            calendarEnd.Set(CalendarField.Month, monthEnd);
            calendarEnd.Set(CalendarField.DayOfMonth, dayEnd);
            this.UpdateDateUi(calendarStart, calendarEnd);
        }

     


        /// <summary>
        /// Used as a visibility signal: each time the fragment's menu becomes visible, it logs a
        /// screen view and a "loaded" form event under the shared eventId.
        /// </summary>
        public override void SetMenuVisibility(bool menuVisible)
        {
            base.SetMenuVisibility(menuVisible);
            if (menuVisible)
            {
                AdobeAnalytics.GetInstance().TrackScreen(45);
                GuestAnalytics.GetAnalyticsInstance().TrackCTAForm("loaded", "search", "retrieve reservation by name", -1, null, -1, "", eventId, null);

            }
        }




    }
}
