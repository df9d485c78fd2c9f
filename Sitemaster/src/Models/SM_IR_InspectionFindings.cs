/*
 * sqlite-net row for one finding of an inspection record, linked by InspectionRecordsID and
 * holding nullable code values, free text and a deletion flag.
 */
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace Sitemaster.Models
{
    public class SM_IR_InspectionFindings
    {
        [PrimaryKey, AutoIncrement]
        public long InspectionFindingsID { get; set; }
        /// <summary>
        /// SQLiteNetExtensions matches on this column when it loads or cascades the
        /// InspectionFindings list of SM_IR_InspectionRecords.
        /// </summary>
        [ForeignKey(typeof(SM_IR_InspectionRecords))]
        public long InspectionRecordsID { get; set; }
        public long? FoulingTypeCode { get; set; }
        public long? CoatingConditionTypeCode { get; set; }
        public long? CoatingDefectsTypeCode { get; set; }
        public long? CoatingDefectDetailsTypeCode { get; set; }
        public string CoatingDefectFreeText { get; set; }
        public long? ExtentCode { get; set; }
        public long? DispersionCode { get; set; }
        public string AdditionalInfo { get; set; }
        public bool? IsDelete { get; set; }
        public decimal? NoFoulingExtentType { get; set; }
    }
}
