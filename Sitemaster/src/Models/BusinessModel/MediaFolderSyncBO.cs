/*
 * Describes one media folder as a node of a tree. The node carries ids linking it to a project,
 * coating system, position, task and coat, and its child folders sit in children.
 */
using System.Collections.Generic;

namespace Sitemaster.Models.BusinessModel
{
    public class MediaFolderSyncBO
    {
        public long id { get; set; }
        public long? ProjectId { get; set; }
        public long? MainCoatingSystemId { get; set; }
        public long? MinorCoatingSystemId { get; set; }
        public long? PositionalgroupId { get; set; }
        public long? SiteSpecId { get; set; }
        public long? IRSysPosId { get; set; }
        public long? TaskTypeCodesId { get; set; }
        public int? TaskSequence { get; set; }
        public long? IRCoatsId { get; set; }
        public long? FolderTypeCodeId { get; set; }
        /// <summary>
        /// ParentId and children both express the hierarchy; nothing here keeps them consistent
        /// with each other.
        /// </summary>
        public long? ParentId { get; set; }
        /// <summary>
        /// IsDeleted is bool? and can be null, while IsCancelled below is a plain bool defaulting
        /// to false.
        /// </summary>
        public bool? IsDeleted { get; set; }
        public bool? MNRDoNotRetain { get; set; }
        public long? FolderNameRefCodeId { get; set; }
        public string name { get; set; }
        public string FolderTypeCode { get; set; }
        public List<MediaFolderSyncBO> children { get; set; }
        public bool? MainOrMinor { get; set; }
        public string CustomFolderName { get; set; }
        /// <summary>
        /// oldName is stored alongside name; neither is updated from the other.
        /// </summary>
        public string oldName { get; set; }
        public long? RefrenceSortOrderPosGrp { get; set; }
        public long? RefrenceSortOrderWS { get; set; }
        public long? SortOrderPositions { get; set; }
        public bool IsCancelled { get; set; }
    }
}
