/*
 * Backs the non-spec CCS position screens. It forwards dropdown, tank, zone, listing and delete
 * requests to an NSPCCSDL instance, and it validates and saves system positions. SavePositionData
 * first runs ValidateNonSpecPosSave, which returns error keys as strings rather than messages.
 * Only when that list is empty does it ask the data layer whether the position already exists. It
 * then either saves a new position, re-links a deleted site-spec position, copies ids into the
 * input object, or adds an error key. Validation reads reference codes through RCDL, and its tank
 * lookup uses the static DataFlowClass.ProjectId.
 */
using SQLite;
using Sitemaster.DataBase;
using Sitemaster.Interfaces;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using Sitemaster.Resource;

namespace Sitemaster.Controllers
{
    public class NSPCCSController : BaseController
    {
        /// <summary>
        /// The field has the same name as its type. Instance methods use this per-controller
        /// object, while the static method at the end binds to the type instead.
        /// </summary>
        public NSPCCSDL NSPCCSDL = new NSPCCSDL();
        public NSPCCSController(IUpdateScreen _updateScreen, string editype = "")
        {
            updateScreen = _updateScreen;
        }

        //Load Dropdown Positional Groups
        public List<ReferenceCodesBO> GetAllPositionalGroupDropdownDetails()
        {
            return NSPCCSDL.GetAllPositionalGroupDropdownDetails();
        }

        //Load Dropdown Main Positions
        public List<ReferenceCodesBO> GetMainPositionDropDownDetailsByScopeId(long projectId, long parentId)
        {
            return NSPCCSDL.GetMainPositionDropDownDetailsByScopeId(projectId, parentId);
        }

        //Load Dropdown Main Positions
        public List<ReferenceCodesBO> CheckWhetherOtherPositionSelected(long projectId, long parentId, bool isOtherPosition)
        {
            // When isOtherPosition is true, an "Other" entry with ReferenceCodeId 0 is appended at
            // the end. Id 0 is the value ValidateNonSpecPosSave treats as no main position unless
            // MainOrOther is true.
            List<ReferenceCodesBO> mainPositionList = NSPCCSDL.GetMainPositionDropDownDetailsByScopeId(projectId, parentId);
            if (isOtherPosition)
            {
                ReferenceCodesBO refCodeNewBO = new ReferenceCodesBO();
                refCodeNewBO.ReferenceCodeId = 0;
                refCodeNewBO.Value = "Other";
                mainPositionList.Add(refCodeNewBO);
            }
            return mainPositionList;
        }     

        //Load Tanks
        public List<TankMapHLVBO> GetTankList(long projectId, long positionGroupReferenceCodeId, long positionReferenceCodeId)
        {
            return NSPCCSDL.GetTankList(projectId, positionGroupReferenceCodeId, positionReferenceCodeId);
        }

        public List<ZoneBO> GetZoneNamesByProjectId(long projectId, long positionalGroupId)
        {
            return NSPCCSDL.GetZoneNamesByProjectId(projectId, positionalGroupId);
        }

        public List<ZoneBO> FilterZoneByPositionalGroup(long positionalGroupId, long projectId)
        {
            return NSPCCSDL.FilterZoneByPositionalGroup(positionalGroupId, positionalGroupId, projectId);
        }

        public List<ReferenceCodesBO> GetOtherPositionByScopeId(long parentId)
        {
            return NSPCCSDL.GetOtherPositionByScopeId(parentId);
        }

        public List<ZoneBO> UpdateZoneListForHull(long positionReferenceCodeId, long projectId, long positionalGroupId)
        {
            // Only ReferenceCodeId is set, because the data-layer method takes a reference-code
            // object rather than an id.
            ReferenceCodesBO positionReferenceCodesBO = new ReferenceCodesBO();
            positionReferenceCodesBO.ReferenceCodeId = positionReferenceCodeId;
            return NSPCCSDL.UpdateZoneListForHull(positionReferenceCodesBO, projectId, positionalGroupId);
        }

        public List<ZoneBO> UpdateZonesForOtherAreas(ZoneBO tankZoneModel, long positionGroupReferenceCodeId, long projectId, long positionalGroupId)
        {
            return NSPCCSDL.UpdateZonesForOtherAreas(tankZoneModel, positionGroupReferenceCodeId, projectId, positionalGroupId);
        }

        public List<string> SavePositionData(SystemPositionsBO positionData,long projectId,bool isZoneDisabled)
        {
            // Validation adds at most one key, and any key stops the save entirely.
            List<string> exceptionList = ValidateNonSpecPosSave(positionData,isZoneDisabled);
            if (exceptionList.Count() == 0)
            {
                // A null result means nothing is saved and an empty list is returned.
                var systemPosition = NSPCCSDL.IsSystemPositionAlreadyPresent(positionData, projectId);
                if (systemPosition != null)
                {
                    if (systemPosition.IsSystemPositionPresent)
                    {
                        long CCIrRecordId = 0;
                        // The site-spec id wins over the non-spec id, and 0 is used when neither
                        // is set. For example, SitespecPositionId 12 with NonspecCCSPositionId 40
                        // gives 12.
                        if (systemPosition.SitespecPositionId.GetValueOrDefault() != 0)
                        {
                            CCIrRecordId = systemPosition.SitespecPositionId.GetValueOrDefault();
                        }
                        else if (systemPosition.NonspecCCSPositionId.GetValueOrDefault() != 0)
                        {
                            CCIrRecordId = systemPosition.NonspecCCSPositionId.GetValueOrDefault();
                        }
                        else
                        {
                            CCIrRecordId = 0;
                        }
                        // A true result is handled as a published CCS report, which blocks the
                        // change below.
                        bool isReportStatus = NSPCCSDL.GetCCReportStatusForSystemPositionDetails(projectId, CCIrRecordId);

                        if (isReportStatus == true)
                        {
                            //  case-1:CCS report status is published
                            //  If CCS report status is either “Start” or “Complete” then CCS report status is Published  Then don’t allow to any change to main positions
                            exceptionList.Add("CCSReportPublished");
                        }
                        else if (systemPosition.NonspecCCSPositionId == null)
                        {
                            if (systemPosition.SitespecPositionId != null)
                            {
                                //case-2:Sitespec Position data comes into main position list not provided by a IPF.
                                //update references of deleted sitespec positon  to add new on-spec system position and map seamlessly 
                                positionData.IrSysPosId = systemPosition.SitespecPositionId.GetValueOrDefault();
                                // The passed object is re-pointed at the existing site-spec record
                                // before saving. The object returned by the save is not used.
                                positionData.SiteSpecId = systemPosition.SitespecId;
                                SaveSystemPositionForDeletedSiteSpecPosition(positionData, projectId);
                            }
                            else
                            {

                                //case-3:If CCS report status is “Pending” And Main position is in SITESPEC position list
                                //generate an exception when trying to add the same main position again
                                exceptionList.Add("MainPositionExist");

                            }
                        }
                        else
                        {
                            //CASE-4:Contol check is made against the on-spec user created positons. 
                            List<long> onSpecSiteSpecIdList = NSPCCSDL.GetLatestSiteSpecIdsByProjectId(projectId);
                            // This branch only copies the existing ids and the tank id into
                            // positionData, which the caller holds, and adds no error key. If the
                            // id list is empty, FirstOrDefault makes SiteSpecId 0.
                            if (onSpecSiteSpecIdList != null)
                            {
                                positionData.IrSysPosId = systemPosition.NonspecCCSPositionId.GetValueOrDefault();
                                positionData.No = systemPosition.TankId;
                                positionData.SiteSpecId = onSpecSiteSpecIdList.FirstOrDefault();
                            }
                        }                     
                    }
                    else
                    {
                        // This is the only place where a position not already present is stored.
                        NSPCCSDL.SaveSystemPosition(positionData, projectId);
                    }
                }
            }
            return exceptionList;
        }

        public ExistingSystemPositionBO SaveSystemPositionForDeletedSiteSpecPosition(SystemPositionsBO positionData, long projectId)
        {
            return NSPCCSDL.SaveSystemPositionForDeletedSiteSpecPosition(positionData, projectId);
        }

        /// <summary>
        /// The else-if chain makes each call add at most one key. The order matters: a missing
        /// group is reported before a missing main position, which comes before missing "other"
        /// text, the tank checks and the zone checks.
        /// </summary>
        private List<string> ValidateNonSpecPosSave(SystemPositionsBO positionData,bool isZoneDisabled)
        {
            List<string> exceptionList = new List<string>();
            // A null Position is looked up as 0. Either lookup can return null, and the tank
            // branch checks only the position code for null.
            SM_SYS_ReferenceCodes positionReferenceCode = RCDL.GetReferenceCodeObject(positionData.Position ?? 0);
            SM_SYS_ReferenceCodes positionGroupReferenceCode = RCDL.GetReferenceCodeObject(positionData.PositionalGroup);
            if (positionData.PositionalGroup == 0)
            {
                exceptionList.Add("PositionalGroup");
            }
            else if (positionData.PositionalGroup != 0 && (positionData.Position == null || positionData.Position == 0) && (positionData.MainOrOther == null || positionData.MainOrOther == false))
            {
                exceptionList.Add("MainPosition");
            }
            else if (positionData.MainOrOther == true && (positionData.SSSubPosition1Name == null && string.IsNullOrEmpty(positionData.SSSubPosition1FreeTextName)))
            {
                exceptionList.Add("OtherPosition");
            }
            else if (positionData.MainOrOther == true && positionData.SubPosition1 == null && string.IsNullOrEmpty(positionData.SSSubPosition1FreeTextName))
            {
                exceptionList.Add("OtherPosition");
            }
            else if (positionData.IsTankOrHull == true && positionData.TankName == null)
            {

                // For a tank or hull position with no tank chosen, and a code outside the six
                // listed, the position is checked for tanks. If any tanks exist the user must pick
                // one ("TankHold"); otherwise the key is "ValidMainPosition".
                if (positionReferenceCode != null && positionReferenceCode.ReferenceCode != "SPFPK" && positionReferenceCode.ReferenceCode != "SPAfP" && positionReferenceCode.ReferenceCode != "SPHCI" && positionReferenceCode.ReferenceCode != "SPHIR" && positionReferenceCode.ReferenceCode != "SPHIN" && positionReferenceCode.ReferenceCode != "SPHCO")
                {
                    // This uses the global DataFlowClass.ProjectId, not a project id supplied by
                    // the caller.
                    List<TankMapHLVBO> availableTankList = GetTankList(DataFlowClass.ProjectId, positionGroupReferenceCode.ReferenceCodeId, positionReferenceCode.ReferenceCodeId);

                    if (availableTankList != null && availableTankList.Count > 0)
                    {
                        exceptionList.Add("TankHold");
                    }
                    else
                    {
                        exceptionList.Add("ValidMainPosition");
                    }
                }
                else
                {
                    // Here the position code is null or one of the six codes excluded above. A
                    // null code adds no key on this path. When no zones are chosen, the key is
                    // "Zone" if zones are enabled and "MainPositionExist" if they are disabled,
                    // and neither is added when "Other" was chosen.
                    if (positionReferenceCode != null && (positionReferenceCode.ReferenceCode == "SPFPK"
                        || positionReferenceCode.ReferenceCode == "SPAfP" || positionReferenceCode.ReferenceCode == "SPHOL" || positionReferenceCode.ReferenceCode == "SPHBL" || positionReferenceCode.ReferenceCode == "SPTAN")
                        && (positionData.Zones == null || positionData.Zones.Count == 0))
                    {
                        if (!isZoneDisabled)
                        {
                            if (positionData.MainOrOther != true)
                            {
                                exceptionList.Add("Zone");
                            }
                        }
                    }

                    //Exceptionist for main position when zone is disabled.
                    if (positionReferenceCode != null && (positionReferenceCode.ReferenceCode == "SPFPK"
                       || positionReferenceCode.ReferenceCode == "SPAfP" || positionReferenceCode.ReferenceCode == "SPHOL"
                       || positionReferenceCode.ReferenceCode == "SPHBL" || positionReferenceCode.ReferenceCode == "SPTAN")
                       && (positionData.Zones == null || positionData.Zones.Count == 0) && isZoneDisabled)
                    {
                        if (positionData.MainOrOther != true)
                        {
                            exceptionList.Add("MainPositionExist");

                        }

                    }
                }
            }
            else if ((positionData.MainOrOther == null || positionData.MainOrOther == false) && positionData.Zones == null
                && !isZoneDisabled)
            {
                if (positionGroupReferenceCode.ReferenceCode != "SPGEI" && positionGroupReferenceCode.ReferenceCode != "SPGIS" && positionGroupReferenceCode.ReferenceCode != "SPGMT")
                {
                    exceptionList.Add("Zone");
                }
            }
            else if (positionData.MainOrOther == null || positionData.MainOrOther == false)
            {

                // This catches the remaining non-"Other" cases. For example, an empty Zones list
                // with zones enabled skips the branch above and lands here, giving
                // "MainPositionExist" rather than "Zone".
                if (positionGroupReferenceCode.ReferenceCode != "SPGEI" && positionGroupReferenceCode.ReferenceCode != "SPGIS" && positionGroupReferenceCode.ReferenceCode != "SPGMT")
                {
                    if (positionData.Zones == null || positionData.Zones.Count() == 0)
                    {
                        exceptionList.Add("MainPositionExist");
                    }
                }

            }
            return exceptionList;
        }
        #region non spec ccs Listing

        public List<MiscCCSListBO> GetNonSpecCCSRecordsByProjectId(long projectId)
        {
            return NSPCCSDL.GetNonSpecCCSRecordsByProjectId(projectId);
        }

        #endregion

        public bool DeleteSystemPositionAndIr(long projectId, long IRSysPosId, long IRId)
        {
            return NSPCCSDL.DeleteSystemPositionAndIr(projectId, IRSysPosId, IRId);
        }

        public bool DeleteSystemPositionOnIRDiscard(long IRSysPosId)
        {
            return NSPCCSDL.DeleteSystemPositionOnIRDiscard(IRSysPosId);
        }

        /// <summary>
        /// This sets the global task type code to the CCS inspection code. Code that builds a new
        /// inspection record reads it from DataFlowClass.TaskTypeCode.
        /// </summary>
        public void SetTaskTypeCode()
        {
            IRCommonDL iRCommonDL = new IRCommonDL();
            DataFlowClass.TaskTypeCode = iRCommonDL.GetTaskTypeCodesForInpsections(IRUtility.CCS);
        }

        public ZoneBO GetZoneByZoneId(long ZoneId, bool isHull, bool isTank)
        {
            return NSPCCSDL.GetZoneByZoneId(ZoneId, isHull, isTank);
        }

        public SystemPositionsBO GetSystemPositionData(long projectId, long IrSysPosId, bool isHull, bool isTank, long inspectionRecordId)
        {
            return NSPCCSDL.GetSystemPositionData(projectId, IrSysPosId, isHull, isTank, inspectionRecordId);
        }
        /// <summary>
        /// Because the method is static, NSPCCSDL binds to the type rather than to the same-named
        /// field, so it calls a static data-layer method and needs no controller instance.
        /// </summary>
        public static bool GetInspectionStatusForNSPCCS(long projectid)
        {
            return NSPCCSDL.GetInspectionStatusForNSPCCS(projectid);
        }
    }
}
