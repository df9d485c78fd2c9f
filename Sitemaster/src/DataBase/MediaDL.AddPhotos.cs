/*
 * Loads the inspection records for a project, map and system. It narrows them to the task types
 * that share the reference code of the furthest progressed task, then attaches each record's
 * non-deleted media, with library entries and ship part image metadata but no image bytes. It also
 * lists the current project's ship part images that have data but no local path, and writes a
 * changed image row back. All queries go through the shared DBHelper._connection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Plugin.Connectivity;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Utility;
using SQLite;

namespace Sitemaster.DataBase
{
    /// <summary>
    /// Media Data Access:
    /// Data mapping of media library tables.
    /// </summary>
    public partial class MediaDL : DBHelper
    {

        #region " Methods "

        /// <summary>
        /// Get the inspection record, task media mapping and media library data.
        /// </summary>
        /// <param name="projectID">The Project id.</param>
        /// <param name="mapId">The map id.</param>
        /// <param name="systemId">The system id.</param>
        /// <returns>Result as AddPhotosBO</returns>
        public static AddPhotosBO GetAddPhotosDetails(long projectID, long mapId, long systemId)
        {
            var syncObj = new AddPhotosBO();
            try
            {
                var irLogs = IRCommonDL.GetLLVIRLog(projectID, mapId, systemId, true);
                var taskTypeCodes = DBHelper._connection.Table<SM_IR_TaskTypeCodes>().ToList();
                var taskTypeIds = irLogs.Select(x => x.TaskTypeCode).ToList();
                var refcodes = DBHelper._connection.Table<SM_SYS_ReferenceCodes>().Where(p => taskTypeIds.Contains(p.ReferenceCodeId)).ToList();

                // Keeps only logs whose workstep has progressed and sorts them by TaskSequence,
                // highest first, so the first row is the furthest step. For example, if progressed
                // tasks have sequences 3 and 7, the one with 7 is chosen.
                var progressedTaskTypes = (from sIRS in irLogs join codes in taskTypeCodes on sIRS.TaskTypeCode equals codes.ReferenceCodeId join refCode in refcodes on codes.ReferenceCodeId equals refCode.ReferenceCodeId where sIRS.WorkstepProgressed select new { codes.ReferenceCodeId, codes.TaskSequence, refCode.ReferenceSubCategory, refCode.ReferenceCode }).OrderByDescending(z => z.TaskSequence);

                var data = progressedTaskTypes.FirstOrDefault();
                List<long> taskTypeCodeList;
                if (data == null)
                {
                    // With no progressed task the list is empty, so the filter below removes every
                    // log and the result holds no records or task types.
                    taskTypeCodeList = new List<long>();
                }
                else if (data.ReferenceSubCategory == "Apply Coat" || data.ReferenceSubCategory == "Dry Coat")
                {
                    // Collects every reference code id that carries the chosen task's
                    // ReferenceCode, so tasks with other ids under the same code are kept too.
                    taskTypeCodeList = DBHelper._connection.Table<SM_SYS_ReferenceCodes>().Where(p => p.ReferenceCode == data.ReferenceCode).Select(x => x.ReferenceCodeId).ToList();
                }
                else
                {
                    taskTypeCodeList = DBHelper._connection.Table<SM_SYS_ReferenceCodes>().Where(p => p.ReferenceCode == data.ReferenceCode).Select(x => x.ReferenceCodeId).ToList();
                }

                // Logs with a null TaskTypeCode are dropped here as well.
                irLogs = irLogs.Where(us => us.TaskTypeCode.HasValue && taskTypeCodeList.Contains(us.TaskTypeCode.Value)).ToList();
                var refCodesFinal = irLogs.Select(x => x.TaskTypeCode).ToList();
                var taskType = DBHelper._connection.Table<SM_SYS_ReferenceCodes>().Where(p => refCodesFinal.Contains(p.ReferenceCodeId)).ToList();
                syncObj.TaskType = taskType;
                foreach (var loadr in irLogs)
                {
                    // Runs one query per record for its mapping rows whose isDelete flag is false.
                    var loadReportMedia = DBHelper._connection.Table<SM_ML_TaskMediaMapping>().Where(x => x.TaskId == loadr.InspectionRecordsID && x.isDelete == false).ToList();

                    foreach (var media in loadReportMedia)
                    {
                        // Takes the first library entry for the media object; when none exists,
                        // the image lookup is skipped and MLs stays null.
                        media.MLs = DBHelper._connection.Table<SM_ML_MediaLibrary>().Where(x => x.MediaObjectId == media.MediaObjectId).FirstOrDefault();
                        if (media.MLs != null)
                        {
                            media.MLs.SM_ML_ShipPartImages = DBHelper._connection.Table<SM_ML_ShipPartImages>().Where(x => x.ImageId == media.MLs.ImageId).FirstOrDefault();
                            if (media.MLs.SM_ML_ShipPartImages != null)
                            {
                                // Clears the loaded bytes so the returned objects carry image
                                // metadata only.
                                media.MLs.SM_ML_ShipPartImages.ImageData = null;
                            }
                        }
                    }

                    // Converts the mappings into business objects in an observable collection and
                    // stores them on the record.
                    var taskMedia = AutoMapper.Mapper.Map<List<SM_ML_TaskMediaMapping>, ObservableCollection<TaskMediaMappingBO>>(loadReportMedia);
                    loadr.TaskMediaMapping = taskMedia;
                }

                syncObj.Inspectionrecords = irLogs;

                syncObj.SystemID = systemId;
                syncObj.ProjectId = projectID;
                return syncObj;
            }
            catch (Exception ex)
            {
                // Errors are logged with the project id, and the method then returns null, so
                // callers must handle a null result.
                DBHelper.TraceErrorLog(ex, projectID);
            }

            return null;
        }

        /// <summary>
        /// Gets the web images for local storage.
        /// </summary>
        public static List<SM_ML_ShipPartImages> GetWebImagesForLocalStorage()
        {
            // Reads the current project from DataFlowClass, so it must be set before this call.
            var projectId = DataFlowClass.ProjectId;
            var projectImagesList = DBHelper._connection.Table<SM_ML_MediaLibrary>().Where(c => c.ProjectId == projectId && c.IsDeleted == (bool?)false).ToList();
            var downloadedImageList = DBHelper._connection.Table<SM_ML_ShipPartImages>().Where(x => (x.ImageLocalPath == null || x.ImageLocalPath == "" || x.ImageLocalPath == string.Empty) && x.IsDeleted == (bool?)false && x.ImageData != null).ToList();
            // The inner join keeps only images that the project's non-deleted media reference and
            // skips zero-length data. An image referenced by two media rows appears twice. Results
            // are ordered by ImageId, highest first.
            return (from media in projectImagesList join shipPart in downloadedImageList on media.ImageId equals shipPart.ImageId where shipPart.ImageData.Length != 0 select shipPart).OrderByDescending(x => x.ImageId).ToList();
        }

        public static void UpdateImage(SM_ML_ShipPartImages Image)
        {
            // sqlite-net updates the row that matches the object's primary key, writing all mapped
            // columns.
            DBHelper._connection.Update(Image);
        }
        #endregion
    }
}
