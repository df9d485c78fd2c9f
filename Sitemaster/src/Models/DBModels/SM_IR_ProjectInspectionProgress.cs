/*
 * Stores inboard, exterior and overall inspection progress, one row per ProjectId key.
 */
namespace Sitemaster.Models.DBModels
{
    public class SM_IR_ProjectInspectionProgress
    {
        [SQLite.PrimaryKey]
        public long ProjectId { get; set; }
        public decimal InboardProgress { get; set; }
        public decimal ExteriorProgress { get; set; }
        public decimal OverAllProgress { get; set; }
    }
}
