/*
 * Shows a range date picker for choosing check-in and check-out dates in a booking flow and checks
 * the chosen dates against the rules of the current journey type (offers, vouchers or normal)
 * through the view model. OnCreateView can first reload dates from the first booking
 * configuration. InitializeView then builds the picker with the view model's dates preselected,
 * and InitializeData sets the texts and runs the first validation. Taps arrive through
 * OnDateSelected, which fills the converted date strings that the validation methods read. Confirm
 * re-runs validation, and the resulting enabled state of the button decides whether the dates are
 * stored and whether the fragment either returns to the previous screen or opens the search list.
 */
using Calendar = Java.Util.Calendar;
using System;
using System.Collections.Generic;
using System.Globalization;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.ViewModels.BookModule;
using DALVIREN.Droid.CustomRenderers;
using DALVIREN.Droid.LocalStorage;
using Android.Graphics.Drawables;
using Android.Icu.Text;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Android.Support.V4.Graphics.Drawable;
using Android.Support.V7.Content.Res;
using Android.Views;
using Android.Widget;
using Java.Util;
using Savvi.RangeDatePicker;


namespace DALVIREN.Droid.Activities.Fragments.NativeBooking.NativeBookingCalender
{
    /// <summary>
    /// Implements the picker's date listener, so OnDateSelected and OnDateUnselected receive taps
    /// once InitializeView registers this instance after the picker's Init call.
    /// </summary>
    public class NativeBookingCalenderFragment : Android.Support.V4.App.Fragment, CalendarPickerView.IOnDateSelectedListener
    {
        #region private variables
        private CalendarPickerView calendar;
        private DalvirenCustomButton button;
        private DalvirenCustomTextView ScreenTitle;
        private ImageView BackButton;
        /// <summary>
        /// Counts taps since the last unselect. A value of 1 means a check-in was picked and 2
        /// means a check-out was picked. OnDateUnselected resets it to 0, and taps beyond the
        /// second change no label.
        /// </summary>
        int dateselectioncount = 0;
        /// <summary>
        /// Notified through UpdateCalenderCheckInChekoutDate only in the destination flow, both
        /// when confirm succeeds and again in OnDestroy.
        /// </summary>
        private INativeBookingCalenderFragment mListener;
        private readonly BookingConfiguration bookingconfig;
        private readonly NativeBookingViewModel nativebookingviewmodel;
        private DalvirenCustomTextView CheckInValueLabel, CheckoutValueLabel, CheckInLabel, CheckOutLabel;
        /// <summary>
        /// Chooses where confirm leads: back to the previous screen when true, forward to the
        /// search list when false.
        /// </summary>
        private readonly bool IsComingFromDestinationFrag;
        /// <summary>
        /// Copied from the button's enabled state after validation in
        /// HandleCalenderInLineErrorMessage; it gates both storing dates into the view model in
        /// UpdateDateUi and navigation in Button_Click.
        /// </summary>
        private bool NavigateToNextScreen = false;
        /// <summary>
        /// When true, dates are seeded from the first booking configuration, and the journey type
        /// is forced to Normal on confirm, on navigation and on destroy.
        /// </summary>
        private bool IsFromBookFragment = false;
        /// <summary>
        /// One-shot flag that makes CallMethodForDateValidation read the view model's dates instead
        /// of the converted strings, which are still empty at that point; the voucher or normal
        /// branch clears it after use.
        /// </summary>
        private bool CallFromInitializeView = false;
        /// <summary>
        /// Container that the search list fragment is added to; it is 0 when the parameterless
        /// constructor is used.
        /// </summary>
        private readonly int containerViewId;
        private readonly NativeBookingSearchDestination nativebookingpref;
        private readonly string filterdestination;
        private readonly string displaydestination;
        private readonly BookingSearchPropertyList item;
        private RelativeLayout ErrorRelLayout;
        private DalvirenCustomTextView ErrorTextView;
        /// <summary>
        /// Holds the last validation result, where Item1 is a flag whose meaning depends on the
        /// caller's branches and Item2 is the message shown in the error panel.
        /// </summary>
        private Tuple<bool, string> ErrorMsgTuple;
        /// <summary>
        /// The check-in and check-out values passed to SelectedDatesErrorMsg; they are empty
        /// strings while the default dates have not been changed by a tap.
        /// </summary>
        private string CheckInDateSelected, CheckOutDateSelected, DefaultCheckInDate, DefaultCheckOutDate;
        /// <summary>
        /// Date strings in yyyy-MM-dd form, written by InitializeView and OnDateSelected and read
        /// by every validation method; they start empty, so an early validation receives empty
        /// strings.
        /// </summary>
        private string convertedCheckinDate = string.Empty, convertedCheckoutDate = string.Empty;
        /// <summary>
        /// Set when converting the preselected dates throws; InitializeData then leaves the confirm
        /// button disabled.
        /// </summary>
        private bool isCrash = false;
        #endregion

        #region NativeBookingCalenderFragment constructor
        /// <summary>
        /// Stores the collaborators used by the flow. IsComingFromDestinationFrag is optional and
        /// defaults to false, which sends a confirm toward the search list.
        /// </summary>
        public NativeBookingCalenderFragment(int containerViewId, INativeBookingCalenderFragment listener, BookingConfiguration bookingconfig, NativeBookingViewModel nativebookingviewmodel, NativeBookingSearchDestination nativebookingpref, string filterdestination, string displaydestination, BookingSearchPropertyList item, bool IsFromBookFragment, bool IsComingFromDestinationFrag = false)
        {
            this.containerViewId = containerViewId;
            mListener = listener;
            this.bookingconfig = bookingconfig;
            this.nativebookingviewmodel = nativebookingviewmodel;
            this.IsComingFromDestinationFrag = IsComingFromDestinationFrag;
            this.nativebookingpref = nativebookingpref;
            this.filterdestination = filterdestination;
            this.displaydestination = displaydestination;
            this.item = item;
            this.IsFromBookFragment = IsFromBookFragment;
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Android recreates fragments through a public parameterless constructor, so this one
        /// fills the view model, configuration and item with fresh instances; the listener, the
        /// container id and the destination strings stay unset.
        /// </summary>
        public NativeBookingCalenderFragment()
        {
            if (nativebookingviewmodel == null)
            {
                nativebookingviewmodel = new NativeBookingViewModel(null);
            }
            if (bookingconfig == null)
            {
                bookingconfig = new BookingConfiguration();
            }
            if (item == null)
            {
                item = new BookingSearchPropertyList();
            }
        }
        #endregion

        #region Oncreate
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
        #endregion

        #region OnCreateView
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Use this to return your custom view for this Fragment
            View view = inflater.Inflate(Resource.Layout.native_booking_calender, container, false);
            // Opened from the book fragment, the dates are marked as unchanged and reloaded from
            // the first booking configuration. A null view model or response leaves
            // firstConfiguration null, and seeding is then skipped.
            if (IsFromBookFragment)
            {
                nativebookingviewmodel.IsDefaultDatesChanged = false;
                var firstConfiguration = nativebookingviewmodel?.BookingSearchListResponse?.BookingConfiguration[0];
                if (firstConfiguration != null)
                {
                    // Display strings are parsed with the "ddd, dd MMM" pattern first.
                    nativebookingviewmodel.CheckInDate = nativebookingviewmodel.GetDateTimeFromFormattedString(firstConfiguration.CheckInDisplayDate, "ddd, dd MMM");
                    nativebookingviewmodel.CheckOutDate = nativebookingviewmodel.GetDateTimeFromFormattedString(firstConfiguration.CheckOutDisplayDate, "ddd, dd MMM");

                    // A DateTime.MinValue result is treated as an unparsed display date, so the
                    // period string is used instead; check-out is handled the same way below.
                    if (nativebookingviewmodel.CheckInDate == DateTime.MinValue)
                    {
                        nativebookingviewmodel.CheckInDate = nativebookingviewmodel.GetDateTimeTypeFromString(firstConfiguration.CheckInDatePeriod);
                    }

                    if (nativebookingviewmodel.CheckOutDate == DateTime.MinValue)
                    {
                        nativebookingviewmodel.CheckOutDate = nativebookingviewmodel.GetDateTimeTypeFromString(firstConfiguration.CheckOutDatePeriod);
                    }
                }

            }
            // InitializeView must run before InitializeData, because InitializeData writes to the
            // labels and button looked up there and its validation reads the converted dates set
            // there.
            InitializeView(view);
            InitializeData();

            return view;
        }
        #endregion

        void InitializeView(View view)
        {
            ErrorRelLayout = view.FindViewById<RelativeLayout>(Resource.Id.ErrorReLayout);
            ErrorTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.ErrorTextview);
            BackButton = view.FindViewById<ImageView>(Resource.Id.status_bar_backbutton);
            BackButton.Clickable = true;
            BackButton.Click += new EventHandler(BackButton_Click);

            ScreenTitle = view.FindViewById<DalvirenCustomTextView>(Resource.Id.nbtitletext);

            CheckInLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.check_in_label);
            CheckOutLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.check_out_label);
            CheckInValueLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.check_in_value);
            CheckoutValueLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.check_out_value);

            LinearLayout holderLayout = view.FindViewById<LinearLayout>(Resource.Id.holderLayout);

            // Guest logins get the holder layout with all padding removed.
            if(nativebookingviewmodel?.LoginType == Core.Configurations.LoginType.Guest)
            {
                holderLayout.SetPadding(0, 0, 0, 0);
            }

            // The selectable range runs from today, passed as its start, to one year ahead, passed
            // as its end.
            Calendar oneYearAhead = Calendar.Instance;
            oneYearAhead.Add(CalendarField.Year, 1);
            Calendar today = Calendar.Instance;
            calendar = view.FindViewById<CalendarPickerView>(Resource.Id.calender_view);

            //button 
            button = view.FindViewById<DalvirenCustomButton>(Resource.Id.confirm_btn);
            button.Click += Button_Click;
            // The confirm button starts disabled. Non-offer destinations enable it straight away,
            // while offer destinations leave it to the validation below.
            button.Enabled = false;
            List<int> dowNumbers = new List<int>();
            dowNumbers.Add(Calendar.Monday); //change the red color for set day in offered banners
            // For an offers destination, the book fragment path runs the normal journey check with
            // empty dates. Other paths set CallFromInitializeView so validation formats the view
            // model's dates, since no tap has filled the converted strings yet.
            if (nativebookingviewmodel.PropertyInfoModel.SelectedDestinationType == NativeBookingSearchDestination.OffersSelected)
            {
                if (IsFromBookFragment)
                {
                    ErrorMessageHandlingForNormalJourney();
                }
                else
                {
                    CallFromInitializeView = true;
                    CallMethodForDateValidation();
                }
            }
            else
                button.Enabled = true;

            var previousstate = AppCompatResources.GetDrawable(this.Context, Resource.Drawable.date_picker_previous);
            Drawable wrappedDrawable = DrawableCompat.Wrap(previousstate);
            // The tint is applied to the drawable returned by GetDrawable; the next, previous and
            // default drawables are tinted the same way below.
            DrawableCompat.SetTint(previousstate, ContextCompat.GetColor(this.Context, Resource.Color.search_property_txt));

            var simplestate = AppCompatResources.GetDrawable(this.Context, Resource.Drawable.calendar_default);
            Drawable wrappedDrawablesimple = DrawableCompat.Wrap(simplestate);
            DrawableCompat.SetTint(simplestate, ContextCompat.GetColor(this.Context, Resource.Color.search_property_txt));

            var nextstate = AppCompatResources.GetDrawable(this.Context, Resource.Drawable.date_picker_next);
            Drawable wrappedDrawablenext = DrawableCompat.Wrap(nextstate);
            DrawableCompat.SetTint(nextstate, ContextCompat.GetColor(this.Context, Resource.Color.native_btn_bg));

            DateTime checkindatemonth, checkoutdatemonth;
            ICollection<Java.Util.Date> dates = new List<Java.Util.Date>();
            // Converts the view model's dates to yyyy-MM-dd strings and display labels, derives
            // the night count for the button, and collects both dates so the picker can preselect
            // them.
            if (!string.IsNullOrEmpty(nativebookingviewmodel.CheckInDate.ToString()))
            {
                if (!string.IsNullOrEmpty(nativebookingviewmodel.CheckOutDate.ToString()))
                {
                    try
                    {
                        convertedCheckinDate = CommonUtility.GetFormattedDate(nativebookingviewmodel.CheckInDate.ToString(), "yyyy-MM-dd");
                        convertedCheckoutDate = CommonUtility.GetFormattedDate(nativebookingviewmodel.CheckOutDate.ToString(), "yyyy-MM-dd");

                        CheckInValueLabel.Text = CommonUtility.GetNativeBookingDateFormat(nativebookingviewmodel.CheckInDate.ToString());
                        CheckoutValueLabel.Text = CommonUtility.GetNativeBookingDateFormat(nativebookingviewmodel.CheckOutDate.ToString());

                        var objAPIDateFormat = new SimpleDateFormat("yyyy-MM-dd");

                        CommonUtility objCommonUtility = new CommonUtility();

                        checkindatemonth = nativebookingviewmodel.GetDateTimeFromFormattedString(convertedCheckinDate, "yyyy-MM-dd");
                        checkoutdatemonth = nativebookingviewmodel.GetDateTimeFromFormattedString(convertedCheckoutDate, "yyyy-MM-dd");

                        string sindate = checkindatemonth.ToString("yyyy-MM-dd");
                        string soutdate = checkoutdatemonth.ToString("yyyy-MM-dd");

                        var _checkindate = objAPIDateFormat.Parse(sindate);
                        var _checkoutdate = objAPIDateFormat.Parse(soutdate);

                        // Nights come from the millisecond difference. For example, 172,800,000 /
                        // 86,400,000 gives 2, and 2 % 365 is 2, so the button reads "2" followed
                        // by the plural night text.
                        var diff = _checkoutdate.Time - _checkindate.Time;
                        var nights = (diff / (1000 * 60 * 60 * 24)) % 365;

                        var nightvalue = SetTextFormConfirmButton(nights);

                        button.Text = string.Format(nativebookingviewmodel.Language.NB_Calendar_confirm_for_n_night, nightvalue);

                        dates.Add(_checkindate);
                        dates.Add(_checkoutdate);
                    }
                    catch (Exception ex)
                    {
                        DALVIRENLoger.WriteLine(ex.StackTrace);
                        isCrash = true;
                    }
                }
            }
            // The picker is limited to today through one year ahead and uses the chosen locale for
            // the month header. With dates present, range mode opens with both ends highlighted;
            // otherwise it opens empty in range mode.
            if (dates != null && dates.Count > 0)
            {
                calendar.Init(today.Time, oneYearAhead.Time, Java.Util.TimeZone.Default, GetlocaleFromLanguageSetToCalender(), new Java.Text.SimpleDateFormat("MMMM YYYY", GetlocaleFromLanguageSetToCalender()))
                    .InMode(CalendarPickerView.SelectionMode.Range).WithSelectedDates(dates);
            }
            else
            {
                calendar.Init(today.Time, oneYearAhead.Time, Java.Util.TimeZone.Default, GetlocaleFromLanguageSetToCalender(), new Java.Text.SimpleDateFormat("MMMM YYYY", GetlocaleFromLanguageSetToCalender()))
                   .InMode(CalendarPickerView.SelectionMode.Range);
            }
            // Registered after Init, so taps from this point reach OnDateSelected and
            // OnDateUnselected.
            calendar.SetOnDateSelectedListener(this);
        }

        private Java.Util.Locale GetlocaleFromLanguageSetToCalender()
        {
            // The device language is used unless the stored user preference has a non-empty
            // language, in which case the preference wins; the result is passed to Locale as its
            // language code.
            string currLanguage = DALVIRENApplication.Current.GetDeviceLanguage();
            Preference pref = PreferenceDataHelper.Instance.GetUserPreferences();
            if (!String.IsNullOrEmpty(pref?.language))
            {
                currLanguage = pref.language;
            }

            Java.Util.Locale currLocale = new Java.Util.Locale(currLanguage);
            return currLocale;
        }

        void InitializeData()
        {
            // Screen and label texts come from the view model's language strings.
            ScreenTitle.Text = nativebookingviewmodel.Language.NB_Calendar_choose_date;
            CheckInLabel.Text = nativebookingviewmodel.Language.NB_Calendar_check_in;
            CheckOutLabel.Text = nativebookingviewmodel.Language.NB_Calendar_check_out;
            // For an offers destination, the selected property code is replaced with
            // filterdestination so the offers check validates against it.
            if (nativebookingviewmodel.PropertyInfoModel.SelectedDestinationType == NativeBookingSearchDestination.OffersSelected)
            {
                nativebookingviewmodel.SelectedPropertyCode = "";
                nativebookingviewmodel.SelectedPropertyCode = filterdestination;
            }
            // The offers check and the journey check can each set the button and the error panel;
            // the journey check runs second, so its result on the button wins.
            ErrorMessageHandlingForOffers();
            CallMethodForDateValidation();
            // At this point the button ends disabled only when converting the preselected dates
            // failed and enabled otherwise, while the error panel keeps whatever state the checks
            // left.
            if (isCrash)
            {
                button.Enabled = false;
                return;
            }
            button.Enabled = true;
        }

        /// <summary>
        ///Calling of date validation ErrorMessage 
        /// </summary>
        private void CallMethodForDateValidation()
        {
            // Dispatches on journey type. A flexible voucher with a code, or a predefined voucher,
            // goes to the voucher check, and Normal goes to the normal journey check. Any other
            // type, including a flexible voucher without a code, runs no check. On the
            // InitializeView call, the dates are the view model's dates formatted as yyyy-MM-dd;
            // on later calls, they are the converted strings from taps.
            if (nativebookingviewmodel.NBJourneyType == NativeBookingJourneyType.FlexibleVoucher && !string.IsNullOrEmpty(nativebookingviewmodel.SelectedVoucherCode))
            {
                if (CallFromInitializeView)
                {
                    ErrorMessageHandlingForVouchers(CommonUtility.GetFormattedDate(nativebookingviewmodel.CheckInDate.ToString(),"yyyy-MM-dd"), CommonUtility.GetFormattedDate(nativebookingviewmodel.CheckOutDate.ToString(), "yyyy-MM-dd"));
                    CallFromInitializeView = false;
                }
                else
                {
                    ErrorMessageHandlingForVouchers(convertedCheckinDate, convertedCheckoutDate);
                }

                return;
            }
            if (nativebookingviewmodel.NBJourneyType == NativeBookingJourneyType.PreDefinedVoucher)
            {
                if (CallFromInitializeView)
                {
                    ErrorMessageHandlingForVouchers(CommonUtility.GetFormattedDate(nativebookingviewmodel.CheckInDate.ToString(), "yyyy-MM-dd"),CommonUtility.GetFormattedDate(nativebookingviewmodel.CheckOutDate.ToString(), "yyyy-MM-dd"));
                    CallFromInitializeView = false;
                }
                else
                {
                    ErrorMessageHandlingForVouchers(convertedCheckinDate, convertedCheckoutDate);
                }

                return;
            }
            if (nativebookingviewmodel.NBJourneyType == NativeBookingJourneyType.Normal)
            {
                if (CallFromInitializeView)
                {
                    ErrorMessageHandlingForNormalJourney(CommonUtility.GetFormattedDate(nativebookingviewmodel.CheckInDate.ToString(),"yyyy-MM-dd"),CommonUtility.GetFormattedDate(nativebookingviewmodel.CheckOutDate.ToString(),"yyyy-MM-dd"));
                    CallFromInitializeView = false;
                    // Returning here skips the second call below, so the flag is consumed exactly
                    // once.
                    return;
                }
                ErrorMessageHandlingForNormalJourney(convertedCheckinDate, convertedCheckoutDate);
                return;
            }
        }

        void BackButton_Click(object sender, EventArgs e)
        {
            GoBack();
        }

        void GoBack()
        {
            // Confirm in the destination flow also leaves through this activity back-press path.
            Activity.OnBackPressed();
        }

        void Button_Click(object sender, EventArgs e)
        {
            // The book fragment flow is forced to Normal before validation, so the normal journey
            // rules apply to the chosen range.
            if (IsFromBookFragment)
            {
                nativebookingviewmodel.NBJourneyType = NativeBookingJourneyType.Normal;
            }
            IList<Java.Util.Date> seldates = calendar?.SelectedDates;
            if (seldates != null)
            {
                // In range mode, the first and last selected dates are the check-in and check-out.
                Java.Util.Date sdate = seldates[0];
                Java.Util.Date edate = seldates[seldates.Count - 1];
                Calendar checkindate = Calendar.Instance;
                checkindate.Time = sdate;
                Calendar checkoutdate = Calendar.Instance;
                checkoutdate.Time = edate;
                // Validation must run before UpdateDateUi, because the NavigateToNextScreen value
                // it sets decides whether the dates are written into the view model.
                HandleCalenderInLineErrorMessage();
                UpdateDateUi(checkindate, checkoutdate);
            }
            // Navigation happens only when validation left the confirm button enabled.
            if (NavigateToNextScreen)
            {
                HandleNavigation();
            }
        }

        void HandleNavigation()
        {
            // In the destination flow, the listener is told about the new dates and the fragment
            // returns; otherwise the search list opens.
            if (IsComingFromDestinationFrag)
            {
                mListener?.UpdateCalenderCheckInChekoutDate();
                GoBack();
            }
            else
            {
                if (IsFromBookFragment)
                {
                    //if user search directly from booking fragment it will make normal journey
                    nativebookingviewmodel.NBJourneyType = NativeBookingJourneyType.Normal;
                    // A search started from the book fragment resets occupancy to 0 children, 1
                    // room and 2 adults, and clears the corporate, promotion and voucher codes.
                    nativebookingviewmodel.SelectedNoOfChildrenDroid = 0;
                    nativebookingviewmodel.SelectedNoOfRoomsDroid = 1;
                    nativebookingviewmodel.SelectedNoOfAdultsDroid = 2;
                    nativebookingviewmodel.SelectedCorporateCode = string.Empty;
                    nativebookingviewmodel.SelectedPromotionCode = string.Empty;
                    nativebookingviewmodel.SelectedVoucherCode = string.Empty;
                }
                // The search list is added on top in the same container and placed on the back
                // stack, so back returns to this calendar.
                FragmentTransaction ts = Activity.SupportFragmentManager.BeginTransaction();
                ts.Add(containerViewId, new NativeBookingSearchListFragment(containerViewId, nativebookingviewmodel, nativebookingpref, filterdestination, displaydestination, item, false, false, null));
                ts.SetTransition((int)Android.App.FragmentTransit.FragmentOpen);
                ts.AddToBackStack(null);
                ts.Commit();
            }
        }

        /// <summary>
        /// Callback when the Fragment instance is being destroyed, as part of its detachment from its Activity.
        /// </summary>
        public override void OnDestroy()
        {
            base.OnDestroy();
            // Runs on every destruction, so the destination listener is also notified after a
            // plain back without confirming; the book fragment flow resets the journey type to
            // Normal.
            if (IsComingFromDestinationFrag)
            {
                mListener?.UpdateCalenderCheckInChekoutDate();
            }
            else if (IsFromBookFragment)
            {
                nativebookingviewmodel.NBJourneyType = NativeBookingJourneyType.Normal;
            }
        }

        /// <summary>
        /// Update the unified date text
        /// </summary>
        void UpdateDateUi(Calendar checkindate, Calendar checkoutDate)
        {
            // Formats both dates for display and in yyyy-MM-dd form using the stored locale.
            var displayDateFormat = new SimpleDateFormat("EEE, d MMM", LocalStorageUtility.CurrentLocacle);
            var apiDateFormat = new SimpleDateFormat("yyyy-MM-dd", LocalStorageUtility.CurrentLocacle);
            string checkInDisplayDate = displayDateFormat.Format(checkindate.Time);
            string cidateval = apiDateFormat.Format(checkindate.Time);
            string checkOutDisplayDate = displayDateFormat.Format(checkoutDate.Time);
            string codateval = apiDateFormat.Format(checkoutDate.Time);
            string parseableCodate = codateval.ToString();
            string parseableCidate = cidateval.ToString();
            try
            {

                var parsedcodate = apiDateFormat.Parse(parseableCodate);
                CommonUtility commonUtility = new CommonUtility();

                // View model dates are replaced only after validation allowed navigation; each
                // yyyy-MM-dd string passes through GetConvertedDate and Convert.ToDateTime.
                if (NavigateToNextScreen)
                {
                    nativebookingviewmodel.CheckInDate = Convert.ToDateTime(commonUtility.GetConvertedDate(cidateval, "yyyy-MM-dd"));
                    nativebookingviewmodel.CheckOutDate = Convert.ToDateTime(commonUtility.GetConvertedDate(codateval, "yyyy-MM-dd"));
                }


                CultureInfo culture = new CultureInfo("en-US");
                DateTime parsedcidate = Convert.ToDateTime(cidateval, culture);
                var cidatetimespan = parsedcodate.Time;

                var reparsedcodate = apiDateFormat.Parse(parseableCodate);
                var codatetimespan = reparsedcodate.Time;

            }
            catch (Exception ex)
            {
                DALVIRENLoger.Write(ex.Message);
            }
        }

        /// <summary>
        /// Called when a date is selected.
        /// </summary>
        /// <param name="date">Date.</param>
        public void OnDateSelected(Java.Util.Date date)
        {
            // Marks the dates as changed so the normal journey check receives the picked dates
            // instead of empty strings.
            nativebookingviewmodel.IsDefaultDatesChanged = true;
            // The count is raised before UpdateConfirmButton, so the second tap already sees a
            // value above 1 and can enable confirm.
            dateselectioncount++;
            UpdateConfirmButton();
            try
            {
                var apiDateFormat = new SimpleDateFormat("yyyy-MM-dd", LocalStorageUtility.CurrentLocacle);
                Calendar tappedDay = Calendar.Instance;
                tappedDay.Time = date;
                // The same tapped day yields a display label and a yyyy-MM-dd string; the label is
                // later compared to spot a repeated day.
                string checkdatedd = CommonUtility.GetNativeBookingDateFormat(apiDateFormat.Format(tappedDay.Time));
                string convertedDate = CommonUtility.GetFormattedDate(apiDateFormat.Format(tappedDay.Time), "yyyy-MM-dd");
                // The first tap sets the check-in and resets the check-out label to its prompt.
                // For example, tapping the 10th and then the 12th sets check-in to the 10th and
                // check-out to the 12th.
                if (dateselectioncount == 1)
                {
                    convertedCheckinDate = convertedDate;
                    CheckInValueLabel.Text = checkdatedd;
                    CheckoutValueLabel.Text = nativebookingviewmodel.Language.NB_Calendar_select_date;
                }
                else if (dateselectioncount == 2)
                {
                    // A second tap on the check-in day, compared by label text, keeps the prompt
                    // and leaves convertedCheckoutDate untouched.
                    if (CheckInValueLabel.Text == checkdatedd)
                    {
                        DALVIRENLoger.WriteLine("Dont update date value ");
                        CheckoutValueLabel.Text = nativebookingviewmodel.Language.NB_Calendar_select_date;
                        return;
                    }
                    convertedCheckoutDate = convertedDate;
                    CheckoutValueLabel.Text = checkdatedd;
                }
            }
            catch (Exception e)
            {
                DALVIRENLoger.WriteLine(e.StackTrace);
            }
        }

        /// <summary>
        /// Called when a date is unselected from the hotel.
        /// </summary>
        /// <param name="date">Date.</param>
        public void OnDateUnselected(Java.Util.Date date)
        {
            // Clears both labels and the count so the next tap starts a new check-in;
            // UpdateConfirmButton then disables confirm because the count is 0.
            CheckInValueLabel.Text = "";
            CheckoutValueLabel.Text = "";
            dateselectioncount = 0;
            UpdateConfirmButton();
        }

        /// <summary>
        /// Update the confirm button based on selection
        /// </summary>
        void UpdateConfirmButton()
        {
            // The error panel stays visible only in a normal journey where it is already showing;
            // in every other case it is hidden.
            if (nativebookingviewmodel.NBJourneyType == NativeBookingJourneyType.Normal && ErrorRelLayout.Visibility == ViewStates.Visible)
            {
                ErrorRelLayout.Visibility = ViewStates.Visible;
            }
            else
                ErrorRelLayout.Visibility = ViewStates.Gone;
            // Nights are the selected day count minus one, because range mode lists every day. For
            // example, the 10th to the 12th gives 3 dates and therefore 2 nights.
            if (dateselectioncount > 1)
            {
                int nights = (calendar?.SelectedDates?.Count ?? 0) - 1;
                // A range of a single day, or no selection, gives zero nights, which shows the
                // plain confirm text with the button disabled.
                if (nights <= 0)
                {
                    button.Text = nativebookingviewmodel.Language.NB_Calendar_confirm;
                    button.Enabled = false;
                    return;
                }
                var nightvalue = SetTextFormConfirmButton(nights);
                button.Text = string.Format(nativebookingviewmodel.Language.NB_Calendar_confirm_for_n_night, nightvalue);
                button.Enabled = true;
                return;
            }
            // With fewer than two taps, confirm stays disabled and shows its plain text.
            button.Text = nativebookingviewmodel.Language.NB_Calendar_confirm;
            button.Enabled = false;
        }
        /// <summary>
        /// to call error messge ,from onclick confirmation button/onDateselected method
        /// </summary>
        void HandleCalenderInLineErrorMessage()
        {
            // Both checks may change button.Enabled, and the final state after them becomes the
            // navigation decision.
            ErrorMessageHandlingForOffers();
            CallMethodForDateValidation();
            if (button.Enabled)
                NavigateToNextScreen = true;
            else
                NavigateToNextScreen = false;
        }
        #region ErrorMessage Handling
        /// <summary>
        /// Error messages handling for Offers Journey
        /// </summary>
        private void ErrorMessageHandlingForOffers()
        {
            // Only the OFFERS journey is checked. The view model validates the converted dates
            // against the selected property code, and a non-empty Item2 blocks confirm; Item1 is
            // not read.
            if (nativebookingviewmodel.NBJourneyType == NativeBookingJourneyType.OFFERS)
            {
                ErrorMsgTuple = nativebookingviewmodel.SetCheckInOutDateFromOffers(convertedCheckinDate, convertedCheckoutDate, nativebookingviewmodel.SelectedPropertyCode);

                if (!string.IsNullOrEmpty(ErrorMsgTuple.Item2))
                {
                    ErrorRelLayout.Visibility = ViewStates.Visible;
                    ErrorTextView.Text = ErrorMsgTuple.Item2;
                    button.Enabled = false;
                    return;
                }

                ErrorRelLayout.Visibility = ViewStates.Gone;
                ErrorTextView.Text = ErrorMsgTuple.Item2;
                button.Enabled = true;
            }
        }

        /// <summary>
        /// Error messages handling for Voucher Journey
        /// </summary>
        /// <param name="SelectedCheckInDateVoucher"></param>
        /// <param name="SelectedCheckOutDateVoucher"></param>
        private void ErrorMessageHandlingForVouchers(string SelectedCheckInDateVoucher, string SelectedCheckOutDateVoucher)
        {
            // Voucher journeys are checked against the selected voucher with the converted dates.
            // A null result or an empty message hides the panel and enables confirm.
            if (nativebookingviewmodel.NBJourneyType == NativeBookingJourneyType.FlexibleVoucher || nativebookingviewmodel.NBJourneyType == NativeBookingJourneyType.PreDefinedVoucher)
            {
                Tuple<NativeBookingErrorScreen, string> voucherErrorMessage = nativebookingviewmodel.VoucherInfoModel.ShowErrorMesagesForVouchers(nativebookingviewmodel.VoucherInfoModel.SelectedVoucher, SelectedCheckInDateVoucher, SelectedCheckOutDateVoucher, false);
                if (!string.IsNullOrEmpty(voucherErrorMessage?.Item2))
                {
                    ErrorRelLayout.Visibility = ViewStates.Visible;
                    ErrorTextView.Text = voucherErrorMessage.Item2;
                    button.Enabled = false;
                    return;
                }
                ErrorRelLayout.Visibility = ViewStates.Gone;
                ErrorTextView.Text = voucherErrorMessage?.Item2;
                button.Enabled = true;
            }
        }

        /// <summary>
        /// Error messages handling for Normal Journey
        /// </summary>
        /// <param name="selectedcheckindate"></param>
        /// <param name="selectedcheckoutdate"></param>
        private void ErrorMessageHandlingForNormalJourney(string selectedcheckindate = "", string selectedcheckoutdate = "")
        {
            // Applies to both Normal and FlexibleVoucher journeys.
            if (nativebookingviewmodel.NBJourneyType == NativeBookingJourneyType.Normal || nativebookingviewmodel.NBJourneyType == NativeBookingJourneyType.FlexibleVoucher)
            {
                // While the defaults are unchanged, empty strings are passed, so the view model
                // checks its own dates rather than values from a tap.
                if (nativebookingviewmodel.IsDefaultDatesChanged)
                {
                    CheckInDateSelected = selectedcheckindate;
                    CheckOutDateSelected = selectedcheckoutdate;
                }
                else
                {
                    CheckInDateSelected = "";
                    CheckOutDateSelected = "";
                }

                ErrorMsgTuple = nativebookingviewmodel.SelectedDatesErrorMsg(CheckInDateSelected, CheckOutDateSelected);


                //the critical exception occur sometimes if the destination is empty we are showing the destination error messages hence it is hiding the date selection ,below is the fix for it
                if (!string.IsNullOrEmpty(nativebookingviewmodel.DisplayDestinationName) &&  ErrorMsgTuple.Item1 && !String.IsNullOrEmpty(ErrorMsgTuple.Item2))
                {
                    ErrorRelLayout.Visibility = ViewStates.Visible;
                    ErrorTextView.Text = ErrorMsgTuple.Item2;
                    button.Enabled = false;                   
                }
                else if (!ErrorMsgTuple.Item1 && !String.IsNullOrEmpty(ErrorMsgTuple.Item2))
                {
                    ErrorRelLayout.Visibility = ViewStates.Visible;
                    ErrorTextView.Text = ErrorMsgTuple.Item2;
                    button.Enabled = true;
                }
                else
                {
                    ErrorRelLayout.Visibility = ViewStates.Gone;
                    ErrorTextView.Text = ErrorMsgTuple.Item2;
                    button.Enabled = true;
                }
            }
        }


        /// <summary>
        /// Returns true when days is below the minimum stay. For example, days 1 with "2" gives
        /// true; a non-numeric or out-of-range value throws and yields false, and a null string
        /// converts to 0.
        /// </summary>
        public Boolean IsErrorMessageDisplayed(int days, string minLengthOfStay)
        {
            try
            {
                return days < Convert.ToInt16(minLengthOfStay);
            }
            catch (Exception)
            {
                return false;
            }

        }
        #endregion
        /// <summary>
        /// Values above 1 get the plural text, and 1 or less gets the singular text. For example, 3
        /// gives "3" plus the plural night text, and 1 gives "1" plus the singular night text.
        /// </summary>
        private string SetTextFormConfirmButton(long nightvalue)
        {

            var nightString = nightvalue > 1 ? nativebookingviewmodel.Language.NB_Calendar_nights_text : nativebookingviewmodel.Language.NB_Calendar_night_text;
            return String.Format("{0} {1}", nightvalue, nightString);

        }
    }
}
