using System;

namespace Sitemaster.Controllers
{
    /// <summary>
    /// Sync bookkeeping shared by the network steps.
    /// </summary>
    public static class CommonDataController
    {
        /// <summary>
        /// Records that a sync step finished, with the time it took, in the sync progress; with
        /// an API name SetProgress finishes without waiting on anything.
        /// </summary>
        public static void SetSizeApiData(string apiName, long projectId, TimeSpan timeSpan)
        {
            SizeApiController.SetProgress(apiName, projectId, timeSpan).GetAwaiter().GetResult();
        }
    }
}
