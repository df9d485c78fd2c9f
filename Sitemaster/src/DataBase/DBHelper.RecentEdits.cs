/*
 * These DBHelper members keep sync bookkeeping in the local SQLite database through the shared
 * _connection. They store recent-edit rows per project and inspection record, sync timestamps per
 * table and project, and factory site master rows. SaveRecentEditsByProject replaces a project's
 * recent edits with rows from the web, turning web inspection record ids into local ids through
 * SM_IR_InspectionRecords. SaveUpdateRecentEdits records a single local edit.
 * GetKeeperSyncDateTime hands back a placeholder dated DateTime.MinValue when nothing is stored,
 * so its callers never receive null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using SQLite;
using SQLiteNetExtensions.Extensions;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using System.IO.Compression;
using System.Net.Http;
using Newtonsoft.Json;
using Sitemaster.Interfaces;
using Microsoft.WindowsAzure.Storage.Blob;
using Sitemaster.Models.DBModels;
using Sitemaster.Constants;

using Microsoft.AppCenter.Analytics;
using Plugin.Connectivity;


namespace Sitemaster.DataBase
{
    public partial class DBHelper
    {
        #region Recent Edits

        /// <summary>
        /// Finds the rows with the same InspectionRecordId and ProjectId, inserts obj if there are
        /// none, and otherwise either replaces a group of differently named rows or overwrites one
        /// row in place. Any exception is swallowed and reported as false; true means the branch
        /// finished.
        /// </summary>
        public bool SaveUpdateRecentEdits(SM_SYS_RecentEdits obj)
        {
            try
            {
                List<SM_SYS_RecentEdits> listOfRecord = _connection.Table<SM_SYS_RecentEdits>().Where(x => x.InspectionRecordId == obj.InspectionRecordId && x.ProjectId == obj.ProjectId).ToList();

                if (listOfRecord == null || listOfRecord.Count() == 0)
                {
                    _connection.Insert(obj);
                }
                else
                {
                    // Upper-cases the stored name but compares it with obj.ScreenName as given.
                    List<SM_SYS_RecentEdits> duplicates = listOfRecord.Where(x => (x.ScreenName.ToUpper() != obj.ScreenName)).ToList();

                    // Example: with three stored rows, two of them named differently, both of
                    // those are deleted and obj is inserted, leaving the third row plus obj. With
                    // only one differing row, the else branch runs instead.
                    if (duplicates.Count() > 1)
                    {
                        foreach (SM_SYS_RecentEdits sm_SYS_RecentEdits in duplicates)
                        {
                            _connection.Delete(sm_SYS_RecentEdits);
                        }

                        _connection.Insert(obj);
                    }
                    else
                    {
                        // With zero or one differing row, the first stored row is renamed and
                        // re-dated in place, so the record keeps a single entry.
                        SM_SYS_RecentEdits sm_SYS_RecentEdits = listOfRecord.FirstOrDefault();
                        sm_SYS_RecentEdits.LastUpdate = obj.LastUpdate;
                        sm_SYS_RecentEdits.ScreenName = obj.ScreenName;

                        _connection.Update(sm_SYS_RecentEdits);
                    }

                }
                return true;

            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// The project is taken from the first web row, not from projId; all of that project's
        /// local rows are deleted and then rebuilt from objResult. An empty list leaves local rows
        /// untouched. It returns false only when the list is empty and projId has no stored rows.
        /// Other exceptions are rethrown.
        /// </summary>
        public bool SaveRecentEditsByProject(List<WebRecentEditsBO> objResult, long projId, IUpdateScreen updateScreen)
        {
            try
            {
                //Get all records of the project
                if (objResult.Count > 0)
                {
                    var projectId = objResult.FirstOrDefault().ProjectId;

                    List<SM_SYS_RecentEdits> existingRecords = _connection.Table<SM_SYS_RecentEdits>().Where(x => x.ProjectId == projectId).ToList();
                    //remove all the existing records
                    if (existingRecords != null && existingRecords.Count > 0)
                    {
                        foreach (SM_SYS_RecentEdits sm_SYS_RecentEdits in existingRecords)
                        {
                            _connection.Delete(sm_SYS_RecentEdits);
                        }
                    }

                    foreach (var row in objResult)
                    {
                        if (row.InspectionRecordId > 0)
                        {
                            // Rows whose web inspection record id has no local inspection record
                            // are skipped entirely.
                            var IR = _connection.Table<SM_IR_InspectionRecords>().Where(x => x.WebInspectionRecordsID == row.InspectionRecordId).FirstOrDefault();

                            if (IR != null)
                            {
                                // The project's old rows were already deleted, so this matches
                                // only rows added earlier in this loop. Web rows repeating the
                                // same record and screen name, compared case-insensitively,
                                // therefore merge into one row.
                                if (_connection.Table<SM_SYS_RecentEdits>().Where(x => x.InspectionRecordId == IR.InspectionRecordsID && x.ScreenName.ToUpper() == row.screenName.ToUpper()
                                && x.ProjectId == row.ProjectId).Count() == 0)
                                {
                                    SM_SYS_RecentEdits recentEdit = new SM_SYS_RecentEdits();
                                    recentEdit.InspectionRecordId = IR.InspectionRecordsID;
                                    recentEdit.ProjectId = row.ProjectId;
                                    recentEdit.ScreenName = row.screenName;
                                    DateTime testDate;
                                    // The date goes through text, so when UpdateDate has no value
                                    // its empty text fails to parse and CreateDate is used
                                    // instead.
                                    if (DateTime.TryParse(row.UpdateDate.ToString(), out testDate))
                                    {
                                        recentEdit.LastUpdate = testDate;
                                    }
                                    else
                                    {
                                        recentEdit.LastUpdate = row.CreateDate;
                                    }
                                    recentEdit.Sync = 1;
                                    _connection.Insert(recentEdit);
                                }

                                else
                                {
                                    // This is the row created by an earlier duplicate in the same
                                    // batch.
                                    var record = _connection.Table<SM_SYS_RecentEdits>().Where(x => x.InspectionRecordId == IR.InspectionRecordsID && x.ScreenName.ToUpper() == row.screenName.ToUpper()
                                && x.ProjectId == row.ProjectId).FirstOrDefault();

                                    DateTime testDate;
                                    if (DateTime.TryParse(row.UpdateDate.ToString(), out testDate))
                                    {
                                        // Only moves LastUpdate forward, so a merged row ends with
                                        // the latest date of its duplicates.
                                        if (record.LastUpdate < testDate)
                                            record.LastUpdate = testDate;
                                    }
                                    else
                                    {
                                        var createDate = row.CreateDate;
                                        if (record.LastUpdate < createDate)
                                            record.LastUpdate = createDate;
                                    }
                                    record.Sync = 1;
                                    _connection.Update(record);
                                }
                            }
                        }
                        else
                        {
                            // Rows without an inspection record are stored with InspectionRecordId
                            // 0, and they are inserted with no duplicate check.
                            SM_SYS_RecentEdits recentEdit = new SM_SYS_RecentEdits();
                            recentEdit.InspectionRecordId = 0;
                            recentEdit.ProjectId = row.ProjectId;
                            // The web screen name "Draft Core Docking Info" is stored locally as
                            // "Core Docking Info Live"; every other name is kept.
                            recentEdit.ScreenName = (row.screenName.Equals("Draft Core Docking Info")) ? "Core Docking Info Live" : row.screenName;
                            DateTime testDate;

                            if (DateTime.TryParse(row.UpdateDate.ToString(), out testDate))
                            {
                                // Only screens whose name contains "Media" are converted with
                                // ToUniversalTime. Values marked Local or Unspecified are shifted
                                // from local time, and Utc values stay as they are.
                                if (row.screenName.Contains("Media"))
                                {
                                    recentEdit.LastUpdate = testDate.ToUniversalTime();
                                    
                                }
                                else
                                {
                                    recentEdit.LastUpdate = row.UpdateDate.Value;
                                }
                            }
                            else
                            {
                                if (row.screenName.Contains("Media"))
                                {
                                    recentEdit.LastUpdate = row.CreateDate.ToUniversalTime();
                                }
                                else
                                {
                                    recentEdit.LastUpdate = row.CreateDate;
                                }
                            }
                            recentEdit.Sync = 1;
                            _connection.Insert(recentEdit);
                        }
                    }
                }
                else
                {
                    // An empty web list counts as an error only if the device also holds nothing
                    // for projId.
                    List<SM_SYS_RecentEdits> storedRecentEdits = _connection.Table<SM_SYS_RecentEdits>().Where(x => x.ProjectId == projId).ToList();
                    if (storedRecentEdits == null || storedRecentEdits.Count == 0)
                    {
                        // Logs the missing recent edits as an IncompleteSyncStatus.SyncError for
                        // this project before reporting failure.
                        TraceErrorLog(new Exception(string.Format(ResourceConstants.SYNC_ERROR_MESSAGE_DURING, ResourceConstants.RecentEdits)), projId, "SaveRecentEditsByProject", IncompleteSyncStatus.SyncError, null,"","");
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return true;
        }
        #endregion

        #region KeppSyncDateTime
        /// <summary>
        /// This is an upsert keyed on TableName and ProjectId. Copying the stored Id onto the
        /// caller's object makes Update overwrite that row rather than add one, and it also changes
        /// the object the caller passed in.
        /// </summary>
        public void SaveKeeperSyncDateTime(SM_Mob_SyncDateTimeKeeper syncDateTime)
        {
            //Look for the object. if exists, then update else create

            SM_Mob_SyncDateTimeKeeper obj = _connection.Table<SM_Mob_SyncDateTimeKeeper>().
                FirstOrDefault(x => x.TableName == syncDateTime.TableName && x.ProjectId == syncDateTime.ProjectId);
            if (obj != null)
            {
                syncDateTime.Id = obj.Id;

                _connection.Update(syncDateTime);
            }
            else
            {
                _connection.Insert(syncDateTime);
            }
        }

        /// <summary>
        /// Returns the stored keeper for the table and project, or an unsaved default.
        /// </summary>
        public SM_Mob_SyncDateTimeKeeper GetKeeperSyncDateTime(long? projectId, string TableName)
        {
            SM_Mob_SyncDateTimeKeeper defaultKeeper = new SM_Mob_SyncDateTimeKeeper();
            SM_Mob_SyncDateTimeKeeper obj = null;
            if (!projectId.HasValue)
            {
                // Without a project id, only the table name is matched, so the first row for that
                // table is returned whatever its project.
                obj = _connection.Table<SM_Mob_SyncDateTimeKeeper>().Where(x => x.TableName == TableName).FirstOrDefault();
            }
            else
            {
                obj = _connection.Table<SM_Mob_SyncDateTimeKeeper>().Where(x => x.TableName == TableName && x.ProjectId == projectId).FirstOrDefault();
            }
            if (obj != null)
            {
                return obj;
            }

            // The default is not written to the database. Its MinValue timestamp is earlier than
            // any real sync time.
            defaultKeeper.ProjectId = projectId;
            defaultKeeper.TableName = TableName;
            defaultKeeper.LastSyncDateTime = DateTime.MinValue;
            return defaultKeeper;

        }

        public List<SM_Mob_SyncDateTimeKeeper> GetAllKeeperSyncDateTime()
        {
            var data = _connection.Table<SM_Mob_SyncDateTimeKeeper>().ToList();
            if (data != null)
            {
                return data;
            }

            return null;
        }

        /// <summary>
        /// Inserts everything only when the table is empty. Otherwise UpdateAll writes by primary
        /// key, so entries not already stored are not added.
        /// </summary>
        public void SaveAllKeeperSyncDateTime(List<SM_Mob_SyncDateTimeKeeper> keeper)
        {
            if (_connection.Table<SM_Mob_SyncDateTimeKeeper>().Count() == 0)
            {
                _connection.InsertAll(keeper);
            }
            else
            {
                _connection.UpdateAll(keeper);

            }
        }
        #endregion

        //Use this function to check whether mobile user has downloaded MD_Product 
        public bool CheckMDProduct()
        {
            // Both product tables must hold at least one row for the result to be true.
            int countOfMDProduct = _connection.Table<SM_MD_Products>().Count();
            int countOfMdProductThinnerMap = _connection.Table<SM_MD_ProductThinner>().Count();

            if (countOfMDProduct > 0 && countOfMdProductThinnerMap > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Upserts sites by SiteId against a snapshot read once, and Update writes by the object's
        /// primary key. An exception ends the loop silently, and rows handled before it stay
        /// written.
        /// </summary>
        internal void SaveFactorySiteMasterData(List<SM_FactorySitesMaster> allFactorySiteMasterData)
        {
            try
            {
                var existingSites = _connection.Table<SM_FactorySitesMaster>().ToList();
                foreach (var obj in allFactorySiteMasterData)
                {
                    // The snapshot is not refreshed, so two input rows sharing a SiteId that is
                    // not yet stored are both inserted.
                    if (existingSites.Where(z => z.SiteId == obj.SiteId).Count() == 0)
                    {
                        _connection.Insert(obj);
                    }else
                    {
                        _connection.Update(obj);
                    }
                }
            }
            catch (Exception ex)
            {
                
            }
        }
    }
}
