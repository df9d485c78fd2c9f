/*
 * Prepares and saves inspection record data and keeps a project's sub-phase status rows in step
 * with it. One part fixes which location an inspection record points at (a hull map or a tank
 * image), using the shared DataFlowClass values for new records. Another maps the business object
 * to the database model and hands each child list to its own save routine under one record id. A
 * third turns a task type's reference code into a sub-phase code and updates that phase row
 * through the shared static _connection, recomputing the SPSIS phase from the state of FI task
 * records.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using SQLite;
using Sitemaster.Models;
using Sitemaster.Models.DBModels;
using Sitemaster.Utility;
using System.Threading.Tasks;
using Sitemaster.Models.BusinessModel;
using AutoMapper;
using Microsoft.AppCenter.Analytics;

namespace Sitemaster.DataBase
{
    public partial class IRCommonDL : DBHelper
    {
        #region SetSubPhases

        /// <summary>
        /// Works on the caller's record through ref, so every assignment here changes the caller's
        /// object. The aim is for the record to point at either a hull map or a tank image, not
        /// both.
        /// </summary>
        private void AddPendingDetailsInIR(ref InspectionRecordBO sM_IR_InspectionRecords)
        {
            // A record that already has both a tank and an LLV image keeps the image and drops the
            // hull map.
            if (sM_IR_InspectionRecords.TankID.GetValueOrDefault() != 0 && sM_IR_InspectionRecords.IRLLVImageId.GetValueOrDefault() != 0)
            {
                sM_IR_InspectionRecords.HullMapId = null;
            }
            // Only unsaved records, with id 0, take their position and location from the shared
            // DataFlowClass state. Existing records keep what they hold.
            if (sM_IR_InspectionRecords.InspectionRecordsID == 0)
            {
                sM_IR_InspectionRecords.SSISystemPositionId = DataFlowClass.SystemId;
                // The block runs when NonSpecCCSFlag is null or false and is skipped only when it
                // is true.
                if (!(sM_IR_InspectionRecords.NonSpecCCSFlag != null && sM_IR_InspectionRecords.NonSpecCCSFlag != false))
                {
                    // With both a tank and a system selected, the selected hull map id is stored
                    // as the LLV image id rather than as the hull map.
                    if (DataFlowClass.TankId != 0 && DataFlowClass.SystemId != 0)
                    {
                        sM_IR_InspectionRecords.IRLLVImageId = DataFlowClass.HullMapId;
                        sM_IR_InspectionRecords.HullMapId = null;
                    }
                    else if (DataFlowClass.HullMapId != null && DataFlowClass.HullMapId != 0)
                    {
                        // Hull map path: the image link is cleared and TankID is reset to 0 so the
                        // record points only at the hull map.
                        sM_IR_InspectionRecords.HullMapId = DataFlowClass.HullMapId;
                        sM_IR_InspectionRecords.IRLLVImageId = null;
                        sM_IR_InspectionRecords.TankID = 0;
                    }
                }
            }
            // Runs last, so "Other Position" clears both location links whatever the branches
            // above set.
            if (sM_IR_InspectionRecords.SystemName.Equals("Other Position"))
            {
                sM_IR_InspectionRecords.HullMapId = null;
                sM_IR_InspectionRecords.IRLLVImageId = null;
            }
        }

        /// <summary>
        /// The child lists are taken from the mapped model after MapChildren. Each is saved under
        /// the inspectionRecordId argument, not the id on irBoData.
        /// </summary>
        private void SaveIRDetails(InspectionRecordBO irBoData, long inspectionRecordId)
        {
            SM_IR_InspectionRecords irData = Mapper.Map<InspectionRecordBO, SM_IR_InspectionRecords>(irBoData);
            MapChildren(irBoData, irData);
            List<SM_IR_Attendees> attendees = irData.Attendees;
            List<SM_IR_InspectionFindings> findings = irData.InspectionFindings;
            List<SM_IR_Steps> extentDatas = irData.StepExtentInfo;
            List<SM_IR_Audio> audios = irData.Audios;
            List<SM_IR_AdditionalOperations> additionalOperations = irData.AdditionalOperationsInfo;
            List<SM_IR_AC_AmbientConditions> ambientConditions = irData.AmbientConditions;
            List<SM_IR_CoatingDefects> coatingDefectsInfo = irData.CoatingDefectsInfo;
            List<SM_IR_Measurements> measurements = irData.MeasurementsInfo;
            List<SM_IR_MeasurementFindings> measurementFindings = irData.MeasurementFindingsInfo;
            List<SM_IR_SurfacePreparation> surfacePreparationInfo = irData.SurfacePrepMethodsInfo;
            // Starts empty, so Save_AC_DC gets an empty list unless the task type is a DC one.
            List<SM_IR_AC_DC> ac_dc_datas = new List<SM_IR_AC_DC>();
            if (irData.TaskTypeCode != 0)
            {
                // The numeric task type is resolved to its reference code. Only codes starting
                // with "DCSR" load DC data.
                var isDC = RCDL.GetReferenceCodeModel(irBoData.TaskTypeCode.GetValueOrDefault()).ReferenceCode;
                if (isDC.StartsWith("DCSR"))
                {
                    ac_dc_datas = GetDCDatas(irBoData, irBoData.InspectionRecordsID);
                }
            }
            // When attendees are marked not applicable, the list is emptied, so SaveAttendees gets
            // no attendees.
            if (irBoData.NAAttendees) attendees.Clear();
            SaveAttendees(attendees, inspectionRecordId);
            SaveAudio(audios, inspectionRecordId);
            SaveExtent(extentDatas, inspectionRecordId);
            SaveFindings(findings, inspectionRecordId);
            SaveAdditionalOperation(additionalOperations, inspectionRecordId);
            SaveAmbient(ambientConditions, inspectionRecordId);
            SaveCoatingDefectsInfo(coatingDefectsInfo, inspectionRecordId);
            SaveMeasurements(measurements, inspectionRecordId);
            SaveMeasurementsFindings(measurementFindings, inspectionRecordId);
            Save_AC_DC(ac_dc_datas, inspectionRecordId);
            SaveSurfacePrepSteps(surfacePreparationInfo, inspectionRecordId);
        }

        /// <summary>
        /// This method set the sub phase for current inspection
        /// </summary>
        /// <param name="ProjectId"></param>
        /// <param name="TaskTypeId"></param>
        /// <param name="CompleteStatus"></param>
        public void SetSubPhases(long ProjectId, long TaskTypeId, bool CompleteStatus)
        {
            // Each recognised code updates its phase and returns. Any other task type code leaves
            // every phase unchanged.
            string TaskType = RCDL.GetReferenceCodeModel(TaskTypeId).ReferenceCode;
            if (TaskType == "AFPSR")
            {

                UpdateSubPhase("SPSIS", ProjectId, true);
                // SPSIS is first set true, but the recheck that follows sets it back to false if
                // any FI record is still pending.
                CheckIfAllFIComplete(ProjectId);
                return;
            }
            else if (TaskType == "FWCSR" || TaskType == "CCSSR")
            {
                UpdateSubPhase("SPSIS", ProjectId, true);
                return;
            }
            else if (TaskType == "SRPSR")
            {
                UpdateSubPhase("SPSPS", ProjectId, true);
                return;
            }
            else if (TaskType == "ACSR1")
            {
                UpdateSubPhase("SPAIS", ProjectId, true);
                return;
            }
            else if (TaskType== "FISNP")
            {
                // The final FI task recomputes SPSIS and then marks SPFIS complete.
                CheckIfAllFIComplete(ProjectId, true);
                return;
            }
        }

        /// <summary>
        /// This method checks if all Phases are complete or not
        /// </summary>
        /// <param name="IsFinal"></param>
        /// <returns></returns>
        private static async Task<bool> CheckIfAllFIComplete(long ProjectId, bool IsFinal = false)
        {
            // The method contains no await, so it runs to the end before the caller continues. It
            // always returns true.
            var isCompleted = CheckFICompleteStatus(ProjectId);
            if (isCompleted)
            {
                UpdateSubPhase("SPSIS", ProjectId, true);
            }
            else
            {
                UpdateSubPhase("SPSIS", ProjectId, false);
            }
            // SPFIS is only ever set true here, never false.
            if (IsFinal)
            {
                UpdateSubPhase("SPFIS", ProjectId, true);
            }
            return true;
        }

        /// <summary>
        /// This Method checks whether all FI tasks are complete
        /// </summary>
        /// <param name="projectId"></param>
        /// <returns></returns>
        private static bool CheckFICompleteStatus(long projectId)
        {
            var FITaskType = RCDL.GetReferenceCodeByCode("FISNP").ReferenceCodeId;
            Debug.WriteLine("FITaskType value: " + FITaskType);

            // Counts FI records that have progressed but are not complete and not deleted. For
            // example, two progressed records with one complete gives a count of 1, so the result
            // is false.
            var InspectionRecords = _connection.Table<SM_IR_InspectionRecords>().Where(x => x.ProjectId == projectId && x.TaskTypeCode == FITaskType && x.WorkstepProgressed == true && x.CompleteStatus != true && x.IsDeleted == false).Count();
            if (InspectionRecords > 0)
            {
                Debug.WriteLine("Task Completed status can't be true");
                return false;
            }
            return true;
        }
        /// <summary>
        /// Update sub phase
        /// </summary>
        /// <param name="SubPhaseCode"></param>
        /// <param name="ProjectId"></param>
        /// <param name="status"></param>
        private static void UpdateSubPhase(string SubPhaseCode, long ProjectId, bool status)
        {
            // If the sub-phase code has no reference code or the project has no matching phase
            // row, the null access is caught and logged, and nothing is updated.
            try
            {
                //Refernce Code of Sub Phase
                var RefCodeId = RCDL.GetReferenceCodeList(SubPhaseCode).FirstOrDefault().ReferenceCodeId;
                SM_ProjectPhase item = _connection.Table<SM_ProjectPhase>().Where(x => x.SubPhaseID == RefCodeId && x.ProjectID == ProjectId).FirstOrDefault();
                item.Status = status;
                // Records the first stored user's employee id, or null if there is no user row.
                item.UpdateId = _connection.Table<SM_Mob_UserDetails>().FirstOrDefault()?.EmployeeId;
                item.UpdateDate = DateTime.Now;
                _connection.Update(item);
            }
            catch (Exception ex)
            {
                TraceErrorLog(ex);
            }
        }

        /// <summary>
        /// Replaces the AC component rows of the record's product info with one row per batch
        /// summary passed in. Nothing happens when the list is null or empty.
        /// </summary>
        private void Save_BSR_IR_AC_Component(List<SM_BSR_BatchSummary> batchNumberACcomponent, long _inspectionRecordId)
        {
            if (batchNumberACcomponent != null && batchNumberACcomponent.Count > 0)
            {
                SM_IR_ProductsInfo productInfo = _connection.Table<SM_IR_ProductsInfo>().Where(x => x.InspectionRecordId == _inspectionRecordId).FirstOrDefault();
                // Needs at least one user details row; ElementAt(0) throws otherwise.
                long empId = _connection.Table<SM_Mob_UserDetails>().ToList().ElementAt(0).EmployeeId;
                List<SM_BSR_BatchSummary> _batchNumber = _connection.Table<SM_BSR_BatchSummary>().ToList().Where(x => x.InspectionRecordId == _inspectionRecordId).ToList();
                for (int i = 0; i < batchNumberACcomponent.Count; i++)
                {
                    // Matches batches by BatchCode against the summaries stored for this record. A
                    // code with no match gets BatchId 0, the default for long.
                    long _batchId = _batchNumber.Where(x => x.BatchCode == batchNumberACcomponent[i].BatchCode).Select(x => x.BatchId).FirstOrDefault();
                    batchNumberACcomponent[i].BatchId = _batchId;
                }
                // Old components are deleted before the inserts so that saving again does not
                // create duplicates.
                _connection.Table<SM_IR_AC_Component>().Delete(x => x.ProductInfoId == productInfo.ProductsInfoId);
                for (int i = 0; i < batchNumberACcomponent.Count; i++)
                {
                    SM_IR_AC_Component batchACComponent = new SM_IR_AC_Component
                    {
                        BatchId = batchNumberACcomponent[i].BatchId,
                        ProductInfoId = productInfo.ProductsInfoId,
                        CreatedBy = empId,
                        UpdatedBy = empId,
                        UpdatedDate = DateTime.Now,
                        CreatedDate = DateTime.Now
                    };
                    _connection.Insert(batchACComponent);
                }
            }

        }
        #endregion

    }
}
