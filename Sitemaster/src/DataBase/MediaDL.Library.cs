using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Sitemaster.DataBase
{
    /// <summary>
    /// Photos of the media library: images (SM_ML_ShipPartImages), their library entries
    /// (SM_ML_MediaLibrary) and their links to inspection records (SM_ML_TaskMediaMapping).
    /// </summary>
    public partial class MediaDL : DBHelper
    {
        /// <summary>
        /// The live photos of the project in a folder, each with the record it is linked to.
        /// </summary>
        public List<MediaPhotosBO> GetMediaPhotos(long projectId, long folderId)
        {
            var images = _connection.Table<SM_ML_ShipPartImages>().Where(x => x.FolderId == folderId && x.IsDeleted != true).ToList();
            var imageIds = images.Select(x => (long?)x.ImageId).ToList();
            var library = _connection.Table<SM_ML_MediaLibrary>().Where(x => x.ProjectId == projectId && x.IsDeleted != true).ToList()
                .Where(x => imageIds.Contains(x.ImageId)).ToList();
            var mediaObjectIds = library.Select(x => (long?)x.MediaObjectId).ToList();
            var mappings = _connection.Table<SM_ML_TaskMediaMapping>().Where(x => x.isDelete != true).ToList()
                .Where(x => mediaObjectIds.Contains(x.MediaObjectId)).ToList();
            var taskTypes = _connection.Table<SM_IR_TaskTypeCodes>().ToList();

            List<MediaPhotosBO> photos = new List<MediaPhotosBO>();
            foreach (var media in library)
            {
                var image = images.First(x => x.ImageId == media.ImageId);
                MediaPhotosBO photo = new MediaPhotosBO
                {
                    Id = media.MediaObjectId,
                    ProjectId = media.ProjectId,
                    MediaType = media.MediaType,
                    ImageId = image.ImageId,
                    FileName = image.FileName,
                    Size = image.Size,
                    Type = image.ImageType,
                    LinkLabel = image.LinkLabel,
                    EditableLabel = image.EditableLabel,
                    ImagePath = image.ImagePath,
                    ImageLocalPath = image.ImageLocalPath,
                    IsVisible = image.IsVisible,
                    IsLinked = image.IsLinked,
                    IsCoverPhoto = image.IsCoverPhoto,
                    IsReprPhoto = image.IsReprPhoto,
                    IsAppendixForDDR = image.IsAppendixForDDR,
                    CreateId = image.CreateId,
                    CreateDate = image.CreateDate,
                    UpdateId = image.UpdateId,
                    UpdateDate = image.UpdateDate,
                    IsDeleted = image.IsDeleted
                };
                var mapping = mappings.FirstOrDefault(x => x.MediaObjectId == media.MediaObjectId);
                if (mapping != null)
                {
                    var record = _connection.Table<SM_IR_InspectionRecords>().Where(x => x.InspectionRecordsID == mapping.TaskId).FirstOrDefault();
                    if (record != null)
                    {
                        var taskType = taskTypes.FirstOrDefault(x => x.ReferenceCodeId == record.TaskTypeCode);
                        photo.InspectionRecordsID = record.InspectionRecordsID;
                        photo.SSISystemPositionId = record.SSISystemPositionId;
                        photo.SiteSpecId = record.SiteSpecId.GetValueOrDefault();
                        photo.HullMapId = record.HullMapId;
                        photo.TaskTypeCode = record.TaskTypeCode;
                        photo.CompleteStatus = record.CompleteStatus;
                        photo.IsNonSpecCCS = record.NonSpecCCSFlag;
                        photo.TaskTypeName = taskType == null ? null : taskType.TaskTypeName;
                        photo.TaskSequence = taskType == null ? (int?)null : taskType.TaskSequence;
                    }
                }
                photos.Add(photo);
            }
            return photos.OrderByDescending(x => x.CreateDate).ToList();
        }

        /// <summary>
        /// The library entry id of the image with this file name, 0 when there is none.
        /// </summary>
        public static long GetMediaObjectId(string Name)
        {
            var image = _connection.Table<SM_ML_ShipPartImages>().Where(x => x.FileName == Name).FirstOrDefault();
            if (image == null)
                return 0;
            var media = _connection.Table<SM_ML_MediaLibrary>().Where(x => x.ImageId == image.ImageId).FirstOrDefault();
            return media == null ? 0 : media.MediaObjectId;
        }

        /// <summary>
        /// The live images of the project that no record uses, newest first, without the ones
        /// given.
        /// </summary>
        public static List<SM_ML_ShipPartImages> GetUnLinkedImages(long projectId, List<ShipPartImageBO> shipPartImages)
        {
            var excluded = shipPartImages == null ? new List<long>() : shipPartImages.Select(x => x.ImageId).ToList();
            var imageIds = _connection.Table<SM_ML_MediaLibrary>().Where(x => x.ProjectId == projectId && x.IsDeleted != true && x.ImageId != null).ToList()
                .Select(x => x.ImageId.Value).ToList();
            return _connection.Table<SM_ML_ShipPartImages>().Where(x => x.IsDeleted != true && x.IsLinked != true).ToList()
                .Where(x => imageIds.Contains(x.ImageId) && !excluded.Contains(x.ImageId))
                .OrderByDescending(x => x.ImageId).ToList();
        }

        /// <summary>
        /// Stores a new image of the project with its library entry; returns the entry id.
        /// </summary>
        public long SaveUnlinkedImages(SM_ML_ShipPartImages image, long projectId)
        {
            // An image already stored (one picked from the unlinked list) is saved again in place
            // and keeps its library entry.
            var storedMedia = image.ImageId == 0 ? null : _connection.Table<SM_ML_MediaLibrary>().Where(x => x.ImageId == image.ImageId).FirstOrDefault();
            if (storedMedia != null)
            {
                image.Sync = 0;
                _connection.Update(image);
                return storedMedia.MediaObjectId;
            }
            image.Sync = 0;
            image.IsDeleted = false;
            image.IsLinked = false;
            image.CreateDate = DateTime.Now;
            _connection.Insert(image);
            SM_ML_MediaLibrary media = new SM_ML_MediaLibrary
            {
                ProjectId = projectId,
                MediaType = "Photos",
                ImageId = image.ImageId,
                CreateId = image.CreateId,
                CreateDate = image.CreateDate,
                IsDeleted = false
            };
            _connection.Insert(media);
            return media.MediaObjectId;
        }

        /// <summary>
        /// Marks an image and its library entry as deleted.
        /// </summary>
        public void DeleteUnlinkedImages(SM_ML_ShipPartImages image)
        {
            var stored = _connection.Table<SM_ML_ShipPartImages>().Where(x => x.ImageId == image.ImageId).FirstOrDefault();
            if (stored != null)
            {
                stored.IsDeleted = true;
                stored.Sync = 0;
                stored.UpdateDate = DateTime.Now;
                _connection.Update(stored);
            }
            foreach (var media in _connection.Table<SM_ML_MediaLibrary>().Where(x => x.ImageId == image.ImageId).ToList())
            {
                media.IsDeleted = true;
                media.UpdateDate = DateTime.Now;
                _connection.Update(media);
            }
        }

        /// <summary>
        /// Removes the link of an image to a record; the image becomes unlinked when no other
        /// record uses it.
        /// </summary>
        public static void DeleteLinkedImage(SM_ML_TaskMediaMapping taskMedia)
        {
            var mapping = _connection.Table<SM_ML_TaskMediaMapping>().Where(x => x.TaskId == taskMedia.TaskId && x.MediaObjectId == taskMedia.MediaObjectId && x.isDelete != true).FirstOrDefault();
            if (mapping == null)
                return;
            mapping.isDelete = true;
            mapping.UpdateDate = DateTime.Now;
            _connection.Update(mapping);

            bool stillLinked = _connection.Table<SM_ML_TaskMediaMapping>().Where(x => x.MediaObjectId == taskMedia.MediaObjectId && x.isDelete != true).Count() > 0;
            var media = _connection.Table<SM_ML_MediaLibrary>().Where(x => x.MediaObjectId == taskMedia.MediaObjectId).FirstOrDefault();
            if (!stillLinked && media != null)
            {
                var image = _connection.Table<SM_ML_ShipPartImages>().Where(x => x.ImageId == media.ImageId).FirstOrDefault();
                if (image != null)
                {
                    image.IsLinked = false;
                    image.Sync = 0;
                    _connection.Update(image);
                }
            }
        }

        public static SM_ML_ShipPartImages GetShipPartImages(long id)
        {
            return _connection.Table<SM_ML_ShipPartImages>().Where(x => x.ImageId == id).FirstOrDefault();
        }

        /// <summary>
        /// The library entry of an image.
        /// </summary>
        public static SM_ML_MediaLibrary GetMediaLibraryBo(long imageId)
        {
            return _connection.Table<SM_ML_MediaLibrary>().Where(x => x.ImageId == imageId).FirstOrDefault();
        }

        /// <summary>
        /// Saves library entries from the server: a known entry (same web id, or the device's own
        /// entry not yet on the server that the answer names by its local id) is updated and
        /// keeps its local keys, a new one is inserted. The image id is the local one of the
        /// image with the entry's web image id.
        /// </summary>
        public bool SaveMediaLibrary(List<SM_ML_MediaLibrary> mediaLibraryList)
        {
            try
            {
                foreach (SM_ML_MediaLibrary media in mediaLibraryList)
                {
                    var image = _connection.Table<SM_ML_ShipPartImages>().Where(x => x.WebImageId == media.ImageId && x.WebImageId != 0).FirstOrDefault();
                    if (image != null)
                    {
                        media.ImageId = image.ImageId;
                    }
                    var existing = _connection.Table<SM_ML_MediaLibrary>().Where(x => (x.WebMediaObjectId == media.WebMediaObjectId && x.WebMediaObjectId != 0) || (x.MediaObjectId == media.MediaObjectId && x.WebMediaObjectId == 0)).FirstOrDefault();
                    if (existing == null)
                    {
                        _connection.Insert(media);
                    }
                    else
                    {
                        media.MediaObjectId = existing.MediaObjectId;
                        _connection.Update(media);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                TraceErrorLog(ex, 0, "", IncompleteSyncStatus.OtherError);
                return false;
            }
        }
    }
}
