/*
 * Describes tank map cells in local SQLite, and, in TankMapHLVBO, the same cell with display and
 * progress fields added. Each SM_IR_TankMapHLV row carries row, column and span values, merge and
 * hide flags, position group and position ids, and project and site-spec ids. TankMapHLVBO repeats
 * all 21 columns with identical names and types, so values can be copied across by property name;
 * it has no table attributes.
 */
using System;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace Sitemaster.Models
{
    public class SM_IR_TankMapHLV
    {
        [PrimaryKey, AutoIncrement]
        public long Id { get; set; }
        [ForeignKey(typeof(SM_SYS_ReferenceCodes))]
        public long? PositionGroupId { get; set; }
        [ForeignKey(typeof(SM_SYS_ReferenceCodes))]
        public long? PositionId { get; set; }
        /// <summary>
        /// TankId, MapId and CellId are plain columns; only Id is keyed.
        /// </summary>
        public Int64 TankId { get; set; }
        public Int64 MapId { get; set; }
        public int CellId { get; set; }
        public string TankName { get; set; }
        public Int64? LLVId { get; set; }
        public int Row { get; set; }
        public int Col { get; set; }
        public Int32 Rspan { get; set; }
        public Int32 Cspan { get; set; }
        public Boolean Hide { get; set; }
        public Boolean Merged { get; set; }
        /// <summary>
        /// A string, unlike the numeric ids around it.
        /// </summary>
        public string MergedId { get; set; }
        public Boolean IsDeleted { get; set; }
        public long? SystemPositionsId { get; set; }
        public long? SiteSpecId { get; set; }
        public bool SSSysPosIsCancelled { get; set; }
        public bool SSSysPosIsDeleted { get; set; }
        public long ProjectID { get; set; }
    }

    public class TankMapHLVBO
    {
        public Int64 Id { get; set; }
        public long? PositionGroupId { get; set; }
        public long? PositionId { get; set; }
        public Int64 TankId { get; set; }
        public Int64 MapId { get; set; }
        public int CellId { get; set; }
        public string TankName { get; set; }
        public Int64? LLVId { get; set; }
        public int Row { get; set; }
        public int Col { get; set; }
        public Int32 Rspan { get; set; }
        public Int32 Cspan { get; set; }
        public Boolean Hide { get; set; }
        public Boolean Merged { get; set; }
        public string MergedId { get; set; }
        public Boolean IsDeleted { get; set; }
        public long? SystemPositionsId { get; set; }
        public long? SiteSpecId { get; set; }
        public bool SSSysPosIsCancelled { get; set; }
        public bool SSSysPosIsDeleted { get; set; }
        public long ProjectID { get; set; }
        /// <summary>
        /// From here on, fields exist only on this type. PrevProgress and PrevTaskColor repeat the
        /// decimal and string pairing of InspectionProgress and CssClassCode.
        /// </summary>
        public string CssClassCode { get; set; }
        public decimal InspectionProgress { get; set; }
        public bool PhotoObligatoryStatus { get; set; }
        public bool ExclamationStatus { get; set; }
        public decimal PrevProgress { get; set; }
        public string PrevTaskColor { get; set; }
        public bool IsAPT { get; set; }
        public bool IsFPT { get; set; }
    }
}
