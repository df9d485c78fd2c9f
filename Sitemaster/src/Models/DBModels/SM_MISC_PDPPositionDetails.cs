using System;

namespace Sitemaster.Models.DBModels
{
    /// <summary>
    /// The key is nullable and not AutoIncrement, so the writer supplies the id. PDPMasterId
    /// carries no foreign key attribute, so SQLite-net keeps no relation to SM_MISC_PDPMaster.
    /// Dimension is text, so any units travel inside the string. IsDeleted is non-nullable and
    /// reads as false when unset.
    /// </summary>
    public class SM_MISC_PDPPositionDetails
    {
        /// <summary>
        /// Get or sets the PDPPositionDetails Id.
        /// </summary>
        [SQLite.PrimaryKey]
        public long? PDPPositionDetailsId { get; set; }

        /// <summary>
        /// Get or sets the PDPMaster Id.
        /// </summary>
        public long? PDPMasterId { get; set; }

        /// <summary>
        /// Get or sets the Main System Coats Id.
        /// </summary>
        public long? MainSysytemCoatsId { get; set; }

        /// <summary>
        /// Get or sets the Position Name.
        /// </summary>
        public string PositionName { get; set; }

        /// <summary>
        /// Get or sets the Dimension.
        /// </summary>
        public string Dimension { get; set; }

        /// <summary>
        /// Get or sets the Coat Id.
        /// </summary>
        public long? CoatId { get; set; }

        /// <summary>
        /// Get or sets the Coat Type.
        /// </summary>
        public string CoatType { get; set; }

        /// <summary>
        /// Get or sets the Product Name.
        /// </summary>
        public string ProductName { get; set; }

        /// <summary>
        /// Get or sets the Created By.
        /// </summary>
        public long? CreatedBy { get; set; }

        /// <summary>
        /// Get or sets the Create Date.
        /// </summary>
        public DateTime? CreateDate { get; set; }

        /// <summary>
        /// Get or sets the Updated By.
        /// </summary>
        public long? UpdatedBy { get; set; }

        /// <summary>
        /// Get or sets the Update Date.
        /// </summary>
        public DateTime? UpdateDate { get; set; }

        /// <summary>
        /// Gets or sets IsDeleted Flag.
        /// </summary>
        public bool IsDeleted { get; set; }
    }
}
