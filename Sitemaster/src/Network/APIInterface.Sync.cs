using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using AutoMapper;
using Newtonsoft.Json;
using Sitemaster.Constants;
using Sitemaster.Controllers;
using Sitemaster.DataBase;
using Sitemaster.Interfaces;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Models.DBModels;
using Sitemaster.Utility;

namespace Sitemaster.Network
{
    /// <summary>
    /// The client-toggle and document steps of the project sync and the helpers of the record upload.
    /// </summary>
    public partial class APIInterface
    {
        /// <summary>
        /// What a sync step returns once it has run: false when the sync was stopped.
        /// </summary>
        private static bool IsSyncSuccess => DataFlowClass.IsSyncProgress;

        /// <summary>
        /// The JSON of a request body.
        /// </summary>
        public static string SerializeObject(object value)
        {
            return JsonConvert.SerializeObject(value);
        }

        /// <summary>
        /// Downloads the content of the record's images that the device knows only by their
        /// storage address, so the record's photos are on the device after the sync.
        /// </summary>
        public static async Task GetInspectionDocuments(InspectionRecordBO inspectionRecord, CancellationToken cancellationToken, HttpClient _client, HttpClient downloadClient)
        {
            if (inspectionRecord.TaskMediaMapping == null)
            {
                return;
            }
            List<string> imagePaths = inspectionRecord.TaskMediaMapping
                .Where(x => x.MediaLibrary != null && x.MediaLibrary.ShipPartImage != null && !string.IsNullOrEmpty(x.MediaLibrary.ShipPartImage.ImagePath))
                .Select(x => x.MediaLibrary.ShipPartImage.ImagePath).ToList();
            foreach (SM_ML_ShipPartImages image in MediaDL.GetImagesDownloadToAzure(inspectionRecord.ProjectId).Where(x => imagePaths.Contains(x.ImagePath)))
            {
                image.ImageData = await ImageManager.GetImageData(image.ImagePath);
                MediaDL.UpdateImage(image);
            }
        }

        /// <summary>
        /// The project's client toggle from the server, kept as its ClientToggle switch in place of
        /// the one the last sync kept; toggleFromWeb is not read. False when the answer holds none.
        /// </summary>
        public static async Task<bool> GetClientToggle(long ProjectId, bool toggleFromWeb, IUpdateScreen updateScreen, CancellationToken cancellationToken, HttpClient _client = null)
        {
            string response = await APIClient.GetResponseResult(APIClient.GET, webAPIServer + webAPIServerPath + "SMMobile/ClientToggleMobile/Get/" + ProjectId, null, cancellationToken, ProjectId, 1, _client);
            ProjectSwitchData projectSwitch = response == null ? null : JsonConvert.DeserializeObject<ProjectSwitchData>(response);
            if (projectSwitch == null)
            {
                return false;
            }
            projectSwitch.ProjectId = ProjectId;
            projectSwitch.ProjectSwitchMasterId = (int)ProjectSwitchMasterEnum.ClientToggle;
            SyncDataDL.SaveProjectSwitch(projectSwitch);
            return true;
        }

        /// <summary>
        /// The last step of the project sync: the project's documents from the server, then the
        /// content of each document marked for the next sync. False when the sync was stopped.
        /// </summary>
        public static async Task<bool> DownloadDocuments(long ProjectId, IUpdateScreen updateScreen, CancellationToken cancellationToken, HttpClient _client = null)
        {
            string apiPath = ApiNames.GetDocumentDetailsByProjectId_Sync;
            try
            {
                if (!DataFlowClass.IsSyncProgress)
                {
                    return false;
                }
                DateTime start = DateTime.Now;
                if (SizeApiController.sizeBOsServer != null && SizeApiController.sizeBOsServer.SizeApiWebs != null && SizeApiController.sizeBOsServer.SizeApiWebs.Exists(x => x.ApiName == apiPath && x.Size.Size > 0))
                {
                    updateScreen?.ShowDialog(IncompleteSyncLogController.SetSyncPopupDetails("SYNC_MEDIA_MESSAGE", "", "", true, false, false, false, false, null, false));
                    SM_Mob_SyncDateTimeKeeper keeper = DBHelper.GetDBHelper().GetKeeperSyncDateTime(ProjectId, apiPath);
                    string request = JsonConvert.SerializeObject(new { projectId = ProjectId, lastSyncDateTime = keeper.LastSyncDateTime });
                    string response = await APIClient.GetResponseResult(APIClient.POST, webAPIServer + webAPIServerPath + apiPath, request, cancellationToken, ProjectId, 1, _client);
                    MasterDataBO masterData = JsonConvert.DeserializeObject<MasterDataBO>(response);
                    if (masterData == null || masterData.FolderstructureAndImageDetails == null)
                    {
                        if (!DataFlowClass.IsSyncProgress)
                        {
                            return false;
                        }
                        throw new Exception(string.Format(ResourceConstants.SYNC_ERROR_MESSAGE_DURING, ResourceConstants.Documents));
                    }
                    List<SM_ML_MediaLibrary> documentMediaLibrary = Mapper.Map<List<SM_ML_MediaLibrary>>(masterData.FolderstructureAndImageDetails.DocumentMediaLibrary ?? new List<MediaLibraryBO>());
                    DBHelper.GetDBHelper().SaveProjectDocuments(Mapper.Map<List<SM_ML_Documents>>(masterData.FolderstructureAndImageDetails.DocumentDetails ?? new List<DocumentsBO>()), documentMediaLibrary);
                    DBHelper.GetDBHelper().SaveMediaLibraryDocumentData(documentMediaLibrary);
                    DBHelper.GetDBHelper().SaveKeeperSyncDateTime(new SM_Mob_SyncDateTimeKeeper { TableName = apiPath, LastSyncDateTime = masterData.LastSyncDate, ProjectId = ProjectId });
                    await SizeApiController.SetProgress(apiPath, ProjectId, DateTime.Now - start, true, 0, 0, null, _client);
                }
                foreach (SM_ML_Documents document in MediaDL.GetDownloadDocumentsFromAzureAsync(ProjectId))
                {
                    if (!await MediaDL.DownloadDocumentsFromAzureAsync(ProjectId, document, updateScreen))
                    {
                        return false;
                    }
                }
                // The document download is the sync's last step; its progress ends the estimate.
                await SizeApiController.SetProgress(ApiNames.DownloadDocumentFromAzure, ProjectId, DateTime.Now - start, true, 0, 0, null, _client);
                return true;
            }
            catch (Exception ex)
            {
                if (ex.Message.ToUpper().Contains(ResourceConstants.CONNECTION_LOST.ToUpper()) || ex.Message.ToUpper().Contains(SyncConstants.SYNC_CANCEL_MESSAGE))
                {
                    throw;
                }
                DBHelper.TraceErrorLog(ex, ProjectId, apiPath, IncompleteSyncStatus.SyncError);
                throw new Exception(string.Format(ResourceConstants.SYNC_ERROR_MESSAGE_DURING, ResourceConstants.Documents));
            }
        }
    }
}
