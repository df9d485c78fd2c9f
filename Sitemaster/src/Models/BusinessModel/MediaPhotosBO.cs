/*
 * Plain record of one media photo with its project, site spec, position, zone, tank, task and
 * inspection links, file details, image bytes and paths, display flags and audit fields. It has no
 * logic.
 */
using System;

namespace Sitemaster.Models.BusinessModel
{
    public class MediaPhotosBO
    {
        /// <summary>
        /// Id is non-nullable and reads 0 until assigned.
        /// </summary>
        public long Id { get; set; }
        public long? PLSId { get; set; }
        public long ProjectId { get; set; }
        public string MediaType { get; set; }
        public string TaskTypeName { get; set; }
        public long SiteSpecId { get; set; }
        public long? SSISystemPositionId { get; set; }
        public long? ImageId { get; set; }
        public string FileName { get; set; }
        /// <summary>
        /// Size is int, so it cannot exceed int.MaxValue (2,147,483,647).
        /// </summary>
        public int Size { get; set; }
        public string Type { get; set; }
        public string LinkLabel { get; set; }
        public string EditableLabel { get; set; }
        public string Label { get; set; }
        public string Tag { get; set; }
        public string ImagePath { get; set; }
        /// <summary>
        /// ImagePath, ImageData and ImageLocalPath are separate members. Nothing here keeps them
        /// consistent or fills one from another.
        /// </summary>
        public byte[] ImageData { get; set; }
        /// <summary>
        /// The nullable flags have three states and null is distinct from false, so each check must
        /// decide how it treats null.
        /// </summary>
        public bool? IsVisible { get; set; }
        public bool? IsLinked { get; set; }
        public bool? IsCoverPhoto { get; set; }
        public bool? IsReprPhoto { get; set; }
        public bool? IsAppendixForDDR { get; set; }
        public long? CreateId { get; set; }
        public DateTime? CreateDate { get; set; }
        public long? UpdateId { get; set; }
        public DateTime? UpdateDate { get; set; }
        public bool? IsDeleted { get; set; }
        public bool? IsNonSpecCCS { get; set; }
        /// <summary>
        /// TaskSequence here is int?, while BELRANIXTankIRlist uses long.
        /// </summary>
        public int? TaskSequence { get; set; }
        public long? InspectionRecordsID { get; set; }
        public long? HullMapId { get; set; }
        public long? TaskTypeCode { get; set; }
        public bool? CompleteStatus { get; set; }
        public string Status { get; set; }
        public string TaskRecord { get; set; }
        public string CA { get; set; }
        public long? PositionalGroup { get; set; }
        public long? Position { get; set; }
        public string ImageTrace { get; set; }
        public long? ZoneId { get; set; }
        public string UnifiedZoneName { get; set; }
        public long? TankId { get; set; }
        public bool? IsThumbNailCompressed { get; set; }
        public bool? IsPopupImageCompressed { get; set; }
        public string ImageLocalPath { get; set; }
    }
}
