/*
 * sqlite-net employee row; Id is generated on insert and is separate from EmployeeId.
 */
using SQLite;

namespace Sitemaster.Models
{
public class SM_INT_HRMS_Employee 
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public long EmployeeId { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string PhoneNo { get; set; }

        public string CompanyEmail { get; set; }

        public string LoginName { get; set; }

        /// <summary>
        /// Only code in this assembly can assign it.
        /// </summary>
        public bool IsDelete { get; internal set; }

    }
}
