namespace Sitemaster.Constants
{
    /// <summary>
    /// Web API routes, appended to webAPIServer + webAPIServerPath. GET_CDILIVE_DETAILS is
    /// followed by the project id.
    /// </summary>
    public static class APIServiceQueries
    {
        public const string GET_CDILIVE_DETAILS = "SMMobile/CDIMobile/GetCDILiveInfo/";
        public const string GET_CONFIGURATION_UNSYNCED_INSPECTIONRECORDS = "SMMobile/CDIMobile/GetConfigurationUnsyncedInspectionRecords";
        public const string UPDATE_CONFIGURED_INSPECTIONRECORDS_DOWNLOADED_FLAG = "SMMobile/CDIMobile/UpdateConfiguredInspectionRecordsDownloadedFlag";
        public const string SYNC_CDI_DETAILS_BY_PROJECT = "SMMobile/CDIMobile/SyncCDIDetails";
        public const string UPDATE_SITESPEC_AS_ISSUED = "SMMobile/MiscTasksMobile/UpdateSiteSpecIssued";
        public const string DOWNLOAD_SITESPEC_REGENERATE_METADATA = "SMMobile/SiteSpecMobile/GeneratePdfByProjectID/";
        public const string DOWNLOAD_SIZE_ARRAY = "SMMobile/SizeMobile/GetSizebyApi";
        public const string TRANSFER_CONTAINER = "SMMobile/BELRANIXMobile/TransferContainer";
        public const string GET_ANDROID_SEND_INSPECTIONRECORD = "SMMobile/BELRANIXMobile/SyncIndexDetails_ByProject";
    }
}
