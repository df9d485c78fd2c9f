/*
 * Reads and writes local SQLite records through the shared _connection for vessel data, recent
 * edits, project members and names, task-type codes, product immersion temperatures and
 * terms-of-use acceptance. The sync checks work as a pair: UpdateResyncTables sets
 * IsResyncRequired on every task-type row, and SyncTaskType then reports that a task-type sync is
 * needed. The terms-of-use methods share one table: SaveTermsOfUse writes the acceptance row,
 * CheckIfTermsOfUseAccepted reads it, and DeleteAcceptance clears it. Failures are handled in
 * different ways: some methods log through TraceErrorLog and throw a new exception with a
 * formatted message, one returns false, and some log or discard the error and go on.
 */
using System;
using SQLite;
using System.Collections.Generic;
using Sitemaster.Constants;
using System.Linq;
using AutoMapper;
using Sitemaster.Models.DBModels;
using Sitemaster.Models.BusinessModel;
using Plugin.DeviceInfo;
using Plugin.Connectivity;
using SQLiteNetExtensions.Extensions;
using Sitemaster.Models;
using SQLitePCL;
using Sitemaster;

namespace Sitemaster.DataBase
{
    public partial class DBHelper
    {
        /// <summary>
        /// Returns the first vessel row for the project with Sync 0 that is not deleted and whose
        /// isWebSync is false or null, or null when none matches; lastSyncDate plays no part in the
        /// query.
        /// </summary>
        public SM_CDI_ProjectVessel GetVesselData(long projectId, DateTime lastSyncDate)
        {
            try
            {
                return _connection.Table<SM_CDI_ProjectVessel>().Where(x => x.ProjectId == projectId && x.Sync == 0 && x.IsDeleted == false && x.isWebSync != true).FirstOrDefault();

            }
            catch (Exception ex)
            {
                // The error is logged as a sync error for this project, and the caller then gets a
                // new exception whose message names the CDI module instead of the original one.
                TraceErrorLog(ex, projectId, "", IncompleteSyncStatus.SyncError);
                throw new Exception(String.Format(ResourceConstants.SYNC_ERROR_MESSAGE_DURING, "CDI"));
            }

        }
        public void UpdatePDPPDF(List<SM_MISC_PDPMaster> obj)
        {
            try
            {
                foreach (var data in obj)
                {
                    // Each incoming item is matched by PDPMasterId, and only its PDPByeContent is
                    // copied onto the stored row, so the row's other columns keep their stored
                    // values.
                    var record = _connection.Table<SM_MISC_PDPMaster>().Where(x => x.PDPMasterId == data.PDPMasterId).FirstOrDefault();
                    record.PDPByeContent = data.PDPByeContent;
                    _connection.Update(record);
                }
            }
            catch (Exception ex)
            { }
        }
        /// <summary>
        /// For recernt edit
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public bool SaveRecentEdits(SM_SYS_RecentEdits obj)
        {
            try
            {
                // Picks update or insert by whether any "Core Docking Info Live" edit row exists;
                // the update itself targets obj's primary key and inserts when no row matches.
                var record = _connection.Table<SM_SYS_RecentEdits>().Where(x => x.ScreenName.Contains("Core Docking Info Live")).FirstOrDefault();
                if (record != null)
                {
                    if (_connection.Update(obj) == 0)
                    {
                        _connection.Insert(obj);
                    }
                }
                else
                {
                    _connection.Insert(obj);
                }
                // True means the insert or update ran without an exception, and false means one
                // was thrown.
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }


        public SM_Mob_ProjectMembers GetCurrentUserDetails(long projectId)
        {
            var employeeId = GetUserDetails().EmployeeId;
             // Looks for the current user, found by EmployeeId from GetUserDetails, among this
             // project's members, and returns null when they are not a member.
             var projectMember = _connection.Table<SM_Mob_ProjectMembers>().Where( x => x.EmployeeId == employeeId && x.ProjectId == projectId).FirstOrDefault();
            if (projectMember != null)
            {
                return projectMember;
            }
            return null;
        }

        public SM_IR_TaskTypeCodes_MinorSystems GetSecSysTaskType(long? ReferenceCodeId)
        {
            // A missing or zero reference code returns null without a query.
            if ( !ReferenceCodeId.HasValue || ReferenceCodeId == 0)
            {
                return null;
            }

            // ElementAt(0) throws when no row has this ReferenceCodeId, so callers get an
            // exception rather than null in that case.
            return _connection.Table<SM_IR_TaskTypeCodes_MinorSystems>().Where(x => x.ReferenceCodeId == ReferenceCodeId).ToList().ElementAt(0);
        }

        public static IndexProjectsBO GetProjectDetails(long id)
        {
            if (id > 0)
            {
                // Maps the stored project row to the business object with AutoMapper; an id that
                // matches no row throws from ElementAt(0), while an id of 0 or less returns null.
                return Mapper.Map<SM_Mob_IndexProjects, IndexProjectsBO>(_connection.Table<SM_Mob_IndexProjects>().Where(x => x.ProjectId == id).ToList().ElementAt(0));
            }
            return null;
        }

        public long? GetAttendeeEmployeeId(long projectId, long? tsSpecId)
        {
            // Gives 0, not null, when either id is missing or zero, so callers see the same value
            // as when no member matches.
            if ((projectId == 0) || !tsSpecId.HasValue || (tsSpecId == 0))
            {
                return 0;
            }

            // tsSpecId is compared with each member's PersonId, and the match's EmployeeId is
            // returned; for example, a member with PersonId 7 and EmployeeId 42 gives 42 for
            // tsSpecId 7.
            var  projectMembers = GetDBHelper().GetProjectMembers(projectId)
                                    .Where(x => x.PersonId == tsSpecId).FirstOrDefault();

            if (projectMembers != null)
            {
                return projectMembers.EmployeeId;
            }
            return 0;
        }
        /// <summary>
        ///  Get Recent Edit data for CDI
        /// </summary>
        /// <param name="sProjectID"></param>
        /// <returns></returns>
        public static List<WebRecentEditsBO> GetMedia_CDI_RecentEditData(long sProjectID)
        {

            var result = new List<WebRecentEditsBO>();
            // Only rows for the two screen names "Core Docking Info Live" and "Media and Records"
            // are reported.
            var recentEditInfo = _connection.Table<SM_SYS_RecentEdits>().Where(x => x.ProjectId == sProjectID && (x.ScreenName == "Core Docking Info Live" || x.ScreenName == "Media and Records")).ToList();
            if (recentEditInfo != null && recentEditInfo.Count() > 0)
            {
                foreach (var item in recentEditInfo)
                {
                    var obj = new WebRecentEditsBO();
                    obj.InspectionRecordId = 0;
                    obj.ProjectId = item.ProjectId;
                    obj.screenName = item.ScreenName;
                    obj.UpdateDate = item.LastUpdate;
                    result.Add(obj);
                }
            }
            else
            {
                // With no matching rows the list still gets one placeholder that has just
                // ProjectId and InspectionRecordId 0, leaving screenName and UpdateDate at their
                // defaults, so the result is never empty.
                var obj = new WebRecentEditsBO();
                obj.InspectionRecordId = 0;
                obj.ProjectId = sProjectID;
                result.Add(obj);
            }
            return result;
        }



        /// <summary>
        /// Function to check whether we need to sync task type data
        /// </summary>
        /// <returns></returns>
        public bool SyncTaskType()
        {
            // An empty table returns true so the first sync fills it, and a filled table returns
            // true only while any row has IsResyncRequired set; for example, 10 rows with none
            // flagged give false.
            if (_connection.Table<SM_IR_TaskTypeCodes>().Count() > 0)
            {
                if (_connection.Table<SM_IR_TaskTypeCodes>().Where(x => x.IsResyncRequired == true).Count() > 0)
                {
                    return true;
                }
                return false;
            }

            return true;
        }

        /// <summary>
        /// Function to check whether we need to sync factory master
        /// </summary>
        /// <returns></returns>
        public bool SyncFactoryMaster()
        {
            // Factory sites are fetched only while the table is empty, and no rows are ever
            // flagged for a later resync.
            if (_connection.Table<SM_FactorySitesMaster>().Count() > 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Save Product Minimum Immersion temperature
        /// </summary>
        /// <param name="objProductminImmersionTemp"></param>
        /// <returns></returns>
        public bool Save_ProductMinImmersionTemperature(List<SM_MD_ProductsImmersionTemperature> objProductminImmersionTemp)
        {
            try
            {
                foreach (var item in objProductminImmersionTemp)
                {
                    // An existing row is recognised by the combination of ProductId,
                    // isServiceImmersionFlag and Temperature; when one exists, Update writes the
                    // item by its own primary key, not by these three columns.
                    if (_connection.Table<SM_MD_ProductsImmersionTemperature>().Where(x => x.ProductId == item.ProductId && x.isServiceImmersionFlag == item.isServiceImmersionFlag && x.Temperature == item.Temperature).Count() == 0)
                    {
                        _connection.Insert(item);
                    }
                    else
                    {
                        _connection.Update(item);
                    }
                }
                return true;
            }
            catch (Exception e)
            {
                TraceErrorLog(e, 0, "", IncompleteSyncStatus.OtherError);
                // Failures are logged as OtherError, and the caller then gets an exception whose
                // message names the system-data module.
                throw new Exception(String.Format(ResourceConstants.SYNC_ERROR_MESSAGE_DURING, ResourceConstants.MODULE_SYSTEMDATA));
            }
        }




        public static List<long> GetExistingProjectIds()
        {
            return _connection.Table<SM_Mob_IndexProjects>().Select(x => x.ProjectId).ToList();
        }

        /// <summary>
        /// Flags every row in both task-type tables so that the next SyncTaskType call returns
        /// true; errors are logged and not rethrown, so a failure can leave the second table
        /// unflagged.
        /// </summary>
        public void UpdateResyncTables()
        {
            try
            {
                var lstTaskTypeCodes = _connection.Table<SM_IR_TaskTypeCodes>().ToList();
                if (lstTaskTypeCodes.Any())
                {
                    foreach (SM_IR_TaskTypeCodes item in lstTaskTypeCodes)
                    {
                        item.IsResyncRequired = true;
                    }
                    _connection.UpdateAll(lstTaskTypeCodes);
                }
                var lstMinorSystems = _connection.Table<SM_IR_TaskTypeCodes_MinorSystems>().ToList();
                if (lstMinorSystems.Any())
                {
                    foreach (SM_IR_TaskTypeCodes_MinorSystems item in lstMinorSystems)
                    {
                        item.IsResyncRequired = true;
                    }
                    _connection.UpdateAll(lstMinorSystems);
                }
            }
            catch (Exception ex)
            {
                TraceErrorLog(ex, 0, "", IncompleteSyncStatus.OtherError);
            }

        }

        public static string GetProjectName(int sProjectID)
        {
            var result = _connection.Table<SM_Mob_IndexProjects>().Where(x => x.ProjectId == sProjectID).Select(x => x.ProjectName).FirstOrDefault();
            if (result != null)
            {
                return result;
            }
            // An unknown project id gives an empty string rather than null.
            return string.Empty;
        }

        //save term and condition
        public void SaveTermsOfUse()
        {
            try
            {
                // Inserts only when the table is empty, so repeated calls keep a single acceptance
                // row with its first timestamps.
                if(_connection.Table<SM_Mob_TermsOfUse>().FirstOrDefault() == null)
                {
                    SM_Mob_TermsOfUse tnC = new SM_Mob_TermsOfUse();
                    tnC.HasAccepted = true;
                    tnC.CreatedDate = DateTime.Now;
                    tnC.UpdatedDate = DateTime.Now;
                     _connection.Insert(tnC);
                }
            }
            catch (Exception ex)
            {
                TraceErrorLog(ex, 0,"",IncompleteSyncStatus.OtherError);
            }
        }

        //Method to check whether user has accepted T&C
        public static bool CheckIfTermsOfUseAccepted()
        {
            // Only the first row is read, and an empty table counts as not accepted.
            SM_Mob_TermsOfUse termsOfUse = _connection.Table<SM_Mob_TermsOfUse>().FirstOrDefault();
            if (termsOfUse != null)
            {
                return termsOfUse.HasAccepted;
            }
            return false;
        }
        //Method to delete acceptance entry
        public void DeleteAcceptance()
        {
            // Removes every acceptance row, so CheckIfTermsOfUseAccepted returns false and a later
            // SaveTermsOfUse writes a new row.
            _connection.DeleteAll<SM_Mob_TermsOfUse>();
        }
    }
}
