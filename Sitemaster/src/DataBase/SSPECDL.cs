/*
 * Keeps site-spec data in the local database through the inherited _connection, reading and
 * writing one table type per call. SaveSiteSpecMenu merges a downloaded list of menu rows into the
 * stored rows of a project, keeping any PDF bytes already held, and flags each non-deleted spec
 * for resync through SetResyncStatus. GetSiteSpecMenuDetails returns the active menu rows in
 * CurrentNumber order, marking those whose spec was issued on the device. UpdateSiteSpecMenuData
 * clears that issued flag on the specs behind a project's menu rows. The other getters each return
 * rows of one table, filtered by spec id or project id.
 */
using Sitemaster.Models;
using System.Collections.Generic;
using System.Linq;
using System;
using Sitemaster.Constants;
using Newtonsoft.Json;

namespace Sitemaster.DataBase
{
    public partial class SSPECDL : DBHelper
    {
        public SSPECDL()
        {
        }


        /// <summary>
        /// The stored rows are filtered by the first item's ProjectId; the ProjectId parameter is
        /// used only for the error log. An empty list makes that first-item lookup throw, which
        /// ends in the catch and surfaces as a sync error.
        /// </summary>
        public void SaveSiteSpecMenu(List<SM_SS_SiteSpecMenu> resultSiteSpecMenu, long ProjectId)
        {
            try
            {
                var projectId = resultSiteSpecMenu.FirstOrDefault().ProjectId;
                var siteSpecMenuIds = resultSiteSpecMenu.Select(x => x.SiteSpecId).ToList();

                // Loads the project's stored rows once, so each incoming item is matched in memory
                // rather than by a query per item.
                var existingSiteSpecMenuData = _connection.Table<SM_SS_SiteSpecMenu>().Where(x => x.ProjectId == projectId).ToList();

                foreach (var item in resultSiteSpecMenu)
                {
                    var existingData = existingSiteSpecMenuData.Where(z => z.SiteSpecId == item.SiteSpecId).FirstOrDefault();
                    if (existingData == null)
                    {
                        _connection.Insert(item);
                            
                    }
                    else
                    {
                        // Stored PDF bytes, when present, replace whatever the incoming row
                        // carries, so a PDF already held survives the update.
                        if(existingData.SiteSpecPdfByteContent !=null)
                        {
                            item.SiteSpecPdfByteContent = existingData.SiteSpecPdfByteContent;
                        }
                        if(existingData.JotSpecPdfByteContent !=null)
                        {
                            item.JotSpecPdfByteContent = existingData.JotSpecPdfByteContent;
                        }
                        _connection.Update(item);
                    }
                    // Deleted rows are still saved but are not queued for resync.
                    if (!item.IsDeleted)
                    { SetResyncStatus(item.SiteSpecId, true); }
                }
            }
            catch (Exception exception)
            {
                // The original exception is logged here and then replaced by a generic message, so
                // callers see only which sync step failed.
                DBHelper.TraceErrorLog(exception, ProjectId, "SaveSiteSpecMenu", IncompleteSyncStatus.SyncError);
                throw new Exception(string.Format(ResourceConstants.SYNC_ERROR_MESSAGE_DURING, "Sitespec"));
            }

        }

        /// <summary>
        /// Runs one extra query per menu row. IssuedByMobile is only ever set to true on the
        /// returned objects and is not written back to the database.
        /// </summary>
        public List<SM_SS_SiteSpecMenu> GetSiteSpecMenuDetails(long id)
        {
            var result = _connection.Table<SM_SS_SiteSpecMenu>().Where((x) => x.ProjectId == id && x.IsDeleted == false).OrderBy(x => x.CurrentNumber).ToList();
            foreach (var data in result)
            {
                var res = _connection.Table<SM_SS_SiteSpec>().Where((x) => x.Id == data.SiteSpecId && x.IssuedByMobile == true).FirstOrDefault();
                if (res != null)
                {
                    data.IssuedByMobile = true;
                }

            }

            return result;
        }
        /// <summary>
        /// Unlike GetSiteSpecMenuDetails, this includes rows marked deleted and leaves
        /// IssuedByMobile as stored.
        /// </summary>
        public List<SM_SS_SiteSpecMenu> GetSiteSpecMenuData(long projectId)
        {
            var result = _connection.Table<SM_SS_SiteSpecMenu>()
                                 .Where((x) => x.ProjectId == projectId)
                                 .OrderBy(x => x.CurrentNumber).ToList();
            return result;
        }
        /// <summary>
        /// Walks every menu row of the project, deleted ones included, and writes IssuedByMobile =
        /// false to each matching spec. Menu rows with no matching spec are skipped.
        /// </summary>
        public void UpdateSiteSpecMenuData(long projectId)
        {
            var siteSpecData = GetSiteSpecMenuData(projectId);
            foreach (var data in siteSpecData)
            {
                var result = _connection.Table<SM_SS_SiteSpec>().Where((x) => x.Id == data.SiteSpecId).FirstOrDefault();
                if (result != null)
                {
                    result.IssuedByMobile = false;
                    _connection.Update(result);
                }

            }

        }

        /// <summary>
        /// Each child-table getter returns an empty list when the spec has no rows.
        /// </summary>
        public List<SM_SS_MainCoatingSystems> GetSiteSpecMainCoatingSystemDetails(long siteSpecId)
        {
            var result = _connection.Table<SM_SS_MainCoatingSystems>().Where((x) => x.SiteSpecId == siteSpecId).ToList();
            return result;
        }

        public List<SM_SS_MainSystemCoats> GetSiteSpecMainSystemCoatsDetails(long siteSpecId)
        {
            var result = _connection.Table<SM_SS_MainSystemCoats>().Where((x) => x.SiteSpecId == siteSpecId).ToList();
            return result;
        }

        public List<SM_SS_MinorSystemCoats> GetSiteSpecMinorSystemCoatsDetails(long siteSpecId)
        {
            var result = _connection.Table<SM_SS_MinorSystemCoats>().Where((x) => x.SiteSpecId == siteSpecId).ToList();
            return result;
        }

        public List<SM_SS_MinorSystems> GetSiteSpecMinorSystemsDetails(long siteSpecId)
        {
            var result = _connection.Table<SM_SS_MinorSystems>().Where((x) => x.SiteSpecId == siteSpecId).ToList();
            return result;
        }

        public List<SM_SS_QualityVerification> GetSiteSpecQualityVerificationDetails(long siteSpecId)
        {
            var result = _connection.Table<SM_SS_QualityVerification>().Where((x) => x.SiteSpecId == siteSpecId).ToList();
            return result;
        }

        public List<SM_SS_RecoatTimes> GetSiteSpecRecoatTimesDetails(long siteSpecId)
        {
            var result = _connection.Table<SM_SS_RecoatTimes>().Where((x) => x.SiteSpecId == siteSpecId).ToList();
            return result;
        }

        public List<SM_SS_SiteSpec> GetSiteSpecDetails(long siteSpecId)
        {
            var result = _connection.Table<SM_SS_SiteSpec>().Where((x) => x.Id == siteSpecId).ToList();
            return result;
        }

        /// <summary>
        /// Returns the single spec with this Id, or null when there is none; GetSiteSpecDetails
        /// returns the same match as a list.
        /// </summary>
        public SM_SS_SiteSpec GetSiteSpecDataDetails(long siteSpecId)
        {
            var result = _connection.Table<SM_SS_SiteSpec>().Where((x) => x.Id == siteSpecId).FirstOrDefault();
            return result;
        }

        /// <summary>
        /// Matches on the menu row's SiteSpecId, not on its own key, and returns the first such row
        /// or null.
        /// </summary>
        public SM_SS_SiteSpecMenu GetSiteSpecMainDataDetails(long siteSpecId)
        {
            var result = _connection.Table<SM_SS_SiteSpecMenu>().Where((x) => x.SiteSpecId == siteSpecId).FirstOrDefault();
            return result;
        }

        public List<SM_SS_SiteSpecMain> GetSiteSpecMainDetails(long projectId)
        {
            var result = _connection.Table<SM_SS_SiteSpecMain>().Where((x) => x.ProjectId == projectId).ToList();
            return result;
        }
        public List<SM_SS_SurfacePrepSteps> GetSiteSpecSurfacePreparationDetails(long siteSpecId)
        {
            var result = _connection.Table<SM_SS_SurfacePrepSteps>().Where((x) => x.SiteSpecId == siteSpecId).ToList();
            return result;
        }

        public List<SM_SS_SystemPositions> GetSiteSpecSystemPositionsDetails(long siteSpecId)
        {
            var result = _connection.Table<SM_SS_SystemPositions>().Where((x) => x.SiteSpecId == siteSpecId).ToList();
            return result;
        }
    }
}
