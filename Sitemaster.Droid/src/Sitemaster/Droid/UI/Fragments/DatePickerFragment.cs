/*
 * Wraps Android's DatePickerDialog in a dialog fragment that reports the chosen date to a
 * caller-supplied action. Callers create it with NewInstance and set the initial date and optional
 * bounds before showing it, since OnCreateDialog reads those fields when the dialog is built.
 * OnDateSet turns Android's values back into a DateTime and invokes the action.
 */
using System;
using Android.App;
using Android.OS;
using Android.Util;
using Android.Widget;

namespace Sitemaster.Droid.UI.Fragments
{
    public class DatePickerFragment : DialogFragment, DatePickerDialog.IOnDateSetListener
    {
        DateTime currentDatetime;
        public static readonly string TAG = "X:" + typeof(DatePickerFragment).Name.ToUpper();
        DateTime _mMaxDateTime;
        DateTime _mMinDateTime;
        //default to a dummy function
        Action<DateTime> _dateSelectedHandler = delegate { };
        /// <summary>
        /// Unix epoch for the millisecond bounds DatePicker expects; a maximum of 1970-01-02
        /// becomes 86,400,000.
        /// </summary>
        DateTime origin = new DateTime(1970, 1, 1);
        DatePickerDialog dialog;
        public static DatePickerFragment NewInstance(Action<DateTime> onDateSelected)
        {
            DatePickerFragment frag = new DatePickerFragment();
            frag._dateSelectedHandler = onDateSelected;
            return frag;
        }
        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {

            // Android months run 0 to 11, so March (3) is passed as 2.
            dialog = new DatePickerDialog(Activity, this, currentDatetime.Year, currentDatetime.Month - 1, currentDatetime.Day);
            // An unset DateTime field holds year 1, so a bound applies only once its setter has
            // been called.
            if (_mMaxDateTime.Year != 1)
                dialog.DatePicker.MaxDate = (long)(_mMaxDateTime.Date - origin.Date).TotalMilliseconds;
            if (_mMinDateTime.Year != 1)
            {
                dialog.DatePicker.MinDate = (long)(_mMinDateTime.Date - origin.Date).TotalMilliseconds;
            }
            return dialog;
        }

        public void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            DateTime selectedDate = new DateTime(year, monthOfYear + 1, dayOfMonth);
            Log.Debug(TAG, selectedDate.ToLongDateString());
            _dateSelectedHandler(selectedDate);
        }

        public void UpdateSelectedDate(DateTime time)
        {
            currentDatetime = time.Date;
        }
        public void SetMaximumDate(DateTime maxDateTime)
        {
            _mMaxDateTime = maxDateTime;
        }
        public void SetMinimumDate(DateTime minDateTime)
        {
            _mMinDateTime = minDateTime;
        }
    }
}
