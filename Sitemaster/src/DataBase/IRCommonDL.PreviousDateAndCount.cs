/*
 * Finds the date of the inspection that came before a given task type, and gathers the
 * positional-group positions whose coating systems include a coat of an unspecified type. The
 * previous task is the task type code whose TaskSequence is one less than the current one. Its
 * inspection record is then looked up by project, hull map or image, and system position.
 */
using System;
using System.Linq;
using Sitemaster.Models;
using SQLite;

namespace Sitemaster.DataBase
{
    public partial class IRCommonDL : DBHelper
    {
        public static DateTime? GetPreviousInspectionsDate(long? TaskTypeCode, long ProjectId, long? hullmapId, long? PositionId)
        {
            int CurrentIndex = 0;
            SM_IR_TaskTypeCodes PreviousTask = null;
            var _taskTypeCodes = _connection.Table<SM_IR_TaskTypeCodes>().ToList();
            // If no code matches, FirstOrDefault yields 0, so the search below looks for sequence
            // -1. Otherwise, for example, sequence 3 leads to a search for sequence 2.
            CurrentIndex = _taskTypeCodes.Where(T => T.ReferenceCodeId == TaskTypeCode).Select(T => T.TaskSequence).FirstOrDefault();
            PreviousTask = _taskTypeCodes.Where(T => T.TaskSequence == (Convert.ToInt32(CurrentIndex) - 1)).FirstOrDefault();
            if (PreviousTask == null)
                return null;

            // A null or zero hullmapId matches records for any hull map. Any other value must
            // equal either HullMapId or IRLLVImageId.
            var InspectionRecord = _connection.Table<SM_IR_InspectionRecords>().Where(IR => IR.TaskTypeCode == PreviousTask.ReferenceCodeId && IR.ProjectId == ProjectId && (IR.HullMapId == hullmapId || IR.IRLLVImageId == hullmapId || hullmapId == null || hullmapId == (long?)0) && IR.SSISystemPositionId == PositionId).FirstOrDefault();
            // A date is returned only when both InspectionDate and StartTime are set, and its time
            // of day is dropped.
            return (InspectionRecord != null && InspectionRecord.InspectionDate != null && InspectionRecord.StartTime != null) ? InspectionRecord.InspectionDate.Value.Date : (DateTime?)null;
        }


        public long GetCoatingCount(long projectid, long siteSpecid, long hullMapID, long positionID, long positionGroupID, long systemid)
        {
            var groupPositions = _connection.Table<SM_SS_SystemPositions>().Where(x => x.ProjectId == projectid && x.PositionalGroup == positionGroupID).ToList();
            var mainCoatingSystems = _connection.Table<SM_SS_MainCoatingSystems>().Where(x => x.SiteSpecId == siteSpecid && x.IsDeleted == false).ToList();
            var mainSystemCoats = _connection.Table<SM_SS_MainSystemCoats>().Where(x => x.SiteSpecId == siteSpecid && x.IsDeleted == false).ToList();

            var referenceCodes = _connection.Table<SM_SYS_ReferenceCodes>().Where(x => x.IsDeleted == false);
            // Each position is repeated once for every matching coat in its main coating system.
            var unspecifiedCoatPositions = groupPositions.Join(mainCoatingSystems, sp => sp.MainCoatingSystemId, mcs => mcs.Id, (sp, mcs) => new { sp, mcs })
                             .Join(mainSystemCoats, a => a.mcs.Id, msc => msc.MainCoatingSystemId, (a, msc) => new { a, msc })
                             .Join(referenceCodes, a => a.msc.Type, rf => rf.ReferenceCodeId, (a, rf) => new { a, rf }).Where(b => b.rf.Description == "UNSPECIFIED TYPE OF SYSTEM COAT").Select(a => a.a.a.sp).ToList();



            return 0;

        }
    }

}
