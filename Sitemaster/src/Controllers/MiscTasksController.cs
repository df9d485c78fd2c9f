/*
 * Serves the PDP lookups for a project by forwarding each call to a MiscTasksDL that the
 * constructor creates. It keeps the screen-update callback in the base controller's updateScreen.
 */
using Sitemaster.Interfaces;
using Sitemaster.Models.BusinessModel;
using System.Collections.Generic;
using Sitemaster.DataBase;

namespace Sitemaster.Controllers
{
    public class MiscTasksController : BaseController
    {
        public MiscTasksDL _miscTaskDL;
        public MiscTasksController(IUpdateScreen updateScreen)
        {
            this.updateScreen = updateScreen;

            // Each controller instance gets its own data-layer object, which is exposed publicly
            // as _miscTaskDL.
            _miscTaskDL = new MiscTasksDL();
        }

        public List<PDPDataBO> GetPDPMasterData(long projectId)
        {
                return _miscTaskDL.GetPDPMasterData(projectId);
        }

        /// <summary>
        /// The list is narrowed by both the project and the PDP master id that GetPDPMasterData
        /// returned.
        /// </summary>
        public List<PDPPositionDetailsBO> GetPDPPositionDetails(long projectId, long sPDPMasterID)
        {
            return _miscTaskDL.GetPDPPositionDetails(projectId, sPDPMasterID);
        }
    }
}
