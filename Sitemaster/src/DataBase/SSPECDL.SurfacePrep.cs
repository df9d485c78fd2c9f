using Sitemaster.Models;
using System.Collections.Generic;
using System.Linq;

namespace Sitemaster.DataBase
{
    public partial class SSPECDL : DBHelper
    {
        /// <summary>
        /// The notes of the surface preparation steps of a site spec.
        /// </summary>
        public List<SM_SS_SurfacePrepStepsNotes> GetSiteSpecSurfacePreparationNotesDetails(long siteSpecId)
        {
            var stepIds = _connection.Table<SM_SS_SurfacePrepSteps>().Where(x => x.SiteSpecId == siteSpecId).ToList().Select(x => x.Id).ToList();
            return _connection.Table<SM_SS_SurfacePrepStepsNotes>().Where(x => stepIds.Contains(x.SurfaceStepId)).ToList();
        }
    }
}
