using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;

namespace Sitemaster.DataBase
{
    /// <summary>
    /// Site spec documents the sync downloads.
    /// </summary>
    public partial class IRCommonDL : DBHelper
    {
        /// <summary>
        /// The project's site spec documents, in their menu order.
        /// </summary>
        public static List<SiteSpecMenuBO> GetSiteSpecMenuDetails(long projectId)
        {
            return Mapper.Map<List<SiteSpecMenuBO>>(_connection.Table<SM_SS_SiteSpecMenu>().Where(x => x.ProjectId == projectId && !x.IsDeleted).OrderBy(x => x.SequenceNumber).ToList());
        }
    }
}
