/*
 * Join row that pairs two inspection records, one through IRACID and one through IRDCID, with its
 * own key, a deleted flag and audit fields.
 */
using System;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace Sitemaster.Models
{
    public class SM_IR_AC_DC
    {
        [PrimaryKey, AutoIncrement]
        public Int64 id { get; set; }
        /// <summary>
        /// Both link columns point at the same inspection-record table, so only the column a
        /// record's id sits in tells which side it is on.
        /// </summary>
        [ForeignKey(typeof(SM_IR_InspectionRecords))]
        public Int64 IRACID { get; set; }
        [ForeignKey(typeof(SM_IR_InspectionRecords))]
        public Int64 IRDCID { get; set; }
        public Boolean IsDeleted { get; set; }
        [ForeignKey(typeof(SM_INT_HRMS_Employee))]
        public Int64? CreatedBy { get; set; }
        public DateTime? CreatedDate { get; set; }
        [ForeignKey(typeof(SM_INT_HRMS_Employee))]
        public Int64? UpdatedBy { get; set; }
        public DateTime? UpdatedDate { get; set; }
    }
}
