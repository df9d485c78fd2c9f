/*
 * SQLite row holding an employee's token, app version text, last login date and name fields, one
 * row for each EmployeeId.
 */
using SQLite;
using System;

namespace Sitemaster.Models
{
    public class SM_Mob_UserDetails
    {
        public string Token { get; set; }
        public string Latest_App_Version { get; set; }
        /// <summary>
        /// No AutoIncrement, so EmployeeId must be set before insert.
        /// </summary>
        [PrimaryKey]
        public Int64 EmployeeId { get; set; }
        public DateTime? LastLoginDate { get; set; }        
        public string userEmailId { get; set; }
        public string Username { get; set; }
        public string FullName { get; set; }
    }
}
