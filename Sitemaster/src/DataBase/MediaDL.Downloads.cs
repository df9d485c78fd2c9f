/*
 * Stores synced media metadata in the local database through _connection and downloads missing
 * document content for a project. SaveShipPartImageData and SaveMediaFolderSync insert each
 * incoming row or update the matching stored one, and GetMediaFolderId and GetMediaImageId look up
 * stored values with fixed fallbacks. GetDownloadDocumentsFromAzureAsync lists a project's
 * documents that still lack bytes, DownloadDocumentsFromAzureAsync handles one such document, and
 * DownloadDocument fetches it with up to three attempts. The download methods read the shared
 * DataFlowClass.IsSyncProgress flag and stop when it is false, and errors are passed up as
 * exception messages that the caller matches by text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sitemaster.Models;
using Sitemaster.Utility;
using Sitemaster.Constants;
using Sitemaster.Interfaces;
using Sitemaster.Controllers;
using System.Threading.Tasks;
using Sitemaster.Models.DBModels;

namespace Sitemaster.DataBase
{
    public partial class MediaDL : DBHelper
    {

        #region Media Sync

        /// <summary>
        /// Save ship part image details
        /// </summary>
        /// <param name="shipPartImageList"></param>
        public bool SaveShipPartImageData(List<SM_ML_ShipPartImages> shipPartImageList)
        {
            try
            {
                foreach (SM_ML_ShipPartImages obj in shipPartImageList)
                {
                    // A stored row matches the incoming one when it has the same ImageId, the same
                    // non-zero WebImageId, or the same non-null ImagePath; a WebImageId of 0 never
                    // matches on its own.
                    int isExists = (from x in _connection.Table<SM_ML_ShipPartImages>()
                                    where (x.ImageId == obj.ImageId) ||
                                    (x.WebImageId == obj.WebImageId && x.WebImageId != 0) ||
                                      (obj.ImagePath != null && obj.ImagePath == x.ImagePath)
                                    select x).Count();

                    if (isExists == 0)
                    {
                        _connection.Insert(obj);
                    }
                    else
                    {
                        // This runs the same match again to fetch the first matching row; the
                        // count above is only used to choose between insert and update.
                        SM_ML_ShipPartImages data = (from x in _connection.Table<SM_ML_ShipPartImages>()
                                                     where (x.ImageId == obj.ImageId) ||
                                                       (x.WebImageId == obj.WebImageId && x.WebImageId != 0) ||
                                      (obj.ImagePath != null && obj.ImagePath == x.ImagePath)
                                                     select x).FirstOrDefault();
                        string path = string.IsNullOrEmpty(obj.ImagePath) ? obj.ImagePath : (new Uri(obj.ImagePath)).AbsolutePath;
                        string dataPath = string.IsNullOrEmpty(data.ImagePath) ? data.ImagePath : (new Uri(data.ImagePath)).AbsolutePath;

                        // When the paths match, the stored ImageId, image data and local path are
                        // carried over so the update keeps the content already on the device.
                        if (obj.ImagePath == data.ImagePath || path == dataPath)  // File Path and DB Path Same, Local File updated
                        {
                            obj.ImageId = data.ImageId;
                            obj.ImageData = data.ImageData;
                            obj.ImageLocalPath = data.ImageLocalPath;
                        }
                        // Only updated rows are marked Sync = 1; inserted rows keep whatever Sync
                        // value they arrived with.
                        obj.Sync = 1;
                        _connection.Update(obj);
                    }

                }

                return true;
            }
            catch (Exception ex)
            {
                // Any failure is logged and reported as false, but rows written before the failing
                // item stay in the database.
                TraceErrorLog(ex, 0, "", IncompleteSyncStatus.OtherError);
                return false;
            }
        }


        /// <summary>
        /// Save media folder sync
        /// </summary>
        /// <param name="folderSyncList"></param>
        public void SaveMediaFolderSync(List<SM_ML_FolderSync> folderSyncList)
        {
            try
            {
                foreach (SM_ML_FolderSync obj in folderSyncList)
                {
                    // A folder row is identified by FolderId and ProjectId together, so the same
                    // FolderId in two projects gives two rows.
                    SM_ML_FolderSync data = (from x in _connection.Table<SM_ML_FolderSync>()
                                             where x.FolderId == obj.FolderId && x.ProjectId == obj.ProjectId
                                             select x).FirstOrDefault();

                    if (data == null)
                        {
                            _connection.Insert(obj);
                        }
                    else
                        {
                            // Copying the stored Id makes Update overwrite the existing row
                            // instead of targeting a key that may not exist.
                            obj.Id = data.Id;
                            _connection.Update(obj);
                        }

                }
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so the caller gets no signal, and items before
                // the failing one remain saved.
                TraceErrorLog(ex, 0, "", IncompleteSyncStatus.OtherError);
                
            }
        }


        /// <summary>
        /// Get media folder id
        /// </summary>
        /// <param name="irSysPosId">active irSysPosId</param>
        /// <param name="taskTypeCodeId">task type code id</param>
        public static long GetMediaFolderId(long irSysPosId,long taskTypeCodeId)
        {
            // Folder 1 is returned when no non-deleted folder is mapped to this position and task
            // type.
            long folderId = 1;
            // If several non-deleted rows match, the first one the query returns is used.
            SM_ML_FolderSync folderSync = (from x in _connection.Table<SM_ML_FolderSync>()
                                           where x.IRSysPosId == irSysPosId && 
                                           x.TaskTypeCodesId == taskTypeCodeId &&
                                           x.IsDeleted == false
                                           select x).FirstOrDefault();

            if (folderSync != null)
            {
                folderId = folderSync.FolderId;
            }
            return folderId;
        }


        /// <summary>
        /// Get media image id
        /// </summary>
        /// <param name="mediaObjectId">media object id</param>
        public static long GetMediaImageId(long mediaObjectId)
        {
            // Both a missing media row and a null ImageId give 0.
            long imageId = 0;
            SM_ML_MediaLibrary dbMedia = (from cw in _connection.Table<SM_ML_MediaLibrary>()
                                          where cw.MediaObjectId == mediaObjectId
                                          select cw).FirstOrDefault();
            if (dbMedia != null)
            {
                imageId = dbMedia.ImageId != null ? Convert.ToInt64(dbMedia.ImageId) : 0;
            }
            return imageId;
        }

        #endregion

        #region Documents Sync

        /// <summary>
        /// Get documents to download for next sync
        /// </summary>
        /// <param name="ProjectId"></param>
        /// <returns></returns>
        public static List<Sitemaster.Models.DBModels.SM_ML_Documents> GetDownloadDocumentsFromAzureAsync(long ProjectId)
        {
            List<Sitemaster.Models.DBModels.SM_ML_Documents> azureDocs = new List<Sitemaster.Models.DBModels.SM_ML_Documents>();

            try
            {
                // Only this project's media rows that are not marked deleted are read, and the
                // join below runs in memory over both lists.
                var mediaData = (from p in _connection.Table<SM_ML_MediaLibrary>()
                                 where p.ProjectId == ProjectId && p.IsDeleted == false
                                 select p).ToList();

                var docData = (from p in _connection.Table<SM_ML_Documents>()
                               where (p.DocumentPath != null || p.DocumentPath != string.Empty) && p.IsDeleted != true
                               select p
                                 ).ToList();

                // Each media row is joined to its document by DocumentId; the result keeps
                // documents with no byte content that are flagged for next sync, and a document
                // linked from two media rows appears twice.
                azureDocs = (from M in mediaData
                             join S in docData on M.DocumentId equals S.DocumentId
                             where (S.ByteContent == null || S.ByteContent.Length == 0) && S.IsNextSync == true
                             select S).ToList();
            }
            catch (Exception ex)
            {
                TraceErrorLog(ex, 0, "", IncompleteSyncStatus.OtherError);
            }

            // If any query throws, the list is still empty here, because it is assigned only after
            // the join succeeds.
            return azureDocs;
        }


        /// <summary>
        /// Download Documents From Azure Async
        /// </summary>
        /// <param name="ProjectId"></param>
        /// <param name="docs"></param>
        /// <param name="updateScreen"></param>
        /// <returns></returns>
        public async static Task<bool> DownloadDocumentsFromAzureAsync(long ProjectId, Sitemaster.Models.DBModels.SM_ML_Documents docs, IUpdateScreen updateScreen)
        {
            string docsLabel = "";

            try
            {
                // Nothing is done for documents not flagged for next sync or already holding
                // content, and true is returned for them.
                if (docs.IsNextSync)
                {
                if (docs.ByteContent == null || docs.ByteContent.Length == 0)
                    {
                        // Returns false when the sync is no longer in progress, before any
                        // download starts.
                        if (!DataFlowClass.IsSyncProgress)
                        {
                            return false;
                        }


                    // The DocumentPathCN value is preferred as the download path, and DocumentPath
                    // is used only when it is empty.
                    if (string.IsNullOrEmpty(docs.DocumentPathCN))
                    {
                        docsLabel = docs.DocumentPath;
                    }
                    else
                    {
                        docsLabel = docs.DocumentPathCN;
                    }

                    // Passing 1 as the retry count starts the first of up to three attempts in
                    // DownloadDocument.
                    docs.ByteContent = await DownloadDocument(docsLabel, ProjectId, 1, updateScreen);
                    if (docs.ByteContent != null && docs.ByteContent.Length > 0)
                    {
                        // Content is written back only when bytes were received, so a failed
                        // document is picked up again by GetDownloadDocumentsFromAzureAsync.
                        _connection.Update(docs);
                    }
                    else
                    {
                        DBHelper.TraceErrorLog(new Exception("Document Not Downloaded"), ProjectId, docsLabel, IncompleteSyncStatus.OtherError);
                    }
                    }
                }

            }
            catch (Exception ex)
            {
                // Messages are matched case-insensitively; a lost connection is rethrown with the
                // plain constant message so the caller can stop the whole sync.
                if (ex.Message.ToUpper().Contains(ResourceConstants.CONNECTION_LOST.ToUpper()))
                {
                    throw new Exception(ResourceConstants.CONNECTION_LOST);
                }
                else if (ex.Message.ToUpper().Contains(ResourceConstants.SYNC_ERROR.ToUpper()))
                {
                    // A sync error shows the error popup, but execution falls through to return
                    // true.
                    updateScreen.ShowDialog(IncompleteSyncLogController.SetSyncPopupDetails("", "", 
                        string.Format(ResourceConstants.SYNC_ERROR_MESSAGE_DURING, ResourceConstants.Documents), true, false, false, false, false, null, true));
                }
                else if (ex.Message.Contains("SYNC_CANCEL_MESSAGE"))
                {
                    // A cancelled sync, signalled by DownloadDocument's cancel message, is the
                    // only exception that gives false.
                    return false;
                }
                else
                {
                    // Any other error is logged with the original DocumentPath, not the label
                    // actually downloaded, and the popup is shown.
                    DBHelper.TraceErrorLog(ex, ProjectId, docs.DocumentPath, IncompleteSyncStatus.SyncError);

                    updateScreen.ShowDialog(IncompleteSyncLogController.SetSyncPopupDetails("", "", string.Format(ResourceConstants.SYNC_ERROR_MESSAGE_DURING, ResourceConstants.Documents), true, false, false, false, false, null, true));
                }
            }
            // True means the document was handled or skipped, not that its content was saved.
            return true;
        }

        /// <summary>
        /// Download Document
        /// </summary>
        /// <param name="DocumentPath"></param>
        /// <param name="ProjectId"></param>
        /// <param name="retryCount"></param>
        /// <param name="updateScreen"></param>
        /// <returns></returns>
        private async static Task<byte[]> DownloadDocument(string DocumentPath, long ProjectId, int retryCount, IUpdateScreen updateScreen)
        {
            // LogException fills this through its ref parameter, and the retry branches below
            // depend on the result.
            Models.ConnectionIssueType connectionIssue = ConnectionIssueType.NoIssue;
            bool isFileNotDownloaded = false;
            try
            {
                byte[] data = await ImageManager.GetDocumentsData(DocumentPath);

                if (data == null || data.Length == 0)
                {
                    isFileNotDownloaded = true;
                    // Throwing here sends empty content through the same retry path as a failed
                    // request; with the counts 1 to 3 used by this recursion, this check always
                    // throws.
                    if (retryCount <= 3)
                    {
                        throw new Exception("Document Not Downloaded");
                    }
                }
                return data;
            }
            catch (Exception ex)
            {
                Network.APIClient.LogException(ex, ProjectId, DocumentPath, ref connectionIssue, null);

                // Trace: the first call uses 1 and fails, so the count becomes 2 and the call
                // retries; 2 becomes 3 and it retries again; 3 becomes 4, and the final branch
                // below runs, for three attempts in total.
                retryCount++;
                if (retryCount <= 3)
                {
                    if (!DataFlowClass.IsSyncProgress)
                    {
                        throw new Exception("SYNC_CANCEL_MESSAGE");
                    }

                    // Only connection or network problems show the retry popup and wait three
                    // seconds before the next attempt; other failures retry at once.
                    if (connectionIssue == ConnectionIssueType.ConnectionLost || connectionIssue == ConnectionIssueType.NetworkIssue)
                    {
                        updateScreen.ShowDialog(IncompleteSyncLogController.SetSyncPopupDetails(ResourceConstants.RetrySync, "", "", true, false, false, false, false, null, false));
                        await Task.Delay(3000);
                    }
                    // The recursive call carries the incremented count, so its result or exception
                    // becomes this call's result.
                    return await DownloadDocument(DocumentPath, ProjectId, retryCount, updateScreen);
                }
                else
                {
                    if (!DataFlowClass.IsSyncProgress)
                    {
                        throw new Exception("SYNC_CANCEL_MESSAGE");
                    }

                    // Both connection lost and network issue end as the CONNECTION_LOST message,
                    // which DownloadDocumentsFromAzureAsync rethrows.
                    if (connectionIssue == ConnectionIssueType.ConnectionLost)
                    {
                        throw new Exception(ResourceConstants.CONNECTION_LOST);
                    }
                    else if (connectionIssue == ConnectionIssueType.NetworkIssue)
                    {
                        throw new Exception(ResourceConstants.CONNECTION_LOST);
                    }
                    else if (isFileNotDownloaded)
                    {
                        // When the last failure was empty content with no connection issue, null
                        // is returned, and the caller logs that the document was not downloaded.
                        return null;
                    }
                    else
                    {
                        // Every other final failure is raised as SYNC_ERROR, which the caller
                        // turns into the error popup.
                        throw new Exception(ResourceConstants.SYNC_ERROR);
                    }
                }
            }
        }

        #endregion
    }
}
