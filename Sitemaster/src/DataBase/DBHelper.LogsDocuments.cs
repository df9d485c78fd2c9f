/*
 * Writes error and sync-timing logs to the local SQLite database through the shared static
 * _connection, and saves project documents, PDP master and position records and media library
 * records received during sync. TraceErrorLog adds a row to SM_Mobile_ErrorLogs. For a data
 * conflict it instead reuses the project's open conflict row, then hangs conflict records and a
 * module name off that row's Error_Id. Each save method loads the existing rows, inserts unmatched
 * items, updates matched ones and then deletes rows flagged IsDeleted. Save failures go to
 * TraceErrorLog, and both logging methods swallow their own exceptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SQLite;
using Sitemaster.Models;
using Sitemaster.Models.DBModels;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Utility;
using Microsoft.AppCenter.Analytics;

using System.Net.Http.Headers;
using System.Net.Http;

namespace Sitemaster.DataBase
{
    public partial class DBHelper
    {
        /// <summary>
        /// THis method is used to log Exceptions
        /// </summary>
        /// <param name="ex"></param>
        public static void TraceErrorLog(Exception ex, long projectId = 0, string APIName = "", IncompleteSyncStatus status = IncompleteSyncStatus.OtherError, List<long> IrIds = null,string ModuleName="",string DeletedIRName="")
        {
            // Properties of error:1.project id,2.The exception message,3.stacktrace
            try
            {
                // A caller that passes no project id gets DataFlowClass.ProjectId when that is
                // non-zero; otherwise the log is stored under project 0.
                if (projectId == 0)
                {
                    if (DataFlowClass.ProjectId != 0)
                    {
                        projectId = DataFlowClass.ProjectId;
                    }
                }
                try
                {
                    // add exception to error table
                    SM_Mobile_ErrorLogs errorLog = null;
                    var ErrorId = 0L;
                    // Only one open conflict row is kept per project. If a non-deleted
                    // DataConflict row exists, its Error_Id is reused, no new error row is written
                    // and ex is not recorded.
                    if (status == IncompleteSyncStatus.DataConflict)
                    {
                        errorLog = _connection.Table<SM_Mobile_ErrorLogs>().Where(x => x.ProjectId == projectId && x.status == IncompleteSyncStatus.DataConflict && x.IsDeleted != true).FirstOrDefault();
                        if (errorLog != null)
                            ErrorId = errorLog.Error_Id;
                    }
                    if (errorLog == null)
                    {
                    SM_Mobile_ErrorLogs iObjErrorLogs = new SM_Mobile_ErrorLogs();
                    if (ex != null)
                    {
                            Exception DbException;
                            // With an inner exception, the message, stack trace and inner text are
                            // taken from whatever GetInnerException returns for it; otherwise they
                            // come from ex itself.
                            if (ex.InnerException != null)
                            {
                        DbException = GetDBHelper().GetInnerException(ex.InnerException);
                            }
                            else
                            {
                               DbException = ex;
                            }
                        iObjErrorLogs.Error_Message = DbException.Message;
                        iObjErrorLogs.StackTrace = DbException.StackTrace;
                        iObjErrorLogs.InnerException = DbException.InnerException != null ? DbException.InnerException.ToString() : null;
                            // Both sides are upper-cased so the match ignores case. The new status
                            // is what gets stored, and because it is no longer SyncError, no
                            // ErrorRefId is assigned further down.
                            if (status == IncompleteSyncStatus.SyncError && DbException.Message.ToUpper().Contains("Software caused connection abort".ToUpper()))
                            {
                                status = IncompleteSyncStatus.NetworkError;
                            }
                        }
                    else
                    {
                        // A null exception still produces a row. The empty string keeps the Length
                        // check on Error_Message from throwing.
                        iObjErrorLogs.Error_Message = string.Empty;
                        iObjErrorLogs.StackTrace = string.Empty;
                        iObjErrorLogs.InnerException = null;
                    }
                    iObjErrorLogs.TimeStamp = DateTime.Now;
                    // The first user row found supplies the UserId; with no user rows it is stored
                    // as 0.
                    SM_Mob_UserDetails Usr = _connection.Table<SM_Mob_UserDetails>().FirstOrDefault();
                    if (Usr != null)
                    {
                        iObjErrorLogs.UserId = Usr.EmployeeId;
                    }
                    else
                    {
                        iObjErrorLogs.UserId = 0;
                    }
                    iObjErrorLogs.ApiName = APIName;
                    iObjErrorLogs.ProjectId = projectId;
                    iObjErrorLogs.IsActive = true;
                    iObjErrorLogs.status = status;
                    // Messages longer than 1000 characters are cut to their first 999, so a
                    // 1500-character message becomes 999 characters, while one of exactly 1000 is
                    // kept whole.
                    iObjErrorLogs.Error_Message = iObjErrorLogs.Error_Message.Length > 1000 ? iObjErrorLogs.Error_Message.Substring(0, 999) : iObjErrorLogs.Error_Message;
                    if (status == IncompleteSyncStatus.SyncError)
                    {
                        Random random = new Random();
                        // Random.Next gives a non-negative int, stored as the reference number for
                        // sync errors only.
                        iObjErrorLogs.ErrorRefId = random.Next();
                    }
                    _connection.Insert(iObjErrorLogs);
                        // last_insert_rowid returns the rowid of the row just inserted on this
                        // connection; it becomes the Error_Id that the conflict child rows point
                        // to.
                        ErrorId = _connection.ExecuteScalar<long>("SELECT last_insert_rowid()");
                    }
                    if (status == IncompleteSyncStatus.DataConflict)
                    {
                        // One SM_Mob_ConflictRecords row is written per IR id, each with the same
                        // ErrorId and DeletedIRName. A repeated id gives a repeated row.
                        if (IrIds != null && IrIds.Count() > 0)
                        {
                            foreach (var Ir in IrIds)
                            {
                                SM_Mob_ConflictRecords iObjConflictRecords = new SM_Mob_ConflictRecords();
                                iObjConflictRecords.Error_Id = ErrorId;
                                iObjConflictRecords.WebInspectionRecordId = Ir;
                                iObjConflictRecords.DeletedIRName = DeletedIRName;
                                _connection.Insert(iObjConflictRecords);
                            }
                        }
                        // A module row is added only when ModuleName has non-whitespace text, so a
                        // conflict can have records, a module, both or neither.
                        if (!string.IsNullOrWhiteSpace(ModuleName))
                        {
                            SM_Mob_ConflictModules IobjConflictModules = new SM_Mob_ConflictModules();
                            IobjConflictModules.Error_Id = ErrorId;
                            IobjConflictModules.ModuleName = ModuleName;
                            _connection.Insert(IobjConflictModules);
                        }
                    }
                }
                catch (Exception)
                {
                }
           }
           catch (Exception)
           {
           }

        }
        //Use only for LOG purpose
        public static void TraceLog(SizeLog sizeLog)
        {
            // Timing data is stored as an error-log row with a fixed "Sync Log" message, status
            // ConnectionLost and project 0. The details are packed into StackTrace.
            try
            {
                // Only a user with a non-zero EmployeeId is used. If none exists, Usr is null, the
                // initializer throws, the catch swallows it and nothing is written.
                SM_Mob_UserDetails Usr = _connection.Table<SM_Mob_UserDetails>().Where(x => x.EmployeeId != 0).FirstOrDefault();
                // NetSpeed is divided by 1024 for display, so a NetSpeed of 2048 is written as
                // "2kB/sec".
                SM_Mobile_ErrorLogs iObjErrorLogs = new SM_Mobile_ErrorLogs()
                {
                    ProjectId = 0,
                    UserId = Usr.EmployeeId,
                    TimeStamp = System.DateTime.Now,
                    Error_Message = "Sync Log",
                    StackTrace = "Username: " + Usr.Username + " ExecutionTime:" + sizeLog.ExecutionTime + " NetSpeed:" + (sizeLog.NetSpeed / 1024) + "kB/sec",
                    ApiName = sizeLog.ApiName,
                    status = IncompleteSyncStatus.ConnectionLost,
                    IsActive = true,
                    IsDeleted = false
                };
                _connection.Insert(iObjErrorLogs);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// To Save Project Documents
        /// </summary>
        /// <param name="objDocuments"></param>
        public bool SaveProjectDocuments(List<SM_ML_Documents> objDocuments, List<SM_ML_MediaLibrary> documentMediaLibraryList)
        {
            try
            {
                // The deletion step below reassigns this list, so its starting value is not read.
                var docListIds = new List<long?>();
                if (objDocuments != null && objDocuments.Count > 0)
                {
                    var DocIdList = objDocuments.Select(x => x.DocumentId).ToList();
                    // A single query fetches every stored document whose id is in the incoming
                    // batch; each item is then matched in memory.
                    var objPrevDocList = _connection.Table<SM_ML_Documents>().Where(x => DocIdList.Contains(x.DocumentId)).ToList();//get the documents that are going to get updated
                    // Insert or update Documents
                    foreach (var obj in objDocuments)
                    {
                        var objPrevDoc = objPrevDocList.Where(z => z.DocumentId == obj.DocumentId).FirstOrDefault();
                        obj.IsNextSync = true;
                        // Size is taken as KB with three decimals and, above 1024, as whole MB.
                        // For example, 5,242,880 gives 5120 KB, then 5 MB, which is over 3, so
                        // IsNextSync becomes false. 3,145,728 gives 3072 KB, then 3 MB, and stays
                        // true.
                        decimal size = Math.Round(Convert.ToDecimal(obj.Size / 1024), 3);
                        if (size > 1024)
                        {
                            size = Math.Round(size / 1024, 0);
                            if (size > 3)
                                obj.IsNextSync = false;
                        }
                        // The size flag only takes effect for new documents. The update branch
                        // overwrites it with the stored value.
                        if (objPrevDoc == null)
                        {
                            _connection.Insert(obj);
                        }
                        else
                        {
                            // Reusing the stored Id makes Update target the existing row. Copying
                            // ByteContent, Size and IsNextSync keeps the incoming metadata from
                            // wiping content already downloaded.
                            obj.Id = objPrevDoc.Id;
                            obj.ByteContent = objPrevDoc.ByteContent;
                            obj.Size = objPrevDoc.Size;
                            obj.IsNextSync = objPrevDoc.IsNextSync;
                            _connection.Update(obj);
                        }
                    }
                }
                #region delete Documents
                // To overcome Deleted document IDs present in SM_ML_Documents
                List<SM_ML_MediaLibrary> documentMediaLibraryListForDeletion = documentMediaLibraryList.Where(p => p.IsDeleted == true).ToList();

                // Deletion runs even when objDocuments is null or empty. A null
                // documentMediaLibraryList throws here and the method returns false.
                docListIds = documentMediaLibraryListForDeletion.Select(x => x.DocumentId).ToList();
                // Stored documents are picked by their DocumentId appearing among the media
                // library entries flagged deleted.
                List<SM_ML_Documents> documentsList = _connection.Table<SM_ML_Documents>().Where(p => (p.DocumentPath != null || p.DocumentPath != string.Empty) && docListIds.Contains(p.DocumentId)).ToList();
                //Delete documents from which are already deleted from Media Library
                var objDeleteDocumentsList = (from M in documentMediaLibraryListForDeletion
                                              join S in documentsList on M.DocumentId equals S.DocumentId
                                              select S).ToList();

                // Only stored documents joined to a deleted media library entry are removed; other
                // local documents are left alone.
                foreach (var obj in objDeleteDocumentsList)
                {
                    _connection.Delete(obj);
                }
                #endregion delete Documents
                // True means every insert, update and delete finished; any exception returns false
                // after logging.
                return true;
            }
            catch (Exception ex)
            {
                TraceErrorLog(ex);
                return false;
            }
        }
        /// <summary>
        /// To Save PDP Master Details
        /// </summary>
        /// <param name="objPDPDetails"></param>
        /// <param name="projectId"></param>
        public void SavePDPMasterDetails(List<SM_MISC_PDPMaster> objPDPDetails, long projectId)
        {
            try
            {
                // Existing rows are read only for this project, so an incoming item counts as
                // existing only when a stored row of the same project has its PDPMasterId.
                List<SM_MISC_PDPMaster> objPrevDocList = _connection.Table<SM_MISC_PDPMaster>().Where(x => x.ProjectId == projectId).ToList();//get the existing records of the project
                // Insert or update records
                foreach (var obj in objPDPDetails)
                {
                    // Unmatched records are inserted, and matched ones are updated through
                    // sqlite-net's primary-key Update.
                    if (objPrevDocList.Where(z => z.PDPMasterId == obj.PDPMasterId).Count() == 0)
                    {
                        _connection.Insert(obj);
                    }
                    else
                    {
                        _connection.Update(obj);
                    }
                }
                // Every flagged row in the table is deleted, whatever its project, including
                // incoming records that arrived flagged and were just written.
                List<SM_MISC_PDPMaster> objMasterListForDeletion = _connection.Table<SM_MISC_PDPMaster>().Where(x => x.IsDeleted == true).ToList();
                foreach (var obj in objMasterListForDeletion)
                {
                    _connection.Delete(obj);
                }

            }
            catch (Exception ex)
            {
                // The method returns nothing, so a failure is visible only in the error log.
                TraceErrorLog(ex);

            }
        }

        /// <summary>
        /// To Save PDP Position Details
        /// </summary>
        /// <param name="objPDPDetails"></param>
        public void SavePDPPositionDetails(List<SM_MISC_PDPPositionDetails> objPDPDetails)
        {
            try
            {
                // The whole position table is loaded once and each incoming item is matched
                // against it by PDPPositionDetailsId.
                List<SM_MISC_PDPPositionDetails> objPrevDocList = _connection.Table<SM_MISC_PDPPositionDetails>().ToList();//get the existing records
                // Insert or update records
                foreach (var obj in objPDPDetails)
                {
                    if (objPrevDocList.Where(z => z.PDPPositionDetailsId == obj.PDPPositionDetailsId).Count() == 0)
                    {
                        _connection.Insert(obj);
                    }
                    else
                    {
                        _connection.Update(obj);
                    }
                }
                // Flagged rows are removed after the upsert, so records sent with IsDeleted true
                // end up deleted rather than stored.
                List<SM_MISC_PDPPositionDetails> objPositionListForDeletion = _connection.Table<SM_MISC_PDPPositionDetails>().Where(x => x.IsDeleted == true).ToList();
                foreach (var obj in objPositionListForDeletion)
                {
                    _connection.Delete(obj);
                }

            }
            catch (Exception ex)
            {
                // As with the master save, the caller gets no result; the exception only reaches
                // the error log.
                TraceErrorLog(ex);

            }
        }

        public bool SaveMediaLibraryDocumentData(List<SM_ML_MediaLibrary> sDocumentsList)
        {
            try
            {
                foreach (var obj in sDocumentsList)
                {
                    // A separate query runs for each incoming item, matching on DocumentId.
                    var objPrevDoc = _connection.Table<SM_ML_MediaLibrary>().Where(x => x.DocumentId == obj.DocumentId).FirstOrDefault();//get the Doc that are going to get updated
                    if (objPrevDoc == null)
                    {
                        _connection.Insert(obj);
                    }
                    else
                    {
                        // The stored MediaObjectId is carried onto the incoming object so the
                        // update keeps the local identifier.
                        obj.MediaObjectId = objPrevDoc.MediaObjectId;
                        _connection.Update(obj);
                    }
                }
                #region delete Media Libray records
                // All rows flagged IsDeleted are removed, including ones inserted or updated just
                // above. SaveProjectDocuments uses the same flag to drop the matching documents.
                var objToBeDeletedMediaLibraryList = _connection.Table<SM_ML_MediaLibrary>().Where(x => x.IsDeleted == true).ToList();
                foreach (var obj in objToBeDeletedMediaLibraryList)
                {
                    _connection.Delete(obj);
                }
                #endregion delete
                // True only when the whole batch and the cleanup succeed; a failure part-way
                // through is logged and returns false, keeping rows already written.
                return true;
            }
            catch (Exception ex)
            {
                TraceErrorLog(ex);
                return false;
            }
        }
    }
}
