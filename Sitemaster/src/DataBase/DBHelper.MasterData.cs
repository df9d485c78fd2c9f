/*
 * Reads and writes locally stored master data through the shared SQLite connection `_connection`.
 * Lookups build project views: a project record gets an extra CDI role when its CDI project flags
 * say so, and member lists come from member rows, assignment specs and role reference codes from
 * `RCDL`. Save methods store lists from sync in one of two ways. Either they bulk insert into an
 * empty table and otherwise update and then insert-or-ignore, or they check each row for existence
 * and insert or update it. Most save methods swallow failures, while `SaveMDProductData` logs the
 * error and rethrows it as a sync error. `SyncTaskTypeCodeMinor` and
 * `SaveTaskTypeCodesMinorSystems` share the `IsResyncRequired` flag: saving clears it, and the
 * check reports whether a resync is needed.
 */
#region "Namespaces"
using System;
using System.Collections.Generic;
using System.Linq;
using Plugin.Connectivity;
using Sitemaster.Constants;
using Sitemaster.Models;
using Sitemaster.Models.DBModels;
using SQLite;
#endregion

namespace Sitemaster.DataBase
{
    public partial class DBHelper
    {
        /// <summary>
        /// Returns null when id is zero or negative or no index project matches. The role change is
        /// made on the returned object only and is not written back here.
        /// </summary>
        public SM_Mob_IndexProjects GetIndexProject(long id)
        {
            if (id > 0)
            {
                var project = _connection.Table<SM_Mob_IndexProjects>().Where(x => x.ProjectId == id).ToList().FirstOrDefault();
                if (project == null) return null;
                // Only the first non-deleted CDI project row is read. The comparisons with true
                // below treat a missing row as neither HPS nor HSS, so the role is left unchanged.
                var isHPS = _connection.Table<SM_CDI_Project>().Where(a => a.ProjectId == id && a.IsDeleted == false).ToList().Select(a => a.HPS).FirstOrDefault();
                var isHSS = _connection.Table<SM_CDI_Project>().Where(a => a.ProjectId == id && a.IsDeleted == false).ToList().Select(a => a.HSS).FirstOrDefault();

                if (isHPS == true || isHSS == true)
                {
                    if (string.IsNullOrWhiteSpace(project.Role))
                    {
                        project.Role = ResourceConstants.CDIPM;
                    }
                    else if (project.Role.Contains("LCA"))
                    {
                        // The check is case-sensitive, and every occurrence of "LCA" is replaced.
                        // For example, "LCA, Viewer" becomes CDIPM followed by ", Viewer", while
                        // "Viewer" becomes "Viewer, " followed by CDIPM.
                        project.Role = project.Role.Replace("LCA", ResourceConstants.CDIPM);
                    }
                    else
                    {
                        project.Role += ", " + ResourceConstants.CDIPM;
                    }
                }
                return project;
            }
            return null;
        }
        /// <summary>
        /// Gets the project members.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns></returns>
        public List<SM_Mob_ProjectMembers> GetProjectMembers(long id)
        {
            // Only rows without a name are filtered out; members lacking an employee or person id
            // are still returned.
            return _connection.Table<SM_Mob_ProjectMembers>().Where(x => x.ProjectId == id && x.Name != null).ToList();
        }

        /// <summary>
        /// Builds the list in two passes. The first pass takes members named by assigned TS spec
        /// rows, and the second adds members whose role is one of the role reference codes and who
        /// were not already added.
        /// </summary>
        public List<SM_Mob_ProjectMembers> GetProjectMembersList(long ProjectId)
        {
            var members = _connection.Table<SM_Mob_ProjectMembers>().Where(a => a.ProjectId == ProjectId && a.Name != null && a.EmployeeId != null && a.PersonId != 0).ToList();
            var caList = _connection.Table<SM_CDI_ProjectTSSpecs>().Where(x => x.ProjectId == ProjectId && x.IsAssign == true).ToList();
            var tsmRoles = RCDL.GetTSMRolesByRefCodes();

            List<SM_Mob_ProjectMembers> projMembers = new List<SM_Mob_ProjectMembers>();

            foreach (var CAEntry in caList)
            {
                var users = members.Where(a => a.PersonId == CAEntry.CARole).ToList();
                if (users != null)
                {
                    foreach (var user in users)
                    {
                        // The members are the same objects as in `members`, so setting
                        // `PersonRoleId` here also changes what the role filter in the second pass
                        // sees.
                        user.PersonRoleId = CAEntry.CARole;
                        projMembers.Add(user);
                    }
                }
            }

            var roles = RCDL.GetReferenceCodeByRole();
            var tempUsers = members.Where(a => roles.Any(b => b.ReferenceCodeId == a.PersonRoleId)).ToList();
            foreach (var user in tempUsers)
            {
                // Members count as duplicates when both EmployeeId and Name match an entry already
                // in the list.
                if (projMembers.Where(x => x.EmployeeId == user.EmployeeId && x.Name == user.Name).Count() == 0)
                    projMembers.Add(user);
            }

            return projMembers;
        }

        /// <summary>
        /// Saves the task type codes minor systems.
        /// </summary>
        /// <param name="taskTypeCodeMinor">The task type code minor.</param>
        public void SaveTaskTypeCodesMinorSystems(List<SM_IR_TaskTypeCodes_MinorSystems> taskTypeCodeMinor)
        {
            try
            {
                foreach (var ttMinor in taskTypeCodeMinor)
                {
                    // Clearing the flag before saving marks the row as synced, so
                    // `SyncTaskTypeCodeMinor` stops reporting it.
                    ttMinor.IsResyncRequired = false;
                    // There is no transaction and failures are swallowed, so rows saved before a
                    // failing item stay saved and the rest are dropped.
                    if (_connection.Table<SM_IR_TaskTypeCodes_MinorSystems>().Where(x => x.TaskTypeCodesId == ttMinor.TaskTypeCodesId).Count() == 0)
                    {
                        _connection.Insert(ttMinor);
                    }
                    else
                    {
                        _connection.Update(ttMinor);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Task the type code minot sync.
        /// </summary>
        /// <returns></returns>
        public bool SyncTaskTypeCodeMinor()
        {
            // Returns true when the table is empty or any row is flagged for resync. For example,
            // 10 rows with none flagged gives false, and 0 rows gives true.
            if (_connection.Table<SM_IR_TaskTypeCodes_MinorSystems>().Count() > 0 && _connection.Table<SM_IR_TaskTypeCodes_MinorSystems>().Where(x => x.IsResyncRequired == true).Count() > 0)
            {
                return true;
            }
            else
            {
                //When table is empty
                if (_connection.Table<SM_IR_TaskTypeCodes_MinorSystems>().Count() == 0)
                    return true;

                return false;
            }

        }

        /// <summary>
        /// Saves the reference codes.
        /// </summary>
        /// <param name="obj">The object.</param>
        public void SaveReferenceCodes(List<SM_SYS_ReferenceCodes> obj)
        {
            // The stored row count decides between a plain bulk insert and update-then-insert.
            int rows = _connection.Table<SM_SYS_ReferenceCodes>().Count();
            if (rows == 0)
            {
                _connection.InsertAll(obj, runInTransaction: true);
            }
            else
            {
                _connection.UpdateAll(obj, runInTransaction: true);
                // UpdateAll matches on primary key, so incoming rows not yet stored change nothing
                // there. When the list outnumbers the stored rows, rows whose key is already
                // stored are skipped and the rest are inserted. For example, 100 stored and 105
                // incoming inserts just the 5 not yet stored.
                if (obj.Count > rows)
                {
                    _connection.InsertAll(obj, "OR IGNORE", runInTransaction: true);
                }
            }
        }

        /// <summary>
        /// Follows the same count rule as reference codes, except that any failure is swallowed and
        /// leaves the table partly saved.
        /// </summary>
        public void SaveCompetitorData(List<SM_INT_Competitor> obj)
        {
            try
            {
                int rows = _connection.Table<SM_INT_Competitor>().Count();

                if (rows == 0)
                {
                    _connection.InsertAll(obj, runInTransaction: true);
                }
                else
                {
                    _connection.UpdateAll(obj, runInTransaction: true);
                    if (obj.Count > rows)
                    {
                        _connection.InsertAll(obj, "OR IGNORE", runInTransaction: true);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        public void SaveCompetitorNameData(List<SM_INT_CompetitorName> obj)
        {
            try
            {
                int rows = _connection.Table<SM_INT_CompetitorName>().Count();
                if (rows == 0)
                {
                    _connection.InsertAll(obj, runInTransaction: true);
                }
                else
                {
                    // The table has no primary key, so each incoming name replaces the stored
                    // rows with its id, and a name not stored yet is inserted.
                    foreach (var name in obj)
                    {
                        // Each delete and insert runs as its own statement with no wrapping
                        // transaction.
                        _connection.Table<SM_INT_CompetitorName>().Delete(x => x.CompetitorNameid == name.CompetitorNameid);
                        _connection.Insert(name);
                    }
                }
            }
            catch (Exception)
            {
            }
        }


        public void SaveCascadingData(List<SM_SYS_SDMScheme> obj)
        {
            // Unlike reference codes, the insert-or-ignore here runs whatever the counts are, and
            // failures reach the caller.
            if (_connection.Table<SM_SYS_SDMScheme>().Count() == 0)
            {
                _connection.InsertAll(obj, runInTransaction: true);
            }
            else
            {
                // Stored schemes are updated; schemes not yet stored are then inserted, and those
                // already stored are skipped.
                _connection.UpdateAll(obj, runInTransaction: true);
                _connection.InsertAll(obj, "OR IGNORE", runInTransaction: true);
            }
        }

        public void SaveMDProductData(List<SM_MD_Products> objProducts)
        {
            try
            {
                // Existence is checked against a snapshot loaded once before the loop, not by a
                // query per row.
                var existingProducts = _connection.Table<SM_MD_Products>().ToList();
                foreach (var obj in objProducts)
                {
                    if (existingProducts.Where(z => z.ProductId == obj.ProductId).Count() == 0)
                    {
                        _connection.Insert(obj);
                    }
                    else
                    {
                        _connection.Update(obj);
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is logged with project id 0 and an empty string. The caller then
                // receives only the formatted sync error message for the system data module.
                TraceErrorLog(ex, 0L, "", IncompleteSyncStatus.OtherError);
                throw new Exception(String.Format(ResourceConstants.SYNC_ERROR_MESSAGE_DURING, ResourceConstants.MODULE_SYSTEMDATA));
            }
        }

        public void SaveMDProductThinnerData(List<SM_MD_ProductThinner> objProductThinner)
        {
            try
            {
                var existingProductsThinner = _connection.Table<SM_MD_ProductThinner>().ToList();
                foreach (var obj in objProductThinner)
                {
                    // A row counts as existing only when both ProductId and Id match. Failures are
                    // swallowed silently.
                    if (existingProductsThinner.Where(z => z.ProductId == obj.ProductId && z.Id == obj.Id).Count() == 0)
                    {
                        _connection.Insert(obj);
                    }
                    else
                    {
                        _connection.Update(obj);
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Returns every stored reference code with no filter.
        /// </summary>
        public List<SM_SYS_ReferenceCodes> GetReferenceCodes()
        {
            return _connection.Table<SM_SYS_ReferenceCodes>().ToList();
        }
    }
}
