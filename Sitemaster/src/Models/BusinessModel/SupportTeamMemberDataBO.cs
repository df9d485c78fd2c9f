using Sitemaster.Models.DBModels;
using System;

namespace Sitemaster.Models.BusinessModel
{
    /// <summary>
    /// Holds one support staff member's contact details, with region and country names carried
    /// beside their ids. The ids read as 0 when unset. IsSuperUser is nullable, so null means
    /// unknown and is not the same as false.
    /// </summary>
    public class SupportTeamMemberDataBO
    {
        /// <summary>
        /// Gets or sets the EmployeeId
        /// </summary>
        public long EmployeeId { get; set; }
        /// <summary>
        /// Gets or sets the RegionId
        /// </summary>
        public long RegionId { get; set; }
        /// <summary>
        /// Gets or sets the CountryId
        /// </summary>
        public long CountryId { get; set; }
        /// <summary>
        /// Gets or sets the CountryName
        /// </summary>
        public string CountryName { get; set; }
        /// <summary>
        /// Gets or sets the RegionName
        /// </summary>
        public string RegionName { get; set; }
        /// <summary>
        /// Gets or sets the FullName
        /// </summary>
        public string FullName { get; set; }
        /// <summary>
        /// Gets or sets the SkypeName
        /// </summary>
        public string SkypeName { get; set; }
        /// <summary>
        /// Gets or sets the PhoneNumber
        /// </summary>
        public string PhoneNumber { get; set; }
        /// <summary>
        /// Gets or sets the Email
        /// </summary>
        public string Email { get; set; }
        /// <summary>
        /// Gets or sets the IsSuperUser
        /// </summary>
        public bool? IsSuperUser { get; set; }
        /// <summary>
        /// Gets or sets the Create Date
        /// </summary>
        public DateTime? CreateDate { get; set; }
        /// <summary>
        /// Gets or sets the Update Date
        /// </summary>
        public DateTime? UpdateDate { get; set; }
        /// <summary>
        /// Gets or sets the First Name
        /// </summary>
        public string FirstName { get; set; }
        /// <summary>
        /// Gets or sets the Last Name
        /// </summary>
        public string LastName { get; set; }
    }
}
