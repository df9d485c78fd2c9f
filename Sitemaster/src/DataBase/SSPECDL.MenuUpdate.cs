/*
 * Reconciles one project's stored site spec menu rows against an incoming list, matched by
 * SiteSpecId; incoming rows with no stored match are not inserted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sitemaster.Models;
using AutoMapper;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Constants;
using SQLite;
using static Sitemaster.Models.SM_SS_SiteSpecMenu;

namespace Sitemaster.DataBase
{
    /// <summary>
    /// Handles the database operations related to Spec Details.
    /// </summary>
    public partial class SSPECDL : DBHelper
    {

      

      

        public void UpdateSiteSpecMenu(List<SM_SS_SiteSpecMenu> resultSiteSpecMenu, long sProjectId)
        {
            try
            {
                var ists = _connection.Table<SM_SS_SiteSpecMenu>().Where(x => x.ProjectId == sProjectId).ToList();
                foreach (var data in ists)
                {
                    // If the incoming list repeats a SiteSpecId, only its first entry is used.
                    var exists = resultSiteSpecMenu.Where(x => x.SiteSpecId == data.SiteSpecId).FirstOrDefault();
                    if (exists != null)
                    {
                        // Only IsDeleted is copied from the incoming row, so other stored fields
                        // stay as they are.
                        data.IsDeleted = exists.IsDeleted;
                        _connection.Update(data);
                    }
                    else
                    {
                        // Example: stored ids 1 and 2 with incoming id 2 only, so row 1 is
                        // deleted.
                        _connection.Delete(data);
                    }
                }
            }
            catch (Exception ex)
            {
                // The failure is logged against the project as a sync error, then rethrown to
                // callers as a new exception carrying the sync error message.
                TraceErrorLog(ex, sProjectId, "UpdateSiteSpecMenu", IncompleteSyncStatus.SyncError, null, "", "");
                throw new Exception(string.Format(ResourceConstants.SYNC_ERROR_MESSAGE_DURING, "Sitespec"));
            }
        }
    }

}
