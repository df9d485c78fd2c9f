/*
 * Holds one additional-operation entry linked to an inspection record and an operation by id. Only
 * the free text raises PropertyChanged, and only when its value changes. It also offers a shallow
 * copy helper and audit fields, while ids and flags are plain auto-properties that raise nothing.
 */
using Sitemaster.Utility;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System;
namespace Sitemaster.Models.BusinessModel
{
    public class AdditionalOperationsBO : INotifyPropertyChanged
    {

        public long AdditionalOperationsId { get; set; }
        public long InspectionRecordId { get; set; }
        public long OperationId { get; set; }
        private string othersFreeText;
        public string OthersFreeText
        {
            get { return this.othersFreeText; }
            set
            {
                // String != compares content ordinally, so assigning the same text again raises
                // nothing, while moving from null to an empty string counts as a change.
                if (this.othersFreeText != value)
                {
                    this.othersFreeText = value;
                    OnPropertyChanged("OthersFreeText");
                }
            }
        }

        /// <summary>
        /// MemberwiseClone copies every field, including the PropertyChanged delegate, so the clone
        /// starts with the original's subscribers.
        /// </summary>
        public AdditionalOperationsBO copyByValue()
        {
            return (AdditionalOperationsBO)this.MemberwiseClone();
        }
        public event PropertyChangedEventHandler PropertyChanged;
        void OnPropertyChanged(string propertyname)
        {
            if (PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyname));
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

        public static implicit operator List<object>(AdditionalOperationsBO v)
        {
            return null;
        }
    }
}
