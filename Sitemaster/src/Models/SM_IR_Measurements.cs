/*
 * Stores one test entry under an inspection record. SQLite assigns MeasurementsId on insert,
 * TestId picks the test from the reference codes, OthersFreeText carries extra wording, and the
 * audit columns name employees by id.
 */
using System;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace Sitemaster.Models
{
    public class SM_IR_Measurements
    {
        [PrimaryKey, AutoIncrement]
        public long MeasurementsId { get; set; }
        [ForeignKey(typeof(SM_IR_InspectionRecords))]
        public long InspectionRecordId { get; set; }
        [ForeignKey(typeof(SM_SYS_ReferenceCodes))]
        public long TestId { get; set; }
        public string OthersFreeText { get; set; }
        /// <summary>
        /// Setting this flag removes nothing from the table.
        /// </summary>
        public bool IsDeleted { get; set; }
        [ForeignKey(typeof(SM_INT_HRMS_Employee))]
        public long CreatedBy { get; set; }
        public DateTime CreatedDate { get; set; }
        [ForeignKey(typeof(SM_INT_HRMS_Employee))]
        public long? UpdatedBy { get; set; }
        public DateTime? UpdatedDate { get; set; }
    }
}
