/*
 * Plain data holder for one task row, linking an inspection record, site spec and tank with status
 * values, position flags and image data.
 */
using System;
using System.Collections.Generic;
namespace Sitemaster.Models.BusinessModel
{
    public class MiscCCSListBO
    {
        public Int64 TaskNumber { get; set; }
        public Int64? CreateId { get; set; }
        public DateTime? CreateDate { get; set; }
        /// <summary>
        /// TaskDate and Duration are strings rather than DateTime or TimeSpan values.
        /// </summary>
        public String TaskDate { get; set; }
        public String CA { get; set; }
        public Int64 InspectionRecordsID { get; set; }
        /// <summary>
        /// SystemPositionId and GroupingID may be null, while SiteSpecId, TankId and
        /// InspectionRecordsID are non-nullable and default to 0 when unset.
        /// </summary>
        public Int64? SystemPositionId { get; set; }
        public Int64 SiteSpecId { get; set; }
        public Int64 TankId { get; set; }
        public String Duration { get; set; }
        public String CompleteStatus { get; set; }
        public String Position { get; set; }
        public String TaskName { get; set; }
        public Int64? GroupingID { get; set; }
        public Boolean IsDeleted { get; set; }
        public Boolean IsHull { get; set; }
        public Boolean IsTank { get; set; }
        public Boolean IsOtherPosition { get; set; }
        public String TankName { get; set; }
        public Int64? CCSReportStatus { get; set; }
        public Boolean IsBootTop { get; set; }
        public Int64? StatusId { get; set; }
        public Int64? StatusCode { get; set; }
        public String Status_Display { get; set; }
        public Int64 latestSiteSpecId { get; set; }
        public String tm_Image_Values { get; set; }
        /// <summary>
        /// tmappings holds IR.TankImages items next to the tm_Image_Values string; the list is null
        /// until assigned.
        /// </summary>
        public List<IR.TankImages> tmappings { get; set; }
    }
}
