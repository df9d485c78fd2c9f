/*
 * Holds one coating-defect entry for an inspection record, plus a second plain record keyed by
 * inspection record id, each with a soft-delete flag and audit fields. In the defect type, only
 * the optional other-defect id and the free text raise PropertyChanged, and only on a real change.
 * The class does not declare INotifyPropertyChanged, so subscribers attach to the event itself.
 */
using System;
using System.Runtime.CompilerServices;
using Sitemaster.Utility;

namespace Sitemaster.Models.BusinessModel
{
    public class CoatingDefectsBO
    {
        public long CoatingDefectsId { get; set; }
        public long InspectionRecordId { get; set; }
        public long DefectId { get; set; }
        private long? otherCoatingDefectId;
        public long? OtherCoatingDefectId
        {
            get { return this.otherCoatingDefectId; }
            set
            {
                // Lifted comparison on long? means null to null raises nothing, while null to 5 or
                // 5 to null raises once.
                if (value != this.otherCoatingDefectId)
                {
                    this.otherCoatingDefectId = value;
                    OnPropertyChanged("OtherCoatingDefectId");
                }
            }
        }
        /// <summary>
        /// This is a shallow MemberwiseClone, so the copy shares the original's PropertyChanged
        /// subscribers and a later change on either object notifies those same handlers.
        /// </summary>
        public CoatingDefectsBO copyByValue()
        {
            return (CoatingDefectsBO)this.MemberwiseClone();
        }

        private string othersFreeText;
        public string OthersFreeText
        {
            get { return this.othersFreeText; }
            set
            {
                if (value != this.othersFreeText)
                {
                    this.othersFreeText = value;
                    OnPropertyChanged("OthersFreeText");
                }
            }
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        void OnPropertyChanged(string propertyname)
        {
            if (PropertyChanged != null)
            {
                this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyname));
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
    }

    /// <summary>
    /// AC_DCBO has no change notification. Unlike CoatingDefectsBO, its CreatedBy and CreatedDate
    /// are nullable, so an unset record reads null rather than 0 or DateTime.MinValue.
    /// </summary>
    public class AC_DCBO
    {
        public long IRACID { get; set; }
        public long InspectionRecordsID { get; set; }

        public bool IsDeleted { get; set; }
        [IgnoreCompare]
        public long? CreatedBy { get; set; }
        [IgnoreCompare]
        public DateTime? CreatedDate { get; set; }
        [IgnoreCompare]
        public long? UpdatedBy { get; set; }
        [IgnoreCompare]
        public DateTime? UpdatedDate { get; set; }
    }
}
