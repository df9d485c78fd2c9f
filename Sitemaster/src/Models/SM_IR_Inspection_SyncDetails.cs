/*
 * SQLite row storing a description against a project and a positional group, with creator, updater
 * and a deleted flag.
 */
using System;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace Sitemaster.Models
{
    public class SM_IR_Inspection_SyncDetails
    {
        [PrimaryKey, AutoIncrement]
        public Int64 ID { get; set; }
        [ForeignKey(typeof(SM_Mob_IndexProjects))]
        public Int64 ProjectId { get; set; }
        /// <summary>
        /// The positional group is stored as a reference code id.
        /// </summary>
        [ForeignKey(typeof(SM_SYS_ReferenceCodes))]
        public Int64 PosGroupId { get; set; }
        public string Description { get; set; }
        [ForeignKey(typeof(SM_INT_HRMS_Employee))]
        public Int64? CreateId { get; set; }
        public DateTime? CreateDate { get; set; }
        [ForeignKey(typeof(SM_INT_HRMS_Employee))]
        public Int64? UpdateId { get; set; }
        public DateTime? UpdateDate { get; set; }
        public bool IsDeleted { get; set; }
    }
}
