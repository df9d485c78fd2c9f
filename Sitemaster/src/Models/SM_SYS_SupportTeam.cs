/*
 * A support team member as a SQLite row with an auto-increment Id, so the same EmployeeId can
 * appear in several rows, one per region, each carrying its region and country names.
 */
using SQLite;
using System;

namespace Sitemaster.Models
{
    /// <summary>
    /// Support team member, one row per employee and region.
    /// </summary>
    public class SM_SYS_SupportTeam
    {
        [PrimaryKey, AutoIncrement]
        public long Id { get; set; }

        public long EmployeeId { get; set; }

        public long RegionId { get; set; }

        public string RegionName { get; set; }

        public long CountryId { get; set; }

        public string CountryName { get; set; }

        public string FullName { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string CompanyEmail { get; set; }

        public string SkypeId { get; set; }

        public string PhoneNo { get; set; }

        /// <summary>
        /// Nullable; a test with == true treats a missing value as not a super user.
        /// </summary>
        public bool? IsSuperUser { get; set; }

        public DateTime? CreateDate { get; set; }

        public DateTime? UpdateDate { get; set; }
    }
}
