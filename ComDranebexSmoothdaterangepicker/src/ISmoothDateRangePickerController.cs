/*
 * Exposes a Java date range picker controller interface to C#, so managed code can read its
 * calendar bounds, theme and selection, and can pass it day, year and duration picks and listener
 * changes. Each member has a Register attribute that ties it to a Java method name and JNI
 * signature. The attribute also names a connector method on the invoker type in the
 * SmoothDateRangePickerAndroid assembly. Because the interface extends IJavaObject and
 * IDisposable, each implementer stands for a Java peer object that disposing can release.
 */
using System;
using Android;
using Android.Runtime;
using Java.Util;
using Com.Dranebex.Smoothdaterangepicker.Date;

namespace Com.Dranebex.Smoothdaterangepicker.Date
{
    /// <summary>
    /// The empty second argument marks a type registration rather than a method, and the third
    /// names the invoker type that wraps Java objects with no managed class of their own.
    /// </summary>
    [Register("com/dranebex/smoothdaterangepicker/date/SmoothDateRangePickerController", "", "Com.Dranebex.Smoothdaterangepicker.Date.ISmoothDateRangePickerControllerInvoker")]
    public interface ISmoothDateRangePickerController : IJavaObject, IDisposable
    {
        int FirstDayOfWeek
        {
            // "()I" is the JNI signature of a Java method that takes no arguments and returns an
            // int, and only a getter is registered, so the property is read-only.
            [Register("getFirstDayOfWeek", "()I", "GetGetFirstDayOfWeekHandler:Com.Dranebex.Smoothdaterangepicker.Date.ISmoothDateRangePickerControllerInvoker, SmoothDateRangePickerAndroid")]
            get;
        }

        bool IsThemeDark
        {
            // "()Z" means the Java method returns a boolean, which the binding exposes as bool.
            [Register("isThemeDark", "()Z", "GetIsThemeDarkHandler:Com.Dranebex.Smoothdaterangepicker.Date.ISmoothDateRangePickerControllerInvoker, SmoothDateRangePickerAndroid")]
            get;
        }

        Calendar MaxDate
        {
            [Register("getMaxDate", "()Ljava/util/Calendar;", "GetGetMaxDateHandler:Com.Dranebex.Smoothdaterangepicker.Date.ISmoothDateRangePickerControllerInvoker, SmoothDateRangePickerAndroid")]
            get;
        }

        int MaxYear
        {
            [Register("getMaxYear", "()I", "GetGetMaxYearHandler:Com.Dranebex.Smoothdaterangepicker.Date.ISmoothDateRangePickerControllerInvoker, SmoothDateRangePickerAndroid")]
            get;
        }

        Calendar MinDate
        {
            [Register("getMinDate", "()Ljava/util/Calendar;", "GetGetMinDateHandler:Com.Dranebex.Smoothdaterangepicker.Date.ISmoothDateRangePickerControllerInvoker, SmoothDateRangePickerAndroid")]
            get;
        }

        Calendar MinSelectableDate
        {
            [Register("getMinSelectableDate", "()Ljava/util/Calendar;", "GetGetMinSelectableDateHandler:Com.Dranebex.Smoothdaterangepicker.Date.ISmoothDateRangePickerControllerInvoker, SmoothDateRangePickerAndroid")]
            get;
        }

        int MinSelectableYear
        {
            [Register("getMinSelectableYear", "()I", "GetGetMinSelectableYearHandler:Com.Dranebex.Smoothdaterangepicker.Date.ISmoothDateRangePickerControllerInvoker, SmoothDateRangePickerAndroid")]
            get;
        }

        int MinYear
        {
            [Register("getMinYear", "()I", "GetGetMinYearHandler:Com.Dranebex.Smoothdaterangepicker.Date.ISmoothDateRangePickerControllerInvoker, SmoothDateRangePickerAndroid")]
            get;
        }

        MonthAdapter.CalendarDay SelectedDay
        {
            // The return type is the nested Java class CalendarDay inside MonthAdapter, written
            // with a $ in JNI form and as MonthAdapter.CalendarDay in C#.
            [Register("getSelectedDay", "()Lcom/dranebex/smoothdaterangepicker/date/MonthAdapter$CalendarDay;", "GetGetSelectedDayHandler:Com.Dranebex.Smoothdaterangepicker.Date.ISmoothDateRangePickerControllerInvoker, SmoothDateRangePickerAndroid")]
            get;
        }

        /// <summary>
        /// "[Ljava/util/Calendar;" denotes a Java array of Calendar, which is marshaled to a
        /// managed Calendar array.
        /// </summary>
        [Register("getHighlightedDays", "()[Ljava/util/Calendar;", "GetGetHighlightedDaysHandler:Com.Dranebex.Smoothdaterangepicker.Date.ISmoothDateRangePickerControllerInvoker, SmoothDateRangePickerAndroid")]
        Calendar[] GetHighlightedDays();

        [Register("getSelectableDays", "()[Ljava/util/Calendar;", "GetGetSelectableDaysHandler:Com.Dranebex.Smoothdaterangepicker.Date.ISmoothDateRangePickerControllerInvoker, SmoothDateRangePickerAndroid")]
        Calendar[] GetSelectableDays();

        /// <summary>
        /// The "(III)V" signature fixes only that three ints are passed in the order p0, p1, p2 and
        /// that nothing is returned.
        /// </summary>
        [Register("onDayOfMonthSelected", "(III)V", "GetOnDayOfMonthSelected_IIIHandler:Com.Dranebex.Smoothdaterangepicker.Date.ISmoothDateRangePickerControllerInvoker, SmoothDateRangePickerAndroid")]
        void OnDayOfMonthSelected(int p0, int p1, int p2);

        [Register("onDurationChanged", "(I)V", "GetOnDurationChanged_IHandler:Com.Dranebex.Smoothdaterangepicker.Date.ISmoothDateRangePickerControllerInvoker, SmoothDateRangePickerAndroid")]
        void OnDurationChanged(int p0);

        [Register("onYearSelected", "(I)V", "GetOnYearSelected_IHandler:Com.Dranebex.Smoothdaterangepicker.Date.ISmoothDateRangePickerControllerInvoker, SmoothDateRangePickerAndroid")]
        void OnYearSelected(int p0);

        /// <summary>
        /// The listener is the Java nested interface
        /// SmoothDateRangePickerFragment$OnDateChangedListener, and UnregisterOnDateChangedListener
        /// takes the same type.
        /// </summary>
        [Register("registerOnDateChangedListener", "(Lcom/dranebex/smoothdaterangepicker/date/SmoothDateRangePickerFragment$OnDateChangedListener;)V", "GetRegisterOnDateChangedListener_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerFragment_OnDateChangedListener_Handler:Com.Dranebex.Smoothdaterangepicker.Date.ISmoothDateRangePickerControllerInvoker, SmoothDateRangePickerAndroid")]
        void RegisterOnDateChangedListener(SmoothDateRangePickerFragment.IOnDateChangedListener p0);

        /// <summary>
        /// "()V" is a void call with no arguments, so the caller gets no result showing whether a
        /// vibration happened.
        /// </summary>
        [Register("tryVibrate", "()V", "GetTryVibrateHandler:Com.Dranebex.Smoothdaterangepicker.Date.ISmoothDateRangePickerControllerInvoker, SmoothDateRangePickerAndroid")]
        void TryVibrate();

        [Register("unregisterOnDateChangedListener", "(Lcom/dranebex/smoothdaterangepicker/date/SmoothDateRangePickerFragment$OnDateChangedListener;)V", "GetUnregisterOnDateChangedListener_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerFragment_OnDateChangedListener_Handler:Com.Dranebex.Smoothdaterangepicker.Date.ISmoothDateRangePickerControllerInvoker, SmoothDateRangePickerAndroid")]
        void UnregisterOnDateChangedListener(SmoothDateRangePickerFragment.IOnDateChangedListener p0);
    }
}
