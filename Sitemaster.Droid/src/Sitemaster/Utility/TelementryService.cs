using System.Collections.Generic;
using Microsoft.AppCenter.Analytics;

namespace Sitemaster.Utility
{
    /// <summary>
    /// The app's telemetry, sent as AppCenter Analytics events. Events tracked before
    /// InitTelemetryService are dropped, as AppCenter drops events sent before it starts.
    /// </summary>
    public class TelementryService
    {
        public static TelementryService Instance { get; } = new TelementryService();

        bool started;

        public void InitTelemetryService()
        {
            started = true;
        }

        public void TrackEvent(string eventName, string eventType, string screenName)
        {
            if (!started)
            {
                return;
            }
            Analytics.TrackEvent(eventName, new Dictionary<string, string>
            {
                { "type", eventType },
                { "screen", screenName }
            });
        }
    }
}
