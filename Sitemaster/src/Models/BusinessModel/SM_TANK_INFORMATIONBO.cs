/*
 * Defines a dashboard phase list, where a parent status holds sub-phases, and a tank information
 * bundle. The bundle groups tank rows, tank zone images and map data with the time of the last
 * sync.
 */
using System;
using System.Collections.Generic;

namespace Sitemaster.Models.BusinessModel
{
    public class DashboardFilePhase
    {
        public long ReferenceCodeId { get; set; }
        public string Value { get; set; }
        public bool Status { get; set; }
    }
    public class MainDashBoardFilePhase
    {
        public int parentStatus { get; set; }
        /// <summary>
        /// Null until assigned; parentStatus is stored separately and nothing here computes it from
        /// the sub-phase statuses.
        /// </summary>
        public List<DashboardFilePhase> SubPhase { get; set; }
    }
    public class BELRANIXTankInformationBO
    {
        public List<BELRANIXTankDataImagesBO> TankImages { get; set; }
        public List<BELRANIXTankDataBO> TankData { get; set; }
        public List<SM_IR_TankMapHLV> TankHLVData { get;set; }

        /// <summary>
        /// Non-nullable, so an unset LastSyncDate reads as DateTime.MinValue.
        /// </summary>
        public DateTime LastSyncDate { get; set; }
    }
    public class BELRANIXTankDataBO
    {
        /// <summary>
        /// irsysposid and No are nullable, while LLVImageId, PositionId and PositionGroupId are not
        /// and read as 0 when unset.
        /// </summary>
        public long? irsysposid { get; set; }
        public long? No { get; set; }
        public long LLVImageId { get; set; }
        public decimal? ZoneArea { get; set; }
        public string TankName { get; set; }
        public bool IsDeletedStatus { get; set; }
        public bool IsCancelledStatus { get; set; }
        /// <summary>
        /// Three-state: null, true or false.
        /// </summary>
        public bool? ExcludeTankTop { get; set; }
        public string LLVImageType { get; set; }
        public long PositionId { get; set; }
        public long PositionGroupId { get; set; }
        public bool IsPMTMDeleted { get; set; }
        
    }
    public class BELRANIXTankDataImagesBO
    {
        public long LLVImageId { get; set; }
        /// <summary>
        /// The zone's row and column sequences below give its place in a grid.
        /// </summary>
        public long ZoneId { get; set; }        
        public string ImagePath { get; set; }
        public string FileName { get; set; }
        public string ImageType { get; set; }
        public string ZoneName { get; set; }
        public string ZoneNote { get; set; }
        /// <summary>
        /// Both coordinates are nullable, so a zone can lack a checkbox position.
        /// </summary>
        public decimal? Checkbox_X_Coordinate { get; set; }
        public decimal? Checkbox_Y_Coordinate { get; set; }

        public int ZoneRowSequence { get; set; }
        public int ZoneColumnSequence { get; set; }

        public string CellAlign { get; set; }
        /// <summary>
        /// Kept apart from BELRANIXTankDataBO.LLVImageType, which carries the same kind of value for
        /// tank rows.
        /// </summary>
        public string LLVImageType { get; set; } //Scm = CL, PMTM = OL, 
        /// <summary>
        /// Stored next to LLVImageType; nothing here derives one from the other.
        /// </summary>
        public string LLVImageFileName { get; set; }


        /// <summary>
        /// IsSameline and Gradient form one pair, and IsSamelineS and GradientS a second pair with
        /// the same types. Each pair is set independently.
        /// </summary>
        public bool? IsSameline { get; set; }
        public decimal? Gradient { get; set; }
        public bool? IsSamelineS { get; set; }
        public decimal? GradientS { get; set; }
        /// <summary>
        /// Null until assigned; image bytes are present only when a caller fills them.
        /// </summary>
        public Byte[] ImageInBytes { get; set; }

    }
}
