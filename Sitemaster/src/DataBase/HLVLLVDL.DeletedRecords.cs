/*
 * Collects the web inspection record ids of a project's deleted inspection records, keeping only
 * those linked to live system positions on the project's latest site specs whose positional group
 * is the "SPGHU" reference code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SQLite;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;

namespace Sitemaster.DataBase
{
    public partial class HLVLLVDL: DBHelper
    {
        public List<long> FetchDeletedWebInspectionRecords(long projectId)
        {
            var projectid = projectId;
            IRCommonDL irCommonDL = new IRCommonDL();
            // Only system positions on these site spec ids are considered.
            var latestSiteSpecId = irCommonDL.GetLatestSiteSpecIdsByProjectId(projectid); ;
            var systemPositions = _connection.Table<SM_SS_SystemPositions>().Where(x => latestSiteSpecId.Contains(x.SiteSpecId) && x.IsDeleted==false).ToList();
            var referenceCode = _connection.Table<SM_SYS_ReferenceCodes>().Where(y => y.ReferenceCode == "SPGHU" && y.IsDeleted == false).ToList();
            // Only records with Sync 0 or 2 and a non-zero web id pass.
            var records = _connection.Table<SM_IR_InspectionRecords>().Where(z => z.IsDeleted == true && z.ProjectId == projectid && !(z.WebInspectionRecordsID == 0) 
            && (z.Sync==0||z.Sync==2)).ToList();
            // Inner joins run in memory and are not de-duplicated, so an id repeats once for each
            // matching position and reference-code pair.
            var webrecords = (from sysPos in systemPositions
                              join sysref in referenceCode on sysPos.PositionalGroup
                             equals sysref.ReferenceCodeId
                              join irDetails in records on sysPos.IrSysPosId equals irDetails.SSISystemPositionId
                              where sysPos.Position.HasValue && irDetails.HullMapId.HasValue
                              select irDetails.WebInspectionRecordsID).ToList();
            return webrecords;
        }
    }
}
