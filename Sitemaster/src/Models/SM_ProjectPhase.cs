/*
 * SQLite row tracking the status of a phase, and optionally a sub phase, within a project, with
 * creator and updater ids, dates and a delete flag. FileProgressID is assigned by SQLite on
 * insert.
 */
using System;
using SQLite;

namespace Sitemaster.Models
{
    public class SM_ProjectPhase
    {
        #region 

        [PrimaryKey,AutoIncrement]
        public long FileProgressID { get; set; }
        public long ProjectID { get; set; }
        public long PhaseID { get; set; }
        public long? SubPhaseID { get; set; }
        public bool Status { get; set; }
        public long CreateId { get; set; }
        public DateTime CreateDate { get; set; }
        public long? UpdateId { get; set; }
        public DateTime? UpdateDate { get; set; }
        public bool IsDeleted { get; set; }


        #endregion
    }
}
