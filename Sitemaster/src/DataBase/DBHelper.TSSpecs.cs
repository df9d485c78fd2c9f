/*
 * Marks a project's CDI records as synced and merges TS spec rows from the web into the local
 * SQLite store. SetSyncRecordsAfterCDISave resets the web-sync flags on the project's vessel,
 * schedule, TS spec and last-AF-application rows. It then sets Sync to 1 on any of those rows
 * still at 0. SaveProjectTSSpecs inserts or overwrites local TS spec rows from a web list,
 * shifting web dates back to get MobileUpdatedDate, and reports a conflict when an overwritten row
 * still had Sync 0. Both methods use the shared _connection, and on failure they log through
 * TraceErrorLog and throw a generic CDI sync error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SQLite;
using Plugin.DeviceInfo;
using Sitemaster.Models.DBModels;
using Sitemaster.Constants;
using Newtonsoft.Json;
using Sitemaster;
using AutoMapper;
using Newtonsoft.Json.Linq;
using Sitemaster.Models;
using Sitemaster.Controllers;
using Sitemaster.Interfaces;

namespace Sitemaster.DataBase
{
    public partial class DBHelper
    {
        /// <summary>
        /// Every query filters on projectId, so rows of other projects are untouched. Sync 1 marks
        /// a row as synced and 0 as pending, the meaning SaveProjectTSSpecs relies on when it
        /// checks for conflicts.
        /// </summary>
        public void SetSyncRecordsAfterCDISave(long projectId)
        {
            try
            {
                SM_CDI_ProjectVessel CDIData = _connection.Table<SM_CDI_ProjectVessel>().Where(a => a.ProjectId == projectId && a.isWebSync == true).FirstOrDefault();
                if (CDIData != null)
                {
                    CDIData.isWebSync = false;
                    CDIData.Sync = 1;
                    _connection.Update(CDIData);
                }
                SM_CDI_ProjectVesselSchedule CDIScheduleData = _connection.Table<SM_CDI_ProjectVesselSchedule>().Where(a => a.ProjectId == projectId && a.IsWebSync == true).FirstOrDefault();
                if (CDIScheduleData != null)
                {
                    CDIScheduleData.IsWebSync = false;
                    CDIScheduleData.Sync = 1;
                    _connection.Update(CDIScheduleData);
                }
                var TSSpecsData = _connection.Table<SM_CDI_ProjectTSSpecs>().Where(a => a.ProjectId == projectId && a.isWebSync == true).ToList();
                foreach (SM_CDI_ProjectTSSpecs data in TSSpecsData)
                {
                    data.isWebSync = false;
                    data.Sync = 1;
                    _connection.Update(data);
                }
                // This AF history row is chosen because it is not deleted, not by isWebSync, so it
                // is reset even when it did not come from the web.
                var AFData = _connection.Table<SM_CDI_HistoryOfLastAFApplication>().Where(a => a.ProjectId == projectId && a.IsDeleted == false).FirstOrDefault();
                if (AFData != null)
                {
                    AFData.isWebSync = false;
                    AFData.Sync = 1;
                    _connection.Update(AFData);
                }
                if (AFData != null)
                {
                    // Product rows are reached through the history id of the row picked above, and
                    // only their isWebSync flag is cleared, not their Sync value.
                    var AFProductData = _connection.Table<SM_CDI_HistoryOfLastAFApplication_Product>().Where(a => a.HistoryAF_Id == AFData.HistoryofLastAFId && a.isWebSync == true).ToList();
                    foreach (SM_CDI_HistoryOfLastAFApplication_Product data in AFProductData)
                    {
                        data.isWebSync = false;
                        _connection.Update(data);
                    }
                }
                // The first ToList runs the SQLite query, so the Select changes objects in memory,
                // and UpdateAll then writes them back in one call.
                List<SM_CDI_ProjectVesselSchedule> sm_CDI_ProjectVesselScheduleList = _connection.Table<SM_CDI_ProjectVesselSchedule>().Where(a => a.ProjectId == projectId && a.Sync == 0).ToList().Select(x =>
                {
                    x.Sync = 1;
                    return x;
                }).ToList();
                _connection.UpdateAll(sm_CDI_ProjectVesselScheduleList);
                List<SM_CDI_ProjectTSSpecs> sm_CDI_ProjectTSSpecsList = _connection.Table<SM_CDI_ProjectTSSpecs>().Where(a => a.ProjectId == projectId && a.Sync == 0).ToList().Select(x =>
                {
                    x.Sync = 1;
                    return x;
                }).ToList();
                _connection.UpdateAll(sm_CDI_ProjectTSSpecsList);
                // Deleted AF history rows are left out, so a deleted row with Sync 0 keeps that
                // value.
                List<SM_CDI_HistoryOfLastAFApplication> sm_CDI_HistoryOfLastAFApplicationList = _connection.Table<SM_CDI_HistoryOfLastAFApplication>().Where(a => a.ProjectId == projectId && a.IsDeleted == false && a.Sync == 0).ToList().Select(x =>
                {
                    x.Sync = 1;
                    return x;
                }).ToList();
                _connection.UpdateAll(sm_CDI_HistoryOfLastAFApplicationList);
                List<SM_CDI_ProjectVessel> sm_CDI_ProjectVesselList = _connection.Table<SM_CDI_ProjectVessel>().Where(a => a.ProjectId == projectId && a.Sync == 0).ToList().Select(x =>
                {
                    x.Sync = 1;
                    return x;
                }).ToList();
                _connection.UpdateAll(sm_CDI_ProjectVesselList);
            }
            catch(Exception ex)
            {
                // The original exception is only logged, and callers receive a new exception
                // carrying the formatted CDI message.
                TraceErrorLog(ex, 0, "", IncompleteSyncStatus.SyncError);
                throw new Exception(string.Format(ResourceConstants.SYNC_ERROR_MESSAGE_DURING, "CDI"));
            }
            
        }

        /// <summary>
        /// Matches web rows to local rows by ProjectTSSpecsId. Unknown rows are inserted as synced,
        /// and known rows are overwritten by the web version. The returned list is created empty,
        /// and nothing is added to it here.
        /// </summary>
        public List<SM_CDI_ProjectTSSpecs> SaveProjectTSSpecs(List<SM_CDI_ProjectTSSpecs> objTSSpecsList, long projectID, IUpdateScreen updateScreen, DateTime lastSyncDateTime, bool isDayLightSaving)
        {
            try
            {
                // Offset taken off web dates: 1 hour normally, 2 with daylight saving. For
                // example, an UpdateDate of 10:00 with isDayLightSaving gives 08:00.
                int hours = 1;

                if (isDayLightSaving)
                    hours = 2;
                List<SM_CDI_ProjectTSSpecs> retList = new List<SM_CDI_ProjectTSSpecs>();
                // All local rows of the project are loaded once, so each web item is matched in
                // memory rather than by a query per item.
                List<SM_CDI_ProjectTSSpecs> localList = _connection.Table<SM_CDI_ProjectTSSpecs>().Where(a => a.ProjectId == projectID).ToList();
                bool isDataConflict = false;
                foreach (SM_CDI_ProjectTSSpecs item in objTSSpecsList)
                {
                    SM_CDI_ProjectTSSpecs objLocalTSSPecs = localList.Where(a => a.ProjectTSSpecsId == item.ProjectTSSpecsId).FirstOrDefault();
                    if (objLocalTSSPecs == null)
                    {
                        item.WebManDaysLogged = item.ManDaysLogged;
                        if (item.UpdateDate != null)
                        {
                            // For new rows, UpdateDate wins over CreateDate. If both are null,
                            // MobileUpdatedDate keeps whatever value the web item carried.
                            item.MobileUpdatedDate = item.UpdateDate.Value.Subtract(TimeSpan.FromHours(hours));
                        }
                        else if (item.CreateDate != null)
                        {
                            item.MobileUpdatedDate = item.CreateDate.Value.Subtract(TimeSpan.FromHours(hours));
                        }
                        item.isWebSync = true;
                        item.Sync = 1;
                        _connection.Insert(item);
                    }
                    else
                    {
                        // The previous Sync value must be read before Update replaces the local
                        // row, because 0 means the row had local changes not yet sent.
                        int syncValPrev = objLocalTSSPecs.Sync;
                        item.WebManDaysLogged = item.ManDaysLogged;

                        // MobileUpdatedDate moves only when the web changed ManDaysLogged;
                        // otherwise the local timestamp is kept. A changed value with a null
                        // UpdateDate gives DateTime.MinValue.
                        if (item.ManDaysLogged != objLocalTSSPecs.ManDaysLogged)
                        {
                            item.MobileUpdatedDate = item.UpdateDate==null ? DateTime.MinValue : item.UpdateDate.Value.Subtract(TimeSpan.FromHours(hours)); 
                        }
                        else
                        {
                            item.MobileUpdatedDate = objLocalTSSPecs.MobileUpdatedDate;
                        }
                         
                        item.isWebSync = true;
                        // The web item overwrites the local row, and item.Sync is not set here, so
                        // the stored Sync is the value that came from the web.
                        _connection.Update(item);
                        if (syncValPrev == 0)
                        {
                            isDataConflict = true;
                        }
                        
                    }
                }
                // A single flag collects all conflicts, so there is at most one log entry and one
                // dialog however many rows conflicted.
                if (isDataConflict)
                {
                    TraceErrorLog(new Exception("SaveProjectTSSpecs: Conflict in CDI - data overwritten from web"), projectID, string.Empty, IncompleteSyncStatus.DataConflict, null, ResourceConstants.ConflictCDIManDays);
                    // When updateScreen is null, the conflict is only logged.
                    updateScreen?.ShowDialog(IncompleteSyncLogController.SetSyncPopupDetails("", "DATA_CONFLICT_MSG", "", false, false, false, false, false));
                }
                return retList;
            }
            catch(Exception ex)
            {
                TraceErrorLog(ex, objTSSpecsList.FirstOrDefault().ProjectId, "", IncompleteSyncStatus.SyncError);
                throw new Exception(string.Format(ResourceConstants.SYNC_ERROR_MESSAGE_DURING, "CDI"));
            }
            
        }
    }
}
