/*
 * Bundles a user's details with project, project-member and API timeout lists; each property has a
 * SQLiteNetExtensions relationship attribute, which sqlite-net skips as a column.
 */
using SQLite;
using SQLiteNetExtensions.Attributes;
using System.Collections.Generic;

namespace Sitemaster.Models
{
    public class SM_Mob_ProjectDetails
    {
        [OneToOne]
        public SM_Mob_UserDetails UserDetails { get; set; }
        [OneToMany]
        public List<SM_Mob_IndexProjects> ProjectList { get; set; }
        [OneToMany]
        public List<SM_Mob_ProjectMembers> ProjectMemberList { get; set; }
        [OneToMany]
        public List<ApiTimeOuts> ApiTimeOuts { get; set; }
    }
    /// <summary>
    /// Pairs an API name and timeout category with an int TimeOut, and has no key attribute.
    /// </summary>
    public class ApiTimeOuts
    {
        public string ApiName { get; set; }
        public string TimeoutCategory { get; set; }
        public int TimeOut { get; set; }
    }
}
