// Stand-in for Savvi.RangeDatePicker's CalendarPickerView (a TimesSquare-style month list to pick a day or a range):
// it keeps its selectable window, selection mode and selected days, and tells its listener when the host selects a
// day (SelectDate) as a tap would.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using Java.Util;

namespace Savvi.RangeDatePicker
{
    public class CalendarPickerView : ListView
    {
        DateTime minDay;
        DateTime maxDay;
        readonly List<DateTime> selectedDays = new List<DateTime>();
        IOnDateSelectedListener dateListener;

        public CalendarPickerView(Context context) : base(context)
        {
        }

        public CalendarPickerView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        protected CalendarPickerView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public enum SelectionMode
        {
            Single,
            Multiple,
            Range,
        }

        public interface IOnDateSelectedListener
        {
            void OnDateSelected(Date date);
            void OnDateUnselected(Date date);
        }

        public SelectionMode Mode { get; private set; } = SelectionMode.Single;

        // Days from minDate up to, not including, maxDate can be selected. Starts with nothing selected, in Single mode.
        public FluentInitializer Init(Date minDate, Date maxDate, Java.Util.TimeZone timeZone, Locale locale, Java.Text.DateFormat monthNameFormat)
        {
            minDay = DayOf(minDate);
            maxDay = DayOf(maxDate);
            selectedDays.Clear();
            Mode = SelectionMode.Single;
            return new FluentInitializer(this);
        }

        public void SetOnDateSelectedListener(IOnDateSelectedListener listener)
        {
            dateListener = listener;
        }

        // In Range mode every day from the first to the last selected one; otherwise the selected days in order.
        public IList<Date> SelectedDates
        {
            get
            {
                var days = selectedDays.OrderBy(d => d).ToList();
                if (Mode == SelectionMode.Range && days.Count == 2)
                {
                    days = Enumerable.Range(0, (days[1] - days[0]).Days + 1).Select(i => days[0].AddDays(i)).ToList();
                }
                return days.Select(DateOf).ToList();
            }
        }

        // What a tap on a day does. A day outside the window is not selectable and gives false.
        public bool SelectDate(Date date)
        {
            var day = DayOf(date);
            if (day < minDay || day >= maxDay)
            {
                return false;
            }
            switch (Mode)
            {
                case SelectionMode.Single:
                    ClearSelection();
                    break;
                case SelectionMode.Multiple:
                    if (selectedDays.Remove(day))
                    {
                        dateListener?.OnDateUnselected(DateOf(day));
                        return true;
                    }
                    break;
                case SelectionMode.Range:
                    // A third day, or a second one before the first, starts a new range.
                    if (selectedDays.Count > 1 || (selectedDays.Count == 1 && day < selectedDays[0]))
                    {
                        ClearSelection();
                    }
                    break;
            }
            selectedDays.Add(day);
            dateListener?.OnDateSelected(DateOf(day));
            return true;
        }

        void ClearSelection()
        {
            var cleared = selectedDays.ToList();
            selectedDays.Clear();
            foreach (var day in cleared)
            {
                dateListener?.OnDateUnselected(DateOf(day));
            }
        }

        static DateTime DayOf(Date date) => DateTimeOffset.FromUnixTimeMilliseconds(date.Time).LocalDateTime.Date;

        static Date DateOf(DateTime day) => new Date(new DateTimeOffset(day).ToUnixTimeMilliseconds());

        public class FluentInitializer : Java.Lang.Object
        {
            readonly CalendarPickerView view;

            internal FluentInitializer(CalendarPickerView view)
            {
                this.view = view;
            }

            public FluentInitializer InMode(SelectionMode mode)
            {
                view.Mode = mode;
                return this;
            }

            // Preselects the days as given (in Range mode the first and last make the range); the listener is not told.
            public FluentInitializer WithSelectedDates(ICollection<Date> dates)
            {
                var days = (dates ?? new List<Date>()).Select(DayOf).Where(d => d >= view.minDay && d < view.maxDay).Distinct().OrderBy(d => d).ToList();
                view.selectedDays.Clear();
                if (view.Mode == SelectionMode.Multiple)
                {
                    view.selectedDays.AddRange(days);
                }
                else if (days.Count > 0)
                {
                    view.selectedDays.Add(view.Mode == SelectionMode.Range ? days[0] : days[days.Count - 1]);
                    if (view.Mode == SelectionMode.Range && days.Count > 1)
                    {
                        view.selectedDays.Add(days[days.Count - 1]);
                    }
                }
                return this;
            }
        }
    }
}
