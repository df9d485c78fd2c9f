/*
 * Four const route strings; const values are copied into each calling assembly at build time, so
 * changing one takes effect there only after a rebuild.
 */
namespace Sitemaster.Constants
{
    /// <summary>
    /// Web API routes, appended to webAPIServer + webAPIServerPath.
    /// </summary>
    public static class APIServiceQueries
    {
        public const string SYNC_CDI_DETAILS_BY_PROJECT = "SMMobile/CDIMobile/SyncCDIDetails";
        public const string UPDATE_SITESPEC_AS_ISSUED = "SMMobile/MiscTasksMobile/UpdateSiteSpecIssued";
        /// <summary>
        /// Same text as ApiNames.GeneratePdfByProjectID, trailing slash included.
        /// </summary>
        public const string DOWNLOAD_SITESPEC_REGENERATE_METADATA = "SMMobile/SiteSpecMobile/GeneratePdfByProjectID/";
        public const string DOWNLOAD_SIZE_ARRAY = "SMMobile/SizeMobile/GetSizebyApi";
    }
}
