/*
 * Reads and updates positions, tanks and inspection records through the shared `_connection` table
 * API. The static lookups for area, tank name and work-step status read single values, and the
 * status lookup picks its source table from a task-type reference code. The private grouping
 * helpers clear `GroupingID` or `MultiPosGroupingID` on inspection records, and they ungroup the
 * whole set when it is small. Most methods catch exceptions and return 0 or false, or log through
 * `TraceErrorLog`, but `GetTankNameByPos` lets them propagate.
 */
using System;
using System.Collections.Generic;

using System.Linq;
using Sitemaster.Models;
using Sitemaster.Models.DBModels;

namespace Sitemaster.DataBase
{
    #region Class IRCommonDL
    public partial class IRCommonDL : DBHelper
    {
        #region Public Methods

        /// <summary>
        /// A missing row, a null area and any exception all give 0, so callers can't tell "no
        /// position" apart from "zero area".
        /// </summary>
        public static decimal GetAreaByOtherPosition(long SSISystemPositionId)
        {
            try
            {

                // Only rows with a main coating system count, so a position that has only a minor
                // system gives 0; if several rows match, the first is used.
                SM_SS_SystemPositions objSysPos = _connection.Table<SM_SS_SystemPositions>().Where(a => a.IrSysPosId == SSISystemPositionId && a.MainCoatingSystemId != null).FirstOrDefault();
                if (objSysPos != null)
                {
                    return objSysPos.SysPosEstArea ?? 0;
                }
                else
                {
                    return 0;
                }
            }
            catch (Exception)
            {
                return 0;
            }

        }

        
        /// <summary>
        /// Returns null when no tank row matches both the position and the tank number `No`.
        /// </summary>
        public static string GetTankNameByPos(long IRSysPosId, long tankId)
        {
            try
            {
                var tankNames = (from x in _connection.Table<SM_TankData_LLV>()
                         where x.irsysposid == IRSysPosId && x.No == tankId
                         select x.TankName).ToList();
                return tankNames.FirstOrDefault();

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Returns true only when the chosen status equals `WorkStepStatus.ReadOnly`; errors are
        /// swallowed and give false.
        /// </summary>
        public static bool GetWorkStepEditStatus(long projectId, long taskTypeCode, long IRSysPosId)
        {
            try
            {
                string taskTypeName = (from x in _connection.Table<SM_SYS_ReferenceCodes>()
                                       where x.ReferenceCodeId == taskTypeCode && x.IsDeleted == false
                                       select x.ReferenceCode).ToList().FirstOrDefault();
                long? status;
                // A missing or deleted reference code leaves `taskTypeName` null, which falls
                // through to the docking branch, as does any code other than AFPSR or CCSSR.
                if (taskTypeName == "AFPSR")   //AFP
                {
                    status = (from x in _connection.Table<SM_CDI_Project>()
                              where x.ProjectId == projectId && x.IsDeleted == false
                              select x.AFPReportStatus).ToList().FirstOrDefault();

                    // A null status or a missing project compares unequal, so the step counts as
                    // editable.
                    if (status == (int)WorkStepStatus.ReadOnly)
                        return true;
                    else
                        return false;
                }
                else if (taskTypeName == "CCSSR")      //MISC Coating System
                {
                    // The CCS status comes from the position's main-coating row and ignores
                    // `projectId`.
                    status = (from x in _connection.Table<SM_SS_SystemPositions>()
                              where x.IrSysPosId == IRSysPosId && x.MainCoatingSystemId != null
                              select x.CCSReportStatus).ToList().FirstOrDefault();

                    if (status == (int)WorkStepStatus.ReadOnly)
                        return true;
                    else
                        return false;

                }
                else      //Docking
                {
                    status = (from x in _connection.Table<SM_CDI_Project>()
                              where x.ProjectId == projectId && x.IsDeleted == false
                              select x.DockingReportStatus).ToList().FirstOrDefault();

                    if (status == (int)WorkStepStatus.ReadOnly)
                        return true;
                    else
                        return false;

                }


            }
            catch (Exception ex)
            {

            }
            // Reached only when the try block threw, since every branch above returns.
            return false;

        }
        #endregion

        #region Private Methods        

        #region Inspection Edit Methods        

        /// <summary>
        ///  To Remove the record from the IR based on the GroupingID
        /// </summary>
        /// <param name="GroupingId"></param>
        /// <param name="InspectionRecordId"></param>
        private void CheckAndRemoveMultizone(long GroupingId, long InspectionRecordId)
        {
            try
            {
                // A zero id means the record is not grouped, so nothing changes.
                if (GroupingId != 0)
                {
                    // Deleted records don't count toward the group size that picks the branch
                    // below.
                    List<SM_IR_InspectionRecords> objBondedInspList = _connection.Table<SM_IR_InspectionRecords>().Where(x => x.IsDeleted == false && x.GroupingID == GroupingId).ToList();

                    // With at most two live records in the group, every member is ungrouped. Two
                    // records give two cleared GroupingIDs. With three or more, only the first
                    // record matching InspectionRecordId leaves, and the rest stay grouped.
                    if (objBondedInspList != null && objBondedInspList.Count <= 2)
                    {
                        foreach (var item in objBondedInspList)
                        {
                            item.GroupingID = null;
                            // Each record is written on its own, so if an Update throws partway,
                            // the catch only logs and the records already written stay ungrouped.
                            _connection.Update(item);
                        }
                    }
                    else if (objBondedInspList != null)
                    {
                        // If `InspectionRecordId` is not a live member of the group, no record
                        // changes.
                        var objInspection = objBondedInspList.Where(a => a.InspectionRecordsID == InspectionRecordId).FirstOrDefault();

                        if (objInspection != null)
                        {
                            objInspection.GroupingID = null;
                            _connection.Update(objInspection);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                TraceErrorLog(ex);
            }
        }

        /// <summary>
        /// To Remove the pices from the bonded measurement
        /// </summary>
        /// <param name="MultiPositionGroupingId"></param>
        /// <param name="InspectionRecordId"></param>
        private void CheckAndRemoveMultiPosition(long MultiPositionGroupingId, long InspectionRecordId)
        {
            try
            {
                // A zero id means the record has no multi-position group, so nothing changes.
                if (MultiPositionGroupingId != 0)
                {
                    // The count is of distinct system positions, not records, and null positions
                    // form one group. Example: five records over two positions give Count 2, so
                    // all five are ungrouped.
                    List<IGrouping<long?, SM_IR_InspectionRecords>> objBondedInspList = _connection.Table<SM_IR_InspectionRecords>().Where(x => x.IsDeleted == false && x.MultiPosGroupingID == MultiPositionGroupingId).ToList().GroupBy(x => x.SSISystemPositionId).ToList();

                    // If every record has a null position, or no record matches, the else branch
                    // runs and clears at most the one target record.
                    if (objBondedInspList != null && objBondedInspList.Count <= 2 && objBondedInspList.Any(a => a.Key != null))
                    {
                        foreach (var invrec in objBondedInspList)
                        {
                            foreach (var inmpos in invrec.ToList())
                            {
                                inmpos.MultiPosGroupingID = null;
                                _connection.Update(inmpos);
                            }
                        }
                    }
                    else if (objBondedInspList != null)
                    {
                        // Re-queries the table with the same filters plus the record id, not the
                        // grouped list, so the record must still be live and in this group.
                        SM_IR_InspectionRecords objInspection = _connection.Table<SM_IR_InspectionRecords>().Where(x => x.InspectionRecordsID == InspectionRecordId && x.IsDeleted == false && x.MultiPosGroupingID == MultiPositionGroupingId).FirstOrDefault();

                        if (objInspection != null)
                        {
                            objInspection.MultiPosGroupingID = null;
                            _connection.Update(objInspection);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                TraceErrorLog(ex);
            }
        }
        /// <summary>
        /// Check the given position is in Secondary systems or not
        /// </summary>
        /// <param name="IRSysPosId"></param>
        /// <returns></returns>
        public bool checkIfSecondarySystems(long IRSysPosId)
        {
            try
            {
                // A position is secondary when it has a minor coating system, no main coating
                // system, and is not deleted.
                if (_connection.Table<SM_SS_SystemPositions>().Where(a => a.IrSysPosId == IRSysPosId && a.MinorCoatingSystemId != null && a.MainCoatingSystemId == null && a.IsDeleted == false).ToList().Count > 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
            }
            // Reached only after an exception, which is swallowed and reported as "not secondary".
            return false;
        }
        /// <summary>
        /// To get Secondary System Screen Name
        /// </summary>
        /// <param name="TaskType"></param>
        /// <param name="IsInsert">1- Insert, 0- Edit</param>
        /// <returns></returns>
        public string GetSecondarySystemScreenName(long TaskType, bool IsInsert)
        {
            // Stays empty for any task type other than SURF_PREP or FINAL, in both insert and edit
            // mode.
            string isInsert = "";
            // The stored name is upper-cased, so differences in its case don't affect the
            // comparisons below.
            string taskType = DBHelper.GetDBHelper().GetTaskType(TaskType).TaskTypeName.ToUpper();
            if (IsInsert)
            {
                if (taskType == "SURF_PREP")
                    isInsert = "CreateNewMiscSP";
                else if (taskType == "FINAL")
                    isInsert = "CreateNewMiscFI";
                // Insert mode returns here, so the edit names below are used only when `IsInsert`
                // is false.
                return isInsert;
            }
            if (taskType == "SURF_PREP")
                isInsert = "SecSys-Edit-SP";
            else if (taskType == "FINAL")
                isInsert = "SecSys-Edit-FI";

            return isInsert;
        }
        #endregion

        #endregion
    }
    #endregion

}
