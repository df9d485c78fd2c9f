/*
 * Holds one paint batch row for a project: its ids, component number, colour, batch code, usage
 * and product flags, site and brand text, thinner number and audit fields. Seventeen private
 * fields back properties whose setters store a value and raise PropertyChanged only when it
 * differs from the current one. ProjectId, ProductId, ThinnerNo and the four audit members are
 * plain auto-properties that notify nothing. MasterDataBO carries a list of these.
 */
using System;
using System.ComponentModel;

namespace Sitemaster.Models.BusinessModel
{
    public class BatchSummaryBO : INotifyPropertyChanged
    {
        #region Properties
        /// <summary>
        /// Backing fields. Write them only through their properties, because writing a field
        /// directly skips the change event.
        /// </summary>
        private long batchId;
        private long? webBatchId;
        private long? mobileBatchId;
        private long? thinnerId;
        private long? compNo;
        private string colour;
        private bool? defaultChecked;
        private bool? usedInIR;
        private bool? usedInBSR;
        private long? siteId;
        private string batchCode;
        private bool? isDeleted;
        private string brandFamilyDetail;
        private string siteCodeText;
        private string componentName;
        private bool? productFlag;
        private bool? isSinglePackProduct;

        /// <summary>
        /// Changes to ProjectId and ProductId raise no PropertyChanged, so a bound view will not
        /// refresh for them.
        /// </summary>
        public long ProjectId { get; set; }
        public long? ProductId { get; set; }
        public long BatchId
        {
            get { return batchId; }
            set
            {
                // batchId starts at 0 on a new instance, so assigning 0 raises nothing. Assigning
                // 5 stores it and raises BatchId once, and assigning 5 again raises nothing.
                if (batchId != value)
                {
                    batchId = value;
                    OnPropertyChanged("BatchId");
                }
            }
        }

        public long? WebBatchId
        {
            get { return webBatchId; }
            set
            {
                // Nullable comparison: null to null raises nothing, null to 12 raises, and 12 to
                // null raises.
                if (webBatchId != value)
                {
                    webBatchId = value;
                    OnPropertyChanged("WebBatchId");
                }
            }
        }

        /// <summary>
        /// MobileBatchId, WebBatchId and BatchId are stored independently, and nothing here links
        /// them.
        /// </summary>
        public long? MobileBatchId
        {
            get { return mobileBatchId; }
            set
            {
                if (mobileBatchId != value)
                {
                    mobileBatchId = value;
                    OnPropertyChanged("MobileBatchId");
                }
            }
        }

        /// <summary>
        /// ThinnerId (long?) is separate from ThinnerNo (int?), and neither setter updates the
        /// other.
        /// </summary>
        public long? ThinnerId
        {
            get { return thinnerId; }
            set
            {
                if (thinnerId != value)
                {
                    thinnerId = value;
                    OnPropertyChanged("ThinnerId");
                }
            }
        }
        public long? CompNo
        {
            get { return compNo; }
            set
            {
                if (compNo != value)
                {
                    compNo = value;
                    OnPropertyChanged("CompNo");
                }
            }
        }

        public string Colour
        {
            get { return colour; }
            set
            {
                // String comparison is by content, so setting an equal string raises nothing,
                // while null and an empty string count as different.
                if (colour != value)
                {
                    colour = value;
                    OnPropertyChanged("Colour");
                }
            }
        }

        public bool? DefaultChecked
        {
            get { return defaultChecked; }
            set
            {
                if (defaultChecked != value)
                {
                    defaultChecked = value;
                    OnPropertyChanged("DefaultChecked");
                }
            }
        }
        public bool? UsedInIR
        {
            get { return usedInIR; }
            set
            {
                // For bool?, null and false differ, so moving from null to false raises UsedInIR.
                if (usedInIR != value)
                {
                    usedInIR = value;
                    OnPropertyChanged("UsedInIR");
                }
            }
        }
        public bool? UsedInBSR
        {
            get { return usedInBSR; }
            set
            {
                if (usedInBSR != value)
                {
                    usedInBSR = value;
                    OnPropertyChanged("UsedInBSR");
                }
            }
        }
        public long? SiteId
        {
            get { return siteId; }
            set
            {
                if (siteId != value)
                {
                    siteId = value;
                    OnPropertyChanged("SiteId");
                }
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Declared among the properties. Every notifying setter in the class calls it with its own
        /// property name as a string literal, so renaming a property needs the matching string
        /// changed too.
        /// </summary>
        private void OnPropertyChanged(string propertyname)
        {
            if (PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyname));
            }
        }

        public string BatchCode
        {
            get { return batchCode; }
            set
            {
                if (batchCode != value)
                {
                    batchCode = value;
                    OnPropertyChanged("BatchCode");
                }
            }
        }
        /// <summary>
        /// IsDeleted is a nullable flag that can be null, false or true, and each change between
        /// these three states raises an event.
        /// </summary>
        public bool? IsDeleted
        {
            get { return isDeleted; }
            set
            {
                if (isDeleted != value)
                {
                    isDeleted = value;
                    OnPropertyChanged("IsDeleted");
                }
            }
        }
        public string BrandFamilyDetail
        {
            get { return brandFamilyDetail; }
            set
            {
                if (brandFamilyDetail != value)
                {
                    brandFamilyDetail = value;
                    OnPropertyChanged("BrandFamilyDetail");
                }
            }
        }
        public string SiteCodeText
        {
            get { return siteCodeText; }
            set
            {
                if (siteCodeText != value)
                {
                    siteCodeText = value;
                    OnPropertyChanged("SiteCodeText");
                }
            }
        }
        public string ComponentName
        {
            get { return componentName; }
            set
            {
                if (componentName != value)
                {
                    componentName = value;
                    OnPropertyChanged("ComponentName");
                }
            }
        }
        /// <summary>
        /// ProductFlag and IsSinglePackProduct are independent flags; setting one leaves the other
        /// unchanged.
        /// </summary>
        public bool? ProductFlag
        {
            get { return productFlag; }
            set
            {
                if (productFlag != value)
                {
                    productFlag = value;
                    OnPropertyChanged("ProductFlag");
                }
            }
        }

        public bool? IsSinglePackProduct
        {
            get { return isSinglePackProduct; }
            set
            {
                if (isSinglePackProduct != value)
                {
                    isSinglePackProduct = value;
                    OnPropertyChanged("IsSinglePackProduct");
                }
            }
        }

        /// <summary>
        /// ThinnerNo and the audit members below are plain auto-properties with no change event.
        /// </summary>
        public int? ThinnerNo { get; set; }
        public long? CreatedBy { get; set; }
        public DateTime? CreatedDate { get; set; }
        public long? UpdatedBy { get; set; }
        public DateTime? UpdatedDate { get; set; }
        #endregion
    }
}
