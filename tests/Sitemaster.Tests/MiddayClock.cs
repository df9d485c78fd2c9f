using System.Runtime.CompilerServices;

namespace Sitemaster.Tests
{
    /// <summary>
    /// The tests set records' start times an hour or two back with the editor's hour buttons, which
    /// turn within the day (00:30 less two hours is 22:30 of the same day, in the future); so the
    /// tests run on a local clock where it is the middle of the day, whatever the hour in UTC.
    /// </summary>
    internal static class MiddayClock
    {
        [ModuleInitializer]
        internal static void Set()
        {
            int hoursAhead = 12 - DateTime.UtcNow.Hour;
            Environment.SetEnvironmentVariable("TZ", "Etc/GMT" + (hoursAhead > 0 ? "-" : "+") + Math.Abs(hoursAhead));
            TimeZoneInfo.ClearCachedData();
        }
    }
}
