/*
 * Replaces the media attached to one inspection record in the local SQLite store. SaveImages first
 * unlinks the ship-part images behind the record's current non-deleted task-media mappings and
 * deletes those mappings. It then chooses representative photos, gives unlinked images a folder
 * and a link label, and inserts or reuses image and media-library rows. Last, it writes one fresh
 * mapping per incoming item. All reads and writes go through the shared DBHelper._connection, and
 * any exception is logged with the first item's project id and rethrown.
 */
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using Sitemaster.Models;

namespace Sitemaster.DataBase
{
    public partial class IRCommonDL : DBHelper
    {
        /// <summary>
        /// The passed items are changed in place: representative flag, link state, folder, label,
        /// dates, Sync, ImageId, MediaObjectId and TaskId are all written back onto the caller's
        /// objects. Every image row this method writes gets syncStatus.
        /// </summary>
        public void SaveImages(List<SM_ML_TaskMediaMapping> MediaFiles, long InspectionRecordId, int syncStatus = 0)
        {
            // A null list does nothing at all, while an empty list still clears the record's
            // existing mappings.
            if (MediaFiles != null)
            {
                try
                {
                    //Sync code start//

                    // To get old media associated againt taskID, We need to empty this List for each TaskID.
                    List<SM_ML_TaskMediaMapping> existingMedias = DBHelper._connection.Table<SM_ML_TaskMediaMapping>().Where(x => x.TaskId == InspectionRecordId && x.isDelete == false).ToList();
                    if (existingMedias.Any())
                    {
                        // Mark the images of the old media as unlinked
                        var mediaObjectIds = existingMedias.Select(x => x.MediaObjectId).ToList();

                        // Follows each old mapping to its media-library row and then to the
                        // ship-part image it points at.
                        var shipPartImageIds = DBHelper._connection.Table<SM_ML_MediaLibrary>().Where(x => mediaObjectIds.Contains(x.MediaObjectId)).Select(x => x.ImageId).ToList();
                        foreach (var image in DBHelper._connection.Table<SM_ML_ShipPartImages>().Where(x => shipPartImageIds.Contains(x.ImageId)).ToList())
                        {
                            // Each old image is reset to an unlinked, non-representative state
                            // with an empty label and moved to folder 1.
                            image.IsLinked = false;
                            image.IsReprPhoto = false;
                            image.LinkLabel = string.Empty;
                            image.FolderId = 1;
                            image.UpdateDate = DateTime.Now;
                            image.Sync = syncStatus;
                            DBHelper._connection.Update(image);
                        }
                        // Deletes every mapping row for the task, whatever its isDelete value, but
                        // only when the query above found a non-deleted one.
                        DBHelper._connection.Table<SM_ML_TaskMediaMapping>().Delete(x => x.TaskId == InspectionRecordId);
                    }
                    //Sync code end//
                    var mediaFilesCount = MediaFiles.Count();
                    // Non-rework and rework items each get one representative photo. If neither
                    // group has one yet, the first item of that group is marked. For example, with
                    // items A (not rework), B (rework) and C (not rework), none marked, A and B
                    // become representative.
                    if (!MediaFiles.Any(x => x.MLs.SM_ML_ShipPartImages.IsReprPhoto == true && x.Rework != true) && mediaFilesCount > 0)
                    {
                            // The loop with break takes only the first matching item.
                            foreach (var tmm in MediaFiles.Where(a => a.Rework != true).ToList())
                            {
                                tmm.MLs.SM_ML_ShipPartImages.IsReprPhoto = true;
                                break;
                            }

                    }
                    if (!MediaFiles.Any(x => x.MLs.SM_ML_ShipPartImages.IsReprPhoto == true && x.Rework == true) && mediaFilesCount > 0)
                    {
                            foreach (var tmm in MediaFiles.Where(a => a.Rework == true).ToList())
                            {
                                tmm.MLs.SM_ML_ShipPartImages.IsReprPhoto = true;
                                break;
                            }
                    }
                    // Labels and folders are assigned only to images that are not yet linked.
                    if (MediaFiles.Any(x => x.MLs.SM_ML_ShipPartImages.IsLinked == false))
                    {
                        // The label and folder inputs all come from this inspection record, which
                        // is read once for the whole list.
                        var inspectionRecord = DBHelper._connection.Table<SM_IR_InspectionRecords>().Where(x => x.InspectionRecordsID == InspectionRecordId).FirstOrDefault();
                        for (int i = 0; i < mediaFilesCount; i++)
                        {
                            if (MediaFiles[i].MLs.SM_ML_ShipPartImages.IsLinked == false)
                            {
                                MediaFiles[i].MLs.SM_ML_ShipPartImages.IsLinked = true;
                                // A missing system position id or task type code is passed as 0.
                                MediaFiles[i].MLs.SM_ML_ShipPartImages.FolderId = MediaDL.GetMediaFolderId(inspectionRecord.SSISystemPositionId.GetValueOrDefault(), inspectionRecord.TaskTypeCode.GetValueOrDefault());
                                // The zone comes from HullMapId, unless that is null or 0; in that
                                // case IRLLVImageId is used instead.
                                string heirarchyLevelName = GetSystemPositionZoneName(inspectionRecord.SSISystemPositionId, (inspectionRecord.HullMapId == null || inspectionRecord.HullMapId == 0) ? inspectionRecord.IRLLVImageId : inspectionRecord.HullMapId);

                                // A null flag counts as false, so the label uses the task type
                                // name. Only a true flag switches to the non-spec constant.
                                if (inspectionRecord.NonSpecCCSFlag == false || inspectionRecord.NonSpecCCSFlag == null)
                                {
                                    // The suffix is the item's position in the whole list,
                                    // already-linked items included. The third item gets "/003",
                                    // and the tenth gets "/0010", because the "00" prefix is
                                    // fixed.
                                    MediaFiles[i].MLs.SM_ML_ShipPartImages.LinkLabel = heirarchyLevelName + "/" + HLVLLVDL.GetTaskTypeDetails(inspectionRecord.TaskTypeCode.GetValueOrDefault()).TaskTypeName + "/00" + (i + 1);
                                }
                                else
                                {
                                    string nonSpecCcs = Constants.ResourceConstants.NSPCCS_Const;
                                    MediaFiles[i].MLs.SM_ML_ShipPartImages.LinkLabel = heirarchyLevelName + "/" + nonSpecCcs + "/00" + (i + 1);
                                }

                            }
                        }
                    }

                    foreach (var media in MediaFiles)
                    {
                        // Stays 0 if no media-library row is found or created below.
                        long MediaObjectId = 0;
                        // Items that carry a local library id go through image matching. Others
                        // are resolved by web id in the else branch.
                        if ((media.MLs != null && media.MLs.MediaObjectId != 0))
                        {
                            // Because && binds tighter than ||, a match is either the same
                            // ImageId, or the same non-null ImagePath, or the same local path and
                            // file name on a row with no ImagePath.
                            var images = DBHelper._connection.Table<SM_ML_ShipPartImages>().Where(x => x.ImageId == media.MLs.SM_ML_ShipPartImages.ImageId || x.ImagePath == media.MLs.SM_ML_ShipPartImages.ImagePath && x.ImagePath != null || (x.ImageLocalPath == media.MLs.SM_ML_ShipPartImages.ImageLocalPath && x.ImagePath == null && x.FileName == media.MLs.SM_ML_ShipPartImages.FileName)).FirstOrDefault();
                            if (images == null)
                            {
                                // Existing dates are kept, and only missing ones are set to now.
                                media.MLs.SM_ML_ShipPartImages.CreateDate = media.MLs.SM_ML_ShipPartImages.CreateDate == null ? DateTime.Now : (DateTime)media.MLs.SM_ML_ShipPartImages.CreateDate;
                                media.MLs.SM_ML_ShipPartImages.UpdateDate = media.MLs.SM_ML_ShipPartImages.UpdateDate == null ? DateTime.Now : (DateTime)media.MLs.SM_ML_ShipPartImages.UpdateDate;
                                media.MLs.SM_ML_ShipPartImages.Sync = syncStatus;
                                DBHelper._connection.Insert(media.MLs.SM_ML_ShipPartImages);
                                // last_insert_rowid on the same connection gives the key of the
                                // image row just inserted. It is read before the next insert
                                // overwrites it.
                                var imageId = DBHelper._connection.ExecuteScalar<long>("SELECT last_insert_rowid()");
                                var mediaLib = media.MLs;
                                mediaLib.ImageId = imageId;
                                mediaLib.IsDeleted = false;
                                mediaLib.MediaType = "Photos";
                                DBHelper._connection.Insert(mediaLib);
                                // The new library row's key becomes the mapping's MediaObjectId.
                                MediaObjectId = DBHelper._connection.ExecuteScalar<long>("SELECT last_insert_rowid()");
                            }
                            else
                            {
                                media.MLs.SM_ML_ShipPartImages.UpdateDate = media.MLs.SM_ML_ShipPartImages.UpdateDate == null ? DateTime.Now : (DateTime)media.MLs.SM_ML_ShipPartImages.UpdateDate;
                                // The stored data, id and paths are copied over the incoming
                                // values, so the update keeps the stored image's file references.
                                media.MLs.SM_ML_ShipPartImages.ImageData = images.ImageData;
                                media.MLs.SM_ML_ShipPartImages.ImageId = images.ImageId;
                                media.MLs.SM_ML_ShipPartImages.ImagePath = images.ImagePath;
                                media.MLs.SM_ML_ShipPartImages.ImageLocalPath = images.ImageLocalPath;
                                media.MLs.SM_ML_ShipPartImages.Sync = syncStatus;
                                DBHelper._connection.Update(media.MLs.SM_ML_ShipPartImages);
                                // If no library row points at the matched image, MediaObjectId
                                // stays 0.
                                var libraryEntry = DBHelper._connection.Table<SM_ML_MediaLibrary>().FirstOrDefault(x => x.ImageId == media.MLs.SM_ML_ShipPartImages.ImageId);
                                if (libraryEntry != null)
                                {
                                    media.MLs.MediaObjectId = libraryEntry.MediaObjectId;
                                    media.MLs.ImageId = media.MLs.SM_ML_ShipPartImages.ImageId;
                                    DBHelper._connection.Update(media.MLs);
                                    MediaObjectId = libraryEntry.MediaObjectId;
                                }
                            }
                        }
                        else
                        {
                            // The mapping's own MediaObjectId is treated here as a web id and
                            // translated to the local library key.
                            var libraryEntry = DBHelper._connection.Table<SM_ML_MediaLibrary>().FirstOrDefault(x => x.WebMediaObjectId == media.MediaObjectId);
                            if (libraryEntry != null)
                            {
                                MediaObjectId = libraryEntry.MediaObjectId;
                            }
                        }
                        media.isDelete = false;
                        media.TaskId = InspectionRecordId;
                        media.MediaObjectId = MediaObjectId;
                        // Inserted as a new row on every call, even when a matching mapping was
                        // unlinked above.
                        DBHelper._connection.Insert(media);
                    }
                }
                catch (Exception ex)
                {
                    // The project id for the log is taken from the first item's library entry, or
                    // 0 for an empty list.
                    var prjId = MediaFiles.FirstOrDefault() != null ? MediaFiles.FirstOrDefault().MLs.ProjectId : 0;
                    DBHelper.TraceErrorLog(ex, prjId, "Method: SaveImages", IncompleteSyncStatus.OtherError, null, "", "");
                    // Rethrown after logging, so the caller still sees the failure.
                    throw ex;
                }
            }
        }
    }
}
