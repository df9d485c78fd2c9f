/*
 * Internal holder for a product's pack size with its identifier, audit fields, deletion flag and
 * SumIdentifier; no SQLite attributes declare a key.
 */
using System;
using SQLite;

namespace Sitemaster.Models
{
    internal class SM_MD_ProductPackSize
    {
        public long Id { get; set; }
        public long? ProductId { get; set; }
        /// <summary>
        /// A decimal? here, while SM_MD_Products.PackSize is a string.
        /// </summary>
        public decimal? PackSize { get; set; }
        public string PackSizeIdentifier { get; set; }
        public long CreatedBy { get; set; }
        public DateTime? CreateDate { get; set; }
        public long? UpdatedBy { get; set; }
        public DateTime? UpdateDate { get; set; }
        public bool IsDeleted { get; set; }
        public int? SumIdentifier { get; set; }
    }
}
