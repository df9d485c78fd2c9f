/*
 * Two plain holders: a step count with its progress, and one progress entry keyed by task
 * sequence, hull map, position and system position.
 */
namespace Sitemaster.Models.BusinessModel
{
    public class ProgressBO
    {
        public int noOfSteps { get; set; }
        public decimal InspectionProgress { get; set; }
    }
    public class InspCalProgList
    {
        public int taskSequence { get; set; }
        public decimal InspectionProgress { get; set; }
        public long hullMapId { get; set; }
        public long position { get; set; }
        public long ssisytemposid { get; set; }
    }
}
