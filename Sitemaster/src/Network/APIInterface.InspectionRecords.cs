/*
 * Synchronises a project's inspection records between the device and the web service.
 * SyncInspectionRecords runs only when a pending size is recorded for either inspection-record
 * endpoint. It first uploads any pending media, then reads the local records and asks
 * GetWebInspectionRecords for web changes since the stored last sync time. It merges both sets
 * into one list ordered deletes, then updates, then inserts, and hands that list to
 * SyncMobileNWebInspectionRecords. Each stage first checks DataFlowClass.IsSyncProgress, and a
 * stopped sync returns false.
 */
using Newtonsoft.Json;
using Sitemaster.Constants;
using Sitemaster.Controllers;
using Sitemaster.DataBase;
using Sitemaster.Interfaces;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Sitemaster.Network
{
    public partial class APIInterface
    {
        /// <summary>
        /// Returns true straight away when neither endpoint has pending data, false when the sync
        /// is stopped midway, and otherwise the result of SyncMobileNWebInspectionRecords; failures
        /// are rethrown as exceptions rather than returned.
        /// </summary>
        public static async Task<bool> SyncInspectionRecords(IUpdateScreen updateScreen, long projectId, CancellationToken cancellationToken, HttpClient _client, HttpClient downloadClient)
        {
            bool isSynced = false;
            // Updated before each risky step so the catch block can log how far the method got,
            // even when the real exception's message says little.
            string errorLocation = string.Empty;
            SyncDataDL syncDataDL = new SyncDataDL();
            try
            {
                // Data counts as pending if the local size list has a positive size for the mobile
                // upload endpoint or the server size list has one for the web download endpoint;
                // either one is enough to run the full sync.
                if (SizeApiController.sizeBOslocal.Exists(x => x.ApiName == "SMMobile/BELRANIXMobile/SyncIndexDetails_ByProject" && x.Size.Size > 0)
                    || SizeApiController.sizeBOsServer.SizeApiWebs.Exists(x => x.ApiName == "SMMobile/BELRANIXMobile/GetIRWebDetails_Sync" && x.Size.Size > 0))
                {
                    errorLocation = "SyncInspectionRecords:Inside If, Data Present fr Sync; ";
                    APIInterface.recenEdit = true;
                    updateScreen.ShowDialog(IncompleteSyncLogController.SetSyncPopupDetails("SYNC_INSPECTION_RECORD", "", "", isLoader: true, isCheckIconShow: false, isErrorIconShow: false, isSummaryOnly: false, isConflictOnly: false, null, closePopupAfterSyncWithError: false));
                    List<InspectionRecordBO> irListForSync = new List<InspectionRecordBO>();
                    List<InspectionRecordBO> finalIRsForSync = new List<InspectionRecordBO>();
                    // A false IsSyncProgress means the sync has been stopped, so the method leaves
                    // with isSynced still false; the same check is repeated before each later
                    // stage.
                    if (!DataFlowClass.IsSyncProgress)
                    {
                        return isSynced;
                    }
                    // Media still waiting for upload is sent before any record data, using the
                    // server's reported API region.
                    if (MediaDL.GetImagesUploadToAzure(projectId).Count > 0)
                    {
                        await MediaDL.UploadMediaToAzureAsync(projectId, updateScreen, cancellationToken, _client, SizeApiController.sizeBOsServer.APIRegion);
                    }
                    updateScreen.ShowDialog(IncompleteSyncLogController.SetSyncPopupDetails("SYNC_INSPECTION_RECORD", "", "", isLoader: true, isCheckIconShow: false, isErrorIconShow: false, isSummaryOnly: false, isConflictOnly: false, null, closePopupAfterSyncWithError: false));
                    errorLocation = "SyncInspectionRecords:Before GetMobileInspectionRecords; ";
                    List<InspectionRecordBO> mobileInspectionRecords = await syncDataDL.GetMobileInspectionRecords(projectId, updateScreen);
                    errorLocation = "SyncInspectionRecords:After GetMobileInspectionRecords; ";
                    // Stays at MinValue unless the web call returns a result, so
                    // SyncMobileNWebInspectionRecords then gets MinValue as the sync date.
                    DateTime lastSyncDate = DateTime.MinValue;
                    DateTime syncStartTime = DateTime.Now;
                    SM_Mob_SyncDateTimeKeeper syncDateTimeKeeper = DBHelper.GetDBHelper().GetKeeperSyncDateTime(projectId, "SMMobile/BELRANIXMobile/SyncIndexDetails_ByProject");
                    if (syncDateTimeKeeper != null)
                    {
                        DateTime lastSyncDateTime = syncDateTimeKeeper.LastSyncDateTime;
                        // Year 1 is the default DateTime value, taken here to mean no earlier
                        // sync; MinValue is sent, which GetWebInspectionRecords formats as
                        // "0001-01-01 00:00:00".
                        DateTime time = (lastSyncDateTime.Year == 1) ? DateTime.MinValue : syncDateTimeKeeper.LastSyncDateTime;
                        errorLocation = "SyncInspectionRecords:Before GetWebInspectionRecords; ";
                        InspectionRecordWebSyncBO webSyncResult = await GetWebInspectionRecords(projectId, time, cancellationToken, _client);
                        errorLocation = "SyncInspectionRecords:After GetWebInspectionRecords; ";
                        // With no keeper row or a null web result, finalIRsForSync stays empty,
                        // yet the method still goes on to call SyncMobileNWebInspectionRecords.
                        if (webSyncResult != null)
                        {
                            List<InspectionRecordBO> inspectionRecords = webSyncResult.InspectionRecords;
                            lastSyncDate = webSyncResult.LastSyncDate;
                            lastSyncDateTime = syncDateTimeKeeper.LastSyncDateTime;
                            // On a first sync every non-deleted web record is taken as it is, with
                            // no merge against the mobile records.
                            if (lastSyncDateTime.Year == 1)
                            {
                                foreach (InspectionRecordBO current in inspectionRecords.Where(x => x != null && !x.IsDeleted.GetValueOrDefault()))
                                {
                                    irListForSync.Add(current);
                                }
                            }
                            else
                            {
                                if (!DataFlowClass.IsSyncProgress)
                                {
                                    return isSynced;
                                }
                                List<InspectionRecordBO> inspectionRecordBOList = new List<InspectionRecordBO>();
                                // Web changes are grouped as deletes (highest TaskSequence first),
                                // then updates to records that already have a web ID (oldest
                                // UpdatedDate first), then new records without a web ID (oldest
                                // CreatedDate first), before being merged with the mobile records.
                                foreach (InspectionRecordBO deletedRecord in inspectionRecords.Where(x => x != null && x.IsDeleted.GetValueOrDefault()).OrderByDescending(x => x.TaskSequence).ToList())
                                {
                                    inspectionRecordBOList.Add(deletedRecord);
                                }
                                foreach (InspectionRecordBO updatedRecord in inspectionRecords.Where(x => x != null && x.WebInspectionRecordsID != 0 && !x.IsDeleted.GetValueOrDefault()).OrderBy(x => x.UpdatedDate).ToList())
                                {
                                    inspectionRecordBOList.Add(updatedRecord);
                                }
                                foreach (InspectionRecordBO insertedRecord in inspectionRecords.Where(x => x != null && x.WebInspectionRecordsID == 0 && !x.IsDeleted.GetValueOrDefault()).OrderBy(x => x.CreatedDate).ToList())
                                {
                                    inspectionRecordBOList.Add(insertedRecord);
                                }
                                errorLocation = "SyncInspectionRecords:Before GetIRListForSync;";
                                irListForSync = syncDataDL.GetIRListForSync(inspectionRecordBOList, mobileInspectionRecords, updateScreen);
                                errorLocation = "SyncInspectionRecords:After GetIRListForSync;";
                            }
                            errorLocation = "SyncInspectionRecords:Before adding mobileInspectionRecords;";
                            // Adds each local record not already in the list, matching on local ID
                            // or on a non-zero web ID; a zero web ID never matches, so unsent
                            // local records are not wrongly treated as duplicates of one another.
                            foreach (InspectionRecordBO record in mobileInspectionRecords)
                            {
                                if (!irListForSync.Any(x => x.InspectionRecordsID == record.InspectionRecordsID || (x.WebInspectionRecordsID != 0 && x.WebInspectionRecordsID == record.WebInspectionRecordsID)))
                                {
                                    irListForSync.Add(record);
                                }
                            }
                            errorLocation = "SyncInspectionRecords:After adding mobileInspectionRecords;";
                            errorLocation = "SyncInspectionRecords:Before rearranging finalIRsForSync;";
                            // Final order: deleted records by newest CreatedDate first, then
                            // updates by UpdatedDate, then inserts by CreatedDate. The three
                            // filters do not overlap, so each record in irListForSync appears
                            // exactly once.
                            foreach (InspectionRecordBO deletedRecord in irListForSync.Where(x => x.IsDeleted.GetValueOrDefault()).OrderByDescending(x => x.CreatedDate).ToList())
                            {
                                finalIRsForSync.Add(deletedRecord);
                            }
                            errorLocation = "SyncInspectionRecords:Before ordering Update IRs in finalIRsForSync;";
                            foreach (InspectionRecordBO updatedRecord in irListForSync.Where(x => x.WebInspectionRecordsID != 0 && !x.IsDeleted.GetValueOrDefault()).OrderBy(x => x.UpdatedDate).ToList())
                            {
                                finalIRsForSync.Add(updatedRecord);
                            }
                            errorLocation = "SyncInspectionRecords:Before ordering Insert IRs in finalIRsForSync;";
                            foreach (InspectionRecordBO insertedRecord in irListForSync.Where(x => x.WebInspectionRecordsID == 0 && !x.IsDeleted.GetValueOrDefault()).OrderBy(x => x.CreatedDate).ToList())
                            {
                                finalIRsForSync.Add(insertedRecord);
                            }
                        }
                    }
                    if (!DataFlowClass.IsSyncProgress)
                    {
                        return isSynced;
                    }
                    errorLocation = "SyncInspectionRecords:Before SyncMobileNWebInspectionRecords call; ";
                    // lastSyncDate is the date the web service returned, not the time this sync
                    // started.
                    isSynced = await SyncMobileNWebInspectionRecords(updateScreen, finalIRsForSync, lastSyncDate, projectId, cancellationToken, _client, downloadClient);
                    errorLocation = "SyncInspectionRecords:After SyncMobileNWebInspectionRecords call; ";
                    if (isSynced)
                    {
                        // Only after a successful sync are the pending entries for both endpoints
                        // removed, together with the time the sync took; after a failure they
                        // stay, so the next run syncs again.
                        await SizeApiController.SetProgress("SMMobile/BELRANIXMobile/SyncIndexDetails_ByProject", projectId, DateTime.Now - syncStartTime, remove: true, 0, 0, null, _client);
                        await SizeApiController.SetProgress("SMMobile/BELRANIXMobile/GetIRWebDetails_Sync", projectId, DateTime.Now - syncStartTime, remove: true, 0, 0, null, _client);
                    }
                }
                else
                {
                    // Nothing is pending for either endpoint, which counts as a successful sync.
                    return true;
                }
            }
            catch (Exception e)
            {
                isSynced = false;
                // The step reached is always logged first, before the message checks decide
                // whether to pass the exception on as it is.
                DBHelper.TraceErrorLog(new Exception(errorLocation), projectId, "", IncompleteSyncStatus.OtherError);
                // Lost-connection, sync-error and cancel messages are rethrown as they are so
                // callers can tell them apart; the match ignores case and accepts the constant
                // anywhere in the message.
                if (e.Message.ToUpper().Contains(ResourceConstants.CONNECTION_LOST.ToUpper()))
                {
                    throw e;
                }
                // A fluctuating-network failure is replaced by a new exception whose message is
                // only that constant.
                if (e.Message.ToUpper().Contains(ResourceConstants.FluctuatingNetwork.ToUpper()))
                {
                    throw new Exception(ResourceConstants.FluctuatingNetwork);
                }
                if (e.Message.ToUpper().Contains(ResourceConstants.SYNC_ERROR.ToUpper()))
                {
                    throw e;
                }
                if (e.Message.ToUpper().Contains(SyncConstants.SYNC_CANCEL_MESSAGE.ToUpper()))
                {
                    throw e;
                }
                // Any other failure is logged in full and replaced by a general inspection-record
                // sync error message.
                DBHelper.TraceErrorLog(e, projectId, "SyncInspectionRecords", IncompleteSyncStatus.SyncError);
                throw new Exception(string.Format(ResourceConstants.SYNC_ERROR_MESSAGE_DURING, ResourceConstants.InspectionRecord));
            }
            return isSynced;
        }

        /// <summary>
        /// Returns the web service's inspection-record changes since lastSyncDate, or null when the
        /// sync is stopped before the request is sent.
        /// </summary>
        public static async Task<InspectionRecordWebSyncBO> GetWebInspectionRecords(long projectID, DateTime lastSyncDate, CancellationToken cancellationToken, HttpClient _client)
        {
            InspectionRecordWebSyncBO inspectionRecordWebSync = null;
            string request = null;
            string url = string.Empty;
            try
            {
                // The date goes as text in 24-hour "yyyy-MM-dd HH:mm:ss" form with no time zone,
                // next to the project ID.
                request = JsonConvert.SerializeObject(new
                {
                    projectId = projectID,
                    lastSyncDate = lastSyncDate.ToString("yyyy-MM-dd HH:mm:ss")
                });
                url = string.Format("{0}{1}{2}", webAPIServer, webAPIServerPath, "SMMobile/BELRANIXMobile/GetIRWebDetails_Sync");
                if (!DataFlowClass.IsSyncProgress)
                {
                    return inspectionRecordWebSync;
                }
                // Sends the POST through APIClient with the shared client and cancellation token;
                // the returned text is deserialized straight into the result object.
                string response = await APIClient.GetResponseResult(APIClient.POST, url, request, cancellationToken, projectID, 1, _client);
                inspectionRecordWebSync = JsonConvert.DeserializeObject<InspectionRecordWebSyncBO>(response);
            }
            catch (Exception e)
            {
                if (e.Message.ToUpper().Contains(ResourceConstants.CONNECTION_LOST.ToUpper()))
                {
                    throw e;
                }
                // A message containing the sync-error constant is replaced by the general
                // inspection-record error without being logged here, unlike the final case below.
                if (e.Message.ToUpper().Contains(ResourceConstants.SYNC_ERROR.ToUpper()))
                {
                    throw new Exception(string.Format(ResourceConstants.SYNC_ERROR_MESSAGE_DURING, ResourceConstants.InspectionRecord));
                }
                if (e.Message.ToUpper().Contains(SyncConstants.SYNC_CANCEL_MESSAGE.ToUpper()))
                {
                    throw e;
                }
                // Unmatched errors are logged with the endpoint URL before being replaced by the
                // general inspection-record error message.
                DBHelper.TraceErrorLog(e, projectID, url, IncompleteSyncStatus.SyncError);
                throw new Exception(string.Format(ResourceConstants.SYNC_ERROR_MESSAGE_DURING, ResourceConstants.InspectionRecord));
            }
            return inspectionRecordWebSync;
        }
    }
}
