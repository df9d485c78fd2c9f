/*
 * Collects immersion data for every position in the multi-position group of one inspection record.
 * It reads SQLite tables through the shared `_connection`, joins the group's system positions with
 * their inspection records and groups the result by system position id. Each position that
 * `GetImmersionPosition` reports as immersed then gets recoat details and full-system application
 * data. Any exception is rethrown.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using SQLite;

namespace Sitemaster.DataBase
{
    public partial class FIIRDL : DBHelper
    {
        /// <summary>
        /// Fetches the data for actual immersion multi position edit.
        /// </summary>
        /// <returns>The data for actual immersion multi position edit.</returns>
        /// <param name="projectId">Project identifier.</param>
        /// <param name="InspectionRecordId">Inspection record identifier.</param>
        public static List<ActualImmersionFI> RetrieveDataForActualImmersionMultiPosEdit(long projectId, long InspectionRecordId)
        {
            try
            {
                List<ActualImmersionFI> actualImmersionFI = new List<ActualImmersionFI>();
                // Only the first matching record's grouping id is used. With no match, the type's
                // default value becomes the grouping filter below.
                var multiPosGroupingId = (from a in _connection.Table<SM_IR_InspectionRecords>() where a.InspectionRecordsID == InspectionRecordId select a.MultiPosGroupingID).ToList().FirstOrDefault();
                // No project filter is applied here; the project is checked in the record query
                // that the join uses.
                var irSysPosList = (from a in _connection.Table<SM_IR_InspectionRecords>() where a.IsDeleted==false && a.MultiPosGroupingID== multiPosGroupingId select a.SSISystemPositionId).ToList();
                // Positions without a main coating system are dropped. The cast to long? lets
                // `Contains` compare against the nullable ids in the list.
                var sysPos = (from sp in _connection.Table<SM_SS_SystemPositions>() where irSysPosList.Contains((long?)sp.IrSysPosId) && sp.IsDeleted == false && sp.MainCoatingSystemId != default(long?) select sp).ToList();
                var inspectionRecords = (from ir in _connection.Table<SM_IR_InspectionRecords>() where ir.MultiPosGroupingID == multiPosGroupingId && ir.ProjectId == projectId && ir.IsDeleted == false select ir).ToList();
                // The inner join drops any position or record that has no partner on the other
                // side.
                actualImmersionFI = (from sp in sysPos
                                     join ir in inspectionRecords on sp.IrSysPosId equals ir.SSISystemPositionId
                                     select new
                                     {
                                         // MapId prefers `HullMapId`, then `IRLLVImageId`, else 0.
                                         // For example, a null `HullMapId` with image id 7 gives
                                         // 7.
                                         IRSysPosId = sp.IrSysPosId,
                                         MapId = ir.HullMapId != null ? ir.HullMapId : ir.IRLLVImageId != null ? ir.IRLLVImageId : 0,
                                         MinImmersionTemp = ir.MinImmersionTemp,
                                         ActualImmersionDate = ir.ActualImmersionDate,
                                         ActualImmersionTime = ir.ActualImmersionTime,
                                         RecomImmersionTime = ir.RecomImmersionTime,
                                         RecomImmersionDate = ir.RecomImmersionDate,
                                         NotificationData = ir.NotificationComment
                                     } into a
                                     group a by a.IRSysPosId into a
                                     select new ActualImmersionFI
                                     {
                                         // Each distinct position yields one entry.
                                         // `notificationData` comes from the group's first record,
                                         // and `ZoneList` keeps one map id per record, duplicates
                                         // included.
                                         IRSysPosId = a.Key,
                                         notificationData = a.Select(y => y.NotificationData).FirstOrDefault(),
                                         ZoneList = a.Select(y => y.MapId.GetValueOrDefault()).ToList()
                                     }).ToList();
                foreach (var item in actualImmersionFI)
                {
                    item.ConditionImmersed = GetImmersionPosition(item.IRSysPosId);

                    // Positions that are not immersed keep `recoatTimeDetails` and
                    // `FullApplicationSystemDate` unset.
                    if (item.ConditionImmersed)
                    {
                        item.recoatTimeDetails = getminImmersionSections(projectId, item.IRSysPosId);
                        // A list that is exactly [0] means the single record had no map, so it is
                        // passed on as null. A list such as [0, 5] is left unchanged.
                        if (item.ZoneList != null && item.ZoneList.Count() == 1 && item.ZoneList[0] == 0)
                        {
                            item.ZoneList = null;
                        }

                        item.FullApplicationSystemDate = RetrieveFullSystemApplicationData(item.IRSysPosId, projectId, item.ZoneList, InspectionRecordId);
                    }
                }
                return actualImmersionFI;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
