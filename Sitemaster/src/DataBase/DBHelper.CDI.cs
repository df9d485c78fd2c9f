/*
 * Reads and writes the local SQLite tables that hold a project's CDI data while it syncs with the
 * web. The read methods return only rows still waiting to go up: not soft-deleted and not marked
 * as web-synced. The save methods upsert records that arrive from the web. They match existing
 * rows by project id, menu id or coat flag, mark the rows as web-synced and keep the local
 * MobileUpdatedDate. For single-row records they report a data conflict when the local row still
 * had unsent edits. Failures inside each try block are logged with TraceErrorLog and rethrown as a
 * new exception carrying only a CDI sync-error message, so the original exception is not chained.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SQLite;
using Sitemaster.Models;
using Sitemaster.Constants;
using Sitemaster.Models.DBModels;
using Sitemaster.Interfaces;
using Sitemaster.Controllers;

namespace Sitemaster.DataBase
{
    public partial class DBHelper
    {
        #region Project TS Specs

        /// <summary>
        /// GetProjectTSSpecsData
        /// </summary>
        public List<SM_CDI_ProjectTSSpecs> GetProjectTSSpecsData(long ProjectId,DateTime lastSyncDate)
        {
            try
            {
                // Only rows still pending upload come back: not soft-deleted, isWebSync false or
                // null, and Sync 0; a row with Sync 1 is left out even if it was never sent.
                return _connection.Table<SM_CDI_ProjectTSSpecs>().Where(x => x.ProjectId == ProjectId && x.IsDeleted == false && x.isWebSync != true && x.Sync == 0).ToList();
            }
            catch (Exception ex)
            {
                // The caller sees only the formatted message; the original exception and its stack
                // are kept solely in the trace log.
                TraceErrorLog(ex, ProjectId, "", IncompleteSyncStatus.SyncError, null, "", "");
                throw new Exception(string.Format(ResourceConstants.SYNC_ERROR_MESSAGE_DURING, "CDI"));
            }
        }

        #endregion        

        #region Menu extra task

        public void SaveProjectMenuExtraTask(List<SM_CDI_MenuExtraTask> objMenuExtraTask, long projectId)
        {
            try
            {
                // An empty list reads and writes nothing; a null list throws inside the try and
                // surfaces as the generic sync error.
                if (objMenuExtraTask.Count() > 0)
                {
                    // Existing rows are loaded once and matched in memory, so two incoming items
                    // with the same new CI_MenuId are both inserted, because the second is not
                    // found in this snapshot.
                    List<SM_CDI_MenuExtraTask> listMenuExtraTask = _connection.Table<SM_CDI_MenuExtraTask>().Where(x => x.projectId == projectId).ToList();
                    foreach (SM_CDI_MenuExtraTask item in objMenuExtraTask)
                    {
                        SM_CDI_MenuExtraTask currentItem = listMenuExtraTask.Where(x => x.CI_MenuId == item.CI_MenuId).FirstOrDefault();
                        if (currentItem == null)
                        {
                            // The project id is stamped only on inserts; updated items keep
                            // whatever projectId they arrived with.
                            item.projectId = projectId;
                            _connection.Insert(item);
                        }
                        else
                        {
                            // Copying the local primary key makes Update overwrite the matched row
                            // instead of missing it.
                            item.Id = currentItem.Id;
                            _connection.Update(item);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                TraceErrorLog(ex, projectId, "", IncompleteSyncStatus.SyncError, null, "", "");
                throw new Exception(string.Format(ResourceConstants.SYNC_ERROR_MESSAGE_DURING, "CDI"));
            }
        }

        #endregion

        #region historyofLastAFApplicationProduct

        public SM_CDI_HistoryOfLastAFApplication SaveHistoryOfLastAF(SM_CDI_HistoryOfLastAFApplication objHistory, long projectId, IUpdateScreen updateScreen, DateTime lastsyncDatetime)
        {
            try
            {
                // Only the first history row for the project is considered, so one row per project
                // is assumed.
                SM_CDI_HistoryOfLastAFApplication currentHistory = _connection.Table<SM_CDI_HistoryOfLastAFApplication>().Where(x => x.ProjectId == projectId).FirstOrDefault();
                if (currentHistory == null)
                {
                    // A new row from the web is marked synced with Sync 1, so the read methods do
                    // not upload it back.
                    objHistory.isWebSync = true;
                    objHistory.Sync = 1;
                    _connection.Insert(objHistory);
                    return null;
                }
                // Sync is read before the update, because Update writes objHistory's own values
                // over the stored row.
                int intSync = currentHistory.Sync;
                objHistory.isWebSync = true;
                // The local MobileUpdatedDate is preserved so the web copy does not replace the
                // device timestamp.
                objHistory.MobileUpdatedDate = currentHistory.MobileUpdatedDate;
                _connection.Update(objHistory);
                // Sync 0 meant the local row had unsent edits, which the update has just
                // overwritten, so a DataConflict is logged and a dialog is shown when a screen is
                // supplied.
                if (intSync == 0)
                {
                    TraceErrorLog(new Exception("SaveHistoryOfLastAF: Conflict in CDI - overwritten from web"), projectId, string.Empty, IncompleteSyncStatus.DataConflict, null, ResourceConstants.ConflictCDILastAF, "");
                    updateScreen?.ShowDialog(IncompleteSyncLogController.SetSyncPopupDetails("", "DATA_CONFLICT_MSG", "", false, false, false, false, false, null, false));
                }
                return null;
            }
            catch (Exception ex)
            {
                TraceErrorLog(ex, projectId, "", IncompleteSyncStatus.SyncError, null, "", "");
                throw new Exception(string.Format(ResourceConstants.SYNC_ERROR_MESSAGE_DURING, "CDI"));
            }
        }
        #region historyofLastAFApplicationProduct_data

        /// <summary>
        /// SaveHistoryOfLastAFProductData
        /// </summary>
        public List<SM_CDI_HistoryOfLastAFApplication_Product> SaveHistoryOfLastAFProductData(List<SM_CDI_HistoryOfLastAFApplication_Product> objHistoryProductData, long historyofLastAFId, long ProjectId)
        {
            try
            {
                List<SM_CDI_HistoryOfLastAFApplication_Product> currentHistoryProduct = new List<SM_CDI_HistoryOfLastAFApplication_Product>();
                SM_CDI_HistoryOfLastAFApplication_Product FoundItem = null;
                // All stored products for this history record are loaded once and matched against
                // each incoming item below.
                List<SM_CDI_HistoryOfLastAFApplication_Product> upDateitemList = _connection.Table<SM_CDI_HistoryOfLastAFApplication_Product>().Where(x => x.HistoryAF_Id == historyofLastAFId).ToList();
                foreach (SM_CDI_HistoryOfLastAFApplication_Product item in objHistoryProductData)
                {
                    // Reset on each pass so a match from the previous item is never reused.
                    FoundItem = null;
                    // The first true flag in this order decides the match; an item with both
                    // IsFlatBottomFirstAfCoat and IsSideBottomFinalCoat set is matched only on the
                    // flat-bottom flag, and an item with no flag set is always inserted.
                    if (item.IsFlatBottomFirstAfCoat == true)
                        FoundItem = upDateitemList.Where(x => x.IsFlatBottomFirstAfCoat == true).FirstOrDefault();
                    else if (item.IsFlatBottomFinalCoat == true)
                        FoundItem = upDateitemList.Where(x => x.IsFlatBottomFinalCoat == true).FirstOrDefault();
                    else if (item.IsSideBottomFirstAfCoat == true)
                        FoundItem = upDateitemList.Where(x => x.IsSideBottomFirstAfCoat == true).FirstOrDefault();
                    else if (item.IsSideBottomFinalCoat == true)
                        FoundItem = upDateitemList.Where(x => x.IsSideBottomFinalCoat == true).FirstOrDefault();
                    else if (item.IsBoottopFirstAfCoat == true)
                        FoundItem = upDateitemList.Where(x => x.IsBoottopFirstAfCoat == true).FirstOrDefault();
                    else if (item.IsBoottopFinalCaot == true)
                        FoundItem = upDateitemList.Where(x => x.IsBoottopFinalCaot == true).FirstOrDefault();

                    if (FoundItem == null)
                    {
                        item.isWebSync = true;
                        _connection.Insert(item);
                    }
                    else
                    {
                        item.isWebSync = true;
                        // ProductId and MobileUpdatedDate come from the stored row before item
                        // overwrites it.
                        item.MobileUpdatedDate = FoundItem.MobileUpdatedDate;
                        item.ProductId = FoundItem.ProductId;
                        _connection.Update(item);
                        // The result lists the stored rows as they were before replacement, not
                        // the inserted items; for example, three incoming items with two matches
                        // return two rows.
                        currentHistoryProduct.Add(FoundItem);
                    }
                }
                return currentHistoryProduct;
            }
            catch (Exception ex)
            {
                TraceErrorLog(ex, ProjectId, "", IncompleteSyncStatus.SyncError, null, "", "");
                throw new Exception(string.Format(ResourceConstants.SYNC_ERROR_MESSAGE_DURING, "CDI"));
            }
        }

        public List<SM_CDI_HistoryOfLastAFApplication_Product> GetHistoryOfLastAFApplicationProduct_Details(long historyLastAFId, DateTime lastSyncDate)
        {
            try
            {
                // Unlike the specs query there is no Sync filter here, so any row not marked
                // web-synced and not deleted is returned.
                return _connection.Table<SM_CDI_HistoryOfLastAFApplication_Product>().Where(x => x.HistoryAF_Id == historyLastAFId && x.IsDeleted == false && x.isWebSync != true).ToList();
            }
            catch (Exception ex)
            {
                // The history id is passed in the slot where the other methods pass the project
                // id.
                TraceErrorLog(ex, historyLastAFId, "", IncompleteSyncStatus.SyncError, null, "", "");
                throw new Exception(string.Format(ResourceConstants.SYNC_ERROR_MESSAGE_DURING, "CDI"));
            }
        }
        #endregion
        #endregion

        #region Vessel data

        public SM_CDI_ProjectVessel SaveVesselData(SM_CDI_ProjectVessel objVessel, long projectId, IUpdateScreen updateScreen, DateTime lastsyncDatetime)
        {
          
            List<long> projectIds = new List<long>();
            long recentProjectid = projectId;
            // This single-element list is passed to the trace log for the length and draught
            // conflict only.
            projectIds.Add(projectId);
            // This read sits outside the try, so a failure here propagates without being logged or
            // wrapped.
            SM_CDI_ProjectVessel vesselDetailsWeb = _connection.Table<SM_CDI_ProjectVessel>().Where(x => x.ProjectId == projectId).FirstOrDefault();
            try
            {
                // The same row is queried again inside the try; a missing row leads to an insert
                // and a null result, as in SaveHistoryOfLastAF.
                SM_CDI_ProjectVessel currentVessel = _connection.Table<SM_CDI_ProjectVessel>().Where(x => x.ProjectId == projectId).FirstOrDefault();
                if (currentVessel == null)
                {
                    objVessel.isWebSync = true;
                    objVessel.Sync = 1;
                    _connection.Insert(objVessel);
                    return null;
                }
                int intSync = currentVessel.Sync;
                if (objVessel != null && vesselDetailsWeb != null)
                {
                    // A change in LengthOverall or Draught against the stored row runs
                    // CheckConflictsIR for the project, logs a DataConflict and shows the dialog
                    // before the update is written.
                    if (objVessel.LengthOverall != vesselDetailsWeb.LengthOverall || objVessel.Draught != vesselDetailsWeb.Draught)
                    {
                        HLVLLVDL objCDIService = new HLVLLVDL();
                        objCDIService.CheckConflictsIR(recentProjectid);
                        TraceErrorLog(new Exception("Save Vessel Data - Length Overall and Draught Value overridden from web " + recentProjectid), recentProjectid, string.Empty, IncompleteSyncStatus.DataConflict, projectIds, "", "");
                        if (updateScreen != null)
                        {                            
                            updateScreen.ShowDialog(IncompleteSyncLogController.SetSyncPopupDetails("", "DATA_CONFLICT_MSG", "", false, false, false, false, false, null, false));
                        }
                    }
                }                
                objVessel.isWebSync = true;
                objVessel.MobileUpdatedDate = currentVessel.MobileUpdatedDate;
                _connection.Update(objVessel);
                // This check is independent of the length and draught one, so both conflicts can
                // be logged and two dialogs shown for one save.
                if (intSync == 0)
                {
                    TraceErrorLog(new Exception("Save: Conflict in CDI - overwritten from web"), projectId, string.Empty, IncompleteSyncStatus.DataConflict, null, ResourceConstants.ConflictCDIVesselData, "");
                    updateScreen?.ShowDialog(IncompleteSyncLogController.SetSyncPopupDetails("", "DATA_CONFLICT_MSG", "", false, false, false, false, false, null, false));
                }
                // The method returns null on both paths; callers get no vessel back.
                return null;
            }
            catch (Exception ex)
            {
                TraceErrorLog(ex, projectId, "", IncompleteSyncStatus.SyncError, null, "", "");
                throw new Exception(string.Format(ResourceConstants.SYNC_ERROR_MESSAGE_DURING, "CDI"));
            }
        }


        #endregion

        
    }
}
