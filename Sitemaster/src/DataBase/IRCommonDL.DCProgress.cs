/*
 * Keeps a linked record's inspection progress in step when an inspection record is edited. The
 * edited record's ID is matched against IRACID in SM_IR_AC_DC, and the IRDCID values of
 * non-deleted links pick out the target records. Only the first target gets its InspectionProgress
 * raised or lowered, depending on how WorkstepProgressed and the progress value differ between the
 * stored copy and the edited copy. Each update stamps the EmployeeId of the first user-details row
 * and the current local time.
 */
using System;
using System.Linq;
using Sitemaster.Models;
using SQLite;

namespace Sitemaster.DataBase
{
    public partial class IRCommonDL : DBHelper
    {
        #region UpdateDCInspectionProgress
        public void UpdateDCInspectionProgress(SM_IR_InspectionRecords sCuurentIR, SM_IR_InspectionRecords sExistingIR)
        {
            long LoggedInEmployeeId;
            var LoggedInDetails = _connection.Table<SM_Mob_UserDetails>().ToList();
            // Reads the EmployeeId of the first user-details row, so at least one such row must
            // exist before this runs.
            LoggedInEmployeeId = LoggedInDetails.FirstOrDefault().EmployeeId;
            //old IR workstep selected. new IR unselected
            if (sExistingIR.WorkstepProgressed && !sCuurentIR.WorkstepProgressed && sCuurentIR.InspectionRecordsID == sExistingIR.InspectionRecordsID)
            {
                // Collects the IRDCID of every non-deleted link whose IRACID equals the edited
                // record's ID. The list is materialized so the next query can test membership with
                // Contains.
                var _InclusionACList = _connection.Table<SM_IR_AC_DC>().Where(c => c.IsDeleted == false && c.IRACID == sCuurentIR.InspectionRecordsID).Select(x => x.IRDCID).ToList();
                var _inspectionRecordsList = _connection.Table<SM_IR_InspectionRecords>().Where(x => _InclusionACList.Contains(x.InspectionRecordsID)).ToList();
                if (_inspectionRecordsList.Count > 0)
                {
                    // When several linked records match, only the first one returned is changed.
                    var _inspectionRecord = _inspectionRecordsList.First();
                    _inspectionRecord.UpdatedBy = LoggedInEmployeeId;
                    _inspectionRecord.UpdatedDate = DateTime.Now;
                    // The flag was cleared, so the edited record's own progress is taken off the
                    // target. For example, a target of 100 with edited progress 40 becomes 60.
                    _inspectionRecord.InspectionProgress = _inspectionRecord.InspectionProgress - sCuurentIR.InspectionProgress;
                    _connection.Update(_inspectionRecord);
                }
            }
            //old IR workstep unselected. new IR selected
            else if (!sExistingIR.WorkstepProgressed && sCuurentIR.WorkstepProgressed && sCuurentIR.InspectionRecordsID == sExistingIR.InspectionRecordsID)
            {
                var _InclusionACList = _connection.Table<SM_IR_AC_DC>().Where(c => c.IsDeleted == false && c.IRACID == sCuurentIR.InspectionRecordsID).Select(x => x.IRDCID).ToList();
                var _inspectionRecordsList = _connection.Table<SM_IR_InspectionRecords>().Where(x => _InclusionACList.Contains(x.InspectionRecordsID)).ToList();
                if (_inspectionRecordsList.Count > 0)
                {
                    var _inspectionRecord = _inspectionRecordsList.First();
                    _inspectionRecord.UpdatedBy = LoggedInEmployeeId;
                    _inspectionRecord.UpdatedDate = DateTime.Now;
                    // The flag was set, so the edited progress is added. For example, a target of
                    // 60 plus 40 becomes 100.
                    _inspectionRecord.InspectionProgress = _inspectionRecord.InspectionProgress + sCuurentIR.InspectionProgress;
                    _connection.Update(_inspectionRecord);
                }
            }
            //both existing and new IR selected and IR progress comparison required
            else if (sExistingIR.WorkstepProgressed && sCuurentIR.WorkstepProgressed)
            {
                //old IR progress is not equal to new IR progress, meaning IR progress edited
                if (sExistingIR.InspectionProgress != sCuurentIR.InspectionProgress && sCuurentIR.InspectionRecordsID == sExistingIR.InspectionRecordsID)
                {
                    // This point is reached only when both flags are set and the progress changed
                    // for the same record. When both flags are cleared, no branch matches and
                    // nothing is written.
                    var _InclusionACList = _connection.Table<SM_IR_AC_DC>().Where(c => c.IsDeleted == false && c.IRACID == sCuurentIR.InspectionRecordsID).Select(x => x.IRDCID).ToList();
                    var _inspectionRecordsList = _connection.Table<SM_IR_InspectionRecords>().Where(x => _InclusionACList.Contains(x.InspectionRecordsID)).ToList();
                    if (_inspectionRecordsList.Count > 0)
                    {
                        var _inspectionRecord = _inspectionRecordsList.First();
                        // Only the difference is applied. Existing 50 and current 30 lowers a
                        // target of 100 to 80, while existing 30 and current 50 raises it to 120.
                        if (sExistingIR.InspectionProgress > sCuurentIR.InspectionProgress)
                        {
                            _inspectionRecord.InspectionProgress = _inspectionRecord.InspectionProgress - (sExistingIR.InspectionProgress - sCuurentIR.InspectionProgress);
                        }
                        else
                        {
                            _inspectionRecord.InspectionProgress = _inspectionRecord.InspectionProgress + (sCuurentIR.InspectionProgress - sExistingIR.InspectionProgress);
                        }
                        _inspectionRecord.UpdatedBy = LoggedInEmployeeId;
                        _inspectionRecord.UpdatedDate = DateTime.Now;
                        _connection.Update(_inspectionRecord);
                    }
                }
            }
                
        }
        #endregion
    }
}
