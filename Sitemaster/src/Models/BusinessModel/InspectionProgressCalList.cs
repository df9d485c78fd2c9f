/*
 * Plain row of per-position flags, ids and counts, with no logic. Its first ten members match
 * SystemPoistionCalList by name and type but share no base, so values move between them member by
 * member.
 */
namespace Sitemaster.Models.BusinessModel
{
    public class InspectionProgressCalList
    {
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
        public long posGroupId { get; set; }
        public long TankId { get; set; }
        public long Position { get; set; }
        public long subPosition1 { get; set; }
        public long subPosition1Freetext { get; set; }
        public string subPosition2 { get; set; }
        public bool nonSpecAFPPosition { get; set; }
        /// <summary>
        /// These counts are int and read as 0 when unset.
        /// </summary>
        public int obligatorySteps { get; set; }
        public int noOfDivisions { get; set; }
        public int noOfOtherPosInsp { get; set; }
        public int noOfCoats { get; set; }
        public bool IsSecondaryFlag { get; set; }
    }
}
