using Sitemaster.Models.BusinessModel;
using System.Collections.Generic;
using System.Linq;

namespace Sitemaster.DataBase
{
    /// <summary>
    /// Ordering helpers for the tank progress lists.
    /// </summary>
    public class UtilDL
    {
        /// <summary>
        /// Tanks in inspection point order, each as a progress entry named by its position.
        /// </summary>
        public static List<BELRANIXProgressBO> GetOrderedTankList(List<Applicablebo> tanks)
        {
            return tanks.OrderBy(a => a.SortedInspectionPointOrder).Select(a => new BELRANIXProgressBO
            {
                TaskTypeName = a.PositionName,
                TaskSequence = a.SortedInspectionPointOrder,
                InspectionProgress = a.ProgressTotal > 0 ? a.ProgressDone * 100 / a.ProgressTotal : 0
            }).ToList();
        }
    }
}
