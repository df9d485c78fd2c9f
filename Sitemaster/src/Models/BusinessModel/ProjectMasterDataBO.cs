using System.Collections.Generic;

namespace Sitemaster.Models.BusinessModel
{
    /// <summary>
    /// The project data of one project: its index row and its site spec revisions.
    /// </summary>
    public class ProjectMasterDataBO
    {
        public List<SM_Mob_IndexProjects> Projects { get; set; }

        public List<SM_SS_SiteSpec> ProjectVersions { get; set; }
    }
}
