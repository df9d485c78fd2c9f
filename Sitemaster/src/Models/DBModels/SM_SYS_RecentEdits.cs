/*
 * Logs a recent edit in SQLite: project, screen name, inspection record, last update time and an
 * integer sync marker, keyed by an auto-incremented id.
 */
using System;

namespace Sitemaster.Models.DBModels
{
    public class SM_SYS_RecentEdits
    {
        [SQLite.PrimaryKey]
        [SQLite.AutoIncrement]
        public long Id { get; set; }
        public long ProjectId { get; set; }
        public string ScreenName { get; set; }
        public long InspectionRecordId { get; set; }
        public DateTime LastUpdate { get; set; }
        public int Sync { get; set; }
    }
}
