/*
 * Holds the relative endpoint paths the mobile client uses for server calls, grouped by feature
 * area, plus one message string. Every route starts with "SMMobile/", so a caller must add a base
 * address itself. All members are compile-time string constants with no state or behaviour. Paths
 * ending in "/" leave room for a further segment added by string concatenation, while the rest
 * form a complete path as written.
 */
namespace Sitemaster.Constants
{
    public class ApiRoutePathConstant
    {
        #region Site Spec Routes
        /// <summary>
        /// The trailing slash makes any value appended directly become the last path segment;
        /// without it, that value would run into the endpoint name.
        /// </summary>
        internal const string GetFreeTextValueByReferenceCodeId = "SMMobile/SiteSpecMobile/GetFreeTextValueByReferenceCodeId/";

        internal const string GetAllSiteSpecMain_MainCoatingSystemDetails = "SMMobile/SiteSpecMobile/GetAllSiteSpecMain_MainCoatingSystemDetails/";

        internal const string GetAllSiteSpec_MinorCoat_ProductDetails = "SMMobile/SiteSpecMobile/GetAllSiteSpec_MinorCoat_ProductDetails/";

        internal const string GetAllSiteSpec_QualityVerification_RecoatTimeDetails = "SMMobile/SiteSpecMobile/GetAllSiteSpec_QualityVerification_RecoatTimeDetails/";

        internal const string GetAllSurfacePrep_SystemPositionDetails = "SMMobile/SiteSpecMobile/GetAllSurfacePrep_SystemPositionDetails/";

        internal const string GetSiteSpecDetailsByProjectID = "SMMobile/SiteSpecMobile/GetSiteSpecDetailsByProjectID/";

        /// <summary>
        /// Follows the same trailing-slash form as the other Site Spec routes, so a value can be
        /// appended directly.
        /// </summary>
        internal const string GetSSPDFSize = "SMMobile/SiteSpecMobile/GeneratePdfByProjectID/";

        #endregion

        #region General Master Data routes

        /// <summary>
        /// These master-data routes have no trailing slash, so anything appended to them would need
        /// its own separator. The phase and support-team routes below are the only ones in this
        /// group that end in "/".
        /// </summary>
        internal const string GetAllTaskTypeCodes = "SMMobile/MasterData/GetAllTaskTypeCodes";

        internal const string GetAllTaskTypeCodesMinorSystems = "SMMobile/MasterData/GetAllTaskTypeCodesMinorSystems";

        internal const string GetReferenceCodeData = "SMMobile/MasterData/GetReferenceCodeData";

        internal const string GetCompetitorMasterData = "SMMobile/MasterData/GetCompetitorMasterData";

        internal const string GetAllProductMasterData = "SMMobile/MasterData/GetAllProductMasterData";

        internal const string GetAllProductMasterDataByProject = "SMMobile/MasterData/GetAllProductMasterDataByProject";

        internal const string GetAllProductThinnerMasterData = "SMMobile/MasterData/GetAllProductThinnerMasterData";

        internal const string GetAllProductThinnerMasterDataByProject = "SMMobile/MasterData/GetAllProductThinnerMasterDataByProject";

        internal const string GetAllSystemPositionCodeData = "SMMobile/MasterData/GetAllSystemPositionCodeData";

        internal const string GETCASCADINGDATA_IR = "SMMobile/MasterData/GetCascadingData_IR";

        /// <summary>
        /// Ends in "/", unlike most of its neighbours, so a value can be concatenated straight
        /// after it.
        /// </summary>
        internal const string GetPhasesAndSubPhasesByProjectId = "SMMobile/MasterData/GetPhasesAndSubPhasesByProjectId/";

        internal const string GetRecentEditsByProjectId = "SMMobile/MasterData/GetRecentEditDataByProjectId";

        internal const string SyncSupportData = "SMMobile/MasterData/GetSupportTeamMembersData/";


        internal const string GetAllFactorySiteMasterData = "SMMobile/MasterData/GetAllFactorySiteMasterData";


        #endregion

        #region SSP support data routes

        internal const string GetAllSiteSpecProductImmersionTemperature = "SMMobile/SiteSpecMobile/GetAllApplicationGuideTemperature";

        #endregion

        #region Media Data Routes
        internal const string GetAllMediaFolderData = "SMMobile/MediaMobile/SyncFolderStructureAndImageDetails";
        #endregion

        #region IR

        /// <summary>
        /// Uses the same "BELRANIXMobile" controller prefix as the other IR routes and the
        /// secondary-system route at the end of the class.
        /// </summary>
        internal const string SYNC_IR_DATA = "SMMobile/BELRANIXMobile/SyncIndexDetails_ByProject";

        internal const string GetHullImagesMobSync = "SMMobile/BELRANIXMobile/GetHullMapImagesMobSync/";

        internal const string GetTankDataForHLV = "SMMobile/BELRANIXMobile/GetTankDataForMobileHLV/";

        internal const string GetTankDataForLLV = "SMMobile/BELRANIXMobile/GetLLVTanksMobSync/";

        internal const string GetIndexDetails_Mobile = "SMMobile/BELRANIXMobile/GetIndexDetails_Mobile/";

        internal const string GetIRWebDetails_Sync = "SMMobile/BELRANIXMobile/GetIRWebDetails_Sync";

        internal const string GetIndexProjectList = "SMMobile/BELRANIXMobile/SyncIndexDetails_Mobile_Appversion";

        #endregion

        #region Blast Report

        internal const string GetBSRDetailsByProjectID = "SMMobile/BSRMobile/GetBSRDetailsByProjectID/";

        #endregion
        #region CDI

        /// <summary>
        /// This is the only member declared public, so other assemblies can read it. As a const,
        /// its value is copied into those assemblies when they are built, so changing it means
        /// rebuilding them as well.
        /// </summary>
        public const string GetCDIDetailsByProjectID = "SMMobile/CDIMobile/GetCDILiveInfo";

        /// <summary>
        /// Being internal const, this value is copied into each caller in this assembly when it is
        /// compiled.
        /// </summary>
        internal const string SyncCDIDetailsByProjectId = "SMMobile/CDIMobile/SyncCDIDetails";

        #endregion


        #region Library Documents

        internal const string GetAllDocumentsByProjectID = "SMMobile/MediaMobile/GetDocumentDetailsByProjectId_Sync";

        #endregion


        #region PDP
        internal const string GetPDPDetailsByProjectId = "SMMobile/MiscTasksMobile/GeneratePDPPdfByProjectID_Sync/";

        internal const string GetAllPDPDetailsByProjectID = "SMMobile/MiscTasksMobile/GetPDPDetailsByProjectId";

        #endregion

        /// <summary>
        /// Declared outside any region and has no trailing slash, so it is used as a complete path.
        /// </summary>
        internal const string GetAllApiSize = "SMMobile/SizeMobile/GetSizebyApi";
        #region Error Log

        internal const string SyncErrorLog = "SMMobile/MasterData/SyncErrorLog/";

        #endregion
        #region Error

        /// <summary>
        /// This is a plain message text, not a path, and unlike every other member it has no
        /// "SMMobile/" prefix.
        /// </summary>
        internal const string Error = "Error occured.";
        #endregion
        /// <summary>
        /// Declared outside the IR region but shares its "BELRANIXMobile" prefix, and it has no
        /// trailing slash.
        /// </summary>
        internal const string SYNC_IR_SECSYS_DATA = "SMMobile/BELRANIXMobile/SynIndexDetails_ByProjectSecondarySystems";
    }

}
