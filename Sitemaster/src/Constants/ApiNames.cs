/*
 * Gathers names and relative endpoint paths used by sync code: string constants, one full endpoint
 * list, and smaller lists drawn from it. Every entry of ApiSizeUpdateList, MasterApiList and
 * APIForAdditionalData also appears in ApiList with the same spelling, so a path changed in one
 * place needs the same change in the others. The paths are matched as exact strings, and a
 * trailing slash counts.
 */
using System;
using System.Collections.Generic;

namespace Sitemaster.Constants
{
    public partial class ApiNames
    {
        /// <summary>
        /// These are const, so each caller gets the value compiled in, and changing one means
        /// rebuilding every caller.
        /// </summary>
        public const string BELRANIXMobile = "BELRANIXMobile";
        public const string MediaMobile = "MediaMobile";
        public const string Sitespec = "Sitespec";
        public const string MasterData = "MasterData";
        public const string CDIMobile = "CDIMobile";
        public const string BSRMobile = "BSRMobile";
        public const string ProjectSyncList = "ProjectSyncList";
        /// <summary>
        /// Unlike the constants around them, FileSize and FileSizeNon hold values that differ from
        /// their names.
        /// </summary>
        public const string FileSize = "Size";
        public const string FileSizeNon = "none";
        public const bool IsList = true;

        /// <summary>
        /// The getter builds a new list on every read, so a caller that adds or removes entries
        /// changes only its own copy. Its 28 entries are what NetSpeedAdjust counts.
        /// </summary>
        public static List<string> ApiList
        {
            get
            {
                return new List<string>() {
                    "SMMobile/MasterData/GetAllProductMasterDataByProject",
                    "SMMobile/MasterData/GetAllProductThinnerMasterDataByProject",
                    "SMMobile/SiteSpecMobile/GetAllSiteSpecMain_MainCoatingSystemDetails/",
                    "SMMobile/SiteSpecMobile/GetAllSiteSpec_MinorCoat_ProductDetails/",                    
                    "SMMobile/SiteSpecMobile/GetAllSiteSpec_QualityVerification_RecoatTimeDetails/",
                    "SMMobile/SiteSpecMobile/GetAllSurfacePrep_SystemPositionDetails/",
                    "SMMobile/BELRANIXMobile/GetHullMapImagesMobSync/",
                    "SMMobile/BELRANIXMobile/GetLLVTanksMobSync/",
                    "SMMobile/BELRANIXMobile/GetTankDataForMobileHLV/",
                    "SMMobile/BSRMobile/GetBSRDetailsByProjectID/",
                    "SMMobile/MasterData/GetPhasesAndSubPhasesByProjectId/",
                    "SMMobile/CDIMobile/GetCDILiveInfo",
                    "SMMobile/MiscTasksMobile/GetPDPDetailsByProjectId",
                    "SMMobile/BELRANIXMobile/SyncIndexDetails_ByProject",
                    "SMMobile/BELRANIXMobile/GetIndexDetails_Mobile/",
                    "SMMobile/BELRANIXMobile/SyncIndexDetails_Mobile_Appversion",
                    "SMMobile/MasterData/GetSupportTeamMembersData/",
                    "SMMobile/MediaMobile/SyncFolderStructureAndImageDetails",
                    "SMMobile/SiteSpecMobile/GetSiteSpecDetailsByProjectID/",                    
                    "SMMobile/BELRANIXMobile/GetIRWebDetails_Sync",
                    "SMMobile/MasterData/GetReferenceCodeData",
                    "SMMobile/MasterData/GetCompetitorMasterData",
                    "SMMobile/MasterData/GetCascadingData_IR",
                    "SMMobile/MasterData/GetAllFactorySiteMasterData",
                    "SMMobile/MasterData/GetAllSystemPositionCodeData",
                    "SMMobile/SiteSpecMobile/GetAllApplicationGuideTemperature",
                    "SMMobile/MediaMobile/GetDocumentDetailsByProjectId_Sync",
                    "SMMobile/SiteSpecMobile/GeneratePdfByProjectID/"};
            }
        }

        /// <summary>
        /// Also rebuilt on each read; it holds a single path that also appears in ApiList.
        /// </summary>
        public static List<string> ApiSizeUpdateList
        {
            get
            {
                return new List<string>() {
                    "SMMobile/BELRANIXMobile/GetIRWebDetails_Sync"
                };
            }
        }

        /// <summary>
        /// MasterApiList and APIForAdditionalData are static fields created once, so a change any
        /// caller makes to them is seen by every later reader. GetAllFactorySiteMasterData is in
        /// both lists.
        /// </summary>
        public static List<string> MasterApiList = new List<string>() {
                    "SMMobile/MasterData/GetReferenceCodeData",
                    "SMMobile/MasterData/GetCompetitorMasterData",
                    "SMMobile/MasterData/GetAllFactorySiteMasterData",
                    "SMMobile/MasterData/GetAllSystemPositionCodeData",
                    "SMMobile/MasterData/GetCascadingData_IR",
                    "SMMobile/MasterData/GetSupportTeamMembersData/"};

        public static List<string> APIForAdditionalData = new List<string>() {
                    "SMMobile/BELRANIXMobile/GetHullMapImagesMobSync/",
                    "SMMobile/BELRANIXMobile/GetLLVTanksMobSync/",
                    "SMMobile/BELRANIXMobile/GetTankDataForMobileHLV/",
                    "SMMobile/MasterData/GetAllFactorySiteMasterData",
                    "SMMobile/MasterData/GetPhasesAndSubPhasesByProjectId/",
                    "SMMobile/BELRANIXMobile/SyncIndexDetails_Mobile_Appversion",                   
                    "SMMobile/SiteSpecMobile/GetAllSiteSpec_QualityVerification_RecoatTimeDetails/"};

        /// <summary>
        /// Parsed once when the type loads. The string has no time zone, so the result's Kind is
        /// Unspecified.
        /// </summary>
        public static DateTime LastSyncDateTime = Convert.ToDateTime("1900-01-01T23:58:39");
        /// <summary>
        /// The names from here on are static fields rather than const, so they are read at run time
        /// and can be reassigned.
        /// </summary>
        public static string AzureUpload = "AzureUpload";
        public static string AzureDownload = "AzureDownload";
        public static string SiteSpecMenu = "SiteSpecMenu";
        public static string SiteSpecDetails = "SiteSpecDetails";
        public static string SiteSpecMenuDetails = "SiteSpecMenuDetails";
        public static string DownloadDocumentFromAzure = "DownloadDocumentFromAzure";
        /// <summary>
        /// Set once from ApiList.Count when the type initialises, which gives 28 as a double.
        /// Changing a list returned at run time does not alter it.
        /// </summary>
        public static double NetSpeedAdjust = ApiList.Count;
        public static string Login = "Login";
    }
}
