using System.Collections.Generic;
using System.Linq;
using Sitemaster.Models.BusinessModel;

namespace Sitemaster.Controllers
{
    public partial class HLV_LLVController
    {
        /// <summary>
        /// Every position of the project, group by group in the order of the position list of
        /// the map screens (DDLPositionListAdapter), so an index in one is an index in the other.
        /// </summary>
        public List<PositionsLLVBO> GetAllPositionsByProjectId(long projectId)
        {
            return GetSitespecPosGroupNames(projectId).SelectMany(group => GetPositionsByGroupId(group.PositionalGroup, projectId)).ToList();
        }
    }
}
