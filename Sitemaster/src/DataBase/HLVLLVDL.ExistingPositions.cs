/*
 * Builds the position rows for the LLV screen from the local tables and the shared selection held
 * in Globals. GetExistingData picks system positions by an explicit position group or by the P/S
 * flag. It drops deleted positions that no inspection record for the selected date and flag
 * references, and maps the rest to PositionsLLVBO rows. It can narrow those rows to "other"
 * positions and sort them. GetExisitingDataPosiId builds a single row from ids the caller already
 * holds.
 */
using Sitemaster.Infrastructure;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Models.CustomModels;
using Sitemaster.Services;
using Sitemaster.Services.Constants;
using Sitemaster.Wrappers;
using SQLiteNetExtensions.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace Sitemaster.DataBase {

    public partial class HLVLLVDL: DBHelper {
        public HLVLLVDL() : base() { }

        public static List<PositionsLLVBO> GetExistingData(string flag, string posGrpRef) {
            var mainPosGrpsTanksForOtherFlag = Globals.MainPosGrpsTanksForOtherFlag;
            var mainPosGrpsForOtherFlag = Globals.MainPosGrpsForOtherFlag;
            var isCheckPortPosGrpsDesc = Globals.IsCheckPortPosGrpsDesc;
            var isCheckStarboardPosGrpDesc = Globals.IsCheckStarboardPosGrpDesc;
            var pgrefList = Constants.TPCPosGroupList;
            var grpName = Globals.SelectedFlagObj.FlagReference;
            // Only groups whose ReportReference matches the flag position-group constant are
            // accepted when no explicit group is given.
            var posGrpList = Globals.CompletePosGrpList.Where(p => p.ReportReference == Constants.FlagPG_POSGROUPREFERENCE).ToList();
            var acceptedPgrefList = posGrpList.Select(p => p.PositionGroupReference).ToList();
            var tppPosGrpList = Globals.CompletePosGrpList.Where(p => p.ReportReference == Constants.FlagPG_TPCORPEAKTANKPOSGROUP);
            var reportDate = Globals.SelectedDate.ToString(Constants.Commondateformat);
            List<PositionsLLVBO> positionList = new List<PositionsLLVBO>();
            // Inspection records for the selected date, formatted with the common date format,
            // whose type code equals the selected flag's reference; they decide which deleted
            // positions survive.
            var irList = helperService.MapTable<SM_IR_InspectionRecords>()?.Where(x => x.ReportRef == reportDate && x.IRTypecode == grpName).ToList();

            var positions = helperService.MapTable<SM_SS_SystemPositions>();

            // An explicit group reference takes precedence over the flag; the P and S branches add
            // that side's checked groups only when IsCheckForNonPortFlag is false.
            if (posGrpRef != null) {
                positions = positions.Where(x => x.PositionGroupReference == posGrpRef).ToList();
            } else if (flag == Constants.P && !Globals.IsCheckForNonPortFlag) {
                var ingoreposGrpRefList = Globals.MainPosGrpsForPChecked;
                positions = helperService.MapTable<SM_SS_SystemPositions>()?.Where(x => acceptedPgrefList.Contains(x.PositionGroupReference) || ingoreposGrpRefList.Contains(x.PositionGroupReference))
                    .ToList();
            } else if (flag == Constants.S && !Globals.IsCheckForNonPortFlag) {
                var ingoreposGrpRefList = Globals.MainPosGrpsForSChecked;
                positions = helperService.MapTable<SM_SS_SystemPositions>()?.Where(x => acceptedPgrefList.Contains(x.PositionGroupReference) || ingoreposGrpRefList.Contains(x.PositionGroupReference))
                    .ToList();
            } else {
                positions = helperService.MapTable<SM_SS_SystemPositions>()?.Where(x => acceptedPgrefList.Contains(x.PositionGroupReference))?.ToList();
            }
            // A deleted position is kept only if its IrSysPosId matches the SSISystemPositionId of
            // some record in irList; non-deleted positions always pass. The lambda runs during
            // ToList, before the reassignment, so it joins against the unfiltered list.
            positions = positions.Where(sp => {
                if (sp.IsDeleted) {
                    var anyIrpositioned = positions.Join(irList, pos => pos.IrSysPosId, IR => IR.SSISystemPositionId, (pos, IR) => new {
                        pos,
                        IR
                    }).Where(a => a.pos.Id == sp.Id).Select(a => a.pos);
                    return anyIrpositioned.Any();
                }
                return true;
            })?.ToList();
            var projectId = Globals.SelectedShipData.Id;
            var posGrpId = Globals.SelectedPositionGroup.Id;
            var systemId = Globals.SelectedLLVSystemId;
            var allTankMapHlv = helperService.MapTable<SM_IR_TankMapHLV>().Where(x => x.SystemPositionsId == systemId).ToList();
            var siteContainer = GetSiteSpecs(Globals.SelectedPositionGroup.Id, Globals.SelectedShipData.Id);
            // RowNo comes from the index before any later filtering, so numbering can have gaps
            // once the "other" filter below removes rows.
            positionList.AddRange(positions.Select((item, i) => {
                PositionsLLVBO pvbo = new PositionsLLVBO {
                    SlNo = 1,
                    RowNo = i + 1,
                    PositionId = item.Position,
                    PositionName = GetPositionName(item.IrSysPosId, true, true),
                    SystemPosId = item.IrSysPosId,
                    SiteSpecId = item.SiteSpecId,
                    TankId = item.No ?? 0,
                    IsDeletedCancelled = item.IsDeleted || item.IsCancelled==true
                };
                // For a group in the tank list, only positions with no tank number (null or 0)
                // count as "other"; for example, tanks No 0 and No 5 give true and false.
                pvbo.IsOtherPosFlag = mainPosGrpsForOtherFlag.Contains(posGrpRef) || (mainPosGrpsTanksForOtherFlag.Contains(posGrpRef) && (item.No == null || item.No == 0));
                pvbo.IsMinorSysFlag = false;
                return pvbo;
            }).ToList());
            // When the group is in either "other" list, rows without the flag are removed, so in
            // the example above only tank No 0 remains.
            if (mainPosGrpsForOtherFlag.Contains(posGrpRef) || (mainPosGrpsTanksForOtherFlag.Contains(posGrpRef))) {
                positionList = positionList.Where(x => x.IsOtherPosFlag == true).ToList();
            }
            // Sorting applies only when the globally selected group, not posGrpRef, is in the TPC
            // group list.
            if (pgrefList.Contains(Globals.SelectedPositionGroup.PositionGroupReference)) {
                positionList = LLVTTGCommonMethods.SortListByPosition(positionList);
            }
            return positionList;
        }

        /// <summary>
        /// Fills only the id fields and the name, using GetPositionName's default options; row
        /// numbers and flags keep their defaults.
        /// </summary>
        public static PositionsLLVBO GetExisitingDataPosiId(long posId, long systemPosId, long siteSpecId) {
            var irList = helperService.MapTable<SM_IR_InspectionRecords>();
            PositionsLLVBO pvbo = new PositionsLLVBO {
                PositionId = posId,
                PositionName = GetPositionName(systemPosId),
                SystemPosId = systemPosId,
                SiteSpecId =  siteSpecId
            };

            return pvbo;
        }
    }
}
