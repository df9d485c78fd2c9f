/*
 * Holds one project member: person and project ids, company and role names with their ids, and
 * contact and login details.
 */
namespace Sitemaster.Models.BusinessModel
{
    public class SMMobProjectMembersBO
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public long PersonId { get; set; }
        public long ProjectId { get; set; }
        public long? EmployeeId { get; set; }
        public string CompanyRole { get; set; }
        public long? CompanyRoleId { get; set; }
        public string CompanyName { get; set; }
        public string PersonRole { get; set; }
        public long? PersonRoleId { get; set; }
        public long? CompanyId { get; set; }
        public string CustomerName { get; set; }
        public string CompanyRoleGroup { get; set; }
        public string Telephone { get; set; }
        public string Email { get; set; }

        /// <summary>
        /// Name is stored separately from FirstName and LastName; nothing here builds it from them.
        /// </summary>
        public string Name { get; set; }
        public string LoginName { get; set; }

    }

}
