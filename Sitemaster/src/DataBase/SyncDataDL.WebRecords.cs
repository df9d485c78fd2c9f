/*
 * Writes a batch of inspection records pulled from the web into the local SQLite database through
 * the shared _connection, together with all of their child data. Records are first kept only when
 * their TaskTypeCode matches a live "TaskType" reference code, then processed in that code's sort
 * order. Each record takes one of three paths. It can be overwritten as a local deletion, removed
 * locally as a data conflict, or upserted and followed by a fixed chain of IRCommonDL child saves
 * keyed by the local record id. Any exception is logged against the batch's project and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Interfaces;
using Sitemaster.Controllers;

namespace Sitemaster.DataBase
{
    public partial class SyncDataDL : DBHelper
    {

        /// <summary>
        /// Save Web Insepction Record Data in Db
        /// </summary>
        /// <param name="inspectionRecords"></param>
        public async System.Threading.Tasks.Task<bool> SaveWebInspectionRecordData(List<InspectionRecordBO> inspectionRecords, IUpdateScreen updateScreen)
        {
            // Becomes true only after the whole batch has been processed. An empty list returns
            // false without touching the database.
            bool isSucess = false;
            try
            {
                if (inspectionRecords.Any())
                {
                    // The first record's project id is used for every NonSpecCCS position update
                    // in the batch, not each record's own ProjectId.
                    long projectId = (inspectionRecords.FirstOrDefault()).ProjectId;
                    IRCommonDL irCommonDL = new IRCommonDL();
                    var refCodes = _connection.Table<SM_SYS_ReferenceCodes>().Where(x => x.IsDeleted == false && x.ReferenceCategory == "TaskType").ToList();
                    // This is an inner join, so records whose TaskTypeCode is null or has no
                    // matching reference code are dropped. Example: with codes 7 (sort 1) and 5
                    // (sort 2), all type-7 records come first, and records of the same type are
                    // ordered oldest CreatedDateUTC first. Reassigning the parameter means the
                    // catch block also sees this filtered list.
                    inspectionRecords = refCodes.Join(inspectionRecords, _refCode => (long?)_refCode.ReferenceCodeId, _inspectionRecords => _inspectionRecords.TaskTypeCode, (_refCode, _inspectionRecords) => new { _refCode, _inspectionRecords }).OrderBy(a => a._refCode.ReferenceSortOrder).ThenBy(a => a._inspectionRecords.CreatedDateUTC).Select(a => a._inspectionRecords).Distinct().ToList();
                    foreach (var inspection in inspectionRecords)
                    {
                        //if inspection belongs to a secondary system set exclamation flag as false
                        if (irCommonDL.checkIfSecondarySystems(inspection.SSISystemPositionId.GetValueOrDefault()))
                        {
                            // This runs before the record is mapped, so a secondary-system record
                            // can still reach CompleteStatus = true further down.
                            inspection.ExclamationStatus = false;
                        }

                        var isRecordUpdated = false;
                        // This branch takes records that did not come from the web, are deleted
                        // and have Sync 1. They are written straight over their row with no id
                        // lookup and no child saves.
                        if (!inspection.IsWebSync && inspection.IsDeleted == true && inspection.Sync == 1)
                        {
                            // Setting this flag stops the upsert path below from running for the
                            // same record.
                            isRecordUpdated = true;

                            var inspectionObj = Mapper.Map<SM_IR_InspectionRecords>(inspection);
                            _connection.Update(inspectionObj);

                            if (inspectionObj.NonSpecCCSFlag == true)
                            {
                                UpdateNonSpecCCSPosition(inspection, projectId);
                            }
                        }

                        if (!isRecordUpdated)
                        {
                            var inspectionObj = Mapper.Map<SM_IR_InspectionRecords>(inspection);

                            long localInspectionRecordId = 0;
                            // Resolves the local row id. Web-originated records are matched by
                            // WebInspectionRecordsID and others by InspectionRecordsID. A value of
                            // 0 means no local row exists yet.
                            if (inspectionObj.IsWebSync)
                            {
                                var webInspectionRecord = _connection.Table<SM_IR_InspectionRecords>().Where(ir => ir.WebInspectionRecordsID == inspectionObj.WebInspectionRecordsID).FirstOrDefault();
                                if (webInspectionRecord != null)
                                    localInspectionRecordId = webInspectionRecord.InspectionRecordsID;
                            }
                            else
                            {
                                var inspectionRecord = _connection.Table<SM_IR_InspectionRecords>().Where(ir => ir.InspectionRecordsID == inspectionObj.InspectionRecordsID).FirstOrDefault();
                                if (inspectionRecord != null)
                                    localInspectionRecordId = inspectionRecord.InspectionRecordsID;
                            }

                            // Conflict case: a local row exists and the incoming record is deleted
                            // with Sync 3. The local record is removed, a DataConflict entry is
                            // logged, a dialog is shown for each such record, and no child data is
                            // saved.
                            if (localInspectionRecordId > 0 && inspectionObj.Sync == 3 && (inspectionObj.IsDeleted == true))
                            {
                                // DeleteIR receives the business object, so it must carry the
                                // local id rather than the incoming one.
                                inspection.InspectionRecordsID = localInspectionRecordId;
                                irCommonDL.DeleteIR(inspection, SyncApp.OUTBOUND);

                                if (inspectionObj.NonSpecCCSFlag == true)
                                {
                                    UpdateNonSpecCCSPosition(inspection, projectId);
                                }
                                DBHelper.TraceErrorLog(new Exception("SaveWebInspectionRecordData - Inspection Record in App overriden by latest Web data for " + inspection.SystemName), inspection.ProjectId, string.Empty, IncompleteSyncStatus.DataConflict, new List<long> { inspection.InspectionRecordsID });

                                //Show data conflict pop up message
                                updateScreen.ShowDialog(IncompleteSyncLogController.SetSyncPopupDetails("", "DATA_CONFLICT_MSG"));
                                continue;
                            }

                            // CompleteStatus is forced true only when the record is not
                            // NonSpecCCS, has no obligatory photo and no exclamation. Otherwise
                            // the mapped value is kept.
                            if ((inspectionObj.NonSpecCCSFlag == null || inspectionObj.NonSpecCCSFlag == false) && inspectionObj.PhotoObligatoryStatusMobile == false && inspectionObj.ExclamationStatus == false)
                            {
                                inspectionObj.CompleteStatus = true;
                            }

                            if (localInspectionRecordId > 0)
                            {
                                // The incoming id is replaced with the local one so the update
                                // hits the existing row. Deleted records are written back with
                                // Sync 1.
                                inspectionObj.InspectionRecordsID = localInspectionRecordId;
                                if (inspectionObj.IsDeleted == true)
                                {
                                    inspectionObj.Sync = 1;
                                }
                                _connection.Update(inspectionObj);
                            }
                            else
                            {
                               _connection.Insert(inspectionObj);
                                // The new row's id is read back on the same connection and becomes
                                // the foreign key for every child collection below.
                                localInspectionRecordId = _connection.ExecuteScalar<long>("SELECT last_insert_rowid()");
                            }

                            if (inspectionObj.NonSpecCCSFlag == true)
                            {
                                UpdateNonSpecCCSPosition(inspection, projectId);
                            }

                            // Each child collection below follows the same steps. It is mapped
                            // from the business object, stamped with localInspectionRecordId, and
                            // passed with that id to the matching IRCommonDL save.
                            List<SM_IR_InspectionFindings> findingsObj = Mapper.Map<List<SM_IR_InspectionFindings>>(inspection.InspectionFindings);

                            foreach (var findings in findingsObj)
                            {
                                findings.InspectionRecordsID = localInspectionRecordId;
                            }
                            irCommonDL.SaveFindings(findingsObj, localInspectionRecordId);


                            //Save Attendees
                            List<SM_IR_Attendees> attendeesObj = Mapper.Map<List<SM_IR_Attendees>>(inspection.Attendees);

                            foreach (var attendee in attendeesObj)
                            {
                                attendee.InspectionRecordsID = localInspectionRecordId;
                            }
                            irCommonDL.SaveAttendees(attendeesObj, localInspectionRecordId);

                            //Save Images
                            List<SM_ML_TaskMediaMapping> imagesObj = Mapper.Map<List<SM_ML_TaskMediaMapping>>(inspection.TaskMediaMapping);

                            foreach (var images in imagesObj)
                            {
                                // Images link to the record through TaskId rather than an
                                // InspectionRecordId column.
                                images.TaskId = localInspectionRecordId;
                            }
                            irCommonDL.SaveImages(imagesObj, localInspectionRecordId, 1);

                            //Save calibration extent
                            List<SM_IR_Steps> calibrationExtentObj = Mapper.Map<List<SM_IR_Steps>>(inspection.StepExtentInfo);

                            foreach (var extent in calibrationExtentObj)
                            {
                                extent.InspectionRecordId = localInspectionRecordId;
                            }
                            irCommonDL.SaveExtent(calibrationExtentObj, localInspectionRecordId);

                            //Save Additional Operation
                            List<SM_IR_AdditionalOperations> additionalOperationObj = Mapper.Map<List<SM_IR_AdditionalOperations>>(inspection.AdditionalOperationsInfo);

                            foreach (var additionalOperation in additionalOperationObj)
                            {
                                additionalOperation.InspectionRecordId = localInspectionRecordId;
                            }
                            irCommonDL.SaveAdditionalOperation(additionalOperationObj, localInspectionRecordId);

                            //Save Ambient Condition
                            List<SM_IR_AC_AmbientConditions> ambientConditionObj = Mapper.Map<List<SM_IR_AC_AmbientConditions>>(inspection.AmbientCondition);

                            foreach (var ambientCondition in ambientConditionObj)
                            {
                                ambientCondition.InspectionRecordId = localInspectionRecordId;
                            }
                            irCommonDL.SaveAmbient(ambientConditionObj, localInspectionRecordId);

                            //Save Coating Defects info
                            List<SM_IR_CoatingDefects> coatingDefectsInfoObj = Mapper.Map<List<SM_IR_CoatingDefects>>(inspection.CoatingDefectsInfo);

                            foreach (var coatingDefects in coatingDefectsInfoObj)
                            {
                                coatingDefects.InspectionRecordId = localInspectionRecordId;
                            }
                            irCommonDL.SaveCoatingDefectsInfo(coatingDefectsInfoObj, localInspectionRecordId);

                            //Save Measurements Info
                            List<SM_IR_Measurements> measurementsInfoObj = Mapper.Map<List<SM_IR_Measurements>>(inspection.MeasurementsInfo);

                            foreach (var measurement in measurementsInfoObj)
                            {
                                measurement.InspectionRecordId = localInspectionRecordId;
                            }
                            irCommonDL.SaveMeasurements(measurementsInfoObj, localInspectionRecordId);

                            //Save Measurements Findings Info
                            List<SM_IR_MeasurementFindings> measurementFindingsInfoObj = Mapper.Map<List<SM_IR_MeasurementFindings>>(inspection.MeasurementFindingsInfo);

                            foreach (var measurementFinding in measurementFindingsInfoObj)
                            {
                                measurementFinding.InspectionRecordId = localInspectionRecordId;
                            }
                            irCommonDL.SaveMeasurementsFindings(measurementFindingsInfoObj, localInspectionRecordId);

                            //Save For DC
                            List<SM_IR_AC_DC> applyCoatsForDCObj = Mapper.Map<List<SM_IR_AC_DC>>(inspection.ApplyCoatsForDC);

                            foreach (var irAcDc in applyCoatsForDCObj)
                            {
                                #region Mobile Id Changes
                                // IRACID arrives as a web record id. It is replaced by the local
                                // id of the record carrying that web id, or left unchanged when no
                                // such local record exists.
                                var irObj = _connection.Table<SM_IR_InspectionRecords>().Where(x => x.WebInspectionRecordsID == irAcDc.IRACID).FirstOrDefault();
                                if (irObj != null)
                                    irAcDc.IRACID = irObj.InspectionRecordsID;
                                #endregion
                                // The current record is the DC side of each AC/DC pair.
                                irAcDc.IRDCID = localInspectionRecordId;
                            }
                            irCommonDL.SaveApplyCoatForDC(applyCoatsForDCObj, localInspectionRecordId);
                            //Save Product Info

                            List<SM_IR_ProductsInfo> productsInfoObj = Mapper.Map<List<SM_IR_ProductsInfo>>(inspection.ProductInfo);

                            // For the "FISNP" task type, the record's existing product rows are
                            // deleted before the incoming ones are saved. Other types pass their
                            // products to SaveProductInfo without this deletion.
                            if (RCDL.GetReferenceCodeModel(inspection.TaskTypeCode.GetValueOrDefault()).ReferenceCode == "FISNP")
                            {
                                var productInfoList = _connection.Table<SM_IR_ProductsInfo>().Where(x => x.InspectionRecordId == localInspectionRecordId).ToList();
                                irCommonDL.DeleteProductInfo(productInfoList, localInspectionRecordId);
                            }
                            foreach (var productsInfo in productsInfoObj)
                            {
                                productsInfo.InspectionRecordId = localInspectionRecordId;
                                // Keeps the incoming product id so that component info can find
                                // the stored product by WebProductsInfoId below.
                                productsInfo.WebProductsInfoId = productsInfo.ProductsInfoId;
                            }
                            irCommonDL.SaveProductInfo(productsInfoObj, localInspectionRecordId);

                            //Save Component Info
                            foreach (var irProdInfo in inspection.ProductInfo)
                            {
                                // Components are read from the unmapped business products. Each
                                // product's components are attached to the local, non-deleted
                                // product whose WebProductsInfoId matches. This depends on
                                // SaveProductInfo having already run, and components are skipped
                                // when no such product is found.
                                if (irProdInfo.ComponentInfo != null && irProdInfo.ComponentInfo.Count > 0)
                                {
                                    var componentList = Mapper.Map<List<BELRANIXComponentBO>, List<SM_IR_AC_Component>>(irProdInfo.ComponentInfo);

                                    var productObj = _connection.Table<SM_IR_ProductsInfo>().Where(a => a.WebProductsInfoId == irProdInfo.ProductsInfoId && a.IsDeleted == false).FirstOrDefault();
                                    if (productObj != null)
                                        irCommonDL.SaveComponentsInfo(componentList, productObj.ProductsInfoId);
                                }
                            }

                            //Save surface Prep Methods
                            List<SM_IR_SurfacePreparation> surfacePrepMethodObj = Mapper.Map<List<SM_IR_SurfacePreparation>>(inspection.SurfacePrepMethodsInfo);

                            foreach (var surfacePrepMethod in surfacePrepMethodObj)
                            {
                                surfacePrepMethod.InspectionRecordId = localInspectionRecordId;
                            }

                            irCommonDL.SaveSurfacePrepSteps(surfacePrepMethodObj, localInspectionRecordId);
                        }
                    }
                    // Reached only after every record has been processed.
                    isSucess = true;
                }
            }
            catch (Exception ex)
            {
                // The try block's projectId is out of scope here, so it is recomputed from the
                // first record, falling back to 0 for an empty list.
                long projectId = inspectionRecords.FirstOrDefault() != null ? inspectionRecords.FirstOrDefault().ProjectId : 0;
                DBHelper.TraceErrorLog(ex, projectId, "SaveWebInspectionRecordData", IncompleteSyncStatus.SyncError);
                // The exception is rethrown after logging, so callers see a failure as an
                // exception rather than as a false result.
                throw ex;
            }
            // False is returned only for empty input, since failures never reach this line.
            return isSucess;
        }
    }
}
