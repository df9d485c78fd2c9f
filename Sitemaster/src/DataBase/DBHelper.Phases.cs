/*
 * Saves synced project phase and project CDI rows to the local database as upserts: each row is
 * updated if one already exists for its key, otherwise inserted. It also maps task type ids to
 * their reference code values.
 */
using System;
using System.Collections.Generic;
using Sitemaster.Models;
using Sitemaster.Models.DBModels;
using System.Linq;

namespace Sitemaster.DataBase
{
    public partial class DBHelper
    {
        public void SaveSubPhases(List<SM_ProjectPhase> objResult)
        {
            try
            {
                foreach (var item in objResult)
                {
                    // A sub-phase row is matched on ProjectID, PhaseID and SubPhaseID together.
                    var objExistingRecord = _connection.Table<SM_ProjectPhase>().Where(x => x.ProjectID == item.ProjectID && x.PhaseID == item.PhaseID && x.SubPhaseID == item.SubPhaseID).FirstOrDefault();
                    if (objExistingRecord == null)
                    {
                        // New rows start with FileProgressID 0.
                        item.FileProgressID = 0;
                        _connection.Insert(item);
                    }
                    else
                    {
                        // Keeps the stored FileProgressID, so the incoming record cannot overwrite
                        // local file progress.
                        item.FileProgressID = objExistingRecord.FileProgressID;
                        _connection.Update(item);
                    }
                }

            }
            catch (Exception ex)
            {
                // The error is logged under the first item's ProjectID and then rethrown to the
                // caller.
                TraceErrorLog(ex, objResult.FirstOrDefault().ProjectID, "", IncompleteSyncStatus.SyncError);
                throw ex;
            }
        }
        public void SaveCDIByProject(SM_CDI_Project item)
        {
            try
            {
                var objCDIByProject = _connection.Table<SM_CDI_Project>().Where(x => x.ProjectId == item.ProjectId).ToList();

                if (objCDIByProject.Count == 0)
                {
                    _connection.Insert(item);
                }
                else
                {
                    // Keeps the locally stored ProjectNameForSSPDFReSync from the first matching
                    // row.
                    item.ProjectNameForSSPDFReSync = objCDIByProject.FirstOrDefault().ProjectNameForSSPDFReSync;
                    _connection.Update(item);
                }
            }
            catch (Exception ex)
            {
            }
        }
        public Dictionary<long, string> GetAllTaskTypeCodes(List<long> taskTypeList)
        {
            try
            {
                // Ids that are missing or marked deleted do not appear in the result. A repeated
                // ReferenceCodeId makes ToDictionary throw, which ends in the catch and returns
                // null.
                return _connection.Table<SM_SYS_ReferenceCodes>().Where(x => taskTypeList.Contains(x.ReferenceCodeId) && x.IsDeleted == false).ToList().Select((x) =>
                {
                    return new { ReferenceCodeId = x.ReferenceCodeId, Value = x.Value };
                }).ToDictionary(x => x.ReferenceCodeId, x => x.Value);
            }
            catch (Exception ex)
            {
            }
            return null;
        }
    }
}
