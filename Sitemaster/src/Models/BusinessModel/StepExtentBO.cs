/*
 * Holds one surface preparation step's extent and quality entries for an inspection record, with
 * the specified, recommended and free-text values and reference standards alongside. ActualExtent,
 * OtherExtent and ActualQuality raise PropertyChanged through OnPropertyChanged, ActualQuality by
 * its own rule; the other members are plain auto-properties.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Plugin.Connectivity;
using Sitemaster.Utility;
 
namespace Sitemaster.Models.BusinessModel
{
    public class StepExtentBO : INotifyPropertyChanged
    {

        public long StepId { get; set; }
        public long SurfacePrepStepId { get; set; }
        public Nullable<long> SysPosId { get; set; }
        public long InspectionRecordId { get; set; }
        public string ActualStandartQuality { get; set; }
        private Nullable<long> actualExtent;
        public Nullable<long> ActualExtent 
        {
            get
            {
                return actualExtent;
            }
            set
            {
                if (actualExtent != value)
                {
                    actualExtent = value;
                    OnPropertyChanged("ActualExtent");
                }
            }
        }

        /// <summary>
        /// A separate flag that this class never derives from ActualExtent, so whoever sets
        /// ActualExtent must keep it in step.
        /// </summary>
        public bool IsActualExtentNullOrEmpty { get; set; }

        private Nullable<decimal> otherExtent;
        public Nullable<decimal> OtherExtent
        {
            get
            {
                return otherExtent;
            }
            set
            {
                if (otherExtent != value)
                {
                    otherExtent = value;
                    OnPropertyChanged("OtherExtent");
                }
            }
        }

        public bool IsDeleted { get; set; }

        [IgnoreCompare]
        public long CreatedBy { get; set; }
        
        [IgnoreCompare]
        public Nullable<DateTime> CreatedDate { get; set; }

        [IgnoreCompare]
        public Nullable<long> UpdatedBy { get; set; }

        [IgnoreCompare]
        public Nullable<DateTime> UpdatedDate { get; set; }
        public int MainSeqNo { get; set; }
        public string Method { get; set; }
        public string Extent { get; set; }
        // Create the event declaration.
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises the event for the given name only when a handler is attached. ActualExtent and
        /// OtherExtent call it on every change, null included.
        /// </summary>
        private void OnPropertyChanged(string propertyname)
        {
            //IF PropertyChanged is not null, means somewhere in UI they have 
            //subscribed to this event. We invoke that event.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyname));
            }
        }

        private string actualQuality;

        public string ActualQuality
        {
            get { return actualQuality; }
            set
            {
                if (actualQuality != value)
                {
                    // An assignment over null is stored silently, while later changes notify,
                    // including a change to null; after that, the next value is silent again. For
                    // example: null to "A" raises no event, "A" to "B" raises one, "B" to null
                    // raises one, and null to "A" raises none.
                    if (actualQuality != null)                                     // This is to avoid onpropertychanged during initial binding
                    {
                        actualQuality = value;
                        OnPropertyChanged("ActualQuality");
                    }
                    else
                        actualQuality = value;
                }
            }
        }

        public string StandardQuality { get; set; }
        public string Notes { get; set; }
        /// <summary>
        /// This class declares no constructor, so these lists start null until assigned.
        /// </summary>
        public List<string> OptionalRequirements { get; set; }
        public List<string> OptionalFreeText { get; set; }
        public List<string> RecomFreeText { get; set; }
        public Nullable<long> RecommExtent { get; set; }
        public Nullable<decimal> OtherRecommExtent { get; set; }
        public string SpecifiedExtent { get; set; }
        public Nullable<decimal> OtherSSExtent { get; set; }
        public Nullable<long> ReferenceCode { get; set; }
        public List<RefStdBO> RefStdValues { get; set; }
    }

}
