using System.Collections.Generic;
using System.Linq;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;

namespace Sitemaster.DataBase
{
    public partial class FIIRDL : DBHelper
    {
        /// <summary>
        /// Surface preparation methods a rework can use: the category of the "other" method
        /// SPMTH3, in sort order.
        /// </summary>
        public static List<SurfacePrepFinalBO> GetAllSurfacePrepStepsforRework()
        {
            var otherMethod = RCDL.GetReferenceCodeByCode("SPMTH3");
            if (otherMethod == null)
            {
                return new List<SurfacePrepFinalBO>();
            }
            return RCDL.GetReferenceList(otherMethod.ReferenceCategory).Select(x => new SurfacePrepFinalBO { ReferencecodeId = x.ReferenceCodeId, Value = x.Value }).ToList();
        }
    }
}
