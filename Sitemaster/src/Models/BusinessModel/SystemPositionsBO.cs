/*
 * Describes one system position of a project and site spec. Stored ids (positional group,
 * position, sub-positions, free text, coating systems) are set by callers, and display names are
 * built from them on each read through DBHelper reference-code and free-text lookups and
 * HLVLLVDL.GetPositionName. SystemName, HoldTankName and FolderPositionName all build on these
 * lookups, and HoldTankName and FolderPositionName return the same text.
 */
using Sitemaster.DataBase;
using System;
using System.Collections.Generic;

namespace Sitemaster.Models.BusinessModel
{
    public class SystemPositionsBO
    {
        /// <summary>
        /// A public field, not a property, so code that lists a type's properties through
        /// reflection does not see it.
        /// </summary>
        public string TankName;
        public long Id { get; set; }
        public long ProjectId { get; set; }
        public long SiteSpecId { get; set; }
        public long IrSysPosId { get; set; }
        public Nullable<long> MainCoatingSystemId { get; set; }
        public Nullable<long> MinorCoatingSystemId { get; set; }
        public long PositionalGroup { get; set; }
        /// <summary>
        /// Returns an empty string when the lookup gives null; the lookup runs once for the check
        /// and again for Value.
        /// </summary>
        public string PositionalGroupName { get { return (DBHelper.GetDBHelper().GetReferenceCodesId(this.PositionalGroup) == null) ? string.Empty : DBHelper.GetDBHelper().GetReferenceCodesId(this.PositionalGroup).Value; } }
        public Nullable<long> Position { get; set; }
        /// <summary>
        /// Built from IrSysPosId alone, not from Position or the sub-positions.
        /// </summary>
        public string PositionName { get { return HLVLLVDL.GetPositionName(IrSysPosId, true, false); } }
        public Nullable<long> SubPosition1 { get; set; }
        public Nullable<long> SubPosition1Freetext { get; set; }
        public string SubPosition2 { get; set; }
        public Nullable<long> No { get; set; }
        /// <summary>
        /// Zones is not initialised, so it is null until a caller assigns a list.
        /// </summary>
        public List<long> Zones { get; set; }
        public Nullable<bool> DeletedStatus { get; set; }
        public Nullable<bool> NonSpecAfpPosition { get; set; }
        public Nullable<long> NonSpecCcsPosition { get; set; }
        public Nullable<bool> CancelledStatus { get; set; }
        public string Notes { get; set; }
        public bool IsDeleted { get; set; }
        public Nullable<bool> IsCancelled { get; set; }
        public Nullable<decimal> SysPosEstArea { get; set; }
        public Nullable<bool> MainOrOther { get; set; }
        public Nullable<bool> IsTankOrHull { get; set; }
        /// <summary>
        /// Joins the two names with " &gt; ": group "G" and position "P" give "G &gt; P". If the
        /// group lookup is null, the result starts with " &gt; ".
        /// </summary>
        public string SystemName { get { return PositionalGroupName + " > " + PositionName; } }
        public Nullable<bool> IsOtherPositionFreeText { get; set; }
        /// <summary>
        /// Builds a path from Position, SubPosition1, SubPosition2 and the free text, in that
        /// order. " &gt; " is added before each later part only when Position is above 0. With
        /// Position "A", SubPosition1 "B" and SubPosition2 "C" the result is "A &gt; B &gt; C";
        /// with Position null or 0 the same parts give "BC".
        /// </summary>
        public string HoldTankName
        {
            get
            {
                string value = string.Empty;
                // A Position of 0 is treated like null and adds no name.
                if (Position != null && Position > 0)
                {
                    value = DBHelper.GetDBHelper().GetReferenceCodesId(Position).Value;
                }
                if (SubPosition1 != null)
                {
                    // An empty but non-null SubPosition2 still adds the separator, so Position "A"
                    // gives "A > ".
                    if (Position != null && Position > 0)
                    {
                        value += " > ";
                    }
                    // No null check on this lookup, so SubPosition1 must resolve to a reference
                    // code.
                    value += DBHelper.GetDBHelper().GetReferenceCodesId(SubPosition1).Value;
                }
                if (this.SubPosition2 != null)
                {
                    if (Position != null && Position > 0)
                    {
                        value += " > ";
                    }
                    value += this.SubPosition2;
                }
                // A free-text id of 0 counts as absent and is skipped.
                if (this.SubPosition1Freetext != null && this.SubPosition1Freetext != 0)
                {
                    if (Position != null && Position > 0)
                    {
                        value += " > ";
                    }
                    var sublocaionFreeText = DBHelper.GetDBHelper().GetFreeText(this.SubPosition1Freetext.Value);
                    // The separator is already added before this check, so a missing free text
                    // entry leaves a trailing " > " when Position is set.
                    if (sublocaionFreeText != null)
                    {
                        value += sublocaionFreeText.Value;
                    }
                }
                return value;
            }
        }
        public Nullable<bool> CompleteStatus { get; set; }
        public string SSSubPosition1Name { get; set; }
        public string SSSubPosition1FreeTextName { get; set; }
        /// <summary>
        /// Same steps as HoldTankName and returns the same string for the same values; a change to
        /// one needs the same change in the other to keep them equal.
        /// </summary>
        public string FolderPositionName
        {
            get
            {
                string value = string.Empty;
                if (Position != null && Position > 0)
                {
                    value = DBHelper.GetDBHelper().GetReferenceCodesId(Position).Value;
                }
                if (SubPosition1 != null)
                {
                    if (Position != null && Position > 0)
                    {
                        value += " > ";
                    }
                    value += DBHelper.GetDBHelper().GetReferenceCodesId(SubPosition1).Value;
                }
                if (this.SubPosition2 != null)
                {
                    if (Position != null && Position > 0)
                    {
                        value += " > ";
                    }
                    value += this.SubPosition2;
                }
                if (this.SubPosition1Freetext != null && this.SubPosition1Freetext != 0)
                {
                    if (Position != null && Position > 0)
                    {
                        value += " > ";
                    }
                    var sublocaionFreeText = DBHelper.GetDBHelper().GetFreeText(this.SubPosition1Freetext.Value);
                    if (sublocaionFreeText != null)
                    {
                        value += sublocaionFreeText.Value;
                    }
                }
                return value;
            }
        }
        /// <summary>
        /// IsPublished and IsCCSReportPublished are plain bools; CCSReportStatus is a long that
        /// reads as 0 when unset.
        /// </summary>
        public bool IsPublished { get; set; }
        public bool IsCCSReportPublished { get; set; }
        public long CCSReportStatus { get; set; }
    }
}
