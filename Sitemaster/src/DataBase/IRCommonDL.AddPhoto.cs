/*
 * Recomputes an inspection record's photo and completion flags after a photo activity and saves
 * the record to the local SQLite store. The method reads the stored row and sets NoPhotoAvailable
 * and CompleteStatus from that row's NoSurvey and NoPhotoAvailable values, the caller's status
 * flags and the count of undeleted media mappings. It then derives the photo-obligatory and
 * exclamation flags. These results are copied onto the passed business object, which is stamped
 * with the first stored user and the current time, mapped to an entity and written back.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using SQLite;
using Sitemaster.Models;
using System.Linq;
using Sitemaster.Models.BusinessModel;
using AutoMapper;


namespace Sitemaster.DataBase
{
    public partial class IRCommonDL : DBHelper
    {
        public bool UpdateIR_AddPhotoActivity(InspectionRecordBO IR)
        {
            try
            {
                // Records with an ID of zero or less are skipped without any write, yet the method
                // still returns true.
                if (IR.InspectionRecordsID > 0)
                {
                    // The stored row must exist; a null result makes the next property access
                    // throw, which the catch logs and rethrows.
                    SM_IR_InspectionRecords IREntity = _connection.Table<SM_IR_InspectionRecords>().Where(x => x.InspectionRecordsID == IR.InspectionRecordsID).FirstOrDefault();
                    bool? completeStatus = IR.CompleteStatus;
                    long? SSISystemPositionId = IR.SSISystemPositionId;
                    // A null position ID is checked as 0.
                    bool IsSecondarySystems = this.checkIfSecondarySystems(SSISystemPositionId.GetValueOrDefault());

                    // A no-survey record that is not a secondary system always keeps
                    // NoPhotoAvailable true; only completion depends on the caller's flags.
                    if (IREntity.NoSurvey == true && IsSecondarySystems != true)
                    {
                        if (completeStatus == true || IR.ExclamationStatus == false)
                        {
                            IREntity.NoPhotoAvailable = true;
                            IREntity.CompleteStatus = true;
                        }
                        else
                        {
                            IREntity.NoPhotoAvailable = true;
                            IREntity.CompleteStatus = false;
                        }
                    }
                    else
                    {
                        if (IREntity.NoPhotoAvailable == true)
                        {
                            if (completeStatus == true || IR.ExclamationStatus == false)
                            {
                                IREntity.NoPhotoAvailable = true;
                                IREntity.CompleteStatus = true;
                            }
                            else
                            {
                                IREntity.NoPhotoAvailable = true;
                                IREntity.CompleteStatus = false;
                            }

                            // Media attached on the business object overrides the no-photo flag
                            // that was set just above.
                            if (IR.TaskMediaMapping != null && IR.TaskMediaMapping.Count > 0)
                            {
                                IREntity.NoPhotoAvailable = false;
                            }

                        }
                        else if (IREntity.NoPhotoAvailable != true)
                        {
                            // Counts the media mapping rows for this record that are not marked
                            // deleted.
                            if (_connection.Table<SM_ML_TaskMediaMapping>().Where(a => a.TaskId == IR.InspectionRecordsID && a.isDelete == false).ToList().Count > 0)
                            {
                                if (completeStatus == true || IR.ExclamationStatus == false)
                                {
                                    IREntity.NoPhotoAvailable = false; // Photo obligation             
                                    IREntity.CompleteStatus = true;
                                }
                                else if (completeStatus == false)
                                {
                                    if (IR.NoPhotoAvailable == true || (IR.TaskMediaMapping != null && IR.TaskMediaMapping.Count > 0))
                                    {
                                        // In this branch the stored flag is not true, so this
                                        // yields false and turns a null into false.
                                        IREntity.NoPhotoAvailable = IREntity.NoPhotoAvailable == true;
                                        IREntity.CompleteStatus = false;
                                    }
                                }
                            }
                            else
                            {
                                IREntity.NoPhotoAvailable = false;
                                IREntity.CompleteStatus = false;
                            }
                        }
                    }

                    // A photo is still required only when the record is not flagged as having no
                    // photo and has no undeleted media rows. For example, NoPhotoAvailable false
                    // with zero media rows gives true; any media row or a true no-photo flag gives
                    // false.
                    IREntity.PhotoObligatoryStatusMobile = IREntity.NoPhotoAvailable != true && !(_connection.Table<SM_ML_TaskMediaMapping>().Where(a => a.TaskId == IR.InspectionRecordsID && a.isDelete == false).ToList().Count > 0);
                    // ExclamationStatus is only ever raised here, never cleared, so in every other
                    // case the stored value carries through.
                    if (IREntity.CompleteStatus == false && !IREntity.PhotoObligatoryStatusMobile)
                    {
                        IREntity.ExclamationStatus = true;
                    }
                    // The computed flags are copied onto the business object because the entity
                    // written below is mapped from it, not from IREntity.
                    IR.ExclamationStatus = IREntity.ExclamationStatus;
                    IR.CompleteStatus = IREntity.CompleteStatus;
                    IR.NoPhotoAvailable = IREntity.NoPhotoAvailable;
                    IR.PhotoObligatoryStatusMobile = IREntity.PhotoObligatoryStatusMobile;


                    IR.Sync = 0;
                    IR.IsWebSync = false;

                    // Takes the first user row; an empty table makes ElementAt throw.
                    long EmployeeId = _connection.Table<SM_Mob_UserDetails>().ToList().ElementAt(0).EmployeeId;
                    IR.UpdatedBy = EmployeeId;
                    IR.UpdatedDate = DateTime.Now;
                    var updateIR = Mapper.Map<SM_IR_InspectionRecords>(IR);
                    // Update matches the row by its primary key.
                    _connection.Update(updateIR);
                }
                return true;
            }
            catch (Exception ex)
            {
                DBHelper.TraceErrorLog(ex, 0, "", Sitemaster.Models.IncompleteSyncStatus.OtherError);
                throw ex;
            }
        }
    }
}
