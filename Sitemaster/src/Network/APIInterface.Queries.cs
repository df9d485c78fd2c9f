using AutoMapper;
using Newtonsoft.Json;
using Plugin.DeviceInfo;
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
using System.Net.Http.Headers;
using System.Net.NetworkInformation;
using System.Threading;
using System.Threading.Tasks;

namespace Sitemaster.Network
{
    public partial class APIInterface
    {
        #region WebServices complete list of queries

#if OTHER_VERSION // Another version of the project sync with its own vocabulary (tables and routes the rest of the core does not have), uncalled: ProjectSync uses SyncSystemData, SyncMedia(IUpdateScreen, ...) and SyncSupportTeam (see README).
        /*
        * Function        :   SyncProjectSpecificMasterData Web APi
        * Description     :   gets project specific data and sync in database.
        * Date            :   15/02/2018
        */
        public static async Task<bool> SyncProjectSpecificMasterData(long projectID, IUpdateScreen updateScreen, bool isDayLightSaving, CancellationToken cancellationToken, HttpClient _client = null)
        {
            // Runs the project sync as a fixed sequence: site spec master data, tanks, archived
            // HLV/LLV cleanup and HLV/LLV download, tips, material specifications, images and
            // inspection records, inspection log, upload of unsynced records, then live inspection
            // configuration. Most steps run only while IsDataSynced is true. Cancellation returns
            // false. A user stop returns true. Most step failures are logged and rethrown with a
            // message naming the step.
            var IsDataSynced = false;

            SM_SS_MasterData SiteSpecMasterData = null;

            List<SM_SS_SiteSpecMenu> list = null;

            List<SM_SS_SiteSpecMenu> lstPropertyMap = null;

            List<SM_SS_HullMap> lstHullmapList = null;

            List<SM_SS_HullMap> lstdefaultHullmapList = null;

            List<SM_SS_TemperatureLimitSetting> lstTemperatureLimitSetting = null;

            List<SM_SS_TanksCleaningStatus> lstTanksCleaningStatus = null;

            List<SM_SS_CleaningInspection> lstCleaningInspection = null;

            List<SM_AssignedTask> lstAssignedTask = null;

            List<SM_SS_LLVImage> lstLLVImage = null;

            List<SM_SS_ProjectTanks> lstProjectTanks = null;

            List<SM_SS_Status_Multiple> lstAdditionalStatusMultiList = null;

            List<SM_Tasks> lstSM_Tasks = null;

            if (list == null)
            {
                list = new List<SM_SS_SiteSpecMenu>();
            }

            // With no sync in progress, returns false without contacting the server.
            if (!DataFlowClass.IsSyncProgress)
            {
                return IsDataSynced;
            }

            //gets data from web api.

            string APIPath = "SMMobile/MiscTasksMobile/GetSiteSpecMasterData_Optimized/";

            // isFullSync picks between the two endpoints. GetSiteSpecMasterData appends the
            // project id to either one.
            if (MasterDataController.isFullSync == true)
            {
                APIPath = "SMMobile/MiscTasksMobile/GetSiteSpecMasterData_Optimized/";
            }
            else
            {
                APIPath = "SMMobile/MiscTasksMobile/GetSiteSpecMasterDataByUser_Optimized/";
            }

            try
            {
                SiteSpecMasterData = await GetSiteSpecMasterData(projectID, "", null, APIPath, cancellationToken, _client);
                // Cancellation is checked here only when data arrived. A null result goes on to
                // the dialog and is handled below.
                if (SiteSpecMasterData != null)
                {
                    if (cancellationToken.IsCancellationRequested)
                    {
                        return false;
                    }
                }
                updateScreen.ShowDialog(IncompleteSyncLogController.SetSyncPopupDetails("SYNC_PROJECT_DATA", "PROPERTY_MAP", "", true, false, false, false, false, null, false));

                if (SiteSpecMasterData != null && SiteSpecMasterData.SiteSpecMenu != null)
                {
                    list = SiteSpecMasterData.SiteSpecMenu;

                    // The stored timestamp key is server + server path + "/" + endpoint path, the
                    // same format every DeleteLastSyncDateTime call in this method uses.
                    DBHelper.GetDBHelper().DeleteLastSyncDateTime(string.Format("{0}{1}" + "/" + "{2}", webAPIServer, webAPIServerPath, APIPath));

                    SiteSpecMasterDataController.SaveSiteSpecMasterData_SI_Tanks(SiteSpecMasterData, isDayLightSaving);
                    if (cancellationToken.IsCancellationRequested)
                    {
                        return false;
                    }
                    IsDataSynced = true;
                    //Archives the records that were deleted on the server
                    DBHelper _dbHelper = DBHelper.GetDBHelper();
                    // Archiving uses the project id from the server's first menu entry, not
                    // projectID, and is skipped when that id is zero or negative.
                    if (list != null && list.Count > 0 && list.FirstOrDefault().ProjectId > 0)
                    {
                        updateScreen.ShowDialog(IncompleteSyncLogController.SetSyncPopupDetails("DELETION_STEP", "OLD_DATA", "", false, false, false, false, false, null, false));
                        _dbHelper.ArchiveSiteSpecMasterData(list.FirstOrDefault().ProjectId);
                        if (cancellationToken.IsCancellationRequested)
                        {
                            return false;
                        }
                    }
                }

                try
                {
                    DBHelper _dbHelper = DBHelper.GetDBHelper();
                    if (cancellationToken.IsCancellationRequested)
                    {
                        return false;
                    }
                    // When the server returned no master data, this member access throws, and the
                    // catch below logs it and returns false.
                    if (SiteSpecMasterData.SiteSpecMenu != null)
                    {
                        //gets list of SiteSpecMenu
                        list = SiteSpecMasterData.SiteSpecMenu;
                        updateScreen.ShowDialog(IncompleteSyncLogController.SetSyncPopupDetails("SYNC_PROJECT_DATA", "HULLMAP_STEP", "", true, false, false, false, false, null, false));
                        if (list != null && list.Count > 0)
                        {
                            // Local site spec and hull map lists are read only when the server
                            // data belongs to the requested project.
                            if (list.FirstOrDefault().ProjectId > 0 && list.FirstOrDefault().ProjectId == projectID)
                            {
                                lstPropertyMap = _dbHelper.GetSiteSpecMasterData(list.FirstOrDefault().ProjectId);
                                lstHullmapList = _dbHelper.GetAllHullMapListWithPropertyMapIdAndProject(list.FirstOrDefault().ProjectId);
                            }
                        }
                        //if hull map size is less , then it will get deafult hullmap sizes only for All tanks setting, strucre setting
                        if (lstHullmapList?.Count < 6)
                        {
                            // A null lstHullmapList makes the lifted comparison null < 6 false.
                            // Default hull maps are therefore loaded only when this project's hull
                            // maps were read and number fewer than six. That read happens only
                            // when list is non-empty, so FirstOrDefault has an element here.
                            lstdefaultHullmapList = _dbHelper.GetDefaultTankHullMaps(list.FirstOrDefault().ProjectId);
                        }

                        lstTemperatureLimitSetting = _dbHelper.GetAllSiteSpecData<SM_SS_TemperatureLimitSetting>(projectID);
                        lstTanksCleaningStatus = _dbHelper.GetAllSiteSpecDataByMasterDataId<SM_SS_TanksCleaningStatus>();
                        lstCleaningInspection = _dbHelper.GetAllSiteSpecDataByMasterDataId<SM_SS_CleaningInspection>();
                        lstAssignedTask = _dbHelper.GetAllSiteSpecAssignedTaskByMasterDataId<SM_AssignedTask>();
                        lstLLVImage = _dbHelper.GetAllSiteSpecDataByMasterDataId<SM_SS_LLVImage>();
                        lstProjectTanks = _dbHelper.GetAllSiteSpecDataByMasterDataId<SM_SS_ProjectTanks>();

                        lstAdditionalStatusMultiList = _dbHelper.GetAllSiteSpecDataByMasterDataId<SM_SS_Status_Multiple>();
                        lstSM_Tasks = _dbHelper.GetAllSMTasks_Optimized();
                    }
                }
                catch (Exception ex)
                {
                    // Returns the value reached so far. That is true when the master data was
                    // already saved above, and in that case every later step is skipped.
                    DBHelper.TraceErrorLog(ex, projectID, APIPath, IncompleteSyncStatus.OtherError, null);
                    return IsDataSynced;
                }
            }
            catch (TimeoutException ex)
            {
                // Timeouts are logged and rethrown with the generic SYNC_ERROR text, so callers
                // see one message for every timeout.
                DBHelper.TraceErrorLog(ex, projectID, APIPath, IncompleteSyncStatus.SyncError, null);
                throw new TimeoutException(ResourceConstants.SYNC_ERROR);
            }
            catch (Exception ex)
            {
                // Other failures here do not throw. The error is shown, the loading dialog hidden,
                // IsSyncProgress cleared and false returned.
                DBHelper.TraceErrorLog(ex, projectID, APIPath, IncompleteSyncStatus.OtherError, null);
                updateScreen.ShowDialog(IncompleteSyncLogController.SetSyncPopupDetails("", "", string.Format(ResourceConstants.SYNC_ERROR_MESSAGE_DURING, new object[] { ResourceConstants.PROPERTY_MAP }), false, false, false, false, false, null, false));
                UIDialogs.Instance.LoadingDialogHide();
                IsDataSynced = false;
                DataFlowClass.IsSyncProgress = false;
                return IsDataSynced;
            }

            // IsSyncStop set while IsSyncProgress is cleared is reported as true. The same check
            // follows each later step.
            if (DataFlowClass.IsSyncStop == true && DataFlowClass.IsSyncProgress == false)
            {
                IsDataSynced = true;
                return IsDataSynced;
            }

            if (IsDataSynced == true)
            {
                APIPath = "SMMobile/MiscTasksMobile/GetAllProjectTanks_Optimized_Sync/" + projectID.ToString();
                try
                {
                    MasterDataBO masterData = await GetProjectTanks(true, updateScreen, APIPath, false);

                    DBHelper.GetDBHelper().DeleteLastSyncDateTime(string.Format("{0}{1}" + "/" + "{2}", webAPIServer, webAPIServerPath, APIPath));

                    apiCounter = 0;

                    if (cancellationToken.IsCancellationRequested)
                    {
                        return false;
                    }
                    IsDataSynced = true;

                    if (DataFlowClass.IsSyncStop == true && DataFlowClass.IsSyncProgress == false)
                    {
                        IsDataSynced = true;
                        return IsDataSynced;
                    }
                }
                catch (Exception ex)
                {
                    DBHelper.TraceErrorLog(ex, projectID, APIPath, IncompleteSyncStatus.SyncError, null);
                    // The original exception is logged just above. Callers receive only a message
                    // naming the tank step.
                    throw new Exception(string.Format(ResourceConstants.SYNC_ERROR_MESSAGE_DURING, new object[] { ResourceConstants.TANK_INSPECTION_STATUS_NAME }));
                }
            }

            List<SM_TankData_HLV> _allHLV = new List<SM_TankData_HLV>();
            if (IsDataSynced == true)
            {
                try
                {
                    // IsSyncProgress is read after the archived-project cleanup, so a stop that
                    // clears it during the cleanup ends the sync with false.
                    DeleteTanksArchivedProjects(projectID);
                    if (!DataFlowClass.IsSyncProgress)
                    {
                        IsDataSynced = false;
                        return IsDataSynced;
                    }

                    ProTanksArchHullMapId proTanksArchHullMapIdModel = new ProTanksArchHullMapId();
                    string request = JsonHelper.Serialize(proTanksArchHullMapIdModel);

                    updateScreen.ShowDialog(IncompleteSyncLogController.SetSyncPopupDetails("DELETION_STEP", "HLV_LLV", "", false, false, false, false, false, null, false));

                    //GetTankArchivedHullMapIds

                    APIPath = "SMMobile/MasterData/GetTankArchivedHullMapIds";

                    // These endpoints are addressed as server + "/" + path, without
                    // webAPIServerPath.
                    string resultArchHullMaps = await APIClient.GetResponseResult(APIClient.POST, webAPIServer + "/" + APIPath, request, cancellationToken, projectID, 1, _client);
                    ProTanksArchHullMapId tankArchivedHullMapIDsModelList = JsonHelper.Deserialize<ProTanksArchHullMapId>(resultArchHullMaps); ;

                    if (tankArchivedHullMapIDsModelList != null && tankArchivedHullMapIDsModelList.TankArchiveHullMapIds != null)
                    {

                        int i = 0;

                        do
                        {
                            DBHelper.GetDBHelper().DeleteArchiveHLVAndLLV(tankArchivedHullMapIDsModelList.TankArchiveHullMapIds);
                            i = i + 100;

                        } while (i < tankArchivedHullMapIDsModelList.TankArchiveHullMapIds.Count);

                    }

                    updateScreen.ShowDialog(IncompleteSyncLogController.SetSyncPopupDetails("SYNC_PROJECT_DATA", "HLV_LLV", "", true, false, false, false, false, null, false));

                    // HLV data is downloaded page by page to avoid api timeouts
                    PageInfo pageInfo = new PageInfo();
                    pageInfo.SkipRecord = 0; //From number
                    pageInfo.PageSize = 20; // records size fix to 20
                    pageInfo.LastUpdateLLVId = 0;
                    pageInfo.LastUpdateHLVId = 0;
                    bool isHLVSyncCompleted = false;

                    // HLV and LLV records share this loop in two phases. While isHLVSyncCompleted
                    // is false, each page holds HLV records. A page shorter than 20 ends that
                    // phase, resets the paging fields and starts the LLV phase. A short page in
                    // the LLV phase hands over to SyncLLVWithLastUpdateDateTimeFilter and leaves
                    // the loop. A full page moves SkipRecord to the number of records collected so
                    // far. For example, 45 HLV rows arrive as pages of 20, 20 and 5, requested
                    // with SkipRecord 0, 20 and 40.
                    while (true)
                    {
                        var intRecordCount = 0;
                        APIPath4 = "SMMobile/MasterData/GetHullMap_HLV_Table_Optimized_Sync";
                        // Each request sends the running count of collected records along with the
                        // paging fields.
                        SyncRequestModel<PageInfo, RecordCountModel> model = new SyncRequestModel<PageInfo, RecordCountModel>(pageInfo, new RecordCountModel(_allHLV.Count, 0));
                        string request1 = JsonHelper.Serialize(model);

                        string result = await APIClient.GetResponseResult(APIClient.POST, webAPIServer + "/" + APIPath4, request1, cancellationToken, projectID, 1, _client);
                        MasterDataBO masterData = JsonHelper.Deserialize<MasterDataBO>(result); ;

                        if (masterData?.TankData_HLV != null)
                        {
                            _allHLV.AddRange(masterData.TankData_HLV);
                            intRecordCount = masterData.TankData_HLV.Count;
                        }
                        if (isHLVSyncCompleted == false)
                        {
                            // LastUpdateHLVId follows the server's LastHLVID only during the HLV
                            // phase, so responses in the LLV phase leave it unchanged. masterData
                            // must be non-null here. A null response throws, and the catch below
                            // reports the step as HLV_LLV.
                            pageInfo.LastUpdateHLVId = masterData.LastHLVID;
                        }
                        // The threshold 20 must match PageSize, or the end of a phase is
                        // misjudged. When the total is an exact multiple of 20, the phase ends on
                        // an empty page: 40 rows take three requests, the last returning 0.
                        if (intRecordCount < 20 && isHLVSyncCompleted == false)
                        {
                            pageInfo.SkipRecord = 0;
                            pageInfo.PageSize = 20;
                            pageInfo.LastUpdateLLVId = 0;

                            updateScreen.ShowDialog(IncompleteSyncLogController.SetSyncPopupDetails("SYNC_PROJECT_DATA", "LLV", "", false, false, false, false, false, null, false));

                            isHLVSyncCompleted = true;
                        }
                        else if (intRecordCount < 20 && isHLVSyncCompleted == true)
                        {
                            updateScreen.ShowDialog(IncompleteSyncLogController.SetSyncPopupDetails("SYNC_PROJECT_DATA", "LLV", "", false, false, false, false, false, null, false));
                            pageInfo.SkipRecord = 0;
                            pageInfo.PageSize = 20;
                            await SyncLLVWithLastUpdateDateTimeFilter(pageInfo, webAPIServer + "/" + APIPath4, projectID, cancellationToken);
                            break;
                        }
                        else
                        {
                            pageInfo.SkipRecord = _allHLV.Count;
                        }


                    }

                    // Archived and non-archived HLV rows are saved in separate calls, archived
                    // first. IsArchivedHLVSyncProcess tells the save which set it gets. The same
                    // filter object serves both calls, so the flag has to be set before each one.
                    // A batch with only one kind makes one call, and an empty batch makes none.
                    HullMapAndHLVLLVSaveFilter objHull = new HullMapAndHLVLLVSaveFilter();
                    objHull.IsReqFrmMultipleHullSaveMode = false;
                    objHull.IsOfflinePropertyMapEditMode = false;
                    objHull.AllowSaveHLVLLVData_Include_Archived_Records = true;
                    objHull.AllowSaveHullMapData_List_Of_Archived_Records = true;

                    //new save logic to filter archive and non archived seperately.
                    if (_allHLV.Any(x => x.Archived == 1))
                    {
                        objHull.IsArchivedHLVSyncProcess = true;
                        List<SM_TankData_HLV> archivedHLV = _allHLV;
                        archivedHLV = archivedHLV.Where(m => m.Archived == 1).ToList();

                        DBHelper.GetDBHelper().SaveHullMapAndHLV_LLVData(archivedHLV, objHull);
                    }
                    if (_allHLV.Any(x => x.Archived != 1))
                    {
                        objHull.IsArchivedHLVSyncProcess = false;
                        List<SM_TankData_HLV> nonarchivedHLV;
                        nonarchivedHLV = _allHLV;
                        nonarchivedHLV = nonarchivedHLV.Where(m => m.Archived != 1).ToList();

                        DBHelper.GetDBHelper().SaveHullMapAndHLV_LLVData(nonarchivedHLV, objHull);
                    }

                    summaryCounter = 0;

                    DBHelper.GetDBHelper().DeleteLastSyncDateTime(string.Format("{0}{1}" + "/" + "{2}", webAPIServer, webAPIServerPath, APIPath3));
                    DBHelper.GetDBHelper().DeleteLastSyncDateTime(string.Format("{0}{1}" + "/" + "{2}", webAPIServer, webAPIServerPath, APIPath4));


                    if (cancellationToken.IsCancellationRequested)
                    {
                        return false;
                    }
                    IsDataSynced = true;

                    if (DataFlowClass.IsSyncStop == true && DataFlowClass.IsSyncProgress == false)
                    {
                        IsDataSynced = true;
                        return IsDataSynced;
                    }
                }
                catch (Exception ex)
                {
                    DBHelper.TraceErrorLog(ex, projectID, APIPath4, IncompleteSyncStatus.OtherError, null);
                    throw new Exception(string.Format(ResourceConstants.SYNC_ERROR_MESSAGE_DURING, new object[] { ResourceConstants.HLV_LLV }));
                }


            }

            // Forces a full collection and waits for finalizers after the HLV/LLV download, which
            // can hold many records and response strings.
            GC.Collect();
            GC.WaitForPendingFinalizers();

            if (IsDataSynced == true)
            {
                try
                {
                    updateScreen.ShowDialog(IncompleteSyncLogController.SetSyncPopupDetails("SYNC_PROJECT_DATA", "DAILY_STATUS", "", true, false, false, false, false, null, false));

                    if (cancellationToken.IsCancellationRequested)
                    {
                        return false;
                    }
                    IsDataSynced = true;

                    if (DataFlowClass.IsSyncStop == true && DataFlowClass.IsSyncProgress == false)
                    {
                        IsDataSynced = true;
                        return IsDataSynced;
                    }
                }
                catch (Exception ex)
                {
                    DBHelper.TraceErrorLog(ex, projectID, APIPath2, IncompleteSyncStatus.OtherError, null);
                    throw new Exception(string.Format(ResourceConstants.SYNC_ERROR_MESSAGE_DURING, new object[] { ResourceConstants.DAILY_NAME }));
                }
            }

            APIPath = "SMMobile/MiscTasksMobile/UpdateSiteSpecIssued";

            if (cancellationToken.IsCancellationRequested)
                {
                    return false;
                }
                // Failures in the tips step are logged as SyncError and not rethrown, so the sync
                // goes on to the next step.
                try
                {
                    updateScreen.ShowDialog(IncompleteSyncLogController.SetSyncPopupDetails("", "", string.Format(ResourceConstants.DOWNLOAD_SYNC_DATA_MESSAGE, new object[] { ResourceConstants.TIPS_N_TIMESAVERS }), true, false, false, false, false, null, false));
                    List<MiscellaneousTask> lstOfMiscellaneousTask = DBHelper.GetDBHelper().GetAllGuidelinesAndTips();
                     
                    if (lstOfMiscellaneousTask != null && lstOfMiscellaneousTask.Count > 0)
                     {
                        // Tips are re-downloaded only when local guideline and tip records exist.
                        DBHelper.GetDBHelper().DeleteLastSyncDateTime(string.Format("{0}{1}" + "/" + "{2}", webAPIServer, webAPIServerPath, APIPath));
                        ScheduleListClass _scheduleController = new ScheduleListClass();
                        await _scheduleController.ReDownloadAndSyncGuidelinesAndTipsAndTimeSaversDetails(lstOfMiscellaneousTask, projectID, false, updateScreen);

                    }

                      if (cancellationToken.IsCancellationRequested)
                      {
                          return false;
                    }

                    if (DataFlowClass.IsSyncStop == true && DataFlowClass.IsSyncProgress == false)
                    {
                        IsDataSynced = true;
                        return IsDataSynced;
                    }
                }
                catch (Exception ex)
                {
                    DBHelper.TraceErrorLog(ex, projectID, APIPath, IncompleteSyncStatus.SyncError, null);
                }

            // False here means the master data step saved nothing. IsSyncProgress is cleared and
            // the sync ends.
            if (IsDataSynced == false)
            {
                DataFlowClass.IsSyncProgress = false;
                return false;
            }

            if (IsDataSynced == true)
            {
                try
                {
                    updateScreen.ShowDialog(IncompleteSyncLogController.SetSyncPopupDetails("SYNC_PROJECT_DATA", "SMR_MASTER_TASK", "", true, false, false, false, false, null, false));
                    await CS_DownloadMaterialSpecificationsForProject(projectID, updateScreen);
                    if (cancellationToken.IsCancellationRequested)
                    {
                        return false;
                    }
                    IsDataSynced = true;

                    if (DataFlowClass.IsSyncStop == true && DataFlowClass.IsSyncProgress == false)
                    {
                        IsDataSynced = true;
                        return IsDataSynced;
                    }
                }
                catch (Exception ex)
                {
                    DBHelper.TraceErrorLog(ex, projectID, APIPath, IncompleteSyncStatus.OtherError, null);
                    throw new Exception(string.Format(ResourceConstants.SYNC_ERROR_MESSAGE_DURING, new object[] { ResourceConstants.MATERIAL_SPECIFICATIONS }));
                }
            }

            if (IsDataSynced == true)
            {
                try
                {
                    updateScreen.ShowDialog(IncompleteSyncLogController.SetSyncPopupDetails("SYNC_PROJECT_DATA", "INSPECTION_RECORDS", "", true, false, false, false, false, null, false));
                    // A false result from image sync is only written to the media log, and the
                    // step continues.
                    bool flag = await Sitemaster.Network.APIInterface.SyncImages(projectID, updateScreen, cancellationToken, _client);
                    if (cancellationToken.IsCancellationRequested)
                    {
                        IsDataSynced = false;
                        return IsDataSynced;
                    }
                    //gets media debug log,  used for trace if images are not uploaded
                    if (flag == false)
                    {
                        DBHelper.TraceMediaErrorLog(new Exception("After returning from SyncMedia"), projectID);
                    }

                    updateScreen.ShowDialog(IncompleteSyncLogController.SetSyncPopupDetails("DELETION_STEP", "INSPECTION_RECORDS", "", false, false, false, false, false, null, false));
                    APIPath = "SMMobile/DownloadDataOnDemand/GetArchivedTankBasedOnProjectId/" + projectID;

                    string resultArchTank = await APIClient.GetResponseResult(APIClient.GET, webAPIServer + "/" + APIPath, null, cancellationToken, projectID, 1, _client);
                    TPInspectionResult objTPInfo = JsonHelper.Deserialize<TPInspectionResult>(resultArchTank);

                    // Archived tanks are deleted only when no cancellation arrived. A null or
                    // empty dictionary deletes nothing.
                    if (!cancellationToken.IsCancellationRequested)
                    {
                        //Deletes the archived tanks
                        IsDataSynced = true;
                        Dictionary<long, List<long>> dictToDeleteArchiveTank = objTPInfo.ArchivedTankIds;
                        if (dictToDeleteArchiveTank != null && dictToDeleteArchiveTank.Count > 0)
                        {
                            await DeleteArchiveTanks(dictToDeleteArchiveTank);
                        }
                    }

                    if (cancellationToken.IsCancellationRequested)
                    {
                        IsDataSynced = false;
                        return IsDataSynced;
                    }

                    //Delete TankInspection content.
                    bool bResult1 = await DBHelper.GetDBHelper().DeleteTankInspectionData();
                    // The request with flag true runs only when DeleteTankInspectionData reports
                    // true. Otherwise only the stop check applies.
                    if (bResult1 == false)
                    {

                        if (DataFlowClass.IsSyncStop == true && DataFlowClass.IsSyncProgress == false)
                        {
                            IsDataSynced = true;

                            return IsDataSynced;
                        }
                    }
                    else
                    {
                        if (cancellationToken.IsCancellationRequested)
                        {
                            IsDataSynced = false;
                            return IsDataSynced;
                        }
                        if (DataFlowClass.IsSyncStop == true && DataFlowClass.IsSyncProgress == false)
                        {
                            IsDataSynced = true;

                            return IsDataSynced;
                        }

                        // Concatenating a bool gives "True", so for project 42 the path ends in
                        // "GetExistingTankBasedOnProjectId/42/True". The request further down ends
                        // in "/42/False".
                        APIPath = $"SMMobile/DownloadDataOnDemand/GetExistingTankBasedOnProjectId/{projectID}/" + true;
                        updateScreen.ShowDialog(IncompleteSyncLogController.SetSyncPopupDetails("SYNC_PROJECT_DATA", "INSPECTION_RECORDS", "", true, false, false, false, false, null, false));

                        string resultArchTank1 = await APIClient.GetResponseResult(APIClient.GET, webAPIServer + "/" + APIPath, null, cancellationToken, projectID, 1, _client);
                        TPInspectionResult objTPInfo1 = JsonHelper.Deserialize<TPInspectionResult>(resultArchTank1);
                        UIDialogs.Instance.LoadingDialogHide();
                        if (!cancellationToken.IsCancellationRequested)
                        {
                            //Deletes the archived tanks
                            IsDataSynced = true;
                            Dictionary<long, List<long>> dictToDeleteArchiveTank = objTPInfo1.ArchivedTankIds;
                            if (dictToDeleteArchiveTank != null && dictToDeleteArchiveTank.Count > 0)
                            {
                                await DeleteArchiveTanks(dictToDeleteArchiveTank);
                            }
                        }
                    }

                    if (cancellationToken.IsCancellationRequested)
                    {
                        return false;
                    }

                    if (DataFlowClass.IsSyncStop == true && DataFlowClass.IsSyncProgress == false)
                    {
                        IsDataSynced = true;
                        return IsDataSynced;
                    }

                    APIPath = "SMMobile/DownloadDataOnDemand/GetExistingTankBasedOnProjectId/" + projectID + "/" + false;
                    updateScreen.ShowDialog(IncompleteSyncLogController.SetSyncPopupDetails("SYNC_PROJECT_DATA", "TANK_SKETCH", "", true, false, false, false, false, null, false));
                    string resultArchTank2 = await APIClient.GetResponseResult(APIClient.GET, webAPIServer + "/" + APIPath, null, cancellationToken, projectID, 1, _client);
                    // This response is parsed as JS_TPInspectionResult and converted with
                    // ToNoGenerics. The two responses above are parsed as TPInspectionResult
                    // directly.
                    TPInspectionResult objTPInfo2 = JsonHelper.Deserialize<JS_TPInspectionResult>(resultArchTank2).ToNoGenerics();
                    UIDialogs.Instance.LoadingDialogHide();

                    // From here on, IsDataSynced turns true again only if the response has TPData
                    // and no cancellation arrived. Otherwise the inspection log download is
                    // skipped, the upload and live-configuration steps still run, and the method
                    // returns false.
                    IsDataSynced = false;
                    if (!cancellationToken.IsCancellationRequested)
                    {

                        // The three lists are filled together from the same entries, so index n in
                        // each belongs to the same inspection entry.
                        List<long> lstExistingTanks = new List<long>(), lstExistingHull = new List<long>(), lstExistingLLV = new List<long>();
                        // only for successfully downloaded inspection tanks.
                        if (objTPInfo2.TPData != null)
                        {
                            foreach (TPInspections tpInspections in objTPInfo2.TPData)
                            {
                                lstExistingTanks.Add(tpInspections.TankId);
                                lstExistingHull.Add(tpInspections.HullMapId);
                                lstExistingLLV.Add(tpInspections.LLVImageId);
                            }

                            updateScreen.ShowDialog(IncompleteSyncLogController.SetSyncPopupDetails("DELETION_STEP", "TANK_SKETCH", "", false, false, false, false, false, null, false));

                            IsDataSynced = true;
                            // DeleteInactiveTanks runs only when the server reported at least one
                            // tank. An empty TPData leaves local tanks untouched.
                            if (lstExistingTanks.Count > 0)
                                // filters components with tanks || hull || llv
                                DBHelper.GetDBHelper().DeleteInactiveTanks(lstExistingTanks, lstExistingHull, lstExistingLLV, projectID);
                        }
                    }
                }
                catch (Exception ex)
                {
                    DBHelper.TraceErrorLog(ex, projectID, APIPath, IncompleteSyncStatus.SyncError, null);
                    throw new Exception(string.Format(ResourceConstants.SYNC_ERROR_MESSAGE_DURING, new object[] { ResourceConstants.INSPECTIONRECORDS }));
                }
            }
            if (IsDataSynced == true)
            {
                APIPath2 = "SMMobile/MasterData/GetInspectionLogForProject";

                updateScreen.ShowDialog(IncompleteSyncLogController.SetSyncPopupDetails("SYNC_PROJECT_DATA", "INSPECTION_RECORDS_DETAIL", "", true, false, false, false, false, null, false));

                try
                {
                    await PartialDownloadInspectionRecord(webAPIServer + "/" + APIPath2, projectID, cancellationToken);


                    if (cancellationToken.IsCancellationRequested)
                    {
                        return false;
                    }
                    IsDataSynced = true;

                    if (DataFlowClass.IsSyncStop == true && DataFlowClass.IsSyncProgress == false)
                    {
                        IsDataSynced = true;
                        return IsDataSynced;
                    }
                }
                catch (Exception ex)
                {
                    DBHelper.TraceErrorLog(ex, projectID, APIPath2, IncompleteSyncStatus.OtherError, null);
                    throw new Exception(string.Format(ResourceConstants.SYNC_ERROR_MESSAGE_DURING, new object[] { ResourceConstants.INSPECTIONRECORDS }));
                }
            }

            // The upload runs whatever the value of IsDataSynced, once the earlier steps have not
            // returned. Records are filtered to projectID again and ordered newest InspectionLogId
            // first.
            List<long> lstProjectId = new List<long>();
            lstProjectId.Add(projectID);
            List<SM_IR_InspectionRecords> lstInspectionRecords = DBHelper.GetDBHelper().GetAllUnSyncInspectionRecords_Optimized(lstProjectId);
            if (lstInspectionRecords != null && lstInspectionRecords.Count > 0)
            {
                lstInspectionRecords = lstInspectionRecords.Where(a => a.ProjectId == projectID).OrderByDescending(o => o.InspectionLogId).ToList();
            }
            List<long> lstIrIds = new List<long>();
            // With no unsynced records, lstIrIds stays empty and the child-row queries receive an
            // empty id list.
            if (lstInspectionRecords != null && lstInspectionRecords.Count > 0)
            {
                lstIrIds = lstInspectionRecords.Select(a => a.InspectionRecordsID).ToList();
            }
            List<SM_IR_ActualZoneNumberIR> lstActY = DBHelper.GetDBHelper().GetAllIR_ActualZoneNumberIR(lstIrIds);
            List<SM_IR_InspectionRecordsLLV> lstInspectionRecordsLLV = DBHelper.GetDBHelper().GetInspectionRecordLLVOptimized(lstIrIds);

            SummaryMasterData summaryMasterData = new SummaryMasterData();
            summaryMasterData.SM_IR_InspectionRecords = lstInspectionRecords;
            summaryMasterData.SM_IR_ActualZoneNumberIR = lstActY;
            summaryMasterData.SM_IR_InspectionRecordsLLV = lstInspectionRecordsLLV;
            summaryMasterData.TimeZone = DeviceInfoHelperClass.GetTimeZone();
            string request2 = JsonHelper.Serialize(summaryMasterData);

            if (lstInspectionRecords != null && lstInspectionRecords.Count > 0)
            {
                updateScreen.ShowDialog(IncompleteSyncLogController.SetSyncPopupDetails("UPLOAD_STEP", "INSPECTION_RECORDS", "", true, false, false, false, false, null, false));

                // Remaining report-type-0 rows choose the endpoint: TRANSFER_CONTAINER when any
                // exist, GET_ANDROID_SEND_INSPECTIONRECORD otherwise.
                List<SM_MultiReport_MasterData> lstMultiReportMasterRemain = DBHelper.GetDBHelper().GetAllMultiReportMasterDataByReportType(lstIrIds, 0);
                if (lstMultiReportMasterRemain != null && lstMultiReportMasterRemain.Count > 0)
                {
                    await UploadToOwnWebSiteForInspectionTransferContainer(lstInspectionRecords, updateScreen, APIServiceQueries.TRANSFER_CONTAINER, null, lstMultiReportMasterRemain);
                }
                else
                {
                    await UploadToOwnWebSiteForInspectionTransferContainer(lstInspectionRecords, updateScreen, APIServiceQueries.GET_ANDROID_SEND_INSPECTIONRECORD, null, lstMultiReportMasterRemain);
                }

                if (cancellationToken.IsCancellationRequested)
                {
                    return false;
                }

                if (DataFlowClass.IsSyncStop == true && DataFlowClass.IsSyncProgress == false)
                {
                    IsDataSynced = true;
                    return IsDataSynced;
                }
            }
            GC.Collect();
            GC.WaitForPendingFinalizers();

            // Sync CDI Configuration
            APIPath = APIServiceQueries.GET_CDILIVE_DETAILS;

            if (cancellationToken.IsCancellationRequested)
            {
                return false;
            }
            updateScreen.ShowDialog(IncompleteSyncLogController.SetSyncPopupDetails("SYNC_PROJECT_DATA", "CDI", "", true, false, false, false, false, null, false));

            CDILiveBO cdiLiveResult = null;
            // A null result covers both a failed request, which is logged inside, and a response
            // that parses to null. Either one ends the sync with false.
            var cdiLiveResultTemp = await FetchCDIDetailsByProject(APIPath, projectID, cancellationToken);
            if (cdiLiveResultTemp == null)
            {
                IsDataSynced = false;
                DataFlowClass.IsSyncProgress = false;
                return IsDataSynced;
            }

            cdiLiveResult = cdiLiveResultTemp;

            // lock_status must equal "Completed" exactly, since string equality is ordinal and
            // case-sensitive, and status must be LIVE or PAUSED_LIVE. Any other state takes the
            // else branch.
            if (cdiLiveResult != null && cdiLiveResult.lock_status == "Completed" &&
            (cdiLiveResult.status == CDIScreenStatus.LIVE || cdiLiveResult.status == CDIScreenStatus.PAUSED_LIVE))
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    IsDataSynced = false;
                    DataFlowClass.IsSyncProgress = false;
                    return IsDataSynced;
                }
                CDISyncBO objSyncResult = null;
                APIPath = APIServiceQueries.GET_CONFIGURATION_UNSYNCED_INSPECTIONRECORDS;

                // The request carries only the project id, with empty status fields and null
                // lists. Any InspectionRecord in the reply is converted into local inspection
                // records.
                var response1 = await SyncCDIDetailsByProject(APIPath, projectID, new CDILiveBO
                {
                    projectid = projectID,
                    status = "",
                    lock_status = "",
                    current_inspections = null,
                    pending_inspections = null,
                    reschedule_inspections = null,
                    skipped_inspections = null
                }, cancellationToken);
                if (response1 == null)
                {
                    IsDataSynced = false;
                    DataFlowClass.IsSyncProgress = false;
                    return IsDataSynced;
                }
                objSyncResult = response1;

                if (objSyncResult != null &&
                    objSyncResult.CDILive != null &&
                    objSyncResult.CDILive.InspectionRecord != null)
                {
                    if (cancellationToken.IsCancellationRequested)
                    {
                        IsDataSynced = false;
                        DataFlowClass.IsSyncProgress = false;
                        return IsDataSynced;
                    }
                    DBHelper.GetDBHelper().ConvertIssueRecordsToInspectionRecords(objSyncResult.CDILive.InspectionRecord);
                }
            }
            else
            {
                try
                {
                    // A failure here does not stop the sync. It is logged, and message_one makes
                    // the method throw at the end if the sync otherwise succeeded.
                    try
                    {
                        DBHelper.GetDBHelper().DeleteUnAssignedRecords(projectID);
                    }
                    catch (Exception ex)
                    {
                        DBHelper.TraceErrorLog(ex, projectID, APIServiceQueries.UPDATE_CONFIGURED_INSPECTIONRECORDS_DOWNLOADED_FLAG, IncompleteSyncStatus.OtherError, null);
                        message_one = true;
                    }

                    ScheduleListClass _scheduleController = new ScheduleListClass();
                    // The flag is cleared before the re-download, so only that call can set it. If
                    // it is true afterwards, SYNC_MORE_FREQUENTLY is thrown, and the catch below
                    // turns it into a logged failure and a false result.
                    ScheduleListClass.IsOpenFullLVersionFromCDILive = false;
                    await _scheduleController.ReDownloadAndSyncGuidelinesAndTipsAndTimeSaversDetails(null, projectID, false);

                    UIDialogs.Instance.LoadingDialogHide();

                    bool issyncCompleted = ScheduleListClass.IsOpenFullLVersionFromCDILive;
                    if (issyncCompleted == true)
                    {
                        throw new Exception(ResourceConstants.SYNC_MORE_FREQUENTLY);
                    }

                    else if (cancellationToken.IsCancellationRequested)
                    {
                        IsDataSynced = false;
                        DataFlowClass.IsSyncProgress = false;
                        return IsDataSynced;
                    }
                    else if (DataFlowClass.IsSyncProgress == false)
                    {
                        IsDataSynced = false;
                        return IsDataSynced;
                    }
                    // Sends status and lock_status as "completed", along with the inspection lists
                    // and identifiers fetched above.
                    var response1 = await SyncCDIDetailsByProject(APIServiceQueries.SYNC_CDI_DETAILS_BY_PROJECT, projectID, new CDILiveBO
                    {
                        projectid = projectID,
                        current_inspections = cdiLiveResult.current_inspections,
                        status = "completed",
                        lock_status = "completed",
                        pending_inspections = cdiLiveResult.pending_inspections,
                        reschedule_inspections = cdiLiveResult.reschedule_inspections,
                        skipped_inspections = cdiLiveResult.skipped_inspections,
                        CDI_Configuration_ID = cdiLiveResult.CDI_Configuration_ID,
                        OfflineStatus = cdiLiveResult.OfflineStatus,

                        SIT_Number = cdiLiveResult.SIT_Number,
                        startDateTime = cdiLiveResult.startDateTime,
                    }, cancellationToken);
                    if (response1 == null)
                    {
                        IsDataSynced = false;
                        DataFlowClass.IsSyncProgress = false;
                        return IsDataSynced;
                    }

                }
                catch (Exception ex)
                {
                    DBHelper.TraceErrorLog(ex, projectID, APIServiceQueries.SYNC_CDI_DETAILS_BY_PROJECT, IncompleteSyncStatus.OtherError, null);
                    message_three = true;
                    IsDataSynced = false;
                    DataFlowClass.IsSyncProgress = false;
                    return IsDataSynced;

                }
            }


            // These checks turn an otherwise successful sync into an exception carrying the
            // deferred error message.
            if (IsDataSynced && message_one == true)
            {
                throw new Exception(ResourceConstants.SYNC_ERROR_MESSAGE_SCHEDULE_GUIDELINES_DATA);
            }
            if (IsDataSynced && message_three == true)
            {
                throw new Exception(ResourceConstants.SYNC_ERROR_SHIP_CONFIGURATION);
            }

            // Reached only when no step above returned early.
            await CS_UpdateInspectionRecord();

            GC.Collect();
            GC.WaitForPendingFinalizers();

            return IsDataSynced;
        }
#endif

        /// <summary>
        /// Discards inspection records on the given LLV images. For each LLV it matches undeleted
        /// records of the project on the same LLV image whose tank is null or 0, or equals the
        /// LLV's No when No is non-zero. Each match is deleted, logged as a DataConflict and
        /// announced in a dialog.
        /// </summary>
        public static void DeteleTankChangeIRs(long projectID, List<SM_TankData_LLV> filteredLLVID, IUpdateScreen updateScreen)
        {
            NSPCCSDL objNSPCCSDL = new NSPCCSDL();
            // To delete all associated IR
            IRCommonDL ircommonDL = new IRCommonDL();
            foreach (var llv in filteredLLVID)
            {
                var irRecords = DBHelper._connection.Table<SM_IR_InspectionRecords>().Where(x => x.IRLLVImageId == llv.LLVImageId && (((llv.No != null && llv.No != 0) && x.TankID == llv.No) || (x.TankID == null || x.TankID == 0)) && x.ProjectId == projectID && x.IsDeleted == false).ToList();
                if (irRecords != null && irRecords.Any())
                {
                    foreach (var IR in irRecords)
                    {
                        InspectionRecordBO inspectionRecord = AutoMapper.Mapper.Map<InspectionRecordBO>(IR);

                        HLVLLVDL hLVLLVDL = new HLVLLVDL();
                        // The discard text is built before DeleteIR, so it describes the record as
                        // stored. For a record at 45 percent progress it ends in " (45%)".
                        // SSISystemPositionId and IRLLVImageId must have values, because .Value
                        // throws when they don't.
                        string discardSyncDetails;
                        if (inspectionRecord.NonSpecCCSFlag == true)
                        {
                            discardSyncDetails = ResourceConstants.NSPCCS_Const + " / " + HLVLLVDL.GetSystemPositionTanksZoneNamesNSPCCS(inspectionRecord.SSISystemPositionId.Value, inspectionRecord.IRLLVImageId.Value) + " / " + hLVLLVDL.GetLogSequenceNumber(inspectionRecord.InspectionRecordsID, inspectionRecord.SSISystemPositionId.GetValueOrDefault(), inspectionRecord.HullMapId.GetValueOrDefault(), inspectionRecord.IRLLVImageId.GetValueOrDefault()) + " (" + inspectionRecord.InspectionProgress.ToString() + "%)";
                        }
                        else
                        {
                            discardSyncDetails = HLVLLVDL.GetSystemPositionTanksZoneNames(inspectionRecord.SSISystemPositionId.Value, inspectionRecord.IRLLVImageId.Value) + " / " + DBHelper.GetDBHelper().GetTaskType(inspectionRecord.TaskTypeCode).TaskTypeName + " / " + hLVLLVDL.GetLogSequenceNumber(inspectionRecord.InspectionRecordsID, inspectionRecord.SSISystemPositionId.GetValueOrDefault(), inspectionRecord.HullMapId.GetValueOrDefault(), inspectionRecord.IRLLVImageId.GetValueOrDefault()) + " (" + inspectionRecord.InspectionProgress.ToString() + "%)";
                        }

                        ircommonDL.DeleteIR(inspectionRecord, ModeOfDeletion.DELETE_DUE_TO_DATA_CONFLICT);

                        // Non-spec CCS records also drop their system position.
                        if (inspectionRecord.NonSpecCCSFlag != null && inspectionRecord.NonSpecCCSFlag == true)
                        {
                            objNSPCCSDL.DeleteSystemPositionOnIRDiscard(inspectionRecord.SSISystemPositionId.GetValueOrDefault());
                        }

                        var exceptionObject = new Exception("SyncProjectSpecificMasterData: Data conflict occured after Property Map changes for tanks in Website.");
                        DBHelper.TraceErrorLog(exceptionObject, IR.ProjectId, string.Empty, IncompleteSyncStatus.DataConflict, new List<long> { IR.InspectionRecordsID }, string.Empty, discardSyncDetails);
                        // ShowDialog is not awaited, so the loop does not wait for the dialog.
                        updateScreen.ShowDialog(IncompleteSyncLogController.SetSyncPopupDetails("", "DATA_CONFLICT_MSG", "", false, false, false, false, false, null, false));
                    }
                }
            }
        }
        /*
        * Function        :   GetSiteSpecMasterData Web API 
        * Description     :   gets site specific master data of the particular projectID and deserilazed into the that class object.
        * Date            :   15/02/2018
        */
        public static async Task<SM_SS_MasterData> GetSiteSpecMasterData(long projectID, string request, LoginRequestModel loginRequestModel, string APIPath, CancellationToken cancellationToken, HttpClient client)
        {
            // Returns null when no sync is in progress, or when the request or parsing fails.
            // Failures are logged with project id 0. APIPath must end with "/", because projectID
            // is appended directly, for example "GetSiteSpecMasterData_Optimized/42".
            SM_SS_MasterData MasterData = null;
            string result = string.Empty;
            try
            {
                if (!DataFlowClass.IsSyncProgress)
                {
                    return MasterData;
                }

                result = await APIClient.GetResponseResult(APIClient.GET, webAPIServer + webAPIServerPath + APIPath + projectID.ToString(), request, cancellationToken, projectID, 1, client);

                MasterData = JsonConvert.DeserializeObject<SM_SS_MasterData>(result);

            }
            catch (Exception ex)
            {
                DBHelper.TraceErrorLog(ex, 0, "", IncompleteSyncStatus.OtherError, null);
            }
            return MasterData;
        }

        /// <summary>
        /// Request failures reach the caller. An empty response gives null. The id is appended
        /// directly to APIPath.
        /// </summary>
        public static async Task<SM_SS_MasterData> GetSiteSpecProjectData(string APIPath, long id, CancellationToken cancellationToken, string sProjectName = "", HttpClient _client = null)
        {
            String result = await APIClient.GetResponseResult(APIClient.GET, webAPIServer + webAPIServerPath + APIPath + id, "", cancellationToken, 0, 1, _client);

            SM_SS_MasterData MasterData = null;

            if (!String.IsNullOrEmpty(result))
                MasterData = JsonHelper.Deserialize<SM_SS_MasterData>(result);

            return MasterData;
        }


        /// <summary>
        /// A null ProjectId is passed to the request as 0.
        /// </summary>
        public static async Task<MasterDataBO> GetMasterData(string APIPath, CancellationToken cancellationToken, long? ProjectId = null, long projectIdForLogging = 0, HttpClient _client = null)
        {
            String result = await APIClient.GetResponseResult(APIClient.GET, webAPIServer + webAPIServerPath + APIPath, "", cancellationToken, ProjectId.GetValueOrDefault(), 1, _client);

            MasterDataBO MasterData = null;

            if (!String.IsNullOrEmpty(result))
                MasterData = JsonHelper.Deserialize<MasterDataBO>(result);

            return MasterData;
        }

        /// <summary>
        /// Marks the site specifications as issued on the server.
        /// </summary>
        /// <returns>The updated site spec menu list.</returns>
        /// <param name="issuesSiteSpecList">Issued site specs.</param>
        /// <param name="updateScreen">Update screen.</param>
        public static async Task<List<SM_SS_SiteSpecMenu>> IssueSiteSpecSync(List<SiteSpecIssuedBO> issuesSiteSpecList, long projectId, IUpdateScreen updateScreen, CancellationToken cancellationToken, HttpClient _client = null)
        {
            // Three outcomes: null when the request or parsing throws, with nothing logged; an
            // empty list when the server returns no documents; otherwise the documents mapped
            // through AutoMapper.
            string request;

            IntermediateList intermediateList = new IntermediateList();

            intermediateList.SiteSpecIssuedBO = issuesSiteSpecList;

            request = JsonHelper.Serialize(intermediateList);

            List<SM_SS_SiteSpecMenu> SiteSpecMenu = new List<SM_SS_SiteSpecMenu>();

            try
            {
                string result = await APIClient.GetResponseResult(APIClient.POST, webAPIServer + webAPIServerPath + APIServiceQueries.UPDATE_SITESPEC_AS_ISSUED, request, cancellationToken, projectId, 1, _client);

                SiteSpecMenuBO siteSpecMenuBO = JsonHelper.Deserialize<SiteSpecMenuBO>(result);

                if (siteSpecMenuBO != null && siteSpecMenuBO.SiteSpecificationDoc != null && siteSpecMenuBO.SiteSpecificationDoc.Count > 0)
                    SiteSpecMenu = AutoMapper.Mapper.Map<List<SM_SS_SiteSpecMenu>>(siteSpecMenuBO.SiteSpecificationDoc);
            }
            catch (Exception ex)
            {
                return null;
            }

            return SiteSpecMenu;
        }

        /// <summary>
        /// Gets the site spec pdf for synchronize.
        /// </summary>
        /// <returns>The site spec pdf for synchronize.</returns>
        /// <param name="projectID">Project I.</param>
        /// <param name="siteSpecID">Site spec I.</param>
        /// <param name="updateScreen">Update screen.</param>
        public static async Task<SiteSpecMenuBO> GetSiteSpecPDFForSync(long projectID, long siteSpecID, IUpdateScreen updateScreen, CancellationToken cancellationToken, HttpClient _client = null)
        {
            // siteSpecID only selects the local record; the request carries just the project id. A
            // site spec missing locally, or one with neither a custom nor a standard PDF name,
            // returns null without contacting the server.
            string request;

            IntermediateList intermediateList = new IntermediateList();


            intermediateList.ProjectId = projectID;
            request = JsonHelper.Serialize(intermediateList);
            SM_SS_SiteSpecMenu sSiteSpecMenu = DBHelper.GetDBHelper().GetSiteSpedFromSiteSpecID(siteSpecID);

            SiteSpecMenuBO siteSpecMenuBO = null;

            if (sSiteSpecMenu == null)
            {
                sSiteSpecMenu = new SM_SS_SiteSpecMenu();
            }

            if (string.IsNullOrEmpty(sSiteSpecMenu.JotSpecFileName))
            {
                if (string.IsNullOrEmpty(sSiteSpecMenu.SiteSpecFileName))
                    return null;
            }

            try
            {
                string result = await APIClient.GetResponseResult(APIClient.POST, webAPIServer + webAPIServerPath + APIServiceQueries.DOWNLOAD_SITESPEC_REGENERATE_METADATA, request, cancellationToken, projectID, 1, _client);
                siteSpecMenuBO = JsonHelper.Deserialize<SiteSpecMenuBO>(result);
            }
            catch (Exception ex)
            {
                return null;
            }

            return siteSpecMenuBO;
        }

        /*
        * Function        :   GetCompetitorData Web APi
        * Description     :   gets competitor data and sync in database.
        * Date            :   15/02/2018
        */
        public static async Task<CompetitorMasterMobileData> GetCompetitorData(string APIPath, CancellationToken cancellationToken, long? ProjectId = null, HttpClient _client = null)
        {
            // Incremental fetch: posts the project id with the last stored sync time for this
            // APIPath. After a parsed response, it stores the server's LastSyncDate under the same
            // APIPath and project for the next call.
            CompetitorMasterMobileData objCompetitorsMaster = null;

            try
            {
                SM_Mob_SyncDateTimeKeeper objKeeperSyncDateTime = DBHelper.GetDBHelper().GetKeeperSyncDateTime(ProjectId, APIPath);
                var TableDataRequestModel = new SyncRequestModel<long?, DateTime>(objKeeperSyncDateTime.ProjectId, objKeeperSyncDateTime.LastSyncDateTime);
                string request = JsonConvert.SerializeObject(TableDataRequestModel);
                string requestApi = webAPIServer + webAPIServerPath + APIPath;

                var responseFromServer = await APIClient.GetResponseResult(APIClient.POST, requestApi, request, cancellationToken, ProjectId.GetValueOrDefault(), 1, _client);
                objCompetitorsMaster = JsonConvert.DeserializeObject<CompetitorMasterMobileData>(responseFromServer);
                if (objCompetitorsMaster != null)
                {
                    SM_Mob_SyncDateTimeKeeper objKeeperSyncDateTime1 = new SM_Mob_SyncDateTimeKeeper()
                    {
                        TableName = APIPath,
                        LastSyncDateTime = Convert.ToDateTime(objCompetitorsMaster.LastSyncDate),
                        ProjectId = ProjectId
                    };
                    DBHelper.GetDBHelper().SaveKeeperSyncDateTime(objKeeperSyncDateTime1);
                }

            }
            catch (Exception ex)
            {
                // Any failure clears IsSyncProgress. Messages are matched case-insensitively. A
                // lost connection is rethrown with its own text. A SYNC_ERROR becomes the
                // system-data message without logging. Anything else is logged, then mapped to
                // that same message.
                DataFlowClass.IsSyncProgress = false;
                if (ex.Message.ToUpper().Contains(ResourceConstants.CONNECTION_LOST.ToUpper()))
                {
                    throw new Exception(ex.Message);
                }
                if (ex.Message.ToUpper().Contains(ResourceConstants.SYNC_ERROR.ToUpper()))
                {
                    throw new Exception(string.Format(ResourceConstants.SYNC_ERROR_MESSAGE_DURING, new object[] { ResourceConstants.MODULE_SYSTEMDATA }));
                }
                DBHelper.TraceErrorLog(ex, ProjectId.GetValueOrDefault(), webAPIServer + webAPIServerPath + APIPath, IncompleteSyncStatus.SyncError, null);
                throw new Exception(string.Format(ResourceConstants.SYNC_ERROR_MESSAGE_DURING, new object[] { ResourceConstants.MODULE_SYSTEMDATA }));
            }

            return objCompetitorsMaster;
        }


        /// <summary>
        /// Returns null on any failure, logged under SYNC_CDI_DETAILS_BY_PROJECT whatever APIPath
        /// is. The project id is appended directly to APIPath.
        /// </summary>
        public static async Task<CDILiveBO> FetchCDIDetailsByProject(string APIPath,
                                                                     long projectId, CancellationToken cancellationToken, HttpClient _client = null)
        {
            CDILiveBO cdiLiveBO = null;

            try
            {
                string result = await APIClient.GetResponseResult(APIClient.GET, webAPIServer + webAPIServerPath + APIPath + projectId, "", cancellationToken, projectId, 1, _client);
                cdiLiveBO = JsonHelper.Deserialize<CDILiveBO>(result);
            }
            catch (Exception ex)
            {
                DBHelper.TraceErrorLog(ex, projectId, APIServiceQueries.SYNC_CDI_DETAILS_BY_PROJECT, IncompleteSyncStatus.OtherError, null);
                return null;
            }

            return cdiLiveBO;
        }

        /// <summary>
        /// Same contract as FetchCDIDetailsByProject, with the request object posted as JSON.
        /// </summary>
        public static async Task<CDISyncBO> SyncCDIDetailsByProject(string APIPath, long projectId,
                                                                    CDILiveBO objCDILiveSyncBo, CancellationToken cancellationToken, HttpClient _client = null)
        {
            CDISyncBO cdiSyncBo = null;

            try
            {
                String request = JsonHelper.Serialize(objCDILiveSyncBo);
                var result1 = await APIClient.GetResponseResult(APIClient.POST, webAPIServer + webAPIServerPath + APIPath, request, cancellationToken, projectId, 1, _client);


                cdiSyncBo = JsonHelper.Deserialize<CDISyncBO>(result1);
            }
            catch (Exception ex)
            {
                DBHelper.TraceErrorLog(ex, projectId, APIServiceQueries.SYNC_CDI_DETAILS_BY_PROJECT, IncompleteSyncStatus.OtherError, null);
                return null;
            }
            return cdiSyncBo;
        }

        /// <summary>
        /// Returns null when no sync is in progress or after a handled error. A lost connection is
        /// rethrown. Other failures show the PDP error dialog and return null, and only those
        /// without SYNC_ERROR are logged. APIPath holds the full URL here, so the log entry
        /// includes the server.
        /// </summary>
        public static async Task<MasterDataBO> GetPDPPDFForSync(long projectID, IUpdateScreen updateScreen, CancellationToken cancellationToken, HttpClient _client)
        {
            MasterDataBO PDPMaster = null;

            string result = string.Empty;

            LoginRequestModel loginRequestModel = new LoginRequestModel();
            string request = null;
            string APIPath = "";
            try
            {
                request = JsonConvert.SerializeObject(new BusinessModelCodeMaster<long>(projectID));

                if (!DataFlowClass.IsSyncProgress)
                {
                    return PDPMaster;
                }

                APIPath = string.Format("{0}{1}{2}{3}", webAPIServer, webAPIServerPath, "SMMobile/MiscTasksMobile/GeneratePDPPdfByProjectID_Sync/", projectID);
                result = await APIClient.GetResponseResult(APIClient.GET, APIPath, request, cancellationToken, projectID, 1, _client);
                PDPMaster = JsonConvert.DeserializeObject<MasterDataBO>(result);
            }
            catch (Exception ex)
            {
                if (ex.Message.ToUpper().Contains(ResourceConstants.CONNECTION_LOST.ToUpper()))
                {
                    // throw ex rethrows the same exception object and restarts its stack trace at
                    // this line.
                    throw ex;
                }
                if (ex.Message.ToUpper().Contains(ResourceConstants.SYNC_ERROR.ToUpper()))
                {
                    // ShowDialog is not awaited in either branch.
                    updateScreen.ShowDialog(IncompleteSyncLogController.SetSyncPopupDetails("", "", string.Format(ResourceConstants.SYNC_ERROR_MESSAGE_DURING, new object[] { ResourceConstants.PDP }), false, false, false, false, false, null, false));
                    return PDPMaster;
                }

                DBHelper.TraceErrorLog(ex, projectID, APIPath, IncompleteSyncStatus.SyncError, null);
                updateScreen.ShowDialog(IncompleteSyncLogController.SetSyncPopupDetails("", "", string.Format(ResourceConstants.SYNC_ERROR_MESSAGE_DURING, new object[] { ResourceConstants.PDP }), false, false, false, false, false, null, false));
                return PDPMaster;
            }

            return PDPMaster;
        }
        /// <summary>
        /// A record with Sync == 3 that is also IsWebSync counts as a conflict. Two entries are
        /// logged: a marker under OtherError, then a DataConflict listing the conflicting ids. The
        /// project id is taken from the first record, which exists because a match was found.
        /// </summary>
        private static bool CheckSyncConflicts(List<InspectionRecordBO> totalInspectionRecords)
        {
            HLVLLVDL hLVLLVDL = new HLVLLVDL();
            var lstIr = totalInspectionRecords.Where(x => x.Sync == 3 && x.IsWebSync == true).Select(x => x.InspectionRecordsID).ToList();
            if (lstIr.Count > 0)
            {
                DBHelper.TraceErrorLog(new Exception("CheckSyncConflicts"), totalInspectionRecords.FirstOrDefault().ProjectId, "", IncompleteSyncStatus.OtherError, null);
                DBHelper.TraceErrorLog(null, totalInspectionRecords.FirstOrDefault().ProjectId, string.Empty, IncompleteSyncStatus.DataConflict, lstIr);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Get Support member list from server.
        /// </summary>
        /// <param name="loginRequestModel"></param>
        /// <returns></returns>
        public static async Task<bool> SyncSupportMemberData(LoginRequestModel loginRequestModel, CancellationToken cancellationToken, HttpClient _client = null)
        {
            // Returns true only when the response contains a support member list, which is then
            // saved.
            MasterDataBO masterData = await GetMasterData("SMMobile/MasterData/GetSupportTeamMembersData/", cancellationToken, null, 0, _client);
            if (masterData != null && masterData.SupportTeamMember != null)
            {
                DBHelper.GetDBHelper().SaveSuportTeamData(masterData.SupportTeamMember);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Used to get size details from web
        /// </summary>
        /// <param name="sizeApiBO"></param>
        /// <param name="ProjectId"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        public static async Task<SizeApiWebList> GetWebSizeDetails(SizeApiBO sizeApiBO, long ProjectId, CancellationToken cancellationToken, HttpClient _client = null)
        {
            // No error handling, so request and parsing failures reach the caller.
            SizeApiWebList sizeApiWebList = null;

            string request = JsonHelper.Serialize(sizeApiBO);

            var result = await APIClient.GetResponseResult(APIClient.POST, webAPIServer + webAPIServerPath + APIServiceQueries.DOWNLOAD_SIZE_ARRAY, request, cancellationToken, ProjectId, 1, _client);

            sizeApiWebList = JsonHelper.Deserialize<SizeApiWebList>(result);

            return sizeApiWebList;
        }

        /// <summary>
        /// Timeouts are rethrown with SYNC_ERROR without logging. Other failures are logged and
        /// rethrown. Returns true whenever the response parses, even with no projects or versions
        /// to save.
        /// </summary>
        public static async Task<bool> SyncProjectData(long projectID, IUpdateScreen updateScreen, CancellationToken cancellationToken, HttpClient _client = null)
        {
            bool IsDataSynced = false;
            LoginRequestModel loginRequestModel = Masters.Instance.LoginRequestModel;
            string APIPath = "SMMobile/MiscTasksMobile/GetProjectData";

            ProjectMasterDataBO projectMasterDataBO = null;

            if (loginRequestModel == null)
            {
                loginRequestModel = new LoginRequestModel();
            }
            try
            {
                var result1 = await APIClient.GetResponseResult(APIClient.GET, webAPIServer + webAPIServerPath + APIPath + projectID, "", cancellationToken, 0, 1, _client);

                projectMasterDataBO = JsonHelper.Deserialize<ProjectMasterDataBO>(result1);

            }
            catch (TimeoutException ex)
            {
                throw new TimeoutException(ResourceConstants.SYNC_ERROR);
            }
            catch (Exception ex)
            {
                DBHelper.TraceErrorLog(ex, 0, "", IncompleteSyncStatus.OtherError, null);
                throw ex;
            }
            if (projectMasterDataBO != null)
            {
                IsDataSynced = true;

                if (projectMasterDataBO.Projects.Count > 0)
                {
                    DBHelper.GetDBHelper().SaveProjects(projectMasterDataBO.Projects);
                }
                if (projectMasterDataBO.ProjectVersions.Count > 0)
                {
                    DBHelper.GetDBHelper().SaveProjectVersions(projectMasterDataBO.ProjectVersions);
                }
            }
            return IsDataSynced;
        }

        /// <summary>
        /// Returns true when there is nothing to upload. The server's reply is not inspected. Once
        /// the post completes, the logs are updated and then deleted. A cancellation right after
        /// the post returns false, even though the logs were sent and are still stored locally.
        /// </summary>
        public static async Task<bool> SyncErrorLogs(long projectID, IUpdateScreen updateScreen, CancellationToken cancellationToken, HttpClient _client = null)
        {
            bool IsDataSynced = false;
            List<SM_MobileErrorLogData> lstErrorLogdataFromUI = new List<SM_MobileErrorLogData>();
            DBHelper _dbHelper = DBHelper.GetDBHelper();
            LoginRequestModel loginRequestModel = Masters.Instance.LoginRequestModel;
            string APIPath = "SMMobile/MiscTasksMobile/SaveErrorLog";
            APIPath = webAPIServer + webAPIServerPath + APIPath;
            if (_dbHelper != null)
            {
                lstErrorLogdataFromUI = _dbHelper.GetErrorLogsForUploading(projectID);


                if (lstErrorLogdataFromUI != null && lstErrorLogdataFromUI.Count > 0)
                {
                    var request = JsonHelper.Serialize(lstErrorLogdataFromUI);

                    await APIClient.GetResponseResult(APIClient.POST, APIPath, request, cancellationToken, projectID, 1, _client);
                    IsDataSynced = true;
                    if (cancellationToken.IsCancellationRequested)
                    {
                        return false;
                    }
                    // The update runs before the delete.
                    _dbHelper.UpdateErrorLogs(lstErrorLogdataFromUI);

                    _dbHelper.DeleteErrorLogs();
                    if (cancellationToken.IsCancellationRequested)
                    {
                        return false;
                    }
                }
                else
                {
                    IsDataSynced = true;
                }

            }
            return IsDataSynced;
        }

#if OTHER_VERSION // Another version of the project sync with its own vocabulary (tables and routes the rest of the core does not have), uncalled: ProjectSync uses SyncSystemData, SyncMedia(IUpdateScreen, ...) and SyncSupportTeam (see README).
        /// <summary>
        /// The request lists the project's local hull maps. An error marker in the response is
        /// logged and returns false. An empty response counts as success. When the server lists
        /// images, DeleteProjectMediaImages receives them.
        /// </summary>
        public static async Task<bool> SyncMedia(long projectID, IUpdateScreen updateScreen, CancellationToken cancellationToken, HttpClient _client = null, HttpClient downloadClient = null)
        {
            LoginRequestModel loginRequestModel = Masters.Instance.LoginRequestModel;
            bool IsDataSynced = false;
            string APIPath = "SMMobile/DownloadDataOnDemand/GetPropertyMapSketchImages/" + projectID;

            // Sends the hull map ids of the project; the response is already compressed
            List<long> lstProjectId = new List<long>();
            lstProjectId.Add(projectID);

            List<SM_SS_HullMap> SM_SS_HullMap = DBHelper.GetDBHelper().GetHullMapsByProjectIdForValidation(lstProjectId);
            List<long> HullMapId = new List<long>();
            if (SM_SS_HullMap != null && SM_SS_HullMap.Count > 0)
            {
                // The HullMapId list carries each hull map's SurveyNo.
                HullMapId = SM_SS_HullMap.Select(a => a.SurveyNo).ToList();
            }
            TPInspectionResult tPInspectionResult = new TPInspectionResult();
            tPInspectionResult.HullMapId = HullMapId;
            var request = JsonHelper.Serialize(tPInspectionResult);
            var partResponse = await APIClient.GetResponseResult(APIClient.POST, webAPIServer + "/" + APIPath, request, cancellationToken, projectID, 1, _client);
            TPInspectionResult objTPInfo = null;
            ImageReloadController imageReloadController = new ImageReloadController();

            // Contains runs before the empty check, so the response must not be null.
            if (partResponse.Contains(ResourceConstants.SYNCERRORMSG))
            {
                DBHelper.TraceMediaErrorLog(new Exception(ResourceConstants.SYNC_ERROR), projectID);
            }
            else if (string.IsNullOrEmpty(partResponse))
            {
                IsDataSynced = true;
            }
            else
            {
                objTPInfo = JsonHelper.Deserialize<TPInspectionResult>(partResponse);


                // To track as 'Image Download' action
                DBHelper.TraceMediaErrorLog(new Exception("test SyncMedia Started"), projectID);

                if (objTPInfo != null && objTPInfo.ProjectMediaImages != null && objTPInfo.ProjectMediaImages.Count > 0)
                {
                    DBHelper.TraceMediaErrorLog(new Exception("Server       Images : " + objTPInfo.ProjectMediaImages.Count), projectID);

                    DBHelper.GetDBHelper().DeleteProjectMediaImages(objTPInfo.ProjectMediaImages);


                    DBHelper.TraceMediaErrorLog(new Exception("Inserting    Images : " + objTPInfo.ProjectMediaImages.Count), projectID);

                }

                IsDataSynced = true;
            }
            return IsDataSynced;



        }

        /// <summary>
        /// Returns true whenever the response parses, even without a support member list. Members
        /// are saved only when present.
        /// </summary>
        public static async Task<bool> SyncSupportTeamData(long projectID, IUpdateScreen updateScreen, CancellationToken cancellationToken, HttpClient _client = null)
        {
            bool IsDataSynced = false;
            DBHelper _dbHelper = DBHelper.GetDBHelper();
            LoginRequestModel loginRequestModel = Masters.Instance.LoginRequestModel;
            string APIPath = "SMMobile/MiscTasksMobile/GetSupportTeamMembersData/";

            MasterDataBO masterData = null;

            if (loginRequestModel == null)
            {
                loginRequestModel = new LoginRequestModel();
            }
            try
            {
                var result1 = await APIClient.GetResponseResult(APIClient.GET, webAPIServer + webAPIServerPath + APIPath, "", cancellationToken, 0, 1, _client);

                masterData = JsonHelper.Deserialize<MasterDataBO>(result1);

            }
            catch (TimeoutException ex)
            {
                throw new TimeoutException(ResourceConstants.SYNC_ERROR);
            }
            catch (Exception ex)
            {
                DBHelper.TraceErrorLog(ex, 0, "", IncompleteSyncStatus.OtherError, null);
                throw ex;
            }
            if (masterData != null)
            {
                IsDataSynced = true;
                if (masterData != null && masterData.SupportTeamMember != null)
                {
                    _dbHelper.SaveSuportTeamData(masterData.SupportTeamMember);
                    return true;
                }
            }
            return IsDataSynced;
        }
#endif



    }

    #endregion
}
