/*
 * SQLite row recording the last sync time for a table name and an optional project.
 */
using System;
using SQLite;

namespace Sitemaster.Models
{
    public class SM_Mob_SyncDateTimeKeeper
    {
        #region Property

        [PrimaryKey, AutoIncrement]
        public long Id { get; set; }
        public string TableName { get; set; }
        public DateTime LastSyncDateTime { get; set; }
        public long? ProjectId { get; set; }
        /// <summary>
        /// Starts as false, not null, on every new instance.
        /// </summary>
        public bool? isHullDivisionAvailable { get; set; } = false;

        #endregion
    }

}
