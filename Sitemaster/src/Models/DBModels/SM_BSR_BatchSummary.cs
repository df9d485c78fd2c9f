/*
 * Stores one batch row for a project in the local SQLite database. Each row links a product, a
 * thinner and a component number to tank, inspection record and coat ids, with a batch code, a
 * colour and usage flags.
 */
using SQLiteNetExtensions.Attributes;
using System;

namespace Sitemaster.Models.DBModels
{
    public class SM_BSR_BatchSummary
    {
        public long? TankID { get; set; }
        public long? InspectionRecordId { get; set; }
        /// <summary>
        /// AutoIncrement lets SQLite assign the local key on insert; WebBatchId holds a separate id
        /// next to it.
        /// </summary>
        [SQLite.PrimaryKey, SQLite.AutoIncrement]
        public long BatchId { get; set; }
        public long? WebBatchId { get; set; }

        /// <summary>
        /// Marks the link to SM_Mob_IndexProjects for SQLiteNetExtensions relationship handling.
        /// </summary>
        [ForeignKey(typeof(SM_Mob_IndexProjects))]
        public long ProjectId { get; set; }
        public long? ProductId { get; set; }
        public long? ThinnerId { get; set; }
        public long? CompNo { get; set; }
        public string Colour { get; set; }
        public bool? DefaultChecked { get; set; }
        public bool? UsedInIR { get; set; }
        public bool? UsedInBSR { get; set; }
        public long? SiteId { get; set; }
        public string BatchCode { get; set; }
        public long IRCoatsId { get; set; }
        public long? CreatedBy { get; set; }
        public DateTime? CreatedDate { get; set; }
        public long? UpdatedBy { get; set; }
        public DateTime? UpdatedDate { get; set; }
        public bool? IsDeleted { get; set; }
        public bool? ProductFlag { get; set; }
        public bool? IsSinglePackProduct { get; set; }
    }
}
