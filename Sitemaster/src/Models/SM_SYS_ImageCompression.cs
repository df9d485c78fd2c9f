/*
 * Internal row giving compression factors for full images and thumbnails, with lower and upper
 * limit values.
 */
using System;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace Sitemaster.Models
{
    class SM_SYS_ImageCompression
    {
        public Int32 Id { get; set; }
        public Int32? CompressionFactor { get; set; }
        public Int32? CompressionFactorThumbnail { get; set; }
        public Int64? LowerLimit { get; set; }
        public Int64? UpperLimit { get; set; }
        public Boolean? IsDeleted { get; set; }
    }
}
