/*
 * Route constants for the project sync, grouped by the service folder after SMMobile: MasterData,
 * SiteSpecMobile, CDIMobile, BELRANIXMobile, BSRMobile and MediaMobile. The routes from
 * GetAllSiteSpecMain_MainCoatingSystemDetails through GetBSRDetailsByProjectID end with a slash
 * and the others do not. That slash is part of the string, so an exact comparison against these
 * values has to include it.
 */
namespace Sitemaster.Constants
{
    /// <summary>
    /// The project sync's routes by their last segment; each is the ApiList path that ends so.
    /// </summary>
    public partial class ApiNames
    {
        /// <summary>
        /// Its prefix equals APIContants.MASTERDATAAPI, but the value is a separate literal, so
        /// editing that prefix does not change this route.
        /// </summary>
        public const string GetAllProductMasterDataByProject = "SMMobile/MasterData/GetAllProductMasterDataByProject";
        public const string GetAllProductThinnerMasterDataByProject = "SMMobile/MasterData/GetAllProductThinnerMasterDataByProject";
        public const string GetAllApplicationGuideTemperature = "SMMobile/SiteSpecMobile/GetAllApplicationGuideTemperature";
        public const string GetCDILiveInfo = "SMMobile/CDIMobile/GetCDILiveInfo";
        /// <summary>
        /// Same text as APIServiceQueries.SYNC_CDI_DETAILS_BY_PROJECT; each literal stands alone,
        /// so the two stay equal only if both are edited together.
        /// </summary>
        public const string SyncCDIDetails = "SMMobile/CDIMobile/SyncCDIDetails";
        public const string GetAllSiteSpecMain_MainCoatingSystemDetails = "SMMobile/SiteSpecMobile/GetAllSiteSpecMain_MainCoatingSystemDetails/";
        public const string GetAllSiteSpec_MinorCoat_ProductDetails = "SMMobile/SiteSpecMobile/GetAllSiteSpec_MinorCoat_ProductDetails/";
        public const string GetAllSiteSpec_QualityVerification_RecoatTimeDetails = "SMMobile/SiteSpecMobile/GetAllSiteSpec_QualityVerification_RecoatTimeDetails/";
        public const string GetAllSurfacePrep_SystemPositionDetails = "SMMobile/SiteSpecMobile/GetAllSurfacePrep_SystemPositionDetails/";
        public const string GetFreeTextValueByReferenceCodeId = "SMMobile/SiteSpecMobile/GetFreeTextValueByReferenceCodeId/";
        public const string GetHullMapImagesMobSync = "SMMobile/BELRANIXMobile/GetHullMapImagesMobSync/";
        public const string GetTankDataForMobileHLV = "SMMobile/BELRANIXMobile/GetTankDataForMobileHLV/";
        /// <summary>
        /// Same text as APIServiceQueries.DOWNLOAD_SITESPEC_REGENERATE_METADATA, trailing slash
        /// included.
        /// </summary>
        public const string GeneratePdfByProjectID = "SMMobile/SiteSpecMobile/GeneratePdfByProjectID/";
        public const string GetLLVTanksMobSync = "SMMobile/BELRANIXMobile/GetLLVTanksMobSync/";
        public const string GetBSRDetailsByProjectID = "SMMobile/BSRMobile/GetBSRDetailsByProjectID/";
        public const string GetDocumentDetailsByProjectId_Sync = "SMMobile/MediaMobile/GetDocumentDetailsByProjectId_Sync";
    }
}
