/*
 * Saves site spec surface preparation steps and their notes to the local database, inserting rows
 * whose Id is not yet stored and updating the rest. Before saving steps, it looks up live
 * inspection records on each coating system's positions, excluding three task types. If the
 * incoming steps name a surface prep missing from the stored steps, those records are deleted,
 * logged as a data conflict and reported through the supplied screen. Both methods log any failure
 * as a sync error and rethrow a generic sync message.
 */
using AutoMapper;
using Sitemaster.Constants;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using System;
using System.Collections.Generic;
using System.Linq;
using Sitemaster.Controllers;
using Sitemaster.Interfaces;

namespace Sitemaster.DataBase
{
    /// <summary>
    /// Data Access Class for Site Spec Datails
    /// </summary>
    public partial class SSPECDL : DBHelper
    {
        /// <summary>
        /// To Save Surface Preperation Details
        /// </summary>
        public void SaveSiteSpecSurfacePreparationDetails(List<SM_SS_SurfacePrepSteps> SurfacePrepSteps, long ProjectId, IUpdateScreen updateScreen)
        {
            try
            {
                IRCommonDL iRCommonDL = new IRCommonDL();
                // Snapshot of all stored steps, taken before any write, decides insert versus
                // update at the end.
                List<SM_SS_SurfacePrepSteps> existing = _connection.Table<SM_SS_SurfacePrepSteps>().ToList();
                // Inspection records of these three task types are never deleted by the conflict
                // check.
                long AFPTaskTypeId = RCDL.GetReferenceCodeByCode("AFPSR").ReferenceCodeId;
                long FWCTaskTypeId = RCDL.GetReferenceCodeByCode("FWCSR").ReferenceCodeId;
                long CCSTaskTypeId = RCDL.GetReferenceCodeByCode("CCSSR").ReferenceCodeId;
                // Only coating systems with at least one non-deleted incoming step are checked;
                // input holding only deleted steps goes straight to saving.
                foreach (var item in SurfacePrepSteps.Where(x => !x.IsDeleted).Select(x=>x.MainCoatingSystemId).Distinct().ToList())
                {
                    // Keeps deleted steps too, so their prep ids still count in the step
                    // comparison, while SPId keeps only the live ones.
                    var existingSPSteps = SurfacePrepSteps.Where(x => x.MainCoatingSystemId == item).ToList();
                    List<long?> SPId = existingSPSteps.Where(x => !x.IsDeleted).Select(x => x.IRSurfacePrepId).Distinct().ToList();
                    List<SM_SS_SystemPositions> NewPosition = _connection.Table<SM_SS_SystemPositions>().Where(x => x.MainCoatingSystemId == item).ToList();
                    if (NewPosition != null)
                        foreach (var NewPositionObj in NewPosition)
                        {
                            if (NewPositionObj != null)
                            {
                                // Live records of this project tied to the position's IrSysPosId.
                                List<SM_IR_InspectionRecords> IROld = _connection.Table<SM_IR_InspectionRecords>().Where(x => x.ProjectId == ProjectId && x.IsDeleted == false && (x.TaskTypeCode != AFPTaskTypeId && x.TaskTypeCode != FWCTaskTypeId && x.TaskTypeCode != CCSTaskTypeId) && x.SSISystemPositionId == NewPositionObj.IrSysPosId).ToList();
                                if (IROld != null && IROld.Count() > 0)
                                {
                                    // Latest stored position (highest Id) sharing the IrSysPosId
                                    // and both non-spec flags; it only gates the step lookup
                                    // below.
                                    SM_SS_SystemPositions oldPosition = _connection.Table<SM_SS_SystemPositions>().Where(x => x.IrSysPosId == NewPositionObj.IrSysPosId && x.NonSpecAfpPosition == NewPositionObj.NonSpecAfpPosition && x.NonSpecCcsPosition == NewPositionObj.NonSpecCcsPosition).ToList().OrderByDescending(x => x.Id).FirstOrDefault();
                                    List<SM_SS_SurfacePrepSteps> oldSPSteps = new List<SM_SS_SurfacePrepSteps>();
                                    // Of the stored live steps whose prep id is in SPId, only the
                                    // group with the highest MainCoatingSystemId is kept; no
                                    // groups gives null, which the next check handles.
                                    if (oldPosition != null)
                                        oldSPSteps = _connection.Table<SM_SS_SurfacePrepSteps>().Where(x => SPId.Contains(x.IRSurfacePrepId) && x.IsDeleted == false).GroupBy(x => x.MainCoatingSystemId).OrderByDescending(x => x.Key).FirstOrDefault()?.ToList();
                                    if (oldSPSteps != null && oldSPSteps.Count() > 0)
                                    {
                                        var steps = existingSPSteps.Select(x => x.IRSurfacePrepId).ToList();
                                        var oldsteps = oldSPSteps.Select(x => x.IRSurfacePrepId).ToList();
                                        // Example: incoming prep ids {5, 7} against stored {5}
                                        // finds 7 missing, so every record in IROld is deleted;
                                        // incoming {5} against stored {5, 7} deletes nothing.
                                        if (steps.Any(p => !oldsteps.Contains(p)))
                                        {
                                            foreach (var item1 in IROld)
                                            {
                                                InspectionRecordBO oldIRDetails = Mapper.Map<SM_IR_InspectionRecords, InspectionRecordBO>(item1);
                                                // Deletion, conflict log and dialog repeat for each
                                                // record, so the user sees one dialog per deleted
                                                // record.
                                                iRCommonDL.DeleteIR(oldIRDetails, 3);
                                                DBHelper.TraceErrorLog(new Exception("SaveSiteSpecSurfacePreparationDetails: Deleting SP IRs when step is changed in SP."), oldIRDetails.ProjectId, string.Empty, IncompleteSyncStatus.DataConflict, new List<long> { oldIRDetails.InspectionRecordsID });
                                                updateScreen.ShowDialog(IncompleteSyncLogController.SetSyncPopupDetails("", "DATA_CONFLICT_MSG"));
                                            }
                                        }
                                    }

                                }
                            }

                        }

                }

                // Runs after the conflict check, which must compare against the steps as stored
                // before this save.
                foreach (var obj in SurfacePrepSteps)
                {
                    // Matching is on Id against the earlier snapshot, so two input items sharing a
                    // new Id both go to Insert.
                    if (existing.Where(z => z.Id == obj.Id).ToList().Count() == 0)
                        _connection.Insert(obj);
                    else
                        _connection.Update(obj);
                }
            }
            catch (Exception ex)
            {
                // The caller receives only the formatted sync message; the original exception is
                // recorded only in the trace log.
                DBHelper.TraceErrorLog(ex, ProjectId, "SaveSiteSpecSurfacePreparationDetails", IncompleteSyncStatus.SyncError, null);
                throw new Exception(string.Format(ResourceConstants.SYNC_ERROR_MESSAGE_DURING, "Sitespec"));
            }
        }

        /// <summary>
        /// To Save Surface Preperation Notes Details
        /// </summary>
        public void SaveSiteSpecSurfacePreparationNotesDetails(List<SM_SS_SurfacePrepStepsNotes> resultSiteSpecMenu, long ProjectId)
        {
            try
            {
                // Same snapshot-based upsert as the steps save, with no inspection record check.
                List<SM_SS_SurfacePrepStepsNotes> existing = _connection.Table<SM_SS_SurfacePrepStepsNotes>().ToList();

                foreach (var obj in resultSiteSpecMenu)
                {
                    if (existing.Where(z => z.Id == obj.Id).ToList().Count() == 0)
                        _connection.Insert(obj);
                    else
                        _connection.Update(obj);
                }
            }
            catch (Exception ex)
            {
                DBHelper.TraceErrorLog(ex, ProjectId, "SaveSiteSpecSurfacePreparationNotesDetails", IncompleteSyncStatus.SyncError, null);
                throw new Exception(string.Format(ResourceConstants.SYNC_ERROR_MESSAGE_DURING, "Sitespec"));
            }
        }
    }
}
