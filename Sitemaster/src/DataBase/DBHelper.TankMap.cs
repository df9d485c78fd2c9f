/*
 * Mirrors an incoming list of HLV tank map rows into the local SQLite table for one project: each
 * row is inserted or updated by tank ID, then local rows for that project missing from the list
 * are deleted. Any failure is logged as a sync error and rethrown as a generic message.
 */
using AutoMapper;
using Plugin.Connectivity;
using Sitemaster.Constants;
using Sitemaster.Models;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Sitemaster.DataBase
{
    public partial class DBHelper
    {
        internal void SaveHLVTankMap(List<SM_IR_TankMapHLV> resultTank, long projectID)
        {
            try
            {
                foreach (var obj in resultTank)
                {
                    var matchTankMap = _connection.Table<SM_IR_TankMapHLV>().Where(x => x.ProjectID == projectID && x.TankId == obj.TankId).FirstOrDefault();
                    if (matchTankMap == null)
                        _connection.Insert(obj);
                    else
                    {
                        // Reuses the stored row's Id so Update overwrites that local row.
                        obj.Id = matchTankMap.Id;
                        _connection.Update(obj);
                    }
                }
                var localIds = _connection.Table<SM_IR_TankMapHLV>().Where(x => x.ProjectID == projectID).Select(x => x.TankId).ToList();
                // Only incoming rows whose ProjectID equals projectID count as kept.
                var incomingIds = resultTank.Where(x => x.ProjectID == projectID).Select(x => x.TankId).ToList();
                // Example: local tank IDs {1,2,3} and incoming {2,3} give {1}, which is deleted.
                var oldIds = localIds.Except(incomingIds).ToList();
                List<SM_IR_TankMapHLV> matchList = _connection.Table<SM_IR_TankMapHLV>().Where(x => x.ProjectID == projectID && oldIds.Contains(x.TankId)).ToList();
                if (matchList != null && matchList.Count > 0)
                {
                    foreach (var dlt in matchList)
                    {
                        _connection.Delete(dlt);
                    }
                }
            }
            catch (Exception ex)
            {
                TraceErrorLog(ex, projectID, "", IncompleteSyncStatus.SyncError);
                // The caller sees only the formatted message; the original exception goes to the
                // trace log.
                throw new Exception(string.Format(ResourceConstants.SYNC_ERROR_MESSAGE_DURING, "Sitespec"));
            }
        }
    }
}
