using System;

namespace Sitemaster.Models.DBModels
{
    /// <summary>
    /// The key is nullable and not AutoIncrement, so the writer must supply the id.
    /// </summary>
    public class SM_MISC_PDPMaster
    {
        /// <summary>
        /// Gets or sets the PDP master Id.
        /// </summary>
        [SQLite.PrimaryKey]
        public long? PDPMasterId { get; set; }

        /// <summary>
        /// Gets or sets the project Id.
        /// </summary>
        public long? ProjectId { get; set; }

        /// <summary>
        /// Gets or sets the Dock Id.
        /// </summary>
        public string DockId { get; set; }

        /// <summary>
        /// Gets or sets the Project Day.
        /// </summary>
        public long? ProjectDay { get; set; }

        /// <summary>
        /// Gets or sets the PDP Number.
        /// </summary>
        public string PDPNumber { get; set; }

        /// <summary>
        /// Gets or sets IsDeleted Flag.
        /// </summary>
        public bool IsDeleted { get; set; }

        /// <summary>
        /// Gets or sets the PDP bute content.
        /// </summary>
        public byte[] PDPByeContent { get; set; }

        /// <summary>
        /// A nullable long, not a bool, so it may hold values other than 0 and 1, or null.
        /// </summary>
        public long? IsComplete { get; set; }

        ///<summary>
        /// Gets teh Planning date
        /// </summary>
        public DateTime? PlannedDate { get; set; }

        public long? CreatedBy { get; set; }

        public DateTime? CreateDate { get; set; }

        public long? UpdatedBy { get; set; }

        public DateTime? UpdateDate { get; set; }
    }
}
