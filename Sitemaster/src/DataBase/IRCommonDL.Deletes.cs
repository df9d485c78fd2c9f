/*
 * Marks an inspection record and its child rows as deleted, and reopens project sub-phases that no
 * longer have supporting records. Most helpers take rows the caller has already loaded, set each
 * row's delete flag, and write them back with one sqlite-net UpdateAll call that runs in a
 * transaction. Recent edits and audio rows are removed outright by inspection record id instead.
 * DeleteSubPhase maps a task type's reference code to one or more sub-phase codes.
 * CheckAndDeleteSubPhase then sets the matching project phase's Status to false when no
 * progressed, undeleted record of a related task type remains in the project. GetMultiZoneData
 * returns the zone ids of every undeleted record that shares a grouping id with the given record.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SQLite;
using Sitemaster.Models;
using Sitemaster.Models.DBModels;
using Plugin.Connectivity;
using Sitemaster.Constants;
using AutoMapper;
using Sitemaster.Models.BusinessModel;
namespace Sitemaster.DataBase
{
    public partial class IRCommonDL : DBHelper
    {
        #region soft Delete

        /// <summary>
        /// A hard delete, not a soft one. The record argument only gates the call; rows are matched
        /// by the id parameter, not by the record's own id.
        /// </summary>
        private void DeleteRecentEdits(SM_IR_InspectionRecords inspectionRecords, long inspectionRecordDeleteID)
        {
            if (inspectionRecords != null)
            {
                _connection.Table<SM_SYS_RecentEdits>().Delete(x => x.InspectionRecordId == inspectionRecordDeleteID);
            }
        }

        private void DeleteSubPhase(long TaskTypeId, long ProjectId)
        {
            // The reference code of the task type decides which sub-phases must be rechecked after
            // a record of that type is deleted.
            string referenceCode = RCDL.GetReferenceCodeModel(TaskTypeId).ReferenceCode;

            // Codes not listed here match no case, so nothing is checked. AFPSR is the only code
            // that checks two sub-phases.
            switch (referenceCode)
            {
                case "AFPSR":
                    CheckAndDeleteSubPhase("SPSIS", ProjectId, TaskTypeId);
                    CheckAndDeleteSubPhase("SPFIF", ProjectId, TaskTypeId);
                    break;
                case "FWCSR":
                case "CCSSR":
                    CheckAndDeleteSubPhase("SPSIS", ProjectId, TaskTypeId);
                    break;
                case "SRPSR":
                    CheckAndDeleteSubPhase("SPSPS", ProjectId, TaskTypeId);
                    break;
                case "ACSR1":
                    CheckAndDeleteSubPhase("SPAIS", ProjectId, TaskTypeId);
                    break;
                case "FISNP":
                    CheckAndDeleteSubPhase("SPFIF", ProjectId, TaskTypeId);
                    break;
            }
        }

        private void CheckAndDeleteSubPhase(string SubPhaseCode, long ProjectId, long TaskTypeCode)
        {
            // Any exception from the lookups or the update is caught and discarded, so the caller
            // sees no error and the phase may be left unchanged.
            try
            {
                var RefIds = new List<long>();

                switch (SubPhaseCode)
                {
                    case "SPSIS":
                        // SPSIS gathers the ids of all three report types that map to it in
                        // DeleteSubPhase. A record of any of them keeps the sub-phase open.
                        RefIds = _connection.Table<SM_SYS_ReferenceCodes>().Where(x => x.ReferenceCode == "AFPSR" || x.ReferenceCode == "FWCSR" || x.ReferenceCode == "CCSSR").Select(x => x.ReferenceCodeId).ToList();
                        break;

                    case "SPSPS":
                        RefIds = _connection.Table<SM_SYS_ReferenceCodes>().Where(x => x.ReferenceCode == "SRPSR").Select(x => x.ReferenceCodeId).ToList();
                        break;

                    case "SPAIS":
                        RefIds = _connection.Table<SM_SYS_ReferenceCodes>().Where(x => x.ReferenceCode == "ACSR1").Select(x => x.ReferenceCodeId).ToList();
                        break;

                    // SPFIF is handled entirely by CheckIfAllFIComplete. RefIds stays empty, so
                    // the shared check below is skipped for it.
                    case "SPFIF":
                        CheckIfAllFIComplete(ProjectId, false);
                        break;
                }

                if (RefIds.Count() > 0)
                {
                    // Counts project records of the related task types that are not deleted (a
                    // null flag counts as not deleted) and have WorkstepProgressed true. For
                    // example, if one progressed FWCSR record remains after an AFPSR record is
                    // deleted, the count is 1 and the SPSIS phase keeps its status.
                    var HasInsepctionRecordForSPSIS = _connection.Table<SM_IR_InspectionRecords>()
                        .Where(x => RefIds.Contains((long)x.TaskTypeCode) && x.ProjectId == ProjectId && x.IsDeleted != true && x.WorkstepProgressed == true).Count();

                    if (HasInsepctionRecordForSPSIS == 0)
                    { 
                        // If the sub-phase code has no reference code row, FirstOrDefault yields
                        // null. The resulting exception is swallowed by the catch below, leaving
                        // the phase untouched.
                        long SubPhaseId = RCDL.GetReferenceCodeList(SubPhaseCode).FirstOrDefault().ReferenceCodeId;

                        // Only the first undeleted phase row for this sub-phase and project is
                        // changed.
                        var projectPhase = _connection.Table<SM_ProjectPhase>().Where(x => x.SubPhaseID == SubPhaseId && x.ProjectID == ProjectId && x.IsDeleted != true).FirstOrDefault();

                        if (projectPhase != null)
                        {
                            projectPhase.Status = false;
                            _connection.Update(projectPhase);
                        }
                    }
                }
            }
            catch (Exception ex)
            { }
        }

        #endregion

        #region Multizone
        public static List<MultizoneBO> GetMultiZoneData(long inspectionRecordId, bool isHull)
        { 
            var zones = new List<MultizoneBO>();
            
                var record = _connection.Table<SM_IR_InspectionRecords>().Where(w => w.InspectionRecordsID == inspectionRecordId && w.IsDeleted != true).FirstOrDefault();

                // A missing record gives a null grouping id. The lifted comparison null > 0 is
                // false, so an empty list is returned, as it is for a zero or negative grouping
                // id.
                long? groupingID = record?.GroupingID;

                if (groupingID > 0)
                {
                    // The whole table is read before filtering, so the grouping filter runs in
                    // memory. The result includes the starting record itself. ZoneId is taken from
                    // HullMapId when isHull is true and from IRLLVImageId otherwise, with 0 when
                    // that value is null.
                    zones = _connection.Table<SM_IR_InspectionRecords>().ToList().Where(x => x.GroupingID == groupingID && x.IsDeleted != true).ToList()
                     .Select(r => new MultizoneBO
                     {
                         InspectionRecordId = r.InspectionRecordsID,
                         ZoneId = isHull ? r.HullMapId.GetValueOrDefault() : r.IRLLVImageId.GetValueOrDefault(),
                         InspectionProgress = r.InspectionProgress
                     }).ToList();
                }
            return zones;
        } 
        #endregion

        #region Delete Inspection Record
        /// <summary>
        /// Only the record's own flag is set here. Its child rows are flagged by the helpers below.
        /// </summary>
        private void DeleteInspectionRecord(SM_IR_InspectionRecords inspectionRecords, long inspectionRecordDeleteID)
        {
            if (inspectionRecords != null)
            {
                inspectionRecords.IsDeleted = true;
                _connection.Update(inspectionRecords);
            }
        }
        #endregion

        #region Delete Measurement Findings Record
        /// <summary>
        /// As in the helpers below that use UpdateAll, a null or empty list is a no-op. Otherwise
        /// every row is flagged first and then written in a single transactional UpdateAll.
        /// </summary>
        private void DeleteMeasurementsFindings(List<SM_IR_MeasurementFindings> measurementFindings, long inspectionRecordDeleteID)
        {
            if (measurementFindings != null && measurementFindings.Count > 0)
            {
                foreach (var item in measurementFindings)
                {
                    item.IsDeleted = true;
                }
                _connection.UpdateAll(measurementFindings, true);
            }
        }
        #endregion

        #region Delete Measurement Record
        private void DeleteMeasurements(List<SM_IR_Measurements> measurements, long inspectionRecordDeleteID)
        {
            if (measurements != null && measurements.Count > 0)
            {
                foreach (var item in measurements)
                {
                    item.IsDeleted = true;
                }
                _connection.UpdateAll(measurements, true);
            }
        }
        #endregion

        #region Delete Coating Defects Record
        private void DeleteCoatingDefectsInfo(List<SM_IR_CoatingDefects> coatingDefects, long inspectionRecordDeleteID)
        {
            if (coatingDefects != null && coatingDefects.Count > 0)
            {
                foreach (var item in coatingDefects)
                {
                    item.IsDeleted = true;
                }
                _connection.UpdateAll(coatingDefects, true);
            }
        }
        #endregion

        #region Delete Ambient Record
        private void DeleteAmbient(List<SM_IR_AC_AmbientConditions> ambientConditions, long inspectionRecordDeleteID)
        {
            if (ambientConditions != null && ambientConditions.Count > 0)
            {
                foreach (var item in ambientConditions)
                {
                    item.IsDeleted = true;
                }
                _connection.UpdateAll(ambientConditions, true);
            }
        }
        #endregion

        #region Delete Product Record
        /// <summary>
        /// Unlike the other helpers, this one is public and writes each product row on its own. It
        /// also cascades to AC components linked by ProductInfoId.
        /// </summary>
        public void DeleteProductInfo(List<SM_IR_ProductsInfo> productsInfo, long inspectionRecordDeleteID)
        {
            if (productsInfo != null && productsInfo.Count > 0)
            {
                foreach (var item in productsInfo)
                {
                    item.IsDeleted = true;
                    _connection.Update(item);

                    // Only components whose IsDeleted equals false are picked up; rows already
                    // flagged are not written again.
                    var acComponent = _connection.Table<SM_IR_AC_Component>().Where(a => a.ProductInfoId == item.ProductsInfoId && a.IsDeleted == false).ToList();
                    foreach (var q in acComponent)
                    {
                        q.IsDeleted = true;
                        _connection.Update(q);
                    }
                }
            }
        }
        #endregion

        #region Additional Operation Record
        private void DeleteAdditionalOperation(List<SM_IR_AdditionalOperations> additionalOperations, long inspectionRecordDeleteID)
        {
            if (additionalOperations != null && additionalOperations.Count > 0)
            {
                foreach (var item in additionalOperations)
                {
                    item.IsDeleted = true;
                }
                _connection.UpdateAll(additionalOperations, true);
            }
        }
        #endregion

        #region Finding Record
        private void DeleteFindings(List<SM_IR_InspectionFindings> findings, long inspectionRecordDeleteID)
        {
            if (findings != null && findings.Count > 0)
            {
                foreach (var item in findings)
                {
                    // This model's flag is IsDelete rather than IsDeleted, so the flag name must
                    // match the model when this code is changed.
                    item.IsDelete = true;
                }
                _connection.UpdateAll(findings, true);
            }
        }
        #endregion

        #region Method Extent
        private void DeleteExtent(List<SM_IR_Steps> methodExtent, long inspectionRecordDeleteID)
        {
            if (methodExtent != null && methodExtent.Count > 0)
            {
                foreach (var item in methodExtent)
                {
                    item.IsDeleted = true;
                }
                _connection.UpdateAll(methodExtent, true);
            }
        }
        #endregion

        #region Attendee Details
        private void DeleteAttendees(List<SM_IR_Attendees> attendees, long inspectionRecordDeleteID)
        {
            if (attendees != null && attendees.Count > 0)
            {
                foreach (var item in attendees)
                {
                    // Attendees use a lowercase isDelete flag, which differs again from the other
                    // models.
                    item.isDelete = true;
                }
                _connection.UpdateAll(attendees, true);
            }
        }
        #endregion

        #region Delete Audio Files
        private void DeleteAudio(List<SM_IR_Audio> audioFiles, long inspectionRecordDeleteID)
        {
            // The list only has to be non-null: an empty list still removes every audio row stored
            // under the id. Nothing is soft-deleted here.
            if (audioFiles != null)
            {
                _connection.Table<SM_IR_Audio>().Delete(x => x.InspectionRecordId == inspectionRecordDeleteID);
            }
        }
        #endregion
    }
}
