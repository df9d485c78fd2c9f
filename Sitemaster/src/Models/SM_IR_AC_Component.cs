/*
 * SQLite row for one numbered component under a product-info record, with optional batch summary,
 * site and batch code fields and audit columns.
 */
using System;
using SQLite;
using SQLiteNetExtensions.Attributes;
using Sitemaster.Models.DBModels;

namespace Sitemaster.Models
{
    public class SM_IR_AC_Component
    {
        [PrimaryKey, AutoIncrement]
        public Int64 ComponentId { get; set; }
        /// <summary>
        /// The product-info link is required, while BatchId, SiteId and BatchCode below are
        /// nullable and may stay empty.
        /// </summary>
        [ForeignKey(typeof(SM_IR_ProductsInfo))]
        public Int64 ProductInfoId { get; set; }
        //Note: Not Applicable to Additional sheet
        [ForeignKey(typeof(SM_BSR_BatchSummary))]//added on 06 Nov 2019
        public Int64? BatchId { get; set; }//added on 06 Nov 2019
        //added on 06 Nov 2019
        public Int64? SiteId { get; set; }
        //added on 06 Nov 2019
        public string BatchCode { get; set; }
        /// <summary>
        /// CompNo is nullable, and nothing here keeps it unique within one product-info record.
        /// </summary>
        public Int64? CompNo { get; set; }
        public Boolean IsDeleted { get; set; }
        [ForeignKey(typeof(SM_INT_HRMS_Employee))]
        public Int64? CreatedBy { get; set; }
        public DateTime? CreatedDate { get; set; }
        [ForeignKey(typeof(SM_INT_HRMS_Employee))]
        public Int64? UpdatedBy { get; set; }
        public DateTime? UpdatedDate { get; set; }
    }
}
