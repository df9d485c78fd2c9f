/*
 * Defines competitor master data sent to mobile. Product entries are keyed by CompetitorId and
 * point to a name row through CompetitorNameId. Name rows carry the competitor name with audit
 * fields, and a wrapper carries both lists together with the last sync date.
 */
using System;
using System.Collections.Generic;

namespace Sitemaster.Models.BusinessModel
{
    /// <summary>
    ///  Bvusiness object to store the master contetnt for CompetitorList.
    /// </summary>
    public class CompetitorMasterDataBO
    {
        public long CompetitorId { get; set; }
        /// <summary>
        /// Nullable, so a product entry may have no linked CompetitorNameMobileBo row.
        /// </summary>
        public long? CompetitorNameId { get; set; }
        public string FunctionalArea { get; set; }
        public string ProductFamily { get; set; }
        public string ProductName { get; set; }
        public string Status { get; set; }
        public int? CreateId { get; set; }
        public DateTime? CreateDate { get; set; }
        public int? UpdateId { get; set; }
        public DateTime? UpdateDate { get; set; }
        public bool IsDeleted { get; set; }
        public string UNID { get; set; }
    }


    public class CompetitorNameMobileBo
    {
        public long CompetitorNameid { get; set; }
        public string CompetitorName { get; set; }
        public int? CreatId { get; set; }
        public DateTime? CreateDate { get; set; }
        public int? UpdateId { get; set; }
        public DateTime? UpdateDate { get; set; }
        public bool? IsDeleted { get; set; }
    }

    public class CompetitorMasterMobileData
    {
        /// <summary>
        /// Kept as a string rather than a DateTime, so any parsing is left to the code that reads
        /// it.
        /// </summary>
        public string LastSyncDate { get; set; }

        public List<CompetitorMasterDataBO> objCompetitorList { get; set; }
        public List<CompetitorNameMobileBo> objCompetitorNameList { get; set; }
    }

}
