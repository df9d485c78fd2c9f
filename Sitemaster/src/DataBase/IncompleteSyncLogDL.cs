/*
 * Reads and updates the mobile app's local sync-error records through the inherited _connection,
 * which queries tables by model type. Error logs are limited to the open projects of the first
 * stored user. Conflict details (inspection records, deleted names and modules) are looked up by
 * error id. Deactivation leaves DataConflict logs active, so GetLastError can still return the
 * newest of them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sitemaster.Models;
using Sitemaster.Models.DBModels;

namespace Sitemaster.DataBase
{
    public class IncompleteSyncLogDL : DBHelper
    {
        /// <summary>
        /// Get Sync incomplete records based on user login id and projects
        /// </summary>
        public List<SM_Mobile_ErrorLogs> GetSyncErrors()
        {
            // Only the first user row's EmployeeId is used. With no user row it is 0, and the
            // loggedInUserId != 0 condition then matches no projects, so an empty list is
            // returned.
            var loggedInUserId = _connection.Table<SM_Mob_UserDetails>().ToList().Select(a => a.EmployeeId).FirstOrDefault();
            // Both sides are upper-cased, so a status of "OPEN" or "open" matches.
            var projects = _connection.Table<SM_Mob_IndexProjects>().Where(x => x.Status.ToUpper() == "Open".ToUpper() && x.EmployeeId == loggedInUserId && loggedInUserId != 0).Select(x => x.ProjectId).ToList();

            List<SM_Mobile_ErrorLogs> syncErrors = new List<SM_Mobile_ErrorLogs>();
            if (projects != null && projects.Count > 0)
            {
                // Logs without a project (ProjectId 0) and inactive logs are excluded.
                syncErrors = _connection.Table<SM_Mobile_ErrorLogs>().Where(x => x.ProjectId != 0 && x.IsActive == true && projects.Contains(x.ProjectId)).ToList();
            }

            return syncErrors;
        }

        /// <summary>
        /// Get project details based on project Id's
        /// </summary>
        public List<SM_Mob_IndexProjects> GetProjectDetails(List<long> projectids)
        {
            if (projectids != null && projectids.Count > 0)
            {
                return _connection.Table<SM_Mob_IndexProjects>().Where(x => projectids.Contains(x.ProjectId)).ToList();
            }
            else
            {
                return new List<SM_Mob_IndexProjects>();
            }
        }

        /// <summary>
        /// Get IR details based on Error Id
        /// </summary>
        public List<SM_IR_InspectionRecords> GetIRDetails(long Error_Id)
        {
            // The conflict rows for the error supply the web inspection record ids, which then
            // select the inspection records. An error with no conflict rows yields an empty list.
            var conflictIds = _connection.Table<SM_Mob_ConflictRecords>().Where(x => x.Error_Id == Error_Id).Select(x => x.WebInspectionRecordId).ToList();
            return _connection.Table<SM_IR_InspectionRecords>().Where(x => conflictIds.Contains(x.InspectionRecordsID)).ToList();
        }

        /// <summary>
        /// Get Deleted IR name
        /// </summary>
        public string GetDeletedIRName(long IRId, long Error_Id)
        {
            // If several conflict rows match, the first one's DeletedIRName is returned. If none
            // matches, an empty string is returned.
            var result = _connection.Table<SM_Mob_ConflictRecords>().Where(x => x.WebInspectionRecordId == IRId && x.Error_Id == Error_Id).FirstOrDefault();
            if (result != null)
            {
                return result.DeletedIRName;
            }
            return string.Empty;
        }

        /// <summary>
        /// Get Modules details
        /// </summary>
        public List<string> GetModuleDetails(long Error_Id)
        {
            return _connection.Table<SM_Mob_ConflictModules>().Where(x => x.Error_Id == Error_Id).Select(x => x.ModuleName).ToList();
        }

        /// <summary>
        /// Get Tech Services Co Name
        /// </summary>
        public string GetTechServiceCoName(long projectId)
        {
            return _connection.Table<SM_Mob_IndexProjects>().Where(x => x.ProjectId == projectId).FirstOrDefault().TSCoNation;
        }

        /// <summary>
        /// Deactivate existing active sync error logs of a project
        /// </summary>
        public void DeleteExistingLogs(long projectId)
        {
            // DataConflict logs are left active so that GetLastError can still find them.
            var exitingLogs = _connection.Table<SM_Mobile_ErrorLogs>().Where(x => x.ProjectId == projectId && x.IsActive == true && x.status != IncompleteSyncStatus.DataConflict).ToList();
            if (exitingLogs != null && exitingLogs.Count() > 0)
            {
                // Select sets IsActive to false on each fetched object, and UpdateAll then writes
                // those objects back.
                List<SM_Mobile_ErrorLogs> updatedLogs = exitingLogs.Select(x => { x.IsActive = false; return x; }).ToList();
                _connection.UpdateAll(updatedLogs);
            }
        }

        /// <summary>
        /// Get the last error
        /// </summary>
        public SM_Mobile_ErrorLogs GetLastError(long ProjectId)
        {
            // The highest Error_Id is taken as the latest log. The result is null when the project
            // has no active DataConflict log.
            return _connection.Table<SM_Mobile_ErrorLogs>().Where(x => x.ProjectId == ProjectId && x.IsActive == true && x.status == IncompleteSyncStatus.DataConflict).OrderByDescending(x => x.Error_Id).FirstOrDefault();
        }
    }
}
