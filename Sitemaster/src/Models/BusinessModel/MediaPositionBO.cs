/*
 * Describes one media position: its folder, name, sort orders, sub-position data, and flags for
 * cancelled, deleted, main or minor, and non-spec.
 */
namespace Sitemaster.Models.BusinessModel
{
    public class MediaPositionBO
    {
        public long FolderId { get; set; }
        public string PositionName { get; set; }
        public bool IsCancelled { get; set; }
        public bool IsDeleted { get; set; }
        public long IrSysPosId { get; set; }
        public int ReferenceSortOrder { get; set; }
        public long? SubPosition1 { get; set; }
        public long? SubPosition1FreeText { get; set; }
        public int SubSort { get; set; }
        public bool MainOrMinor { get; set; }
        public long SystemNo { get; set; }
        public int CellId { get; set; }
        public bool NonSpecCCS { get; set; }
        public long SiteSpecMainId { get; set; }
        /// <summary>
        /// isOtherPos is an int, unlike the bool flags beside it.
        /// </summary>
        public int isOtherPos { get; set; }
        public bool isSubPosition1Freetext { get; set; }
    }
}
