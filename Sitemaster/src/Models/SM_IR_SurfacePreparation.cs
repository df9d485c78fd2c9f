/*
 * Stores the surface preparation seen during an inspection: a method and an extent, each given as
 * a reference-code id, free text or a number, plus whether it was observed and when. SQLite
 * assigns Id on insert.
 */
using System;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace Sitemaster.Models
{
    public class SM_IR_SurfacePreparation
    {
        [PrimaryKey, AutoIncrement]
        public long Id { get; set; }
        [ForeignKey(typeof(SM_SYS_ReferenceCodes))]
        public long? MethodId { get; set; }
        public string OthersFreeText { get; set; }
        public string MethodText { get; set; }
        [ForeignKey(typeof(SM_IR_InspectionRecords))]
        public long InspectionRecordId { get; set; }
        /// <summary>
        /// Also a stored column, so the flag persists with the row.
        /// </summary>
        public Boolean? IsFreeTextVisible { get; set; }
        public bool? ObservedByValdalor { get; set; }

        [ForeignKey(typeof(SM_SYS_ReferenceCodes))]
        public long? ExtentId { get; set; }

        public decimal? OtherExtent { get; set; }
        public string ExtentText { get; set; }

        /// <summary>
        /// The DateTime and the DDMMYYYY string are separate columns, so setting one leaves the
        /// other unchanged.
        /// </summary>
        public DateTime? InspectionDate { get; set; }
        public string InspectionDateDDMMYYYY { get; set; }
        public bool IsDeleted { get; set; }
        [ForeignKey(typeof(SM_INT_HRMS_Employee))]
        public long? CreatedBy { get; set; }
        public DateTime? CreatedDate { get; set; }
        [ForeignKey(typeof(SM_INT_HRMS_Employee))]
        public long? UpdatedBy { get; set; }
        public DateTime? UpdatedDate { get; set; }
    }
}
