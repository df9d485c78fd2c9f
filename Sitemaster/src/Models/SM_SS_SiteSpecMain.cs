/*
 * Stores the top-level record under which site-spec revisions sit, numbered by SitespecNo.
 * ProjectId points at SM_Mob_IndexProjects, and the caller supplies Id.
 */
using System;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace Sitemaster.Models
{
    public class SM_SS_SiteSpecMain
    {
        [PrimaryKey]
        public long Id { get; set; }
        [ForeignKey(typeof(SM_Mob_IndexProjects))]
        public long ProjectId { get; set; }
        public int SitespecNo { get; set; }
        public bool IsDeleted { get; set; }
        public long? CreatedBy { get; set; }
        public DateTime? CreatedDate { get; set; }
        public long? UpdatedBy { get; set; }
        public DateTime? UpdatedDate { get; set; }
    }
}
