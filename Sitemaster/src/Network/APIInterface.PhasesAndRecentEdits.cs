/*
 * Downloads a project's phases with their sub-phases from the web API during a sync, then its
 * recent edits, and saves each response to the local database. A step is skipped when a size
 * record for its endpoint already exists with a positive size. The whole run returns false if the
 * sync-in-progress flag is cleared before a step starts. Progress and errors are reported through
 * the optional update screen. Errors other than a lost connection or a cancellation are logged and
 * shown, but the method still returns true.
 */
using Sitemaster.Constants;
using Sitemaster.DataBase;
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
        /// Returns false only when the sync flag is off at one of its two checks. Otherwise it
        /// returns true or throws for a lost connection or a cancellation. The caller's HttpClient
        /// is passed to every request.
        /// </summary>
        public static async Task<bool> DownLoadData(Interfaces.IUpdateScreen updateScreen, long projectID,
            CancellationToken cancellationToken, HttpClient _client)
        {
            // Holds the endpoint of the step in progress so that logging and progress calls can
            // name it. It is reset to null after each step.
            string url = null;
            try
            {
                // Captured once at the start, so the duration passed to SetProgress covers all the
                // time from here to the end of the phases step.
                var dateTimeNow = DateTime.Now;
                var requestModal = "";
                if (!DataFlowClass.IsSyncProgress) return false;

                #region GetPhaseAndSubphases_By_projectid
                // The phases step runs only if neither the server list nor the local size list has
                // an entry for this endpoint with Size above zero. A null list counts as having no
                // entry.
                if (((Controllers.SizeApiController.sizeBOsServer == null || !Controllers.SizeApiController.sizeBOsServer.SizeApiWebs
                       .Exists(x => x.ApiName == "SMMobile/MasterData/GetPhasesAndSubPhasesByProjectId/" && x.Size.Size > 0)) &&
                        (Controllers.SizeApiController.sizeBOslocal == null || !Controllers.SizeApiController.sizeBOslocal
                       .Exists(x => x.ApiName == "SMMobile/MasterData/GetPhasesAndSubPhasesByProjectId/" && x.Size.Size > 0))))
                {
                    updateScreen?.ShowDialog(Controllers.IncompleteSyncLogController.SetSyncPopupDetails(ResourceConstants.SYNC_SUBPHASESDATA + "", "", "", true));
                    url = "SMMobile/MasterData/GetPhasesAndSubPhasesByProjectId/";
                    var projectphases = DashBoardDL.GetProjectPhaseDataForSync(projectID);
                    // The request body is a tuple of the project id, the fixed string "EN" and the
                    // locally stored phases, serialized to JSON.
                    var requestObj = new Tuple<long, string, List<SM_ProjectPhase>>(projectID, "EN", projectphases);
                    requestModal = Newtonsoft.Json.JsonConvert.SerializeObject(requestObj);
                    var response = await APIClient.GetResponseResult(APIClient.POST, $"{webAPIServer}{webAPIServerPath}{url}",
                        requestModal, cancellationToken, projectID, _client: _client);
                    if (response != null)
                    {
                        // A failed parse or save is logged and shown, but it does not stop the
                        // sync, so the recent edits step still runs.
                        try
                        {
                            var subPhasesResponse = Newtonsoft.Json.JsonConvert.DeserializeObject<List<SM_ProjectPhase>>(response);
                            DBHelper.GetDBHelper().SaveSubPhases(subPhasesResponse);
                        }
                        catch (Exception ex)
                        {
                            DBHelper.TraceErrorLog(ex, projectID, url, IncompleteSyncStatus.SyncError);
                            updateScreen?.ShowDialog(Controllers.IncompleteSyncLogController.SetSyncPopupDetails("", "",
                                string.Format(ResourceConstants.SYNC_ERROR_MESSAGE_DURING, ResourceConstants.Dashboard), true));
                        }
                    }
                    else
                    {
                        // A null response gets a synthetic exception so that it is logged the same
                        // way as a thrown one.
                        var exception = new Exception(string.Format(ResourceConstants.SYNC_ERROR_MESSAGE_DURING, ResourceConstants.Dashboard));
                        DBHelper.TraceErrorLog(exception, projectID, url, IncompleteSyncStatus.SyncError);
                        updateScreen?.ShowDialog(Controllers.IncompleteSyncLogController.SetSyncPopupDetails("", "",
                            exception.Message, true));
                    }
                    // Progress is recorded whether or not the step succeeded.
                    await Controllers.SizeApiController.SetProgress(url, projectID, DateTime.Now - dateTimeNow, true, _client: _client);
                    url = null;
                }
                #endregion

                // Checked again so that a sync stopped during the phases step skips the recent
                // edits request.
                if (!DataFlowClass.IsSyncProgress) return false;

                #region GetRecentEditData_By_projectid
                // Only the server list is checked here, with a null guard on SizeApiWebs. When
                // recenEdit is set or a matching entry exists, the method returns true without
                // sending a request.
                if (!recenEdit && (Controllers.SizeApiController.sizeBOsServer == null || Controllers.SizeApiController.sizeBOsServer.SizeApiWebs == null ||
                    !Controllers.SizeApiController.sizeBOsServer.SizeApiWebs.Exists(
                        x => x.ApiName == "SMMobile/MasterData/GetRecentEditDataByProjectId" && x.Size.Size > 0)))
                {
                    #region Media , DailyInspected and other data
                    if (updateScreen != null)
                        updateScreen.ShowDialog(Controllers.IncompleteSyncLogController.SetSyncPopupDetails(ResourceConstants.SYNC_RECENTEDITS + "", "", "", true));
                    url = "SMMobile/MasterData/GetRecentEditDataByProjectId";
                    // The locally held recent edits are sent as the request body.
                    List<WebRecentEditsBO> webRecentEdits = DBHelper.GetMedia_CDI_RecentEditData(projectID);
                    requestModal = Newtonsoft.Json.JsonConvert.SerializeObject(webRecentEdits);
                    var path = $"{webAPIServer}{webAPIServerPath}{url}";
                    var response = await APIClient.GetResponseResult(APIClient.POST, path, requestModal, cancellationToken, projectID,
                        _client: _client);
                    if (response != null)
                    {
                        var webRecentedits = Newtonsoft.Json.JsonConvert.DeserializeObject<List<WebRecentEditsBO>>(response);
                        var isSuccess = DBHelper.GetDBHelper().SaveRecentEditsByProject(webRecentedits, projectID, updateScreen);
                        // If the save fails, the same request is sent once more with the same
                        // body. For example, if the first save fails and the retry returns an
                        // empty list, no save is attempted, isSuccess stays false and the error
                        // dialog is shown.
                        if (!isSuccess)
                        {
                            response = await APIClient.GetResponseResult(APIClient.POST, path, requestModal, cancellationToken,
                                projectID, _client: _client);
                            // A null retry response ends the step with no dialog and no log entry.
                            if (response != null)
                            {
                                webRecentedits = Newtonsoft.Json.JsonConvert.DeserializeObject<List<WebRecentEditsBO>>(response);
                                if (webRecentedits.Any())
                                    isSuccess = DBHelper.GetDBHelper().SaveRecentEditsByProject(webRecentedits, projectID, updateScreen);
                                if (!isSuccess)
                                    updateScreen?.ShowDialog(Controllers.IncompleteSyncLogController.SetSyncPopupDetails("", "",
                                        string.Format(ResourceConstants.SYNC_ERROR_MESSAGE_DURING, ResourceConstants.RecentEdits),
                                        true, false, false, false, false, null, true));
                            }
                        }
                    }
                    else
                    {
                        DBHelper.TraceErrorLog(
                            new Exception(string.Format(ResourceConstants.SYNC_ERROR_MESSAGE_DURING, ResourceConstants.RecentEdits)),
                            projectID,
                            url,
                            IncompleteSyncStatus.SyncError);
                        updateScreen?.ShowDialog(Controllers.IncompleteSyncLogController.SetSyncPopupDetails("", "",
                            string.Format(ResourceConstants.SYNC_ERROR_MESSAGE_DURING, ResourceConstants.RecentEdits),
                            true, false, false, false, false, null, true));
                    }
                    url = null;
                    #endregion
                }
                else
                    return true;
                #endregion
                return true;
            }
            catch (Exception ex)
            {
                // A lost connection is detected by comparing message text without regard to case,
                // and the exception is rethrown to the caller.
                if (ex.Message.ToUpper().Contains(ResourceConstants.CONNECTION_LOST.ToUpper()))
                {
                    throw ex;
                }
                // Messages containing the sync error text are only shown to the user, not logged.
                if (ex.Message.ToUpper().Contains(ResourceConstants.SYNC_ERROR.ToUpper()))
                {
                    updateScreen?.ShowDialog(Controllers.IncompleteSyncLogController.SetSyncPopupDetails("", "",
                        string.Format(ResourceConstants.SYNC_ERROR_MESSAGE_DURING, ResourceConstants.Dashboard),
                        true, false, false, false, false, null, true));
                }
                else
                {
                    // A cancellation is rethrown, so only other failures reach the log, with an
                    // empty url, and the dialog.
                    if (ex.Message.ToUpper().Contains(SyncConstants.SYNC_CANCEL_MESSAGE.ToUpper()))
                    {
                        throw ex;
                    }
                    DBHelper.TraceErrorLog(ex, projectID, "", IncompleteSyncStatus.SyncError);
                    updateScreen?.ShowDialog(Controllers.IncompleteSyncLogController.SetSyncPopupDetails("", "",
                        string.Format(ResourceConstants.SYNC_ERROR_MESSAGE_DURING, ResourceConstants.Dashboard),
                        true, false, false, false, false, null, true));
                }
            }
            // Reached only after a caught exception that was not rethrown, so the caller still
            // receives true.
            return true;
        }
    }
}
