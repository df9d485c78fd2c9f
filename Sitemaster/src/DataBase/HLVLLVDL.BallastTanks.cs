/*
 * Builds the ballast tab list for a project from its ballast-group system positions, each marked
 * as aft peak (APT) or fore peak (FPT). GetAftPeak_ForePeak reads one entry per position from the
 * database connection and is re-run by each public method that needs it. GetBallestTankSubPositon
 * folds the APT positions into one tab, and the other methods answer flag checks or filter
 * positions by peak type. Tab names come from GetDBHelper().GetReferenceCodesId for each position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sitemaster.Models.BusinessModel;
using AutoMapper;
using Sitemaster.Models;

namespace Sitemaster.DataBase
{
    public partial class HLVLLVDL : DBHelper
    {
        /// <summary>
        /// Returns one tab per non-APT position, sorted by position, with every APT position folded
        /// into the lowest one. For example, with positions 3 (APT), 5 and 7 (FPT), tab 5 is named
        /// "code5, code3", gets APTPositionId 3 and FPTPositionId 7, and tab 7 keeps its own code.
        /// </summary>
        public List<PositionalTabsBO> GetBallestTankSubPositon(long projectId)
        {
            string result = string.Empty;
            var data = GetAftPeak_ForePeak(projectId);
            // positionIds and aprIds hold the same APT positions; positionIds does the filtering
            // and aprIds supplies the flag id.
            var positionIds = data.Where(x => x.IsAPT).Select(x => x.Position).ToList();
            var aprIds = data.Where(x => x.IsAPT).Select(x => x.Position).ToList();
            var fPositionIds = data.Where(x => x.IsFPT).Select(x => x.Position).ToList();
            // Entries that are both APT and FPT are dropped here and only show up through the
            // combined name.
            List<PositionalTabsBO> Mergeddata = data.Where(x => !positionIds.Contains(x.Position)).OrderBy(x => x.Position).ToList();
            // 0 is just a placeholder when the list is empty; it is read only in the branch that
            // needs at least one entry.
            long MinPosition = Mergeddata.Count > 0 ? Mergeddata.Min(x => x.Position) : 0;
            if (Mergeddata.Count > 0)
            {
                var cds = data.Where(x => positionIds.Contains(x.Position)).ToList();
                foreach (var cd in cds)
                {
                    // Each APT code is added with a leading ", " so it can follow the host tab's
                    // own code.
                    result = result + string.Format(", {0}", GetDBHelper().GetReferenceCodesId(cd.Position).Value);
                }

                foreach (var item in Mergeddata)
                {
                    if (item.Position == MinPosition)
                    {
                        // The lowest remaining position becomes the combined tab: its own code
                        // followed by ", code" for every APT position.
                        item.PositionalName = string.Format("{0}{1}", GetDBHelper().GetReferenceCodesId(item.Position).Value, result);
                        if (aprIds.Count() > 0)
                        {
                            item.IsAPT = true;
                            item.APTPositionId = aprIds.FirstOrDefault();
                        }
                        if (fPositionIds.Count() > 0)
                        {
                            item.IsFPT = true;
                            item.FPTPositionId = fPositionIds.FirstOrDefault();
                        }
                    }
                    else
                    {
                        item.PositionalName = GetDBHelper().GetReferenceCodesId(item.Position).Value;
                    }
                }
            }
            else
            {
                // With no non-APT positions left, the APT codes make up a new standalone tab
                // instead.
                var cds = data.Where(x => positionIds.Contains(x.Position)).ToList();
                if (cds.Count == 0)
                {
                    // No positions at all gives an empty list.
                    return Mergeddata;
                }
                foreach (var cd in cds)
                {
                    result = result + string.Format(", {0}", GetDBHelper().GetReferenceCodesId(cd.Position).Value);
                }
                // Strips the leading ", ". Empty data returns above, so result is never empty here.
                result = result.Substring(2);
                PositionalTabsBO br = new PositionalTabsBO();
                br.PositionalName = result;
                // Only the first APT and first FPT position are kept as ids, even when there are
                // several.
                if (aprIds.Count() > 0)
                {
                    br.IsAPT = true;
                    br.APTPositionId = aprIds.FirstOrDefault();
                }
                if (fPositionIds.Count() > 0)
                {
                    br.IsFPT = true;
                    br.FPTPositionId = fPositionIds.FirstOrDefault();
                }
                Mergeddata.Add(br);
            }
            return Mergeddata;
        }

        /// <summary>
        /// Collects positions for the chosen peak types: isAPT keeps every non-FPT position and
        /// isFPT keeps every non-APT position.
        /// </summary>
        public List<long> GetBallastTankAftForePeakData(long projectId, bool isAPT, bool isFPT)
        {
            var data = GetAftPeak_ForePeak(projectId);
            List<long> positionIds = new List<long>();
            if (isAPT)
            {
                positionIds.AddRange(data.Where(x => !x.IsFPT).Select(x => x.Position).ToList());
            }
            if (isFPT)
            {
                // With both flags set, a position that is neither APT nor FPT is added twice.
                positionIds.AddRange(data.Where(x => !x.IsAPT).Select(x => x.Position).ToList());
            }

            return positionIds;
        }

        public List<TankMapHLVBO> GetTankMapForBallastTankHLV(long projectId, long PositionId)
        {
            // Maps every tank-map row for this project and position into business objects through
            // AutoMapper.
            return Mapper.Map<List<SM_IR_TankMapHLV>, List<TankMapHLVBO>>(_connection.Table<SM_IR_TankMapHLV>().Where(x => x.ProjectID == projectId && x.PositionId == PositionId).ToList());
        }

        public static SM_IR_InspectionRecords GetIRData(long IRId)
        {
            // Returns null when no record has this id.
            return _connection.Table<SM_IR_InspectionRecords>().Where(x => x.InspectionRecordsID == IRId).FirstOrDefault();
        }

        /// <summary>
        /// True when at least one ballast position is flagged APT.
        /// </summary>
        public bool AftPeakStatus(long projectId)
        {
            var data = GetAftPeak_ForePeak(projectId);
            var positionIds = data.Where(x => x.IsAPT).Select(x => x.Position).ToList();
            if (positionIds != null && positionIds.Count() > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// True when at least one ballast position is flagged FPT.
        /// </summary>
        public bool ForePeakStatus(long projectId)
        {
            var data = GetAftPeak_ForePeak(projectId);
            var positionIds = data.Where(x => x.IsFPT).Select(x => x.Position).ToList();

            if (positionIds != null && positionIds.Count() > 0)
            {
                return true;
            }
            return false;
        }

        public List<PositionalTabsBO> GetAftPeak_ForePeak(long projectId)
        {
            // These are the system positions that have a live inspection record with an LLV image,
            // used to keep deleted positions that are still inspected.
            var irs = _connection.Table<SM_IR_InspectionRecords>().Where(x => x.ProjectId == projectId && (x.IsDeleted != true) && x.IRLLVImageId != null).Select(x => x.SSISystemPositionId).ToList();
            // Only main-coating positions (no minor coating) count, and deleted ones only when an
            // inspection record still points at them.
            var sps = _connection.Table<SM_SS_SystemPositions>().Where(x => x.ProjectId == projectId && x.MinorCoatingSystemId == null && x.MainCoatingSystemId != null && (x.IsDeleted == false || (x.IsDeleted == true && irs.Contains(x.IrSysPosId)))).ToList();
            var refCodes = _connection.Table<SM_SYS_ReferenceCodes>().Where(x => x.IsDeleted == false && x.ReferenceCode == "SPGBT").ToList();
            // Keeps the position numbers whose positional group is an "SPGBT" reference code.
            var positionIds = sps.Join(refCodes, sp => sp.PositionalGroup, refc => refc.ReferenceCodeId, (sp, refc) => sp.Position).Distinct().ToList();
            // Reloads every project row at those positions, deleted or not, sets the APT and FPT
            // flags per row, and keeps the first row for each position.
            var result = _connection.Table<SM_SS_SystemPositions>().Where(x => x.ProjectId == projectId && positionIds.Contains(x.Position)).Select(c => new PositionalTabsBO { Position = Convert.ToInt32(c.Position), IsAPT = GetIsAPT(c.IrSysPosId), IsFPT = GetIsFPT(c.IrSysPosId) }).GroupBy(t => t.Position).Select(g => g.First()).OrderBy(y => y.SortOrder).ToList();
            return result;
        }

    }
}
