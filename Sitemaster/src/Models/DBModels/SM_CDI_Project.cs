using System;

namespace Sitemaster.Models.DBModels
{
    /// <summary>
    /// CDI details of a project, one row per project as sent by the web (CDILiveBO.ProjectData).
    /// </summary>
    public class SM_CDI_Project
    {
        [SQLite.PrimaryKey]
        public long ProjectId { get; set; }

        public bool? HPS { get; set; }

        public bool? HSS { get; set; }

        public string AdviceFromSAR { get; set; }

        /// <summary>
        /// WorkStepStatus values of the AFP and docking reports.
        /// </summary>
        public long? AFPReportStatus { get; set; }

        public long? DockingReportStatus { get; set; }

        public string LastDDFileLink { get; set; }

        /// <summary>
        /// Kept on the device when the web row replaces the stored one.
        /// </summary>
        public string ProjectNameForSSPDFReSync { get; set; }

        public bool? IsDeleted { get; set; }
    }
}
