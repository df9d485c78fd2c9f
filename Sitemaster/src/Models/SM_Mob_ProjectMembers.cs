using System;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace Sitemaster.Models
{
    /// <summary>
    /// Created For Project Report- 644
    /// This model class will host the employees
    /// Who otherwise occur in SM_Mob_IndexProjects
    /// Issue Is With respect to UI 
    /// Issue- Team Member Names were repeating 
    /// </summary>
    public class SM_Mob_ProjectMembers
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        /// <summary>
        /// PersonId alone is the key, so each person has one row whatever the ProjectId. Inserting
        /// the same PersonId again fails, and InsertOrReplace overwrites the earlier row.
        /// </summary>
        [PrimaryKey]
        public Int64 PersonId { get; set; }
        public Int64 ProjectId { get; set; }
        /// <summary>
        /// Points at SM_Mob_UserDetails.EmployeeId; null leaves the member without a user row.
        /// </summary>
        [ForeignKey(typeof(SM_Mob_UserDetails))]
        public Int64? EmployeeId { get; set; }
        public Int64? CompanyRoleId { get; set; }
        public string CompanyRole { get; set; }
        public string CompanyName { get; set; }
        public string CompanyRoleName { get; set; }
        public string PersonRole { get; set; }
        public Int64? PersonRoleId { get; set; }
        public Int64? CompanyId { get; set; }
        public string CustomerName { get; set; }
        public String CompanyRoleGroup { get; set; }
        public string Telephone { get; set; }
        public string Email { get; set; }
        public string Name { get; set; }
        public string LoginName { get; set; }
    }
}
