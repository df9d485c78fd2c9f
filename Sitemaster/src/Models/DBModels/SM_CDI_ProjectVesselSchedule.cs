/*
 * Stores a project's vessel schedule in SQLite. It holds estimated and actual dates for arrival,
 * dry dock entry and exit, and TS start and finish. It also holds day totals, man-day and average
 * figures, a no-drydocking flag, a mobile update time and sync markers.
 */
using System;

namespace Sitemaster.Models.DBModels
{
    public class SM_CDI_ProjectVesselSchedule
    {
        /// <summary>
        /// A primary key without AutoIncrement, so the id must be supplied before insert.
        /// </summary>
        [SQLite.PrimaryKey]
        public long ProjectVesselScheduleId { get; set; }

        public long ProjectId { get; set; }

        public DateTime? VesselArrivalEstimatedDate { get; set; }

        public DateTime? VesselIntoDryDockEstimatedDate { get; set; }

        public DateTime? VesselOutOfDryDockEstimatedDate { get; set; }

        /// <summary>
        /// Day counts and totals are stored, not computed here, so whoever writes the dates must
        /// keep these in step.
        /// </summary>
        public int? DaysInDryDockEstimated { get; set; }

        public int? CreateId { get; set; }

        public DateTime? CreateDate { get; set; }

        public int? UpdateId { get; set; }

        public DateTime? UpdateDate { get; set; }

        public bool? IsDeleted { get; set; }

        public DateTime? VesselArrivalActualDate { get; set; }


        public DateTime? TSStartEstimatedDate { get; set; }

        public DateTime? TSStartActualDate { get; set; }

        public DateTime? TSFinishEstimatedDate { get; set; }

        public DateTime? TSFinishActualDate { get; set; }

        public DateTime? VesselIntoDryDockActualDate { get; set; }

        public DateTime? VesselOutOfDryDockActualDate { get; set; }

        public int? DaysInDryDockActual { get; set; }

        public int? TotalDaysBetweenTSStartAndTSFinishEstimated { get; set; }

        public int? TotalDaysBetweenTSStartAndTSFinishActual { get; set; }

        public decimal? ActiveTSPeriodEstimated { get; set; }

        public decimal? ActiveTSPeriodActual { get; set; }

        public decimal? TSManDaysActual { get; set; }

        public decimal? AverageNoOfCAEstimated { get; set; }

        public decimal? AverageNoOfCAActual { get; set; }

        public decimal? MaxTSManDaysRequestedByEstimated { get; set; }

        public bool? No_Drydocking { get; set; }
        public decimal? TSManDaysEstimated { get; set; }
        /// <summary>
        /// IsWebSync and the integer Sync are stored values only; this class gives them no meaning
        /// beyond their defaults of false and 0.
        /// </summary>
        public bool IsWebSync { get; set; }
        public DateTime? MobileUpdatedDate { get; set; }

        public int Sync { get; set; }
    }
}
