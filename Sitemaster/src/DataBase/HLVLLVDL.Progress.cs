using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Models.DBModels;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Sitemaster.DataBase
{
    /// <summary>
    /// Position checks and work-step helpers used by the progress and next-inspection code.
    /// </summary>
    public partial class HLVLLVDL : DBHelper
    {
        /// <summary>
        /// True when the site spec of a live main-system row of the position is issued.
        /// </summary>
        public static bool isSiteSpecIssued(long IRSysPosId)
        {
            var siteSpecIds = _connection.Table<SM_SS_SystemPositions>().Where(a => a.IrSysPosId == IRSysPosId && a.IsDeleted == false && a.MainCoatingSystemId != null).ToList().Select(a => a.SiteSpecId).ToList();
            return IsAnySiteSpecIssued(siteSpecIds);
        }

        /// <summary>
        /// True when the site spec of a live minor-system row of the position is issued.
        /// </summary>
        public static bool isSiteSpecIssuedForSecondarySystems(long IRSysPosId)
        {
            var siteSpecIds = _connection.Table<SM_SS_SystemPositions>().Where(a => a.IrSysPosId == IRSysPosId && a.IsDeleted == false && a.MinorCoatingSystemId != null).ToList().Select(a => a.SiteSpecId).ToList();
            return IsAnySiteSpecIssued(siteSpecIds);
        }

        private static bool IsAnySiteSpecIssued(List<long> siteSpecIds)
        {
            return _connection.Table<SM_SS_SiteSpecMenu>().Where(a => siteSpecIds.Contains(a.SiteSpecId) && a.IsDeleted == false).ToList()
                .Any(a => a.ReviewStatus != null && a.ReviewStatus.Trim().ToUpper() == "ISSUED");
        }

        /// <summary>
        /// True when an earlier revision of the position's site spec was issued.
        /// </summary>
        public static bool isPrevSiteSpecIssued(long IRSysPosId)
        {
            var positions = _connection.Table<SM_SS_SystemPositions>().Where(a => a.IrSysPosId == IRSysPosId).ToList();
            if (positions.Any(a => a.isPrevIssuedState))
                return true;
            var siteSpecIds = positions.Select(a => a.SiteSpecId).ToList();
            return _connection.Table<SM_SS_SiteSpecMenu>().Where(a => siteSpecIds.Contains(a.SiteSpecId) && a.prevIssuedSate == true).Count() > 0;
        }

        /// <summary>
        /// True when a live surface preparation record exists for the position.
        /// </summary>
        public static bool isSurfacePrepExists(long IRSysPosId, long projectId)
        {
            long surfacePrep = _connection.Table<SM_SYS_ReferenceCodes>().Where(a => a.ReferenceCode == "SRPSR" && a.IsDeleted == false).ToList().Select(a => a.ReferenceCodeId).FirstOrDefault();
            return _connection.Table<SM_IR_InspectionRecords>().Where(a => a.SSISystemPositionId == IRSysPosId && a.ProjectId == projectId && a.IsDeleted != true && a.TaskTypeCode == surfacePrep).Count() > 0;
        }

        /// <summary>
        /// True when a live non-spec CCS record exists for the position.
        /// </summary>
        public static bool isNonSpecCCSExists(long IRSysPosId, long projectId)
        {
            return _connection.Table<SM_IR_InspectionRecords>().Where(a => a.SSISystemPositionId == IRSysPosId && a.ProjectId == projectId && a.IsDeleted != true && a.NonSpecCCSFlag == true).Count() > 0;
        }

        public static bool CheckIfNSPCCS(long IRSysPosId, long projectId)
        {
            return isNonSpecCCSExists(IRSysPosId, projectId);
        }

        /// <summary>
        /// True when the position has an HLV tank map.
        /// </summary>
        public static bool isHLVExists(long IRSysPosId, long projectId)
        {
            return _connection.Table<SM_IR_TankMapHLV>().Where(a => a.SystemPositionsId == IRSysPosId && a.ProjectID == projectId && a.IsDeleted == false).Count() > 0;
        }

        /// <summary>
        /// True when the position code asks for an AFP survey.
        /// </summary>
        public static bool IsAFPRequired(long positionId)
        {
            return _connection.Table<SM_SYS_SystemPositionsCodes>().Where(a => a.ReferenceCodeId == positionId && a.IsDeleted == false && a.AFPSurveyFlag == true).Count() > 0;
        }

        /// <summary>
        /// One work step of a position: the task type at the sequence and the progress of the
        /// position's live records of that task.
        /// </summary>
        private static WorkSteps AddWorkstep(int taskSequence, long projectId, long IRSysPosId)
        {
            WorkSteps workStep = new WorkSteps();
            var taskType = GetTaskTypeRefCode(taskSequence);
            workStep.TaskTypeSequence = taskSequence;
            if (taskType == null)
                return workStep;
            workStep.TaskTypeCode = taskType.ReferenceCodeId;
            workStep.WorkstepName = taskType.TaskTypeName;
            workStep.StepColor = taskType.CssClassCode;
            var records = _connection.Table<SM_IR_InspectionRecords>().Where(a => a.ProjectId == projectId && a.SSISystemPositionId == IRSysPosId && a.TaskTypeCode == taskType.ReferenceCodeId && a.IsDeleted != true).ToList();
            workStep.IRCreated = records.Count > 0;
            workStep.ProgressPercentage = Math.Min(100, records.Sum(a => a.InspectionProgress.GetValueOrDefault()));
            workStep.IsExclamation = records.Any(a => a.ExclamationStatus == true);
            workStep.IsRedDot = records.Any(a => a.PhotoObligatoryStatusMobile == true);
            return workStep;
        }

        /// <summary>
        /// Next steps for a tank zone from its records (highest sequence first). count is the last
        /// coat step of the position.
        /// </summary>
        private static List<SM_SYS_ReferenceCodes> GetNextInspectionListByLlvImageId(List<BELRANIXTankIRlist> records, int count, bool isFwc, bool isNonSpecCCS, bool isSiteSpecIssued)
        {
            List<SM_SYS_ReferenceCodes> nextInspectionList = new List<SM_SYS_ReferenceCodes>();
            var fwc = RCDL.GetReferenceCodeByCode("FWCSR");
            var ccs = RCDL.GetReferenceCodeByCode("CCSSR");
            if (records.Count == 0)
            {
                if (isFwc && !isNonSpecCCS)
                    nextInspectionList.Add(RCDL.GetReferenceCodeModel(fwc.ReferenceCodeId));
                else if (!isNonSpecCCS)
                    nextInspectionList.Add(RCDL.GetReferenceCodeModel(ccs.ReferenceCodeId));
                else if (isSiteSpecIssued)
                    AddTaskAtSequence(nextInspectionList, GetTaskTypeDetails(ccs.ReferenceCodeId).TaskSequence + 1);
                return nextInspectionList;
            }

            var latest = records.First();
            if (latest.IsFinalInspStatus)
                return nextInspectionList;
            decimal latestProgress = records.Where(a => a.TaskSequence == latest.TaskSequence).Sum(a => a.InspectionProgress);
            if (latestProgress < 100)
                nextInspectionList.Add(RCDL.GetReferenceCodeModel(latest.TaskTypeCode));
            // Steps after CCS need an issued site spec.
            if (isSiteSpecIssued || latest.TaskSequence < GetTaskTypeDetails(ccs.ReferenceCodeId).TaskSequence)
            {
                AddTaskAtSequence(nextInspectionList, latest.TaskSequence == count ? 21 : latest.TaskSequence + 1);
            }
            return nextInspectionList.OrderBy(a => a.ReferenceSortOrder).ToList();
        }

        private static void AddTaskAtSequence(List<SM_SYS_ReferenceCodes> list, long taskSequence)
        {
            var taskType = GetTaskTypeRefCode(taskSequence);
            if (taskType != null)
                list.Add(RCDL.GetReferenceCodeModel(taskType.ReferenceCodeId));
        }

        /// <summary>
        /// [0] the number of boot-top positions in the latest site specs, [1] the number of split
        /// hull zones in the division.
        /// </summary>
        private static long[] GetdllCaseCount(long projectId, List<long> latestSiteSpecList, long posBoottop, int hullDivision)
        {
            long bootTop = _connection.Table<SM_SS_SystemPositions>().Where(a => a.ProjectId == projectId && a.Position == posBoottop && a.IsDeleted == false).ToList()
                .Count(a => latestSiteSpecList.Contains(a.SiteSpecId));
            long splitCases = _connection.Table<SM_IR_HullMapImages>().Where(a => a.ProjectId == projectId && a.HullDivisionNo == hullDivision && a.SplitCase == true && a.IsDelete == false).Count();
            return new long[] { bootTop, splitCases };
        }

        /// <summary>
        /// 1 for a finished step, else 0.
        /// </summary>
        private static int counterMethod(BELRANIXProgressBO progress)
        {
            return progress.InspectionProgress >= 100 ? 1 : 0;
        }

        /// <summary>
        /// Site spec names from a comma-joined list, without repeats or the trailing comma.
        /// </summary>
        private static string NormaliseSSVerision(string siteSpecNames)
        {
            return string.Join(",", siteSpecNames.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(a => a.Trim()).Distinct());
        }

        /// <summary>
        /// The inspection record type of a tank position: its package and site, or the position.
        /// </summary>
        private static string GetDefaultType(long packageId, long siteId, long positionActualId)
        {
            return packageId > 0 ? packageId + "-" + siteId : positionActualId.ToString();
        }

        /// <summary>
        /// 1-based place of the position name in a comma-joined order, 0 when it is not listed.
        /// </summary>
        private static int GetInspectionPointOrder(string inspectionPointOrder, string positionName)
        {
            var order = inspectionPointOrder.Split(',').Select(a => a.Trim()).ToList();
            return order.IndexOf(positionName.Trim()) + 1;
        }
    }
}
