/*
 * Stores one measured finding for an inspection record in local SQLite. Numeric readings sit
 * beside reference-code ids for surface profile, dust level and radius, each marked with the type
 * its id points at, and the audit columns name employees by id.
 */
using System;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace Sitemaster.Models
{
    public class SM_IR_MeasurementFindings
    {
        [PrimaryKey, AutoIncrement]
        public long Id { get; set; }
        /// <summary>
        /// The attribute names SM_SYS_ReferenceCodes, not SM_IR_Measurements, so relationship
        /// loading reads this id as a reference code.
        /// </summary>
        [ForeignKey(typeof(SM_SYS_ReferenceCodes))]
        public long MeasurementsId { get; set; }
        [ForeignKey(typeof(SM_IR_InspectionRecords))]
        public long InspectionRecordId { get; set; }
        public decimal? SolubleSaltVal { get; set; }
        [ForeignKey(typeof(SM_SYS_ReferenceCodes))]
        public long? SurfaceProfileVal { get; set; }
        public string SurfaceProfileValFreeText { get; set; }
        public string SurfaceProfileDeviceVal { get; set; }
        /// <summary>
        /// Holds a nullable decimal, not text.
        /// </summary>
        public decimal? SurfaceProfileDeviceValFreeText { get; set; }
        [ForeignKey(typeof(SM_SYS_ReferenceCodes))]
        public long? DustLevelVal { get; set; }
        [ForeignKey(typeof(SM_SYS_ReferenceCodes))]
        public long? RadiusVal { get; set; }
        public bool IsDeleted { get; set; }
        [ForeignKey(typeof(SM_INT_HRMS_Employee))]
        public long CreatedBy { get; set; }
        public DateTime CreatedDate { get; set; }
        [ForeignKey(typeof(SM_INT_HRMS_Employee))]
        public long? UpdatedBy { get; set; }
        public DateTime? UpdatedDate { get; set; }

    }
}
