/*
 * Links one test to an inspection record by id, with optional free text, a soft-delete flag and
 * audit fields. Only OthersFreeText raises PropertyChanged, and only when its content changes. The
 * class does not declare INotifyPropertyChanged.
 */
using Sitemaster.Utility;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Sitemaster.Models.BusinessModel
{
    public class MeasurementsBO
    {
        public long MeasurementsId { get; set; }
        public long InspectionRecordId { get; set; }
        public long TestId { get; set; }
        private string othersFreeText;
        public string OthersFreeText
        {
            get { return this.othersFreeText; }
            set
            {
                // Under ordinal string comparison, moving from null to empty or changing any
                // letter's case notifies, while reassigning identical text does not.
                if (this.othersFreeText != value)
                {
                    this.othersFreeText = value;
                    OnPropertyChanged("OthersFreeText");
                }
            }
        }
        public bool IsDeleted { get; set; }
        [IgnoreCompare]
        public long CreatedBy { get; set; }
        [IgnoreCompare]
        public DateTime CreatedDate { get; set; }
        [IgnoreCompare]
        public long? UpdatedBy { get; set; }
        [IgnoreCompare]
        public DateTime? UpdatedDate { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;
        void OnPropertyChanged(string propertyname)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyname));
        }
    }
}
