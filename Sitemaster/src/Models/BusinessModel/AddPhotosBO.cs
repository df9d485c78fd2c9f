/*
 * Bundles what adding photos needs for one project: task type reference codes, an optional system
 * id and the inspection records.
 */
using Sitemaster.Models.DBModels;
using System.Collections.Generic;

namespace Sitemaster.Models.BusinessModel
{
    public class AddPhotosBO
    {
        public long ProjectId { get; set; }

        public List<SM_SYS_ReferenceCodes> TaskType { get; set; }

        public long? SystemID { get; set; }

        public List<InspectionRecordBO> Inspectionrecords { get; set; }
    }
}
