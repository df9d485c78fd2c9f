/*
 * Estimates how much data a project sync has to move, and turns that into a progress percentage
 * and a time-left figure. GetSizeDetails resets the static counters and calls SetProgress with an
 * empty API name. That call fetches server-side estimates, builds local per-API estimates from the
 * database through the Get...Details helpers, scales some of them, and fixes TotalSize as the
 * baseline. Each later SetProgress call names an API that finished or reported a batch:
 * CalculateSize drops or shrinks its entry and recomputes the remaining ProgressSize, from which
 * speed, time left and the percentage in progressSizeBO follow. All this state is static, so one
 * sizing run is shared by every instance and must begin with the reset.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Newtonsoft.Json;

using Sitemaster.Constants;
using Sitemaster.DataBase;
using Sitemaster.Interfaces;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Models.DBModels;
using Sitemaster.Network;
using Sitemaster.Utility;

namespace Sitemaster.Controllers
{
    /// <summary>
    /// Instances carry only the IUpdateScreen they are given; every counter and estimate list below
    /// is static, so all instances and the static SetProgress read and write one shared sizing run.
    /// </summary>
    public class SizeApiController : BaseController
    {
        /// <summary>
        /// Only its Seconds component is read, by UpdateSizeApi, where it multiplies the size of
        /// each API in ApiSizeUpdateList.
        /// </summary>
        public static TimeSpan ApicallTime;
        /// <summary>
        /// Holds the span last passed to SetProgress, before SetProgress reuses its local copy for
        /// the time-left estimate; it is copied into the SizeLog built there.
        /// </summary>
        public static TimeSpan ExecutionTime;
        /// <summary>
        /// Baseline of the whole run: set once, equal to the first remaining total that
        /// CalculateSize computes while flag is true, and left alone afterwards.
        /// </summary>
        public static long TotalSize = 0;
        /// <summary>
        /// Estimated bytes still to sync, the sum of every entry left in sizeBOslocal and
        /// sizeBOsServer, recomputed by each CalculateSize call.
        /// </summary>
        public static long ProgressSize = 0;
        /// <summary>
        /// ProgressSize as it stood at the last GetSyncedData call; 0 means no call yet since the
        /// reset in GetSizeDetails.
        /// </summary>
        public static long TempProgressSize = 0;
        /// <summary>
        /// Last published percentage, 0 to 100; in the rounding branch of SetProgress it only ever
        /// rises.
        /// </summary>
        public static int Currentprogress = 0;
        /// <summary>
        /// Set by GetSizeDetails and cleared by the next CalculateSize, which uses it to know when
        /// to fix TotalSize.
        /// </summary>
        public static bool flag = false;
        /// <summary>
        /// Speed is the sizing-phase rate used for the time left on all remaining data; SyncSpeed
        /// is the rate of the latest batch; LogSpeed is the rate over the data synced since the
        /// previous update, stored in the log.
        /// </summary>
        public static double Speed = 0;
        public static double SyncSpeed = 0;
        public static double LogSpeed = 0;
        public static List<SM_Mob_SyncDateTimeKeeper> sM_Mob_SyncDateTimeKeeper;
        /// <summary>
        /// Local per-API estimates built by GetSizeDetailAsync; entries are removed as their APIs
        /// complete, so what remains is what is still to sync.
        /// </summary>
        public static List<SizeBO> sizeBOslocal;
        /// <summary>
        /// Server-side per-API estimates from APIInterface.GetWebSizeDetails, handled the same way
        /// as sizeBOslocal.
        /// </summary>
        public static SizeApiWebList sizeBOsServer;
        /// <summary>
        /// Latest percentage and time-left snapshot, replaced as a whole object on each SetProgress
        /// update.
        /// </summary>
        public static ProgressSizeBO progressSizeBO = new ProgressSizeBO();
        /// <summary>
        /// The screen is handed on to SiteSpecController and to the inspection-record load while
        /// local sizes are computed.
        /// </summary>
        public SizeApiController(IUpdateScreen updateScreen)
        {
            this.updateScreen = updateScreen;
        }
        /// <summary>
        /// Used by SetProgress, whose instance is given no IUpdateScreen.
        /// </summary>
        public SizeApiController()
        {

        }

        /// <summary>
        /// To Get Size Till LastSync Date 
        /// </summary>
        /// <param name="projectID"></param>
        /// <returns></returns>
        public async Task<bool> GetSizeDetails(long projectID, CancellationToken cancellationToken, System.Net.Http.HttpClient _client = null)
        {
            // Resets every counter before sizing, so a previous run's totals and percentage do not
            // leak into this one.
            try
            {
                // Setting flag here makes the first CalculateSize of this run store its result as
                // TotalSize.
                flag = true;
                TempProgressSize = 0;
                LogSpeed = 0;
                ProgressSize = 0;
                TotalSize = 0;
                sizeBOslocal = new List<SizeBO>();
                sizeBOsServer = new SizeApiWebList();
                Currentprogress = 0;
                // Sizing is skipped entirely when no sync is in progress, and false is returned.
                if (DataFlowClass.IsSyncProgress)
                {
                    // An empty API name with remove true selects the initial-sizing path of
                    // SetProgress: fetch server sizes, compute local sizes, set the baseline and
                    // the first speed.
                    await SetProgress("", projectID, new TimeSpan(), true, _client:_client, cancellationToken:cancellationToken);
                    // The sync can be stopped while sizing awaits the network, so the flag is read
                    // again; true means sizing finished under a sync that is still running.
                    if (DataFlowClass.IsSyncProgress)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                // An authorization failure is rethrown with exactly that message, compared without
                // regard to case, so callers can recognise it by text; any other exception is
                // rethrown as it is.
                if (ex.Message.ToUpper() == "Authorization has been denied for this request".ToUpper())
                {
                    throw new Exception("Authorization has been denied for this request");
                }
                else
                {
                    throw ex;
                }
            }
        }

        /// <summary>
        /// To Get Size Per Project
        /// </summary>
        /// <param name="projectId"></param>
        /// <returns></returns>
        internal async Task<List<SizeBO>> GetSizeDetailAsync(long projectId)
        {
            // Builds one SizeBO per API the sync calls, each holding the byte and record estimate
            // its helper computes from local data. Only the first four carry the keeper's last
            // sync date; the rest use the default DateTime. The helpers log their own failures;
            // any failure that reaches this catch is logged and surfaced as the generic
            // calculation-error message.
            try
            {
                List<SizeBO> sizeBOs = new List<SizeBO>();
                sizeBOs.Add(
                new SizeBO()
                {
                    ProjectId = projectId,
                    ApiName = "SMMobile/BELRANIXMobile/SyncIndexDetails_ByProject",
                    LastSyncDate = DBHelper.GetDBHelper().GetKeeperSyncDateTime(projectId, "SMMobile/BELRANIXMobile/SyncIndexDetails_ByProject").LastSyncDateTime,
                    Size = await GetInspectionRecordsAsync(projectId)
                });
                sizeBOs.Add(
                new SizeBO()
                {
                    ProjectId = projectId,
                    ApiName = "SMMobile/MediaMobile/SyncFolderStructureAndImageDetails",
                    LastSyncDate = DBHelper.GetDBHelper().GetKeeperSyncDateTime(projectId, "SMMobile/MediaMobile/SyncFolderStructureAndImageDetails").LastSyncDateTime,
                     Size =GetMasterDataAsync(projectId)
                });
                sizeBOs.Add(
                new SizeBO()
                {
                    ProjectId = projectId,
                    ApiName = ApiNames.AzureUpload,
                    LastSyncDate = DBHelper.GetDBHelper().GetKeeperSyncDateTime(projectId, ApiNames.AzureUpload).LastSyncDateTime,
                     Size =GetImagesUploadToAzureAsync(projectId)
                });
                sizeBOs.Add(
                new SizeBO()
                {
                    ProjectId = projectId,
                    ApiName = ApiNames.AzureDownload,
                    LastSyncDate = DBHelper.GetDBHelper().GetKeeperSyncDateTime(projectId, ApiNames.AzureDownload).LastSyncDateTime,
                    Size = GetImagesDownloadToAzure(projectId)
                });
                sizeBOs.Add(
                new SizeBO()
                {
                    ProjectId = projectId,
                    ApiName = ApiNames.SiteSpecMenu,
                    LastSyncDate = new DateTime(),
                    Size = GetSiteSpecMenuData(projectId)
                });
                sizeBOs.Add(
                new SizeBO()
                {
                    ProjectId = projectId,
                    ApiName = "SMMobile/BSRMobile/GetBSRDetailsByProjectID/",
                    LastSyncDate = new DateTime(),
                    Size = GetBSRDetails(projectId)
                });
                sizeBOs.Add(
                new SizeBO()
                {
                    ProjectId = projectId,
                    ApiName = ApiNames.SiteSpecDetails,
                    LastSyncDate = new DateTime(),
                    Size = GetSiteSpecDetails(projectId)
                });
                sizeBOs.Add(
                new SizeBO()
                {
                    ProjectId = projectId,
                    ApiName = ApiNames.DownloadDocumentFromAzure,
                    LastSyncDate = new DateTime(),
                    Size = GetDownloadDocumentFromAzure(projectId)
                });
                sizeBOs.Add(
               new SizeBO()
               {
                   ProjectId = projectId,
                   ApiName = "SMMobile/MasterData/SyncErrorLog/",
                   LastSyncDate = new DateTime(),
                   Size = GetNewlyAddedErrorLogData(projectId)
               });
				sizeBOs.Add(
			   new SizeBO()
			   {
				   ProjectId = projectId,
				   ApiName = "SMMobile/CDIMobile/SyncCDIDetails",
				   LastSyncDate = new DateTime(),
				   Size = GetCDISizeDetails(projectId)
			   });
				sizeBOs.Add(
                new SizeBO()
                {
                    ProjectId = projectId,
                    ApiName = "SMMobile/MasterData/GetPhasesAndSubPhasesByProjectId/",
                    LastSyncDate = new DateTime(),
                    Size = GetProjectPasheSubPhaseSizeDetails(projectId)
                });
                return sizeBOs;
            }
            catch (Exception ex)
            {
                // Every sizing helper logs under the same GetSizebyApi name and throws the same
                // formatted message, so callers see one kind of failure whichever part failed.
                DBHelper.TraceErrorLog(ex, projectId, "SMMobile/SizeMobile/GetSizebyApi", IncompleteSyncStatus.SyncError);
                throw new Exception(string.Format(ResourceConstants.SYNC_ERROR_Msg, ResourceConstants.Calculation));
            }
        }

		/// <summary>
		/// CDI Size Details
		/// </summary>
		/// <param name="projectId"></param>
		/// <returns></returns>
		internal SizeDetails GetCDISizeDetails(long projectId)
		{
			// Adds the JSON length of each non-null part of the CDI sync data. Count becomes 1 if
			// any part exists, since the parts travel as one CDI record rather than one record per
			// part. Because IsList is false in each GetSize call, the "Size" argument has no
			// effect and only the serialized length counts.
			SizeDetails sizeDetails = new SizeDetails();
			try
			{
				sizeDetails.Size = 0;
				sizeDetails.Count = 0;
				CDILiveBO cDILiveBO = new CDILiveBO();
				cDILiveBO = CDIDL.GetMobileDataForSync(projectId);
				if (cDILiveBO != null)
				{
					if (cDILiveBO.CDIVesselData != null)
					{
						sizeDetails.Size += GetSize(cDILiveBO.CDIVesselData, "SMMobile/CDIMobile/SyncCDIDetails", "Size", false);
						sizeDetails.Count = 1;
					}
					if (cDILiveBO.CDIProjectVesselScheduleBO != null)
					{
						sizeDetails.Size += GetSize(cDILiveBO.CDIProjectVesselScheduleBO, "SMMobile/CDIMobile/SyncCDIDetails", "Size", false);
						sizeDetails.Count = 1;
					}
					if (cDILiveBO.CDICAExtraTaskBOData != null && cDILiveBO.CDICAExtraTaskBOData.TechServiceSpecificMobileBOList != null)
					{
						sizeDetails.Size += GetSize(cDILiveBO.CDICAExtraTaskBOData.TechServiceSpecificMobileBOList, "SMMobile/CDIMobile/SyncCDIDetails", "Size", false);
						sizeDetails.Count = 1;
					}
					if (cDILiveBO.CDIHistoryOfLastAFApplicationBOData != null)
					{
						sizeDetails.Size += GetSize(cDILiveBO.CDIHistoryOfLastAFApplicationBOData, "SMMobile/CDIMobile/SyncCDIDetails", "Size", false);
						sizeDetails.Count = 1;
					}
				}
				return sizeDetails;
			}
			catch (Exception ex)
			{
				DBHelper.TraceErrorLog(ex, projectId, "SMMobile/SizeMobile/GetSizebyApi", IncompleteSyncStatus.SyncError);
				throw new Exception(string.Format(ResourceConstants.SYNC_ERROR_Msg, ResourceConstants.Calculation));
			}
		}
		/// <summary>
		/// Download Document From Azure Size Details
		/// </summary>
		/// <param name="projectId"></param>
		/// <returns></returns>
		public SizeDetails GetDownloadDocumentFromAzure(long projectId)
        {
            // Each document counts its byte content length, or its stored Size when no content is
            // loaded, plus its JSON length, through the DownloadDocumentFromAzure branch of
            // GetSizeBytes.
            SizeDetails sizeDetails = new SizeDetails();
            try
            {
                List<SM_ML_Documents> sM_ML_DocumentsList = MediaDL.GetDownloadDocumentsFromAzureAsync(projectId);
                // An empty list leaves both Size and Count at 0.
                if (sM_ML_DocumentsList.Count > 0)
                {
                    sizeDetails.Size = GetSizeBytes(sM_ML_DocumentsList, ApiNames.DownloadDocumentFromAzure, "Size", true);
                    sizeDetails.Count = sM_ML_DocumentsList.Count;
                }
                return sizeDetails;
            }
            catch (Exception ex)
            {
                DBHelper.TraceErrorLog(ex, projectId, "SMMobile/SizeMobile/GetSizebyApi", IncompleteSyncStatus.SyncError);
                throw new Exception(string.Format(ResourceConstants.SYNC_ERROR_Msg, ResourceConstants.Calculation));
            }
        }

        /// <summary>
        /// To Get BSR Size
        /// </summary>
        /// <param name="projectId"></param>
        /// <returns></returns>
        internal SizeDetails GetBSRDetails(long projectId)
        {
            // Sizes newly added batch summaries through GetSizeBytes in "Size" mode. The name
            // "BSRMobile" passed with them is not the API name stored on the SizeBO, so it is
            // compared against the constants in GetSizeBytes rather than used as a key.
            SizeDetails sizeDetails = new SizeDetails();
            try
            {
                ObservableCollection<BatchSummaryBO> batchSummaryBO = new ObservableCollection<BatchSummaryBO>();
                BSRDL bsrDL = new BSRDL();
                batchSummaryBO = bsrDL.GetNewlyAddedBSRData(projectId);
                // A null or empty collection leaves the estimate at zero.
                if (batchSummaryBO != null && batchSummaryBO.Count > 0)
                {
                    sizeDetails.Size = GetSizeBytes(batchSummaryBO, "BSRMobile", "Size", true);
                    sizeDetails.Count = batchSummaryBO.Count;
                }
                return sizeDetails;
            }
            catch (Exception ex)
            {
                DBHelper.TraceErrorLog(ex, projectId, "SMMobile/SizeMobile/GetSizebyApi", IncompleteSyncStatus.SyncError);
                throw new Exception(string.Format(ResourceConstants.SYNC_ERROR_Msg, ResourceConstants.Calculation));
            }
        }

        /// <summary>
        /// To Get SSP Size
        /// </summary>
        /// <param name="projectID"></param>
        /// <returns></returns>
        internal SizeDetails GetSiteSpecDetails(long projectID)
        {
            // Sizes the issued site specs as their JSON length, plus a fixed 300000 per spec. For
            // example, 4 specs whose JSON totals 6,000 characters give 6,000 + 1,200,000 =
            // 1,206,000.
            SizeDetails sizeDetails = new SizeDetails();
            try
            {
                SiteSpecController siteSpecController = new SiteSpecController(updateScreen);
                List<SiteSpecIssuedBO> sitespec = siteSpecController.GetIssuesSiteSpecDetails(projectID);
                if (sitespec != null && sitespec.Count > 0)
                {
                    sizeDetails.Size = GetSize(sitespec, ApiNames.SiteSpecDetails, "none", true);
                    sizeDetails.Size += sitespec.Count * 300000L;
                    sizeDetails.Count = sitespec.Count;
                }
                return sizeDetails;
            }
            catch (Exception ex)
            {
                DBHelper.TraceErrorLog(ex, projectID, "SMMobile/SizeMobile/GetSizebyApi", IncompleteSyncStatus.SyncError);
                throw new Exception(string.Format(ResourceConstants.SYNC_ERROR_Msg, ResourceConstants.Calculation));
            }
        }

        /// <summary>
        /// To Get Site Spec Menu Data
        /// </summary>
        /// <param name="projectId"></param>
        /// <returns></returns>
        internal SizeDetails GetSiteSpecMenuData(long projectId)
        {
            // Sizes only the menu entries whose PDF still has to be fetched. Those are entries
            // that name a Jot spec but have no Jot PDF bytes, or entries that name a site spec,
            // have no Jot spec name and no site spec PDF bytes. An entry with a Jot name and Jot
            // bytes present is skipped even if its site spec PDF is missing.
            SizeDetails sizeDetails = new SizeDetails();
            try
            {
                SSPECDL sSPECDL = new SSPECDL();
                List<SM_SS_SiteSpecMenu> sM_SS_SiteSpecMenuListAll = sSPECDL.GetSiteSpecMenuData(projectId);

                if (sM_SS_SiteSpecMenuListAll.Count > 0)
                {
                    List<SM_SS_SiteSpecMenu> sM_SS_SiteSpecMenuList = sM_SS_SiteSpecMenuListAll
                        .Where(x =>
                        (
                            (x.JotSpecFullName != null && x.JotSpecFullName.Length > 0) && (x.JotSpecPdfByteContent == null || x.JotSpecPdfByteContent.Length == 0)
                        )
                        ||
                        (
                            (x.SiteSpecFullName != null && x.SiteSpecFullName.Length > 0)
                            &&
                            (x.JotSpecFullName == null || x.JotSpecFullName.Length == 0
                            )
                         &&
                            ((x.SiteSpecPdfByteContent == null || x.SiteSpecPdfByteContent.Length == 0))
                        )
                        )
                        .ToList();
                    // The "none" mode counts JSON length only; the PDF content of these entries is
                    // empty by the filter above, so it adds nothing.
                    sizeDetails.Size = GetSize(sM_SS_SiteSpecMenuList, ApiNames.SiteSpecMenu, "none", true);
                    sizeDetails.Count = sM_SS_SiteSpecMenuList.Count;
                }
                return sizeDetails;
            }
            catch (Exception ex)
            {
                DBHelper.TraceErrorLog(ex, projectId, "SMMobile/SizeMobile/GetSizebyApi", IncompleteSyncStatus.SyncError);
                throw new Exception(string.Format(ResourceConstants.SYNC_ERROR_Msg, ResourceConstants.Calculation));
            }
        }

        /// <summary>
        /// To Get Images Upload To Azure
        /// </summary>
        /// <param name="projectId"></param>
        /// <returns></returns>
        internal SizeDetails GetImagesUploadToAzureAsync(long projectId)
        {
            // Each image counts its ImageData length, when present, plus its JSON length, through
            // the AzureUpload branch of GetSizeBytes.
            SizeDetails sizeDetails = new SizeDetails();
            try
            {
                List<SM_ML_ShipPartImages> ImageLists = MediaDL.GetImagesUploadToAzure(projectId);
                if (ImageLists.Count > 0)
                {
                    sizeDetails.Size = GetSizeBytes(ImageLists, ApiNames.AzureUpload, "Size", true);

                    sizeDetails.Count = ImageLists.Count;
                }
                return sizeDetails;
            }
            catch (Exception ex)
            {
                DBHelper.TraceErrorLog(ex, projectId, "SMMobile/SizeMobile/GetSizebyApi", IncompleteSyncStatus.SyncError);
                throw new Exception(string.Format(ResourceConstants.SYNC_ERROR_Msg, ResourceConstants.Calculation));
            }
        }

        /// <summary>
        /// To Get Images Download From Azure
        /// </summary>
        /// <param name="projectId"></param>
        /// <returns></returns>
        internal SizeDetails GetImagesDownloadToAzure(long projectId)
        {
            // Sizes the images waiting to be downloaded through GetSizeBytes in "Size" mode under
            // the AzureDownload name; an empty list gives zero size and count.
            SizeDetails sizeDetails = new SizeDetails();
            try
            {
                List<SM_ML_ShipPartImages> ImageLists = MediaDL.GetImagesDownloadToAzure(projectId);
                if (ImageLists.Count > 0)
                {
                    sizeDetails.Size = GetSizeBytes(ImageLists, ApiNames.AzureDownload, "Size", true);
                    sizeDetails.Count = ImageLists.Count;
                }
                return sizeDetails;
            }
            catch (Exception ex)
            {
                DBHelper.TraceErrorLog(ex, projectId, "SMMobile/SizeMobile/GetSizebyApi", IncompleteSyncStatus.SyncError);
                throw new Exception(string.Format(ResourceConstants.SYNC_ERROR_Msg, ResourceConstants.Calculation));

            }
        }

        /// <summary>
        /// To Get MasterData Async 
        /// </summary>
        /// <param name="projectId"></param>
        /// <returns></returns>
        internal SizeDetails GetMasterDataAsync(long projectId)
        {
            // Separate running values for each media kind are summed at the end into one size for
            // the folder-structure-and-images API.
            long ShipPartImageSize = 0;
            long VideosSize = 0;
            long ImagesSize = 0;
            long DocumentSize = 0;
            int Totalcounter = 0;
            SizeDetails sizeDetails = new SizeDetails();
            try
            {
                FolderSyncShipImagesBO folderSyncShipImagesBO = new FolderSyncShipImagesBO();
                // The record count adds one per media entry per image or video it holds, plus the
                // number of image details and document details.
                folderSyncShipImagesBO = MediaDL.GetShipPartImageForSync(projectId, true);
                if (folderSyncShipImagesBO != null)
                {
                    if (folderSyncShipImagesBO.ImageDetails.Count > 0)
                    {
                        // Image details are sized in "Size" mode, so each item's own Size property
                        // is added to its JSON length.
                        ShipPartImageSize = GetSize(folderSyncShipImagesBO.ImageDetails, "SMMobile/MediaMobile/SyncFolderStructureAndImageDetails", "Size", true);
                    }
                    if (folderSyncShipImagesBO.MediaLibrary.Count > 0)
                    {
                        foreach (MediaLibraryBO md in folderSyncShipImagesBO.MediaLibrary)
                        {
                            if (md.ShipPartImage != null)
                            {
                                ImagesSize = GetSize(new List<ShipPartImageBO> { md.ShipPartImage }, "SMMobile/MediaMobile/SyncFolderStructureAndImageDetails", "Size", true);
                                Totalcounter++;

                            }
                            if (md.ShipPartVideo != null)
                            {
                                VideosSize = GetSize(md.ShipPartVideo, "SMMobile/MediaMobile/SyncFolderStructureAndImageDetails", "Size", true);
                                Totalcounter++;
                            }
                        }
                    }
                    // DocumentSize is never assigned in this method, so it contributes 0;
                    // documents add to the count but not to this size.
                    sizeDetails.Size = ShipPartImageSize + DocumentSize + ImagesSize + VideosSize;
                    if (folderSyncShipImagesBO.ImageDetails != null)
                    {
                        Totalcounter += folderSyncShipImagesBO.ImageDetails.Count;
                    }

                    if (folderSyncShipImagesBO.DocumentDetails != null)
                    {
                        Totalcounter += folderSyncShipImagesBO.DocumentDetails.Count;
                    }
                    sizeDetails.Count = Totalcounter;
                }
                return sizeDetails;
            }
            catch (Exception ex)
            {
                DBHelper.TraceErrorLog(ex, projectId, "SMMobile/SizeMobile/GetSizebyApi", IncompleteSyncStatus.SyncError);
                throw new Exception(string.Format(ResourceConstants.SYNC_ERROR_Msg, ResourceConstants.Calculation));
            }
        }

        /// <summary>
        /// To Get Mobile Inspection Records
        /// </summary>
        /// <param name="projectID"></param>
        /// <returns></returns>
        internal async Task<SizeDetails> GetInspectionRecordsAsync(long projectID)
        {
            // Loads the project's inspection records and sizes them as a single JSON array (IsList
            // false), so Count is the record count while Size is the length of the whole
            // serialized list.
            List<InspectionRecordBO> inspectionRecordBOs = new List<InspectionRecordBO>();
            SizeDetails sizeDetails = new SizeDetails();
            SyncDataDL syncData = new SyncDataDL();
            try
            {

                inspectionRecordBOs = await syncData.GetMobileInspectionRecords(projectID, updateScreen, true);
                if (inspectionRecordBOs.Count > 0)
                {
                    sizeDetails = new SizeDetails()
                    {
                        Size = GetSize(inspectionRecordBOs, "SMMobile/BELRANIXMobile/SyncIndexDetails_ByProject", "none", false),
                        Count = inspectionRecordBOs.Count,
                    };
                }
                return sizeDetails;
            }
            catch (Exception ex)
            {
                DBHelper.TraceErrorLog(ex, projectID, "SMMobile/SizeMobile/GetSizebyApi", IncompleteSyncStatus.SyncError);
                throw new Exception(string.Format(ResourceConstants.SYNC_ERROR_Msg, ResourceConstants.Calculation));
            }
        }

        /// <summary>
        /// To Get Newly Added Error Log Data
        /// </summary>
        /// <param name="projectId"></param>
        /// <returns></returns>
        internal SizeDetails GetNewlyAddedErrorLogData(long projectId)
        {
            // A null list leaves zero size and count; an empty list serializes nothing per item,
            // so it also ends at zero.
            SizeDetails sizeDetails = new SizeDetails();
            try
            {
                List<SM_Mobile_ErrorLogs> sM_Mobile_ErrorLogsList = DBHelper.GetDBHelper().GetNewlyAddedErrorLogData(projectId);
                if (sM_Mobile_ErrorLogsList != null)
                {
                    sizeDetails.Size = GetSize(sM_Mobile_ErrorLogsList, "SMMobile/MasterData/SyncErrorLog/", "none", true);
                    sizeDetails.Count = sM_Mobile_ErrorLogsList.Count;
                }
                return sizeDetails;

            }
            catch (Exception ex)
            {
                DBHelper.TraceErrorLog(ex, projectId, "SMMobile/SizeMobile/GetSizebyApi", IncompleteSyncStatus.SyncError);
                throw new Exception(string.Format(ResourceConstants.SYNC_ERROR_Msg, ResourceConstants.Calculation));

            }

        }

        /// <summary>
        /// To Get First Sync Size Bytes
        /// </summary>
        /// <param name="dynamics"></param>
        /// <param name="apiName"></param>
        /// <param name="size"></param>
        /// <param name="IsList"></param>
        /// <returns></returns>
        internal long GetSizeBytes(dynamic dynamics, string apiName, string size = "none", bool IsList = false)
        {
            // Returns an estimated payload length. For lists in "Size" mode, each item counts an
            // API-specific file length plus the character length of its JSON. In any other mode a
            // list counts only JSON lengths, and a non-list is serialized once as a whole. The
            // members read off each item are bound at run time on the dynamic value, so a type
            // lacking them throws at run time.
            long length = 0;
            string content = string.Empty;
            try
            {
                if (IsList)
                {
                    foreach (var item in dynamics)
                    {
                        if (size == "Size")
                        {
                            long siteSpecFileSize1 = 0;
                            // For site-spec menu details the Jot spec PDF length, when present,
                            // replaces the site spec PDF length rather than adding to it.
                            if (apiName == ApiNames.SiteSpecMenuDetails)
                            {
                                if (item.SiteSpecPdfByteContent != null)
                                {
                                    siteSpecFileSize1 = item.SiteSpecPdfByteContent.Length;
                                }
                                if (item.JotSpecPdfByteContent != null)
                                {
                                    siteSpecFileSize1 = item.JotSpecPdfByteContent.Length;
                                }
                            }
                            else if (apiName == ApiNames.DownloadDocumentFromAzure)
                            {
                                // Loaded bytes take precedence; an empty or missing array falls
                                // back to the document's recorded Size.
                                if (item.ByteContent != null && item.ByteContent.Length != 0)
                                {
                                    siteSpecFileSize1 = item.ByteContent.Length;
                                }
                                else
                                {
                                    siteSpecFileSize1 = item.Size;
                                }
                            }
                            else if (apiName == ApiNames.AzureUpload || apiName == ApiNames.AzureUpload)
                            {
                                if (item.ImageData != null)
                                {
                                    siteSpecFileSize1 = item.ImageData.Length;
                                }
                            }
                            // The JSON length is added even when the file length is 0, so an API
                            // not matched above still counts its serialized metadata.
                            var content1 = JsonConvert.SerializeObject(item);
                            length += (siteSpecFileSize1 + content1.Length);
                        }
                        else
                        {
                            var content1 = JsonConvert.SerializeObject(item);
                            length += content1.Length;
                        }
                    }
                }
                else
                {
                    content = JsonConvert.SerializeObject(dynamics);
                    length = content.Length;
                }
            }
            catch (Exception ex)
            {
                // A bare throw keeps the original stack trace.
                throw;
            }
            return length;
        }

        /// <summary>
        /// To Get Size Bytes
        /// </summary>
        /// <param name="dynamics"></param>
        /// <param name="apiName"></param>
        /// <param name="size"></param>
        /// <param name="IsList"></param>
        /// <returns></returns>
        internal static long GetSize(dynamic dynamics, string apiName, string size = "none", bool IsList = false)
        {
            // Static sizing used throughout this class and by SetProgress. In "Size" mode each
            // list item adds its own Size property, which must exist and convert to long, to its
            // JSON length. Otherwise only JSON character lengths count. For a non-list the size
            // argument is ignored and the object is serialized once.
            long length = 0;
            string content = string.Empty;
            try
            {
                if (IsList)
                {
                    foreach (var item in dynamics)
                    {
                        if (size == "Size")
                        {

                            // Example: an item with Size 40,000 whose JSON is 350 characters adds
                            // 40,350.
                            long siteSpecFileSize = item.Size;
                            var content1 = JsonConvert.SerializeObject(item);
                            length += (siteSpecFileSize + content1.Length);
                        }
                        else
                        {
                            var content1 = JsonConvert.SerializeObject(item);
                            length += content1.Length;
                        }
                    }
                }
                else
                {
                    content = JsonConvert.SerializeObject(dynamics);
                    length = content.Length;
                }
            }
            catch (Exception ex)
            {
                throw;
            }
            return length;
        }

        /// <summary>
        /// To Fill Size Api BO
        /// </summary>
        /// <param name="projectId"></param>
        /// <returns></returns>
        internal static SizeApiBO FillSizeApiBO(long projectId)
        {
            // Builds the request body for the server-side sizing call: one entry per API in
            // ApiNames.ApiList, holding the keeper's last sync date. APIs in MasterApiList are
            // looked up with a null project, so their date is shared by all projects. APIs in
            // APIForAdditionalData also carry extra data from SyncDataDL. The others send null
            // ApiData.
            List<ApiNameNSyncDate> apiNameNSyncDates = new List<ApiNameNSyncDate>();
            ApiNameNSyncDate apiNameNSyncDate = new ApiNameNSyncDate();
            List<string> apiName = new List<string>();
            apiName = ApiNames.ApiList;
            if (apiName.Count > 0)
            {
                foreach (string item in apiName)
                {

                    SM_Mob_SyncDateTimeKeeper sM_Mob_SyncDateTimeKeeper = new SM_Mob_SyncDateTimeKeeper();
                    if (ApiNames.MasterApiList.Contains(item))
                    {
                        sM_Mob_SyncDateTimeKeeper = DBHelper.GetDBHelper().GetKeeperSyncDateTime(null, item);
                    }
                    else
                    {
                        sM_Mob_SyncDateTimeKeeper = DBHelper.GetDBHelper().GetKeeperSyncDateTime(projectId, item);
                    }
                    List<object> additionList = null;
                    if (ApiNames.APIForAdditionalData.Contains(item))
                    {
                        additionList = SyncDataDL.GetAdditionalApiData(projectId, item);
                    }
                    apiNameNSyncDates.Add(new ApiNameNSyncDate()
                    {
                        Key = item,
                        Value = new ApiSyncData()
                        {
                            LastSyncDate = sM_Mob_SyncDateTimeKeeper.LastSyncDateTime,
                            ApiData = additionList != null ? additionList : null
                        }
                    });
                }
            }
            SizeApiBO sizeApiBO = new SizeApiBO()
            {
                ProjectId = projectId,
                ApiNamesnSyncDate = apiNameNSyncDates
            };
            return sizeApiBO;
        }

        /// <summary>
        /// To Calculate Size
        /// </summary>
        /// <param name="apiName"></param>
        /// <param name="remove"></param>
        /// <param name="recordCount"></param>
        /// <param name="count"></param>
        internal static void CalculateSize(string apiName, bool remove = true, int recordCount = 0, int count = 0)
        {
            // Recomputes ProgressSize from both estimate lists. With remove true, the named API's
            // entry is taken out of each list and the rest are summed. With remove false, nothing
            // is removed and the named API counts only the share of records not yet done. While
            // flag is set, the result also becomes TotalSize.
            long totalSize = 0;
            SizeBO sizeBO = new SizeBO();
            SizeApiWeb sizeApiWeb = new SizeApiWeb();
            // An unknown or empty apiName finds nothing, so nothing is removed and the sum is
            // simply the whole remaining estimate; the initial sizing relies on this.
            sizeBO = sizeBOslocal?.Find(x => x.ApiName == apiName);
            sizeApiWeb = sizeBOsServer.SizeApiWebs?.Find(x => x.ApiName == apiName);
            if (remove)
            {
                if (sizeApiWeb != null)
                {
                    sizeBOsServer.SizeApiWebs.Remove(sizeApiWeb);
                }
                if (sizeBO != null)
                {
                    sizeBOslocal.Remove(sizeBO);
                }
                if (sizeBOslocal != null)
                {
                    foreach (SizeBO item in sizeBOslocal)
                    {
                        totalSize += item.Size.Size;
                    }
                }
                if (sizeBOsServer != null && sizeBOsServer.SizeApiWebs != null)
                {
                    foreach (SizeApiWeb item in sizeBOsServer.SizeApiWebs)
                    {
                        totalSize += item.Size.Size;
                    }
                }
            }
            else
            {
                if (sizeBOslocal != null)
                {
                    foreach (SizeBO item in sizeBOslocal)
                    {
                        if (item.ApiName == apiName)
                        {
                            // Scales the entry by the records still pending: size 1,000 with count
                            // 3 of recordCount 10 counts 1,000 − 3,000 / 10 = 700. Integer
                            // division truncates, and recordCount must not be 0 here, because long
                            // division by zero throws.
                            totalSize += item.Size.Size - ((item.Size.Size * count) / recordCount);
                        }
                        else
                        {
                            totalSize += item.Size.Size;
                        }
                    }
                }
                if (sizeBOsServer != null)
                {
                    foreach (SizeApiWeb item in sizeBOsServer.SizeApiWebs)
                    {
                        if (item.ApiName == apiName)
                        {
                            totalSize += item.Size.Size - ((item.Size.Size * count) / recordCount);
                        }
                        else
                        {
                            totalSize += item.Size.Size;
                        }
                    }
                }
            }
            // Only the first calculation after GetSizeDetails sets the baseline; later ones change
            // only the remaining amount, which lets the percentage be worked out against a fixed
            // total.
            if (flag)
            {
                TotalSize = ProgressSize = totalSize;
                flag = false;
            }
            else
            {
                ProgressSize = totalSize;
            }
        }

        /// <summary>
        /// To Get Internet Speed
        /// </summary>
        /// <param name="timeSpan"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        internal static double Internetspeed(TimeSpan timeSpan, long data = 0)
        {
            // Returns a rate in bytes per second rounded to 2 places. With no data given, it
            // divides the whole baseline TotalSize by the elapsed seconds times NetSpeedAdjust;
            // otherwise it divides the given amount by the elapsed seconds. The division is in
            // double, so a zero-length span yields infinity or NaN rather than an exception.
            if (data == 0)
            {
                return Math.Round(TotalSize / (timeSpan.TotalSeconds * ApiNames.NetSpeedAdjust), 2);
            }
            else
            {
                return Math.Round(data / timeSpan.TotalSeconds, 2);
            }

        }

        /// <summary>
        /// To Get Required Time Second
        /// </summary>
        /// <param name="data"></param>
        /// <param name="speed"></param>
        /// <returns></returns>
        internal static TimeSpan GetRequiredTime(long data, double speed)
        {
            // Up to one second's worth of data is reported as 1 second, so a positive speed never
            // shows zero time left, nor does nothing left at a speed of 0 (a sizing that found
            // nothing), which would divide 0 by 0. Otherwise seconds are truncated: 1,250,000 at
            // 500,000 per second gives 2.5, shown as 2 s.
            if (data <= speed)
            {
                return TimeSpan.FromSeconds(1);
            }
            return TimeSpan.FromSeconds((long)(data / speed));
        }

        /// <summary>
        /// To Check Last Api
        /// </summary>
        /// <param name="apiName"></param>
        /// <returns></returns>
        internal static bool CheckLastApi(string apiName)

        {
            // Decides which API ends the sync, depending on whether the network constant contains
            // the literal shown: DownloadDocumentFromAzure when it does not, and the PDP-details
            // API when it does. SetProgress clears all remaining estimates when that API reports.
            if (!Network.APIInterface.NETWORKCONSTANT.Contains("Quabetec")
                 && apiName == ApiNames.DownloadDocumentFromAzure)
            {
                return true;
            }
            else if(Network.APIInterface.NETWORKCONSTANT.Contains("Quabetec")
                 && apiName == "SMMobile/MiscTasksMobile/GetPDPDetailsByProjectId")
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// To Get Synced Data
        /// </summary>
        /// <returns></returns>
        internal static long GetSyncedData()
        {
            // Returns the data synced since the previous call, measured as the drop in
            // ProgressSize. The first call after a reset measures from TotalSize. Example:
            // TotalSize 1,000,000 with ProgressSize 800,000 returns 200,000; if ProgressSize then
            // falls to 650,000, the next call returns 150,000.
            long syncedData = 0;
            if (TempProgressSize == 0)
            {
                TempProgressSize = ProgressSize;
                return TotalSize - ProgressSize;
            }
            else
            {
                syncedData = TempProgressSize - ProgressSize;
                TempProgressSize = ProgressSize;
                return syncedData;
            }
        }

        /// <summary>
        /// To Update Size Api
        /// </summary>
        internal static void UpdateSizeApi()
        {
            // For each API in ApiSizeUpdateList, an entry with a positive count has its size
            // multiplied by count × ApicallTime.Seconds. Example: size 2,000, count 5, Seconds 3
            // gives 30,000. Seconds is only the seconds component of the span, so a span of
            // exactly one minute gives 0 and leaves the size unchanged.
            foreach (string item in ApiNames.ApiSizeUpdateList)
            {
                SizeApiWeb sizeApiWeb = new SizeApiWeb();
                SizeBO sizeBO = new SizeBO();
                sizeApiWeb = sizeBOsServer.SizeApiWebs?.Find(x => x.ApiName == item);
                sizeBO = sizeBOslocal?.Find(x => x.ApiName == item);
                if (sizeApiWeb != null && ApicallTime.Seconds > 0 && sizeApiWeb.Size.Count > 0)
                {
                    // The same object is mutated, so the remove and re-add only moves it to the
                    // end of the list; the lookups, which go by name, are unaffected.
                    sizeBOsServer.SizeApiWebs.Remove(sizeApiWeb);
                    sizeApiWeb.Size.Size = sizeApiWeb.Size.Size * (sizeApiWeb.Size.Count * ApicallTime.Seconds);
                    sizeBOsServer.SizeApiWebs.Add(sizeApiWeb);
                }
                if (sizeBO != null && ApicallTime.Seconds > 0 && sizeBO.Size.Count > 0)
                {
                    sizeBOslocal.Remove(sizeBO);
                    sizeBO.Size.Size = sizeBO.Size.Size * (sizeBO.Size.Count * ApicallTime.Seconds);
                    sizeBOslocal.Add(sizeBO);
                }
            }
        }

        /// <summary>
        /// To Get Remaining Progress Data
        /// </summary>
        /// <param name="apiName"></param>
        /// <returns></returns>
        internal static long ProgressData(string apiName)
        {
            // Removes the API from both estimate lists and returns what remains; if flag is still
            // set, this call also fixes TotalSize.
            CalculateSize(apiName, true, 0, 0);
            return ProgressSize;
        }

        /// <summary>
        /// Counts the project's phase and sub-phase data as one record, sized by its JSON length.
        /// It is counted only when the phase data exists and at least one site spec menu entry is
        /// marked as issued by mobile; otherwise size and count stay 0.
        /// </summary>
        internal Sitemaster.Models.BusinessModel.SizeDetails GetProjectPasheSubPhaseSizeDetails(long projectId)
        {
            SizeDetails sizeDetails = new SizeDetails();
            try
            {
                sizeDetails.Size = 0;
                sizeDetails.Count = 0;
                List<SiteSpecMenuBO> siteSpecMenuBOs = new List<SiteSpecMenuBO>();
                SM_ProjectPhase sM_ProjectPhase = SyncDataDL.ProjectPhaseDetailsMobile(projectId);
				SiteSpecController siteSpecController = new SiteSpecController(updateScreen);
				siteSpecMenuBOs = siteSpecController.GetSiteSpecMenuDetails(projectId);
				if (siteSpecMenuBOs != null && siteSpecMenuBOs.Count > 0)
				{
					if (siteSpecMenuBOs.Where(x => x.IssuedByMobile).FirstOrDefault() != null && sM_ProjectPhase != null)
					{                        
                        sizeDetails.Size += GetSize(sM_ProjectPhase, "SMMobile/MasterData/GetPhasesAndSubPhasesByProjectId/", "Size", false);
						sizeDetails.Count = 1;
					}
				}
                return sizeDetails;
            }
            catch (Exception ex)
            {
                DBHelper.TraceErrorLog(ex, projectId, "SMMobile/SizeMobile/GetSizebyApi", IncompleteSyncStatus.SyncError);
                throw new Exception(string.Format(ResourceConstants.SYNC_ERROR_Msg, ResourceConstants.Calculation));
            }
        }
        /// <summary>
        /// To Set Progress
        /// </summary>
        /// <param name="apiName"></param>
        /// <param name="data"></param>
        /// <param name="recordCount"></param>
        /// <param name="count"></param>
        /// <param name="timeSpan"></param>
        /// <param name="remove"></param>
        public static async Task SetProgress(string apiName, long projectID, TimeSpan timeSpan, bool remove = true, int recordCount = 0, int count = 0, dynamic data = null, System.Net.Http.HttpClient _client = null, CancellationToken? cancellationToken = null)
        {
            // Central update. An empty apiName with remove true runs the initial sizing. A named
            // API with remove true takes that API off the remaining estimate, and the last API
            // clears it. A data value reports a batch and its records. The percentage and time
            // left are then recomputed into progressSizeBO. Any failure is rethrown, and
            // authorization failures keep the same text.
            try
            {
                ExecutionTime = timeSpan;
                // When no sync is running the call does nothing, so late progress reports after a
                // stop leave the last snapshot in place.
                if (DataFlowClass.IsSyncProgress)
                {
                    SizeApiController sizeApiController = new SizeApiController();
                    if (remove)
                    {
                        if (!string.IsNullOrEmpty(apiName))
                        {
                            if (CheckLastApi(apiName))
                            {

                                // The final API empties both estimate lists and sets ProgressSize
                                // to 0, so the remaining estimate reads zero and the percentage
                                // reaches 100.
                                sizeBOslocal = new List<SizeBO>();
                                sizeBOsServer = new SizeApiWebList();
                                ProgressSize = 0;
                                timeSpan = DateTime.Now - DateTime.Now;
                            }
                            else
                            {
                                CalculateSize(apiName, remove, recordCount, count);
                            }
                        }
                        else
                        {
                            DateTime startTime = DateTime.Now;
                            sizeBOslocal = new List<SizeBO>();
                            sizeBOsServer = new SizeApiWebList();
                            // The sync may have been stopped between the reset and this point, or
                            // while the server call below is awaited, so progress is checked on
                            // each side of it.
                            if (!DataFlowClass.IsSyncProgress)
                            {
                                return;
                            }
                            // The caller's token is used when one is given; otherwise a default
                            // token that cannot be cancelled is passed.
                            sizeBOsServer = await APIInterface.GetWebSizeDetails(FillSizeApiBO(projectID), projectID, cancellationToken.HasValue? cancellationToken.GetValueOrDefault() : new CancellationToken(),_client );
                            if (!DataFlowClass.IsSyncProgress)
                            {
                                return;
                            }
                            sizeBOslocal = await sizeApiController.GetSizeDetailAsync(projectID);
                            if (string.IsNullOrEmpty(apiName))
                            {
                                // Scaling by UpdateSizeApi happens before the first CalculateSize,
                                // so the scaled sizes become part of TotalSize.
                                UpdateSizeApi();
                            }
                            CalculateSize(apiName);
                            // The sizing phase's own duration is used as the first speed measure;
                            // data 0 selects the TotalSize-based formula with NetSpeedAdjust.
                            Speed = Internetspeed((DateTime.Now - startTime));
                        }
                    }
                    if (data == null)
                    {
                        // The speed over the data just synced is measured only while some data is
                        // done; LogSpeed keeps its previous value otherwise.
                        if (TotalSize > ProgressSize)
                        {
                            LogSpeed = Internetspeed(timeSpan, GetSyncedData());
                        }
                        // With no batch, the time left is simply the remaining estimate at the
                        // sizing speed, at least 1 second.
                        timeSpan = GetRequiredTime(ProgressSize, Speed);
                    }
                    else
                    {
                        long totalSize = 0;
                        // For these APIs the data argument is already a byte count and is used as
                        // it is. The folder-structure and document-details APIs are treated this
                        // way only when remove is false. For every other case, data is an object
                        // that is serialized and measured with GetSize.
                        if (apiName == ApiNames.DownloadDocumentFromAzure || apiName==ApiNames.AzureUpload || apiName==ApiNames.AzureDownload ||apiName== "SMMobile/SiteSpecMobile/GeneratePdfByProjectID/" || (apiName == "SMMobile/MediaMobile/SyncFolderStructureAndImageDetails" && !remove)||(apiName == "SMMobile/MediaMobile/GetDocumentDetailsByProjectId_Sync" && !remove))

                        {
                            totalSize = data;
                        }

                        else
                        {
                            totalSize = GetSize(data, apiName);
                        }
                        // The batch rate is measured before CalculateSize shrinks the estimate, so
                        // it reflects only this batch's size over its own elapsed time.
                        SyncSpeed = Internetspeed(timeSpan, totalSize);
                        CalculateSize(apiName, remove, recordCount, count);
                        // Time left = remaining records at the batch rate, plus the rest of the
                        // estimate at the sizing speed. Example: a 50,000-byte batch with 4 of 10
                        // records done at 25,000 per second gives 300,000 / 25,000 = 12 s, plus
                        // ProgressSize / Speed.
                        timeSpan = GetRequiredTime(totalSize * (recordCount - count), SyncSpeed)
                            + GetRequiredTime(ProgressSize, Speed);
                    }
                    SizeLog sizeLog = new SizeLog();
                    sizeLog.ApiName = apiName;
                    sizeLog.NetSpeed = LogSpeed;
                    sizeLog.ExecutionTime = ExecutionTime;
                    // Percent done is (TotalSize − ProgressSize) × 100 / TotalSize. With TotalSize
                    // 1,000 and ProgressSize 5 it is 99.5, which would round to 100, so it is held
                    // at 99 until the end. With ProgressSize 995 it is 0.5, shown as 1 so a
                    // started sync never reads 0. A negative result shows 0.
                    if ((((double)((TotalSize - ProgressSize) * 100)) / ((double)TotalSize)) > 99 && (((double)((TotalSize - ProgressSize) * 100)) / ((double)TotalSize)) < 100)
                    {
                        Currentprogress = 99;
                    }
                    else if ((((double)((TotalSize - ProgressSize) * 100)) / ((double)TotalSize)) > 0 && (((double)((TotalSize - ProgressSize) * 100)) / ((double)TotalSize)) < 1)
                    {
                        Currentprogress = 1;
                    }
                    else if ((((double)((TotalSize - ProgressSize) * 100)) / ((double)TotalSize)) < 0)
                    {
                        Currentprogress = 0;
                    }
                    else
                    {
                        // Rounded values only ever raise Currentprogress. If TotalSize is 0 with
                        // nothing remaining, the percentage is NaN, every comparison above is
                        // false, int.TryParse fails on the rounded NaN, and the previous value is
                        // kept.
                        int Currentprogressvalue;
                        if (int.TryParse(Math.Round(((double)(((double)(TotalSize - ProgressSize) / (double)TotalSize) * 100))).ToString(), out Currentprogressvalue))
                        {
                            if (Currentprogress < Currentprogressvalue)
                            {
                                Currentprogress = Currentprogressvalue;
                            }
                        }
                    }
                    // A new snapshot object is assigned rather than the old one being changed, so
                    // a reader holding the old one sees consistent values.
                    progressSizeBO = new ProgressSizeBO()
                    {
                        ProgressMade = Currentprogress,
                        TimeLeft = timeSpan
                    };
                }
            }
            catch (Exception ex)
            {
                // Matches the message without regard to case and rethrows it with fixed text so
                // callers can detect authorization loss.
                if (ex.Message.ToUpper() == "Authorization has been denied for this request".ToUpper())
                {
                    throw new Exception("Authorization has been denied for this request");
                }
                else
                {
                    throw ex;
                }
            }
        }
    }
}
