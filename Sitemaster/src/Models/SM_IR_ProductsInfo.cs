/*
 * Stores one product applied under an inspection record, with volumes, extents, film thickness
 * readings and product details copied onto the row. SQLiteNetExtensions ties it upward to
 * SM_IR_InspectionRecords through InspectionRecordId and downward to additional coats and batch
 * summaries. The relationship properties are not columns and are filled or written only through
 * the library's WithChildren calls.
 */
using SQLite;
using SQLiteNetExtensions.Attributes;
using Sitemaster.Models.DBModels;
using System;
using System.Collections.Generic;

namespace Sitemaster.Models
{
    public class SM_IR_ProductsInfo
    {
        public long? ProductCoatType { get; set; }
        /// <summary>
        /// SQLite assigns this on insert, and sqlite-net writes the new value back into the
        /// property, so an object inserted with 0 comes back holding its real key.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public long ProductsInfoId { get; set; }
        /// <summary>
        /// A second id with no key attribute, kept apart from ProductsInfoId, so the two can differ
        /// for the same row.
        /// </summary>
        public long WebProductsInfoId { get; set; }
        [ForeignKey(typeof(SM_IR_InspectionRecords))]
        public long InspectionRecordId { get; set; }
        public long? SSMainSystemCoatsId { get; set; }
        [ForeignKey(typeof(SM_MD_Products))]
        public long Productid { get; set; }
        [ForeignKey(typeof(SM_SYS_ReferenceCodes))]
        public long? SysPosId { get; set; }
        public decimal? ActualVolume { get; set; }
        [ForeignKey(typeof(SM_SYS_ReferenceCodes))]
        public long? ActualExtent { get; set; }
        public decimal? OtherActualExtent { get; set; }
        public decimal? OtherRecomExtent { get; set; }
        public long? RecomExtent { get; set; }
        public decimal? LossFactor { get; set; }
        public decimal? ActualThinning { get; set; }
        [ForeignKey(typeof(SM_SYS_ReferenceCodes))]
        public long? DryingAvgSurfaceTemp { get; set; }
        public string CoatType { get; set; }
        public string ComponentCount { get; set; }
        public string ThinnerNo { get; set; }
        public decimal? DFT { get; set; }
        public decimal? WFT { get; set; }
        public string ProductName { get; set; }
        public decimal? RecommVolume { get; set; }
        public string BrandFamilyDetail { get; set; }
        public string Colour { get; set; }
        public decimal? VolumeSolids { get; set; }
        public string BasicProductType { get; set; }
        public bool? DFTMeasured { get; set; }
        public decimal? DFTMin { get; set; }
        public decimal? DFTAvg { get; set; }
        public decimal? DFTMax { get; set; }
        public string OthersFreeText { get; set; }
        public bool? ObservedByValdalor { get; set; }
        public DateTime? InspectionDate { get; set; }
        public bool IsDeleted { get; set; }
        [ForeignKey(typeof(SM_INT_HRMS_Employee))]
        public long? CreatedBy { get; set; }
        public DateTime? CreatedDate { get; set; }
        [ForeignKey(typeof(SM_INT_HRMS_Employee))]
        public long? UpdatedBy { get; set; }
        public DateTime? UpdatedDate { get; set; }
        /// <summary>
        /// Resolved through InspectionRecordId, which is the only foreign key here that names
        /// SM_IR_InspectionRecords. With no cascade flags, it is loaded along with this object's
        /// children, but recursion does not go past it.
        /// </summary>
        [ManyToOne]
        public SM_IR_InspectionRecords IRs { get; set; }
        /// <summary>
        /// CascadeOperation.All lets recursive reads, inserts and deletes that start here carry on
        /// into every listed coat and batch summary.
        /// </summary>
        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public List<SM_IR_AdditionalCoats> AdditionalCoats { get; set; }
        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public List<SM_BSR_BatchSummary> bSR_BatchSummaries { get; set; }
    }
}
