/*
 * Holds one product row of an inspection record: extents, film thickness readings, volumes,
 * timing, and nested lists of components, batches, extra coats and zones. It reports edits through
 * INotifyPropertyChanged. Every notifying property follows one pattern: a backing store, and a
 * setter that compares the new value with != and only on a change stores it and calls
 * OnPropertyChanged with the property's own name as a string literal. Plain auto-properties raise
 * nothing when set. copyByValue gives a shallow copy that shares the source's lists and event
 * subscribers.
 */
using Sitemaster.Utility;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Sitemaster.Models.BusinessModel
{
    public class BELRANIXProductsInfoBO : INotifyPropertyChanged
    {
        public long MasterProductId { get; set; }
        public string BELRANIXStatus { get; set; }
        public string SystemPosition { get; set; }
        public long? SystemPosId { get; set; }
        public long IrSysPostionId { get; set; }
        public string BreadCrumbs1 { get; set; }
        public string CoatingDescription { get; set; }
        public bool? IsSingleUnit { get; set; }
        /// <summary>
        /// Public auto-property that serves as the store behind ProductsInfoId. Writing
        /// productsInfoId directly changes the same value but raises no PropertyChanged.
        /// </summary>
        public long? productsInfoId
        {
            get; set;
        }
        public long? ProductsInfoId
        {
            get { return productsInfoId; }
            set
            {
                // The lifted != on long? treats two nulls as equal. So writing null over null
                // raises nothing, while going from 5 to null or from null to 5 raises
                // ProductsInfoId.
                if (productsInfoId != value)
                {
                    productsInfoId = value;
                    OnPropertyChanged("ProductsInfoId");
                }
            }
        }

        public long? WebProductsInfoId
        {
            get; set;
        }
        public long InspectionRecordId
        {
            get; set;
        }
        public long? SSMainSystemCoatsId
        {
            get; set;
        }
        public long? SSMinorSystemCoatsId
        {
            get; set;
        }
        /// <summary>
        /// Store behind Productid. It starts at 0, so assigning 0 to a new object raises nothing.
        /// </summary>
        public long productid { get; set; }
        public long Productid
        {
            get { return productid; }
            set
            {
                if (productid != value)
                {
                    productid = value;
                    OnPropertyChanged("Productid");
                }
            }
        }

        /// <summary>
        /// Store behind ProductName. String != compares contents, so assigning an equal string from
        /// another instance raises nothing.
        /// </summary>
        public string productName { get; set; }
        public string ProductName
        {
            get { return productName; }
            set
            {
                if (productName != value)
                {
                    productName = value;
                    OnPropertyChanged("ProductName");
                }
            }
        }
        private long productSequenceID;
        /// <summary>
        /// Renaming this property also needs the literal passed to OnPropertyChanged changed, or
        /// listeners receive a name that no longer exists.
        /// </summary>
        public long ProductSequenceID { get { return productSequenceID; } set { if (productSequenceID != value) { productSequenceID = value; OnPropertyChanged("ProductSequenceID"); } } }

        private long? actualExtent;
        public long? ActualExtent
        {
            get { return actualExtent; }
            set { if (actualExtent != value) { actualExtent = value; OnPropertyChanged("ActualExtent"); } }
        }

        private decimal? otherExtent;
        public decimal? OtherExtent
        {
            get { return otherExtent; }
            set { if (otherExtent != value) { otherExtent = value; OnPropertyChanged("OtherExtent"); } }
        }

        /// <summary>
        /// Plain auto-property: setting it raises no PropertyChanged, unlike the extent properties
        /// around it.
        /// </summary>
        public string ActualStandartQuality
        {
            get; set;
        }

        private long? recomExtent;
        public long? RecomExtent
        {
            get { return recomExtent; }
            set { if (recomExtent != value) { recomExtent = value; OnPropertyChanged("RecomExtent"); } }
        }

        private decimal? otherRecomExtent;
        public decimal? OtherRecomExtent
        {
            get { return otherRecomExtent; }
            set { if (otherRecomExtent != value) { otherRecomExtent = value; OnPropertyChanged("OtherRecomExtent"); } }
        }
        
        private decimal? lossFactor;
        public decimal? LossFactor
        {
            get { return lossFactor; }
            set { if (lossFactor != value) { lossFactor = value; OnPropertyChanged("LossFactor"); } }
        }

        private decimal? actualThinning;
        public decimal? ActualThinning
        {
            get { return actualThinning; }
            set { if (actualThinning != value) { actualThinning = value; OnPropertyChanged("ActualThinning"); } }
        }
        
        private long? dryingAvgSurfaceTemp;
        public long? DryingAvgSurfaceTemp
        {
            get { return dryingAvgSurfaceTemp; }
            set { if (dryingAvgSurfaceTemp != value) { dryingAvgSurfaceTemp = value; OnPropertyChanged("DryingAvgSurfaceTemp"); } }
        }

        private bool? dftMeasured;
        public bool? DFTMeasured
        {
            get { return dftMeasured; }
            set { if (dftMeasured != value) { dftMeasured = value; OnPropertyChanged("DFTMeasured"); } }
        }

        /// <summary>
        /// DFTSpecified is plain, while DFTMin, DFTAvg and DFTMax notify. Nothing here checks that
        /// the minimum, average and maximum are in order.
        /// </summary>
        public decimal? DFTSpecified
        {
            get; set;
        }

        /// <summary>
        /// Decimal != compares numeric value, not scale. If DFTMin is 12.5, setting 12.50 raises
        /// nothing and the stored value keeps the scale of 12.5.
        /// </summary>
        private decimal? dftMin;
        public decimal? DFTMin
        {
            get { return dftMin; }
            set { if (dftMin != value) { dftMin = value; OnPropertyChanged("DFTMin"); } }
        }

        private decimal? dftAvg;
        public decimal? DFTAvg
        {
            get { return dftAvg; }
            set { if (dftAvg != value) { dftAvg = value; OnPropertyChanged("DFTAvg"); } }
        }

        private decimal? dftMax;
        public decimal? DFTMax
        {
            get { return dftMax; }
            set { if (dftMax != value) { dftMax = value; OnPropertyChanged("DFTMax"); } }
        }

        /// <summary>
        /// Plain flag: marking the row deleted raises no PropertyChanged.
        /// </summary>
        public bool IsDeleted
        {
            get; set;
        }
        /// <summary>
        /// The four audit fields carry IgnoreCompare; no other property in this class has that
        /// marker.
        /// </summary>
        [IgnoreCompare]
        public long CreatedBy
        {
            get; set;
        }
        [IgnoreCompare]
        public DateTime? CreatedDate
        {
            get; set;
        }
        [IgnoreCompare]
        public long? UpdatedBy
        {
            get; set;
        }
        [IgnoreCompare]
        public DateTime? UpdatedDate
        {
            get; set;
        }
        /// <summary>
        /// InspectionProgress and the DC, AC and FI variants further down are separate plain
        /// values; nothing here derives one from the others.
        /// </summary>
        public decimal? InspectionProgress
        {
            get; set;
        }

        public int? SNo
        {
            get; set;
        }

        public string CoatType
        {
            get; set;
        }
        public string CoatTypeRefCode
        {
            get; set;
        }

        private decimal? actualVolume;
        public decimal? ActualVolume
        {
            get { return actualVolume; }
            set { if (actualVolume != value) { actualVolume = value; OnPropertyChanged("ActualVolume"); } }
        }
        /// <summary>
        /// VolumeSolid is a plain auto-property, separate from the notifying VolumeSolids further
        /// down. Writing one does not change the other.
        /// </summary>
        public decimal? VolumeSolid
        {
            get; set;
        }

        private DateTime? inspectionDate;
        public DateTime? InspectionDate
        {
            get { return inspectionDate; }
            set { if (inspectionDate != value) { inspectionDate = value; OnPropertyChanged("InspectionDate"); } }
        }

        /// <summary>
        /// This string is stored independently of InspectionDate. Setting the date does not update
        /// it, and each raises only its own name.
        /// </summary>
        private string inspectionDateDDMMYYYY;
        public string InspectionDateDDMMYYYY
        {
            get { return inspectionDateDDMMYYYY; }
            set { if (inspectionDateDDMMYYYY != value) { inspectionDateDDMMYYYY = value; OnPropertyChanged("InspectionDateDDMMYYYY"); } }
        }

        /// <summary>
        /// StartTime and Duration are plain TimeSpan? values; nothing combines them into an end
        /// time here.
        /// </summary>
        public TimeSpan? StartTime
        {
            get; set;
        }
        public TimeSpan? Duration
        {
            get; set;
        }

        /// <summary>
        /// HoursSinceFrom and HoursSinceTo are set independently, with no check that From is at
        /// most To.
        /// </summary>
        private decimal? hoursSinceFrom;
        public decimal? HoursSinceFrom
        {
            get { return hoursSinceFrom; }
            set { if (hoursSinceFrom != value) { hoursSinceFrom = value; OnPropertyChanged("HoursSinceFrom"); } }
        }

        private decimal? hoursSinceTo;
        public decimal? HoursSinceTo
        {
            get { return hoursSinceTo; }
            set { if (hoursSinceTo != value) { hoursSinceTo = value; OnPropertyChanged("HoursSinceTo"); } }
        }

        public string Note
        {
            get; set;
        }

        public string InspectionCoatType
        {
            get;set;
        }

        /// <summary>
        /// No constructor exists, so this list and the four lists below stay null until assigned.
        /// </summary>
        public List<BELRANIXComponentBO> ComponentInfo { get; set; }
        public decimal? InspectionProgressDC { get; set; }
        public decimal? InspectionProgressAC { get; set; }
        public decimal? InspectionProgressFI { get; set; }
        public long? MainCoatingSystemId { get; set; }
        public string ActualValueOfExtent { get; set; } //Actual Extent -> Displayed Value in SCM.
        public string RecExtentValue { get; set; } //Recommended Extent -> Displayed Value.
        public string ActExtentValue { get; set; } //Actual Extent  -> Displayed Value.
        /// <summary>
        /// Reads and writes the public field recommVolume declared at the end of the class.
        /// Assigning that field directly changes the value without notification.
        /// </summary>
        public decimal? RecommVolume { get
            {
                return recommVolume;
            }
            set {
                   if(recommVolume!=value)
                {
                    recommVolume = value;
                    OnPropertyChanged("RecommVolume");
                }
            }
        }
        public string SSMainSysCoatExtent { get; set; }
        public string BasicProductType { get; set; }
        public decimal? DFT { get; set; }
        public decimal? WFT { get; set; }
        /// <summary>
        /// Backed by the private volumeSolids field at the end of the class.
        /// </summary>
        public decimal? VolumeSolids { get
            {
                return volumeSolids;
            }
            set
            {
                if(volumeSolids!=value)
                {
                    volumeSolids = value;
                    OnPropertyChanged("VolumeSolids");
                }
            }
        }
        public string ThinnerNo { get; set; }
        /// <summary>
        /// Three-state flag: changing null to false raises ObservedByValdalor, even though both may
        /// look unset to a reader.
        /// </summary>
        public bool? ObservedByValdalor { get
            {
                return observedByValdalor;
            }
            set
            {
                if(observedByValdalor!=value)
                {
                    observedByValdalor = value;
                    OnPropertyChanged("ObservedByValdalor");
                }
            }
        }
        public string ProductOtherColor { get; set; }
        public string ComponentCount { get; set; }
        /// <summary>
        /// AppliedExtent and Paintcalculated are double?, while the other extents are long? or
        /// decimal?. Combining them needs an explicit conversion, since decimal and double do not
        /// convert implicitly.
        /// </summary>
        public double? AppliedExtent { get; set; }
        public double? Paintcalculated { get; set; }
        public int? MainSeqNo { get; set; }
        public string ZoneName { get; set; }
        public bool isSinglePackProduct { get; set; }
        public long? HullMapId { get; set; }
        /// <summary>
        /// Non-nullable, so an unset value reads as 0 rather than null.
        /// </summary>
        public decimal CalculatedExtentVal { get; set; }
        public string BrandFamilyDetail { get; set; }
        public string Colour { get; set; }

        public List<IRBatchSummaryDetailsBO> IRBatchSummary { get; set; }
        public List<BELRANIXAdditionalCoatsBO> AdditionalCoatInfo { get; set; }
        public List<BatchSummaryBO> batchSummaryBOs { get; set; }
        public List<MultizoneBO> MultiZonelist { get; set; }

        /// <summary>
        /// Field-like event; a setter that changes a value with no subscribers still stores it.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyname)
        {
            // With no handler attached, nothing is raised. Otherwise handlers run synchronously on
            // the thread that called the setter.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyname));
            }
        }

        public static explicit operator BELRANIXProductsInfoBO(List<BELRANIXProductsInfoBO> v)
        {
            return null;
        }
     
        /// <summary>
        /// MemberwiseClone copies every field, including the PropertyChanged delegate. Handlers
        /// subscribed on the source therefore also fire for changes on the copy, with the copy as
        /// sender. The lists are shared: adding to copy.ComponentInfo changes the source's list,
        /// while assigning a new list to the copy does not.
        /// </summary>
        public BELRANIXProductsInfoBO copyByValue()
        {
            return (BELRANIXProductsInfoBO)this.MemberwiseClone();
        }

        /// <summary>
        /// Public backing field of RecommVolume, so code outside the class can bypass its change
        /// check and event.
        /// </summary>
        public decimal? recommVolume;
        private decimal? volumeSolids;
        private bool? observedByValdalor;
    }
    
}
