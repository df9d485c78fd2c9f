/*
 * Builds the list of non-spec CCS inspection records for one project. It first loads the project's
 * active system positions, flagged inspection records, reference codes, free-text controls, hull
 * map images, tank LLV images and tank mappings into memory. It then joins them with LINQ to
 * objects and turns each joined row into a MiscCCSListBO. Each result also gets a project-wide
 * boot-top flag, a status and a site spec id, plus its own tank mappings. The hull division number
 * is read first because it filters which hull map images can match.
 */
#region USING DIRECTIVES
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Sitemaster.Models.DBModels;
using Sitemaster.Models;
using SQLite;
using Sitemaster.Models.BusinessModel;
using Newtonsoft.Json;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Blob;
using Sitemaster.Controllers;
#endregion USING DIRECTIVES


namespace Sitemaster.DataBase

{
    public partial class NSPCCSDL : DBHelper
    {
        public List<MiscCCSListBO> GetNonSpecCCSRecordsByProjectId(long projectId)
        {
            // Stored on the instance rather than in a local, so the value remains set after this
            // call returns.
            HullDivNums = IRCommonDL.GetHullDivisionNum();

            var lstSystemPositions = _connection.Table<SM_SS_SystemPositions>().Where(x => x.ProjectId == projectId && x.IsDeleted == false).ToList();
            // Both conditions keep only records whose nullable flag is explicitly true; null and
            // false are both dropped.
            var lstInspectionRecords = _connection.Table<SM_IR_InspectionRecords>().Where(x => x.ProjectId == projectId && x.IsDeleted == false && x.NonSpecCCSFlag != null && x.NonSpecCCSFlag == true).ToList();
            var lstTaskTypeCode = _connection.Table<SM_IR_TaskTypeCodes>().Where(x => x.TaskSequence == 3).ToList();
            var lstSYS_ReferenceCode = _connection.Table<SM_SYS_ReferenceCodes>().Where(a => a.IsDeleted == false).ToList();
            var lstSYS_FreeTextCntrl = _connection.Table<SM_SYS_FreeTextCntrl>().Where(a => a.IsDeleted == false).ToList();
         
            var lstHullMapImages = _connection.Table<SM_IR_HullMapImages>().Where(a => a.IsDelete == false && a.ProjectId == projectId && a.HullDivisionNo == HullDivNums).ToList();
            // Loaded without a project filter; rows only matter when their LLVImageId matches a
            // record's IRLLVImageId in the join below.
            var lstTankLLVImages = _connection.Table<SM_TankData_LLVImages>().ToList();
            var lstTankLLVNo = lstSystemPositions.Select(a => a.No).ToList();
            // Limited to the project and to the No values of the loaded positions. Distinct on the
            // anonymous type compares No and TankName by value, so repeated pairs collapse to one.
            var tmappings = _connection.Table<SM_TankData_LLV>().Where(a => (a.ProjectId == projectId && lstTankLLVNo.Contains(a.No))).AsEnumerable().Select(row => new {
               row.No,
                row.TankName
            }).Distinct();
            // Only the element at index 1 is used later; with fewer than two elements,
            // ElementAtOrDefault yields the default value.
            var latestSiteSpecArray = GetLatestSiteSpecIdsByProjectId(projectId);
            bool isBootTop;
            var lstReferenceCodeSubPosition1 = _connection.Table<SM_SYS_ReferenceCodes>().Where(d => d.ReferenceCode == "SPBTP").ToList();
            // True when any position with a SubPosition1 set has a Position equal to an SPBTP
            // reference code id. It is computed once, so every record in the result gets the same
            // value.
            if (lstSystemPositions.Where(a=>a.SubPosition1 != null).Join(lstReferenceCodeSubPosition1, SP => SP.Position, Ref => Ref.ReferenceCodeId, (SP, Ref) => SP.Id).Count() > 0)
            {
                isBootTop = true;

            }
            else {
                isBootTop = false;
            }
         
            // A single BUVUP row; FirstOrDefault gives null when none exists.
            var lstReferenceCodeCCSReportStatus = _connection.Table<SM_SYS_ReferenceCodes>().Where(d => d.ReferenceCode == "BUVUP").FirstOrDefault();

            // Records need a system position with NonSpecCcsPosition 1. Every other join is a left
            // join, so a missing match gives an empty string. Hull map images are grouped, so
            // several sharing a SharedHullMapId do not repeat the record.
            var misccsinfoExLs = (from IP_ra in lstInspectionRecords
                                  join it in lstSystemPositions on IP_ra.SSISystemPositionId equals it.IrSysPosId
                                  where it.NonSpecCcsPosition == 1
                                  join freeTextcntrl in lstSYS_FreeTextCntrl on it.SubPosition1Freetext equals freeTextcntrl.ReferenceCodeId into _freeTextcntrl
                                  from SubPositionFreeText in _freeTextcntrl.DefaultIfEmpty()
                                  join referenceCode2 in lstSYS_ReferenceCode on it.SubPosition1 equals referenceCode2.ReferenceCodeId into _referenceCode_SubPosition1
                                  from referenceCode_SubPosition1 in _referenceCode_SubPosition1.DefaultIfEmpty()
                                  join referenceCode3 in lstSYS_ReferenceCode on it.PositionalGroup equals referenceCode3.ReferenceCodeId into _referenceCode_PositionalGrp
                                  from referenceCode_PositionalGrp in _referenceCode_PositionalGrp.DefaultIfEmpty()
                                  join referenceCode4 in lstSYS_ReferenceCode on it.Position equals referenceCode4.ReferenceCodeId into _referenceCode_Position
                                  from referenceCode_Position in _referenceCode_Position.DefaultIfEmpty()
                                  join hullMapImages in lstHullMapImages on IP_ra.HullMapId equals hullMapImages.SharedHullMapId into _hullMapImages
                                  let hmImages = _hullMapImages.FirstOrDefault()
                                  join tankLLVImages in lstTankLLVImages on IP_ra.IRLLVImageId equals tankLLVImages.LLVImageId into _tankLLVImages
                                  from tmImages in _tankLLVImages.DefaultIfEmpty()
                                  join tm in tmappings on it.No equals tm.No into _tm                                 
                                  select new
                                  {
                                      // latestSiteSpecId is identical for every row because it
                                      // comes from the array computed once above.
                                      inspRecords = IP_ra,
                                      SP = it,
                                      SubPosition1FreeText = SubPositionFreeText == null ? "" : SubPositionFreeText.ReferenceCode,
                                      SubPosition1 = referenceCode_SubPosition1 == null ? "" : referenceCode_SubPosition1.Value.Trim(),
                                      Position = referenceCode_Position == null ? "" : referenceCode_Position.Value.Trim(),
                                      latestSiteSpecId = latestSiteSpecArray.ElementAtOrDefault(1),
                                      PositionalGrp = referenceCode_PositionalGrp == null ? "" : referenceCode_PositionalGrp.Value.Trim(),
                                      TankImageName = tmImages == null ? "" : tmImages.ReferenceNo,
                                      tmappings = _tm.DefaultIfEmpty()
                                  }).OrderByDescending(x => x.inspRecords.CreatedDate).ToList();

            // The loop keeps the newest-first CreatedDate order set by the query.
            List<MiscCCSListBO> arrMiscCCSInfoVm = new List<MiscCCSListBO>();
         
            foreach (var ml in misccsinfoExLs)
            {
                // The join kept only the first hull map image per record. Here every
                // LargePlansPicPath sharing the record's HullMapId is passed on, still limited to
                // images of the current hull division.
                var objMiscCCSListBO = ml.inspRecords.convertToMiscCCSListBOExmiscccsinfoExLs(ml.SP, ml.SubPosition1FreeText,
                    ml.SubPosition1, ml.Position,
                    lstHullMapImages.Where(a => a.SharedHullMapId == ml.inspRecords.HullMapId).Select(a => a.LargePlansPicPath),
                    ml.PositionalGrp, ml.TankImageName);
                

                // Applies the single project-wide boot-top result to this record.
                objMiscCCSListBO.IsBootTop = isBootTop;

                // Any non-null sent status maps to the same BUVUP code and display text. StatusId
                // keeps the record's own SentStatusCodeId.
                if (ml.inspRecords.SentStatusCodeId != null)
                {
                    var _statusCode = lstReferenceCodeCCSReportStatus;
                    objMiscCCSListBO.StatusCode = _statusCode.ReferenceCodeId;
                    objMiscCCSListBO.Status_Display = _statusCode.Value.Trim();
                    objMiscCCSListBO.StatusId = ml.inspRecords.SentStatusCodeId;
                }
                else
                {
                    // Without a sent status, both ids are cleared and Status_Display is not set
                    // here.
                    objMiscCCSListBO.StatusId = null;
                    objMiscCCSListBO.StatusCode = null;
                }

                objMiscCCSListBO.latestSiteSpecId = ml.latestSiteSpecId;
                // An empty string when the record had no matching tank LLV image.
                objMiscCCSListBO.tm_Image_Values = Convert.ToString(ml.TankImageName);
                // When no mapping matched, DefaultIfEmpty supplies one null entry, and the null
                // check turns that into an empty list. dynamic is needed to read the anonymous
                // type's No and TankName.
                objMiscCCSListBO.tmappings = (from dynamic ITEM in ml.tmappings where ITEM != null select new Models.BusinessModel.IR.TankImages { ReferenceId = ITEM.No, ReferenceName = ITEM.TankName }).ToList();

                arrMiscCCSInfoVm.Add(objMiscCCSListBO);
            }

            // Returns an empty list when no flagged record joins to a position with
            // NonSpecCcsPosition 1.
            return arrMiscCCSInfoVm;
        }
    }
}
