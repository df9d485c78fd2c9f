/*
 * Stores and reads project-related rows in the local SQLite database: hull map positions and
 * images, index projects, user details, project members, companies and task type codes. Most save
 * methods look up an existing row by a key, then insert when none is found and update otherwise.
 * SaveIndexProjects drives the project list sync: it carries local sync state across server
 * refreshes, saves each project through SaveUpdateIndexProjects, clears local data for projects
 * that are no longer open, and shows a dialog when the currently selected project has closed.
 * GetIndexProjects reads back the open projects of the stored user in display order.
 */
using AutoMapper;
using Sitemaster.Constants;
using Sitemaster.Controllers;
using Sitemaster.Models;
using Sitemaster.Models.DBModels;
using Sitemaster.Interfaces;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using Plugin.Connectivity;
using Newtonsoft.Json;
using System.Threading.Tasks;
using System.Net.Http;
using System.Net.Http.Headers;

namespace Sitemaster.DataBase
{
    public partial class DBHelper
    {
        /// <summary>
        /// Upserts positions one at a time, treating a row as existing when both IrSysPosId and
        /// NonSpecCcsPosition match. An exception ends the loop without reaching the caller, and
        /// rows saved before it stay saved.
        /// </summary>
        internal void SaveHullMapPositions(List<SM_SS_SystemPositions> resultSystem)
        {
            try
            {

                foreach (var systemPos in resultSystem)
                {
                    // A count of 0 inserts the position; any other count updates it.
                    var systemtobe = _connection.Table<SM_SS_SystemPositions>().Where(x => x.IrSysPosId == systemPos.IrSysPosId && x.NonSpecCcsPosition == systemPos.NonSpecCcsPosition).Count();
                    if (systemtobe == 0)
                    {
                        _connection.Insert(systemPos);
                    }
                    else
                    {
                        _connection.Update(systemPos);
                    }
                }
            }
            catch (Exception ex)
            {


            }
        }
        /// <summary>
        /// Returns every stored position for the project, with no division filter, unlike
        /// GetSystemHull.
        /// </summary>
        public List<SM_SS_SystemPositions> GetHullMaps(long projectID)
        {
            return _connection.Table<SM_SS_SystemPositions>().Where(x => x.ProjectId == projectID).ToList();
        }
        public List<SM_IR_HullMapImages> GetSystemHull(long projectID)
        {
            // HullDivNum is a shared field, so the division number read here stays set for other
            // members of this partial class after the call. Images are matched on both project and
            // that division.
            HullDivNum = IRCommonDL.GetHullDivisionNum();
            var result = _connection.Table<SM_IR_HullMapImages>().Where(x => x.ProjectId == projectID && x.HullDivisionNo == HullDivNum).ToList();

            return result;
        }
        /// <summary>
        /// Returns false only when ProjectId is non-zero and that project arrives with a status
        /// other than open. For example, with ProjectId 7 and project 7 arriving as "Closed", its
        /// local data is deleted, the dialog is shown and the result is false.
        /// </summary>
        public bool SaveIndexProjects(List<SM_Mob_IndexProjects> objProjects, long ProjectId, IUpdateScreen updateScreen)
        {
            try
            {
                bool IsProjectCurrent = true;
                foreach (var sM_Mob_IndexProjects in objProjects)
                {
                    // Server records carry no local sync state. LastSynced and both completion
                    // flags are therefore copied from the stored row so the save does not reset
                    // them.
                    var projects = _connection.Table<SM_Mob_IndexProjects>().Where(x => x.ProjectId == sM_Mob_IndexProjects.ProjectId).FirstOrDefault();
                    if (projects != null)
                    {
                        sM_Mob_IndexProjects.LastSynced = projects.LastSynced;
                        sM_Mob_IndexProjects.IsFirstSyncCompleted = projects.IsFirstSyncCompleted;
                        sM_Mob_IndexProjects.IsSyncCompleted = projects.IsSyncCompleted;
                    }
                    SaveUpdateIndexProjects(sM_Mob_IndexProjects);
                    // The comparison is case-insensitive because both sides are upper-cased. Any
                    // other status, such as "Closed" or "Cancelled", removes the project's local
                    // data.
                    if (sM_Mob_IndexProjects.Status.ToUpper() != "Open".ToUpper())
                    {
                        // DeleteFileData contains no await, so its deletions finish before the
                        // call returns, even though the returned task is not awaited.
                        DeleteFileData(sM_Mob_IndexProjects.ProjectId);
                        if (sM_Mob_IndexProjects.ProjectId == ProjectId)
                        {
                            IsProjectCurrent = false;
                        }
                    }
                }
                // With ProjectId 0, no project is checked and the method returns true.
                if (ProjectId != 0)
                {
                    if (IsProjectCurrent == false)
                    {
                        var matchproject = objProjects.Where(x => x.ProjectId == ProjectId).FirstOrDefault();
                        // The dialog text is built by placing the project's status into the
                        // ClosedCancelled resource format.
                        var updatedProjectStatus = string.Format(ResourceConstants.ClosedCancelled, matchproject.Status);
                        updateScreen.ShowDialog(IncompleteSyncLogController.SetSyncPopupDetails(updatedProjectStatus, "", "", false, false,
                        false, false, false, null, false));
                    }
                    return IsProjectCurrent;
                }
                else
                {
                    return true;
                }


            }
            catch (Exception ex)
            {

                // Errors are logged against the first project's id and then replaced by a generic
                // sync error that names the Index stage.
                TraceErrorLog(ex, objProjects.FirstOrDefault().ProjectId);
                throw new Exception(string.Format(ResourceConstants.SYNC_ERROR_MESSAGE_DURING, ResourceConstants.Index));
            }

        }
        /// <summary>
        /// Clears Role on every stored project and saves each one. With an empty Role,
        /// SaveUpdateIndexProjects sets EmployeeId to 0 on rows tied to another employee, which
        /// keeps them out of GetIndexProjects.
        /// </summary>
        private void CheckRoleStatus()
        {
            var projects = _connection.Table<SM_Mob_IndexProjects>().ToList();
            foreach (var project in projects)
            {
                project.Role = "";
                SaveUpdateIndexProjects(project);
            }
        }
        /// <summary>
        /// A new project is inserted as not yet synced and owned by the current user. An existing
        /// one is updated and its reminders are refreshed.
        /// </summary>
        public void SaveUpdateIndexProjects(SM_Mob_IndexProjects objProject)
        {
            try
            {
                var projects = _connection.Table<SM_Mob_IndexProjects>().Where(x => x.ProjectId == objProject.ProjectId).FirstOrDefault();
                if (projects == null)
                {
                    objProject.IsSyncCompleted = false;
                    objProject.IsFirstSyncCompleted = false;
                    objProject.EmployeeId = GetUserDetails().EmployeeId;
                    _connection.Insert(objProject);
                }
                else
                {

                    var currentEmployeeId = GetUserDetails().EmployeeId;
                    // A project with no role whose stored row belongs to a different employee is
                    // given EmployeeId 0; otherwise the current user claims it. For example, with
                    // stored EmployeeId 5, current user 9 and Role "", the result is 0; with Role
                    // "Inspector" it is 9.
                    if (string.IsNullOrWhiteSpace(objProject.Role) && projects.EmployeeId != currentEmployeeId)
                    {
                        objProject.EmployeeId = 0;

                    }
                    else
                    {
                        objProject.EmployeeId = currentEmployeeId;
                    }

                    _connection.Update(objProject);
                    // Reminders are refreshed only on this update path, not after an insert.
                    new ReminderDL().UpdateReminders(objProject.ProjectId, true);
                }
            }
            catch (Exception ex)
            {

            }
        }
        /// <summary>
        /// Deletes each category of locally stored data for one project through CommonDL, in the
        /// listed order, and then reports true.
        /// </summary>
        private async static Task<bool> DeleteFileData(long projectId)
        {
            CommonDL.DeleteLogs(projectId);
            CommonDL.DeleteMiscData(projectId);
            CommonDL.DeleteIRData(projectId);
            CommonDL.DeleteMediaFolderData(projectId);
            CommonDL.DeleteMasterData(projectId);
            CommonDL.DeleteCDIData(projectId);
            CommonDL.DeletePropertyMaps(projectId);
            CommonDL.DeleteMobileData(projectId);
            return true;
        }
        /// <summary>
        /// Copies only the three sync fields onto the stored row, so all other columns keep their
        /// stored values. When no row matches, the first assignment throws and the catch ends the
        /// call without saving.
        /// </summary>
        public void UpdateSyncData(SM_Mob_IndexProjects objProject)
        {
            try
            {
                var projects = _connection.Table<SM_Mob_IndexProjects>().Where(x => x.ProjectId == objProject.ProjectId).FirstOrDefault();
                projects.LastSynced = objProject.LastSynced;
                projects.IsSyncCompleted = objProject.IsSyncCompleted;
                projects.IsFirstSyncCompleted = objProject.IsFirstSyncCompleted;
                _connection.Update(projects);
                new ReminderDL().UpdateReminders(objProject.ProjectId, true);
            }
            catch (Exception ex)
            {

            }
        }
        /// <summary>
        /// DeleteUserDeatails runs before the lookup, and the count then chooses between insert and
        /// update. Errors are logged with project id 0.
        /// </summary>
        public bool SaveUserDetails(SM_Mob_UserDetails obj)
        {
            try
            {
                DeleteUserDeatails();
                var empId = obj.EmployeeId;
                var userCount = _connection.Table<SM_Mob_UserDetails>().Where(x => x.EmployeeId == empId).Count();
                if (userCount == 0)
                {
                    _connection.Insert(obj);
                    // The first terms-of-use row is linked to the employee only when the user row
                    // is newly inserted.
                    var termizOfUseDB = _connection.Table<SM_Mob_TermsOfUse>().FirstOrDefault();
                    if (termizOfUseDB != null)
                    {
                        termizOfUseDB.UserId = obj.EmployeeId;
                        _connection.Update(termizOfUseDB);
                    }
                }
                else
                {
                    _connection.Update(obj);
                }
                return true;
            }
            catch (Exception ex)
            {
                TraceErrorLog(ex, 0);
                throw new Exception(string.Format(ResourceConstants.SYNC_ERROR_MESSAGE_DURING, "Index"));
            }
        }

        /// <summary>
        /// Members are matched by PersonId alone. Names are trimmed on both paths, and null names
        /// stay null.
        /// </summary>
        public bool Save_ProjectMembers(List<SM_Mob_ProjectMembers> objProjectMembers)
        {
            try
            {
                foreach (SM_Mob_ProjectMembers objProjectMember in objProjectMembers)
                {
                    var projectMember = _connection.Table<SM_Mob_ProjectMembers>().Where(x => x.PersonId == objProjectMember.PersonId).Count();
                    if (projectMember == 0)
                    {
                        objProjectMember.Name = objProjectMember.Name != null ? objProjectMember.Name.Trim() : null;
                        _connection.Insert(objProjectMember);
                    }
                    else
                    {
                        objProjectMember.Name = objProjectMember.Name != null ? objProjectMember.Name.Trim() : null;
                        _connection.Update(objProjectMember);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                TraceErrorLog(ex, objProjectMembers.FirstOrDefault().ProjectId);
                throw new Exception(string.Format(ResourceConstants.SYNC_ERROR_MESSAGE_DURING, "Sitespec"));
            }
        }
        /// <summary>
        /// Companies are matched by CompanyId; ProjectId is used only for error logging.
        /// </summary>
        public bool Save_ProjectCompanyDetails(List<SM_CompanyMaster> objProjectMembers, long ProjectId)
        {
            try
            {
                foreach (SM_CompanyMaster objProjectMember in objProjectMembers)
                {
                    var projectMember = _connection.Table<SM_CompanyMaster>().Where(x => x.CompanyId == objProjectMember.CompanyId).Count();
                    if (projectMember == 0)
                    {
                        _connection.Insert(objProjectMember);
                    }
                    else
                    {
                        _connection.Update(objProjectMember);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                TraceErrorLog(ex, ProjectId);
                throw new Exception(string.Format(ResourceConstants.SYNC_ERROR_MESSAGE_DURING, "Sitespec"));
            }
        }
        public void SaveTaskTypeCodes(List<SM_IR_TaskTypeCodes> taskTypeCodes)
        {
            // The whole batch is inserted when the table holds no rows at all; otherwise each code
            // is inserted or replaced by its key.
            var taskTypeCodescount = _connection.Table<SM_IR_TaskTypeCodes>().Count();
            foreach (var taskTypeCode in taskTypeCodes)
            {
                // Every incoming code is marked as not needing a resync before it is stored,
                // whichever path saves it.
                taskTypeCode.IsResyncRequired = false;
            }

            if (taskTypeCodescount == 0)
            {
                // Only an empty table takes the single bulk insert.
                _connection.InsertAll(taskTypeCodes);
            }
            else
            {
                foreach (var taskTypeCode in taskTypeCodes)
                {
                    _connection.InsertOrReplace(taskTypeCode);
                }
            }
        }
        /// <summary>
        /// Returns an empty list when there is no user row. Otherwise projects are sorted by
        /// RoleSortSequence ascending, then IsSynced with false first, then the most recent
        /// LastSynced first.
        /// </summary>
        public List<SM_Mob_IndexProjects> GetIndexProjects()
        {

            var result = new List<IndexProjectsBO>();
            var indexProjects = new List<SM_Mob_IndexProjects>();
            var sM_Mob_UserDetails = _connection.Table<SM_Mob_UserDetails>().FirstOrDefault();
            if (sM_Mob_UserDetails != null)
            {
                // Projects are mapped to IndexProjectsBO so they can be ordered by its fields. A
                // user whose EmployeeId is 0 gets no rows, so projects cleared to EmployeeId 0
                // never appear.
                result = Mapper.Map<List<SM_Mob_IndexProjects>, List<IndexProjectsBO>>(_connection.Table<SM_Mob_IndexProjects>().Where(x => x.Status.ToUpper() == "Open".ToUpper() && x.EmployeeId == sM_Mob_UserDetails.EmployeeId && sM_Mob_UserDetails.EmployeeId != 0).ToList()).OrderBy(f => f.RoleSortSequence).ThenBy(y => y.IsSynced).ThenByDescending(a => a.LastSynced).ToList();
                foreach (var res in result)
                {
                    // Fresh entities are built from the sorted results with only eight fields
                    // copied, so every other property keeps its default value.
                    var indexProject = new SM_Mob_IndexProjects();
                    indexProject.ProjectId = res.ProjectId;
                    indexProject.ProjectName = res.ProjectName;
                    indexProject.Status = res.Status;
                    indexProject.Role = res.Role;
                    indexProject.LastSynced = res.LastSynced;
                    indexProject.TSStartActualDate = res.TSStartActualDate;
                    indexProject.IsSyncCompleted = res.IsSyncCompleted;
                    indexProject.IsFirstSyncCompleted = res.IsFirstSyncCompleted;
                    indexProjects.Add(indexProject);
                }
            }
            return indexProjects;
        }
    }
}
