/*
 * A staffing line as a SQLite row keyed by ProjectTSSpecsId without auto-increment, keeping each
 * reference as an id beside its display text, such as CARole with CARoleName and ProvidedBy with
 * ProvidedByName.
 */
using System;

namespace Sitemaster.Models.DBModels
{
    /// <summary>
    /// Tech service staffing line of a project (TechServiceSpecificMobileBO). WebManDaysLogged
    /// keeps the web value beside the editable ManDaysLogged.
    /// </summary>
    public class SM_CDI_ProjectTSSpecs
    {
        [SQLite.PrimaryKey]
        public long ProjectTSSpecsId { get; set; }

        public long ProjectId { get; set; }

        public string UserName { get; set; }

        public long? CARole { get; set; }

        public string CARoleName { get; set; }

        public long? CAName { get; set; }

        public string CANameOther { get; set; }

        public long? ProvidedBy { get; set; }

        public string ProvidedByName { get; set; }

        public long? CAsLocality { get; set; }

        /// <summary>
        /// Decimal keeps fractional days such as 1.5 exactly.
        /// </summary>
        public decimal? ManDaysLogged { get; set; }

        public decimal? WebManDaysLogged { get; set; }

        /// <summary>
        /// Non-nullable, so a line built without it is false.
        /// </summary>
        public bool IsEditManDays { get; set; }

        public bool? IsAssign { get; set; }

        public int? CreateId { get; set; }

        public DateTime? CreateDate { get; set; }

        public int? UpdateId { get; set; }

        public DateTime? UpdateDate { get; set; }

        public bool? IsDeleted { get; set; }

        public DateTime? MobileUpdatedDate { get; set; }

        public bool isWebSync { get; set; }

        /// <summary>
        /// Non-nullable, so a line built without it starts at 0.
        /// </summary>
        public int Sync { get; set; }
    }
}
