/*
 * SQLite row tying an inspection record to a master product as an additional coat, with an
 * optional product-info link, free colour text and audit fields.
 */
using SQLite;
using SQLiteNetExtensions.Attributes;
using System;

namespace Sitemaster.Models
{
    public class SM_IR_AdditionalCoats
    {
        [PrimaryKey, AutoIncrement]
        public Int64 Id { get; set; }
        [ForeignKey(typeof(SM_IR_InspectionRecords))]
        public Int64 InspectionRecordsID { get; set; }
        [ForeignKey(typeof(SM_MD_Products))]
        public Int64 MasterProductId { get; set; }
        /// <summary>
        /// Unlike MasterProductId, this link is nullable, so a coat row can exist with only the
        /// inspection record and master product set.
        /// </summary>
        [ForeignKey(typeof(SM_IR_ProductsInfo))]
        public Int64? ProductsInfoId { get; set; }
        //121429-Added for "Other OR Unkwon" Case for Product Colour.
        public string ProductOtherColor { get; set; }
        public Boolean IsDeleted { get; set; }
        [ForeignKey(typeof(SM_INT_HRMS_Employee))]
        public Int64? CreatedBy { get; set; }
        public DateTime? CreatedDate { get; set; }
        [ForeignKey(typeof(SM_INT_HRMS_Employee))]
        public Int64? UpdatedBy { get; set; }
        public DateTime? UpdatedDate { get; set; }
    }
}
