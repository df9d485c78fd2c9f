/*
 * SQLite row linking a reminder to a project, with seen and delete flags and dates. Only IsDelete
 * is non-nullable, so it reads false when never set.
 */
using SQLite;
using System;

namespace Sitemaster.Models
{
    public class SM_Mob_ProjectReminders
    {
        [PrimaryKey, AutoIncrement]
        public long ID { get; set; }


        public long? ProjectId { get; set; }
        public long? ReminderId { get; set; }
        public DateTime? CreateDate { get; set; }
        public DateTime? UpdateDate { get; set; }
        public bool? IsSeen { get; set; }
        public bool IsDelete { get; set; }

    }
}
