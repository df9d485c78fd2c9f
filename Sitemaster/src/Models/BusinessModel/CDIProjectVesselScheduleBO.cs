/*
 * Holds one project's vessel schedule: estimated and actual dates for arrival, dry dock entry and
 * exit, and TS start and finish, plus day counts, man-days and averages. The date properties,
 * No_Drydocking and TSManDaysEstimated store a new value only when it differs and then raise
 * PropertyChanged, so bound views refresh. Every other property is an auto-property that stores
 * silently. Nothing here computes a day count or period, so those stay as given even after a date
 * changes. The class never sets ScheduleHasChanged.
 */
using System;
using System.ComponentModel;

namespace Sitemaster.Models.BusinessModel
{
    public class CDIProjectVesselScheduleBO : INotifyPropertyChanged
    {

        /// <summary>
        /// Fields without an access modifier are private by default; they back the notifying date
        /// properties, and writing them directly raises no event.
        /// </summary>
        Nullable<DateTime> vesselArrivalEstimatedDate;
        Nullable<DateTime> vesselIntoDryDockEstimatedDate;
        Nullable<DateTime> vesselOutOfDryDockEstimatedDate;
        Nullable<DateTime> vesselArrivalActualDate;
        Nullable<DateTime> tSStartEstimatedDate;
        Nullable<DateTime> tSStartActualDate;
        Nullable<DateTime> tSFinishEstimatedDate;
        Nullable<DateTime> tSFinishActualDate;
        Nullable<DateTime> vesselIntoDryDockActualDate;
        Nullable<DateTime> vesselOutOfDryDockActualDate;
        Nullable<bool> no_Drydocking;

        /// <summary>
        /// Backs TSManDaysEstimated; TSManDaysActual has no such field and is an auto-property, so
        /// only the estimated value notifies.
        /// </summary>
        private Nullable<decimal> tSManDaysEstimated;

        /// <summary>
        /// Both ids are non-nullable Int64, so an unassigned instance holds 0 for each.
        /// </summary>
        public Int64 ProjectVesselScheduleId { get; set; }
        public Int64 ProjectId { get; set; }
        public Nullable<DateTime> VesselArrivalEstimatedDate
        {
            get { return vesselArrivalEstimatedDate; }
            set
            {
                // Lifted comparison of DateTime?: null to a date, or a date to null, counts as a
                // change; two dates with equal ticks but different DateTimeKind are equal, so no
                // event is raised.
                if (vesselArrivalEstimatedDate != value)
                {
                    vesselArrivalEstimatedDate = value;
                    this.OnPropertyChanged("VesselArrivalEstimatedDate");
                }
            }
        }
        public Nullable<DateTime> VesselIntoDryDockEstimatedDate
        {
            get { return vesselIntoDryDockEstimatedDate; }
            set
            {
                if (vesselIntoDryDockEstimatedDate != value)
                {
                    vesselIntoDryDockEstimatedDate = value;
                    this.OnPropertyChanged("VesselIntoDryDockEstimatedDate");
                }
            }
        }
        public Nullable<DateTime> VesselOutOfDryDockEstimatedDate
        {
            get { return vesselOutOfDryDockEstimatedDate; }
            set
            {
                if (vesselOutOfDryDockEstimatedDate != value)
                {
                    vesselOutOfDryDockEstimatedDate = value;
                    this.OnPropertyChanged("VesselOutOfDryDockEstimatedDate");
                }
            }       
        }
        /// <summary>
        /// DaysInDryDockEstimated is not derived from the into and out-of dry dock dates; changing
        /// those dates leaves this count unchanged until something sets it.
        /// </summary>
        public Nullable<int> DaysInDryDockEstimated { get; set; }
        public Nullable<int> CreateId { get; set; }
        public Nullable<DateTime> CreateDate { get; set; }
        public Nullable<int> UpdateId { get; set; }
        public Nullable<DateTime> UpdateDate { get; set; }
        public Nullable<bool> IsDeleted { get; set; }
        public Nullable<DateTime> VesselArrivalActualDate
        {
            get { return vesselArrivalActualDate; }
            set
            {
                if (vesselArrivalActualDate != value)
                {
                    vesselArrivalActualDate = value;
                    this.OnPropertyChanged("VesselArrivalActualDate");
                }
            }         
        }
        public Nullable<DateTime> TSStartEstimatedDate
        {
            get { return tSStartEstimatedDate; }
            set
            {
                if (tSStartEstimatedDate != value)
                {
                    tSStartEstimatedDate = value;
                    this.OnPropertyChanged("TSStartEstimatedDate");
                }
            }         
        }
        public Nullable<DateTime> TSStartActualDate
        {
            get { return tSStartActualDate; }
            set
            {
                if (tSStartActualDate != value)
                {
                    tSStartActualDate = value;
                    this.OnPropertyChanged("TSStartActualDate");
                }
            }         
        }
        public Nullable<DateTime> TSFinishEstimatedDate
        {
            get { return tSFinishEstimatedDate; }
            set
            {
                if (tSFinishEstimatedDate != value)
                {
                    tSFinishEstimatedDate = value;
                    this.OnPropertyChanged("TSFinishEstimatedDate");
                }
            }
        }
        public Nullable<DateTime> TSFinishActualDate
        {
            get { return tSFinishActualDate; }
            set
            {
                if (tSFinishActualDate != value)
                {
                    tSFinishActualDate = value;
                    this.OnPropertyChanged("TSFinishActualDate");
                }
            }
        }
        public Nullable<DateTime> VesselIntoDryDockActualDate
        {
            get { return vesselIntoDryDockActualDate; }
            set
            {
                if (vesselIntoDryDockActualDate != value)
                {
                    vesselIntoDryDockActualDate = value;
                    this.OnPropertyChanged("VesselIntoDryDockActualDate");
                }
            }
        }
        public Nullable<DateTime> VesselOutOfDryDockActualDate
        {
            get { return vesselOutOfDryDockActualDate; }
            set
            {
                if (vesselOutOfDryDockActualDate != value)
                {
                    vesselOutOfDryDockActualDate = value;
                    this.OnPropertyChanged("VesselOutOfDryDockActualDate");
                }
            }
        }
        /// <summary>
        /// Day counts, TS periods, actual man-days and CA averages are plain values; none of them
        /// is recalculated or notified when the schedule dates change.
        /// </summary>
        public Nullable<int> DaysInDryDockActual { get; set; }
        public Nullable<int> TotalDaysBetweenTSStartAndTSFinishEstimated { get; set; }
        public Nullable<int> TotalDaysBetweenTSStartAndTSFinishActual { get; set; }
        public Nullable<decimal> ActiveTSPeriodEstimated { get; set; }
        public Nullable<decimal> ActiveTSPeriodActual { get; set; }
        public Nullable<decimal> TSManDaysActual { get; set; }
        public Nullable<decimal> AverageNoOfCAEstimated { get; set; }
        public Nullable<decimal> AverageNoOfCAActual { get; set; }
        public Nullable<decimal> MaxTSManDaysRequestedByEstimated { get; set; }

        public Nullable<bool> No_Drydocking
        {
            get { return no_Drydocking; }
            set
            {
                // Three-state flag: going from null to false differs and raises the event, while
                // setting false again returns early.
                if (no_Drydocking != value)
                {
                    no_Drydocking = value;
                    this.OnPropertyChanged("No_Drydocking");
                }
            }
        }
        /// <summary>
        /// NoDrydockingState is a separate non-nullable bool that defaults to false; this class
        /// does not keep it in step with No_Drydocking.
        /// </summary>
        public Boolean NoDrydockingState { get; set; }
        public Boolean IsImmersedPosition { get; set; }
        public Nullable<decimal> TSManDaysEstimated
        {
            get { return tSManDaysEstimated; }
            set
            {
                // Decimal comparison is by value: with 3.5 stored, assigning 3.50 is equal, so the
                // old scale stays and no event fires.
                if (tSManDaysEstimated != value)
                {
                    tSManDaysEstimated = value;
                    this.OnPropertyChanged("TSManDaysEstimated");
                }
            }
        }
        /// <summary>
        /// These is* flags are nullable bools with no notification; null, false and true are three
        /// distinct values.
        /// </summary>
        public Nullable<Boolean> isVesselArrivalEstimatedDate { get; set; }
        public Nullable<Boolean> isTSStartEstimatedDate { get; set; }
        public Nullable<Boolean> isVesselIntoDryDockDate { get; set; }
        public Nullable<Boolean> isVesselOutDryDockDate { get; set; }
        public Nullable<Boolean> isTSFinalEstimatedDate { get; set; }
        /// <summary>
        /// Non-nullable, so a new instance starts with this false.
        /// </summary>
        public Boolean IsTSFinishActualEnabled { get; set; }
        /// <summary>
        /// Plain auto-property; unlike the schedule dates, it raises no event when set.
        /// </summary>
        public Nullable<DateTime> MobileUpdatedDate { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        // NOTIFY PROPERTY CHANGED. IF THIS CONDITION IS NESSARY THEN WE NEED TO 
        // NOTIFY MANUALLY OTHERWISE VIEW / UI WILL NOT UPDATE
        private void OnPropertyChanged(string propertyname)
        {
            // Skipping the call when there are no subscribers avoids a NullReferenceException from
            // invoking a null event.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyname));
            }
        }

        /// <summary>
        /// Will be TRUE only if any Schedule value has changed
        /// </summary>
        public Boolean ScheduleHasChanged { get; set; }
    }
}
