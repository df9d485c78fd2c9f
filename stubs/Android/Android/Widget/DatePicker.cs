// Stand-in for android.widget.DatePicker: a date (month 0-based, as in Android) within optional limits.
using System;
using Android.Content;

namespace Android.Widget
{
    public class DatePicker : FrameLayout
    {
        public DatePicker(Context context) : base(context)
        {
            var today = DateTime.Today;
            UpdateDate(today.Year, today.Month - 1, today.Day);
        }

        public int Year { get; private set; }

        public int Month { get; private set; }

        public int DayOfMonth { get; private set; }

        /// <summary>Milliseconds since 1970-01-01 (0 = no limit).</summary>
        public long MinDate { get; set; }

        public long MaxDate { get; set; }

        public void UpdateDate(int year, int month, int dayOfMonth)
        {
            Year = year;
            Month = month;
            DayOfMonth = dayOfMonth;
        }
    }
}
