/*
 * Plain data holder with no logic. It carries project, system, position, site spec and tank ids,
 * optional image and task values, area totals, a sync flag, an edit type, and selected zones and
 * positions.
 */
using Sitemaster.Models.BusinessModel;
using System.Collections.Generic;


namespace Sitemaster.Models.DataBaseModel
{
    public class DataFlowBO
    {
        /// <summary>
        /// A public field rather than a property, unlike every other member of this class.
        /// </summary>
        public List<SM_SYS_ReferenceCodes> SelectedZones;
        public long ProjectId { get; set; }
        public long SystemId { get; set; }
        public long PositionId { get; set; }
        public long SiteSpecId { get; set; }
        public long TankId { get; set; }
        public long? HullMapId { get; set; }
        public long? LLVImageId { get; set; }
        public long? TaskTypeCode { get; set; }
        public long? TaskSequence { get; set; }

        public decimal SystemArea { get; set; }

        public decimal ZoneArea { get; set; }

        public bool IsSyncProgress { get; set; }
        public string TypeOfEdit { get; set; }
        public List<MultizoneBO> MultiZoneIds { get; set; }
        public List<MultiPositionBO> MultiPositionIds { get; set; }
        public string AndroidFilePath { get; set; }
    }
}
