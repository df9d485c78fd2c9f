/*
 * Plain class for a competitor name with UNID, audit fields and a deletion flag; it has no SQLite
 * attributes, so no primary key is declared.
 */
using System;

namespace Sitemaster.Models
{
    public class SM_INT_CompetitorName
    {
        public long CompetitorNameid { get; set; }
        public string CompetitorName { get; set; }
        public string UNID { get; set; }
        public System.Nullable<int> CreatId { get; set; }
        public Nullable<System.DateTime> CreateDate { get; set; }
        public System.Nullable<int> UpdateId { get; set; }
        public Nullable<System.DateTime> UpdateDate { get; set; }
        public Nullable<bool> IsDeleted { get; set; }
    }
}
