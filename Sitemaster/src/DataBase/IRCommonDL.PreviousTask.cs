/*
 * Marks task media as deleted and unlinks their ship-part images, returns the Ids of the newest
 * site-spec revisions for a project, and looks up the inspection record of the task that comes
 * just before a given task type in TaskSequence order. Every method reads and writes tables
 * through the inherited _connection. The two static lookups find the previous task and its
 * inspection record in the same way, and differ only in the value they return. DeleteImages saves
 * each row with its own Update call inside the loop, so an exception partway through leaves the
 * earlier rows already saved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Sitemaster.Models;

namespace Sitemaster.DataBase
{
    public partial class IRCommonDL : DBHelper
    {
        #region Delete Images
        /// <summary>
        /// Deletes the images.
        /// Sets isDelete to true for file in SM_ML_TaskMediaMapping
        /// Unlinks the matching element in SM_ML_ShipPartImages
        /// </summary>
        /// <param name="mediaFiles">The media files.</param>
        /// <param name="inspectionRecordDeleteID">The inspection record delete identifier.</param>
        public void DeleteImages(List<SM_ML_TaskMediaMapping> mediaFiles, long inspectionRecordDeleteID)
        {
            // An empty list does nothing. Each media entry is marked deleted and saved whether or
            // not a library row or ship-part image is found for it.
            foreach (var media in mediaFiles)
            {
                media.isDelete = true;
                // Only the first library row with this MediaObjectId is used, and only the first
                // ship-part image with that row's ImageId is unlinked. Further matches stay as
                // they are.
                var MLList = _connection.Table<SM_ML_MediaLibrary>()
                     .Where(x => x.MediaObjectId == media.MediaObjectId).Select(a => a).FirstOrDefault();
                if (MLList != null)
                {
                    var shipPartImages = _connection.Table<SM_ML_ShipPartImages>()
                        .Where(y => y.ImageId == MLList.ImageId).Select(s => s).FirstOrDefault();
                    if (shipPartImages != null)
                    {
                        // The image is returned to an unlinked state: link, representative flag
                        // and label are cleared, FolderId is set to 1, and Sync is reset to 0 with
                        // the local time as UpdateDate.
                        shipPartImages.IsLinked = false;
                        shipPartImages.IsReprPhoto = false;
                        shipPartImages.FolderId = 1;
                        shipPartImages.LinkLabel = string.Empty;
                        shipPartImages.UpdateDate = DateTime.Now;
                        shipPartImages.Sync = 0;
                        _connection.Update(shipPartImages);
                    }
                }
                _connection.Update(media);
            }
        }
        #endregion

        #region Get Latest Site Spect Ids
        /// <summary>
        /// Both tables are loaded whole into memory and joined in LINQ, keeping only site specs
        /// whose main row belongs to projectId. A project with no site specs yields an empty list.
        /// </summary>
        public List<long> GetLatestSiteSpecIdsByProjectId(long projectId)
        {
            try
            {
                var siteSpec = _connection.Table<SM_SS_SiteSpec>().ToList();
                var siteSpecMain = _connection.Table<SM_SS_SiteSpecMain>().ToList();

                var filteredSiteSpec = new List<long>();

                var sitespecList = from SSSitespec in siteSpec
                                   join SSSitespecMain in siteSpecMain.Where(c => c.ProjectId == projectId) on
                                       SSSitespec.SiteSpecMainId equals SSSitespecMain.Id
                                   select SSSitespec;

                // Example: a group with rows (Rev 1, Seq 5), (Rev 2, Seq 1) and (Rev 2, Seq 3)
                // gives RevisionNo 2 and SeqNo 3. Seq 5 is ignored because it belongs to an older
                // revision.
                var latestRevisions = from e in sitespecList
                           group e by e.SiteSpecMainId
                    into a
                           select new
                           {
                               SiteSpecMainId = a.Key,
                               RevisionNo = a.Max(g => g.RevisionNo),
                               SeqNo = a.Where(h => h.RevisionNo == a.Max(g => g.RevisionNo)).Max(h => h.SeqNo)
                           };

                foreach (var record in latestRevisions)
                {
                    // A row is kept only if it holds the highest RevisionNo of its group and the
                    // highest SeqNo among that group's rows of that revision. Rows tied on both are
                    // all kept.
                    filteredSiteSpec.AddRange(sitespecList.Where(SS => SS.SiteSpecMainId == record.SiteSpecMainId && SS.RevisionNo == record.RevisionNo
                        && SS.SeqNo == record.SeqNo).Select(i => i.Id));
                }

                return filteredSiteSpec.ToList();
            }
            catch (Exception ex)
            {
                TraceErrorLog(ex);
            }
            // Null is returned only after an exception has been logged, so callers must tell null
            // apart from an empty list.
            return null;
        }

        #endregion
        #region Get Previous Task Duration
        /// <summary>
        /// Gets the previous inspection duration.
        /// </summary>
        /// <param name="TaskTypeCode">The task type code.</param>
        /// <param name="ProjectId">The project identifier.</param>
        /// <param name="hullmapId">The hullmap identifier.</param>
        /// <param name="PositionId">The position identifier.</param>
        public static TimeSpan? GetPreviousInspectionDuration(long? TaskTypeCode, long ProjectId, long? hullmapId, long? PositionId)
        {
            // If TaskTypeCode is null or has no match, FirstOrDefault yields 0, the search looks
            // for TaskSequence -1, and null follows unless such a row exists. Example: a current
            // sequence of 3 selects the first task type with sequence 2.
            var taskTypeCodes = _connection.Table<SM_IR_TaskTypeCodes>().ToList();
            int CurrentIndex = taskTypeCodes.Where(T => T.ReferenceCodeId == TaskTypeCode).Select(T => T.TaskSequence).FirstOrDefault();
            SM_IR_TaskTypeCodes PreviousTask = taskTypeCodes.Where(T => T.TaskSequence == CurrentIndex - 1).FirstOrDefault();
            if (PreviousTask == null)
                return null;
            // A hullmapId of null or 0 matches any record. Any other value matches either
            // HullMapId or IRLLVImageId. Only the first matching record is used.
            var inspectionRecord = _connection.Table<SM_IR_InspectionRecords>()
                   .Where(IR => IR.TaskTypeCode == PreviousTask.ReferenceCodeId
                            && IR.ProjectId == ProjectId
                            && (IR.HullMapId == hullmapId || IR.IRLLVImageId == hullmapId || hullmapId == null || hullmapId == 0)
                            && IR.SSISystemPositionId == PositionId)
                   .FirstOrDefault();
            // Null when no record matches, when the record lacks InspectionDate or StartTime, or
            // when it has no Duration.
            if (inspectionRecord != null)
                if (inspectionRecord.InspectionDate.HasValue && inspectionRecord.StartTime.HasValue)
                    return inspectionRecord.Duration;
            return null;

        }

        #endregion

        #region Get Previous Task Hours
        /// <summary>
        /// Gets the previous inspection hours.
        /// </summary>
        /// <param name="TaskTypeCode">The task type code.</param>
        /// <param name="ProjectId">The project identifier.</param>
        /// <param name="hullmapId">The hullmap identifier.</param>
        /// <param name="PositionId">The position identifier.</param>
        public static TimeSpan? GetPreviousInspectionHours(long? TaskTypeCode, long ProjectId, long? hullmapId, long? PositionId)
        {
            // The previous task and its record are found exactly as in
            // GetPreviousInspectionDuration.
            var taskTypeCodes = _connection.Table<SM_IR_TaskTypeCodes>().ToList();
            int CurrentIndex = taskTypeCodes.Where(T => T.ReferenceCodeId == TaskTypeCode).Select(T => T.TaskSequence).FirstOrDefault();
            SM_IR_TaskTypeCodes PreviousTask = taskTypeCodes.Where(T => T.TaskSequence == (CurrentIndex - 1)).FirstOrDefault();
            if (PreviousTask == null)
                return null;
            var inspectionRecord = _connection.Table<SM_IR_InspectionRecords>()
                   .Where(IR => IR.TaskTypeCode == PreviousTask.ReferenceCodeId
                            && IR.ProjectId == ProjectId
                            && (IR.HullMapId == hullmapId || IR.IRLLVImageId == hullmapId || hullmapId == null || hullmapId == 0)
                            && IR.SSISystemPositionId == PositionId)
                   .FirstOrDefault();
            // StartTime is returned, not Duration, under the same InspectionDate and StartTime
            // guard. Null results arise in the same cases as in GetPreviousInspectionDuration.
            if (inspectionRecord != null)
                if (inspectionRecord.InspectionDate.HasValue && inspectionRecord.StartTime.HasValue)
                    return inspectionRecord.StartTime.Value;
            return null;

        }
        #endregion
    }
}
