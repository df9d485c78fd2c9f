/*
 * SQLite row recording one operation code chosen for an inspection record, with free text and
 * audit columns.
 */
using SQLite;
using SQLiteNetExtensions.Attributes;
using System;

namespace Sitemaster.Models
{
    public class SM_IR_AdditionalOperations
    {
        [PrimaryKey, AutoIncrement]
        public Int64 AdditionalOperationsId { get; set; }
        [ForeignKey(typeof(SM_IR_InspectionRecords))]
        public Int64 InspectionRecordId { get; set; }
        [ForeignKey(typeof(SM_SYS_ReferenceCodes))]
        public Int64 OperationId { get; set; }
        public string OthersFreeText { get; set; }
        public bool IsDeleted { get; set; }
        /// <summary>
        /// The creator id and date are non-nullable, unlike the update pair, so an unset row stores
        /// 0 and the default year-1 DateTime.
        /// </summary>
        [ForeignKey(typeof(SM_INT_HRMS_Employee))]
        public Int64 CreatedBy { get; set; }
        public DateTime CreatedDate { get; set; }
        [ForeignKey(typeof(SM_INT_HRMS_Employee))]
        public Int64? UpdatedBy { get; set; }
        public DateTime? UpdatedDate { get; set; }
    }
}
