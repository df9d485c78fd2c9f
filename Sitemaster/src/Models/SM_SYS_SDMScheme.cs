/*
 * SQLite row storing one scheme's data as a single string, keyed by SchemeId and tagged with a
 * scheme name id.
 */
using SQLite;
using System;

namespace Sitemaster.Models
{
    public class SM_SYS_SDMScheme
    {
        [PrimaryKey]
        public Int64 SchemeId { get; set; }
        public int? SchemeNameId { get; set; }
        public string SchemeData { get; set; }
        public int? CreateId { get; set; }
        public DateTime? CreateDate { get; set; }
        public int? UpdateId { get; set; }
        public DateTime? UpdateDate { get; set; }
        public bool? IsDeleted { get; set; }
    }
}
