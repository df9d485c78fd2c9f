#region USING DIRECTIVES

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using AutoMapper;
using Newtonsoft.Json;
using Plugin.Connectivity;
using Sitemaster.Constants;
using Sitemaster.Interfaces;
using Sitemaster.Controllers;
using Sitemaster.DataBase;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Models.DBModels;
using Sitemaster.Utility;
using SQLite;

#endregion

namespace Sitemaster.Network
{
    public partial class APIInterface
    {
        /// <summary>
        /// Runs every sync stage for one project in a fixed order. A stage runs only while
        /// DataFlowClass.IsSyncProgress is set and the server size list (downloads) or the local
        /// size list (uploads) reports a positive size for its API. The method returns false when
        /// sync has been stopped, returns true when every stage finishes, and throws when a fetch
        /// fails.
        /// </summary>
        public async Task<bool> SyncSystemData(long projectID, IUpdateScreen updateScreen, System.Threading.CancellationToken cancellationToken, HttpClient _client, bool isDayLightSaving)
        {
            // Stays false until the last stage has returned, so every early "return isTaskSuccess"
            // inside the try hands back false, and callers read that as a stopped sync rather than
            // an error.
            bool isTaskSuccess = false;
            // Holds the route of the stage now running. The outer catch logs unexpected exceptions
            // under it, so a failure is filed under the last route assigned, or under an empty
            // string if the failure comes before the first assignment.
            string apiPath = string.Empty;
            // Keeps the most recent request body that was built. It stays null until the
            // free-text, hull map, LLV or batch-summary stage serializes one, and it is then
            // carried into later calls and log entries.
            string sendObject = null;
            // Reset on every run; it becomes true only when the CDI live pull or the CDI upload
            // stage starts.
            APIInterface.recenEdit = false;
            // All stages share this one try. Any exception from a fetch, a mapping, a save or a
            // progress report ends the whole run and goes through the message classification in
            // the catch at the end.
            try
            {
                // The first three stages are mandatory. If the server size list has no positive
                // entry for product master data, immersion temperatures or thinners, the method
                // returns false and every later stage, including uploads, is skipped.
                if (DataFlowClass.IsSyncProgress && SizeApiController.sizeBOsServer.SizeApiWebs.Exists(x => x.ApiName == ApiRoutePathConstant.GetAllProductMasterDataByProject && x.Size.Size > 0))
                {
                    //Show a loader for SystemData
                    updateScreen.ShowDialog(IncompleteSyncLogController.SetSyncPopupDetails(
                        ResourceConstants.SYNC_SYSTEMDATA_MESSAGE,
                        "",
                        "",
                        true,
                        false,
                        false,
                        false,
                        false,
                        null));

                    // Elapsed wall-clock time per stage is reported to SetProgress once the stage
                    // has saved.
                    DateTime startTime = DateTime.Now;
                    // Assigned before the fetch, so if GetMasterData throws, the outer catch logs
                    // this route. The same string is also the path GetMasterData posts to.
                    apiPath = ApiRoutePathConstant.GetAllProductMasterDataByProject;
                    // Gathering All the Master Data
                    MasterDataBO masterDataResult =
                        await GetMasterData(apiPath, cancellationToken, projectID, 0, _client);

                    // A missing MDProductList is handled like a missing result. An empty but
                    // non-null list is still saved and reported as done, so only null from the
                    // server counts as failure.
                    if (masterDataResult != null && masterDataResult.MDProductList != null)
                    {
                        // Saving Product
                        DBHelper.GetDBHelper().SaveMDProductData(masterDataResult.MDProductList);
                        // Progress is reported only after the save, so a failed stage never counts
                        // as done.
                        await SizeApiController.SetProgress(ApiRoutePathConstant.GetAllProductMasterDataByProject, projectID, DateTime.Now - startTime, true);
                    }
                    else
                    {
                        // If IsSyncProgress was cleared while the fetch ran, a null result is
                        // treated as a stop and returns false without logging. Otherwise it is
                        // logged and thrown as a sync error.
                        if (!DataFlowClass.IsSyncProgress)
                            return isTaskSuccess;
                        else
                        {
                            // The text is the formatted during-sync message naming the system-data
                            // module. The outer catch later rethrows it unchanged or logs it a
                            // second time, depending on whether this text contains the
                            // connection-lost, sync-error or cancel marker.
                            var ex = new Exception(
                                 string.Format(
                                ResourceConstants.SYNC_ERROR_MESSAGE_DURING,
                                ResourceConstants.MODULE_SYSTEMDATA));
                            // Logged here, before the throw, so the entry carries this stage's
                            // route and the SyncError status even if the outer catch later swaps
                            // the exception for another one.
                            DBHelper.TraceErrorLog(ex, projectID, apiPath, IncompleteSyncStatus.SyncError, null, "", "");
                            // Leaves the stage without writing progress, so SizeApiController
                            // never sees this API as finished in this run.
                            throw ex;
                        }
                    }
                }
                else
                {
                    // Also taken when IsSyncProgress was already false on entry, so a stop
                    // requested before the run touches no stage, later ones included.
                    return isTaskSuccess;
                }
                // The second mandatory gate. It works like the first: with no positive size for
                // the immersion route, or with sync stopped, the method returns false here and
                // runs nothing further.
                if (DataFlowClass.IsSyncProgress && SizeApiController.sizeBOsServer.SizeApiWebs.Exists(x => x.ApiName == ApiRoutePathConstant.GetAllSiteSpecProductImmersionTemperature && x.Size.Size > 0))
                {
                    //Show a loader for System Data product Immersion Temperature
                    updateScreen.ShowDialog(IncompleteSyncLogController.SetSyncPopupDetails(
                        ResourceConstants.SYNC_SYSTEMDATA_MESSAGE,
                        "",
                        "",
                        true,
                        false,
                        false,
                        false,
                        false,
                        null));

                    // Each stage keeps its own startTime, so the TimeSpan given to SetProgress
                    // covers only that stage's fetch and saves, not the stages before it.
                    DateTime startTime = DateTime.Now;
                    // This route is both the keeper key that FetchProductImmersionTemperatures
                    // reads for its request time and the key written below. That keeps the next
                    // request's window starting where this one ended.
                    apiPath = ApiRoutePathConstant.GetAllSiteSpecProductImmersionTemperature;
                    // Gathering Product Immersion Temeratures
                    MD_MobProductsTemperatureBO result =
                        await FetchProductImmersionTemperatures(apiPath, projectID, cancellationToken, _client);

                    // Only objMinImmersionTemperatureList is checked. A result that arrives
                    // without it is treated like no answer at all, which means a stop when sync
                    // was cancelled and an error otherwise.
                    if (result != null && result.objMinImmersionTemperatureList != null)
                    {
                        // AutoMapper turns the business objects into the local table rows. The
                        // mapping must already be set up for this pair of types, or this call
                        // throws into the outer catch.
                        List<SM_MD_ProductsImmersionTemperature> lstImmersionTemp = Mapper.Map<List<SM_MD_ProductsImmersionTemperature>>(result.objMinImmersionTemperatureList);
                        // The rows are saved before the keeper is moved forward. If the save
                        // throws, the keeper keeps its old time and the next run asks for the same
                        // window again.
                        DBHelper.GetDBHelper().Save_ProductMinImmersionTemperature(lstImmersionTemp);

                        //Save Date Time keeper
                        SM_Mob_SyncDateTimeKeeper syncDateTimeKeeper = new SM_Mob_SyncDateTimeKeeper()
                        {
                            TableName = apiPath,
                            LastSyncDateTime = Convert.ToDateTime(result.LastSyncDate),
                            ProjectId = projectID
                        };
                        // If the server sends no LastSyncDate, Convert.ToDateTime yields
                        // DateTime.MinValue, and that is what the keeper stores for the next
                        // request.
                        DBHelper.GetDBHelper().SaveKeeperSyncDateTime(syncDateTimeKeeper);
                        // Progress is reported only after the keeper is written, so a stage that
                        // counts as done in the estimate has already moved its window forward.
                        await SizeApiController.SetProgress(ApiRoutePathConstant.GetAllSiteSpecProductImmersionTemperature, projectID, DateTime.Now - startTime, true);
                    }
                    else
                    {
                        // FetchProductImmersionTemperatures throws on its own failures, so this
                        // branch is reached only when it returned without a temperature list.
                        if (!DataFlowClass.IsSyncProgress)
                            return isTaskSuccess;
                        else
                        {
                            // The same system-data module name as the product stage is used, so a
                            // user cannot tell from the message which of the two mandatory
                            // downloads failed.
                            var ex = new Exception(
                                string.Format(
                                ResourceConstants.SYNC_ERROR_MESSAGE_DURING,
                                ResourceConstants.MODULE_SYSTEMDATA));
                            // The route in this log entry is the immersion-temperature path
                            // assigned above, so the stage can be identified from the log.
                            DBHelper.TraceErrorLog(ex, projectID, apiPath, IncompleteSyncStatus.SyncError, null, "", "");
                            // Thrown from inside the try, so it passes through the same message
                            // classification as every other stage failure.
                            throw ex;
                        }
                    }
                }
                else
                {
                    // The second gate's skip path: a missing immersion size ends the run with
                    // false, exactly as a missing product size does.
                    return isTaskSuccess;
                }
                // The third mandatory gate. Thinner data must be reported with a positive size, or
                // every later stage, uploads included, is skipped and false is returned.
                if (DataFlowClass.IsSyncProgress && SizeApiController.sizeBOsServer.SizeApiWebs.Exists(x => x.ApiName == ApiRoutePathConstant.GetAllProductThinnerMasterDataByProject && x.Size.Size > 0))
                {
                    //Show a loader for thinner data
                    updateScreen.ShowDialog(IncompleteSyncLogController.SetSyncPopupDetails(
                        ResourceConstants.SYNC_SYSTEMDATA_MESSAGE,
                        "",
                        "",
                        true,
                        false,
                        false,
                        false,
                        false,
                        null));
                    // Timing starts before the fetch, so network time is included in what
                    // SetProgress receives for the thinner route.
                    DateTime startTime = DateTime.Now;

                    // Gathering All the Master Data
                    apiPath = ApiRoutePathConstant.GetAllProductThinnerMasterDataByProject;

                    // The same master-data call with the thinner path fills MDProductThinnerList
                    // instead of MDProductList.
                    MasterDataBO masterDataResult =
                       await GetMasterData(apiPath, cancellationToken, projectID, 0, _client);
                    // Only MDProductThinnerList is checked here. MDProductList in the same
                    // response object is ignored by this stage.
                    if (masterDataResult != null && masterDataResult.MDProductThinnerList != null)
                    {
                        // Saving Product Thinner

                        DBHelper.GetDBHelper().SaveMDProductThinnerData(masterDataResult.MDProductThinnerList);
                        // Progress is keyed by the thinner route, separate from the product route,
                        // even though both stages call GetMasterData.
                        await SizeApiController.SetProgress(ApiRoutePathConstant.GetAllProductThinnerMasterDataByProject, projectID, DateTime.Now - startTime, true);
                        
                    }
                    else
                    {
                        // A null list while sync has stopped returns false without a log entry, so
                        // a cancellation during this fetch leaves no error behind.
                        if (!DataFlowClass.IsSyncProgress)
                            return isTaskSuccess;
                        else
                        {
                            // Unlike the two earlier mandatory stages, this message names the
                            // site-spec module, so a thinner failure is shown under that module.
                            Exception ex = new Exception(
                                string.Format(
                                ResourceConstants.SYNC_ERROR_MESSAGE_DURING,
                                ResourceConstants.Sitespec));
                            // Logged with SyncError and the thinner route before the throw.
                            DBHelper.TraceErrorLog(ex, projectID, apiPath, IncompleteSyncStatus.SyncError, null, "", "");
                            // Ends the run. Neither a progress report nor a keeper write happens
                            // for thinners in this method.
                            throw ex;
                        }
                    }
                }
                else
                {
                    // The last mandatory skip path. From here on, a missing size entry skips only
                    // its own stage.
                    return isTaskSuccess;
                }

                #region CONDITION CDILive Sync
                // Gathers the rows the local CDI saves return during the live pull. Each part is
                // set only when its save returns something, so parts the device did not change in
                // a save stay null.
                CDILiveBO cdiSync = new CDILiveBO // for saving the data
                {
                    projectId = projectID
                };
                
                // Records that live CDI data was pulled. When there is nothing local to upload,
                // the post-save bookkeeping still runs below.
                bool isCdiUpdated = false;
                // From here on, stages are optional: a missing size entry skips the stage instead
                // of ending the sync.
                if (!DataFlowClass.IsSyncProgress)
                    return isTaskSuccess;
                // Gated by the server size list alone. Unlike the mandatory stages, a missing
                // entry lets the run go on to the CDI upload check.
                if (SizeApiController.sizeBOsServer.SizeApiWebs.Exists(x => x.ApiName == ApiRoutePathConstant.GetCDIDetailsByProjectID && x.Size.Size > 0))
                {
                    // Set before the fetch, and used later to decide whether
                    // SetSyncRecordsAfterCDISave runs when there is nothing local to upload.
                    isCdiUpdated = true;
                    // The static flag becomes true as soon as this stage starts, even if the fetch
                    // then fails and throws.
                    APIInterface.recenEdit = true;
                    var startTime = DateTime.Now;
                    // Named arguments give the same loader shape as the positional calls above: a
                    // loader shown with no check, error, summary or conflict icon.
                    updateScreen.ShowDialog(IncompleteSyncLogController.SetSyncPopupDetails(
                       sender: ResourceConstants.SYNC_CDIPROJECTDATA,
                       header: string.Empty,
                       message: string.Empty,
                       isLoader: true,
                       isCheckIconShow: false,
                       isErrorIconShow: false,
                       isSummaryOnly: false,
                       isConflictOnly: false,
                       objsyncResultBO: null));

                    // Set before the fetch, so a failure inside FetchCDIDetailsByProject is logged
                    // by the outer catch under the live CDI route.
                    apiPath = ApiRoutePathConstant.GetCDIDetailsByProjectID;
                    // lastKey holds the live route for the keeper written after all CDI parts are
                    // saved.
                    var lastKey = apiPath;
                    //Gathering CDI Project Data
                    CDILiveBO cdiresult = await FetchCDIDetailsByProject(apiPath, projectID, cancellationToken, _client);
                    // Read before any CDI part is saved; its time is handed to each save as the
                    // previous sync time. GetKeeperSyncDateTime must return a row even on a first
                    // sync, since LastSyncDateTime is read directly.
                    SM_Mob_SyncDateTimeKeeper previousSyncKeeper = DBHelper.GetDBHelper().GetKeeperSyncDateTime(projectID, apiPath);
                    // A non-null result is enough to go on. Each part inside it is checked on its
                    // own, so a response carrying only some parts saves just those.
                    if (cdiresult != null)
                    {
                        // Project data is saved as it arrives, without an AutoMapper step and
                        // without a previous-sync time, unlike the vessel, schedule and history
                        // parts.
                        if (cdiresult.ProjectData != null)
                            DBHelper.GetDBHelper().SaveCDIByProject(cdiresult.ProjectData);

                        // The vessel schedule goes through the mapped-save path: the server object
                        // is mapped to a row, saved against the previous keeper time, and whatever
                        // the save returns is copied back into cdiSync.
                        if (cdiresult.CDIProjectVesselScheduleBO != null)
                        {
                            // Mapped from a single business object to a single row, not a list.
                            SM_CDI_ProjectVesselSchedule ProjectScheduleList = Mapper.Map<SM_CDI_ProjectVesselSchedule>(cdiresult.CDIProjectVesselScheduleBO);
                            // The save returns the locally kept row; only a non-null result is
                            // copied into cdiSync.
                            SM_CDI_ProjectVesselSchedule vSchedDetails = DBHelper.GetDBHelper().SaveProjectVesselDetails(ProjectScheduleList, projectID, updateScreen, previousSyncKeeper.LastSyncDateTime);
                            if (vSchedDetails != null)
                                cdiSync.CDIProjectVesselScheduleBO = Mapper.Map<CDIProjectVesselScheduleBO>(vSchedDetails);
                        }


                        // Project members are saved directly from the business object, and nothing
                        // from this save is recorded in cdiSync.
                        if (cdiresult.CDIMobileProjectDataMembersDataBO != null)
                            DBHelper.GetDBHelper().Save_ProjectMembers(cdiresult.CDIMobileProjectDataMembersDataBO);

                        // Extra-task data holds two independent lists: the tech-service specs, and
                        // the menu extra tasks with their update flag.
                        if (cdiresult.CDICAExtraTaskBOData != null)
                        {
                            // When the spec list is null, the spec save is skipped, but the menu
                            // extra tasks below can still be saved.
                            if (cdiresult.CDICAExtraTaskBOData.TechServiceSpecificMobileBOList != null)
                            {
                                // Mapped before saving, so the save works on local rows rather
                                // than the server's business objects.
                                List<SM_CDI_ProjectTSSpecs> ProjectTSList = Mapper.Map<List<SM_CDI_ProjectTSSpecs>>(cdiresult.CDICAExtraTaskBOData.TechServiceSpecificMobileBOList);
                                // Among the CDI saves here, only this one also receives the
                                // daylight-saving flag passed into SyncSystemData, together with
                                // the previous keeper time.
                                var tsspecsNewList = DBHelper.GetDBHelper().SaveProjectTSSpecs(ProjectTSList, projectID, updateScreen, previousSyncKeeper.LastSyncDateTime, isDayLightSaving);
                                // Only a non-empty result from SaveProjectTSSpecs is kept in
                                // cdiSync.
                                if (tsspecsNewList != null && tsspecsNewList.Count() > 0)
                                    cdiSync.CDICAExtraTaskBOData = new CDICAExtraTaskBO
                                    {
                                        TechServiceSpecificMobileBOList = Mapper.Map<List<TechServiceSpecificMobileBO>>(tsspecsNewList)
                                    };
                            }

                            // Menu extra tasks are replaced only when the server sets
                            // RequestExtraTaskUpdate, even if a list is present.
                            if (cdiresult.CDICAExtraTaskBOData.RequestExtraTaskUpdate && cdiresult.CDICAExtraTaskBOData.MenuExtraTaskForTSMobileBOList != null)
                            {
                                // The whole menu list is mapped and handed to
                                // SaveProjectMenuExtraTask with the project id.
                                List<SM_CDI_MenuExtraTask> ProjectMenuExtraTaskList = Mapper.Map<List<SM_CDI_MenuExtraTask>>(cdiresult.CDICAExtraTaskBOData.MenuExtraTaskForTSMobileBOList);
                                // This save gets no previous-sync time and no screen, and its
                                // result is not kept in cdiSync.
                                DBHelper.GetDBHelper().SaveProjectMenuExtraTask(ProjectMenuExtraTaskList, projectID);
                            }
                        }

                        // The history of the last AF application is a single record plus a product
                        // list. The record is saved first, so the products can then be saved under
                        // the server's id.
                        if (cdiresult.CDIHistoryOfLastAFApplicationBOData != null)
                        {
                            // A single server record is mapped to a single local row.
                            SM_CDI_HistoryOfLastAFApplication HistoryLastAF = Mapper.Map<SM_CDI_HistoryOfLastAFApplication>(cdiresult.CDIHistoryOfLastAFApplicationBOData);

                            // Like the vessel schedule, this save gets the previous keeper time
                            // and the screen, and its return value decides what cdiSync keeps.
                            SM_CDI_HistoryOfLastAFApplication LastAFdetails = DBHelper.GetDBHelper().SaveHistoryOfLastAF(HistoryLastAF, projectID, updateScreen, previousSyncKeeper.LastSyncDateTime);
                            // Only a non-null saved row is mapped back into the business shape and
                            // stored in cdiSync.
                            if (LastAFdetails != null)
                                cdiSync.CDIHistoryOfLastAFApplicationBOData = Mapper.Map<CDIHistoryOfLastAFApplicatioBO>(LastAFdetails);

                            // Products are saved whenever the server sends the list, even when
                            // LastAFdetails came back null.
                            if (cdiresult.CDIHistoryOfLastAFApplicationBOData.lstHistoryLastAFPProductsInfo != null)
                            {
                                // Product rows are linked to the server's HistoryofLastAFId, not
                                // to an id created locally.
                                long HistoryId = cdiresult.CDIHistoryOfLastAFApplicationBOData.HistoryofLastAFId;

                                // Each product info item is mapped to a product row before the
                                // save.
                                List<SM_CDI_HistoryOfLastAFApplication_Product> HistoryLastAFPtList = Mapper.Map<List<SM_CDI_HistoryOfLastAFApplication_Product>>(cdiresult.CDIHistoryOfLastAFApplicationBOData.lstHistoryLastAFPProductsInfo);

                                // The product save receives the server history id, so the rows
                                // link to the record the server sent.
                                var HistoryLastAFResult = DBHelper.GetDBHelper().SaveHistoryOfLastAFProductData(HistoryLastAFPtList, HistoryId, projectID);
                                // The product list is attached only when LastAFdetails was
                                // non-null; otherwise cdiSync.CDIHistoryOfLastAFApplicationBOData
                                // was never assigned and the assignment would dereference null.
                                if ((LastAFdetails != null) && (HistoryLastAFResult != null) && (HistoryLastAFResult.Count() > 0))
                                    cdiSync.CDIHistoryOfLastAFApplicationBOData.lstHistoryLastAFPProductsInfo = Mapper.Map<List<CDIHistoryOfLastAFApplicatioProductBO>>(HistoryLastAFResult);

                            }
                        }

                        // Vessel data follows the same mapped-save pattern as the schedule and
                        // history record.
                        if (cdiresult.CDIVesselData != null)
                        {
                            // The server vessel object is mapped to a local vessel row.
                            SM_CDI_ProjectVessel vesselResult = Mapper.Map<SM_CDI_ProjectVessel>(cdiresult.CDIVesselData);

                            // The save is handed the time read from the live keeper before this
                            // stage started, not the time this response carries.
                            SM_CDI_ProjectVessel versselResultMobile = DBHelper.GetDBHelper().SaveVesselData(vesselResult, projectID, updateScreen, previousSyncKeeper.LastSyncDateTime);
                            // A null return leaves cdiSync.CDIVesselData unset.
                            if (versselResultMobile != null)
                            {
                                // The saved row is mapped back into VesselDataBO for cdiSync.
                                cdiSync.CDIVesselData = Mapper.Map<VesselDataBO>(versselResultMobile);
                            }
                        }

                        // Written only after every CDI part is saved. If an exception interrupts
                        // the saves, the old time stays, and the next run requests the same window
                        // again.
                        SM_Mob_SyncDateTimeKeeper syncDateTimeKeeper = new SM_Mob_SyncDateTimeKeeper()
                        {
                            TableName = lastKey,
                            LastSyncDateTime = Convert.ToDateTime(cdiresult.LastSyncDate),
                            ProjectId = projectID
                        };
                        // The keeper uses lastKey, the live CDI route, so the next live pull reads
                        // this time as its previous-sync value.
                        DBHelper.GetDBHelper().SaveKeeperSyncDateTime(syncDateTimeKeeper);
                    }

                    else
                    {
                        // A null live-CDI response is thrown as an error even when sync has been
                        // stopped, unlike the master-data stages above.
                        var ex = new Exception(
                             string.Format(
                            ResourceConstants.SYNC_ERROR_MESSAGE_DURING,
                            ResourceConstants.CDI));
                        // Logged under the live CDI route with SyncError status before the throw.
                        DBHelper.TraceErrorLog(ex, projectID, apiPath, IncompleteSyncStatus.SyncError, null, "", "");
                        // Thrown even when IsSyncProgress is already false, so a stop during this
                        // fetch surfaces as an error rather than as a false return.
                        throw ex;
                    }
                    // Reached only with a non-null result, because the null path throws above. A
                    // completed live pull is therefore always reported before the upload stage
                    // runs.
                    await SizeApiController.SetProgress(ApiRoutePathConstant.GetCDIDetailsByProjectID, projectID, DateTime.Now - startTime, true);
                }

                #endregion

                #region CONDITION CDISync -mobile_Split

                // A placeholder for this project. It is replaced by the local CDI data once the
                // upload stage runs.
                CDILiveBO cdiSyncweb = new CDILiveBO { projectId = projectID };
                // Gated by the local size list, meaning there are pending local CDI changes, not
                // by server data.
                if (SizeApiController.sizeBOslocal.Exists(x => x.ApiName == ApiRoutePathConstant.SyncCDIDetailsByProjectId && x.Size.Size > 0))
                {
                    // The static flag is set again here, so it is true after any run that enters
                    // either CDI stage.
                    APIInterface.recenEdit = true;
                    // Timing for the upload stage starts before the local data is read, so the
                    // reported time includes building the payload.
                    var startTime = DateTime.Now;
                    // Set before any upload work, so failures from here are logged under the
                    // upload route.
                    apiPath = ApiRoutePathConstant.SyncCDIDetailsByProjectId;
                    updateScreen.ShowDialog(IncompleteSyncLogController.SetSyncPopupDetails(
                           sender: ResourceConstants.SYNC_CDIPROJECTDATA,
                           header: string.Empty,
                           message: string.Empty,
                           isLoader: true,
                           isCheckIconShow: false,
                           isErrorIconShow: false,
                           isSummaryOnly: false,
                           isConflictOnly: false,
                           objsyncResultBO: null));

                    // The upload payload is the local CDI data plus the ids of web inspection
                    // records deleted on the device.
                    cdiSyncweb = CDIDL.GetMobileDataForSync(projectID);

                    // A null payload means nothing was collected. The else branch still calls
                    // SetSyncRecordsAfterCDISave and reports progress.
                    if (cdiSyncweb != null)
                    {
                        // The project id is written onto the object that was read, so the request
                        // always names this project.
                        cdiSyncweb.projectId = projectID;
                        // Deleted web inspection record ids travel in the same request as the CDI
                        // changes.
                        cdiSyncweb.DeletedWebInspectionRecordId = new HLVLLVDL().FetchDeletedWebInspectionRecords(projectID);
                        // Posts the upload and returns the server's answer, which holds the CDI
                        // data the server now has and a new LastSyncDate.
                        var cdiSyncResult = await SyncCDIDetailsByProject(apiPath, projectID, cdiSyncweb, cancellationToken, _client);

                        // A null answer is thrown as an error with no check on IsSyncProgress, the
                        // same as a null live pull.
                        if (cdiSyncResult != null)
                        {
                            // The comparison needs both the uploaded vessel and the returned one.
                            // With either missing, the vessel step is skipped and the run goes
                            // straight to SetSyncRecordsAfterCDISave.
                            if (cdiSyncweb.CDIVesselData != null && (cdiSyncResult.CDIData.CDIVesselData != null))
                            { //saving CDI Vessel Data
                                // Only when the server returns a different LengthOverALL or
                                // Draught than the one uploaded are the server values written over
                                // the local vessel. Conflicts are then rechecked, the override is
                                // logged as DataConflict, and the conflict dialog is shown.
                                if (cdiSyncweb.CDIVesselData.LengthOverALL != cdiSyncResult.CDIData.CDIVesselData.LengthOverALL || cdiSyncweb.CDIVesselData.Draught != cdiSyncResult.CDIData.CDIVesselData.Draught)
                                {
                                    // This reads the upload stage's keeper (SyncCDIDetails), not
                                    // the live-info one. GetKeeperSyncDateTime must return a row
                                    // here, because its time is read without a null check.
                                    SM_Mob_SyncDateTimeKeeper t = DBHelper.GetDBHelper().GetKeeperSyncDateTime(projectID, apiPath);
                                    // Starts null and is assigned on the next line.
                                    SM_CDI_ProjectVessel vessel = null;
                                    // Maps the server's vessel values into a local row that will
                                    // replace the device's row.
                                    vessel = Mapper.Map<SM_CDI_ProjectVessel>(cdiSyncResult.CDIData.CDIVesselData);
                                    // Saves the server vessel with the upload keeper's time. That
                                    // is the time before this upload, because the keeper is moved
                                    // forward only further down.
                                    DBHelper.GetDBHelper().SaveVesselData(vessel, projectID, updateScreen, t.LastSyncDateTime);
                                    // Conflicts are rechecked right after the vessel is replaced,
                                    // so inspection records are evaluated against the server's
                                    // length and draught.
                                    new HLVLLVDL().CheckConflictsIR(projectID);
                                    // Logged with DataConflict status and the project id in the id
                                    // list, so it is told apart from sync errors.
                                    DBHelper.TraceErrorLog(new Exception("Save Vessel Data - Length Overall and Draught Value overridden from web " + projectID.ToString()), projectID, string.Empty, IncompleteSyncStatus.DataConflict, new List<long> { projectID }, "", "");

                                    // The conflict dialog is shown only when a screen was passed
                                    // in.
                                    if (updateScreen != null)
                                        updateScreen.ShowDialog(IncompleteSyncLogController.SetSyncPopupDetails("", "DATA_CONFLICT_MSG", "", false, false, false, false, false, null));
                                }
                            }

                            // Runs after every successful upload, whether or not the vessel values
                            // were overridden.
                            DBHelper.GetDBHelper().SetSyncRecordsAfterCDISave(projectID);

                            // The upload keeper takes the server's LastSyncDate from the upload
                            // answer.
                            SM_Mob_SyncDateTimeKeeper syncDateTimeKeeper = new SM_Mob_SyncDateTimeKeeper()
                            {
                                TableName = apiPath,
                                LastSyncDateTime = Convert.ToDateTime(cdiSyncResult.LastSyncDate),
                                ProjectId = projectID
                            };
                            // Written after SetSyncRecordsAfterCDISave, so a failure in that call
                            // leaves the old keeper time in place.
                            DBHelper.GetDBHelper().SaveKeeperSyncDateTime(syncDateTimeKeeper);

                            //LiveData refresh after successfull UploadData
                            SM_Mob_SyncDateTimeKeeper liveDataKeeper = new SM_Mob_SyncDateTimeKeeper()
                            {
                                TableName = ApiRoutePathConstant.GetCDIDetailsByProjectID,
                                LastSyncDateTime = Convert.ToDateTime(cdiSyncResult.LastSyncDate),
                                ProjectId = projectID
                            };
                            // Both keepers get the same server time from the upload answer, so the
                            // live route's stored time moves forward to the upload's time as well.
                            DBHelper.GetDBHelper().SaveKeeperSyncDateTime(liveDataKeeper);

                        }
                        else
                        {
                            // The message names the CDI module, the same as a live-pull failure.
                            var ex = new Exception(
                                 string.Format(
                                ResourceConstants.SYNC_ERROR_MESSAGE_DURING,
                                ResourceConstants.CDI));
                            // Logged under the upload route.
                            DBHelper.TraceErrorLog(ex, projectID, apiPath, IncompleteSyncStatus.SyncError, null, "", "");
                            // Thrown before SetSyncRecordsAfterCDISave and before any keeper
                            // write, so local records keep their unsynced state.
                            throw ex;
                        }
                    }
                    else
                    {
                        // Reached when local CDI data came back null.
                        DBHelper.GetDBHelper().SetSyncRecordsAfterCDISave(projectID);
                    }
                    // Reported for the upload route whether data was sent or the payload was null.
                    await SizeApiController.SetProgress(ApiRoutePathConstant.SyncCDIDetailsByProjectId, projectID, DateTime.Now - startTime, true);
                }
                else if (isCdiUpdated)
                {
                    // With no local changes to upload, records still go through the post-save step
                    // once live CDI data was pulled.
                    DBHelper.GetDBHelper().SetSyncRecordsAfterCDISave(projectID);
                }
                else
                {
                    // With neither CDI stage run, a stop requested by now ends the method with
                    // false.
                    if (!DataFlowClass.IsSyncProgress)
                        return isTaskSuccess;
                }
                #endregion

                #region UploadData

                // Starts empty, so when this stage is skipped, the QV gate further down depends
                // only on the server size list.
                List<SiteSpecIssuedBO> lstSiteSpecIssued = new List<SiteSpecIssuedBO>();
                // The issued-spec upload runs before the site-spec download stages, so those
                // downloads see the server state after the upload.
                if (DataFlowClass.IsSyncProgress && (SizeApiController.sizeBOslocal.Exists(x => x.ApiName == ApiNames.SiteSpecDetails && x.Size.Size > 0) || SizeApiController.sizeBOslocal.Exists(x => x.ApiName == ApiNames.SiteSpecMenu && x.Size.Size > 0)))
                {
                    // A new controller is made for each run with the current screen and stored in
                    // the class field.
                    siteSpecController = new SiteSpecController(updateScreen);
                    // Timing covers reading the issued specs and the upload.
                    DateTime startTime = DateTime.Now;
                    // Reads the locally issued site specs that still need to go to the server.
                    lstSiteSpecIssued = siteSpecController.GetIssuesSiteSpecDetails(projectID);
                    // With nothing issued, no loader is shown and nothing is posted, but all three
                    // progress keys are still reported.
                    if (lstSiteSpecIssued.Count > 0)
                    {
                        updateScreen.ShowDialog(IncompleteSyncLogController.SetSyncPopupDetails(
                              sender: ResourceConstants.SYNC_SITESPEC_MESSAGE,
                              header: "",
                              message: "",
                              isLoader: true,
                              isCheckIconShow: false,
                              isErrorIconShow: false,
                              isSummaryOnly: false,
                              isConflictOnly: false,
                              objsyncResultBO: null));
                        // Awaited before any site-spec download starts, in line with the ordering
                        // rule above.
                        await IssueSiteSpecSync(lstSiteSpecIssued, projectID, updateScreen, cancellationToken, _client);
                    }
                    // The same elapsed time is reported under three keys. The literal path matches
                    // the keeper name written in the QV and recoat stage.
                    await SizeApiController.SetProgress("SMMobile/SiteSpecMobile/GetSiteSpecDetailsByProjectID/", projectID, DateTime.Now - startTime, true);
                    // Reported under the local details key that gated this stage.
                    await SizeApiController.SetProgress(ApiNames.SiteSpecDetails, projectID, DateTime.Now - startTime, true);
                    // Reported under the local menu key as well, so both local entries count as
                    // done.
                    await SizeApiController.SetProgress(ApiNames.SiteSpecMenu, projectID, DateTime.Now - startTime, true);
                }
                else
                {
                    // A stop requested by this point ends the method before any site-spec download
                    // begins.
                    if (!DataFlowClass.IsSyncProgress)
                        return isTaskSuccess;
                }

                #endregion

                #region SITESPEC_MAIN

                // Collects every free-text id referenced by the main coating system, system coats,
                // QV, system positions and surface-prep steps. If it stays empty, the free-text
                // request is skipped.
                List<long> lstActiveMItems = new List<long>();
                // Set whenever any site-spec table is saved this run, and it forces the PDF
                // download below. The SDM data save does not set it.
                bool isSitespecUploaded = false;
                // The first site-spec download stage. It needs a positive server size for the main
                // coating route and an active sync.
                if (DataFlowClass.IsSyncProgress && SizeApiController.sizeBOsServer.SizeApiWebs.Exists(x => x.ApiName == ApiRoutePathConstant.GetAllSiteSpecMain_MainCoatingSystemDetails && x.Size.Size > 0))
                {
                    DateTime startTime = DateTime.Now;
                    apiPath = ApiRoutePathConstant.GetAllSiteSpecMain_MainCoatingSystemDetails;
                    // The project name is passed as an empty string here. Only the QV stage sends
                    // a real name.
                    var result = await GetSiteSpecProjectData(apiPath, projectID, cancellationToken,"", _client);

                    // A non-null result with every list empty still writes the keeper and reports
                    // progress, but leaves isSitespecUploaded false.
                    if (result != null)
                    {
                        // Only lists with at least one entry are saved, so an empty list never
                        // clears local rows through this path.
                        if (result.SiteSpecMain != null && result.SiteSpecMain.Count > 0)
                        {
                            // Saved without a project id, unlike the other site-spec saves in this
                            // stage.
                            siteSpec.SaveSiteSpecMainDetails(result.SiteSpecMain);
                            isSitespecUploaded = true;
                        }

                        // Free-text ids are collected from every row before the rows are saved.
                        if (result.MainCoatingSystem != null && result.MainCoatingSystem.Count > 0)
                        {
                            // Both nullable ids of each row are read, and only the non-null ones
                            // are added.
                            foreach (var item in result.MainCoatingSystem)
                            {
                                
                                // Used below as a free-text reference id.
                                long? existingcoat = item.ExistingCoatFreetext;
                                // The substrate reference is read the same way.
                                long? substrate = item.SubStrateFreeText;
                                // Convert.ToInt32 throws OverflowException for ids outside the
                                // Int32 range; the outer catch turns that into a system-data sync
                                // error.
                                if (existingcoat != null)
                                    lstActiveMItems.Add(Convert.ToInt32(existingcoat));
                                // For example, a row with ExistingCoatFreetext 12 and
                                // SubStrateFreeText null adds only 12.
                                if (substrate != null)
                                    lstActiveMItems.Add(Convert.ToInt32(substrate));
                            }
                            // Saved after the ids are collected, so the ids are already in
                            // lstActiveMItems when this save runs.
                            siteSpec.SaveSiteSpecMainCoatingSystemDetails(result.MainCoatingSystem, projectID);
                            isSitespecUploaded = true;
                        }

                        // System coats add one possible free-text id per row, from ExtentFreeText.
                        if (result.MainSystemCoat != null && result.MainSystemCoat.Count > 0)
                        {
                            // The same conversion rule applies as for the main coating rows above.
                            foreach (var item in result.MainSystemCoat)
                            {
                                // Null extents add nothing.
                                long? ExtentFreeText = item.ExtentFreeText;
                                if (ExtentFreeText != null)
                                    lstActiveMItems.Add(Convert.ToInt32(ExtentFreeText));
                            }
                            // Saved with the project id after the ids are gathered.
                            siteSpec.SaveSiteSpecMainSystemCoatsDetails(result.MainSystemCoat, projectID);
                            isSitespecUploaded = true;
                        }

                        // Company data also counts as a site-spec change and forces the PDF
                        // download.
                        if (result.ProjectCompanyData != null && result.ProjectCompanyData.Count > 0)
                        {
                            // Saved through the dBHelper field rather than through GetDBHelper.
                            DBHelper.dBHelper.Save_ProjectCompanyDetails(result.ProjectCompanyData, projectID);
                            isSitespecUploaded = true;
                        }

                        // result is already known to be non-null here, so the keeper is written
                        // whenever the fetch returned anything.
                        if (result != null)
                        {
                            // Stores the server's LastSyncDateTime without any conversion.
                            SM_Mob_SyncDateTimeKeeper t = new SM_Mob_SyncDateTimeKeeper()
                            {
                                TableName = apiPath,
                                LastSyncDateTime = result.LastSyncDateTime,
                                ProjectId = projectID
                            };
                            // Written after all saves of this stage, so a failing save leaves the
                            // old window in place.
                            DBHelper.GetDBHelper().SaveKeeperSyncDateTime(t);
                        }
                    }
                    else
                    {
                        // A null result while sync has stopped returns false without a log entry.
                        if (!DataFlowClass.IsSyncProgress)
                            return isTaskSuccess;
                        else
                        {
                            // The message names the site-spec module.
                            var ex = new Exception(
                                 string.Format(
                                ResourceConstants.SYNC_ERROR_MESSAGE_DURING,
                                ResourceConstants.Sitespec));
                            // Logged under the main coating route.
                            DBHelper.TraceErrorLog(ex, projectID, apiPath, IncompleteSyncStatus.SyncError, null, "", "");
                            // Ends the run before the minor-coat stage.
                            throw ex;
                        }
                    }
                    // Reached only when the result was non-null.
                    await SizeApiController.SetProgress(ApiRoutePathConstant.GetAllSiteSpecMain_MainCoatingSystemDetails, projectID, DateTime.Now - startTime, true);
                }
                else
                {
                    // With the stage skipped, a stop still ends the method here.
                    if (!DataFlowClass.IsSyncProgress)
                        return isTaskSuccess;
                }

                #endregion

                #region SITESPEC_MINOR_COATING
                // The minor-coat stage is gated on its own server size entry, separate from the
                // main coating one.
                if (DataFlowClass.IsSyncProgress && SizeApiController.sizeBOsServer.SizeApiWebs.Exists(x => x.ApiName == ApiRoutePathConstant.GetAllSiteSpec_MinorCoat_ProductDetails && x.Size.Size > 0))
                {
                    // Timing for this stage only.
                    DateTime startTime = DateTime.Now;
                    updateScreen.ShowDialog(IncompleteSyncLogController.SetSyncPopupDetails(
                          sender: ResourceConstants.SYNC_SITESPEC_MESSAGE,
                          header: "",
                          message: "",
                          isLoader: true,
                          isCheckIconShow: false,
                          isErrorIconShow: false,
                          isSummaryOnly: false,
                          isConflictOnly: false,
                          objsyncResultBO: null));
                    // The route is also the keeper key written below.
                    apiPath = ApiRoutePathConstant.GetAllSiteSpec_MinorCoat_ProductDetails;
                    // No project name is sent.
                    var result = await GetSiteSpecProjectData(apiPath, projectID, cancellationToken,"", _client);
                    // Null handling follows the same stop-or-error rule as the main stage.
                    if (result != null)
                    {
                        // Minor coat systems add no free-text ids.
                        if (result.MinorCoatSystem != null && result.MinorCoatSystem.Count() > 0)
                        {
                            // Saved with the project id.
                            siteSpec.SaveSiteSpecMinorSystemDetails(result.MinorCoatSystem, projectID);
                            isSitespecUploaded = true;
                        }

                        // Minor system coats are saved only when present.
                        if (result.MinorSystemCoat != null && result.MinorSystemCoat.Count() > 0)
                        {
                            // Saved for this project.
                            siteSpec.SaveSiteSpecMinorSystemCoatsDetails(result.MinorSystemCoat, projectID);
                            isSitespecUploaded = true;
                        }

                        // Products in this response are saved with the project id.
                        if (result.Product != null && result.Product.Count() > 0)
                        {
                            // Any product rows mark the site spec as changed.
                            siteSpec.SaveSiteSpecProducts(result.Product, projectID);
                            isSitespecUploaded = true;
                        }

                        // Always true here, because result was checked above.
                        if (result != null)
                        {
                            // The keeper takes the server time from this response.
                            SM_Mob_SyncDateTimeKeeper t = new SM_Mob_SyncDateTimeKeeper()
                            {
                                TableName = apiPath,
                                LastSyncDateTime = result.LastSyncDateTime,
                                ProjectId = projectID
                            };
                            // Written after every save of this stage.
                            DBHelper.GetDBHelper().SaveKeeperSyncDateTime(t);
                        }
                    }
                    else
                    {
                        // A null result after a stop returns false.
                        if (!DataFlowClass.IsSyncProgress)
                            return isTaskSuccess;
                        else
                        {
                            // The message names the site-spec module.
                            var ex = new Exception(
                                 string.Format(
                                ResourceConstants.SYNC_ERROR_MESSAGE_DURING,
                                ResourceConstants.Sitespec));
                            // Logged under the minor-coat route.
                            DBHelper.TraceErrorLog(ex, projectID, apiPath, IncompleteSyncStatus.SyncError, null, "", "");
                            // Thrown into the outer catch.
                            throw ex;
                        }
                    }
                    // Progress for the minor-coat route.
                    await SizeApiController.SetProgress(ApiRoutePathConstant.GetAllSiteSpec_MinorCoat_ProductDetails, projectID, DateTime.Now - startTime, true);
                }
                else
                {
                    // With the stage skipped, a stop ends the method here.
                    if (!DataFlowClass.IsSyncProgress)
                        return isTaskSuccess;
                }
                #endregion

                #region SITESPEC_QVRECOAT
                // Also forced when site specs were issued and uploaded earlier in this run, so the
                // server's resulting QV, recoat, menu and spec rows come back even if the size
                // list shows nothing.
                if (DataFlowClass.IsSyncProgress && (SizeApiController.sizeBOsServer.SizeApiWebs.Exists(x => x.ApiName == ApiRoutePathConstant.GetAllSiteSpec_QualityVerification_RecoatTimeDetails && x.Size.Size > 0) || lstSiteSpecIssued.Any()))
                {
                    // Timing for the QV and recoat stage.
                    DateTime startTime = DateTime.Now;
                    updateScreen.ShowDialog(IncompleteSyncLogController.SetSyncPopupDetails(
                           sender: ResourceConstants.SYNC_SITESPEC_MESSAGE,
                           header: "",
                           message: "",
                           isLoader: true,
                           isCheckIconShow: false,
                           isErrorIconShow: false,
                           isSummaryOnly: false,
                           isConflictOnly: false,
                           objsyncResultBO: null));
                    // This route is the keeper the PDF stage later copies.
                    apiPath = ApiRoutePathConstant.GetAllSiteSpec_QualityVerification_RecoatTimeDetails;
                    // The project name is read from local data before the request.
                    string projectName = DBHelper.GetProjectName((int)projectID);
                    // Only this stage sends the project name; the other site-spec calls pass an
                    // empty string.
                    var result = await GetSiteSpecProjectData(apiPath, projectID, cancellationToken, projectName, _client);
                    // Null handling follows the stop-or-error rule.
                    if (result != null)
                    {
                        // QV rows add requirement and recommendation free-text ids.
                        if (result.QualityVerification != null && result.QualityVerification.Count() > 0)
                        {
                            // For example, a row with RequirementFreetext 4 and
                            // RecommendationFreetext 9 adds both 4 and 9.
                            foreach (var item in result.QualityVerification)
                            {
                                // Null means no requirement text.
                                long? requirement = item.RequirementFreetext;
                                // Null means no recommendation text.
                                long? recommendation = item.RecommendationFreetext;
                                if (requirement != null)
                                    lstActiveMItems.Add(Convert.ToInt32(requirement));
                                if (recommendation != null)
                                    lstActiveMItems.Add(Convert.ToInt32(recommendation));
                            }
                            // Saved after the ids are gathered.
                            siteSpec.SaveSiteSpecQualityVerificationDetails(result.QualityVerification, projectID);
                            isSitespecUploaded = true;
                        }

                        // Recoat times are saved when present.
                        if (result.RecoatTime != null && result.RecoatTime.Count() > 0)
                        {
                            // Saved for this project.
                            siteSpec.SaveSiteSpecRecoatTimesDetails(result.RecoatTime, projectID);
                            isSitespecUploaded = true;
                        }

                        // SiteSpecMenu updates existing menu rows through UpdateSiteSpecMenu,
                        // while SiteSpecMenuNew below goes to SaveSiteSpecMenu.
                        if (result.SiteSpecMenu != null && result.SiteSpecMenu.Count() > 0)
                        {
                            // The update runs before the new menu rows are saved.
                            siteSpec.UpdateSiteSpecMenu(result.SiteSpecMenu, projectID);
                            isSitespecUploaded = true;
                        }

                        // New menu rows are saved separately.
                        if (result.SiteSpecMenuNew != null && result.SiteSpecMenuNew.Count() > 0)
                        {
                            // Saved for this project.
                            siteSpec.SaveSiteSpecMenu(result.SiteSpecMenuNew, projectID);
                            isSitespecUploaded = true;
                        }

                        // The site-spec detail rows arrive with this stage too.
                        if (result.SiteSpec != null && result.SiteSpec.Count() > 0)
                        {
                            // Saved last among this stage's tables.
                            siteSpec.SaveSiteSpecDetails(result.SiteSpec, projectID);
                            isSitespecUploaded = true;
                        }
                        // Always true here.
                        if (result != null)
                        {
                            // The first keeper uses the QV route.
                            var syncDateTimeKeeper = new SM_Mob_SyncDateTimeKeeper()
                            {
                                TableName = apiPath,
                                LastSyncDateTime = result.LastSyncDateTime,
                                ProjectId = projectID
                            };
                            // Saved before the details keeper.
                            DBHelper.GetDBHelper().SaveKeeperSyncDateTime(syncDateTimeKeeper);

                            // The site-spec details key gets the same server time so both keepers
                            // stay in step.
                            syncDateTimeKeeper = new SM_Mob_SyncDateTimeKeeper()
                            {
                                TableName = "SMMobile/SiteSpecMobile/GetSiteSpecDetailsByProjectID/",
                                LastSyncDateTime = result.LastSyncDateTime,
                                ProjectId = projectID
                            };
                            // The details keeper key is the literal path also reported to
                            // SetProgress in the issue upload stage.
                            DBHelper.GetDBHelper().SaveKeeperSyncDateTime(syncDateTimeKeeper);
                        }
                    }
                    else
                    {
                        // A stop during the fetch returns false.
                        if (!DataFlowClass.IsSyncProgress)
                            return isTaskSuccess;
                        else
                        {
                            // The message names the site-spec module.
                            var ex = new Exception(
                                 string.Format(
                                ResourceConstants.SYNC_ERROR_MESSAGE_DURING,
                                ResourceConstants.Sitespec));
                            // Logged under the QV route.
                            DBHelper.TraceErrorLog(ex, projectID, apiPath, IncompleteSyncStatus.SyncError, null, "", "");
                            // Thrown into the outer catch.
                            throw ex;
                        }
                    }
                    // Progress for the QV route.
                    await SizeApiController.SetProgress(ApiRoutePathConstant.GetAllSiteSpec_QualityVerification_RecoatTimeDetails, projectID, DateTime.Now - startTime, true);
                }
                else
                {
                    // With the stage skipped, a stop ends the method here.
                    if (!DataFlowClass.IsSyncProgress)
                        return isTaskSuccess;
                }
                #endregion

                #region SITESPEC_SURFACEPREP
                // lastSyncDate holds the surface-prep keeper time as it was before this run's
                // surface-prep stage overwrites it. It is sent with the hull map request further
                // down. If the surface-prep stage is skipped, DateTime.MinValue is sent instead.
                DateTime lastSyncDate = DateTime.MinValue;
                // The surface-prep stage; it also decides which time the hull map request sends.
                if (DataFlowClass.IsSyncProgress && (SizeApiController.sizeBOsServer.SizeApiWebs.Exists(x => x.ApiName == ApiRoutePathConstant.GetAllSurfacePrep_SystemPositionDetails && x.Size.Size > 0)))
                {
                    // Timing for this stage only.
                    DateTime startTime = DateTime.Now;
                    updateScreen.ShowDialog(IncompleteSyncLogController.SetSyncPopupDetails(
                          sender: ResourceConstants.SYNC_SITESPEC_MESSAGE,
                          header: "",
                          message: "",
                          isLoader: true,
                          isCheckIconShow: false,
                          isErrorIconShow: false,
                          isSummaryOnly: false,
                          isConflictOnly: false,
                          objsyncResultBO: null));
                    // The route is both the keeper read here and the one written below.
                    apiPath = ApiRoutePathConstant.GetAllSurfacePrep_SystemPositionDetails;
                    // Read the keeper before fetching, so lastSyncDate keeps the previous time
                    // rather than the one this stage is about to write.
                    SM_Mob_SyncDateTimeKeeper lastKeeper = DBHelper.GetDBHelper().GetKeeperSyncDateTime(projectID, apiPath);
                    // For example, if the keeper held 10:00 before the run and this stage writes
                    // 11:00, the hull map request still sends 10:00.
                    lastSyncDate = lastKeeper.LastSyncDateTime;
                    // No project name is sent.
                    var result = await GetSiteSpecProjectData(apiPath, projectID, cancellationToken, "", _client);
                    // Null handling follows the stop-or-error rule.
                    if (result != null)
                    {
                        // Step notes are saved when present.
                        if (result.SurfacePrepStepNotes != null && result.SurfacePrepStepNotes.Count() > 0)
                        {
                            // Saved for this project.
                            siteSpec.SaveSiteSpecSurfacePreparationNotesDetails(result.SurfacePrepStepNotes, projectID);
                            isSitespecUploaded = true;
                        }

                        // System positions add a free-text id per row from SubPosition1Freetext.
                        if (result.SystemPosition != null && result.SystemPosition.Count() > 0)
                        {
                            // Ids are collected before the save.
                            foreach (var item in result.SystemPosition)
                            {
                                // Null adds nothing.
                                long? subPosition1 = item.SubPosition1Freetext;
                                if (subPosition1 != null)
                                    lstActiveMItems.Add(Convert.ToInt32(subPosition1));
                            }

                            // This save also receives the screen.
                            siteSpec.SaveSiteSpecSystemPositionsDetails(result.SystemPosition, projectID, updateScreen);
                            isSitespecUploaded = true;
                        }

                        // Surface-prep steps add ExtentFreeText ids.
                        if (result.SurfacePrepSteps != null && result.SurfacePrepSteps.Count() > 0)
                        {
                            // The same collection rule as for system coats.
                            foreach (var item in result.SurfacePrepSteps)
                            {
                                // Null adds nothing.
                                long? extentFreetext = item.ExtentFreeText;
                                if (extentFreetext != null)
                                    lstActiveMItems.Add(Convert.ToInt32(extentFreetext));
                            }
                            // This save also receives the screen.
                            siteSpec.SaveSiteSpecSurfacePreparationDetails(result.SurfacePrepSteps, projectID, updateScreen);
                            isSitespecUploaded = true;
                        }

                        // Requirement and recommendation notes are saved when present.
                        if (result.SiteSpecReqRecNotes != null && result.SiteSpecReqRecNotes.Count() > 0)
                        {
                            // Saved for this project.
                            siteSpec.SaveSiteSpecReqRecNotesDetails(result.SiteSpecReqRecNotes, projectID);
                            isSitespecUploaded = true;
                        }

                        // SDM data is saved when present.
                        if(result.SDMData!=null && result.SDMData.Count()>0)
                        {
                            // Saved for this project.
                            siteSpec.SaveSiteSpecSDMData(result.SDMData, projectID);
                        }


                        // Always true here.
                        if (result != null)
                        {
                            // The keeper takes this response's LastSyncDateTime.
                            SM_Mob_SyncDateTimeKeeper t = new SM_Mob_SyncDateTimeKeeper()
                            {
                                TableName = apiPath,
                                LastSyncDateTime = result.LastSyncDateTime,
                                ProjectId = projectID
                            };
                            // After this write, the keeper time differs from lastSyncDate captured
                            // above.
                            DBHelper.GetDBHelper().SaveKeeperSyncDateTime(t);
                        }
                    }
                    else
                    {
                        // A stop during the fetch returns false.
                        if (!DataFlowClass.IsSyncProgress)
                            return isTaskSuccess;
                        else
                        {
                            // The message names the site-spec module.
                            var ex = new Exception(
                                 string.Format(
                                ResourceConstants.SYNC_ERROR_MESSAGE_DURING,
                                ResourceConstants.Sitespec));
                            // Logged under the surface-prep route.
                            DBHelper.TraceErrorLog(ex, projectID, apiPath, IncompleteSyncStatus.SyncError, null, "", "");
                            // Thrown into the outer catch.
                            throw ex;
                        }
                    }
                    // Progress for the surface-prep route.
                    await SizeApiController.SetProgress(ApiRoutePathConstant.GetAllSurfacePrep_SystemPositionDetails, projectID, DateTime.Now - startTime, true);
                }
                else
                {
                    // With the stage skipped, a stop ends the method here.
                    if (!DataFlowClass.IsSyncProgress)
                        return isTaskSuccess;
                }
                #endregion

                #region Free Text Control
                //Save Freetext Control
                if (DataFlowClass.IsSyncProgress && lstActiveMItems.Any())
                {
                    // The loader is shown only when there are ids to look up.
                    updateScreen.ShowDialog(IncompleteSyncLogController.SetSyncPopupDetails(
                         sender: ResourceConstants.SYNC_SITESPEC_MESSAGE,
                         header: "",
                         message: "",
                         isLoader: true,
                         isCheckIconShow: false,
                         isErrorIconShow: false,
                         isSummaryOnly: false,
                         isConflictOnly: false,
                         objsyncResultBO: null));
                    // The route is used in the URL and for logging.
                    apiPath = ApiRoutePathConstant.GetFreeTextValueByReferenceCodeId;
                    // The property name becomes the JSON field name, so renaming it changes the
                    // request body.
                    var data = new { lstActiveMostItems = lstActiveMItems };
                    // The body lists the gathered ids, duplicates included.
                    sendObject = JsonConvert.SerializeObject(data);
                    // A POST with the gathered ids.
                    string freetextControlDatatring = await APIClient.GetResponseResult(APIClient.POST, webAPIServer + webAPIServerPath + apiPath, sendObject, cancellationToken, projectID, 1, _client);
                    // The answer is read as a list of free-text rows.
                    List<SM_SYS_FreeTextCntrl> freetextControlData = JsonConvert.DeserializeObject<List<SM_SYS_FreeTextCntrl>>(freetextControlDatatring);
                    // A non-null list, even an empty one, is saved.
                    if (freetextControlData != null)
                    {
                        siteSpec.SaveSiteSpecFreeText(freetextControlData, projectID);
                    }
                    else
                    {
                        // A null list after a stop returns false.
                        if (!DataFlowClass.IsSyncProgress)
                            return isTaskSuccess;
                        else
                        {
                            // The message names the site-spec module.
                            var ex = new Exception(
                                 string.Format(
                                ResourceConstants.SYNC_ERROR_MESSAGE_DURING,
                                ResourceConstants.Sitespec));
                            // Logged under the free-text route.
                            DBHelper.TraceErrorLog(ex, projectID, apiPath, IncompleteSyncStatus.SyncError, null, "", "");
                            // Thrown into the outer catch.
                            throw ex;
                        }
                    }
                }
                else
                {
                    // With no ids gathered, a stop ends the method here.
                    if (!DataFlowClass.IsSyncProgress)
                        return isTaskSuccess;
                }
                #endregion

                #region HULLMAP

                // The hull map stage is not gated on the size list alone; the keeper flag is
                // checked inside.
                if (DataFlowClass.IsSyncProgress)
                {
                    // The route is the keeper key and the request path.
                    apiPath = ApiRoutePathConstant.GetHullImagesMobSync;
                    // The keeper row is read for its nullable isHullDivisionAvailable flag.
                    SM_Mob_SyncDateTimeKeeper mDateTime = DBHelper.GetDBHelper().GetKeeperSyncDateTime(projectID, apiPath);
                    // Runs when the keeper flag is true or still null, or when the server reports
                    // hull map data. A project already known to have no hull divisions is skipped
                    // unless the server reports a size.
                    if (mDateTime.isHullDivisionAvailable!=false || SizeApiController.sizeBOsServer.SizeApiWebs.Exists(x => x.ApiName == ApiRoutePathConstant.GetHullImagesMobSync && x.Size.Size > 0))
                    {
                        // The loader is shown once the stage will run.
                        updateScreen.ShowDialog(IncompleteSyncLogController.SetSyncPopupDetails(
                            sender: ResourceConstants.SYNC_SITESPEC_MESSAGE,
                            header: "",
                            message: "",
                            isLoader: true,
                            isCheckIconShow: false,
                            isErrorIconShow: false,
                            isSummaryOnly: false,
                            isConflictOnly: false,
                            objsyncResultBO: null));
                        // Timing starts after the loader is shown.
                        DateTime startTime = DateTime.Now;
                        // syncDateTime carries the surface-prep time captured earlier, not this
                        // stage's own keeper time.
                        var data = new { ProjectId = projectID, lstBELRANIXSync = SyncDataDL.GetAdditionalApiData(projectID, apiPath), syncDateTime = lastSyncDate,isHullDivisionAvailable=mDateTime.isHullDivisionAvailable };
                        // The body holds the project id, extra API data, the captured surface-prep
                        // time and the current flag.
                        sendObject = JsonConvert.SerializeObject(data);
                        // A POST to the hull route.
                        string hullMapMobSync = await APIClient.GetResponseResult(APIClient.POST, webAPIServer + webAPIServerPath + apiPath, sendObject, cancellationToken, projectID, 1, _client);
                        // The answer is read as a list of hull map images.
                        List<SM_IR_HullMapImages> lstHullMap = JsonConvert.DeserializeObject<List<SM_IR_HullMapImages>>(hullMapMobSync);
                        if (lstHullMap != null)
                        {
                            foreach (var item in lstHullMap)
                            {
                                // Server rows are stamped with this project's id so SaveHullMap
                                // stores them under it.
                                item.ProjectId = projectID;
                            }
                            // The save receives the flag as it stood before this run.
                            DBHelper.GetDBHelper().SaveHullMap(lstHullMap, projectID, updateScreen, mDateTime.isHullDivisionAvailable);
                            // The division flag is computed only while it is not yet true; once
                            // set to true it is never recalculated.
                            if (mDateTime.isHullDivisionAvailable != true)
                            {
                                // True only when more than one distinct HullDivisionNo arrives.
                                // For example, divisions {1, 1, 2} give 2 distinct values, so
                                // true; {1, 1} gives false, and so does an empty list.
                                bool isHullDivisionAvailable = lstHullMap.Select(x => x.HullDivisionNo).Distinct().Count() > 1 ? true : false;

                                // LastSyncDateTime is left at its default, DateTime.MinValue; only
                                // the division flag carries information in this row.
                                var syncDateTimeKeeper = new SM_Mob_SyncDateTimeKeeper()
                                {
                                    TableName = apiPath,
                                    isHullDivisionAvailable = isHullDivisionAvailable,
                                    ProjectId = projectID
                                };
                                // Written only while the flag was not yet true.
                                DBHelper.GetDBHelper().SaveKeeperSyncDateTime(syncDateTimeKeeper);
                            }
                        }
                        else
                        {
                            // A null hull list is an error even after a stop.
                            var ex = new Exception(
                                string.Format(
                               ResourceConstants.SYNC_ERROR_MESSAGE_DURING,
                               ResourceConstants.Sitespec));
                            // Logged under the hull route.
                            DBHelper.TraceErrorLog(ex, projectID, apiPath, IncompleteSyncStatus.SyncError, null, "", "");
                            // Thrown into the outer catch.
                            throw ex;
                        }
                        // Progress for the hull route, reached only after a successful save.
                        await SizeApiController.SetProgress(apiPath, projectID, DateTime.Now - startTime, true);
                    }
                    // Clears the local reference once the stage is done.
                    mDateTime = null;

                }
                else
                {
                    // A stop at this point ends the method.
                    if (!DataFlowClass.IsSyncProgress)
                        return isTaskSuccess;
                }

                #endregion

                #region TANKDATA

                // The tank stage checks the stop flag first.
                if (DataFlowClass.IsSyncProgress)
                {
                    // Set before the size check, so a failure is logged under the HLV tank route.
                    apiPath = ApiRoutePathConstant.GetTankDataForHLV;
                    // Runs only with a positive server size.
                    if (SizeApiController.sizeBOsServer.SizeApiWebs.Exists(x => x.ApiName == ApiRoutePathConstant.GetTankDataForHLV && x.Size.Size > 0))
                    {
                        // The loader uses the site-spec message.
                        updateScreen.ShowDialog(IncompleteSyncLogController.SetSyncPopupDetails(
                          sender: ResourceConstants.SYNC_SITESPEC_MESSAGE,
                          header: "",
                          message: "",
                          isLoader: true,
                          isCheckIconShow: false,
                          isErrorIconShow: false,
                          isSummaryOnly: false,
                          isConflictOnly: false,
                          objsyncResultBO: null));
                        // Timing for the tank stage.
                        DateTime startTime = DateTime.Now;
                        // Tank data is a GET with the project id appended to the URL path.
                        string tankDataResultString = await APIClient.GetResponseResult(APIClient.GET, webAPIServer + webAPIServerPath + apiPath + projectID.ToString(), sendObject, cancellationToken, projectID, 1, _client);
                        // The answer is read as tank information.
                        BELRANIXTankInformationBO belranixTankData = JsonConvert.DeserializeObject<BELRANIXTankInformationBO>(tankDataResultString);

                        if (belranixTankData != null)
                        {
                            //HLV
                            foreach (var item in belranixTankData.TankHLVData)
                            {
                                // Stamped with this project's id before the comparison and the
                                // save.
                                item.ProjectID = projectID;
                            }

                            List<SM_IR_TankMapHLV> lstTankMapHLVTemp = new List<SM_IR_TankMapHLV>();
                            SyncDataDL syncDataDL = new SyncDataDL();
                            // The local tank map must be read before SaveHLVTankMap below replaces
                            // it; after the save, the old LLVIds needed for the comparison are
                            // gone.
                            lstTankMapHLVTemp = syncDataDL.FetchTankMapMobile(projectID);

                            //Get Cchanged data comparing both server and mobile test
                            List<long> FilteredTankIdList = belranixTankData.TankHLVData
                                         .Join(lstTankMapHLVTemp, webdata => webdata.TankId, mobdata => mobdata.TankId, (webdata, mobdata) => new { webdata, mobdata })
                                         .Where(a => a.webdata.LLVId != a.mobdata.LLVId)
                                         .Select(a => a.webdata.TankId)
                                         .ToList();

                            //LLV
                            List<SM_TankData_LLV> objsm_tankDataForMobTempList = new List<SM_TankData_LLV>();
                            // Local LLV rows are read for matching against the changed tanks.
                            objsm_tankDataForMobTempList = syncDataDL.FetchTankDataMobile(projectID);

                            // Without local LLV rows, no inspection records are removed.
                            if (objsm_tankDataForMobTempList != null && objsm_tankDataForMobTempList.Count > 0)
                            {
                                // Local LLV rows are matched to the changed tank ids by No. A null
                                // No becomes 0, so it matches only if tank id 0 changed.
                                List<SM_TankData_LLV> objsm_tankDataForMobTempModifiedList = objsm_tankDataForMobTempList.Where(x => FilteredTankIdList.Contains(x.No.GetValueOrDefault())).ToList();

                                // Removes inspection records for the matched LLV rows.
                                APIInterface.DeteleTankChangeIRs(projectID, objsm_tankDataForMobTempModifiedList, updateScreen);
                            }


                            // Saved only after the changed-tank inspection records have been
                            // removed, because the comparison above depends on the old map.
                            DBHelper.GetDBHelper().SaveHLVTankMap(belranixTankData.TankHLVData, projectID);

                            //Save Date Time keeper
                            SM_Mob_SyncDateTimeKeeper syncDateTimeKeeper = new SM_Mob_SyncDateTimeKeeper()
                            {
                                TableName = apiPath,
                                LastSyncDateTime = belranixTankData.LastSyncDate,
                                ProjectId = projectID
                            };
                            // The keeper takes the server time.
                            DBHelper.GetDBHelper().SaveKeeperSyncDateTime(syncDateTimeKeeper);
                        }
                        else
                        {
                            // A null tank answer is an error.
                            var ex = new Exception(
                                string.Format(
                               ResourceConstants.SYNC_ERROR_MESSAGE_DURING,
                               ResourceConstants.Sitespec));
                            // Logged under the HLV tank route.
                            DBHelper.TraceErrorLog(ex, projectID, apiPath, IncompleteSyncStatus.SyncError, null, "", "");
                            // Thrown into the outer catch.
                            throw ex;
                        }
                        // Progress for the HLV tank route.
                        await SizeApiController.SetProgress(apiPath, projectID, DateTime.Now - startTime, true);
                    }
                }
                else
                {
                    // A stop at this point ends the method.
                    if (!DataFlowClass.IsSyncProgress)
                        return isTaskSuccess;
                }
                #endregion

                #region PDF_Generation

                // The PDF is downloaded when any site-spec table changed this run, or when the
                // server reports a PDF size.
                if (DataFlowClass.IsSyncProgress && (isSitespecUploaded || SizeApiController.sizeBOsServer.SizeApiWebs.Exists(x => x.ApiName == ApiRoutePathConstant.GetSSPDFSize && x.Size.Size > 0)))
                {
                    // Timing covers the PDF download only.
                    DateTime startTime = DateTime.Now;
                    // Downloads the site-spec PDF.
                    await DownloadSiteSpecPDF(projectID, updateScreen, cancellationToken, _client);
                    // Progress for the PDF route.
                    await SizeApiController.SetProgress(ApiRoutePathConstant.GetSSPDFSize, projectID, DateTime.Now - startTime, true);

                    //Save Date Time keeper for PDF as AF Date Time
                    SM_Mob_SyncDateTimeKeeper tempDTHolder = DBHelper.GetDBHelper().GetKeeperSyncDateTime(projectID, ApiRoutePathConstant.GetAllSiteSpec_QualityVerification_RecoatTimeDetails);
                    // The PDF keeper copies the QV keeper's time.
                    SM_Mob_SyncDateTimeKeeper syncDateTimeKeeper = new SM_Mob_SyncDateTimeKeeper()
                    {
                        TableName = ApiRoutePathConstant.GetSSPDFSize,
                        LastSyncDateTime = tempDTHolder.LastSyncDateTime,
                        ProjectId = projectID
                    };
                    // Saved after the PDF download.
                    DBHelper.GetDBHelper().SaveKeeperSyncDateTime(syncDateTimeKeeper);

                    //CDI-LIVEINFO ProjectName refresh
                    CDIDL.UpdateProjectName(projectID);
                }
                else
                {
                    // A stop at this point ends the method.
                    if (!DataFlowClass.IsSyncProgress)
                        return isTaskSuccess;
                }



                #endregion

                #region LLVTankAllImage

                // The LLV stage checks the stop flag first.
                if (DataFlowClass.IsSyncProgress)
                {
                    // The route is the keeper key and the log route.
                    apiPath = ApiRoutePathConstant.GetTankDataForLLV;
                    // Runs only with a positive server size.
                    if (SizeApiController.sizeBOsServer.SizeApiWebs.Exists(x => x.ApiName == ApiRoutePathConstant.GetTankDataForLLV && x.Size.Size > 0))
                    {
                        // Timing for the LLV stage.
                        DateTime startTime = DateTime.Now;
                        // The previous keeper time goes into the request.
                        SM_Mob_SyncDateTimeKeeper lastKeeper = DBHelper.GetDBHelper().GetKeeperSyncDateTime(projectID, apiPath);
                        // lstllvTank carries the previous keeper time for this API.
                        var dlData = new { ProjectId = projectID, lstllvTank = lastKeeper.LastSyncDateTime, luvTankFileMD5 = SyncDataDL.GetAdditionalApiData(projectID, apiPath) };
                        // The body holds the project id, the previous time and extra API data.
                        sendObject = JsonConvert.SerializeObject(dlData);
                        // Rechecked after building the payload and before the POST, so a stop
                        // requested meanwhile sends nothing.
                        if(!DataFlowClass.IsSyncProgress)
                            return isTaskSuccess;

                        // A POST to the LLV route.
                        var tankllvResult= await APIClient.GetResponseResult(APIClient.POST, webAPIServer + webAPIServerPath + ApiRoutePathConstant.GetTankDataForLLV, sendObject, cancellationToken, projectID, 1, _client);

                        // The answer is read as tank information.
                        BELRANIXTankInformationBO belranixTanksResult = JsonConvert.DeserializeObject<BELRANIXTankInformationBO>(tankllvResult);
                        // A null response is not raised as an error in this stage: the keeper is
                        // left unchanged and progress is still reported.
                        if(belranixTanksResult != null)
                        {
                            // Tank data is saved when present.
                            if (belranixTanksResult.TankData != null)
                            {
                                // Mapped to local LLV rows.
                                List<SM_TankData_LLV> lstTankData = Mapper.Map<List<SM_TankData_LLV>>(belranixTanksResult.TankData);

                                List<SM_TankData_LLV> objsm_tankDataForMobTempList = new List<SM_TankData_LLV>();
                                // Local LLV rows decide whether deletions run.
                                objsm_tankDataForMobTempList = new SyncDataDL().FetchTankDataMobile(projectID);

                                if (objsm_tankDataForMobTempList != null && objsm_tankDataForMobTempList.Count > 0)
                                {
                                    // Only tanks the server flags IsPMTMDeleted have their
                                    // inspection records removed, and only when local tank data
                                    // exists.
                                    List<SM_TankData_LLV> tankDataWebDeleted = lstTankData.Where(lst => lst.IsPMTMDeleted).ToList();

                                    // Removes inspection records for the tanks flagged as deleted.
                                    APIInterface.DeteleTankChangeIRs(projectID, tankDataWebDeleted, updateScreen);
                                }

                                // Saved after the deletions.
                                DBHelper.GetDBHelper().saveLLVTankData(lstTankData, projectID);

                            }
                            // Tank images are saved when present.
                            if (belranixTanksResult.TankImages != null)
                            {

                                // Mapped to local image rows.
                                List<SM_TankData_LLVImages> lstTankDataImages = Mapper.Map<List<SM_TankData_LLVImages>>(belranixTanksResult.TankImages);

                                // Saved for this project.
                                DBHelper.GetDBHelper().saveLLVTankDataImages(lstTankDataImages, projectID);
                            }

                            // The keeper takes the server time.
                            SM_Mob_SyncDateTimeKeeper syncDateTimeKeeper = new SM_Mob_SyncDateTimeKeeper()
                            {
                                TableName = apiPath,
                                LastSyncDateTime = belranixTanksResult.LastSyncDate,
                                ProjectId = projectID
                            };
                            // Written only for a non-null answer.
                            DBHelper.GetDBHelper().SaveKeeperSyncDateTime(syncDateTimeKeeper);
                        }
                        // Progress is reported even when the answer was null.
                        await SizeApiController.SetProgress(apiPath, projectID, DateTime.Now - startTime, true);

                    }

                }
                else
                {
                    // A stop at this point ends the method.
                    if (!DataFlowClass.IsSyncProgress)
                        return isTaskSuccess;
                }
                #endregion

                #region BATCHSUMMARYREPORT

                // Runs when either the server has batch summaries or the device has new ones to
                // send.
                if (DataFlowClass.IsSyncProgress && (SizeApiController.sizeBOsServer.SizeApiWebs.Exists(x => x.ApiName == ApiRoutePathConstant.GetBSRDetailsByProjectID && x.Size.Size > 0) || SizeApiController.sizeBOslocal.Exists(x => x.ApiName == ApiRoutePathConstant.GetBSRDetailsByProjectID && x.Size.Size > 0)))
                {
                    // The route for the batch-summary request, the keeper and the log.
                    apiPath = ApiRoutePathConstant.GetBSRDetailsByProjectID;
                    // Timing covers the upload and the download.
                    DateTime startTime = DateTime.Now;
                    // Shows the batch-summary loader.
                    updateScreen.ShowDialog(IncompleteSyncLogController.SetSyncPopupDetails(
                          sender: Convert.ToString(ResourceConstants.SYNC_BSR_MESSAGE),
                          header: "",
                          message: "",
                          isLoader: true,
                          isCheckIconShow: false,
                          isErrorIconShow: false,
                          isSummaryOnly: false,
                          isConflictOnly: false,
                          objsyncResultBO: null));
                    // Replaced on the next line by the local data.
                    ObservableCollection<BatchSummaryBO> newlyAddedBSR = new ObservableCollection<BatchSummaryBO>();
                    // Newly added local batch summaries are uploaded in the same request that
                    // downloads the server's list.
                    newlyAddedBSR = APIInterface._bsrDL.GetNewlyAddedBSRData(projectID);
                    // The previous keeper time goes into the request.
                    SM_Mob_SyncDateTimeKeeper lastKeeper = DBHelper.GetDBHelper().GetKeeperSyncDateTime(projectID, apiPath);
                    // The body holds the project id, the new local summaries and the previous
                    // time.
                    var data = new { ProjectId = projectID, bsrData = newlyAddedBSR, syncDateTime = lastKeeper.LastSyncDateTime };
                    // Also used in the diagnostic log entries below.
                    sendObject = JsonConvert.SerializeObject(data);
                    // Rechecked after reading local data so a stopped sync does not post.
                    if(!DataFlowClass.IsSyncProgress)
                        return isTaskSuccess;
                    // A POST to the batch-summary route.
                    var bsrResponse = await APIClient.GetResponseResult(APIClient.POST, webAPIServer + webAPIServerPath + apiPath, sendObject, cancellationToken, projectID, 1, _client);
                    // The answer is read as master data holding BatchSummary.
                    MasterDataBO bsrDataResult = JsonConvert.DeserializeObject<MasterDataBO>(bsrResponse);
                    // A null answer is an error.
                    if (bsrDataResult != null)
                    {
                        // A null BatchSummary is also an error.
                        if (bsrDataResult.BatchSummary != null)
                        {
                            // The server summaries are saved.
                            APIInterface._bsrDL.SaveBatchSummaryData(bsrDataResult.BatchSummary);
                            // The keeper takes the server time.
                            SM_Mob_SyncDateTimeKeeper t = new SM_Mob_SyncDateTimeKeeper()
                            {
                                TableName = apiPath,
                                LastSyncDateTime = bsrDataResult.LastSyncDate,
                                ProjectId = projectID
                            };
                            // Written after the save.
                            DBHelper.GetDBHelper().SaveKeeperSyncDateTime(t);
                        }
                        else
                        {
                            // The message names the batch-summary module.
                            var ex = new Exception(
                                 string.Format(
                                ResourceConstants.SYNC_ERROR_MESSAGE_DURING,
                                ResourceConstants.BatchSummary));
                            // Logged with SyncError status.
                            DBHelper.TraceErrorLog(ex, projectID, apiPath, IncompleteSyncStatus.SyncError, null, "", "");
                            // The second log entry keeps the request payload for diagnosing an
                            // empty BatchSummary.
                            DBHelper.TraceErrorLog(new Exception("objBSRDetails null: " + sendObject), projectID, apiPath, IncompleteSyncStatus.OtherError, null, "", "");
                            // Thrown into the outer catch.
                            throw ex;
                        }
                    }
                    else
                    {
                        // The message names the batch-summary module.
                        var ex = new Exception(
                                 string.Format(
                                ResourceConstants.SYNC_ERROR_MESSAGE_DURING,
                                ResourceConstants.BatchSummary));
                        // Logged with SyncError status.
                        DBHelper.TraceErrorLog(ex, projectID, apiPath, IncompleteSyncStatus.SyncError, null, "", "");
                        // Keeps the payload for diagnosis.
                        DBHelper.TraceErrorLog(new Exception("bsrDataResult null: " + sendObject), projectID, apiPath, IncompleteSyncStatus.OtherError, null, "", "");
                        // Thrown into the outer catch.
                        throw ex;
                    }
                    // Progress for the batch-summary route.
                    await SizeApiController.SetProgress(ApiRoutePathConstant.GetBSRDetailsByProjectID, projectID, DateTime.Now - startTime, true);
                }
                else
                {
                    // A stop at this point ends the method.
                    if (!DataFlowClass.IsSyncProgress)
                        return isTaskSuccess;
                }

                #endregion

                // SyncPdp runs without a stop check here, and any exception it throws goes through
                // the catch below.
                await SyncPdp(projectID, updateScreen, cancellationToken, _client);

                // Set only after SyncPdp has returned.
                isTaskSuccess = true;
                cdiSync = null;
                lstSiteSpecIssued = null;
                lstActiveMItems = null;
            }
            catch (Exception exc)
            {
                // Every path through this catch throws.
                isTaskSuccess = false;

                // Only the message text is used to classify the exception.
                var excpString = exc.Message;
                // Errors carrying the connection-lost marker pass up unchanged and without a log
                // entry.
                if (excpString.ToUpper().Contains(ResourceConstants.CONNECTION_LOST.ToUpper()))
                {
                    // Rethrown unchanged.
                    throw exc;
                }
                else
                if (excpString.ToUpper().Contains(ResourceConstants.SYNC_ERROR.ToUpper()))
                {
                    // Stage errors already logged, and the sync error thrown by
                    // FetchProductImmersionTemperatures, pass up here without a second log entry.
                    throw exc;
                }
                else
                if (excpString.ToUpper().Contains(SyncConstants.SYNC_CANCEL_MESSAGE.ToUpper()))
                {
                    // A cancellation passes up unchanged.
                    throw exc;
                }

                // For example, a database exception in the surface-prep stage is logged under the
                // surface-prep route.
                DBHelper.TraceErrorLog(exc, projectID, apiPath, IncompleteSyncStatus.SyncError, null, "", "");
                // Any such failure reaches the user as a system-data sync error, whichever stage
                // raised it.
                throw new Exception(string.Format(ResourceConstants.SYNC_ERROR_MESSAGE_DURING, ResourceConstants.MODULE_SYSTEMDATA));

            }
            // The catch block always throws, so this line is reached only after the try completes,
            // and then isTaskSuccess is true.
            return isTaskSuccess;
        }
    }
}
