/*
 * Merges downloaded site-spec data into the local database: system positions, products,
 * required/recommended notes and SDM schemes. For system positions, it first handles duplicated
 * position ids where a live non-spec AFP row sits beside a deleted ordinary row, copying estimated
 * area onto that row and its AFP inspection records. It then upserts each incoming position
 * against the project's local rows and, for deleted positions, deletes inspection records of task
 * types other than AFP, FWC and CCS, logging a data conflict and showing a dialog for each. The
 * other three methods do a plain insert-or-update keyed on Id or SchemeId. Each method logs any
 * exception with the project id and rethrows a generic sync error.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using AutoMapper;
using Sitemaster.Models;

using Sitemaster.Interfaces;
using Sitemaster.Models.BusinessModel;


namespace Sitemaster.DataBase
{
    /// <summary>
    /// class sitespec download data layer for database
    /// </summary>
    public partial class SSPECDL :DBHelper
    {
        /// <summary>
        /// save sitespec system positions details 
        /// </summary>
        /// <param name="resultSystemPosition">List of SM_SS_SystemPositions</param>
        /// <param name="ProjectId">current ProjectId</param>
        public void SaveSiteSpecSystemPositionsDetails(List<SM_SS_SystemPositions> resultSystemPosition, long ProjectId, IUpdateScreen updateScreen)
        {
            try
            {
                IRCommonDL irCommonDL = new IRCommonDL();
                // Local rows are read once for this project, so rows inserted later in this call
                // are not in this list.
                List<SM_SS_SystemPositions> results = _connection.Table<SM_SS_SystemPositions>().Where(x => x.ProjectId == ProjectId).ToList();
                // Grouping by IrSysPosId finds positions that arrive more than once in the
                // download.
                List<IGrouping<long, SM_SS_SystemPositions>> systemDups = resultSystemPosition.GroupBy(x => x.IrSysPosId).ToList();

                if (systemDups.Any(x => x.Count() > 1))
                {                                       
                    foreach (var dup in systemDups.Where(x => x.Count() > 1))
                    {
                        var sysList = dup.ToList();
                        // The self-join picks a row that is non-spec AFP and not deleted, paired
                        // with another row of the same position that is not non-spec AFP and is
                        // deleted; e.g. rows Id 5 (NonSpecAfp true, live) and Id 9 (NonSpecAfp
                        // null, deleted) yield row 5, otherwise the group is skipped.
                        var nonSpecSystem = (from nonspec in sysList
                                             join sys in sysList on nonspec.IrSysPosId equals sys.IrSysPosId
                                             where ((nonspec.Id != sys.Id)
                                                    && nonspec.NonSpecAfpPosition == true && nonspec.IsDeleted != true
                                                    && (sys.NonSpecAfpPosition == null || sys.NonSpecAfpPosition == false) && sys.IsDeleted == true)
                                             select nonspec).FirstOrDefault();

                        if (nonSpecSystem != null)
                        {
                            long afpTaskTypeCode = RCDL.GetReferenceCodeByCode("AFPSR").ReferenceCodeId;
                            // Only live AFP inspection records for this position are considered;
                            // with none, the area is not copied at all.
                            var irList = _connection.Table<SM_IR_InspectionRecords>().Where(x => x.ProjectId == ProjectId &&
                                    x.SSISystemPositionId == nonSpecSystem.IrSysPosId && x.IsDeleted == false &&
                                    x.TaskTypeCode == afpTaskTypeCode).ToList();

                            if (irList.Any())
                            {
                                // The area source is the first row in the group whose Id differs,
                                // which in a group of three may not be the deleted row matched by
                                // the join.
                                var nonSpecCCS = sysList.FirstOrDefault(x => x.Id != nonSpecSystem.Id);
                                if (nonSpecCCS != null)
                                {
                                    /* update estimated area in the non spec system and its irs */
                                    nonSpecSystem.SysPosEstArea = nonSpecCCS.SysPosEstArea;

                                    // The area set on the incoming object is saved by the upsert
                                    // loop below, while each AFP record gets the same area, Sync
                                    // set to 0 and a fresh update time.
                                    foreach (var ir in irList)
                                    {
                                        ir.NonSpecAFPPosition = true;
                                        ir.NonSpecEstTotalArea = nonSpecCCS.SysPosEstArea;
                                        ir.Sync = 0;
                                        ir.UpdatedDate = DateTime.Now;
                                        _connection.Update(ir);
                                    }
                                }

                            }
                        }
                    }
                }

                // Tracks local rows already claimed so each local row pairs with at most one
                // incoming row; e.g. one local row and two incoming rows with IrSysPosId 7 give
                // one update and one insert.
                List<SM_SS_SystemPositions> matchedRows = new List<SM_SS_SystemPositions>();
                foreach (SM_SS_SystemPositions obj in resultSystemPosition)
                {
                    // The query is lazy, so Count and FirstOrDefault both run before the chosen
                    // row is added to matchedRows.
                    IEnumerable<SM_SS_SystemPositions> existingRow = results.Where(x => x.IrSysPosId == obj.IrSysPosId && !matchedRows.Contains(x));
                    if(existingRow.Count()==0)
                    {
                        _connection.Insert(obj);
                    }
                    else
                    {
                        SM_SS_SystemPositions localRow = existingRow.FirstOrDefault();
                        matchedRows.Add(localRow);
                        // Taking the local Id makes the Update below overwrite that existing row
                        // instead of adding one.
                        obj.Id = localRow.Id;
                        // A deleted non-spec CCS position is kept undeleted while any live
                        // inspection record flagged NonSpecCCSFlag still points at it.
                        if (obj.NonSpecCcsPosition == 1 && obj.IsDeleted)
                        {
                            var irCCS  = _connection.Table<SM_IR_InspectionRecords>().Where(x => x.ProjectId == ProjectId &&
                                               x.SSISystemPositionId == obj.IrSysPosId && x.NonSpecCCSFlag == true && x.IsDeleted == false).ToList();
                            if (irCCS != null && irCCS.Count > 0)
                                obj.IsDeleted = false;
                        }
                        _connection.Update(obj);
                        // Runs only if the row is still deleted after the check above and
                        // NonSpecAfpPosition is exactly false; null does not qualify.
                        if (obj.IsDeleted && obj.NonSpecAfpPosition == false)
                        {
                            long AFPtasktypeId = RCDL.GetReferenceCodeByCode("AFPSR").ReferenceCodeId;
                            long FWCtasktypeId = RCDL.GetReferenceCodeByCode("FWCSR").ReferenceCodeId;
                            long CCStasktypeId = RCDL.GetReferenceCodeByCode("CCSSR").ReferenceCodeId;

                            // Selects this position's records whose task type is none of AFP, CCS
                            // or FWC, with no IsDeleted filter.
                            var irRecs = _connection.Table<SM_IR_InspectionRecords>().Where(x => x.ProjectId == ProjectId && 
                                                        x.SSISystemPositionId == obj.IrSysPosId && 
                                                        (
                                                            (x.TaskTypeCode != AFPtasktypeId && x.TaskTypeCode != CCStasktypeId  && x.TaskTypeCode != FWCtasktypeId) 
                                                        )).ToList();
                            foreach(var irDetails in irRecs)
                            {
                                // DeleteIR works on the business model, so each record is mapped
                                // before deletion.
                                var ObjBO = Mapper.Map<SM_IR_InspectionRecords, InspectionRecordBO>(irDetails);
                                irCommonDL.DeleteIR(ObjBO);
                                // Each deleted record is logged as a data conflict under its own
                                // inspection record id.
                                TraceErrorLog(new Exception($"SaveSiteSpecSystemPositionsDetails: System is deleted from SS, All IRs above CCS deleted. System - {ObjBO.SystemName}"), ObjBO.ProjectId, string.Empty, IncompleteSyncStatus.DataConflict, new List<long> { ObjBO.InspectionRecordsID});
                                // The dialog is shown once per deleted record, so several records
                                // mean several dialogs.
                                updateScreen.ShowDialog(Controllers.IncompleteSyncLogController.SetSyncPopupDetails("", "DATA_CONFLICT_MSG", "", false, false, false, false, false, null));
                            }
                        }
                    }

                }                              

            }
            catch (Exception ex)
            {
                // The original exception is only logged; callers receive a new generic sync error
                // without it as inner exception.
                DBHelper.TraceErrorLog(ex, ProjectId);
                throw new Exception(string.Format(Constants.ResourceConstants.SYNC_ERROR_MESSAGE_DURING, "Sitespec"));

            }
        }

        /// <summary>
        /// save sitespec products details
        /// </summary>
        /// <param name="resultSiteSpecMenu"></param>
        /// <param name="ProjectId"></param>
        public void SaveSiteSpecProducts(List<SM_SS_Products> resultSiteSpecMenu, long ProjectId)
        {
            try
            {
                // The whole table is read without a project filter and matched by Id alone;
                // ProjectId is used only for logging.
                List<SM_SS_Products> results = _connection.Table<SM_SS_Products>().ToList();

                foreach (SM_SS_Products obj in resultSiteSpecMenu)
                {
                    // Inserted rows are not added to results, so two incoming rows with the same
                    // new Id both go to Insert.
                    if (results.Where(z => z.Id == obj.Id).ToList().Count == 0)
                    {
                        _connection.Insert(obj);
                    }
                    else
                    {
                        _connection.Update(obj);
                    }
                }

            }
            catch (Exception ex)
            {
                DBHelper.TraceErrorLog(ex, ProjectId);
                throw new Exception(string.Format(Constants.ResourceConstants.SYNC_ERROR_MESSAGE_DURING, "Sitespec"));

            }
        }

        /// <summary>
        /// save sitespec required/recommended notes details 
        /// </summary>
        /// <param name="resultSiteSpecMenu">List of SM_SYS_ReqRecNotes</param>
        /// <param name="ProjectId">current ProjectId</param>
        public void SaveSiteSpecReqRecNotesDetails(List<SM_SYS_ReqRecNotes> resultSiteSpecMenu, long ProjectId)
        {
            try
            {
                // Same upsert as products: the full table is read and incoming notes are matched
                // on Id.
                List<SM_SYS_ReqRecNotes> results = _connection.Table<SM_SYS_ReqRecNotes>().ToList();

                foreach (SM_SYS_ReqRecNotes obj in resultSiteSpecMenu)
                {
                    if (results.Where(z => z.Id == obj.Id).ToList().Count == 0)
                    {
                        _connection.Insert(obj);
                    }
                    else
                    {
                        _connection.Update(obj);
                    }
                }

            }
            catch (Exception ex)
            {
                DBHelper.TraceErrorLog(ex, ProjectId);
                throw new Exception(string.Format(Constants.ResourceConstants.SYNC_ERROR_MESSAGE_DURING, "Sitespec"));

            }
        }

        /// <summary>
        /// save sitespec SDM data details 
        /// </summary>
        /// <param name="resultSDMData">List of SM_SYS_SDMScheme</param>
        /// <param name="ProjectId">current ProjectId</param>
        public void SaveSiteSpecSDMData(List<SM_SYS_SDMScheme> resultSDMData, long ProjectId)
        {
            try
            {
                // SDM schemes are matched on SchemeId rather than Id when choosing insert or
                // update.
                List<SM_SYS_SDMScheme> results = _connection.Table<SM_SYS_SDMScheme>().ToList();

                foreach (SM_SYS_SDMScheme obj in resultSDMData)
                {
                    if (results.Where(z => z.SchemeId == obj.SchemeId).ToList().Count == 0)
                    {
                        _connection.Insert(obj);
                    }
                    else
                    {
                        _connection.Update(obj);
                    }
                }

            }
            catch (Exception ex)
            {
                DBHelper.TraceErrorLog(ex, ProjectId);
                throw new Exception(string.Format(Constants.ResourceConstants.SYNC_ERROR_MESSAGE_DURING, "Sitespec"));

            }
        }

    }
}
