/*
 * Saves up to three edited parts of a CDI live record inside one transaction on _connection:
 * vessel data, vessel schedule and history of last AF application, each only when its changed flag
 * is set. Each part is mapped with AutoMapper to its table row, gets Sync set to 0, and is
 * inserted or updated depending on whether a row with the same id already exists. Actual schedule
 * dates also set matching project phase rows' Status to true, and a start date is copied onto the
 * index project row. Any exception rolls back all of it and sets isErrorMessage instead of
 * propagating, so callers must check that field.
 */
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Models.DBModels;
using System;
using System.Linq;

namespace Sitemaster.DataBase
{
    public partial class CDIDL : DBHelper
    {
        /// <summary>
        /// Save all variables with changes
        /// </summary>
        public void SaveCDI(CDILiveBO cDILiveBO)
        {
            // Reset first so a failure from an earlier call does not carry over into this call's
            // result.
            isErrorMessage = false;
            try
            {
                _connection.BeginTransaction();
                // The first stored user row's EmployeeId becomes UpdateId on updated rows; with no
                // user rows ElementAt(0) throws, and the catch turns that into a rollback with
                // isErrorMessage set.
                var usrId = _connection.Table<SM_Mob_UserDetails>().ToList().ElementAt(0).EmployeeId;

                if (cDILiveBO.CDIVesselData.VesselDataChanged)
                {
                    var data = AutoMapper.Mapper.Map<VesselDataBO, SM_CDI_ProjectVessel>(cDILiveBO.CDIVesselData); data.Sync = 0;
                    var existing = _connection.Table<SM_CDI_ProjectVessel>().Where(x => x.ProjectVessselId == cDILiveBO.CDIVesselData.ProjectVessselId).FirstOrDefault();
                    // No row with this id means a new record is inserted; otherwise the row is
                    // updated and stamped with UpdateDate and UpdateId.
                    if (existing == null)
                    {
                        data.MobileUpdatedDate = DateTime.UtcNow;
                        _connection.Insert(data);
                    }
                    else
                    {
                        data.MobileUpdatedDate = DateTime.UtcNow;
                        data.ProjectVessselId = existing.ProjectVessselId; data.UpdateDate = DateTime.UtcNow;
                        data.UpdateId = (int)usrId;
                        _connection.Update(data);
                    }
                }

                if (cDILiveBO.CDIProjectVesselScheduleBO.ScheduleHasChanged)
                {
                    var data = AutoMapper.Mapper.Map<CDIProjectVesselScheduleBO, SM_CDI_ProjectVesselSchedule>(cDILiveBO.CDIProjectVesselScheduleBO); data.Sync = 0;
                    // A date equal to 0001-01-01, which is DateTime.MinValue, is treated the same
                    // as no date, so a default-valued date never sets a phase's Status.
                    if (data.TSStartActualDate.HasValue && data.TSStartActualDate != Convert.ToDateTime("0001-01-01"))
                    {
                        // If a reference code is missing or deleted, FirstOrDefault yields the
                        // default id, and the phase lookup then matches only rows carrying that
                        // value.
                        var PhaseCDILive = _connection.Table<SM_SYS_ReferenceCodes>().Where(a => a.ReferenceCode == "PHCDL" && !a.IsDeleted).Select(referen => referen.ReferenceCodeId).FirstOrDefault();
                        var subPhaseCDI = _connection.Table<SM_SYS_ReferenceCodes>().Where(a => a.ReferenceCode == "SPTSS" && !a.IsDeleted).Select(referen => referen.ReferenceCodeId).FirstOrDefault();
                        var phase = _connection.Table<SM_ProjectPhase>().Where(a => a.PhaseID == PhaseCDILive && a.SubPhaseID == subPhaseCDI && a.ProjectID == data.ProjectId && !a.IsDeleted).FirstOrDefault();
                        // Only an existing, non-deleted phase row for this project is updated;
                        // none is created.
                        if (phase != null) { phase.Status = true; _connection.Update(phase); }

                        // Only the start date is copied to the index project row; the finish date
                        // branch below leaves that row untouched.
                        var indexProject = _connection.Table<SM_Mob_IndexProjects>().Where(a => a.ProjectId == data.ProjectId).FirstOrDefault();
                        if (indexProject != null) { indexProject.TSStartActualDate = data.TSStartActualDate; _connection.Update(indexProject); }
                    }
                    // The finish date sets Status on a different phase and sub-phase pair than the
                    // start date.
                    if (data.TSFinishActualDate.HasValue && data.TSFinishActualDate != Convert.ToDateTime("0001-01-01"))
                    {
                        var PhaseCDILive = _connection.Table<SM_SYS_ReferenceCodes>().Where(a => a.ReferenceCode == "PHTIP" && !a.IsDeleted).Select(referen => referen.ReferenceCodeId).FirstOrDefault();
                        var subPhaseCDI = _connection.Table<SM_SYS_ReferenceCodes>().Where(a => a.ReferenceCode == "SPTSF" && !a.IsDeleted).Select(referen => referen.ReferenceCodeId).FirstOrDefault();
                        var phase = _connection.Table<SM_ProjectPhase>().Where(a => a.PhaseID == PhaseCDILive && a.SubPhaseID == subPhaseCDI && a.ProjectID == data.ProjectId && !a.IsDeleted).FirstOrDefault();
                        if (phase != null) { phase.Status = true; _connection.Update(phase); }
                    }
                    // Phase and index rows are updated before this schedule row is saved; if a
                    // later step throws, the catch below rolls them back with the rest.
                    var existing = _connection.Table<SM_CDI_ProjectVesselSchedule>().Where(x => x.ProjectVesselScheduleId == cDILiveBO.CDIProjectVesselScheduleBO.ProjectVesselScheduleId).FirstOrDefault();
                    if (existing == null)
                    {
                        // On schedule rows CreateDate and UpdateDate use local time, while
                        // MobileUpdatedDate uses UTC.
                        data.CreateDate = DateTime.Now;
                        data.MobileUpdatedDate = DateTime.UtcNow;
                        _connection.Insert(data);
                    }
                    else
                    {
                        data.ProjectVesselScheduleId = existing.ProjectVesselScheduleId; data.UpdateDate = DateTime.Now;
                        data.MobileUpdatedDate = DateTime.UtcNow;
                        data.UpdateId = (int)usrId;
                        _connection.Update(data);
                    }
                }
                if (cDILiveBO.CDIHistoryOfLastAFApplicationBOData.LastAFHasChanged)
                {
                    var data = AutoMapper.Mapper.Map<CDIHistoryOfLastAFApplicatioBO, SM_CDI_HistoryOfLastAFApplication>(cDILiveBO.CDIHistoryOfLastAFApplicationBOData); data.Sync = 0;
                    // When the undocking date is marked unknown, any date sent with it is cleared
                    // before saving.
                    if (data.DateOfLastUndockingUnknown == true)
                    {
                        data.DateOfLastUndocking = null;
                    }
                    var existing = _connection.Table<SM_CDI_HistoryOfLastAFApplication>().Where(x => x.HistoryofLastAFId == cDILiveBO.CDIHistoryOfLastAFApplicationBOData.HistoryofLastAFId).FirstOrDefault();
                    if (existing == null)
                    {
                        data.MobileUpdatedDate = DateTime.UtcNow;
                        _connection.Insert(data);
                    }
                    else
                    {
                        data.MobileUpdatedDate = DateTime.UtcNow;
                        data.HistoryofLastAFId = existing.HistoryofLastAFId; data.UpdateDate = DateTime.Now;
                        data.UpdateId = (int)usrId;
                        _connection.Update(data);
                    }
                    // Called inside the open transaction, so its work commits or rolls back with
                    // the rows above.
                    UpdateHistoryProduct(cDILiveBO);
                }
                // Reached only when every step above completed without throwing.
                _connection.Commit();
            }
            catch (Exception) { _connection.Rollback(); isErrorMessage = true; }
        }
    }
}
