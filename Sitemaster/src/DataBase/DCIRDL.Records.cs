using System;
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

        /// <summary>
        /// Other coating defects and the repairs for them, for the defects drop-down.
        /// </summary>
        public List<SM_SYS_ReferenceCodes> GetReferenceList()
        {
            var categories = RCDL.COATING_DEFECT_OTHERS.Split(';').ToList();
            return _connection.Table<SM_SYS_ReferenceCodes>().Where(x => x.IsDeleted == false && categories.Contains(x.ReferenceCategory)).OrderBy(x => x.ReferenceSortOrder).ToList();
        }

        /// <summary>
        /// Litres the zone should take for the inspected share: area times progress over each
        /// product's practical spreading rate (RecommVolume, m²/l).
        /// </summary>
        public static decimal GetDCPaintUsedDetails(List<BELRANIXProductsInfoBO> products, decimal zoneArea, decimal inspectionProgress, long inspectionRecordId)
        {
            decimal expected = products.Where(x => x.CoatType != "SC" && x.RecommVolume.GetValueOrDefault() > 0).Sum(x => zoneArea * inspectionProgress / 100 / x.RecommVolume.Value);
            return Math.Round(expected, 2);
        }
    }
}
