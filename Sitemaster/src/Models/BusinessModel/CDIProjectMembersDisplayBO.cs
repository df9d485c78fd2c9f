/*
 * Groups project member details under one company role group name for display.
 */
using System.Collections.Generic;

namespace Sitemaster.Models.BusinessModel
{
   public class CDIProjectMembersDisplayBO
    {
        public string CompanyRoleGroup { get; set; }
        public List<SMMobProjectMembersBO> projectMemberDetails { get; set; }
    }
}
