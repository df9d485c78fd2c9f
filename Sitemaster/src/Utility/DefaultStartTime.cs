/*
 * Reads the device's local clock and returns the current hour and minute as a two-element string
 * array.
 */
using System;
using Sitemaster.Droid.Utils;
namespace Sitemaster.Utility
{
    public class DefaultStartTime
    {
        /// <summary>
        /// Set by DefaultHoursandMins on each call.
        /// </summary>
        string hours;
        string minutes1;
        public DefaultStartTime()
        {
        }
        public string[] DefaultHoursandMins()
        {
            DateTime time = DateTime.Now;
            hours = time.TimeOfDay.Hours.ToString();
            minutes1 = DateTime.Now.Minute.ToString();
            hours = DateTime.Now.Hour.ToString();

            string[] ar = { hours, minutes1 };
            if (ar[0].Length == 1)
            {
                ar[0] = "0" + ar[0];
            }
            if (ar[1].Length == 1)
            {
                ar[1] = "0" + ar[1];
            }
            ar[0] = hours;
            ar[1] = minutes1;
            return ar;
        }
        /// <summary>
        /// Rounds a minute string to a quarter hour: 0–7 gives 0, 8–22 gives 15, 23–37 gives 30 and
        /// 38–52 gives 45, so "20" gives 15. A non-numeric string throws FormatException.
        /// </summary>
        int nearestto15mins(string v)
        {
            int i = Convert.ToInt32(v);

            if (i <= 7)
                return 0;
            else if (i > 7 && i <= 22)
                return 15;
            else if (i > 22 && i <= 37)
                return 30;
            else if (i > 37 && i <= 52)
                return 45;
            else
                hours += 1;

            return 0;
        }
    }
}
