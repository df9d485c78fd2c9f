/*
 * Reads system positions for a project and saves lists of site-spec coating-system records into
 * the local database by matching on Id. Each list save reads the whole target table into memory
 * once, then inserts each incoming record whose Id is absent from that snapshot and updates the
 * rest. On failure, the list saves log the exception with the project id and throw a generic sync
 * error, while the single-record save returns false instead. Saving site specs also sets the
 * resync flag on the matching site-spec menu row for each spec not marked deleted.
 */
using Plugin.DeviceInfo;
using Sitemaster.Constants;
using Sitemaster.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Sitemaster.DataBase
{
    public partial class SSPECDL : DBHelper
    {
        /// <summary>
        /// Returns every stored system position for the project; an unknown project gives an empty
        /// list, not null.
        /// </summary>
        public List<SM_SS_SystemPositions> GetProjectSystemPositionsDetails(long projectId)
        {
            return _connection.Table<SM_SS_SystemPositions>().Where(x => x.ProjectId == projectId).ToList();
        }
        /// <summary>
        /// Narrows the project's positions to one positional group; both conditions must match.
        /// </summary>
        public List<SM_SS_SystemPositions> GetProjectSystemPositionsDetails(long projectId, long Positionalgroupid)
        {
            return _connection.Table<SM_SS_SystemPositions>().Where(x => x.ProjectId == projectId && x.PositionalGroup == Positionalgroupid).ToList();
        }
        public void SaveSiteSpecMainCoatingSystemDetails(List<SM_SS_MainCoatingSystems> resultSiteSpecMenu, long ProjectId)
        {
            try
            {
                // Loads the full table once, so the loop below checks for existing rows in memory
                // rather than querying per record; the snapshot is not filtered by project.
                var SiteSpecMainsCoatingSystems = _connection.Table<SM_SS_MainCoatingSystems>().ToList();
                foreach (var SiteSpecMainCoatingSystem in resultSiteSpecMenu)

                {
                    // Worked case: incoming Ids 5 and 9 with only 5 stored gives an update for 5
                    // and an insert for 9.
                    if (SiteSpecMainsCoatingSystems.Where(z => z.Id == SiteSpecMainCoatingSystem.Id).ToList().Count() == 0)
                    {
                        _connection.Insert(SiteSpecMainCoatingSystem);
                    }
                    else
                    {
                        _connection.Update(SiteSpecMainCoatingSystem);
                    }
                }
            }
            catch (Exception ex)
            {
                // The original exception goes to the error log with this method's name; callers
                // receive only the formatted sync message below, without the inner exception.
                TraceErrorLog(ex, ProjectId, "SaveSiteSpecMainCoatingSystemDetails");
                throw new Exception(string.Format(ResourceConstants.SYNC_ERROR_MESSAGE_DURING, "Sitespec"));
            }
        }

        public void SaveSiteSpecMainSystemCoatsDetails(List<SM_SS_MainSystemCoats> resultSiteSpecMenu, long ProjectId)
        {
            try

            {
                // Same read-then-match pattern as the main coating systems: one table snapshot,
                // then insert or update per incoming record by Id.
                var SiteSpecMainSystemCoats = _connection.Table<SM_SS_MainSystemCoats>().ToList();
                foreach (var SiteSpecMainSystemCoat in resultSiteSpecMenu)

                {
                    if (SiteSpecMainSystemCoats.Where(z => z.Id == SiteSpecMainSystemCoat.Id).ToList().Count() == 0)
                    {
                        _connection.Insert(SiteSpecMainSystemCoat);
                    }
                    else
                    {
                        _connection.Update(SiteSpecMainSystemCoat);
                    }
                }

            }
            catch (Exception ex)
            {
                TraceErrorLog(ex, ProjectId, "SaveSiteSpecMainSystemCoatsDetails");
                throw new Exception(string.Format(ResourceConstants.SYNC_ERROR_MESSAGE_DURING, "Sitespec"));
            }
        }

        /// <summary>
        /// Saves minor system coats with the same insert-or-update-by-Id approach and the same sync
        /// error on failure.
        /// </summary>
        public void SaveSiteSpecMinorSystemCoatsDetails(List<SM_SS_MinorSystemCoats> resultSiteSpecMenu, long ProjectId)
        {
            try
            {
                var SiteSpecMinorSystemCoats = _connection.Table<SM_SS_MinorSystemCoats>().ToList();
                foreach (var SiteSpecMinorSystemCoat in resultSiteSpecMenu)

                {
                    if (SiteSpecMinorSystemCoats.Where(z => z.Id == SiteSpecMinorSystemCoat.Id).ToList().Count() == 0)
                    {
                        _connection.Insert(SiteSpecMinorSystemCoat);
                    }
                    else
                    {
                        _connection.Update(SiteSpecMinorSystemCoat);
                    }
                }

            }
            catch (Exception ex)
            {
                TraceErrorLog(ex, ProjectId, "SaveSiteSpecMinorSystemCoatsDetails");
                throw new Exception(string.Format(ResourceConstants.SYNC_ERROR_MESSAGE_DURING, "Sitespec"));
            }
        }

        /// <summary>
        /// Saves minor systems; a record is inserted only when no stored row shares its Id,
        /// otherwise the stored row is overwritten.
        /// </summary>
        public void SaveSiteSpecMinorSystemDetails(List<SM_SS_MinorSystems> resultSiteSpecMenu, long ProjectId)
        {
            try

            {
                var SiteSpecMinorSystems = _connection.Table<SM_SS_MinorSystems>().ToList();
                foreach (var SiteSpecMinorSystem in resultSiteSpecMenu)

                {
                    if (SiteSpecMinorSystems.Where(z => z.Id == SiteSpecMinorSystem.Id).ToList().Count() == 0)
                    {
                        _connection.Insert(SiteSpecMinorSystem);
                    }
                    else
                    {
                        _connection.Update(SiteSpecMinorSystem);
                    }
                }

            }
            catch (Exception ex)
            {
                TraceErrorLog(ex, ProjectId, "SaveSiteSpecMinorSystemDetails");
                throw new Exception(string.Format(ResourceConstants.SYNC_ERROR_MESSAGE_DURING, "Sitespec"));
            }
        }

        /// <summary>
        /// Saves quality verification records using the same Id match against a one-time table
        /// snapshot.
        /// </summary>
        public void SaveSiteSpecQualityVerificationDetails(List<SM_SS_QualityVerification> resultSiteSpecMenu, long ProjectId)
        {
            try

            {
                var SiteSpecQualityVerifications = _connection.Table<SM_SS_QualityVerification>().ToList();
                foreach (var SiteSpecQualityVerification in resultSiteSpecMenu)

                {
                    if (SiteSpecQualityVerifications.Where(z => z.Id == SiteSpecQualityVerification.Id).ToList().Count() == 0)
                    {
                        _connection.Insert(SiteSpecQualityVerification);
                    }
                    else
                    {
                        _connection.Update(SiteSpecQualityVerification);
                    }
                }

            }
            catch (Exception ex)
            {
                TraceErrorLog(ex, ProjectId, "SaveSiteSpecQualityVerificationDetails");
                throw new Exception(string.Format(ResourceConstants.SYNC_ERROR_MESSAGE_DURING, "Sitespec"));
            }
        }

        /// <summary>
        /// Saves recoat time records; failures are logged under this method's name before the
        /// generic sync error is raised.
        /// </summary>
        public void SaveSiteSpecRecoatTimesDetails(List<SM_SS_RecoatTimes> resultSiteSpecMenu, long ProjectId)
        {
            try

            {
                var SiteSpecRecoatTimes = _connection.Table<SM_SS_RecoatTimes>().ToList();
                foreach (var SiteSpecRecoatTime in resultSiteSpecMenu)

                {
                    if (SiteSpecRecoatTimes.Where(z => z.Id == SiteSpecRecoatTime.Id).ToList().Count() == 0)
                    {
                        _connection.Insert(SiteSpecRecoatTime);
                    }
                    else
                    {
                        _connection.Update(SiteSpecRecoatTime);
                    }
                }

            }
            catch (Exception ex)
            {
                TraceErrorLog(ex, ProjectId, "SaveSiteSpecRecoatTimesDetails");
                throw new Exception(string.Format(ResourceConstants.SYNC_ERROR_MESSAGE_DURING, "Sitespec"));
            }
        }

        /// <summary>
        /// Saves site specs by Id like the other list saves, and also raises the resync flag on
        /// each spec's menu row afterwards.
        /// </summary>
        public void SaveSiteSpecDetails(List<SM_SS_SiteSpec> resultSiteSpecMenu, long ProjectId)
        {
            try
            {
                var SiteSpecSpecs = _connection.Table<SM_SS_SiteSpec>().ToList();
                foreach (var SiteSpecSpec in resultSiteSpecMenu)
                {
                    var dbsitespec = SiteSpecSpecs.Where(z => z.Id == SiteSpecSpec.Id).ToList();
                    if (dbsitespec.Count() == 0)
                    {
                        _connection.Insert(SiteSpecSpec);
                    }
                    else
                    {
                        SiteSpecSpec.Id = dbsitespec.FirstOrDefault().Id;
                        _connection.Update(SiteSpecSpec);
                    }

                    // Deleted specs are still inserted or updated, but their menu row is left
                    // untouched, so only live specs are flagged for resync.
                    if (!SiteSpecSpec.IsDeleted)
                    {
                        // Runs after the insert or update, so the menu row is flagged only once
                        // the spec row itself has been written.
                        SetResyncStatus(SiteSpecSpec.Id, true);
                    }
                }
            }
            catch (Exception ex)
            {
                TraceErrorLog(ex, ProjectId, "SaveSiteSpecDetails");
                throw new Exception(string.Format(ResourceConstants.SYNC_ERROR_MESSAGE_DURING, "Sitespec"));
            }
        }

        /// <summary>
        /// Static, so it can be called without an instance; with the default argument it clears the
        /// flag rather than setting it.
        /// </summary>
        public static void SetResyncStatus(long Sitespecid, bool ResyncStatus = false)
        {
            // Only the first menu row with this site-spec id is changed; if none exists, nothing
            // is written and no error is raised.
            var SiteSpecMenus = _connection.Table<SM_SS_SiteSpecMenu>().Where(x => x.SiteSpecId == Sitespecid).FirstOrDefault();
            if (SiteSpecMenus != null)
            {
                SiteSpecMenus.ReSyncFile = ResyncStatus;
                _connection.Update(SiteSpecMenus);
            }
        }

        /// <summary>
        /// Saves one site spec and reports success as a bool instead of throwing, so the caller
        /// decides how to handle a failure.
        /// </summary>
        public bool SaveSiteSpecDataDetails(SM_SS_SiteSpec resultSiteSpecMenu)
        {
            try
            {
                // Queries the database directly for the Id instead of loading the table, since
                // only one record is checked.
                var dbSiteSpec = _connection.Table<SM_SS_SiteSpec>().Where(x => x.Id == resultSiteSpecMenu.Id).FirstOrDefault();
                if (dbSiteSpec == null)
                {
                    _connection.Insert(resultSiteSpecMenu);
                }
                else
                {
                    _connection.Update(resultSiteSpecMenu);
                }
                return true;
            }
            catch (Exception ex)
            {
                // Logs with the OtherError incomplete-sync status, then returns false so the
                // caller sees the failure.
                TraceErrorLog(ex, resultSiteSpecMenu.ProjectId, "SaveSiteSpecDataDetails", IncompleteSyncStatus.OtherError);
                return false;
            }
        }

        /// <summary>
        /// Takes no project id parameter; the project is read from the records themselves.
        /// </summary>
        public void SaveSiteSpecMainDetails(List<SM_SS_SiteSpecMain> resultSiteSpecMenu)
        {
            try
            {
                var SiteSpecMains = _connection.Table<SM_SS_SiteSpecMain>().ToList();
                foreach (SM_SS_SiteSpecMain SiteSpecMain in resultSiteSpecMenu)
                {
                    // Matches on both ProjectId and Id, so a stored row with the same Id under
                    // another project does not count as existing.
                    if (SiteSpecMains.Where(z => z.ProjectId == SiteSpecMain.ProjectId && z.Id == SiteSpecMain.Id).ToList().Count() == 0)
                    {
                        _connection.Insert(SiteSpecMain);
                    }
                    else
                    {
                        _connection.Update(SiteSpecMain);
                    }
                }
            }
            catch (Exception ex)
            {
                // Uses the first incoming record's ProjectId for the log entry, as the method has
                // no project argument.
                TraceErrorLog(ex, resultSiteSpecMenu.FirstOrDefault().ProjectId, "SaveSiteSpecMainDetails");
                throw new Exception(string.Format(ResourceConstants.SYNC_ERROR_MESSAGE_DURING, "Sitespec"));
            }
        }
    }
}
