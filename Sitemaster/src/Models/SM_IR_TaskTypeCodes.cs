/*
 * Two sqlite-net tables with identical columns; sqlite-net names a table after its class, so task
 * type codes and their _MinorSystems counterpart are stored separately.
 */
using SQLite;

namespace Sitemaster.Models
{
    public class SM_IR_TaskTypeCodes
    {
        /// <summary>
        /// No AutoIncrement, so the id must be supplied, and inserting a second row with the same
        /// id fails.
        /// </summary>
        [PrimaryKey]
        public int TaskTypeCodesId { get; set; }
        public long ReferenceCodeId { get; set; }
        public string CssClassCode { get; set; }
        public string TaskTypeName { get; set; }
        public int TaskSequence { get; set; }
        public bool SingleRecordTask { get; set; }
        public string SurveyTask { get; set; }
        public string ReferenceCodes { get; set; }
        public bool IsResyncRequired { get; set; }
    }

    /// <summary>
    /// Shares no code with SM_IR_TaskTypeCodes, so changing one class's columns leaves the other
    /// unchanged.
    /// </summary>
    public class SM_IR_TaskTypeCodes_MinorSystems
    {
        [PrimaryKey]
        public int TaskTypeCodesId { get; set; }
        public long ReferenceCodeId { get; set; }
        public string CssClassCode { get; set; }
        public string TaskTypeName { get; set; }
        public int TaskSequence { get; set; }
        public bool SingleRecordTask { get; set; }
        public string SurveyTask { get; set; }
        public string ReferenceCodes { get; set; }
        public bool IsResyncRequired { get; set; }
    }
}
