/*
 * Stores one coating defect recorded against an inspection record in a local SQLite table; SQLite
 * assigns CoatingDefectsId on insert, and InspectionRecordId links the row to its
 * SM_IR_InspectionRecords parent.
 */
using System;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace Sitemaster.Models
{
    public class SM_IR_CoatingDefects
    {
        [PrimaryKey, AutoIncrement]
        public long CoatingDefectsId { get; set; }
        public long DefectId { get; set; }
        [ForeignKey(typeof(SM_IR_InspectionRecords))]
        public long InspectionRecordId { get; set; }
        public long? OtherCoatingDefectId { get; set; }
        public string OthersFreeText { get; set; }
        public bool IsDeleted { get; set; }
        public long CreatedBy { get; set; }
        public DateTime CreatedDate { get; set; }
        public long? UpdatedBy { get; set; }
        public DateTime? UpdatedDate { get; set; }
        /// <summary>
        /// None of these text properties is ignored, so each is a stored column saved with the row.
        /// </summary>
        public string vDefectDescription { get; set; }
        public string vOthersDefectDescription { get; set; }
        public string DefectText { get; set; }
    }
}
