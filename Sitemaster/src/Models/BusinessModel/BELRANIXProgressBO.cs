/*
 * Plain carrier of one task's name, CSS class code, sequence, progress, status flags and counter,
 * with no logic or notification.
 */
namespace Sitemaster.Models.BusinessModel
{
    public class BELRANIXProgressBO
    {
        public string TaskTypeName { get; set; }
        public string CssClassCode { get; set; }
        public int TaskSequence { get; set; }
        public decimal InspectionProgress { get; set; }
        public bool IsCancelled { get; set; }
        public bool IsDeleted { get; set; }
        public int TotalCounter { get; set; }
    }
}
