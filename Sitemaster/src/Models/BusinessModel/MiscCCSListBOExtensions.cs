/*
 * Builds one MiscCCSListBO row from an inspection record and its system position, turning nullable
 * dates, durations and flags into display text and exactly one of three kind flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Sitemaster.Models.BusinessModel
{
    /// <summary>
    /// Builds the non-spec CCS list row of an inspection record.
    /// </summary>
    public static class MiscCCSListBOExtensions
    {
        /// <summary>
        /// The position reads "group > position > sub position > free text", skipping empty parts; the
        /// task is named by the innermost part: free text, sub position, tank image, else position.
        /// </summary>
        public static MiscCCSListBO convertToMiscCCSListBOExmiscccsinfoExLs(this SM_IR_InspectionRecords record, SM_SS_SystemPositions systemPosition, string subPosition1FreeText,
            string subPosition1, string position, IEnumerable<string> largePlansPicPaths, string positionalGroup, string tankImageName)
        {
            // A null date or duration becomes an empty string, and a null CompleteStatus counts as
            // Incomplete. TankId is 0 when No is null. The kind flags are exclusive: a HullMapId
            // makes it hull, otherwise an IRLLVImageId makes it tank, otherwise other. For
            // example, group "Hull", position "Bottom", an empty sub position, null free text and
            // tank image "T1" give Position "Hull > Bottom" and TaskName "T1". When every
            // candidate is null or empty, TaskName is null.
            return new MiscCCSListBO
            {
                InspectionRecordsID = record.InspectionRecordsID,
                CreateId = record.CreatedBy,
                CreateDate = record.CreatedDate,
                TaskDate = record.InspectionDate == null ? string.Empty : record.InspectionDate.Value.ToString("dd-MMM-yyyy"),
                Duration = record.Duration == null ? string.Empty : record.Duration.Value.ToString(@"hh\:mm"),
                CompleteStatus = record.CompleteStatus == true ? "Complete" : "Incomplete",
                SystemPositionId = record.SSISystemPositionId,
                SiteSpecId = systemPosition.SiteSpecId,
                TankId = systemPosition.No.GetValueOrDefault(),
                GroupingID = record.GroupingID,
                IsDeleted = record.IsDeleted == true,
                IsHull = record.HullMapId != null,
                IsTank = record.HullMapId == null && record.IRLLVImageId != null,
                IsOtherPosition = record.HullMapId == null && record.IRLLVImageId == null,
                Position = string.Join(" > ", new[] { positionalGroup, position, subPosition1, subPosition1FreeText }.Where(x => !string.IsNullOrEmpty(x))),
                TaskName = new[] { subPosition1FreeText, subPosition1, tankImageName, position }.FirstOrDefault(x => !string.IsNullOrEmpty(x)),
                TankName = tankImageName,
                CCSReportStatus = systemPosition.CCSReportStatus
            };
        }
    }
}
