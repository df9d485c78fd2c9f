/*
 * Holds one immersion record for a project, inspection record and system position, with a list of
 * zone ids and a list of recoat time rows. Only the four date, time and temperature properties
 * with private backing fields raise PropertyChanged, and each does so only when the new value
 * differs from the stored one. The other members are plain auto-properties or a public field, and
 * changing them does not notify a bound view.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Sitemaster.Models.BusinessModel
{
    public class ActualImmersionFI : INotifyPropertyChanged
    {
        public long ProjectId { get; set; }        
        public long inspectionRecordsId { get; set; }
        public long IRSysPosId { get; set; }
        public List<long> ZoneList { get; set; }   
        public bool ConditionImmersed { get; set; }
        public DateTime? FullApplicationSystemDate { get; set; }
        
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged with the given name. When no handler is attached, the null check
        /// makes it a no-op, so setters can call it before any view binds.
        /// </summary>
        private void OnPropertyChanged(string propertyname)
        {
            if (PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyname));
            }
        }

        /// <summary>
        /// Assigning this field directly stores the date without calling OnPropertyChanged. Only
        /// the ActualImmersionDate setter notifies.
        /// </summary>
        public DateTime? actualImmersionDate = null;
        public DateTime? ActualImmersionDate
        {
            get { return actualImmersionDate; }
            set
            {
                // Nullable comparison: null to null counts as equal and raises nothing, while null
                // to a date, or one date to a different date, stores the value and raises once.
                if (actualImmersionDate != value)
                {
                    actualImmersionDate = value;
                    OnPropertyChanged("ActualImmersionDate");
                }
            }
        }

        public string notificationData { get; set; }

        private TimeSpan? actualImmersionTime;
        public TimeSpan? ActualImmersionTime
        {
            get { return actualImmersionTime; }
            set
            {
                if (actualImmersionTime != value)
                {
                    actualImmersionTime = value;
                    OnPropertyChanged("ActualImmersionTime");
                }
            }
        }
        private long? minImmersionTemp;
        public long? MinImmersionTemp
        {
            get { return minImmersionTemp; }
            set
            {
                if (minImmersionTemp != value)
                {
                    minImmersionTemp = value;
                    OnPropertyChanged("MinImmersionTemp");
                }
            }
        }

        private TimeSpan? recomImmersionTime;
        public TimeSpan? RecomImmersionTime
        {
            get { return recomImmersionTime; }
            set
            {
                if (recomImmersionTime != value)
                {
                    recomImmersionTime = value;
                    OnPropertyChanged("RecomImmersionTime");
                }
            }
        }

        private DateTime? recomImmersionDate;
        public DateTime? RecomImmersionDate
        {
            get { return recomImmersionDate; }
            set
            {
                if (recomImmersionDate != value)
                {
                    recomImmersionDate = value;
                    OnPropertyChanged("RecomImmersionDate");
                }
            }
        }        

        public List<RecoatTimesBO> recoatTimeDetails { get; set; }  
        
    }
}
