/*
 * A property bag for one minor system of a site spec: its required SystemNo, an optional
 * JotSpecSystemNo, notes text and audit fields.
 */
using System;

namespace Sitemaster.Models.BusinessModel
{
    public class SSMinorSystemsBO
    {

        public long Id { get; set; }
        public long SiteSpecId { get; set; }
        public int SystemNo { get; set; }
        /// <summary>
        /// Nullable, so a minor system may have no JotSpecSystemNo while SystemNo always holds a
        /// value, 0 if never set.
        /// </summary>
        public Nullable<int> JotSpecSystemNo { get; set; }
        public string Notes { get; set; }
        public bool IsDeleted { get; set; }
        public long CreatedBy { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
        public Nullable<long> UpdatedBy { get; set; }
        public Nullable<System.DateTime> UpdatedDate { get; set; }


    }
}
