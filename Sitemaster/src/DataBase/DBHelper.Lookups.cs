/*
 * Reads lookup data (reference codes, sub-phases, task types, system positions, user details and
 * free-text labels) from the local SQLite connection `_connection`, and saves free-text rows
 * received from sync. Most reads filter one table and then take the first match. Some use
 * `ElementAt(0)`, which throws on no match; others use `FirstOrDefault`, which yields null, false
 * or 0. `GetSystemPositionZoneName` uses `IRCommonDL` to classify the position before choosing
 * which table supplies the zone name.
 */
using AutoMapper;
using Sitemaster.Constants;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Models.DBModels;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Sitemaster.DataBase
{

    public partial class DBHelper
    {
        #region getting subphases values
        /// <summary>
        /// This method is used to sort the subphases
        /// </summary>
        /// <param name="referenceCode"></param>
        /// <returns></returns>
        public List<SM_SYS_ReferenceCodes> GetSubPhases(string referenceCode)
        {
            // When no live row has this code, `FirstOrDefault` on the id list yields 0, so the
            // next query returns live rows whose `ParentId` is 0.
            var parentId = _connection.Table<SM_SYS_ReferenceCodes>().Where(a => a.ReferenceCode == referenceCode && a.IsDeleted == false).Select(a => a.ReferenceCodeId).ToList().FirstOrDefault();
            // Lists the live children of that parent in `ReferenceSortOrder`, leaving out the row
            // coded "SPLDC".
            return _connection.Table<SM_SYS_ReferenceCodes>().Where(a => a.ParentId == parentId && a.IsDeleted == false && a.ReferenceCode != "SPLDC").OrderBy(a => a.ReferenceSortOrder).ToList();
        }

        /// <summary>
        /// This method is used to check the status exists or not for the sub phases
        /// </summary>
        /// <param name="phaseId"></param>
        /// <param name="subPhaseId"></param>
        /// <param name="projectId"></param>
        /// <returns></returns>
        public bool GetSubPhaseStatus(long phaseId, long subPhaseId, long projectId)
        {
            // If no live phase row matches all three ids, `FirstOrDefault` gives the default
            // status, so "no row" and "row with a false status" return the same result.
            return _connection.Table<SM_ProjectPhase>().Where(a => a.ProjectID == projectId && a.SubPhaseID == subPhaseId && a.PhaseID == phaseId && a.IsDeleted == false).Select(a => a.Status).ToList().FirstOrDefault();
        }



        /// <summary>
        /// This method is used to get the reference codes values for the passed reference category
        /// </summary>
        /// <param name="ReferenceCategory"></param>
        /// <returns></returns>

        public SM_SYS_ReferenceCodes GetReferenceCodes(string ReferenceCategory)
        {
            // Takes the first matching row; `ElementAt(0)` throws `ArgumentOutOfRangeException`
            // when the category has no rows.
            return _connection.Table<SM_SYS_ReferenceCodes>().Where(x => x.ReferenceCategory == ReferenceCategory).ToList().ElementAt(0);

        }

        public SM_SYS_ReferenceCodes GetReferenceCodeFromTable(string ReferenceCode)
        {
            // Does not filter on `IsDeleted`, so a deleted row can be returned; throws when no row
            // has the code.
            return _connection.Table<SM_SYS_ReferenceCodes>().Where(x => x.ReferenceCode == ReferenceCode).ToList().ElementAt(0);
        }

        public SM_SYS_ReferenceCodes GetReferenceCodesId(long? ReferenceCodeId)
        {
            // A null id returns null without querying; an unknown id also returns null, through
            // `FirstOrDefault`.
            if (ReferenceCodeId != null)
                return _connection.Table<SM_SYS_ReferenceCodes>().Where(x => x.ReferenceCodeId == ReferenceCodeId).ToList().FirstOrDefault();
            return null;
        }



        /// <summary>
        /// This method is used to get the task type for the passed reference code id 
        /// </summary>
        /// <param name="ReferenceCodeId"></param>
        /// <returns></returns>
        public SM_IR_TaskTypeCodes GetTaskType(long? ReferenceCodeId)
        {
            // Both null and 0 count as "no task type" and return null. Any other id must have a
            // matching row, or `ElementAt(0)` throws.
            if (ReferenceCodeId == null || ReferenceCodeId == 0)
                return null;
            else
                return _connection.Table<SM_IR_TaskTypeCodes>().Where(x => x.ReferenceCodeId == ReferenceCodeId).ToList().ElementAt(0);

        }

        /// <summary>
        /// This method is used to get the task type sequence when the task type is Surface Preparation
        /// </summary>
        /// <returns></returns>
        public long GetSurfPreparationTaskTypeSeq()
        {
            // Two-step lookup: first the id of reference code "SRPSR", then the `TaskSequence` of
            // the task type linked to that id. A missing row at either step leaves
            // `FirstOrDefault` null, and the member access throws.
            var code = _connection.Table<SM_SYS_ReferenceCodes>().Where(x => x.ReferenceCode == "SRPSR").FirstOrDefault().ReferenceCodeId;
            return _connection.Table<SM_IR_TaskTypeCodes>().Where(x => x.ReferenceCodeId == code).FirstOrDefault().TaskSequence;
        }
        #endregion


        #region Getting system position values
        public string GetSystemPositionZoneName(long? IRSysPosId, long? hullMapId)
        {
            var ZoneName = string.Empty;
            // `Convert.ToInt64` turns a null id into 0 before the secondary-system check.
            bool isSeconarySystem = IRCommonDL.CheckIfSecondarySystemsByID(Convert.ToInt64(IRSysPosId));
            // Refreshes the shared `HullDivNum` value on each call, because the hull branch below
            // filters on it.
            HullDivNum = IRCommonDL.GetHullDivisionNum();
            string SysPosName = IRCommonDL.GetSystemPositionName(IRSysPosId);
            // Secondary systems skip the hull and tank branches and fall through to the
            // system-position branch, whatever their position name. A name matching no branch
            // leaves the result as the empty string.
            if (SysPosName.Equals("Hull") && !isSeconarySystem)
            {
                ZoneName = _connection.Table<Models.SM_IR_HullMapImages>().Where(x => x.SharedHullMapId == hullMapId && x.HullDivisionNo == DBHelper.HullDivNum).ToList().ElementAt(0).AbrphotoLabel;
            }
            else if (SysPosName.Equals("Tank") && !isSeconarySystem)
            {
                // For tanks, `hullMapId` is matched against `LLVImageId`. A missing image gives a
                // null zone name, not an empty one.
                ZoneName = _connection.Table<SM_TankData_LLVImages>().Where(a => a.LLVImageId == hullMapId).Select(a => a.ZoneName).ToList().FirstOrDefault();
            }
            else if (SysPosName.Equals("Other Position") || isSeconarySystem)
            {
                // Maps the first position row for this id to `SystemPositionsBO` and uses its
                // `PositionName`; throws if the id has no row.
                ZoneName = Mapper.Map<SM_SS_SystemPositions, SystemPositionsBO>(_connection.Table<SM_SS_SystemPositions>().Where(x => x.IrSysPosId == IRSysPosId).ToList().ElementAt(0)).PositionName;
            }
            return ZoneName;
        }

        public SM_SS_SystemPositions GetSystemPositionDetails(long projectID)
        {
            // Returns the first position for the project whose `Position` is 138; throws if there
            // is none.
            return _connection.Table<SM_SS_SystemPositions>().Where(x => x.ProjectId == projectID && x.Position == (long)138).ToList().ElementAt(0);
        }
        #endregion

        #region Getting User Details

        public SM_Mob_UserDetails GetUserDetails()
        {
            // Loads every user-details row and returns only the first, or null when the table is
            // empty.
            List<SM_Mob_UserDetails> data = _connection.Table<SM_Mob_UserDetails>().ToList();
            if (data.Count() > 0)
                return data[0];
            else
                return null;
        }
        #endregion

        #region Getting FreeText Labels 

        /// <summary>
        /// This mehtod is used to get the free text values
        /// </summary>
        /// <param name="id">value of the id is Referencecodeid</param>
        /// <returns></returns>
        public SM_SYS_FreeTextCntrl GetFreeText(long id)
        {
            return _connection.Table<SM_SYS_FreeTextCntrl>().Where(x => x.ReferenceCodeId == id).FirstOrDefault();
        }



        #endregion
        public List<SM_MD_Products> GetSiteSpecProducts()
        {
            return _connection.Table<SM_MD_Products>().ToList();
        }
        public void SaveSiteSpecFreeText(List<SM_SYS_FreeTextCntrl> apiResultData, long ProjectId)
        {
            try
            {
                // Existing rows are read once, before the loop, so the insert-or-update choice for
                // each item is made against this snapshot.
                List<SM_SYS_FreeTextCntrl> freeText = _connection.Table<SM_SYS_FreeTextCntrl>().ToList();

                foreach (var item in apiResultData)
                {
                    // An item whose `ReferenceCodeId` is absent from the snapshot is inserted;
                    // otherwise the incoming item replaces the stored one through `Update`.
                    if (freeText.Where(x => x.ReferenceCodeId == item.ReferenceCodeId).Count() == 0)
                    {
                        _connection.Insert(item);
                    }
                    else
                    {
                        _connection.Update(item);
                    }
                }
            }
            catch (Exception ex)
            {
                // `ProjectId` is used only here, to log the failure with `SyncError` status. The
                // caller then receives a new exception carrying the formatted sync-error message
                // for "Sitespec", not the original exception.
                TraceErrorLog(ex, ProjectId, "", IncompleteSyncStatus.SyncError, null, "", "");
                throw new Exception(string.Format(ResourceConstants.SYNC_ERROR_MESSAGE_DURING, "Sitespec"));
            }
        }
    }
}
