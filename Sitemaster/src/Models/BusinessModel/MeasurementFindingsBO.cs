/*
 * Holds one set of measured findings for a measurement entry within an inspection record: soluble
 * salt, surface profile with its device reading, dust level and radius. Each finding sits in a
 * private nullable field whose setter raises PropertyChanged only on a real change, and null is
 * kept distinct from zero. The class declares no INotifyPropertyChanged, so listeners subscribe to
 * the event directly. Ids, the delete flag and audit fields raise nothing.
 */
using Sitemaster.Utility;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Sitemaster.Models.BusinessModel
{
    public class MeasurementFindingsBO
    {
        public long Id { get; set; }
        public long MeasurementsId { get; set; }
        public long InspectionRecordId { get; set; }
        private decimal? solubleSaltVal;
        public decimal? SolubleSaltVal
        {
            get { return this.solubleSaltVal; }
            set
            {
                // Decimal equality ignores trailing zeros, so 2.5 replaced by 2.50 raises nothing
                // and the stored value stays 2.5. Moving from null to 0 does raise an event.
                if (this.solubleSaltVal != value)
                {
                    this.solubleSaltVal = value;
                    OnPropertyChanged("SolubleSaltVal");
                }
            }
        }

        /// <summary>
        /// This holds a whole-number value, so unlike SolubleSaltVal it cannot store a fractional
        /// reading.
        /// </summary>
        private long? surfaceProfileVal;
        public long? SurfaceProfileVal
        {
            get { return this.surfaceProfileVal; }
            set
            {
                if (this.surfaceProfileVal != value)
                {
                    this.surfaceProfileVal = value;
                    OnPropertyChanged("SurfaceProfileVal");
                }
            }
        }

        /// <summary>
        /// The coded profile value and this text are stored separately, and nothing here clears or
        /// syncs one when the other is set.
        /// </summary>
        private string surfaceProfileValFreeText;
        public string SurfaceProfileValFreeText
        {
            get { return this.surfaceProfileValFreeText; }
            set
            {
                if (this.surfaceProfileValFreeText != value)
                {
                    this.surfaceProfileValFreeText = value;
                    OnPropertyChanged("SurfaceProfileValFreeText");
                }
            }
        }

        private string surfaceProfileDeviceVal;
        public string SurfaceProfileDeviceVal
        {
            get { return this.surfaceProfileDeviceVal; }
            set
            {
                if (this.surfaceProfileDeviceVal != value)
                {
                    this.surfaceProfileDeviceVal = value;
                    OnPropertyChanged("SurfaceProfileDeviceVal");
                }
            }
        }

        /// <summary>
        /// This holds a nullable decimal, separate from the string SurfaceProfileDeviceVal, and
        /// setting one leaves the other as it was.
        /// </summary>
        private decimal? surfaceProfileDeviceValFreeText;
        public decimal? SurfaceProfileDeviceValFreeText
        {
            get { return this.surfaceProfileDeviceValFreeText; }
            set
            {
                if (this.surfaceProfileDeviceValFreeText != value)
                {
                    this.surfaceProfileDeviceValFreeText = value;
                    OnPropertyChanged("SurfaceProfileDeviceValFreeText");
                }
            }
        }

        private long? dustLevelVal;
        public long? DustLevelVal
        {
            get { return this.dustLevelVal; }
            set
            {
                if (this.dustLevelVal != value)
                {
                    this.dustLevelVal = value;
                    OnPropertyChanged("DustLevelVal");
                }
            }
        }

        private long? radiusVal;
        public long? RadiusVal
        {
            get { return this.radiusVal; }
            set
            {
                if (this.radiusVal != value)
                {
                    this.radiusVal = value;
                    OnPropertyChanged("RadiusVal");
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
            // The null-conditional invoke reads the event field once. With no subscribers the call
            // is a no-op and the args object is never created.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyname));
        }
    }
}
