using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using AutoMapper;
using Sitemaster.Constants;
using Sitemaster.Controllers;
using Sitemaster.Interfaces;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Utility;

namespace Sitemaster.DataBase
{
    /// <summary>
    /// Moves the project's ship part images between the device and the blob storage, and gathers the
    /// media changes the media sync sends to the server.
    /// </summary>
    public partial class MediaDL : DBHelper
    {
        /// <summary>
        /// The project's images taken on the device that have not reached the storage yet.
        /// </summary>
        public static List<SM_ML_ShipPartImages> GetImagesUploadToAzure(long projectId)
        {
            List<long?> imageIds = GetProjectImageIds(projectId);
            return _connection.Table<SM_ML_ShipPartImages>().ToList()
                .Where(x => imageIds.Contains(x.ImageId) && x.IsDeleted != true && string.IsNullOrEmpty(x.ImagePath) && x.ImageData != null && x.ImageData.Length > 0)
                .ToList();
        }

        /// <summary>
        /// The project's images known from the server whose content is not on the device yet.
        /// </summary>
        public static List<SM_ML_ShipPartImages> GetImagesDownloadToAzure(long projectId)
        {
            List<long?> imageIds = GetProjectImageIds(projectId);
            return _connection.Table<SM_ML_ShipPartImages>().ToList()
                .Where(x => imageIds.Contains(x.ImageId) && x.IsDeleted != true && !string.IsNullOrEmpty(x.ImagePath) && (x.ImageData == null || x.ImageData.Length == 0))
                .ToList();
        }

        private static List<long?> GetProjectImageIds(long projectId)
        {
            return _connection.Table<SM_ML_MediaLibrary>().Where(x => x.ProjectId == projectId && x.ImageId != null).Select(x => x.ImageId).ToList();
        }

        /// <summary>
        /// What the media sync sends: the project's folders, and its images and media library rows
        /// that are not on the server yet. For the sync request the image content is left out,
        /// as it travels through the storage; for the size calculation it is kept.
        /// </summary>
        public static FolderSyncShipImagesBO GetShipPartImageForSync(long projectId, bool isSizeCalculation)
        {
            FolderSyncShipImagesBO folderSyncShipImages = new FolderSyncShipImagesBO();
            folderSyncShipImages.FolderStructure = Mapper.Map<List<MediaFolderSyncBO>>(_connection.Table<SM_ML_FolderSync>().Where(x => x.ProjectId == projectId).ToList());
            List<long?> imageIds = GetProjectImageIds(projectId);
            List<ShipPartImageBO> images = Mapper.Map<List<ShipPartImageBO>>(_connection.Table<SM_ML_ShipPartImages>().Where(x => x.Sync == 0).ToList().Where(x => imageIds.Contains(x.ImageId)).ToList());
            List<MediaLibraryBO> mediaLibrary = Mapper.Map<List<MediaLibraryBO>>(_connection.Table<SM_ML_MediaLibrary>().Where(x => x.ProjectId == projectId && x.WebMediaObjectId == 0).ToList());
            foreach (MediaLibraryBO media in mediaLibrary)
            {
                media.ShipPartImage = images.Where(x => x.ImageId == media.ImageId).FirstOrDefault();
            }
            if (!isSizeCalculation)
            {
                foreach (ShipPartImageBO image in images)
                {
                    image.ImageData = null;
                }
            }
            folderSyncShipImages.ImageDetails = images;
            folderSyncShipImages.MediaLibrary = mediaLibrary;
            folderSyncShipImages.DocumentDetails = new List<DocumentsBO>();
            folderSyncShipImages.DocumentMediaLibrary = new List<MediaLibraryBO>();
            return folderSyncShipImages;
        }

        /// <summary>
        /// Uploads the project's new images to the storage and keeps each one's address, so the
        /// media sync can tell the server where it is. False when an image could not be uploaded.
        /// </summary>
        public static async Task<bool> UploadMediaToAzureAsync(long projectId, IUpdateScreen updateScreen, CancellationToken cancellationToken, HttpClient client, string region)
        {
            bool isSuccess = true;
            List<SM_ML_ShipPartImages> images = GetImagesUploadToAzure(projectId);
            int count = 0;
            foreach (SM_ML_ShipPartImages image in images)
            {
                if (!DataFlowClass.IsSyncProgress)
                {
                    return false;
                }
                DateTime start = DateTime.Now;
                try
                {
                    image.ImagePath = await ImageManager.UploadImageData(ImageManager.MediaContainer(region), projectId + "/" + image.ImageId + "_" + image.FileName, image.ImageData);
                    _connection.Update(image);
                }
                catch (Exception ex)
                {
                    isSuccess = false;
                    TraceErrorLog(ex, projectId, ApiNames.AzureUpload, IncompleteSyncStatus.SyncError);
                }
                count++;
                await SizeApiController.SetProgress(ApiNames.AzureUpload, projectId, DateTime.Now - start, false, images.Count, count, (long)image.ImageData.Length, client);
            }
            return isSuccess;
        }

        /// <summary>
        /// Downloads the content of the project's images known from the server. False when an
        /// image could not be downloaded.
        /// </summary>
        public static async Task<bool> DownloadMediaFromAzureAsync(long projectId, IUpdateScreen updateScreen, CancellationToken cancellationToken, HttpClient downloadClient)
        {
            bool isSuccess = true;
            List<SM_ML_ShipPartImages> images = GetImagesDownloadToAzure(projectId);
            int count = 0;
            foreach (SM_ML_ShipPartImages image in images)
            {
                if (!DataFlowClass.IsSyncProgress)
                {
                    return false;
                }
                DateTime start = DateTime.Now;
                try
                {
                    image.ImageData = await ImageManager.GetImageData(image.ImagePath);
                    _connection.Update(image);
                }
                catch (Exception ex)
                {
                    isSuccess = false;
                    TraceErrorLog(ex, projectId, image.ImagePath, IncompleteSyncStatus.SyncError);
                }
                count++;
                await SizeApiController.SetProgress(ApiNames.AzureDownload, projectId, DateTime.Now - start, false, images.Count, count, (long)(image.ImageData?.Length ?? 0), downloadClient);
            }
            return isSuccess;
        }
    }
}
