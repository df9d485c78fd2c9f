/*
 * A plain row of one tank position, filled by the tank progress queries, holding its ids, names
 * and inspection point order beside five pairs of done and total values; it has no logic, so each
 * pair means whatever the query that fills it puts there.
 */
namespace Sitemaster.Models.BusinessModel
{
    /// <summary>
    /// One tank position row of the tank progress queries, with its schedule and doc pack totals.
    /// </summary>
    public class Applicablebo
    {
        public long ID { get; set; }
        public long PositionActualID { get; set; }
        public string PositionName { get; set; }
        public long PackageId { get; set; }
        public long SiteId { get; set; }
        public string SiteSpecVerNum { get; set; }
        public string InspectionPointOrder { get; set; }
        /// <summary>
        /// An int beside the text order: compared as text "10" comes before "2", compared as int it
        /// does not.
        /// </summary>
        public int SortedInspectionPointOrder { get; set; }
        public string FeedBackCompanyName { get; set; }
        public string CreatedCompanyName { get; set; }
        /// <summary>
        /// Any share taken from a pair needs its total checked for zero first.
        /// </summary>
        public decimal ProgressDone { get; set; }
        public decimal ProgressTotal { get; set; }
        public decimal ProgressDoneR { get; set; }
        public decimal ProgressTotalR { get; set; }
        public decimal ProgressDoneC { get; set; }
        public decimal ProgressTotalC { get; set; }
        public decimal ProgressDoneCD { get; set; }
        public decimal ProgressTotalCD { get; set; }
        public decimal ProgressDoneRIC { get; set; }
        public decimal ProgressTotalRIC { get; set; }
    }
}
