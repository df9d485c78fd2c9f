/*
 * Stores LLV image and zone layout rows in SQLite. Each row has the image path, file name, type
 * and raw bytes, and the zone name and note. It also has optional checkbox coordinates, row and
 * column sequence, alignment, same-line flags with gradients, and legend fields.
 */
namespace Sitemaster.Models.DBModels
{
    public class SM_TankData_LLVImages
    {
        /// <summary>
        /// A primary key without AutoIncrement, so LLVImageId must be set before insert.
        /// </summary>
        [SQLite.PrimaryKey]
        public long LLVImageId { get; set; }
        public long ZoneId { get; set; }
        public string ImagePath { get; set; }
        public string FileName { get; set; }
        public string ImageType { get; set; }
        public string ZoneName { get; set; }
        public string ZoneNote { get; set; }
        public decimal? Checkbox_X_Coordinate { get; set; }
        public decimal? Checkbox_Y_Coordinate { get; set; }
        public int ZoneRowSequence { get; set; }
        public int ZoneColumnSequence { get; set; }
        public string CellAlign { get; set; }
        public bool? IsSameline { get; set; }
        /// <summary>
        /// Gradient pairs with IsSameline and GradientS pairs with IsSamelineS, giving two parallel
        /// sets of values.
        /// </summary>
        public decimal? Gradient { get; set; }
        public bool? IsSamelineS { get; set; }
        public decimal? GradientS { get; set; }
        public byte[] ImageInBytes { get; set; }
        public string llv_description { get; set; }
        public string Color { get; set; }
        public string DummyId { get; set; }
        public string IntlSpecSpecDesc { get; set; }
        public string IntlSpecReference { get; set; }
        public string LLV_NKLabels { get; set; }
        public string ReferenceNo { get; set; }
        public bool IsDelete { get; set; }
    }
}
