/*
 * sqlite-net row per project for an employee id, with name, status, role, sync progress flags and
 * timestamps.
 */
using SQLite;
using SQLiteNetExtensions.Attributes;
using System;

namespace Sitemaster.Models
{
    public class SM_Mob_IndexProjects
    {
        [PrimaryKey]
        public long ProjectId { get; set; }
        public string ProjectName { get; set; }
        public string Status { get; set; }
        public string Role { get; set; }
        public long EmployeeId { get; set; }
        public bool IsSyncCompleted { get; set; }
        public bool IsFirstSyncCompleted { get; set; }
        /// <summary>
        /// Non-nullable, so a project never synced reads as DateTime.MinValue.
        /// </summary>
        public DateTime LastSynced { get; set; }
        public DateTime? TSStartActualDate { get; set; }
        public decimal DLL { get; set; }
        public long ParentHullMapId { get; set; }
        public string TSCoNation { get; set; }
    }
}
