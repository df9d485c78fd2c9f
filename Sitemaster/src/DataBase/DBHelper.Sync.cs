using System;
using System.Collections.Generic;
using System.Linq;
using Sitemaster.Constants;
using Sitemaster.Interfaces;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Models.DBModels;

namespace Sitemaster.DataBase
{
    /// <summary>
    /// Saves and reads of the project sync.
    /// </summary>
    public partial class DBHelper
    {
        public SM_SS_SiteSpecMenu GetSiteSpedFromSiteSpecID(long siteSpecID)
        {
            return _connection.Table<SM_SS_SiteSpecMenu>().Where(x => x.SiteSpecId == siteSpecID).FirstOrDefault();
        }

        /// <summary>
        /// The project's error logs not yet sent to the server.
        /// </summary>
        public List<SM_MobileErrorLogData> GetErrorLogsForUploading(long projectId)
        {
            return _connection.Table<SM_Mobile_ErrorLogs>().Where(x => x.ProjectId == projectId && x.IsDeleted != true).ToList()
                .Select(x => new SM_MobileErrorLogData
                {
                    Error_Id = x.Error_Id,
                    ProjectId = x.ProjectId,
                    UserId = x.UserId,
                    ApiName = x.ApiName,
                    Error_Message = x.Error_Message,
                    StackTrace = x.StackTrace,
                    InnerException = x.InnerException,
                    TimeStamp = x.TimeStamp,
                    status = x.status,
                    ErrorRefId = x.ErrorRefId
                }).ToList();
        }

        /// <summary>
        /// Marks the sent error logs as sent.
        /// </summary>
        public void UpdateErrorLogs(List<SM_MobileErrorLogData> errorLogs)
        {
            List<long> errorIds = errorLogs.Select(x => x.Error_Id).ToList();
            List<SM_Mobile_ErrorLogs> sentLogs = _connection.Table<SM_Mobile_ErrorLogs>().Where(x => errorIds.Contains(x.Error_Id)).ToList();
            foreach (SM_Mobile_ErrorLogs sentLog in sentLogs)
            {
                sentLog.IsDeleted = true;
            }
            _connection.UpdateAll(sentLogs);
        }

        /// <summary>
        /// Deletes the sent error logs the incomplete-sync list no longer shows.
        /// </summary>
        public void DeleteErrorLogs()
        {
            List<SM_Mobile_ErrorLogs> sentLogs = _connection.Table<SM_Mobile_ErrorLogs>().Where(x => x.IsDeleted == true && x.IsActive != true).ToList();
            foreach (SM_Mobile_ErrorLogs sentLog in sentLogs)
            {
                _connection.Delete(sentLog);
            }
        }

        /// <summary>
        /// Logs a step of the project's sync (a message with its status and time) for the server:
        /// sent with the error logs on the next sync, not listed as an incomplete sync.
        /// </summary>
        public void InsertIRSyncIncompleteLog(IncompleteSyncStatus status, string message, DateTime timeStamp, long projectId)
        {
            _connection.Insert(new SM_Mobile_ErrorLogs
            {
                ProjectId = projectId,
                UserId = _connection.Table<SM_Mob_UserDetails>().FirstOrDefault()?.EmployeeId ?? 0,
                Error_Message = message,
                status = status,
                TimeStamp = timeStamp,
                IsActive = false
            });
        }

        /// <summary>
        /// Saves the projects' index rows from the server; the device's own sync state of a
        /// stored project is kept.
        /// </summary>
        public void SaveProjects(List<SM_Mob_IndexProjects> projects)
        {
            foreach (SM_Mob_IndexProjects project in projects)
            {
                SM_Mob_IndexProjects stored = _connection.Table<SM_Mob_IndexProjects>().Where(x => x.ProjectId == project.ProjectId).FirstOrDefault();
                if (stored != null)
                {
                    project.IsSyncCompleted = stored.IsSyncCompleted;
                    project.IsFirstSyncCompleted = stored.IsFirstSyncCompleted;
                    project.LastSynced = stored.LastSynced;
                }
                _connection.InsertOrReplace(project);
            }
        }

        /// <summary>
        /// Saves the site spec revisions of the projects from the server.
        /// </summary>
        public void SaveProjectVersions(List<SM_SS_SiteSpec> projectVersions)
        {
            foreach (SM_SS_SiteSpec projectVersion in projectVersions)
            {
                _connection.InsertOrReplace(projectVersion);
            }
        }

        /// <summary>
        /// Saves the system position codes from the server, one row per reference code.
        /// </summary>
        public void saveSystemPositionsCodes(List<SM_SYS_SystemPositionsCodes> systemPositionsCodes)
        {
            _connection.RunInTransaction(() =>
            {
                foreach (SM_SYS_SystemPositionsCodes code in systemPositionsCodes)
                {
                    _connection.Execute("DELETE FROM SM_SYS_SystemPositionsCodes WHERE ReferenceCodeId = ?", code.ReferenceCodeId);
                    _connection.Insert(code);
                }
            });
        }

        /// <summary>
        /// Saves the project's hull map zones from the server, one row per hull map and zone.
        /// </summary>
        public void SaveHullMap(List<SM_IR_HullMapImages> hullMaps, long projectId, IUpdateScreen updateScreen, bool? isHullDivisionAvailable)
        {
            try
            {
                foreach (SM_IR_HullMapImages hullMap in hullMaps)
                {
                    SM_IR_HullMapImages stored = _connection.Table<SM_IR_HullMapImages>().Where(x => x.ProjectId == projectId && x.HullMapId == hullMap.HullMapId && x.ZoneId == hullMap.ZoneId).FirstOrDefault();
                    if (stored == null)
                    {
                        _connection.Insert(hullMap);
                    }
                    else
                    {
                        hullMap.Id = stored.Id;
                        _connection.Update(hullMap);
                    }
                }
            }
            catch (Exception ex)
            {
                TraceErrorLog(ex, projectId, "", IncompleteSyncStatus.SyncError);
                throw new Exception(string.Format(ResourceConstants.SYNC_ERROR_MESSAGE_DURING, ResourceConstants.Sitespec));
            }
        }

        /// <summary>
        /// Saves the project's vessel schedule from the server and returns the row now stored.
        /// </summary>
        public SM_CDI_ProjectVesselSchedule SaveProjectVesselDetails(SM_CDI_ProjectVesselSchedule vesselSchedule, long projectId, IUpdateScreen updateScreen, DateTime lastSyncDateTime)
        {
            try
            {
                vesselSchedule.ProjectId = projectId;
                _connection.InsertOrReplace(vesselSchedule);
                return _connection.Table<SM_CDI_ProjectVesselSchedule>().Where(x => x.ProjectVesselScheduleId == vesselSchedule.ProjectVesselScheduleId).FirstOrDefault();
            }
            catch (Exception ex)
            {
                TraceErrorLog(ex, projectId, "", IncompleteSyncStatus.SyncError, null, "", "");
                throw new Exception(string.Format(ResourceConstants.SYNC_ERROR_MESSAGE_DURING, "CDI"));
            }
        }

        /// <summary>
        /// Saves the project's tanks from the server, one row per LLV image and tank number.
        /// </summary>
        public void saveLLVTankData(List<SM_TankData_LLV> tanks, long projectId)
        {
            try
            {
                foreach (SM_TankData_LLV tank in tanks)
                {
                    tank.ProjectId = projectId;
                    SM_TankData_LLV stored = _connection.Table<SM_TankData_LLV>().Where(x => x.ProjectId == projectId && x.LLVImageId == tank.LLVImageId && x.No == tank.No).FirstOrDefault();
                    if (stored == null)
                    {
                        _connection.Insert(tank);
                    }
                    else
                    {
                        tank.Id = stored.Id;
                        _connection.Update(tank);
                    }
                }
            }
            catch (Exception ex)
            {
                TraceErrorLog(ex, projectId, "", IncompleteSyncStatus.SyncError);
                throw new Exception(string.Format(ResourceConstants.SYNC_ERROR_MESSAGE_DURING, ResourceConstants.Sitespec));
            }
        }

        /// <summary>
        /// Saves the LLV images of the project's tanks from the server.
        /// </summary>
        public void saveLLVTankDataImages(List<SM_TankData_LLVImages> tankImages, long projectId)
        {
            try
            {
                foreach (SM_TankData_LLVImages tankImage in tankImages)
                {
                    _connection.InsertOrReplace(tankImage);
                }
            }
            catch (Exception ex)
            {
                TraceErrorLog(ex, projectId, "", IncompleteSyncStatus.SyncError);
                throw new Exception(string.Format(ResourceConstants.SYNC_ERROR_MESSAGE_DURING, ResourceConstants.Sitespec));
            }
        }
    }
}
