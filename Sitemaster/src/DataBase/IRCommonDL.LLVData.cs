/*
 * Builds the full inspection-record view used by the completeness checks. It reads one record and
 * its child rows from the shared SQLite `_connection`, then filters attendees and media and
 * attaches batch summaries. The entity is mapped to an `InspectionRecordBO` with AutoMapper and
 * `MapChildren`, and zone or multi-position lists are added according to `editType`. Any exception
 * is logged, and the object built so far is returned instead of being rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SQLite;
using Sitemaster.Models;
using Sitemaster.Models.DBModels;
using Newtonsoft.Json;
using Plugin.Connectivity;
using Sitemaster.Models.BusinessModel;
using AutoMapper;

namespace Sitemaster.DataBase
{
    public partial class IRCommonDL : DBHelper
    {
        #region Check Completeness Functions

        /// <summary>
        /// `editType` defaults to an empty string, which matches neither "MZoneEdit" nor "MPosEdit"
        /// and so takes the plain zone-loading branch further down.
        /// </summary>
        public static InspectionRecordBO GetLLVDataForIR(long inspectionRecordId, string editType="")
        {
            // Created before the try so the catch can return it. If the record id is unknown or
            // deleted, `resultIR` is null and reading `ProjectId` throws. The caller then gets
            // this empty instance.
            InspectionRecordBO resultIRBO = new InspectionRecordBO();
            try
            {
                var resultIR = _connection.Table<SM_IR_InspectionRecords>().Where(x => x.InspectionRecordsID == inspectionRecordId && x.IsDeleted != true).FirstOrDefault();

                var projectId = resultIR.ProjectId;
                var tsSpecsNotAssigned = new List<long?>();
                List<long?> PMList;


                // The system position row is looked up by the record's `SSISystemPositionId`. It
                // is used again near the end when the non-spec estimated area is applied.
                SM_SS_SystemPositions systemPosition = _connection.Table<SM_SS_SystemPositions>().Where(x => x.IrSysPosId == resultIR.SSISystemPositionId).FirstOrDefault();
                var systemPositionName = GetSystemPositionName(resultIR.SSISystemPositionId);

                // Position fields depend on the position name. For "Tank", the position and hull
                // map come from the record's own ids and `TankID` from the matching tank row's
                // `No`. For "Hull", the position comes from the system position row. Any other
                // name leaves these fields as stored.
                if (systemPositionName.Equals("Tank"))
                {
                    resultIR.PositionId = resultIR.SSISystemPositionId;
                    resultIR.HullMapId = resultIR.IRLLVImageId;
                    var tankDataLLV = _connection.Table<SM_TankData_LLV>().Where(x => x.irsysposid == resultIR.SSISystemPositionId).FirstOrDefault();
                    if (tankDataLLV != null)
                    {
                        resultIR.TankID = tankDataLLV.No;
                    }
                }
                else if (systemPositionName.Equals("Hull"))
                {
                    resultIR.PositionId = systemPosition.Position;
                }


                //Fetching assigned Attendees
                var irAttendee = _connection.Table<SM_IR_Attendees>().Where(x => x.InspectionRecordsID == resultIR.InspectionRecordsID);

                // The next four queries narrow the attendees through project members and TS specs.
                // Attendee spec ids are matched to member `PersonId` to get employee ids, and spec
                // rows with `IsAssign == false` keep their `CAName`. Those names map back to
                // member `PersonId`s. Example: attendee ids 5 and 6 match persons 5 and 6, which
                // are employees 50 and 60. If only employee 50 has an unassigned spec, only
                // attendee 5 is kept.
                var tsSpecIds = irAttendee.Select(x => x.ProjectTSSpecsId).ToList();

                PMList = _connection.Table<SM_Mob_ProjectMembers>().Where(x => tsSpecIds.Contains(x.PersonId)).Select(x => x.EmployeeId).ToList();

                tsSpecsNotAssigned = _connection.Table<SM_CDI_ProjectTSSpecs>().Where(x => PMList.Contains(x.CAName) && x.IsAssign==false).Select(x => x.CAName).ToList();
                
                List<long> FinalList = _connection.Table<SM_Mob_ProjectMembers>().Where(x => tsSpecsNotAssigned.Contains(x.EmployeeId)).Select(x => x.PersonId).ToList();

                // `irAttendee` is materialised before this in-memory filter, because
                // `FinalList.Any` with a lambda is applied to the list rather than to the table
                // query.
                resultIR.Attendees = irAttendee.ToList().Where(x => FinalList.Any(a => a == x.ProjectTSSpecsId)).ToList();

                //Fetching Inspection Findings List
                var resultIRFindings = _connection.Table<SM_IR_InspectionFindings>().Where(x => x.InspectionRecordsID == resultIR.InspectionRecordsID);
                resultIR.InspectionFindings = resultIRFindings.ToList();

                // Only media mappings not already flagged deleted are loaded. Each one then gets
                // its media library row attached.
                var resultTaskMediaMapping = _connection.Table<SM_ML_TaskMediaMapping>().Where(x => x.TaskId == resultIR.InspectionRecordsID && x.isDelete==false).ToList();

                foreach (var tmm in resultTaskMediaMapping)
                {
                    var mediaData = _connection.Table<SM_ML_MediaLibrary>().Where(p => p.MediaObjectId == tmm.MediaObjectId).FirstOrDefault();
                    if (mediaData != null)
                    {
                        // Only a non-deleted ship-part image counts. Its `ImageData` is cleared,
                        // so the returned object carries the image row without its binary content.
                        mediaData.SM_ML_ShipPartImages = _connection.Table<SM_ML_ShipPartImages>().Where(x => x.ImageId == mediaData.ImageId && x.IsDeleted == false).FirstOrDefault();
                        if (mediaData.SM_ML_ShipPartImages != null)
                        {
                            mediaData.SM_ML_ShipPartImages.ImageData = null;
                        }
                        else
                        {
                            // Media that exists but has no live ship-part image marks the mapping
                            // as deleted. Such mappings are dropped below. A mapping whose media
                            // row is missing keeps `isDelete` false and stays in the result with a
                            // null `MLs`.
                            tmm.isDelete = true;
                        }
                    }
                    tmm.MLs = mediaData;
                }
                
                resultIR.TaskMediaMapping = resultTaskMediaMapping.ToList();
                // Removes the mappings flagged inside the loop. The result holds only mappings
                // whose media, when present, has a live image.
                resultIR.TaskMediaMapping = resultIR.TaskMediaMapping.Where(x => x.isDelete == false).ToList();

                var resultAudio = _connection.Table<SM_IR_Audio>().Where(p => p.InspectionRecordId == resultIR.InspectionRecordsID).ToList();
                resultIR.Audios = resultAudio;

                var stepInfo = _connection.Table<SM_IR_Steps>().Where(x => x.InspectionRecordId == resultIR.InspectionRecordsID);
                resultIR.StepExtentInfo = stepInfo.ToList();

                var additionalOperationsInfo = _connection.Table<SM_IR_AdditionalOperations>().Where(p => p.InspectionRecordId == resultIR.InspectionRecordsID).ToList();
                resultIR.AdditionalOperationsInfo = additionalOperationsInfo;

                var productInfos = _connection.Table<SM_IR_ProductsInfo>().Where(x => x.InspectionRecordId == resultIR.InspectionRecordsID && x.IsDeleted == false).ToList();
                resultIR.ProductsInfo = productInfos;

                var coatingdefectsinfo = _connection.Table<SM_IR_CoatingDefects>().Where(p => p.InspectionRecordId == resultIR.InspectionRecordsID).ToList();
                resultIR.CoatingDefectsInfo = coatingdefectsinfo;

                var ambientConditionsInfo = _connection.Table<SM_IR_AC_AmbientConditions>().Where(p => p.InspectionRecordId == resultIR.InspectionRecordsID).ToList();
                // Newest day first. Stored `Days` values 1, 3, 2 come out as 3, 2, 1.
                resultIR.AmbientConditions = ambientConditionsInfo.OrderByDescending(x => x.Days).ToList();

                var measurements = _connection.Table<SM_IR_Measurements>().Where(p => p.InspectionRecordId == resultIR.InspectionRecordsID).ToList();
                resultIR.MeasurementsInfo = measurements;

                var measurementfindings = _connection.Table<SM_IR_MeasurementFindings>().Where(p => p.InspectionRecordId == resultIR.InspectionRecordsID).ToList();
                resultIR.MeasurementFindingsInfo = measurementfindings;

                var surfacePrepMethodsInfo = _connection.Table<SM_IR_SurfacePreparation>().Where(p => p.InspectionRecordId == resultIR.InspectionRecordsID).ToList();
                resultIR.SurfacePrepMethodsInfo = surfacePrepMethodsInfo;

                // Products with `Productid` of 0 or less get no batch handling.
                var selectedProducts = productInfos.Where(x => x.Productid > 0).ToList();

                if (selectedProducts != null && selectedProducts.Any())
                {
                    var productIds = selectedProducts.Select(x => x.ProductsInfoId).ToList();

                    // Components are matched on `ProductsInfoId`, the product-info row key, not on
                    // the catalogue `Productid`.
                    var batchNumberComponent = _connection.Table<SM_IR_AC_Component>().Where(x => productIds.Contains(x.ProductInfoId)).ToList();

                    var summaries = _connection.Table<SM_BSR_BatchSummary>().Where(x => x.ProjectId == projectId).ToList();

                    List<SM_BSR_BatchSummary> recordBatchSummaries = new List<SM_BSR_BatchSummary>();
                    if (batchNumberComponent != null)
                    {
                        for (int i = 0; i < batchNumberComponent.Count; i++)
                        {
                            // Deduplicates by tank and batch, with a null `TankID` compared as 0.
                            // Components with batch ids 7, 7 and 9 yield at most two summaries:
                            // the first project summary found for batch 7 and the first for batch
                            // 9 on this tank.
                            if (recordBatchSummaries.Where(x => x.TankID.GetValueOrDefault() == resultIR.TankID.GetValueOrDefault() && x.BatchId == batchNumberComponent[i].BatchId).Count() == 0)
                            {
                                var batchSummaries = summaries.Where(x => x.TankID.GetValueOrDefault() == resultIR.TankID.GetValueOrDefault() && x.BatchId == batchNumberComponent[i].BatchId).FirstOrDefault();
                                if (batchSummaries != null)
                                {
                                    recordBatchSummaries.Add(batchSummaries);
                                }
                            }
                        }
                    }
                    recordBatchSummaries = recordBatchSummaries.Where(x => x != null).ToList();

                    // The task type is resolved from its reference code with a substring match.
                    // For codes containing "FISNP", summaries are split per product. Otherwise the
                    // whole set is attached to the record.
                    if (RCDL.GetReferenceCodeModel(resultIR.TaskTypeCode ?? 0).ReferenceCode.Contains("FISNP"))
                    {
                        foreach (var products in resultIR.ProductsInfo)
                        {

                            ACIRDL.GetTopProductData(products.Productid);

                            // Collects the batch ids of components that belong to this
                            // product-info row. Only summaries for those batches are attached to
                            // the product.
                            List<long?> batchCompForProduct = (from comp in batchNumberComponent.Where(x => x.ProductInfoId == products.ProductsInfoId).ToList() select comp.BatchId).ToList();

                            List<SM_BSR_BatchSummary> productBatchSummaries = recordBatchSummaries.Where(x => batchCompForProduct.Contains(x.BatchId)).ToList();

                            if (!productBatchSummaries.Any())
                            {
                                productBatchSummaries = recordBatchSummaries.Where(x => batchCompForProduct.Contains(x.BatchId)).ToList();
                            }

                            products.bSR_BatchSummaries = productBatchSummaries;
                        }
                    }
                    else
                    {
                        resultIR.bSR_BatchSummaries = recordBatchSummaries;
                    }
                }

                // Mapping happens only after all child lists are set on the entity. `MapChildren`
                // then receives both the entity and the mapped object to carry the children
                // across.
                resultIRBO = Mapper.Map<SM_IR_InspectionRecords, InspectionRecordBO>(resultIR);
                MapChildren(resultIR, resultIRBO);

                if (editType.Equals("MZoneEdit"))
                {
                    // In multi-zone edit mode, zone data is loaded with the flag set to true. The
                    // same list is also placed on the first product, if one exists.
                    resultIRBO.MultizoneList = GetZoneData(resultIRBO, true);

                    var productData = resultIRBO.ProductInfo.FirstOrDefault();
                    if (productData != null)
                    {
                        productData.MultiZonelist = resultIRBO.MultizoneList;
                    }
                }
                else if (editType.Equals("MPosEdit"))
                {
                    // In multi-position edit mode, the list is filled only for task codes
                    // containing "DCSR", "FWCSR" or "FISNP". Other task types leave
                    // `MultiPositionList` unset.
                    if (RCDL.GetReferenceCodeModel(resultIRBO.TaskTypeCode ?? 0).ReferenceCode.Contains("DCSR") ||
                                RCDL.GetReferenceCodeModel(resultIRBO.TaskTypeCode ?? 0).ReferenceCode.Contains("FWCSR") ||
                                    RCDL.GetReferenceCodeModel(resultIRBO.TaskTypeCode ?? 0).ReferenceCode.Contains("FISNP")
                           )
                    {
                        resultIRBO.MultiPositionList = GetMultiPositionData_FWC_DC(inspectionRecordId, true);
                    }
                }
                else
                {
                    // Every other `editType`, including the empty default, loads zone data with
                    // the flag set to false.
                    resultIRBO.MultizoneList = GetZoneData(resultIRBO, false);
                }

                // Only the in-memory system position row is changed here; no save of it appears in
                // this method.
                if (resultIRBO.NonSpecCCSFlag == true)
                    systemPosition.SysPosEstArea = resultIRBO.NonSpecEstTotalArea;

                // Reads the task type code from non-deleted reference codes. It is compared by
                // exact equality below, unlike the substring checks above.
                var taskType = _connection.Table<SM_SYS_ReferenceCodes>().Where(a => a.ReferenceCodeId == resultIRBO.TaskTypeCode && a.IsDeleted==false).ToList().Select(a => a.ReferenceCode).FirstOrDefault();

                // The copy happens only when the system position counts as a secondary system and
                // the task type is exactly "FISNP".
                if (CheckIfSecondarySystemsByID(Convert.ToInt32(resultIRBO.SSISystemPositionId)) && taskType == "FISNP")
                {
                    // For secondary systems on FISNP tasks, the NoSurvey value is copied into
                    // ObserveredByValdalor.
                    resultIRBO.ObserveredByValdalor = resultIRBO.NoSurvey;
                }

                return resultIRBO;
            }
            catch (Exception ex)
            {
                // An exception after the mapping step returns the partly filled business object.
                // An earlier failure returns the empty one created at the start.
                DBHelper.TraceErrorLog(ex);
                return resultIRBO;
            }
        }

        #endregion
    }
}
