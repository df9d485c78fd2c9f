/*
 * Describes a multi-position inspection entry and the zones under it. MultiPositionBO is a plain
 * container holding a position id and flags, DFT min/avg/max, observable collections of
 * operations, defects and audio files, immersion dates and times, and a list of MultizoneBO zones.
 * Each MultizoneBO tracks its own volumes, DFT readings and extents with change notification,
 * while its operations and defects are plain lists. Nothing here computes averages, checks min ≤
 * avg ≤ max, or copies values between a position and its zones.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Sitemaster.Models.BusinessModel
{
    public class MultiPositionBO
    {
        public bool IsMultiPositionEdit { get; set; }
        public long IrSysPosId { get; set; }
        public bool IsActive { get; set; }
        /// <summary>
        /// This is a plain List, so adding or removing zones raises no collection event, and the
        /// property is null until assigned.
        /// </summary>
        public List<MultizoneBO> Zonelist { get; set; }
        public bool IsSubPosition { get; set; }
        public bool isTank { get; set; }
        public long position { get; set; }
        public long ProductId { get; set; }
        public long? SSMainSystemCoatsId { get; set; }

        /// <summary>
        /// These position-level DFT values are separate from each zone's DFTMin, DFTAvg and DFTMax,
        /// and updating a zone does not change them.
        /// </summary>
        public bool DFTMeasured { get; set; }
        public decimal? DFTMin { get; set; }
        public decimal? DFTAvg { get; set; }
        public decimal? DFTMax { get; set; }
        /// <summary>
        /// ObservableCollection raises add and remove events, but replacing the whole collection
        /// raises none because this property has no notification. All three collections start null.
        /// </summary>
        public ObservableCollection<AdditionalOperationsBO> AdditionalOperations { get; set; }
        public ObservableCollection<CoatingDefectsBO> CoatingDefects { get; set; }
        public string Note { get; set; }
        public long? Extent { get; set; }
        public decimal? OtherExtent { get; set; }
        public string PositionName { get; set; }
        public ObservableCollection<InspectionAudioBO> AudioFiles { get; set; }
        /// <summary>
        /// Date and time of day sit in separate nullable properties, and either can be set without
        /// the other, so readers must handle one being null.
        /// </summary>
        public DateTime? ActualImmersionDate { get; set; }
        public TimeSpan? ActualImmersionTime { get; set; }
        public long? MinImmersionTemp { get; set; }
        public TimeSpan? RecomImmersionTime { get; set; }
        public DateTime? RecomImmersionDate { get; set; }
        public long InspectionRecordId { get; set; }
        public bool IsOtherPosition { get; set; }
     
        public DateTime? AGValidaitonDate { get; set; }
    }

    public class MultizoneBO : System.ComponentModel.INotifyPropertyChanged
    {
        public long ZoneId { get; set; }
        public string ZoneName { get; set; }
        public string PositionName { get; set; }
        public bool Active { get; set; }

        public long InspectionRecordId { get; set; }
        public decimal? InspectionProgress { get; set; }

        /// <summary>
        /// The backing field is public, so assigning recommVolume directly bypasses the setter and
        /// raises no RecommVolume event.
        /// </summary>
        public decimal? recommVolume;
        public decimal? RecommVolume
        {
            get { return this.recommVolume; }
            set
            {
                if (this.recommVolume != value)
                {
                    this.recommVolume = value;
                    OnPropertyChanged("RecommVolume");
                }
            }
        }

        /// <summary>
        /// This is non-nullable, so it starts false, and only a true/false flip notifies.
        /// </summary>
        private bool dftMeasured;
        public bool DFTMeasured
        {
            get { return this.dftMeasured; }
            set
            {
                if (this.dftMeasured != value)
                {
                    this.dftMeasured = value;
                    OnPropertyChanged("DFTMeasured");
                }
            }
        }
       
        /// <summary>
        /// Like dftAvg and dftMax, this backing field is public, so write through DFTMin to keep
        /// listeners informed. Decimal equality treats 12.0 and 12.00 as equal, so no event fires
        /// between them.
        /// </summary>
        public decimal? dftMin;
        public decimal? DFTMin
        {
            get { return this.dftMin; }
            set
            {
                if (this.dftMin != value)
                {
                    this.dftMin = value;
                    OnPropertyChanged("DFTMin");
                }
            }
        }

        public decimal? dftAvg;
        public decimal? DFTAvg
        {
            get { return this.dftAvg; }
            set
            {
                if (this.dftAvg != value)
                {
                    this.dftAvg = value;
                    OnPropertyChanged("DFTAvg");
                }
            }
        }

        public decimal? dftMax;
        public decimal? DFTMax
        {
            get { return this.dftMax; }
            set
            {
                if (this.dftMax != value)
                {
                    this.dftMax = value;
                    OnPropertyChanged("DFTMax");
                }
            }
        }
        private decimal? actualVolume;
        public decimal? ActualVolume
        {
            get { return this.actualVolume; }
            set
            {
                if (this.actualVolume != value)
                {
                    this.actualVolume = value;
                    OnPropertyChanged("ActualVolume");
                }
            }
        }
        /// <summary>
        /// This is a plain reference, and replacing it raises no event on this zone.
        /// </summary>
        public BELRANIXProductsInfoBO ProductInformation { get; set; }
        public string Note { get; set; }
        /// <summary>
        /// Unlike MultiPositionBO's ObservableCollection of the same item types, these are plain
        /// Lists, so adding items raises no collection events. Both start null.
        /// </summary>
        public List<AdditionalOperationsBO> AdditionalOperation { get; set; }
        public List<CoatingDefectsBO> CoatingDefects { get; set; }

        private long? extent;
        public long? Extent
        {
            get { return this.extent; }
            set
            {
                if (this.extent != value)
                {
                    this.extent = value;
                    OnPropertyChanged("Extent");
                }
            }
        }

        private decimal? otherExtent;
        public decimal? OtherExtent
        {
            get { return this.otherExtent; }
            set
            {
                if (this.otherExtent != value)
                {
                    this.otherExtent = value;
                    OnPropertyChanged("OtherExtent");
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
    }
}
