/*
 * Plain row of per-position flags plus coat, step and count values, with no logic.
 */
namespace Sitemaster.Models.BusinessModel
{
    public class SystemPoistionCalList
    {
        /// <summary>
        /// The first ten members match InspectionProgressCalList by name and type.
        /// </summary>
        public long Id { get; set; }
        public long IrSysPOsId { get; set; }
        public bool IsDeletedStatus { get; set; }
        public bool IsCancelledStatus { get; set; }
        public bool SubPosFlag { get; set; }
        public bool IsFwcFlag { get; set; }
        public bool IsAFPFlag { get; set; }
        public bool IsNonSpecCCSFlag { get; set; }
        public bool IsSiteSpecIssued { get; set; }
        public bool IsFinalInspFlag { get; set; }
        public int noOfCoats { get; set; }
        /// <summary>
        /// TankCount and TotalCount are decimal, while the two step counts are int.
        /// </summary>
        public decimal TankCount { get; set; }
        public decimal TotalCount { get; set; }
        public int noOfSteps { get; set; }
        public int InspectionSteps { get; set; }
        public bool nonSpecAFPPosition { get; set; }
    }
}
