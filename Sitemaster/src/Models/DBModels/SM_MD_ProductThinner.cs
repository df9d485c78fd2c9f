using System;

namespace Sitemaster.Models.DBModels
{
    public class SM_MD_ProductThinner
    {
        /// <summary>
        /// Not AutoIncrement, so Id must be supplied. A plain insert of a duplicate Id fails on the
        /// primary key.
        /// </summary>
        [SQLite.PrimaryKey]
        public Int64 Id { get; set; }
        public long ProductId { get; set; }
        public string ThinnerNo { get; set; }
        public bool? IsDeleted { get; set; }
        public long? CreatedBy { get; set; }
        public DateTime? CreatedDate { get; set; }
        public long? UpdatedBy { get; set; }
        public DateTime? UpdatedDate { get; set; }
        /// <summary>
        /// Gets or sets the value of thinner no name ID referring to Thinner No drop down
        /// </summary>
        public long? ThinnernoName { get; set; }
    }
}
