using Sitemaster.Models;
using System.Collections.Generic;
using System.Linq;

namespace Sitemaster.DataBase
{
    /// <summary>
    /// Phase data of the dashboard.
    /// </summary>
    public partial class DashBoardDL : DBHelper
    {
        /// <summary>
        /// The project's phase and sub-phase rows, as they are sent to the server.
        /// </summary>
        public static List<SM_ProjectPhase> GetProjectPhaseDataForSync(long projectId)
        {
            return _connection.Table<SM_ProjectPhase>().Where(x => x.ProjectID == projectId && x.IsDeleted == false).ToList();
        }
    }
}
