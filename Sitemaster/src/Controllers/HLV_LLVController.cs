/*
 * Thin controller that passes HLV/LLV hull map, tank map, positional group, task type and progress
 * queries on to data-layer classes, mostly returning their results unchanged. Calls go either
 * through the hLVLLVDL and seconPosDL instances built in the constructor, or directly through
 * HLVLLVDL, NSPCCSDL, IRCommonDL and the DBHelper singleton. Calls written against HLVLLVDL
 * therefore do not use the constructor's instance. A few methods add their own logic: null guards
 * that return null before any query, counts turned into booleans or sums, and a tank-name filter.
 * GetInspectionRecord and RecordPageTill step through task types and both read and write the
 * shared DataFlowClass state. The static LOA, draught and inspection-status methods work without a
 * controller instance.
 */
using Sitemaster.DataBase;
using Sitemaster.Interfaces;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Models.DBModels;
using Sitemaster.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using static Sitemaster.Utility.AppConstants;


namespace Sitemaster.Controllers
{
    public partial class HLV_LLVController : BaseController
    {
        /// <summary>
        /// Screen-update interface injected through the constructor; being read-only, it cannot be
        /// replaced after construction.
        /// </summary>
        private readonly IUpdateScreen HLVLLVUpdateScreen;
        /// <summary>
        /// Data-layer instance created per controller; only the methods written with this lowercase
        /// name use it, while the others call HLVLLVDL directly.
        /// </summary>
        HLVLLVDL hLVLLVDL;
        /// <summary>
        /// Second-position data layer, used here only by GetSecondaryPositions.
        /// </summary>
        SecondPositionDL seconPosDL;
        public SSPECDL SSPECDL;


        /// <summary>
        /// Stores the injected screen updater and builds new data-layer objects, so each controller
        /// instance has its own hLVLLVDL, seconPosDL and SSPECDL.
        /// </summary>
        public HLV_LLVController(IUpdateScreen _HLVLLVUpdateScreen)
        {
            HLVLLVUpdateScreen = _HLVLLVUpdateScreen;
            hLVLLVDL = new HLVLLVDL();
            seconPosDL = new SecondPositionDL();
            SSPECDL = new SSPECDL();

        }

        #region Hull Map Selection

        /// <summary>
        /// Get selected position detalis
        /// </summary>
        /// <param name="projectID"></param>
        /// <param name="positionId"></param>
        /// <returns></returns>
        public SM_SS_SystemPositions GetPositionDetails(long projectID, long positionId)
        {
            return HLVLLVDL.GetPositionDetails(projectID, positionId);
        }

        /// <summary>
        /// Get system positions
        /// </summary>
        /// <param name="projectID"></param>
        /// <returns></returns>
        public SystemPositionsBO GetSystemPositions(long projectID)
        {
            return HLVLLVDL.GetSystemPositions(projectID);
        }


        /// <summary>
        /// Get System Position details
        /// </summary>
        /// <param name="projectID"></param>
        /// <param name="sIrSysPosId"></param>
        /// <returns></returns>
        public SystemPositionsBO GetSystemPositionDetails(long projectID, long sIrSysPosId)
        {
            return HLVLLVDL.GetSystemPositionDetails(projectID, sIrSysPosId);
        }

        public List<SM_SS_SystemPositions> GetSystemAllPositionDetails(long sIrSysPosId)
        {
            return HLVLLVDL.GetSystemAllPositionDetails(sIrSysPosId);
        }

        /// <summary>
        /// Forwards only sIrSysPosId, so this overload returns the same list as the single-argument
        /// one, whatever projectID is.
        /// </summary>
        public List<SM_SS_SystemPositions> GetSystemAllPositionDetails(long projectID, long sIrSysPosId)
        {
            return HLVLLVDL.GetSystemAllPositionDetails(sIrSysPosId);
        }

        /// <summary>
        /// Get HLV LLV Image Details
        /// </summary>
        /// <param name="projectId"></param>
        /// <param name="positionId"></param>
        /// <returns></returns>
        public List<HLVLLVHullMapBO> GetHullMapDetails(long projectid, long? positionId)
        {
            return HLVLLVDL.GetHullMapDetails(projectid, positionId);
        }

        /// <summary>
        /// Get HLV LLV Image Details
        /// </summary>
        /// <param name="projectId"></param>
        /// <param name="positionId"></param>
        /// <returns></returns>
        public List<HLVLLVHullMapBO> GetPictogramForIR(long projectid, long? positionId, bool IsAFP = false)
        {
            return HLVLLVDL.GetPictogramForIR(projectid, positionId, IsAFP);
        }

        /// <summary>
        /// Get nextreference code Id
        /// </summary>
        /// <param name="positionId"></param>
        /// <returns></returns>
        public SM_SYS_ReferenceCodes GetReferenceCodesId(long? positionId)
        {
            // A missing position yields null without a data-layer call, so callers must handle a
            // null result.
            if (positionId == null)
                return null;
            else
                return hLVLLVDL.GetReferenceCodesId(positionId);
        }

        /// <summary>
        /// GetNextTaskType
        /// </summary>
        /// <param name="taskSequence"></param>
        /// <returns></returns>
        public SM_SYS_ReferenceCodes GetNextTaskType(long? taskSequence)
        {
            // A null sequence short-circuits to null; otherwise the lookup goes to the hLVLLVDL
            // instance.
            if (taskSequence == null)
                return null;
            else
                return hLVLLVDL.GetNextTaskType(taskSequence);
        }

        public SM_IR_TaskTypeCodes GetCurrentTaskTypeRefCode(long taskSequence)
        {
            // Unlike its neighbours, this takes a non-nullable sequence and has no null guard.
            return HLVLLVDL.GetTaskTypeRefCode(taskSequence);
        }

        public long GetSurfPreparationTaskTypeSeq()
        {
            // Goes through the DBHelper singleton accessor rather than through an HLV/LLV data
            // layer.
            return DBHelper.GetDBHelper().GetSurfPreparationTaskTypeSeq();
        }

        /// <summary>
        /// GetPreviousTaskType
        /// </summary>
        /// <param name="taskSequence"></param>
        /// <returns></returns>
        public SM_SYS_ReferenceCodes GetPreviousTaskType(long? taskSequence)
        {
            // Same null guard as GetNextTaskType, also routed through the hLVLLVDL instance.
            if (taskSequence == null)
                return null;
            else
                return hLVLLVDL.GetPreviousTaskType(taskSequence);
        }

        /// <summary>
        /// Get Task Type
        /// </summary>
        /// <returns></returns>
        public SM_IR_TaskTypeCodes GetTaskType(long? referenceCodeId)
        {
            // A null code returns null; GetInspectionRecord and RecordPageTill call this with
            // DataFlowClass.TaskTypeCode.
            if (referenceCodeId == null)
                return null;
            else
                return DBHelper.GetDBHelper().GetTaskType(referenceCodeId);
        }
        #endregion

        public List<SM_SYS_ReferenceCodes> GetInspectionRecord()
        {
            // Looks up the task type for the code currently held in DataFlowClass.
            var TaskTypeCodeModel = GetTaskType(DataFlowClass.TaskTypeCode);
            // With no current task type the sequence falls back to 0; for example, a current
            // TaskSequence of 3 is passed on as 3.
            int Tasksequence = (int)(TaskTypeCodeModel == null ? 0 : TaskTypeCodeModel.TaskSequence);
            var retResult = new List<SM_SYS_ReferenceCodes>();

            var result = GetNextTaskType(Tasksequence);

            // Advances the shared DataFlowClass.TaskTypeCode to the fetched code, so each call
            // moves one task type further and later readers of that state see the new value.
            DataFlowClass.TaskTypeCode = result.ReferenceCodeId;
            retResult.Add(result);
            // The returned list always holds exactly one entry.
            return retResult;
        }

        public long RecordPageTill(bool isEdit)
        {
            // When editing, the code comes from the existing LLV inspection log instead of the
            // stepped DataFlowClass state.
            if (isEdit)
            {
                // Requires DataFlowClass.HullMapId to have a value, since Value throws otherwise,
                // and uses only the first log entry returned.
                var tasksequence = IRCommonDL.GetLLVIRLog(DataFlowClass.ProjectId, DataFlowClass.HullMapId.Value,
                                                       DataFlowClass.SystemId, true)[0].TaskTypeCode.Value;
                return (long)tasksequence;
            }
            // When not editing, returns the reference code id of the current DataFlowClass task
            // type.
            return (GetTaskType(DataFlowClass.TaskTypeCode)).ReferenceCodeId;

        }


        public List<TankMapHLVBO> GetTankMapHLV(long projectId, long PositionGroupId, List<long?> positionId = null)
        {
            // A null positionId list is passed through unchanged to the data layer.
            return HLVLLVDL.GetTankMapHLV(projectId, PositionGroupId, positionId);
        }

        /// <summary>
        /// Get Next InspectionList
        /// </summary>
        /// <param name="hLVLLVHullMaps"></param>
        /// <returns></returns>
        public List<SM_SYS_ReferenceCodes> GetNextInspectionList(List<HLVLLVHullMapBO> hLVLLVHullMaps, List<MultizoneBO> multizones)
        {
            return HLVLLVDL.GetNextInspectionList(hLVLLVHullMaps, multizones);
        }

        /// <summary>
        /// Get Next InspectionList
        /// </summary>
        /// <param name="lLVTanks"></param>
        /// <returns></returns>
        public List<SM_SYS_ReferenceCodes> GetNextInspectionListTanks(List<BELRANIXTankLLVBO> lLVTanks, List<MultizoneBO> multizones)
        {
            return HLVLLVDL.GetNextInspectionListTanks(lLVTanks, multizones);
        }

        public List<HLVLLVHullMapBO> GetCheckBoxEnabledStatus(List<HLVLLVHullMapBO> hLVLLVHullMaps, List<MultizoneBO> multizones)
        {
            return HLVLLVDL.GetCheckBoxEnabledStatus(hLVLLVHullMaps, multizones);
        }

        public List<SystemWorkstepProgressBoxesBO> GetSystemWorksteps(long projectId, long positionalGroupId, long IrSysPosId = 0)
        {
            // IrSysPosId defaults to 0 when the caller gives no system position.
            return hLVLLVDL.GetSystemWorksteps(projectId, positionalGroupId, IrSysPosId);
        }

        public List<PositionalGroupTabsBO> GetPosGroupTabNames(long projectId)
        {
            return hLVLLVDL.GetPosGroupTabNames(projectId);
        }

        /// <summary>
        /// The positional groups of the project's site spec positions.
        /// </summary>
        public List<PositionalGroupTabsBO> GetSitespecPosGroupNames(long projectId)
        {
            // Calls the same data-layer method as GetPosGroupTabNames, so both return the same
            // list for a project.
            return hLVLLVDL.GetPosGroupTabNames(projectId);
        }
        #region LLV

        /// <summary>
        /// Get LLV Hull Map Details
        /// </summary>
        /// <param name="projectid"></param>
        /// <param name="IrSysPosId"></param>
        /// <returns></returns>
        public List<BELRANIXTankLLVBO> GetTankMapForLLV(long projectid, long IrSysPosId)
        {
            // Maps onto the data layer's FetchTankLLVImages.
            return HLVLLVDL.FetchTankLLVImages(projectid, IrSysPosId);
        }

        public List<BELRANIXTankLLVBO> GetCheckBoxEnabledStatusForTanks(List<BELRANIXTankLLVBO> lLVTankMaps, List<MultizoneBO> multizones)
        {
            return HLVLLVDL.GetCheckBoxEnabledStatusForTanks(lLVTankMaps, multizones);
        }



        #endregion

        /// <summary>
        /// Get Tank Map for HLV
        /// </summary>
        /// <param name="projectId"></param>
        /// <param name="PositionId"></param>
        /// <returns></returns>
        public List<TankMapHLVBO> GetTankMapForBallastTankHLV(long projectId, long PositionId)
        {
            // ToList materialises the data-layer sequence, so callers get a List.
            return hLVLLVDL.GetTankMapForBallastTankHLV(projectId, PositionId).ToList();
        }

        public bool HLVMainPosition(long projectId, long positionGroup)
        {
            // True as soon as the data layer returns at least one main-position row for the group.
            if (HLVLLVDL.HLVMainPosition(projectId, positionGroup).Count() > 0)
                return true;
            else
                return false;
        }

        public bool HLVOtherPosition(long projectId, long positionGroup)
        {
            // True as soon as the data layer returns at least one other-position row for the
            // group.
            if (HLVLLVDL.HLVOtherPosition(projectId, positionGroup).Count() > 0)
                return true;
            else
                return false;
        }

        public long GetMainPositionHLV(long projectId, long positionGroup)
        {
            // Returns the number of rows found, not a position id.
            return (long)(hLVLLVDL.GetMainPositionHLV(projectId, positionGroup).Count());
        }

        public long GetOtherPositionHLV(long projectId, long positionGroup)
        {
            return (long)(hLVLLVDL.GetOtherPositionHLV(projectId, positionGroup).Count());
        }

        public List<PositionalTabsBO> GetBallestTankSubPositon(long projectId)
        {
            return hLVLLVDL.GetBallestTankSubPositon(projectId);
        }

        public List<TankMapHLVBO> GetTankMapPositionsHLV(long projectId, long positionGroup, long positionId)
        {
            // Keeps only rows that have a non-empty TankName and whose PositionId equals
            // positionId; positionGroup does not enter this query.
            return hLVLLVDL.GetTankMapForBallastTankHLV(projectId, positionId).Where(x => x.TankName != null && !string.IsNullOrEmpty(x.TankName) && x.PositionId == positionId).ToList();
        }

        public long Get_MT_EI_IS_PositionHLV(long projectId, long positionGroup)
        {
            // Adds main and other positions, each counted by its own query; for example, 2 main
            // and 3 other give 5.
            long MainPositionsCount = GetMainPositionHLV(projectId, positionGroup);
            long OtherPositionsCount = GetOtherPositionHLV(projectId, positionGroup);

            return MainPositionsCount + OtherPositionsCount;
        }

        public bool AftPeakStatus(long projectId)
        {
            return hLVLLVDL.AftPeakStatus(projectId);
        }

        public bool ForePeakStatus(long projectId)
        {
            return hLVLLVDL.ForePeakStatus(projectId);
        }

        public string GetLogSequenceNumber(long IRId, long SSISystemPositionId, long HullMapId = 0, long IRLLVImageId = 0)
        {
            // HullMapId and IRLLVImageId default to 0 when not given.
            return hLVLLVDL.GetLogSequenceNumber(IRId, SSISystemPositionId, HullMapId, IRLLVImageId);
        }

        public string GetSitespecName(long SiteSpecId)
        {
            // Id 0 returns the text "0" without a database lookup.
            if (SiteSpecId == 0)
            {
                return "0";
            }
            return hLVLLVDL.GetSitespecName(SiteSpecId);
        }
        public Task<List<BELRANIXProgressBO>> CalculateProgressforTanksHLVLLV(long projectId, long posGroup, List<long?> positionList, long IRSysPosId = 0)
        {
            // Returns the data layer's Task without awaiting it, so callers must await the
            // progress list.
            return HLVLLVDL.CalculateProgressforTanksHLVLLV(projectId, posGroup, positionList, IRSysPosId);
        }

        public List<long> GetBallastTankAftForePeakData(long projectId, bool isAPT, bool isFPT)
        {
            return hLVLLVDL.GetBallastTankAftForePeakData(projectId, isAPT, isFPT);
        }

        /// <summary>
        /// Get and Store Secondary positions
        /// </summary>
        public List<SystemWorkstepProgressBoxesBO> GetSecondaryPositions(long projectID)
        {
            // Queries through the constructor-built seconPosDL, with the second argument fixed at
            // 0.
            return seconPosDL.GetSecondaryPositions(projectID, 0);
        }

        public List<HLVLLVHullMapBO> GetHullImagesForNonSpecCCS(long projectId, long positionId)
        {
            // NSPCCSDL is called directly, not through an instance created by this controller.
            return NSPCCSDL.GetHullImagesForNonSpecCCS(projectId, positionId);
        }

        public List<BELRANIXTankLLVBO> GetTankImagesForNonSpecCCS(long projectId, long IRSysPosId, string tankName)
        {
            return NSPCCSDL.GetTankImagesForNonSpecCCS(projectId, IRSysPosId, tankName);
        }

        /// <summary>
        /// Static, so it needs no controller instance; like the static methods after it, it can
        /// only reach HLVLLVDL directly.
        /// </summary>
        public static bool CheckLOADraught(long projectId)
        {
            return HLVLLVDL.CheckLOADraught(projectId);
        }
        public static void SetLOADraught(long projectId)
        {
            HLVLLVDL.SetLOADraught(projectId);
        }

        public static SM_CDI_ProjectVessel GetLOAAndDraught(long projectId)
        {
            return HLVLLVDL.GetLOAAndDraught(projectId);
        }

        public static bool GetInspectionStatus(long projectId)
        {
            return HLVLLVDL.GetInspectionStatus(projectId);
        }

        public bool GetIsAPT(long IRSysPosId)
        {
            return HLVLLVDL.GetIsAPT(IRSysPosId);
        }
        public bool GetIsFPT(long IRSysPosId)
        {
            return HLVLLVDL.GetIsFPT(IRSysPosId);
        }

        public string GetSystemPositionName(long IRSysPosId)
        {
            // Resolved through IRCommonDL, which the edit path of RecordPageTill also uses.
            return IRCommonDL.GetSystemPositionName(IRSysPosId);
        }
        public List<TankLegendBO> CalculateTankLegend(long IRSysPosId)
        {
            return HLVLLVDL.CalculateTankLegend(IRSysPosId);
        }

        public List<PositionsLLVBO> GetPositionsByGroupId(long posGrpId, long projectId)
        {
            // The data-layer method takes posGrpId before projectId, the same order as this
            // method's parameters.
            return hLVLLVDL.GetAllPositionsByLlv(posGrpId, projectId);
        }

        public TankPositionBO GetTankName(long projectId, long posGrpId, long systemId)
        {
            return hLVLLVDL.GetTankName(projectId, posGrpId, systemId);
        }

        public long GetPositionalGroup(long irSysPosId)
        {
            // Returns the positional group that the data layer gives for the system position id.
            return hLVLLVDL.GetPositionalGroup(irSysPosId);
        }

    }
}
