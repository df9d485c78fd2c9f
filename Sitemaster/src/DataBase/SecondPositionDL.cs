/*
 * Builds read-only views of a project's secondary positions, which are system positions that have
 * a minor coating system and no main coating system, from tables reached through the inherited
 * _connection. GetSecondaryPositions walks those positions. For each one it calls GetWorkSteps for
 * per-step progress, then picks the next inspection steps from task types that have not yet
 * progressed. GetIRLog lists the progressed inspection records of one position. The two
 * core-assessment methods resolve a task type code to its reference code through RCDL and choose a
 * fixed group of reference codes by its prefix. Every method catches any exception, logs it
 * through TraceErrorLog and returns an empty list, so callers cannot tell an error from no data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Constants;

namespace Sitemaster.DataBase
{
   /// <summary>
   /// Declares no state of its own; every query goes through members inherited from DBHelper, which
   /// the static GetIRLog can also reach without an instance.
   /// </summary>
   public class SecondPositionDL : DBHelper
    {
        public SecondPositionDL()
        { }

        /// <summary>
        /// Get SystemPositions
        /// </summary>
        /// <param name="projectID">projectID</param>
        /// <param name="IRSysPosId">IRSysPosId</param>
        /// <returns>Get SystemPositions</returns>

        public List<SystemWorkstepProgressBoxesBO> GetSecondaryPositions(long projectID, long IRSysPosId = 0)
        {
            try
            {
                List<SystemWorkstepProgressBoxesBO> existingList = new List<SystemWorkstepProgressBoxesBO>();
                // All positions of the project, including deleted ones and those with a main
                // coating system; used to build the lookup lists below and to find each position's
                // full row for mapping.
                var systemPositions = _connection.Table<SM_SS_SystemPositions>().Where(x => x.ProjectId == projectID).ToList();
                // A null minor system id becomes 0 so the list works with Contains; it only
                // matches a minor system whose Id is 0.
                var minnorCoatingSystemidList = systemPositions.Select(a => a.MinorCoatingSystemId ?? 0).ToList();
                var minnorCoatingSystem = _connection.Table<SM_SS_MinorSystems>().Where(a => minnorCoatingSystemidList.Contains(a.Id)).ToList();

                var _SiteSpecList = systemPositions.Select(a => a.SiteSpecId).ToList();
                var _siteSPec = _connection.Table<SM_SS_SiteSpec>().Where(a => _SiteSpecList.Contains(a.Id)).ToList();

                var _siteSPecmainList = _siteSPec.Select(a => a.SiteSpecMainId).ToList();
                var _siteSPecmain = _connection.Table<SM_SS_SiteSpecMain>().Where(a => _siteSPecmainList.Contains(a.Id)).ToList();

                var spmenu = _connection.Table<SM_SS_SiteSpecMenu>().Where(x => x.ProjectId == projectID).ToList();

                // Every SiteSpecMain row is loaded, not just those of this project's site specs;
                // the join below reads SitespecNo from it for ordering.
                List<SM_SS_SiteSpecMain> definedProducts = _connection.Table<SM_SS_SiteSpecMain>().ToList();

                List<SM_SS_SystemPositions> systemPositionsList = null;
                // With IRSysPosId 0 all secondary positions of the project are returned in sorted
                // order; any other value selects only positions with that IrSysPosId, unsorted and
                // without the joins below.
                if (IRSysPosId == 0)
                {
                    systemPositionsList = _connection.Table<SM_SS_SystemPositions>().Where(x => x.ProjectId == projectID && x.MinorCoatingSystemId != null && x.MainCoatingSystemId == null && x.IsDeleted == false).ToList();

                    // The inner joins drop any position whose minor system, site spec or site spec
                    // main row is missing. Results are ordered by the main's SitespecNo, then
                    // SiteSpecId, then position Id.
                    systemPositionsList = (from sp in systemPositionsList
                                           join minor in minnorCoatingSystem on sp.MinorCoatingSystemId equals minor.Id
                                           join ss in _siteSPec on sp.SiteSpecId equals ss.Id
                                           join spd in definedProducts on ss.SiteSpecMainId equals spd.Id
                                           join ssm in _siteSPecmain on ss.SiteSpecMainId equals ssm.Id
                                           orderby spd.SitespecNo, sp.SiteSpecId, sp.Id
                                           select sp).ToList();
                }
                else
                    systemPositionsList = _connection.Table<SM_SS_SystemPositions>().Where(x => x.ProjectId == projectID && x.MinorCoatingSystemId != null && x.MainCoatingSystemId == null && x.IsDeleted == false && x.IrSysPosId == IRSysPosId).ToList();

                foreach (var obj in systemPositionsList)
                {
                    SystemWorkstepProgressBoxesBO SWPBObj = new SystemWorkstepProgressBoxesBO();
                    // Looked up in the unfiltered project list; obj comes from the same table and
                    // project, so a match is expected.
                    var sSystem = systemPositions.Where(p => p.Id == obj.Id).FirstOrDefault();
                    var sSystemBO = AutoMapper.Mapper.Map<SM_SS_SystemPositions, SystemPositionsBO>(sSystem);
                    SWPBObj.System = sSystemBO;
                    //BELRANIX-409
                    SWPBObj.WorkSteps = GetWorkSteps(projectID, obj.IrSysPosId);
                    SWPBObj.IrSysPosId = obj.IrSysPosId;

                    // Only the first menu row for the site spec counts; IsIssued keeps its default
                    // when no row exists or the status differs.
                    if (spmenu.Where(x => x.SiteSpecId == sSystemBO.SiteSpecId).Select(x => x.ReviewStatus).FirstOrDefault() == "Issued")
                    {
                        SWPBObj.IsIssued = true;
                    }

                    // Task type codes that already have a progressed, undeleted inspection record
                    // for this position.
                    var referenCodeID = _connection.Table<SM_IR_InspectionRecords>().Where(x => x.ProjectId == projectID && x.IsDeleted == false && x.SSISystemPositionId == obj.IrSysPosId && x.WorkstepProgressed == true).Select(x => x.TaskTypeCode).ToList();

                    List<long> taskTypeCodes = new List<long>();
                    // GetWorkSteps runs a second time here; the step with the highest
                    // ProgressPercentage supplies the exclamation and red-dot flags below, and
                    // with no steps both are false.
                    var topWorkStep = GetWorkSteps(projectID, obj.IrSysPosId).OrderByDescending(x => x.ProgressPercentage).FirstOrDefault();

                    // Collects every minor-system task type id not yet progressed for this
                    // position; the table itself is not filtered by position.
                    taskTypeCodes = _connection.Table<SM_IR_TaskTypeCodes_MinorSystems>().Where(x => !referenCodeID.Contains(x.ReferenceCodeId)).Select(x => x.ReferenceCodeId).ToList();
                    // For any count above 1, itemsToRemove is always 2, so exactly the element at
                    // index 1 is removed: codes [A, B, C] become [A, C], and [A, B] becomes [A].
                    if (taskTypeCodes != null && taskTypeCodes.Count > 1)
                    {
                        int itemsToRemove = Math.Min(taskTypeCodes.Count, 2);
                        taskTypeCodes.RemoveRange(1, itemsToRemove - 1);
                    }
                    // Rows come back in table order, not in the order of taskTypeCodes.
                    var TopWorkSteps = _connection.Table<SM_SYS_ReferenceCodes>().Where(x => taskTypeCodes.Contains(x.ReferenceCodeId)).ToList();
                    SWPBObj.IsExclamation = topWorkStep != null ? topWorkStep.IsExclamation : false;
                    SWPBObj.IsRedDot = topWorkStep != null ? topWorkStep.IsRedDot : false;

                    // Changes only the loaded row's Value for display; nothing here writes it
                    // back.
                    foreach (SM_SYS_ReferenceCodes item in TopWorkSteps)
                    {
                        if (item.ReferenceCode != null && item.ReferenceCode.Trim() == "SRPSR".Trim())
                        {
                            item.Value = "Surface Prep and Application";
                        }
                    }


                    SWPBObj.NextInspectionSteps = TopWorkSteps;



                    existingList.Add(SWPBObj);
                }



                return existingList;

            }
            catch (Exception ex)
            {
                // Any failure, even after some positions were built, drops the partial list and
                // returns an empty one.
                TraceErrorLog(ex, projectID, "GetSecondaryPositions");
                return new List<SystemWorkstepProgressBoxesBO>();
            }

        }


        /// <summary>
        /// Get Worksteps
        /// </summary>
        /// <param name="projectId">projectId</param>
        /// <param name="systemPositionId">systemPositionId</param>
        /// <returns>Get Worksteps</returns>
        public List<WorkSteps> GetWorkSteps(long projectId, long systemPositionId)
        {

            try
            {
                List<WorkSteps> _WorkSteps = new List<WorkSteps>();

                // Ids of the reference codes listed in SecondaryPositionReferenceCode; only
                // minor-system task types with those ids become steps.
                var taskTypeList = _connection.Table<SM_SYS_ReferenceCodes>().Where(x => BELRANIXConstants.SecondaryPositionReferenceCode.Contains(x.ReferenceCode)).Select(x => x.ReferenceCodeId).ToList();

                var _taskTypes = _connection.Table<SM_IR_TaskTypeCodes_MinorSystems>().Where(x => taskTypeList.Contains(x.ReferenceCodeId)).ToList();

                // Progressed, undeleted records of this position; systemPositionId is compared
                // with SSISystemPositionId.
                var progressedRecords = _connection.Table<SM_IR_InspectionRecords>().Where(x => x.ProjectId == projectId && x.IsDeleted == false && x.SSISystemPositionId == systemPositionId && x.WorkstepProgressed == true).ToList();


                // This is a left join. Each task type yields exactly one step, however many
                // progressed records share its code. A null TaskTypeName throws here and ends in
                // the catch.
                _WorkSteps = (from taskTypes in _taskTypes
                              join info in progressedRecords on taskTypes.ReferenceCodeId equals info.TaskTypeCode into infos
                              from infoItem in infos.Take(1).DefaultIfEmpty()
                              select new WorkSteps()
                              {
                                  // Progress and flags are not taken from the joined record; the
                                  // loop below sets them.
                                  TaskTypeCode = taskTypes.ReferenceCodeId,
                                  TaskTypeSequence = taskTypes.TaskSequence,
                                  WorkstepName = taskTypes.TaskTypeName.Replace("_", " "),
                                  StepColor = taskTypes.CssClassCode
                              }).ToList();

                // Steps with no progressed record keep their default progress and flags. When
                // several records share a code, the first one in query order is used.
                foreach (var obj in _WorkSteps)
                {
                    var record = progressedRecords.Where(x => x.TaskTypeCode == obj.TaskTypeCode).FirstOrDefault();

                    if (record != null)
                    {
                        obj.ProgressPercentage = Convert.ToDecimal(record.InspectionProgress);
                        obj.IsExclamation = Convert.ToBoolean(record.ExclamationStatus);
                        obj.IsRedDot = Convert.ToBoolean(record.PhotoObligatoryStatusMobile);

                    }

                }

                return _WorkSteps.ToList();


            }
            catch (Exception ex)
            {

                TraceErrorLog(ex, projectId, "GetWorkSteps");

                return new List<WorkSteps>();
            }



        }


        /// <summary>
        /// Get IRLOG
        /// </summary>
        /// <param name="projectID">projectID</param>
        /// <param name="SystemId">SystemId</param>
        /// <returns>Get IRLOG</returns>
        public static List<InspectionRecordBO> GetIRLog(long projectID, long SystemId)
        {
            try
            {
                List<long> data = new List<long>();

                var taskTypeList = _connection.Table<SM_SYS_ReferenceCodes>().Where(x => BELRANIXConstants.SecondaryPositionReferenceCode.Contains(x.ReferenceCode)).Select(x => x.ReferenceCodeId).ToList();

                // Ids are narrowed to int for the match below; an id outside the int range throws,
                // and the catch returns an empty list.
                var _taskTypes = _connection.Table<SM_IR_TaskTypeCodes_MinorSystems>().Where(x => taskTypeList.Contains(x.ReferenceCodeId)).Select(x => Convert.ToInt32(x.ReferenceCodeId)).ToList();


                var progressedRecords = _connection.Table<SM_IR_InspectionRecords>().Where(x => x.ProjectId == projectID && x.IsDeleted == false && x.SSISystemPositionId == SystemId && x.WorkstepProgressed == true).ToList();
                // TaskTypeCode is narrowed the same way, so both sides compare as int.
                data = progressedRecords.Where(a => _taskTypes.Contains(Convert.ToInt32(a.TaskTypeCode))).Select(a => a.InspectionRecordsID).ToList();

                // Reloads the same rows by id; the ids are already limited to progressed,
                // undeleted records of this position.
                var items = _connection.Table<SM_IR_InspectionRecords>().Where(x => x.ProjectId == projectID && data.Contains(x.InspectionRecordsID)).ToList();

                // LINQ ordering is stable, so the second sort by TaskSequence descending keeps the
                // newest-first CreatedDate order among equal sequences: sequences 2, 1, 2 created
                // on days 1, 2, 3 come out as (2, day 3), (2, day 1), (1, day 2).
                return AutoMapper.Mapper.Map<List<SM_IR_InspectionRecords>, List<InspectionRecordBO>>(items.OrderByDescending(x => x.CreatedDate).ToList()).OrderByDescending(x => x.TaskSequence).ToList();
            }
            catch (Exception ex)
            {
                TraceErrorLog(ex, projectID, "GetIRLog");
                return new List<InspectionRecordBO>();
            }
        }

        /// <summary>
        /// Get Core Assessment Data
        /// </summary>
        /// <param name="taskTypeCode">taskTypeCode</param>
        /// <returns>List<SM_SYS_ReferenceCodes></returns>
        public List<SM_SYS_ReferenceCodes> GetCoreAssessmentData(long taskTypeCode)
        {
            try
            {
                string TaskType = string.Empty;
                // A null reference code makes StartsWith throw, which ends in the catch with an
                // empty list.
                TaskType = RCDL.GetReferenceCodeModel(taskTypeCode).ReferenceCode;

                List<SM_SYS_ReferenceCodes> coreAssessmentList = new List<SM_SYS_ReferenceCodes>();

                // Only the prefix is checked, so any code beginning with SRPSR or FISNP qualifies;
                // any other code returns an empty list.
                if (TaskType.StartsWith("SRPSR"))
                {
                    coreAssessmentList = _connection.Table<SM_SYS_ReferenceCodes>().Where(p => p.IsDeleted == false && BELRANIXConstants.SecondaryPosition_SP_ReferenceCode.Contains(p.ReferenceCode)).ToList();
                }
                else if (TaskType.StartsWith("FISNP"))
                {
                    coreAssessmentList = _connection.Table<SM_SYS_ReferenceCodes>().Where(p => p.IsDeleted == false && BELRANIXConstants.SecondaryPosition_FI_ReferenceCode.Contains(p.ReferenceCode)).ToList();
                }
                return coreAssessmentList;
            }
            catch (Exception ex)
            {
                // Logged with project id 0 because no project is passed in.
                TraceErrorLog(ex, 0, "GetCoreAssessmentData");
                return new List<SM_SYS_ReferenceCodes>();
            }
        }


        /// <summary>
        /// Get Secondary Position Core Assessment Data
        /// </summary>
        /// <param name="taskType">taskType</param>
        /// <param name="projectID">projectID</param>
        /// <param name="SystemId">SystemId</param>
        /// <param name="sObserved">sObserved</param>
        /// <returns>List<SM_SYS_ReferenceCodes></returns>
        public List<SM_SYS_ReferenceCodes> GetSecondaryPositonCoreAssessmentData(long taskType, long projectID, long SystemId, bool sObserved)
        {
            try
            {
                string TaskType = string.Empty;
                TaskType = RCDL.GetReferenceCodeModel(taskType).ReferenceCode;

                List<SM_SYS_ReferenceCodes> coreAssessmentList = new List<SM_SYS_ReferenceCodes>();
                if (TaskType.StartsWith("SRPSR"))
                {
                    coreAssessmentList = _connection.Table<SM_SYS_ReferenceCodes>().Where(p => p.IsDeleted == false && BELRANIXConstants.SecondaryPosition_SP_ReferenceCode.Contains(p.ReferenceCode)).ToList();
                }
                else if (TaskType.StartsWith("FISNP"))
                {
                    // Takes the first minor-system task type whose id differs from taskType, so a
                    // step other than the one asked for; with several candidates, table order
                    // decides.
                    var _taskTypes = _connection.Table<SM_IR_TaskTypeCodes_MinorSystems>().Where(x => x.ReferenceCodeId != taskType).Select(x => x.ReferenceCodeId).FirstOrDefault();




                    // The core assessment stored on the first progressed record of that other step
                    // for this position.
                    var CoreAssessment = _connection.Table<SM_IR_InspectionRecords>().Where(x => x.ProjectId == projectID && x.IsDeleted == false && x.SSISystemPositionId == SystemId && x.WorkstepProgressed == true && x.TaskTypeCode == _taskTypes).Select(x => x.CoreAssessment).FirstOrDefault();

                    // A null or 0 assessment, or one whose code is in neither SF group, leaves the
                    // list empty.
                    if (CoreAssessment != null && CoreAssessment != 0)
                    {
                        string coreTaskType = RCDL.GetReferenceCodeModel(Convert.ToInt32(CoreAssessment)).ReferenceCode;
                        if (BELRANIXConstants.SF_ReferenceCode1.Contains(coreTaskType))
                        {
                            // if True for Ist table
                            if (sObserved)
                            {
                                coreAssessmentList = _connection.Table<SM_SYS_ReferenceCodes>().Where(p => p.IsDeleted == false && BELRANIXConstants.FI_ReferenceCode1_Observed.Contains(p.ReferenceCode)).ToList();
                            }
                            else
                            {
                                coreAssessmentList = _connection.Table<SM_SYS_ReferenceCodes>().Where(p => p.IsDeleted == false && BELRANIXConstants.FI_ReferenceCode1.Contains(p.ReferenceCode)).ToList();

                            }
                        }
                        else if (BELRANIXConstants.SF_ReferenceCode2.Contains(coreTaskType))
                        {
                            // if True for IInd table
                            if (sObserved)
                            {
                                coreAssessmentList = _connection.Table<SM_SYS_ReferenceCodes>().Where(p => p.IsDeleted == false && BELRANIXConstants.FI_ReferenceCode2_Observed.Contains(p.ReferenceCode)).ToList();
                            }
                            else
                            {
                                coreAssessmentList = _connection.Table<SM_SYS_ReferenceCodes>().Where(p => p.IsDeleted == false && BELRANIXConstants.FI_ReferenceCode2.Contains(p.ReferenceCode)).ToList();

                            }
                        }

                    }

                }

                foreach (var row in coreAssessmentList)
                {
                    // A single Replace pass: three spaces become two and four spaces become two,
                    // so longer runs are not fully collapsed. A null Value throws, and the catch
                    // returns an empty list.
                    row.Value = row.Value.Replace("  ", " ");
                }
                return coreAssessmentList;
            }
            catch (Exception ex)
            {
                TraceErrorLog(ex, projectID, "GetSecondaryPositonCoreAssessmentData");
                return new List<SM_SYS_ReferenceCodes>();
            }
        }
    }
}
