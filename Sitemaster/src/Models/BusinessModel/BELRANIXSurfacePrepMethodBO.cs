/*
 * Holds one surface preparation method entry for an inspection record. It keeps the chosen method
 * id and text, free text, an observed flag, an extent id or other extent value, and an inspection
 * date stored both as a DateTime and as a separate string, plus deletion and audit fields. The
 * seven properties with backing fields raise PropertyChanged on a real change. Id,
 * IsFreeTextVisible, InspectionRecordId, ExtentId, ExtentText, IsDeleted and the audit fields do
 * not notify.
 */
using System;
using System.ComponentModel;
using Sitemaster.Utility;

namespace Sitemaster.Models.BusinessModel
{
    public class BELRANIXSurfacePrepMethodBO : INotifyPropertyChanged
    {
        public long Id { get; set; }

        private long? methodId;
        public long? MethodId
        {
            get { return methodId; }
            set 
            { 
                if(methodId != value)
                {
                    methodId = value;
                    OnPropertyChanged("MethodId");
                }
            }
        }

        private string methodText;
        public string MethodText
        {
            get { return methodText; }
            set 
            {
                // String != compares contents, so reassigning an equal string, even a different
                // instance, raises nothing. Changing null to an empty string does raise.
                if(methodText != value)
                {
                    methodText = value;
                    OnPropertyChanged("MethodText");
                }
            }
        }

        private string othersFreeText;
        public string OthersFreeText
        {
            get { return othersFreeText; }
            set 
            {
                if(othersFreeText != value)
                {
                    othersFreeText = value;
                    OnPropertyChanged("OthersFreeText");
                }
            }
        }

        public bool? IsFreeTextVisible { get; set; }
        public long InspectionRecordId { get; set; }

        private bool? observedByValdalor;
        public bool? ObservedByValdalor
        {
            get { return observedByValdalor; }
            set 
            { 
                if(observedByValdalor != value)
                {
                    observedByValdalor = value;
                    OnPropertyChanged("ObservedByValdalor");
                }
            }
        }
        /// <summary>
        /// ExtentId and OtherExtent are independent, and neither setter clears or updates the
        /// other.
        /// </summary>
        public long? ExtentId { get; set; }    

        private decimal? otherExtent;
        public decimal? OtherExtent
        {
            get { return otherExtent; }
            set 
            { 
                // Decimal equality is by value, so after 1.0 is stored, assigning 1.00 counts as
                // equal: it raises nothing and the stored value keeps its first scale.
                if(otherExtent != value)
                {
                    otherExtent = value;
                    OnPropertyChanged("OtherExtent");
                }
            }
        }        

        public string ExtentText { get; set; }
        
        private DateTime? inspectionDate;
        public DateTime? InspectionDate
        {
            get { return inspectionDate; }
            set
            {
                if (inspectionDate != value)
                {
                    inspectionDate = value;
                    OnPropertyChanged("InspectionDate");
                }
            }
        }

        /// <summary>
        /// Nothing here derives this string from InspectionDate or the reverse, so code that sets
        /// one must set the other itself.
        /// </summary>
        private string inspectionDateDDMMYYYY;
        public string InspectionDateDDMMYYYY
        {
            get { return inspectionDateDDMMYYYY; }
            set 
            {
                if (inspectionDateDDMMYYYY != value)
                {
                    inspectionDateDDMMYYYY = value;
                    OnPropertyChanged("InspectionDateDDMMYYYY");
                }
            }
        }            
        public bool IsDeleted { get; set; }
        /// <summary>
        /// These four audit members are the only ones in the class tagged with IgnoreCompare.
        /// </summary>
        [IgnoreCompare]
        public long? CreatedBy { get; set; }
        [IgnoreCompare]
        public DateTime? CreatedDate { get; set; }
        [IgnoreCompare]
        public long? UpdatedBy { get; set; }
        [IgnoreCompare]
        public DateTime? UpdatedDate { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Does nothing when no handler is attached; otherwise it passes this instance as the
        /// sender.
        /// </summary>
        private void OnPropertyChanged(string propertyname)
        {
            if (PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyname));
            }
        }
    }
}
