/*
 * SQLite row for one system position of a project's site specification: positional group, position
 * and sub-positions, main and minor coating system ids, cancel and delete flags, estimated area,
 * notes and report status.
 */
using System;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace Sitemaster.Models
{
    public class SM_SS_SystemPositions
    {
        public string PositionName { get; set; }
        public long? LVUploadId { get; set; }
        public string Description { get; set; }
        public long? SystemPosId { get; set; }
        public bool? IsSingleUnit { get; set; }
        [PrimaryKey, AutoIncrement]
        public Int64 Id { get; set; }
        public Int64 ProjectId { get; set; }
        public Int64 SiteSpecId { get; set; }
        /// <summary>
        /// IrSysPosId is required, while SystemPosId above is nullable and may be empty.
        /// </summary>
        public Int64 IrSysPosId { get; set; }
        public Int64? MainCoatingSystemId { get; set; }
        public Int64? MinorCoatingSystemId { get; set; }
        public Int64 PositionalGroup { get; set; }
        public Int64? Position { get; set; }
        public Int64? SubPosition1 { get; set; }
        /// <summary>
        /// SubPosition1Freetext is a number, while SubPosition2 is text.
        /// </summary>
        public Int64? SubPosition1Freetext { get; set; }
        public string SubPosition2 { get; set; }
        public Int64? No { get; set; }
        public Boolean IsDeleted { get; set; }
        public Boolean? NonSpecAfpPosition { get; set; }
        public Int64? NonSpecCcsPosition { get; set; }
        public Boolean? IsCancelled { get; set; }
        public string Notes { get; set; }
        public decimal? SysPosEstArea { get; set; }
        public Int64? CreatedBy { get; set; }
        /// <summary>
        /// CreatedDate and SystemPositionCascading have internal setters, so only code in the same
        /// assembly can assign them.
        /// </summary>
        public DateTime CreatedDate { get; internal set; }
        public int SystemPositionCascading { get; internal set; }
        public Boolean? IsCCSReportPublished { get; set; }

        public Int64? CCSReportStatus { get; set; }
        /// <summary>
        /// Non-nullable, so it reads as false until set.
        /// </summary>
        public bool isPrevIssuedState { get; set; }
    }
}
