/*
 * Maps a task type and an insert/edit mode to a screen-name string, and saves the child
 * collections of an inspection record through the shared SQLite connection. Every Save method uses
 * replace-all behaviour: when the list is non-null, it deletes every stored row of that table
 * linked to the given record id, then stamps each item with that id and inserts it one at a time.
 * A null list leaves stored rows untouched, while an empty list clears them. The parent record's
 * id must therefore be known before any Save method is called.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using Sitemaster.Models;
using Newtonsoft.Json;
using SQLite;
using SQLiteNetExtensions.Extensions;

namespace Sitemaster.DataBase
{
    public partial class IRCommonDL : DBHelper
    {
        /// <summary>
        /// Picks a screen name from three inputs. Only the plain insert and plain edit paths read
        /// the task type name; the non-spec CCS paths return fixed names. For example, a task type
        /// whose name is "coat_3_apply" with IsInsert true and sNonSpecCCS false is upper-cased to
        /// "COAT_3_APPLY" and yields "CreateNew-AC".
        /// </summary>
        public String GetScreenName(long TaskType, bool IsInsert, bool sNonSpecCCS)
        {
            // Stays empty and is returned as-is when the task type name matches no case below.
            string screenName = "";
            if (TaskType > 0)
            {
                // Upper-casing makes the match against the upper-case case labels insensitive to
                // how the name is stored.
                string taskTypeName = DBHelper.GetDBHelper().GetTaskType(TaskType).TaskTypeName.ToUpper();
                // The spec insert path is the only one that maps the task type to a "CreateNew-"
                // screen.
                if (IsInsert == true && sNonSpecCCS == false)
                {
                    switch (taskTypeName)
                    {
                        case "AFP_SURVEY":
                            screenName = "CreateNew-AFP";
                            break;

                        case "FW_CLEAN":
                            screenName = "CreateNew-FWC";
                            break;

                        case "CC_SURVEY":
                            screenName = "CreateNew-CCS";
                            break;

                        case "SURF_PREP":
                            screenName = "CreateNew-SP";
                            break;

                        // All eight coat-apply steps share one screen; a ninth coat type would
                        // fall to the default and return an empty string.
                        case "COAT_1_APPLY":
                        case "COAT_2_APPLY":
                        case "COAT_3_APPLY":
                        case "COAT_4_APPLY":
                        case "COAT_5_APPLY":
                        case "COAT_6_APPLY":
                        case "COAT_7_APPLY":
                        case "COAT_8_APPLY":
                            screenName = "CreateNew-AC";
                            break;

                        // All eight coat-dry steps likewise share one screen.
                        case "COAT_1_DRY":
                        case "COAT_2_DRY":
                        case "COAT_3_DRY":
                        case "COAT_4_DRY":
                        case "COAT_5_DRY":
                        case "COAT_6_DRY":
                        case "COAT_7_DRY":
                        case "COAT_8_DRY":
                            screenName = "CreateNew-DC";
                            break;

                        case "FINAL":
                            screenName = "CreateNew-FI";
                            break;

                        default:
                            break;
                    }

                    return screenName;
                }
                else if (IsInsert == true && sNonSpecCCS == true)
                {
                    // Non-spec CCS insert ignores the looked-up task type name entirely, even when
                    // it is not CC_SURVEY.
                    return screenName = "CreateNewNSP-CCS";
                }
                else if (IsInsert == false && sNonSpecCCS == true)
                {
                    return screenName = "EditNSP-CCS";
                }
                else
                {
                    // Reached only when IsInsert is false and sNonSpecCCS is false, mirroring the
                    // insert switch with "Edit-" names.
                    switch (taskTypeName)
                    {
                        case "AFP_SURVEY":
                            screenName = "Edit-AFP";
                            break;

                        case "FW_CLEAN":
                            screenName = "Edit-FWC";
                            break;

                        case "CC_SURVEY":
                            screenName = "Edit-CCS";
                            break;

                        case "SURF_PREP":
                            screenName = "Edit-SP";
                            break;

                        case "COAT_1_APPLY":
                        case "COAT_2_APPLY":
                        case "COAT_3_APPLY":
                        case "COAT_4_APPLY":
                        case "COAT_5_APPLY":
                        case "COAT_6_APPLY":
                        case "COAT_7_APPLY":
                        case "COAT_8_APPLY":
                            screenName = "Edit-AC";
                            break;

                        case "COAT_1_DRY":
                        case "COAT_2_DRY":
                        case "COAT_3_DRY":
                        case "COAT_4_DRY":
                        case "COAT_5_DRY":
                        case "COAT_6_DRY":
                        case "COAT_7_DRY":
                        case "COAT_8_DRY":
                            screenName = "Edit-DC";
                            break;

                        case "FINAL":
                            screenName = "Edit-FI";
                            break;

                        default:
                            break;
                    }

                    return screenName;
                }
            }
            else if (IsInsert == true && sNonSpecCCS == true)
            {
                return screenName = "CreateNewNSP-CCS";
            }
            else if (IsInsert == false && sNonSpecCCS == true)
            {
                return screenName = "EditNSP-CCS";
            }
            else
            {
                // Covers both plain insert and plain edit when there is no positive task type.
                return screenName = "Core Docking Info Live";
            }
        }

        /// <summary>
        /// Replaces the attendee list of one inspection record with the given items.
        /// </summary>
        public void SaveAttendees(List<SM_IR_Attendees> attendees, long InspectionRecordId)
        {
            if (attendees != null)
            {
                // Deleting first keeps repeated saves from duplicating rows. This table links rows
                // through InspectionRecordsID, not InspectionRecordId.
                _connection.Table<SM_IR_Attendees>().Delete(x => x.InspectionRecordsID == InspectionRecordId);

                foreach (var item in attendees)
                {
                    // Overwrites any existing link, so items taken from another record are moved
                    // to this one.
                    item.InspectionRecordsID = InspectionRecordId;
                    _connection.Insert(item);
                }

            }
        }

        /// <summary>
        /// Replaces the audio rows of one record; unlike most savers here, it leaves CreatedDate as
        /// supplied.
        /// </summary>
        public void SaveAudio(List<SM_IR_Audio> AudioFiles, long InspectionRecordId)
        {
            if (AudioFiles != null)
            {
                _connection.Table<SM_IR_Audio>().Delete(x => x.InspectionRecordId == InspectionRecordId);
                for (int i = 0; i < AudioFiles.Count; i++)
                {
                    AudioFiles[i].InspectionRecordId = InspectionRecordId;
                    _connection.Insert(AudioFiles[i]);
                }
            }
        }
        /// <summary>
        /// Replaces the step rows of one record with the given list.
        /// </summary>
        public void SaveExtent(List<SM_IR_Steps> MethodExtent, long InspectionRecordId)
        {
            if (MethodExtent != null)
            {
                _connection.Table<SM_IR_Steps>().Delete(x => x.InspectionRecordId == InspectionRecordId);
                for (int i = 0; i < MethodExtent.Count; i++)
                {
                    MethodExtent[i].InspectionRecordId = InspectionRecordId;

                    // Clears any soft-delete flag carried on the incoming items, so every saved
                    // step is stored as active.
                    MethodExtent[i].IsDeleted = false;
                    // Every save restamps CreatedDate with local time, so the first creation time
                    // is not kept across saves.
                    MethodExtent[i].CreatedDate = DateTime.Now;
                    _connection.Insert(MethodExtent[i]);
                }
            }
        }

        /// <summary>
        /// Replaces the findings of one record, linked through InspectionRecordsID like the
        /// attendees.
        /// </summary>
        public void SaveFindings(List<SM_IR_InspectionFindings> findings, long InspectionRecordId)
        {
            if ((findings != null))
            {
                _connection.Table<SM_IR_InspectionFindings>().Delete(x => x.InspectionRecordsID == InspectionRecordId);
                for (int i = 0; i < findings.Count; i++)
                {
                    findings[i].InspectionRecordsID = InspectionRecordId;
                    _connection.Insert(findings[i]);
                }
            }
        }

        /// <summary>
        /// Replaces the additional-operation rows of one record and restamps each with the current
        /// local time.
        /// </summary>
        public void SaveAdditionalOperation(List<SM_IR_AdditionalOperations> additionalOperation, long InspectionRecordId)
        {
            if (additionalOperation != null)
            {
                _connection.Table<SM_IR_AdditionalOperations>().Delete(x => x.InspectionRecordId == InspectionRecordId);
                for (int i = 0; i < additionalOperation.Count; i++)
                {
                    additionalOperation[i].InspectionRecordId = InspectionRecordId;
                    additionalOperation[i].CreatedDate = DateTime.Now;
                    _connection.Insert(additionalOperation[i]);
                }
            }
        }

        /// <summary>
        /// Replaces the coating-defect rows of one record and restamps each with the current local
        /// time.
        /// </summary>
        public void SaveCoatingDefectsInfo(List<SM_IR_CoatingDefects> coatingDefects, long InspectionRecordId)
        {
            if (coatingDefects != null)
            {
                _connection.Table<SM_IR_CoatingDefects>().Delete(x => x.InspectionRecordId == InspectionRecordId);
                for (int i = 0; i < coatingDefects.Count; i++)
                {
                    coatingDefects[i].InspectionRecordId = InspectionRecordId;
                    coatingDefects[i].CreatedDate = DateTime.Now;
                    _connection.Insert(coatingDefects[i]);
                }
            }
        }

        /// <summary>
        /// Replaces the measurement rows of one record and restamps each with the current local
        /// time.
        /// </summary>
        public void SaveMeasurements(List<SM_IR_Measurements> measurements, long inspectionRecordID)
        {
            if (measurements != null)
            {
                _connection.Table<SM_IR_Measurements>().Delete(x => x.InspectionRecordId == inspectionRecordID);
                for (int i = 0; i < measurements.Count; i++)
                {
                    measurements[i].InspectionRecordId = inspectionRecordID;
                    measurements[i].CreatedDate = DateTime.Now;
                    _connection.Insert(measurements[i]);
                }
            }
        }

        /// <summary>
        /// Replaces the measurement-finding rows of one record; it is separate from
        /// SaveMeasurements, so each list must be saved on its own.
        /// </summary>
        public void SaveMeasurementsFindings(List<SM_IR_MeasurementFindings> measurementFindings, long inspectionRecordID)
        {
            if (measurementFindings != null)
            {
                _connection.Table<SM_IR_MeasurementFindings>().Delete(x => x.InspectionRecordId == inspectionRecordID);
                for (int i = 0; i < measurementFindings.Count; i++)
                {
                    measurementFindings[i].InspectionRecordId = inspectionRecordID;
                    measurementFindings[i].CreatedDate = DateTime.Now;
                    _connection.Insert(measurementFindings[i]);
                }
            }
        }


        /// <summary>
        /// Replaces the rows linked to the given record id through IRDCID rather than
        /// InspectionRecordId. The incoming list is therefore filed under whichever record id is
        /// passed.
        /// </summary>
        public void SaveApplyCoatForDC(List<SM_IR_AC_DC> irAcDcList, long inspectionRecordID)
        {
            if (irAcDcList != null)
            {
                // Deletes by IRDCID, so only rows tied to this id are cleared before the new list
                // is inserted.
                _connection.Table<SM_IR_AC_DC>().Delete(x => x.IRDCID == inspectionRecordID);
                for (int i = 0; i < irAcDcList.Count; i++)
                {
                    irAcDcList[i].IRDCID = inspectionRecordID;
                    irAcDcList[i].CreatedDate = DateTime.Now;
                    _connection.Insert(irAcDcList[i]);
                }
            }
        }
    }
}
