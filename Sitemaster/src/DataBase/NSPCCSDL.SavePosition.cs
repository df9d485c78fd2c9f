/*
 * Stores system positions for a project in the local SQLite database as rows marked IsDeleted and
 * NonSpecCcsPosition = 1. Both save methods take the current user's EmployeeId from the first
 * SM_Mob_UserDetails row and choose a site spec. For the two positions whose reference codes are
 * "SPAfP" and "SPFPK", they look up a tank number; if none exists yet, they call UpdatePeakTank to
 * create one and then look it up again. UpdatePeakTank creates or updates a property-map master
 * row and its tank-map cell, then calls AutoAssignLLV to link an LLV image. The save methods
 * differ in where IrSysPosId comes from.
 */
using SQLite;
using SQLiteNetExtensions.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;

using Sitemaster.Models;
using System.Net.Http;
using Newtonsoft.Json;
using Microsoft.WindowsAzure.Storage.Blob;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Auth;
using Sitemaster.Models.DBModels;
using Sitemaster.Models.BusinessModel;
using AutoMapper;
using System.Net.Http.Headers;

namespace Sitemaster.DataBase
{
    public partial class NSPCCSDL : DBHelper
    {

        /// <summary>
        /// Records a position that carries an existing IrSysPosId from the input. The returned
        /// PositionId and SitespecId are copied from the input object, and TankId is the No value
        /// that was written.
        /// </summary>
        public ExistingSystemPositionBO SaveSystemPositionForDeletedSiteSpecPosition(SystemPositionsBO systemPositionObj, long projectId)
        {


            // ElementAt(0) throws if SM_Mob_UserDetails has no rows, so a user row must exist
            // before any save.
            long refCode = DBHelper._connection.Table<SM_Mob_UserDetails>().ToList().ElementAt(0).EmployeeId;
            long refCodeIDScope = GetReferenceCodeIDByCodeName("SPAfP");
            long refCodeIDBaseLine = GetReferenceCodeIDByCodeName("SPFPK");

            List<long> latestSiteSpecIds = GetLatestSiteSpecIdsByProjectId(projectId);
            long freeTextRefCodeID = 0;
            long siteSpecId = 0;
            if (latestSiteSpecIds.Count != 0)
            {
                // Prefers the first latest site spec that is not deleted. If every candidate is
                // deleted, the first latest id is used. If there are no ids at all, siteSpecId
                // stays 0. Example: ids [12, 15] with 12 deleted gives 15, and with both deleted
                // gives 12.
                List<SM_SS_SiteSpec> sPSiteSpec = DBHelper._connection.Table<SM_SS_SiteSpec>().Where(c => latestSiteSpecIds.Contains(c.Id) && c.IsDeleted == false).ToList();
                if (sPSiteSpec.Count() > 0)
                {
                    siteSpecId = sPSiteSpec[0].Id;
                }
                else
                {
                    siteSpecId = latestSiteSpecIds[0];
                }

            }

            // The cast to long in the branch is sound because Position equals a non-null code
            // there. Re-querying after UpdatePeakTank lets the new map row supply the tank number
            // used for No.
            long? peakTankGroupNoAngledPerpendicular = GetTankId(systemPositionObj.ProjectId, refCodeIDScope);
            if (peakTankGroupNoAngledPerpendicular == null && systemPositionObj.Position == refCodeIDScope)
            {
                UpdatePeakTank(systemPositionObj.PositionalGroup, (long)systemPositionObj.Position, systemPositionObj.ProjectId, true);
                peakTankGroupNoAngledPerpendicular = GetTankId(systemPositionObj.ProjectId, refCodeIDScope);
            }

            // Same create-then-look-up step for the "SPFPK" code, held separately so No can pick
            // whichever code the position matches.
            long? peakTankGroupNoForePeak = GetTankId(systemPositionObj.ProjectId, refCodeIDBaseLine);
            if (peakTankGroupNoForePeak == null && systemPositionObj.Position == refCodeIDBaseLine)
            {
                UpdatePeakTank(systemPositionObj.PositionalGroup, (long)systemPositionObj.Position, systemPositionObj.ProjectId, true);
                peakTankGroupNoForePeak = GetTankId(systemPositionObj.ProjectId, refCodeIDBaseLine);
            }
            if (systemPositionObj.SSSubPosition1FreeTextName != null)
            {
                // A name counts as existing if it matches, ignoring case, a value already listed
                // for the group. On a match nothing is inserted and freeTextRefCodeID stays 0.
                var freetextExists = GetOtherPositionByScopeId(systemPositionObj.PositionalGroup).Where(item => item.Value.ToUpper() == systemPositionObj.SSSubPosition1FreeTextName.ToUpper()).Select(item => item).ToList();
                if (freetextExists.Count() == 0)
                {
                    SM_SYS_FreeTextCntrl freetextObj = new SM_SYS_FreeTextCntrl { ReferenceCategory = "SubPosition1", ReferenceSubCategory = "SubPosition1", Value = systemPositionObj.SSSubPosition1FreeTextName, ReferenceSortOrder = 2, CreateId = refCode.ToString(), CreateDate = DateTime.UtcNow, IsDeleted = false, Description = "freetext" };
                    // ReferenceCodeId and ReferenceCode are derived from the Id that Insert
                    // assigns, which forces a second write. Example: Id 57 gives ReferenceCode
                    // "0057".
                    _connection.Insert(freetextObj);
                    freeTextRefCodeID = freetextObj.Id;
                    freetextObj.ReferenceCodeId = freeTextRefCodeID;
                    freetextObj.ReferenceCode = "00" + freeTextRefCodeID.ToString();
                    _connection.Update(freetextObj);
                    freeTextRefCodeID = freetextObj.ReferenceCodeId;
                }
            }
            // No resolves as follows. It uses the input No when set. Otherwise it uses the "SPAfP"
            // tank number if Position is that code, or the "SPFPK" tank number if Position is that
            // code, and null in every other case.
            SM_SS_SystemPositions systemPositionsObj = new SM_SS_SystemPositions
            {
                ProjectId = projectId,
                SiteSpecId = siteSpecId,
                PositionalGroup = systemPositionObj.PositionalGroup,
                Position = systemPositionObj.Position is null ? (long?)null : systemPositionObj.Position,
                SystemPositionCascading = (int)RecommendedValues.SystemPositionCascadingStatus.Warning,
                SubPosition1 = systemPositionObj.SubPosition1 is null ? (long?)null : systemPositionObj.SubPosition1,
                SubPosition1Freetext = freeTextRefCodeID,
                Notes = systemPositionObj.Notes,
                IsDeleted = true,
                CreatedBy = refCode,
                CreatedDate = DateTime.UtcNow,
                No = systemPositionObj.No is null ? systemPositionObj.Position == refCodeIDScope ? peakTankGroupNoAngledPerpendicular : systemPositionObj.Position == refCodeIDBaseLine ? peakTankGroupNoForePeak : (long?)null : systemPositionObj.No,
                NonSpecCcsPosition = 1,
                IrSysPosId = systemPositionObj.IrSysPosId
            };
            // IrSysPosId is stored exactly as supplied, so the new row stays tied to the caller's
            // existing id.
            _connection.Insert(systemPositionsObj);
            return new ExistingSystemPositionBO() { PositionId = systemPositionObj.IrSysPosId, SitespecId = systemPositionObj.SiteSpecId, TankId = systemPositionsObj.No };
        }



        /// <summary>
        /// Saves a new position whose IrSysPosId becomes its own row Id. It also writes that Id
        /// back into the caller's object and returns it with the chosen site spec and tank number.
        /// </summary>
        public ExistingSystemPositionBO SaveSystemPosition(SystemPositionsBO systemPositionObj, long projectId)
        {

            long systemPositionId = 0;
            long freeTextRefCodeID = 0;
            long refCode = DBHelper._connection.Table<SM_Mob_UserDetails>().ToList().ElementAt(0).EmployeeId;
            // Same site-spec choice as in SaveSystemPositionForDeletedSiteSpecPosition: the first
            // non-deleted latest spec, otherwise the first latest id, otherwise 0.
            List<long> latestSiteSpecIds = GetLatestSiteSpecIdsByProjectId(projectId);
            long siteSpecId = 0;
            if (latestSiteSpecIds.Count != 0)
            {
                List<SM_SS_SiteSpec> sPSiteSpec = DBHelper._connection.Table<SM_SS_SiteSpec>().Where(c => latestSiteSpecIds.Contains(c.Id) && c.IsDeleted == false).ToList();
                if (sPSiteSpec.Count() > 0)
                {
                    siteSpecId = sPSiteSpec[0].Id;
                }
                else
                {
                    siteSpecId = latestSiteSpecIds[0];
                }

            }

            long refCodeIDScope = GetReferenceCodeIDByCodeName("SPAfP");
            long refCodeIDBaseLine = GetReferenceCodeIDByCodeName("SPFPK");

            // Uses the projectId argument rather than the object's ProjectId for tank lookup and
            // creation.
            long? peakTankGroupNoAngledPerpendicular = GetTankId(projectId, refCodeIDScope);
            if (peakTankGroupNoAngledPerpendicular == null && systemPositionObj.Position == refCodeIDScope)
            {
                UpdatePeakTank(systemPositionObj.PositionalGroup, (long)systemPositionObj.Position, projectId, true);
                peakTankGroupNoAngledPerpendicular = GetTankId(projectId, refCodeIDScope);
            }

            long? peakTankGroupNoForePeak = GetTankId(projectId, refCodeIDBaseLine);
            if (peakTankGroupNoForePeak == null && systemPositionObj.Position == refCodeIDBaseLine)
            {
                UpdatePeakTank(systemPositionObj.PositionalGroup, (long)systemPositionObj.Position, projectId, true);
                peakTankGroupNoForePeak = GetTankId(projectId, refCodeIDBaseLine);
            }
            if (systemPositionObj.SSSubPosition1FreeTextName != null)
            {
                // Case-insensitive duplicate check. A matching name leaves SubPosition1Freetext at
                // 0.
                var freetextExists = GetOtherPositionByScopeId(systemPositionObj.PositionalGroup).Where(item => item.Value.ToUpper() == systemPositionObj.SSSubPosition1FreeTextName.ToUpper()).Select(item => item).ToList();
                if (freetextExists.Count() == 0)
                {
                    SM_SYS_FreeTextCntrl freetextObj = new SM_SYS_FreeTextCntrl { ReferenceCategory = "SubPosition1", ReferenceSubCategory = "SubPosition1", Value = systemPositionObj.SSSubPosition1FreeTextName, ReferenceSortOrder = 2, CreateId = refCode.ToString(), CreateDate = DateTime.UtcNow, IsDeleted = false, Description = "freetext" };
                    _connection.Insert(freetextObj);
                    freeTextRefCodeID = freetextObj.Id;
                    freetextObj.ReferenceCodeId = freeTextRefCodeID;
                    freetextObj.ReferenceCode = "00" + freeTextRefCodeID.ToString();
                    _connection.Update(freetextObj);
                    freeTextRefCodeID = freetextObj.ReferenceCodeId;
                }
            }
            SM_SS_SystemPositions systemPositionsObj = new SM_SS_SystemPositions
            {
                ProjectId = projectId,
                SiteSpecId = siteSpecId,
                PositionalGroup = systemPositionObj.PositionalGroup,
                Position = systemPositionObj.Position is null || systemPositionObj.Position == 0 ? (long?)null : systemPositionObj.Position,
                SystemPositionCascading = (int)RecommendedValues.SystemPositionCascadingStatus.Warning,
                SubPosition1 = systemPositionObj.SubPosition1 is null ? (long?)null : systemPositionObj.SubPosition1,
                SubPosition1Freetext = freeTextRefCodeID,
                Notes = systemPositionObj.Notes,
                IsDeleted = true,
                CreatedBy = refCode,
                CreatedDate = DateTime.UtcNow,
                No = systemPositionObj.No is null ? systemPositionObj.Position == refCodeIDScope ? peakTankGroupNoAngledPerpendicular : systemPositionObj.Position == refCodeIDBaseLine ? peakTankGroupNoForePeak : (long?)null : systemPositionObj.No,
                NonSpecCcsPosition = 1
            };
            // IrSysPosId can only be set after Insert supplies Id, hence the insert followed by an
            // update of the same row.
            _connection.Insert(systemPositionsObj);
            systemPositionsObj.IrSysPosId = systemPositionsObj.Id;
            _connection.Update(systemPositionsObj);



            // The caller's object is updated in place, so after the call it holds the new Id and
            // IrSysPosId.
            systemPositionObj.Id = systemPositionsObj.Id;
            systemPositionObj.IrSysPosId = systemPositionsObj.IrSysPosId;
            systemPositionId = systemPositionsObj.Id;
            return new ExistingSystemPositionBO() { PositionId = systemPositionId, SitespecId = siteSpecId, TankId = systemPositionsObj.No };
        }

        /// <summary>
        /// Creates or updates the property-map master row for a project, group and position, and
        /// its single tank-map cell. selected controls IsDeleted on both rows, with IsDeleted =
        /// !selected. The method then calls AutoAssignLLV for the map.
        /// </summary>
        public void UpdatePeakTank(long positionGroupId, long positionId, long projectId, Boolean selected)
        {
            long refCode = DBHelper._connection.Table<SM_Mob_UserDetails>().ToList().ElementAt(0).EmployeeId;
            SM_PM_PropertyMap_Master objPeakTankData = new SM_PM_PropertyMap_Master();

            // Loads the whole table and filters in memory. The match on position, group and
            // project uses FirstOrDefault, so when there is no match objPeakTankData becomes null.
            List<SM_PM_PropertyMap_Master> _MapMaster = _connection.Table<SM_PM_PropertyMap_Master>().ToList();
            SM_IR_TankMapHLV _tankMapData = new SM_IR_TankMapHLV();
            if (_MapMaster != null && _MapMaster.Count() != 0)
            {
                objPeakTankData = _MapMaster.Where(data => data.PositionId == positionId && data.PositionGroupId == positionGroupId && data.ProjectId == projectId).Select(data => data).FirstOrDefault();
            }


            // A missing match, or a row with MapId 0, is treated as absent and replaced by a new
            // master row with zero dimensions.
            if (objPeakTankData == null || objPeakTankData.MapId == 0)
            {
                SM_PM_PropertyMap_Master objPeakTank = new SM_PM_PropertyMap_Master
                {
                    Lengthways = 0,
                    Breadways = 0,
                    PositionGroupId = positionGroupId,
                    PositionId = positionId,
                    ProjectId = projectId,
                    IsDeleted = !selected,
                    VesselIMO = null,
                    CreatedBy = refCode,
                    CreateDate = System.DateTime.Now.ToUniversalTime()
                };

                _connection.Insert(objPeakTank);
                objPeakTankData = objPeakTank;
            }
            else
            {
                objPeakTankData.IsDeleted = !selected;
                objPeakTankData.UpdateDate = System.DateTime.Now.ToUniversalTime();
                objPeakTankData.UpdatedBy = refCode;
                _connection.Update(objPeakTankData);
            }


            if (objPeakTankData != null)
            {
                // Looks up the first cell belonging to the map, so a map with cells already
                // present is updated rather than given another.
                _tankMapData = _connection.Table<SM_IR_TankMapHLV>().Where(a => a.MapId == objPeakTankData.MapId).FirstOrDefault();
            }
            if (_tankMapData == null)
            {
                // A newly created map gets one visible, unmerged 1x1 cell at row 1, column 1, with
                // CellId 0 and an empty name.
                SM_IR_TankMapHLV objPeakTank = new SM_IR_TankMapHLV
                {
                    MapId = objPeakTankData.MapId,
                    CellId = 0,
                    TankName = "",
                    Row = 1,
                    Col = 1,
                    Rspan = 1,
                    Cspan = 1,
                    Hide = false,
                    Merged = false,
                    MergedId = "",
                    IsDeleted = !selected,
                };
                _connection.Insert(objPeakTank);
            }
            else
            {
                _tankMapData.IsDeleted = !selected;
                _connection.Update(_tankMapData);
            }

            // Runs after the cell is saved so the cell can take part in the LLV assignment.
            AutoAssignLLV(positionGroupId, positionId, objPeakTankData.MapId);

        }

        /// <summary>
        /// Gives every non-deleted tank-map cell of mapId the LLVId of the group and position's LLV
        /// image. This happens only when exactly one non-deleted image exists; with none or
        /// several, no cell is changed.
        /// </summary>
        public void AutoAssignLLV(long positionalGroupId, long positionId, long mapId)
        {
            // Filtering on IsDeleted excludes cells just written with IsDeleted = true, so
            // deselecting in UpdatePeakTank assigns nothing.
            List<SM_IR_TankMapHLV> tankMapModelList = _connection.Table<SM_IR_TankMapHLV>().Where(a => a.IsDeleted == false).ToList();
            List<SM_PM_LLVImages> llvImageList = _connection.Table<SM_PM_LLVImages>().Where(a => a.PositionGroupId == positionalGroupId && a.PositionId == positionId && !a.IsDeleted).ToList();
            if (llvImageList.Count == 1)
            {
                foreach (var tankMap in tankMapModelList.Where(tankMap => tankMap.MapId == mapId).Select(tankMap => tankMap).ToList())
                {
                    tankMap.LLVId = llvImageList[0].LLVId;
                    _connection.Update(tankMap);
                }
            }
        }



    }
}
