/*
 * Saves an inspection record to the local SQLite database, updating the stored row when the record
 * already has an id and inserting a new one otherwise. Before writing, it trims the notification
 * comment, merges the start time into the inspection date, and recomputes the completion,
 * exclamation and photo-required flags. The rules for these flags depend on the task type's
 * reference code, the IsActive flag, whether obligatory fields are present, and the media mappings
 * stored for the record. On update, the stored row serves as a working copy for the status
 * decisions, and the results are copied back onto the incoming object, which is the one written.
 * After a successful write, either path records a recent edit.
 */
using AutoMapper;
using Newtonsoft.Json;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using SQLite;
using SQLiteNetExtensions.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;

namespace Sitemaster.DataBase
{
    public partial class IRCommonDL : DBHelper
    {

        /// <summary>
        /// Returns the record's id after an update, the new row id after an insert, or 0 when an
        /// insert is skipped. The incoming object is changed in place, so the caller sees the
        /// recomputed flags.
        /// </summary>
        public long SaveUpdateInspectionRecord(SM_IR_InspectionRecords irData, bool IsActive = true, bool areObligatoryFieldsPresent = true)
        {
            // Progress value forced onto the AFPSR, CCSSR and FWCSR codes in both paths.
            var inspectionProgress = 100;

            // A null comment becomes empty, and a longer one keeps only its first 2000 characters.
            // For example, a 2500-character comment is saved as characters 0 to 1999.
            if (irData.NotificationComment == null)
            {
                irData.NotificationComment = "";
            }
            else if (irData.NotificationComment.Length > 2000)
            {
                irData.NotificationComment = irData.NotificationComment.Substring(0, 2000);
            }

            long inspectionRecordsID = 0;

            // The reference code chooses almost every branch below. A missing TaskTypeCode is
            // looked up as 0.
            string referenceCode = RCDL.GetReferenceCodeObject(irData.TaskTypeCode.GetValueOrDefault()).ReferenceCode;

            //combine inspection date with start time before saving to db
            if (!referenceCode.StartsWith("ACSR", StringComparison.CurrentCultureIgnoreCase)
                || referenceCode.StartsWith("DCSR", StringComparison.CurrentCultureIgnoreCase))
            {
                // For every code not starting with ACSR, the time of day already in InspectionDate
                // is discarded and the start time's hours and minutes are added to midnight of
                // that day. For example, a StartTime of 09:45:30 gives 09:45 on the inspection
                // date, so the seconds are lost. If either value is null, the date is left
                // untouched.
                if (irData.InspectionDate != null && irData.StartTime != null)
                    irData.InspectionDate = ((DateTime)irData.InspectionDate).Date.AddHours(Convert.ToDouble(irData.StartTime == null ? 00 : ((TimeSpan)irData.StartTime).Hours)).AddMinutes(Convert.ToDouble(irData.StartTime == null ? 00 : ((TimeSpan)irData.StartTime).Minutes));
            }

            //No survey check box is not available in data for secondary system .Setting no survey to value of Observed by
            if (checkIfSecondarySystems(Convert.ToInt32(irData.SSISystemPositionId)) &&
                referenceCode == "FISNP")
            {
                // For secondary systems with FISNP, NoSurvey is taken from ObserveredByValdalor.
                irData.NoSurvey = irData.ObserveredByValdalor;
            }
            // A positive id means the row already exists locally, so the update path runs. Zero or
            // a negative id goes to the insert path.
            if (irData.InspectionRecordsID > 0)
            {
                // irObjectDB holds the stored state before the edit. Its flags are rewritten below
                // as a scratch copy and are never saved themselves; only irData is passed to
                // Update.
                var irObjectDB = _connection.Table<SM_IR_InspectionRecords>().Where(x => x.InspectionRecordsID == irData.InspectionRecordsID).FirstOrDefault();

                if (referenceCode.StartsWith("ACSR"))
                {
                    // Progress for ACSR records is adjusted using both the incoming and the stored
                    // record, before any flags are changed.
                    UpdateDCInspectionProgress(irData, irObjectDB);
                }
                // The old NoSurvey value is captured before it is overwritten, so the false to
                // true change can be detected and the photo branches below can tell a fresh
                // no-survey from one already stored.
                var noSurveyDB = irObjectDB.NoSurvey;
                irObjectDB.NoSurvey = irData.NoSurvey;
                // Images are removed only when the record moves from surveyed to no survey, so
                // saving a record that was already no survey does not search or delete media
                // again.
                if (!noSurveyDB && irObjectDB.NoSurvey)
                {
                    //Remove associated images
                    var media = _connection.Table<SM_ML_TaskMediaMapping>().Where(x => x.TaskId == irData.InspectionRecordsID && x.isDelete == false).ToList();
                    if (media != null && media.Any())
                    {
                        DeleteImages(media, irData.InspectionRecordsID);
                    }
                }

                // For DCSR, both the general check and the multi-zone check must pass. A failure
                // marks the record incomplete and flags the exclamation on both objects. On
                // success only the exclamation is cleared, and the incoming CompleteStatus is kept
                // as sent.
                var validateCompleteStatusMultizoneDC = false;
                if (referenceCode.StartsWith("DCSR", StringComparison.CurrentCultureIgnoreCase))
                {
                    var completeStatusGeneral = CompleteStatusGeneral(ToInspectionRecordBO(irData));
                    validateCompleteStatusMultizoneDC = ValidateCompleteStatusDCForMultiZone(ToInspectionRecordBO(irData));
                    if (!completeStatusGeneral || !validateCompleteStatusMultizoneDC)
                    {
                        irData.CompleteStatus = false;
                        irData.ExclamationStatus = true;
                        irObjectDB.ExclamationStatus = true;
                    }
                    else
                    {
                        irObjectDB.ExclamationStatus = false;
                        irData.ExclamationStatus = false;
                    }
                }
                // The same rule for ACSR, using the AC multi-zone validation.
                if (referenceCode.StartsWith("ACSR", StringComparison.CurrentCultureIgnoreCase))
                {
                    var completeStatusGeneral = CompleteStatusGeneral(ToInspectionRecordBO(irData));
                    var validateCompleteStatusMultizoneAC = ValidateCompleteStatusACForMultiZone(ToInspectionRecordBO(irData));
                    if (!completeStatusGeneral || !validateCompleteStatusMultizoneAC)
                    {
                        irData.CompleteStatus = false;
                        irData.ExclamationStatus = true;
                        irObjectDB.ExclamationStatus = true;
                    }
                    else
                    {
                        irObjectDB.ExclamationStatus = false;
                        irData.ExclamationStatus = false;
                    }
                }

                // An ACSR record with no attendance (null or 0) is always incomplete with an
                // exclamation, even if the checks above passed.
                if (referenceCode.StartsWith("ACSR", StringComparison.CurrentCultureIgnoreCase))
                {
                    if ((irData.Attendance == null || irData.Attendance == 0))
                    {
                        irData.CompleteStatus = false;
                        irData.ExclamationStatus = true;
                        irObjectDB.ExclamationStatus = true;
                    }
                }

                // Snapshot of the incoming completion after validation. The inactive branch
                // compares against this while it rewrites the stored row's flags.
                var completestatus = irData.CompleteStatus;
                // In the inactive case, completion is rebuilt on the stored row from NoSurvey, the
                // no-photo flag and the media actually stored, then copied back at the end. In the
                // active case, only the incoming photo and exclamation flags decide completion.
                if (IsActive == false)
                {
                    // No survey implies that no photo is needed. The record is complete if it was
                    // sent complete or without an exclamation.
                    if (irObjectDB.NoSurvey)
                    {
                        //Then no photo also should be set as Yes eg: map related Inspection from office
                        if (completestatus == true || irData.ExclamationStatus == false)
                        {
                            irObjectDB.NoPhotoAvailable = true;
                            irObjectDB.CompleteStatus = true;
                        }
                        else
                        {
                            irObjectDB.NoPhotoAvailable = true;
                            irObjectDB.CompleteStatus = false;
                        }
                    }
                    else
                    {

                        // The no-photo flag was already set on a surveyed record, so the same
                        // completion rule applies.
                        if (irObjectDB.NoPhotoAvailable == true && noSurveyDB == false)
                        {
                            if (completestatus == true || irData.ExclamationStatus == false)
                            {
                                irObjectDB.NoPhotoAvailable = true;
                                irObjectDB.CompleteStatus = true;
                            }
                            else
                            {
                                irObjectDB.NoPhotoAvailable = true;
                                irObjectDB.CompleteStatus = false;
                            }
                        }
                        else if (irObjectDB.NoPhotoAvailable == true && noSurveyDB == true)
                        {
                            // The record was no survey before and is surveyed now, so the
                            // inherited no-photo flag is dropped and the record becomes incomplete
                            // until photos are attached.
                            irObjectDB.NoPhotoAvailable = false;
                            irObjectDB.CompleteStatus = false;
                        }
                        else
                        {
                            //For Scheduled Reports from office.. Even the images have been associated complete status is checked. for Photo has been checked again
                            if (irObjectDB.NoPhotoAvailable != true)
                            {
                                // Counts the media mappings for this task that are not deleted, in
                                // the database rather than on the incoming object.
                                if (_connection.Table<SM_ML_TaskMediaMapping>().Where(a => a.TaskId == irData.InspectionRecordsID && a.isDelete == false).ToList().Count > 0)
                                {
                                    if (completestatus == true || irData.ExclamationStatus == false)
                                    {
                                        irObjectDB.NoPhotoAvailable = false;
                                        irObjectDB.CompleteStatus = true;
                                    }
                                    else if (completestatus == false)
                                    {
                                        // Incomplete with stored media: the stored row is marked
                                        // incomplete only when the incoming record claims no photo
                                        // or carries mappings. Otherwise the stored flags stay as
                                        // they were loaded.
                                        if (irData.NoPhotoAvailable == true || (irData.TaskMediaMapping != null && irData.TaskMediaMapping.Count > 0))
                                        {
                                            irObjectDB.NoPhotoAvailable = irObjectDB.NoPhotoAvailable == true ? true : false;
                                            irObjectDB.CompleteStatus = false;
                                        }
                                    }
                                }
                                else
                                {
                                    // No stored media and no no-photo flag means a photo is still
                                    // missing, so the record is incomplete.
                                    irObjectDB.NoPhotoAvailable = false;
                                    irObjectDB.CompleteStatus = false;
                                }
                            }
                        }
                    }
                    // A photo is obligatory when the no-photo flag is not set and no live media
                    // mapping exists. This recounts after the branches above, so it reflects any
                    // images deleted earlier.
                    irObjectDB.PhotoObligatoryStatusMobile = irObjectDB.NoPhotoAvailable != true && _connection.Table<SM_ML_TaskMediaMapping>().Where(a => a.TaskId == irData.InspectionRecordsID && a.isDelete == false).ToList().Count == 0;
                    // && binds tighter than ||, so the exclamation is set when the record is
                    // incomplete for a reason other than a missing photo, or when the incoming
                    // record already had one. An incomplete record whose only gap is the photo
                    // gets no exclamation from the first half.
                    if (irObjectDB.CompleteStatus == false && !irObjectDB.PhotoObligatoryStatusMobile || irData.ExclamationStatus == true)
                    {
                        irObjectDB.ExclamationStatus = true;
                    }
                    if (irObjectDB.CompleteStatus == true || irObjectDB.ExclamationStatus == false)
                    {
                        // Missing obligatory fields override every result above and leave the
                        // record incomplete with an exclamation.
                        if (areObligatoryFieldsPresent == false)
                        {
                            irObjectDB.CompleteStatus = false;
                            irObjectDB.ExclamationStatus = true;
                        }
                    }
                    // An incoming record without an exclamation clears the stored one when the
                    // obligatory fields are present. For example, an incomplete record with stored
                    // media and an incoming exclamation of false is flagged by the check above and
                    // then cleared here.
                    if (irData.ExclamationStatus == false)
                    {
                        if (areObligatoryFieldsPresent)
                        {
                            irObjectDB.ExclamationStatus = false;
                        }
                    }
                    // These copies are needed because only irData is written. Without them, the
                    // inactive-branch results would be lost.
                    irData.ExclamationStatus = irObjectDB.ExclamationStatus;
                    irData.CompleteStatus = irObjectDB.CompleteStatus;
                    irData.NoPhotoAvailable = irObjectDB.NoPhotoAvailable;
                    irData.PhotoObligatoryStatusMobile = irObjectDB.PhotoObligatoryStatusMobile;
                }
                else
                {
                    // Active records: completion follows only the photo-required and exclamation
                    // flags. Any CompleteStatus computed above is replaced.
                    if (irData.PhotoObligatoryStatusMobile == true || irData.ExclamationStatus == true)
                    {
                        irData.CompleteStatus = false;
                    }
                    else
                    {
                        irData.CompleteStatus = true;
                    }
                }

                // These three codes are always saved at full progress on update.
                if (referenceCode == "AFPSR" || referenceCode == "CCSSR" || referenceCode == "FWCSR")
                {
                    irData.InspectionProgress = inspectionProgress;
                }
                // Secondary systems never show an exclamation, whatever was decided above.
                if (checkIfSecondarySystems(irData.SSISystemPositionId.GetValueOrDefault()))
                {
                    irData.ExclamationStatus = false;

                }
                // The server id and sync time are kept from the stored row, so the incoming object
                // cannot overwrite them. The edit marks the record as pending for both mobile and
                // web sync; one already waiting for upload (Sync 0 or 2) keeps its value.
                irData.WebInspectionRecordsID = irObjectDB.WebInspectionRecordsID;
                // Sync 1 and any other value go back to 0. Only 2 is kept.
                irData.Sync = irObjectDB.Sync == 2 ? 2 : 0;
                irData.IsWebSync = false;
                // The local time is stored, and the recent-edit entry receives the same moment
                // converted to UTC.
                irData.UpdatedDate = DateTime.Now;
                irData.SyncDateTime = irObjectDB.SyncDateTime;
                _connection.Update(irData);
                inspectionRecordsID = irData.InspectionRecordsID;
                //Save recent Vessels Records if record is updated
                RecentEdit(irData, false, irData.UpdatedDate.GetValueOrDefault().ToUniversalTime());
            }
            else
            {

                // Unlike the update path, a passing DCSR check on insert also sets CompleteStatus
                // to true.
                if (referenceCode.StartsWith("DCSR", StringComparison.CurrentCultureIgnoreCase))
                {
                    var completeStatusGeneral = CompleteStatusGeneral(ToInspectionRecordBO(irData));
                    var validateCompleteStatusMultizoneDC = ValidateCompleteStatusDCForMultiZone(ToInspectionRecordBO(irData));
                    if (!completeStatusGeneral || !validateCompleteStatusMultizoneDC)
                    {
                        irData.CompleteStatus = false;
                        irData.ExclamationStatus = true;
                    }
                    else
                    {
                        irData.CompleteStatus = true;
                        irData.ExclamationStatus = false;
                    }
                }
                if (referenceCode.StartsWith("ACSR", StringComparison.CurrentCultureIgnoreCase))
                {
                    var completeStatusGeneral = CompleteStatusGeneral(ToInspectionRecordBO(irData));
                    var validateCompleteStatusMultizoneAC = ValidateCompleteStatusACForMultiZone(ToInspectionRecordBO(irData));
                    if (!completeStatusGeneral || !validateCompleteStatusMultizoneAC)
                    {
                        irData.CompleteStatus = false;
                        irData.ExclamationStatus = true;
                    }
                    else
                    {
                        irData.CompleteStatus = true;
                        irData.ExclamationStatus = false;
                    }
                }
                // Inactive inserts: a no-survey reason code means no photo is needed, and the
                // exclamation mirrors completion. Without a reason code, a photo is required and
                // the record is incomplete, while the exclamation is left as sent.
                if (IsActive == false)
                {

                    if (irData.ReasonCodeForNoSurvey != null)
                    {
                        irData.NoPhotoAvailable = true;

                        if (irData.CompleteStatus == true)
                        {
                            irData.ExclamationStatus = false;
                        }
                        else
                        {
                            irData.ExclamationStatus = true;
                        }
                        irData.PhotoObligatoryStatusMobile = false;
                    }
                    else
                    {
                        irData.NoPhotoAvailable = false;
                        irData.CompleteStatus = false;
                        irData.PhotoObligatoryStatusMobile = true;
                    }
                    if (irData.CompleteStatus == true || irData.ExclamationStatus == false)
                    {
                        // Missing obligatory fields override the result, as in the update path.
                        if (areObligatoryFieldsPresent == false)
                        {
                            irData.CompleteStatus = false;
                            irData.ExclamationStatus = true;
                        }
                    }
                }
                else
                {
                    // Active inserts: a photo is needed unless the record claims no photo or
                    // carries media mappings.
                    if (irData.NoPhotoAvailable == true || (irData.TaskMediaMapping != null && irData.TaskMediaMapping.Count > 0))
                    {
                        irData.PhotoObligatoryStatusMobile = false;
                    }
                    else
                    {
                        irData.PhotoObligatoryStatusMobile = true;//Field has not attached photo so color should be set as exclamation
                        irData.CompleteStatus = false;
                    }

                }
                if (referenceCode.StartsWith("ACSR", StringComparison.CurrentCultureIgnoreCase))
                {
                    // Missing attendance on ACSR is rechecked after the photo rules, so it always
                    // wins.
                    if ((irData.Attendance == null || irData.Attendance == 0))
                    {
                        irData.CompleteStatus = false;
                        irData.ExclamationStatus = true;
                    }
                }

                if (checkIfSecondarySystems(irData.SSISystemPositionId.GetValueOrDefault()))
                {
                    // Secondary systems drop the exclamation here too, after all other rules.
                    irData.ExclamationStatus = false;
                }

                irData.CreatedDate = DateTime.Now; //Created Date is always derived from device

                // Sync time starts as DateTime.MinValue, formatted in the same text pattern used
                // for sync times.
                irData.SyncDateTime = DateTime.MinValue.ToString("yyyy-MM-dd HH:mm:ss");
                bool isInserted = false;

                // For these codes a new row is saved only if no non-deleted, progressed record
                // exists for the same project, system position and task type. The match is
                // narrowed by HullMapId or IRLLVImageId when set. If both are set, the
                // IRLLVImageId query replaces the hull-map result.
                if (referenceCode == "AFPSR" || referenceCode == "CCSSR" || referenceCode == "FWCSR")
                {
                    irData.InspectionProgress = inspectionProgress;

                    List<SM_IR_InspectionRecords> lstRecords = null;
                    if (irData.HullMapId != null)
                    {
                        lstRecords = _connection.Table<SM_IR_InspectionRecords>().Where(x => x.ProjectId == irData.ProjectId
                       && x.IsDeleted == false && x.SSISystemPositionId == irData.SSISystemPositionId && x.WorkstepProgressed == true
                       && x.HullMapId == irData.HullMapId && x.TaskTypeCode == irData.TaskTypeCode).ToList();
                    }
                    if (irData.IRLLVImageId != null)
                    {

                        lstRecords = _connection.Table<SM_IR_InspectionRecords>().Where(x => x.ProjectId == irData.ProjectId
                        && x.IsDeleted == false && x.SSISystemPositionId == irData.SSISystemPositionId && x.WorkstepProgressed == true
                        && x.IRLLVImageId == irData.IRLLVImageId && x.TaskTypeCode == irData.TaskTypeCode).ToList();
                    }

                    if (irData.HullMapId == null && irData.IRLLVImageId == null)
                    {
                        lstRecords = _connection.Table<SM_IR_InspectionRecords>().Where(x => x.ProjectId == irData.ProjectId
                      && x.IsDeleted == false && x.SSISystemPositionId == irData.SSISystemPositionId && x.WorkstepProgressed == true
                       && x.TaskTypeCode == irData.TaskTypeCode).ToList();
                    }
                    // A matching record blocks the insert, so the method returns 0 and no recent
                    // edit is recorded.
                    if (lstRecords.Count == 0)
                    {
                        _connection.Insert(irData);
                        isInserted = true;
                    }
                }
                else
                {
                    // Other codes are inserted only with progress above 0. A record with no
                    // progress is not stored and 0 is returned.
                    if (irData.InspectionProgress > 0)
                    {
                        _connection.Insert(irData);
                        isInserted = true;
                    }
                }
                if (isInserted)
                {
                    // The row id is read right after Insert on the same connection, so it belongs
                    // to this row. It is written back so the caller's object carries its new id.
                    inspectionRecordsID = _connection.ExecuteScalar<int>("SELECT last_insert_rowid()");
                    irData.InspectionRecordsID = inspectionRecordsID;
                    //Save recent Vessels Records if new record is created
                    RecentEdit(irData, true, irData.CreatedDate.GetValueOrDefault().ToUniversalTime());
                }
            }

            // 0 here means nothing was inserted.
            return inspectionRecordsID;
        }

    }
}
