/*
 * Builds the list of positions shown for one positional group in a project, split into main-system
 * and minor-system rows. It loads the latest site spec revisions, the matching positions and the
 * project's inspection records, then drops positions whose inspection record has progressed past
 * its worksteps. It then sorts the remaining positions into three ordered groups, joined against
 * site spec menus and coating systems, and projects each into a PositionsLLVBO. Row numbers
 * restart at 1 in each group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sitemaster.Models;
using SQLite;
using Sitemaster.Models.BusinessModel;

namespace Sitemaster.DataBase
{
    public partial class HLVLLVDL : DBHelper
    {
        /// <summary>
        /// Returns main-system rows (SlNo 2) followed by minor-system rows (SlNo 3) for the given
        /// positional group, reading every table through the shared _connection.
        /// </summary>
        public List<PositionsLLVBO> GetAllPositionsByLlv(long posGrpId, long projectId)
        {
            List<PositionsLLVBO> posListLlv = new List<PositionsLLVBO>();
            // Only positions on the latest site spec revisions are kept, so older revisions of the
            // same spec never produce rows.
            var latestSiteSpecList = GetLatesttSiteSpecs(projectId); //getting latest revisions
            // A position is kept if it has a main coating system and is neither a non-spec AFP nor
            // a non-spec CCS position, or it is an undeleted non-spec AFP position, or it has any
            // minor coating system.
            var positions = _connection.Table<SM_SS_SystemPositions>().Where(x => x.ProjectId == projectId && x.PositionalGroup == posGrpId && latestSiteSpecList.Contains(x.SiteSpecId)
                && ((x.MainCoatingSystemId != null && (x.NonSpecAfpPosition == null || x.NonSpecAfpPosition == false)
                && (x.NonSpecCcsPosition == null || x.NonSpecCcsPosition == 0))
                || (x.NonSpecAfpPosition != null && x.NonSpecAfpPosition == true && x.IsDeleted == false) || x.MinorCoatingSystemId != null)).ToList();
            //filtering all created positions by IRs that have progressed beyond their Worksteps
            var irList = _connection.Table<SM_IR_InspectionRecords>().Where(x => x.ProjectId == projectId && x.IsDeleted == false
            && (x.NonSpecCCSFlag == null || x.NonSpecCCSFlag == false) && x.WorkstepProgressed == true).ToList();
            // Positions are removed when an undeleted, non-CCS inspection record whose workstep
            // has progressed points at the same IrSysPosId.
            positions = positions.Where(x => !irList.Any(i => i.SSISystemPositionId == x.IrSysPosId)).Distinct().ToList();

            // All site spec menu rows of the project are loaded; the inner joins below drop any
            // position whose SiteSpecId has no menu row.
            List<SM_SS_SiteSpecMenu> siteSpecList = _connection.Table<SM_SS_SiteSpecMenu>().Where(a => a.ProjectId == projectId).ToList();

            // GetValueOrDefault turns a missing main system id into 0, so positions without one
            // add 0 to the lookup list.
            List<long> mainCoatingSysIdlist = positions.Select(a => a.MainCoatingSystemId.GetValueOrDefault()).ToList();
            List<SM_SS_MainCoatingSystems> mainCoatinglist = _connection.Table<SM_SS_MainCoatingSystems>().Where(a => mainCoatingSysIdlist.Contains(a.Id)).ToList();
            List<long> minorCoatingSysIdlist = positions.Select(a => a.MinorCoatingSystemId.GetValueOrDefault()).ToList();
            List<SM_SS_MinorSystems> minorList = _connection.Table<SM_SS_MinorSystems>().Where(a => minorCoatingSysIdlist.Contains(a.Id)).ToList();

            var posGrpRef = _connection.Table<SM_SYS_ReferenceCodes>().Where(x => x.ReferenceCodeId == posGrpId && x.IsDeleted == false).FirstOrDefault().ReferenceCode;
            List<string> mainPosGrpsForOtherFlag = new List<string>() { "SPGEI", "SPGIS", "SPGMT" };
            List<string> mainPosGrpsTanksForOtherFlag = new List<string>() { "SPGCT", "SPGCH", "SPGBT" };

            // Covers positions with a Position but no sub-positions and no minor system. The left
            // join keeps positions whose main system is not found and sorts them with SystemNo 0,
            // ahead of numbered systems under the same SiteSpecMainId. For example, SystemNo 0
            // comes before SystemNo 3.
            var _mainSysPosListLlvWithSlNoOne = from SP in positions
                                                join SS in siteSpecList on SP.SiteSpecId equals SS.SiteSpecId
                                                join MSC in mainCoatinglist on SP.MainCoatingSystemId equals MSC.Id into psm
                                                from _ssMain in psm.DefaultIfEmpty()
                                                where ((SP.MinorCoatingSystemId == 0 || SP.MinorCoatingSystemId == null)
                                                && (SP.NonSpecCcsPosition == 0 || SP.NonSpecCcsPosition == null) && SP.Position != null
                                                && SP.SubPosition1 == null && SP.SubPosition1Freetext == null && SP.SubPosition2 == null && SP.MinorCoatingSystemId == null)
                                                orderby SS.SiteSpecMainId, (_ssMain != null ? _ssMain.SystemNo : 0)
                                                select SP;

            // Covers main-system positions that have at least one sub-position field. The inner
            // join drops any position whose main coating system row is missing.
            var _mainSysPosListLlvWithSlNoTwo = from SP in positions
                                                join SS in siteSpecList on SP.SiteSpecId equals SS.SiteSpecId
                                                join sMain in mainCoatinglist on SP.MainCoatingSystemId equals sMain.Id
                                                where ((SP.MinorCoatingSystemId == 0 || SP.MinorCoatingSystemId == null) && (SP.NonSpecCcsPosition == 0
                                                || SP.NonSpecCcsPosition == null) && (SP.SubPosition1 != null || SP.SubPosition1Freetext != null || SP.SubPosition2 != null)
                                                && SP.MinorCoatingSystemId == null)
                                                orderby SS.SiteSpecMainId, sMain.SystemNo
                                                select SP;

            // Covers positions joined to a minor system row, excluding non-spec CCS positions.
            // They are ordered by SiteSpecMainId, then SiteSpecId, then position Id, because there
            // is no system number to sort on.
            var _minSysPosListLlvWithSlNoThree = from SP in positions
                                                 join SS in siteSpecList on SP.SiteSpecId equals SS.SiteSpecId
                                                 join sMinor in minorList on SP.MinorCoatingSystemId equals sMinor.Id
                                                 where ((SP.NonSpecCcsPosition == 0 || SP.NonSpecCcsPosition == null)
                                                 && (SP.Position != null || SP.SubPosition1 != null || SP.SubPosition1Freetext == null || SP.SubPosition2 == null))
                                                 orderby SS.SiteSpecMainId, SS.SiteSpecId, SP.Id
                                                 select SP;

            // The select index restarts in each group. For example, three rows in the first group
            // and two in the second give RowNo 1,2,3 then 1,2. Convert.ToBoolean(1) is true, so a
            // row counts as deleted or cancelled when either flag is set. A null No gives TankId
            // 0, and minor rows always use TankId 0.
            posListLlv.AddRange(_mainSysPosListLlvWithSlNoOne.Select((SP, i) => new PositionsLLVBO()
            {
                SlNo = 2,
                RowNo = i + 1,
                PositionId = SP.Position,
                PositionName = GetPositionName(SP.IrSysPosId, true, false),
                SystemPosId = SP.IrSysPosId,
                SiteSpecId = SP.SiteSpecId,
                TankId = (SP.No == null) ? 0 : SP.No.Value,
                IsDeletedCancelled = (SP.IsDeleted || (SP.IsCancelled != null && SP.IsCancelled == Convert.ToBoolean(1))),
                IsOtherPosFlag = true,
                IsMinorSysFlag = false
            }).ToList().Union(
            _mainSysPosListLlvWithSlNoTwo.Select((SP, i) => new PositionsLLVBO()
            {
                SlNo = 2,
                RowNo = i + 1,
                PositionId = SP.Position,
                PositionName = GetPositionName(SP.IrSysPosId, true, false),
                SystemPosId = SP.IrSysPosId,
                SiteSpecId = SP.SiteSpecId,
                TankId = (SP.No == null) ? 0 : SP.No.Value,
                IsDeletedCancelled = (SP.IsDeleted || (SP.IsCancelled != null && SP.IsCancelled == Convert.ToBoolean(1))),
                IsOtherPosFlag = true,
                IsMinorSysFlag = false
            }).ToList()).Union(_minSysPosListLlvWithSlNoThree.Select((SP, i) => new PositionsLLVBO()
            {
                SlNo = 3,
                RowNo = i + 1,
                PositionId = SP.Position,
                PositionName = GetPositionName(SP.IrSysPosId, true, false),
                SystemPosId = SP.IrSysPosId,
                SiteSpecId = SP.SiteSpecId,
                TankId = 0,
                IsDeletedCancelled = (SP.IsDeleted || (SP.IsCancelled != null && SP.IsCancelled == Convert.ToBoolean(1))),
                IsOtherPosFlag = false,
                IsMinorSysFlag = true
            }).ToList()));
            // Group order is kept because each Union appends the second sequence after the first.
            return posListLlv;
        }
    }
}
