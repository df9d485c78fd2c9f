/*
 * Reads and updates non-spec system positions, their inspection records and zone data through the
 * class's shared SQLite connection. A delete removes one inspection record. Once no undeleted
 * record remains for that position in the project, it soft-deletes the position and records the
 * change for folder sync. Zone lookups branch on the hull and tank flags. Area is either divided
 * evenly by zone count or, for tanks, scaled by a stored percentage. The two static readers map a
 * matching position row to a business object, and one of them attaches a single zone id taken from
 * an inspection record.
 */
using AutoMapper;
using Sitemaster.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Models.DBModels;
using SQLite;

namespace Sitemaster.DataBase
{
    public partial class NSPCCSDL : DBHelper
    {
        /// <summary>
        /// Returns true on every path, so the result does not show whether anything was deleted.
        /// </summary>
        public bool DeleteSystemPositionAndIr(long projectId, long IRSysPosId, long IRId)
        {
            var irBoData = IRCommonDL.GetLLVDataForIR(IRId);

            // Positions whose CCS report status equals this code's id are left untouched, along
            // with their records.
            var status = _connection.Table<SM_SYS_ReferenceCodes>().Where(d => d.ReferenceCode == "BUVUP").FirstOrDefault();

            if (irBoData != null)
            {
                var systemPosition = _connection.Table<SM_SS_SystemPositions>().Where(x => x.IrSysPosId == IRSysPosId && x.NonSpecCcsPosition == (long?)1).FirstOrDefault();
                if (systemPosition.CCSReportStatus != status.ReferenceCodeId)
                {
                    _irCommonDL.DeleteIR(irBoData, 0);
                    // The count runs after DeleteIR so the query sees that call's changes. The
                    // position is soft-deleted only when zero undeleted records remain for it in
                    // this project.
                    var irList = _connection.Table<SM_IR_InspectionRecords>().Where(x => x.SSISystemPositionId == (long?)IRSysPosId && x.ProjectId == projectId && x.IsDeleted == false).ToList();
                    if (irList.Count == 0)
                    {
                        systemPosition.IsDeleted = true;
                        _connection.Update(systemPosition);
                        UpdateFolderSyncTableNSPCCS_Delete(projectId, systemPosition.IrSysPosId, systemPosition.SiteSpecId);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// For tanks the stored zone percentage scales the system area, e.g. 500 × 20 / 100 = 100;
        /// with no tank row the result is 0. Otherwise the area is split evenly, e.g. 500 / 3 =
        /// 166.67 → 167. Decimal Math.Round defaults to round-half-to-even, so 250 / 4 = 62.5 gives
        /// 62.
        /// </summary>
        public decimal CalculateZoneArea(long llvImageId, decimal SystemArea, bool isHull, bool isTank, int noOfZone)
        {
                decimal area = 0;
            // A zone count of 0 is treated as 1 so the divisions below cannot divide by zero.
            noOfZone = noOfZone == 0 ? 1 : noOfZone;
            if (isTank)
            {

                var TankData = _connection.Table<SM_TankData_LLV>().Where(x => x.LLVImageId == llvImageId).FirstOrDefault();
                if (TankData != null)
                {
                    area = Math.Round((SystemArea * TankData.ZoneArea) / 100);
                }
            }
            else if(isHull == true)
            {
                area = Math.Round((SystemArea) / (noOfZone));
            }
            else
            {
                area = Math.Round((SystemArea) / (noOfZone));
            }

            return area;
        }

        /// <summary>
        /// The hull flag is checked before the tank flag. With neither flag set, an empty ZoneBO is
        /// returned. Both lookup branches return null when nothing matches.
        /// </summary>
        public Models.BusinessModel.ZoneBO GetZoneByZoneId(long ZoneId, bool isHull, bool isTank)
        {
            // Stores the current hull division number in HullDivNums. Only hull map rows with that
            // division and not deleted are considered, and ZoneId is matched in memory after
            // loading them.
            HullDivNums=IRCommonDL.GetHullDivisionNum();
            var Zon = new ZoneBO();
            if (isHull == true)
            {
                return _connection.Table<SM_IR_HullMapImages>().Where(x => x.IsDelete == false && x.HullDivisionNo == HullDivNums).ToList().Where(x => x.HullMapId == ZoneId).Select(IRHullMap =>
             new ZoneBO()
             {
                 ZoneName = IRHullMap.ZoneName,
                 SharedHullMapID = IRHullMap.SharedHullMapId,
                 PositionId = IRHullMap.IRSysPosId,
                 PositionalGroupID = IRHullMap.PoistionalGroupId,
                 TankId = 0,
             }).FirstOrDefault();
            }
            else if (isTank == true)
            {
                var irLlvImage = _connection.Table<SM_TankData_LLVImages>().Where(x => x.LLVImageId == ZoneId).ToList();

                // Joins the LLV image rows for ZoneId to LLV rows on LLVImageId. It keeps pairs
                // where neither side is deleted and takes the first distinct result.
                return _connection.Table<SM_TankData_LLV>().ToList().Join(irLlvImage, llvImage => llvImage.LLVImageId, TankImage => TankImage.LLVImageId, (llvImage, TankImage) => new { llvImage, TankImage }).Where(a => a.TankImage.IsDelete == false && a.llvImage.IsPMTMDeleted == false).Select(a =>
                 new ZoneBO()
                 {
                     ZoneName = a.TankImage.ZoneName,
                     SharedHullMapID = a.TankImage.LLVImageId,
                     PositionId = a.llvImage.PositionId,
                     PositionalGroupID = a.llvImage.PositionGroupId,
                     TankId = 0,
                 }).Distinct().FirstOrDefault();
            }

            return Zon;
        }

        #region get system Position
        /// <summary>
        /// Date Created:08-11-2019
        /// Type:Method
        /// Function used to Get Data System Position
        /// </summary>
        /// <param name="IrSysPosId"></param>
        /// <returns></returns>
        public static SystemPositionsBO GetSystemPositionData(long projectId, long IrSysPosId, bool isHull, bool isTank, long inspectionRecordId)
        {
            var systemPosition = _connection.Table<SM_SS_SystemPositions>().Where(x => x.ProjectId == projectId && x.IrSysPosId == IrSysPosId && x.NonSpecCcsPosition == (long?)1).FirstOrDefault();
            var irmData = _connection.Table<SM_IR_InspectionRecords>().Where(y => y.InspectionRecordsID == inspectionRecordId && y.NonSpecCCSFlag == true).FirstOrDefault();
            List<long> listZone = new List<long>();
            if (systemPosition != null)
            {
                // The zone list is set only when a flagged inspection record exists. It then holds
                // exactly one id: the hull map id when isHull, otherwise the LLV image id, with a
                // null id stored as 0.
                SystemPositionsBO sysPos = Mapper.Map<SM_SS_SystemPositions, SystemPositionsBO>(systemPosition);
                if (irmData != null)
                {
                    if (isHull == true)
                    {
                        listZone.Add(irmData.HullMapId != null ? (long)irmData.HullMapId : 0);
                        sysPos.Zones = listZone;
                    }
                    else
                    {
                        listZone.Add(irmData.IRLLVImageId != null ? (long)irmData.IRLLVImageId : 0);
                        sysPos.Zones = listZone;
                    }
                }
                return sysPos;
            }
            return null;
        }

        /// <summary>
        /// Date Created:08-11-2019
        /// Type:Method
        /// Function used to Get Data System Position
        /// </summary>
        /// <param name="IrSysPosId"></param>
        /// <returns></returns>
        public static SystemPositionsBO GetSystemPositionDetails(long projectID, long IrSysPosId)
        {
            // Unlike GetSystemPositionData, this excludes soft-deleted positions. It maps the
            // first match, or returns null when none exists.
            var system = _connection.Table<SM_SS_SystemPositions>().Where(x => x.ProjectId == projectID && x.IrSysPosId == IrSysPosId && x.NonSpecCcsPosition == (long?)1
            && x.IsDeleted == false).ToList();
            if (system != null && system.Count() > 0)
            {
                return Mapper.Map<SM_SS_SystemPositions, SystemPositionsBO>(system[0]);
            }
            return null;
        }
        #endregion
    }
}
