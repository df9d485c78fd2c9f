/*
 * Models one inspection finding whose six code properties raise PropertyChanged only when their
 * value actually changes, so bound views can follow them. The text, flag and id properties are
 * plain and raise nothing. Each code setter first writes its private field and then calls
 * OnPropertyChanged with the property's own name. copyByValue returns a field-by-field copy.
 */
using System;
using System.ComponentModel;
using Sitemaster.Utility;

namespace Sitemaster.Models.BusinessModel
{
    public class InspectionFindingsBO : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Backing fields for the notifying code properties. ExtentCode is stored in extendCode,
        /// and CoatingDefectDetailsTypeCode is stored in coatingDefectsDetailsTypeCode.
        /// </summary>
        private Nullable<long> foulingTypeCode;
        private Nullable<long> coatingConditionTypeCode;
        private Nullable<long> coatingDefectsTypeCode;
        private Nullable<long> coatingDefectsDetailsTypeCode;
        private Nullable<long> extendCode;
        private Nullable<long> dispersionCode;

        #region Property

        public long InspectionFindingsID { get; set; }

        public long InspectionRecordsID { get; set; }

        public Nullable<long> FoulingTypeCode
        {
            get
            {
                return foulingTypeCode;
            }
            set
            {
                // The lifted != on Nullable<long> treats two nulls as equal. Setting null over
                // null, or 4 over 4, raises no event, while going from null to 4 or from 4 to null
                // does.
                if (foulingTypeCode != value)
                {
                    foulingTypeCode = value;

                    OnPropertyChanged("FoulingTypeCode");
                }
            }
        }

        /// <summary>
        /// MemberwiseClone copies every field, including the PropertyChanged delegate. Handlers
        /// attached to the original before this call therefore also receive the copy's
        /// notifications. Strings are shared, but they are immutable.
        /// </summary>
        public InspectionFindingsBO copyByValue()
        {
            return (InspectionFindingsBO)this.MemberwiseClone();
        }

        public Nullable<long> CoatingConditionTypeCode
        {
            get
            {
                return coatingConditionTypeCode;
            }
            set
            {
                if (coatingConditionTypeCode != value)
                {
                    coatingConditionTypeCode = value;

                    OnPropertyChanged("CoatingConditionTypeCode");
                }
            }
        }

        public Nullable<long> CoatingDefectsTypeCode
        {
            get
            {
                return coatingDefectsTypeCode;
            }
            set
            {
                if (coatingDefectsTypeCode != value)
                {
                    coatingDefectsTypeCode = value;

                    OnPropertyChanged("CoatingDefectsTypeCode");
                }
            }
        }

        public Nullable<long> CoatingDefectDetailsTypeCode
        {
            get
            {
                return coatingDefectsDetailsTypeCode;
            }
            set
            {
                if (coatingDefectsDetailsTypeCode != value)
                {
                    coatingDefectsDetailsTypeCode = value;

                    OnPropertyChanged("CoatingDefectDetailsTypeCode");
                }
            }
        }

        public string CoatingDefectFreeText { get; set; }

        public Nullable<long> ExtentCode
        {
            get
            {
                return extendCode;
            }
            set
            {
                if (extendCode != value)
                {
                    extendCode = value;

                    // The name passed must be the property's name, not the field extendCode, or
                    // listeners bound to ExtentCode would miss the change.
                    OnPropertyChanged("ExtentCode");
                }
            }
        }

        public Nullable<long> DispersionCode
        {
            get
            {
                return dispersionCode;
            }
            set
            {
                if (dispersionCode != value)
                {
                    dispersionCode = value;

                    OnPropertyChanged("DispersionCode");
                }
            }
        }

        public string AdditionalInfo { get; set; }

        public Nullable<bool> IsDelete { get; set; }

        public Nullable<decimal> NoFoulingExtentType { get; set; }

        public Nullable<long> MobileFoulingTypeCodeTemp { get; set; }

        /// <summary>
        /// The only property in this class marked IgnoreCompare.
        /// </summary>
        [IgnoreCompare]
        public bool CommonDefectType { get; set; }

        #endregion

        #region Method

        /// <summary>
        /// Does nothing when no handler is attached; otherwise raises the event with this instance
        /// as sender and the given property name.
        /// </summary>
        private void OnPropertyChanged(string propertyname)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyname));
            }
        }

        #endregion
    }
}
