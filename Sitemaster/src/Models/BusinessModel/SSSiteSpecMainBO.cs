/*
 * A property bag for the header record of a site spec: its project, SitespecNo, a deleted flag and
 * audit fields; unlike the related classes, CreatedBy here is nullable.
 */
using System;

namespace Sitemaster.Models.BusinessModel
{
    public class SSSiteSpecMainBO
    {
        public long Id { get; set; }
        public long ProjectId { get; set; }
        public int SitespecNo { get; set; }
        public bool IsDeleted { get; set; }
        public Nullable<long> CreatedBy { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
        public Nullable<long> UpdatedBy { get; set; }
        public Nullable<System.DateTime> UpdatedDate { get; set; }
    }
}
