using System.Linq;
using Sitemaster.Models;
using Sitemaster.Models.DBModels;

namespace Sitemaster.DataBase
{
    /// <summary>
    /// Project details the sync reads and refreshes.
    /// </summary>
    public partial class CDIDL : DBHelper
    {
        /// <summary>
        /// The tech services company nation of the project; empty when the project is not stored.
        /// </summary>
        public static string GetTSNationDetails(long projectId)
        {
            SM_Mob_IndexProjects project = _connection.Table<SM_Mob_IndexProjects>().Where(x => x.ProjectId == projectId).FirstOrDefault();
            return project?.TSCoNation ?? string.Empty;
        }

        /// <summary>
        /// Copies the project's current name to its CDI project, for the site spec PDF.
        /// </summary>
        public static void UpdateProjectName(long projectId)
        {
            SM_Mob_IndexProjects project = _connection.Table<SM_Mob_IndexProjects>().Where(x => x.ProjectId == projectId).FirstOrDefault();
            SM_CDI_Project cdiProject = _connection.Table<SM_CDI_Project>().Where(x => x.ProjectId == projectId).FirstOrDefault();
            if (project != null && cdiProject != null)
            {
                cdiProject.ProjectNameForSSPDFReSync = project.ProjectName;
                _connection.Update(cdiProject);
            }
        }
    }
}
