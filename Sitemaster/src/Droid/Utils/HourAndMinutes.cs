/*
 * Steps clock times held as strings up or down and returns them zero-padded to two digits. In
 * every method the bool parameter picks the direction: true moves forward and false moves back.
 * TimeHourChange and TimeHourChangeInspection move the hour by one and wrap between 23 and 0,
 * while increaseTime and ChangeTime move the minutes by a given step and carry into the hour. No
 * state is kept between calls.
 */
using System;
namespace Sitemaster.Droid.Utils
{
    public class HourAndMinutes
    {
        public HourAndMinutes()
        {
        }

        /// <summary>
        /// A non-numeric hour parses to 0 through TryParse. Examples: "23" forward gives "00", "00"
        /// back gives "23", and "5" back gives "04". An hour above 23 moving forward matches no
        /// branch and comes back unchanged.
        /// </summary>
        public string TimeHourChange(string hour, bool action)
        {
            int temptime = 0;
            int.TryParse(hour, out temptime);
            if (action)
            {
                if (temptime < 23)
                    temptime = temptime + 1;
                else if (temptime == 23)
                    temptime = 0;
            }
            else if (temptime > 0)
                temptime = temptime - 1;
            else if (temptime == 0)
                temptime = 23;
            string AfterChangs = temptime.ToString();
            AfterChangs = AfterChangs.Length == 1 ? "0" + AfterChangs : AfterChangs;
            return AfterChangs ?? "";
        }

        public string[] increaseTime(string hours, string minutes1, bool action, int increaseValue)
        {
            string[] ar = { hours, minutes1 };

            // Convert.ToInt32 throws FormatException for an empty or non-numeric string, unlike
            // the TryParse used in TimeHourChange.
            int tempmin = Convert.ToInt32(minutes1);

            int temphours = Convert.ToInt32(hours);
            if (action)
            {
                if (temphours <= 23)
                {
                    tempmin = tempmin + increaseValue;
                }

                // The hour advances only when the minutes land exactly on 60. For example,
                // "10","45" with a step of 15 gives "11","00".
                if (tempmin == 60 && temphours < 23)
                {
                    tempmin = 0;
                    if (temphours < 23)
                    {
                        temphours = temphours + 1;
                    }
                    else
                        temphours = 0;
                }
            }
            else if (temphours > 0)
            {
                // Stepping back from a whole hour borrows 60 minutes. For example, "10","00" with
                // a step of 15 gives "09","45".
                if (tempmin == 0)
                {
                    tempmin = 60;
                    tempmin = tempmin - increaseValue;
                    temphours = temphours - 1;
                }
                else
                {
                    tempmin = tempmin - increaseValue;
                }
            }
            else
            {
                if (tempmin > 0)
                {
                    tempmin = tempmin - increaseValue;
                }

                temphours = 0;

            }
            minutes1 = tempmin.ToString();
            hours = temphours.ToString();
            hours = hours.Length == 1 ? "0" + hours : hours;
            minutes1 = minutes1.Length == 1 ? "0" + minutes1 : minutes1;
            ar[0] = hours;
            ar[1] = minutes1;
            return ar;
        }

        public string[] ChangeTime(string hours, string minu, bool action, int durationValue)
        {
            string[] ar = { hours, minu };
            int tempmin = 0;
            int temphours = 0;

            if (minu.Length > 0)
            {
                tempmin = Convert.ToInt32(minu);
            }
            else
                tempmin = 0;
            if (hours.Length > 0)
            {
                temphours = Convert.ToInt32(hours);
            }
            // Hour 0 counts as 24, so midnight is worked as minute 1440 of the day rather than 0.
            if (temphours == 0)
                temphours = 24;
            int totallength = (temphours * 60) + tempmin;
            if (action)
                totallength = totallength + (durationValue);
            else
                totallength = totallength - (durationValue);
            // Example: "00","30" forward by 15 gives 1485 minutes, which lies in 1440–1499, so the
            // hour becomes 0 and the minute becomes 1485 % 60 = 45, returning "00","45". A total
            // from 0 to 1439 is split by plain division: "10","20" back by 30 gives 590, which
            // returns "09","50".
            if (totallength >= 1440 || totallength < 0)
            {
                if (totallength >= 1440 && totallength < (1440 + 60))
                    temphours = 0;
                else if (totallength >= (1440 + 60))
                    temphours = 1;
                if (totallength <= 0)
                    temphours = 23;
            }
            else
                temphours = totallength / 60;
            if (totallength < 0)
                totallength = totallength + 60;
            tempmin = totallength % 60;
            minu = tempmin.ToString();
            hours = temphours.ToString();
            hours = hours.Length == 1 ? "0" + hours : hours;
            minu = minu.Length == 1 ? "0" + minu : minu;
            ar[0] = hours;
            ar[1] = minu;
            return ar;
        }

        /// <summary>
        /// Steps the hour the same way as TimeHourChange and passes the minute through with padding
        /// only. An empty minute becomes "00".
        /// </summary>
        public string[] TimeHourChangeInspection(string hour, string minute, bool action)
        {
            string[] ar = { hour, minute };
            int temptime = 0;
            int tempminute = 0;
            if (minute != string.Empty)
            {
                tempminute = Convert.ToInt32(minute);
            }

            int.TryParse(hour, out temptime);
            if (action)
            {
                if (temptime < 23)
                    temptime = temptime + 1;
                else if (temptime == 23)
                    temptime = 0;
            }
            else if (temptime > 0)
                temptime = temptime - 1;
            else if (temptime == 0)
                temptime = 23;
            if (minute == string.Empty)
                tempminute = 0;
            minute = tempminute.ToString();
            hour = temptime.ToString();
            hour = hour.Length == 1 ? "0" + hour : hour;
            minute = minute.Length == 1 ? "0" + minute : minute;
            ar[0] = hour;
            ar[1] = minute;
            return ar;
        }
    }
}
