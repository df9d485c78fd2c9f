/*
 * sqlite-net row for a competitor product entry keyed by CompetitorId, with functional area,
 * product family and name, status, audit fields, deletion flag and UNID.
 */
using SQLite;
using SQLiteNetExtensions.Attributes;
using System;

namespace Sitemaster.Models
{
    public class SM_INT_Competitor
    {
        [PrimaryKey]
        public long CompetitorId { get; set; }
        /// <summary>
        /// No ForeignKey attribute marks it, so SQLiteNetExtensions resolves no relationship from
        /// it.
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
}
