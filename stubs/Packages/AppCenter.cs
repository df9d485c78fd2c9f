// Stand-in for Microsoft.AppCenter.Analytics (the app's telemetry service): plain, it sends nothing.
using System.Collections.Generic;

namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
        public static void TrackEvent(string name, IDictionary<string, string> properties = null)
        {
        }
    }
}
