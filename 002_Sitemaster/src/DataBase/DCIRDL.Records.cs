using System.Collections.Generic;
using System.Linq;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;

namespace Sitemaster.DataBase
{
    public partial class DCIRDL : DBHelper
    {
        /// <summary>
        /// A dry coat checks the coat its apply-coat step put on: the site-spec products of that
        /// step, with the apply coat's booked progress in the zone.
        /// </summary>
        public static List<BELRANIXProductsInfoBO> GetSiteSpecDataForDryCoat(long projectID, long systemID, long hullMapID, long currentaskTypeId, long inspectionRecordId)
        {
            var taskTypes = _connection.Table<SM_IR_TaskTypeCodes>().ToList();
            int currentIndex = taskTypes.Where(x => x.ReferenceCodeId == currentaskTypeId).Select(x => x.TaskSequence).FirstOrDefault();
            var applyCoatTask = taskTypes.Where(x => x.TaskSequence == currentIndex - 1).FirstOrDefault();
            if (applyCoatTask == null)
            {
                return new List<BELRANIXProductsInfoBO>();
            }
            var products = ACIRDL.GetSiteSpecDataForAppyCoat(projectID, systemID, hullMapID, applyCoatTask.ReferenceCodeId);
            decimal? applyCoatProgress = _connection.Table<SM_IR_InspectionRecords>().Where(x => x.ProjectId == projectID && x.SSISystemPositionId == systemID && x.TaskTypeCode == applyCoatTask.ReferenceCodeId && x.IsDeleted == false && x.WorkstepProgressed == true).ToList()
                .Where(x => hullMapID == 0 || x.HullMapId == hullMapID || x.IRLLVImageId == hullMapID).Sum(x => x.InspectionProgress);
            foreach (var product in products)
            {
                product.InspectionProgress = applyCoatProgress;
                product.InspectionRecordId = inspectionRecordId;
            }
            return products;
        }
    }
}
