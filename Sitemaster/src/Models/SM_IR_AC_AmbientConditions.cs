/*
 * SQLite row holding one set of ambient readings for an inspection record: temperatures, humidity,
 * dew point, two weather codes, a product with an optional colour text, and audit columns. Most
 * measurement columns are nullable, so a row can be saved with any of them empty.
 */
using System;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace Sitemaster.Models
{
    public class SM_IR_AC_AmbientConditions
    {
        /// <summary>
        /// sqlite-net ignores this value on insert and writes the new auto-increment key back into
        /// it afterwards.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public Int64 AmbientConditionsid { get; set; }
        /// <summary>
        /// The ForeignKey attribute only tells SQLiteNetExtensions which column to follow for
        /// relationships; no constraint is created in SQLite itself.
        /// </summary>
        [ForeignKey(typeof(SM_IR_InspectionRecords))]
        public Int64 InspectionRecordId { get; set; }
        public Boolean? ThirdPartyMeasurer { get; set; }
        public TimeSpan? Hrs { get; set; }
        public decimal? DryBulbTemp { get; set; }
        public Boolean? WBTChecked { get; set; }
        public decimal? WetBulbTemp { get; set; }
        public decimal? RelHumidity { get; set; }
        public decimal? DewPoint { get; set; }
        public decimal? SteelTemp { get; set; }        
        public decimal? DeltaTemp { get; set; }
        /// <summary>
        /// Both weather columns hold reference code ids rather than text, and each can stay null on
        /// its own.
        /// </summary>
        [ForeignKey(typeof(SM_SYS_ReferenceCodes))]
        public Int64? Weather_Conditions_and_Wind_1 { get; set; }
        [ForeignKey(typeof(SM_SYS_ReferenceCodes))]
        public Int64? Weather_Conditions_and_Wind_2 { get; set; }
        public string Comments_Remarks { get; set; }
        public int? Days { get; set; }
        public Int64? MeasuredDuringDayNight { get; set; }
        [ForeignKey(typeof(SM_MD_Products))]
        public Int64? ProductId { get; set; }
        public Boolean IsDeleted { get; set; }
        /// <summary>
        /// CreatedBy and UpdatedBy store employee ids; the paired dates are nullable and are not
        /// set by this class.
        /// </summary>
        [ForeignKey(typeof(SM_INT_HRMS_Employee))]
        public Int64? CreatedBy { get; set; }
        public DateTime? CreatedDate { get; set; }
        [ForeignKey(typeof(SM_INT_HRMS_Employee))]
        public Int64? UpdatedBy { get; set; }
        public DateTime? UpdatedDate { get; set; }
        public string ProductOtherColor { get; set; }
    }
}
