/*
 * Internal data holder for an image tied to a zone: file name, type and path, upload date, zone
 * position, names, note and label, checkbox coordinates, area and layout values.
 */
using SQLite;
using SQLiteNetExtensions.Attributes;
using System;

namespace Sitemaster.Models
{
    internal class SM_IR_TankLLVImages
    {
        /// <summary>
        /// No [PrimaryKey] attribute marks LLVImageId, so sqlite-net gets no declared key from this
        /// class.
        /// </summary>
        public long LLVImageId { get; set; }
        public string FileName { get; set; }
        public string ImageType { get; set; }
        public string ImagePath { get; set; }
        public DateTime UploadDate { get; set; }
        public bool IsDeleted { get; set; }
        public long ZoneId { get; set; }
        public int ZoneRowSequence { get; set; }
        public int ZoneColumnSequence { get; set; }
        public long ParentLLVId { get; set; }
        public string ZoneName { get; set; }
        public string UnifiedZoneName { get; set; }
        public string ZoneNote { get; set; }
        public string AbrPhotoLabel { get; set; }
        /// <summary>
        /// Nullable, so a missing coordinate is null rather than 0.
        /// </summary>
        public decimal? Checkbox_X_Coordinate { get; set; }
        public decimal? Checkbox_Y_Coordinate { get; set; }
        /// <summary>
        /// Non-nullable, while ZoneAreaWithoutTankTop is a decimal? and may be null.
        /// </summary>
        public decimal ZoneArea { get; set; }
        public string CellAlign { get; set; }
        public decimal? Gradient { get; set; }
        public bool? IsSameline { get; set; }
        public decimal? GradientS { get; set; }
        public bool? IsSamelineS { get; set; }
        public long? ZoneNameParentId { get; set; }
        public decimal? ZoneAreaWithoutTankTop { get; set; }
    }
}
