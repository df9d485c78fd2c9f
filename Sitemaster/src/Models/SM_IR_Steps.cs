/*
 * sqlite-net row for one surface preparation step of an inspection record, with its quality,
 * extent and audit values.
 */
using SQLite;
using SQLiteNetExtensions.Attributes;
using System;

namespace Sitemaster.Models
{
    public class SM_IR_Steps
    {
        [PrimaryKey, AutoIncrement]
        public long StepId { get; set; }
        [ForeignKey(typeof(SM_SYS_ReferenceCodes))]
        public long SurfacePrepStepId { get; set; }
        [ForeignKey(typeof(SM_SYS_ReferenceCodes))]
        public long? SysPosId { get; set; }
        /// <summary>
        /// SQLiteNetExtensions uses this column both for the record's StepExtentInfo list and for
        /// the ManyToOne IRs below.
        /// </summary>
        [ForeignKey(typeof(SM_IR_InspectionRecords))]
        public long InspectionRecordId { get; set; }
        public string ActualQuality { get; set; }
        public string ActualStandartQuality { get; set; }
        public long? ActualExtent { get; set; }
        public decimal? OtherExtent { get; set; }
        public long? ReferenceCode { get; set; }
        public bool IsDeleted { get; set; }
        [ForeignKey(typeof(SM_INT_HRMS_Employee))]
        public long? CreatedBy { get; set; }
        /// <summary>
        /// Non-nullable, unlike UpdatedDate; when unset it is DateTime.MinValue.
        /// </summary>
        public DateTime CreatedDate { get; set; }
        [ForeignKey(typeof(SM_INT_HRMS_Employee))]
        public long? UpdatedBy { get; set; }
        public DateTime? UpdatedDate { get; set; }
        /// <summary>
        /// Ignored by sqlite-net; filled by SQLiteNetExtensions reads such as GetWithChildren, not
        /// by plain queries.
        /// </summary>
        [ManyToOne]
        public SM_IR_InspectionRecords IRs { get; set; }
    }
}
