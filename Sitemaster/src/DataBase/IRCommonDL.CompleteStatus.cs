/*
 * Holds inspection-record helpers for a partial data-layer class. One helper computes an end
 * timestamp from an inspection's date, start time and duration. Another recomputes three sub-phase
 * status flags for a project from its progressed inspection records. Four static checks decide
 * whether an inspection business object counts as complete. The sub-phase update reads
 * reference-code ids through RCDL, queries local tables through _connection and writes each
 * matching SM_ProjectPhase row back, while the completion checks only read the passed object
 * (plus, for application records, a component count from RCDL) and return a bool.
 */
using System;
using System.Collections.Generic;
using Plugin.DeviceInfo;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using System.Linq;
using Plugin.Connectivity;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Sitemaster.Resource;

namespace Sitemaster.DataBase
{
    public partial class IRCommonDL : DBHelper
    {

        #region CalculateInspTime

        /// <summary>
        /// DateTime of Inspection Date and Time
        /// </summary>
        private static DateTime? CalculateInspTime(SM_IR_InspectionRecords Inspection)
        {
            // Returns null when either the record or its InspectionDate is null; otherwise the
            // result starts from midnight of the inspection date.
            if (Inspection != null)
            {
                if (Inspection.InspectionDate != null)
                {
                    DateTime InspectionTime;

                    // When NADuration is set, the duration is ignored and the result is date plus
                    // start time; otherwise the duration is added too, so a start of 08:15 with a
                    // duration of 01:30 gives 09:45 on the inspection day.
                    if (Inspection.NADuration)
                    {
                        InspectionTime = new DateTime();
                        InspectionTime = ((DateTime)Inspection.InspectionDate).Date;
                        if (Inspection.StartTime != null)
                        {
                            // The trimmed start time is written back onto the record itself, so
                            // calling this method also changes the passed inspection.
                            Inspection.StartTime = RemoveSeconds((TimeSpan)Inspection.StartTime);
                            InspectionTime = (DateTime)(InspectionTime + Inspection.StartTime);
                        }
                        return InspectionTime;
                    }
                    else
                    {
                        InspectionTime = new DateTime();
                        InspectionTime = ((DateTime)Inspection.InspectionDate).Date;
                        if (Inspection.StartTime != null)
                        {
                            Inspection.StartTime = RemoveSeconds((TimeSpan)Inspection.StartTime);
                            InspectionTime = (DateTime)(InspectionTime + Inspection.StartTime);
                        }

                        // Without a duration the result is just the start moment, the same as in
                        // the NADuration branch.
                        if (Inspection.Duration != null)
                        {
                            Inspection.Duration = RemoveSeconds((TimeSpan)Inspection.Duration);
                            InspectionTime = InspectionTime.Add((TimeSpan)(Inspection.Duration));
                        }
                        return InspectionTime;
                    }

                }
            }
            return null;
        }

        #endregion

        #region UpdateSubPhases


        /// <summary>
        /// Update based on record completion
        /// </summary>
        public void UpdateSubPhases(long projectId)
        {
            // Each lookup reads ReferenceCodeId directly from the returned code, so every code
            // string used here must exist in the reference table.
            long phaseTypeId = RCDL.GetReferenceCodeByCode("PHTIP").ReferenceCodeId;
            long subPhaseTypeId = RCDL.GetReferenceCodeByCode("SPFIF").ReferenceCodeId;
            long subPhaseTypeWCId = RCDL.GetReferenceCodeByCode("SPSIS").ReferenceCodeId;
            long subPhaseTypeSPId = RCDL.GetReferenceCodeByCode("SPSPS").ReferenceCodeId;
            long subPhaseTypeACId = RCDL.GetReferenceCodeByCode("SPAIS").ReferenceCodeId;
            long fwctaskType = RCDL.GetReferenceCodeByCode("FWCSR").ReferenceCodeId;
          long afPtaskType = RCDL.GetReferenceCodeByCode("AFPSR").ReferenceCodeId;
            long spTaskType = RCDL.GetReferenceCodeByCode("SRPSR").ReferenceCodeId;
            long acTaskType = RCDL.GetReferenceCodeByCode("ACSR1").ReferenceCodeId;
          long attachmentTaskType = RCDL.GetReferenceCodeByCode("FISNP").ReferenceCodeId;
          SM_ProjectPhase projectPhase = new SM_ProjectPhase();
            // Only records for this project that have progressed their workstep and are not
            // deleted are counted.
            List<SM_IR_InspectionRecords> lstinspectionRecords = (from x in _connection.Table<SM_IR_InspectionRecords>() where x.ProjectId == projectId && x.WorkstepProgressed == true && x.IsDeleted == false select x).ToList();
            List<SM_SS_SystemPositions> lstSystemPositions = (from x in _connection.Table<SM_SS_SystemPositions>() where x.ProjectId == projectId select x).ToList();
            // The join keeps only records whose SSISystemPositionId matches the IrSysPosId of a
            // system position in the same project; a record matching several positions appears
            // once per match, which does not change whether a list is empty.
            List<SM_IR_InspectionRecords> lstinspectionRecordsCompleted = ((from IR in lstinspectionRecords join spos in lstSystemPositions on IR.SSISystemPositionId equals spos.IrSysPosId select IR).ToList());
            // Both fwctaskType and afPtaskType feed the sub-phase selected by subPhaseTypeWCId.
            IEnumerable<SM_IR_InspectionRecords> FWCSubPhases = lstinspectionRecordsCompleted.Where(IR => IR.TaskTypeCode == fwctaskType || IR.TaskTypeCode == afPtaskType);
            List<SM_IR_InspectionRecords> FwCSubPhase = FWCSubPhases.ToList();
            // FirstOrDefault returns null when the project has no such phase row, and Status is
            // then set on it without a check, so the row must already exist.
            projectPhase = (from x in _connection.Table<SM_ProjectPhase>() where x.PhaseID == phaseTypeId && x.SubPhaseID == subPhaseTypeWCId && x.ProjectID == projectId select x).FirstOrDefault();
            // Status becomes true if at least one qualifying record exists and false otherwise;
            // the row is updated in both cases, so an earlier true value is cleared when no
            // records remain.
            if (FwCSubPhase.Count > 0)
            {
                projectPhase.Status = true;
                _connection.Update(projectPhase);
            }
            else
            {
                projectPhase.Status = false;
                _connection.Update(projectPhase);
            }
            IEnumerable<SM_IR_InspectionRecords> spSubPhases = lstinspectionRecordsCompleted.Where(IR => IR.TaskTypeCode == spTaskType);
            List<SM_IR_InspectionRecords> spSubPhase = spSubPhases.ToList();
            // Same pattern for task type spTaskType and sub-phase subPhaseTypeSPId.
            projectPhase = (from x in _connection.Table<SM_ProjectPhase>() where x.PhaseID == phaseTypeId && x.SubPhaseID == subPhaseTypeSPId && x.ProjectID == projectId select x).FirstOrDefault();
            if (spSubPhase.Count > 0)
            {
                projectPhase.Status = true;
                _connection.Update(projectPhase);
            }
            else
            {
                projectPhase.Status = false;
                _connection.Update(projectPhase);
            }
            IEnumerable<SM_IR_InspectionRecords> acSubPhases = lstinspectionRecordsCompleted.Where(IR => IR.TaskTypeCode == acTaskType);
            List<SM_IR_InspectionRecords> acSubPhase = acSubPhases.ToList();
            // Same again for acTaskType and subPhaseTypeACId; the return in the true branch ends
            // the method at the same point the else branch would.
            projectPhase = (from x in _connection.Table<SM_ProjectPhase>() where x.PhaseID == phaseTypeId && x.SubPhaseID == subPhaseTypeACId && x.ProjectID == projectId select x).FirstOrDefault();
            if (acSubPhase.Count > 0)
            {
                projectPhase.Status = true;
                _connection.Update(projectPhase);
                return;
            }
            else
            {
                projectPhase.Status = false;
                _connection.Update(projectPhase);
            }
        }
        #endregion

        #region ValidateCompleteStatusDC
        /// <summary>
        /// Validation for Completion status.
        /// </summary>
        public static bool ValidateCompleteStatusDC(InspectionRecordBO sm_IR_InspectionRecords)
        {
            // Gates are checked in order: photo evidence (mapped media or NoPhotoAvailable), date
            // or NATimeline, duration or NADuration, attendees or NAAttendees, then product DFT
            // values; failing any gate leaves the result false.
            bool IsComplete = false;
            if (sm_IR_InspectionRecords.NoPhotoAvailable == true || (sm_IR_InspectionRecords.TaskMediaMapping != null && sm_IR_InspectionRecords.TaskMediaMapping.Count > 0))
            {
                // For a nullable value with nothing set, ToString() returns an empty string, so
                // this acts as a has-value test.
                if ((string.IsNullOrEmpty(sm_IR_InspectionRecords.InspectionDate.ToString()) != true) || (sm_IR_InspectionRecords.NATimeline == true))
                {
                    if ((string.IsNullOrEmpty(sm_IR_InspectionRecords.Duration.ToString()) != true) || (sm_IR_InspectionRecords.NADuration == true))
                    {
                        // A null Attendees list is treated the same as an empty one here.
                        if ((sm_IR_InspectionRecords.Attendees != null && sm_IR_InspectionRecords.Attendees.Count > 0) || (sm_IR_InspectionRecords.NAAttendees == true))
                            if (sm_IR_InspectionRecords.ProductInfo != null && sm_IR_InspectionRecords.ProductInfo.Count > 0)
                            {
                                // The first product whose CoatType is not "SC" decides;
                                // FirstOrDefault gives null if every product is "SC", and
                                // ProductInfo is dereferenced next, so at least one such product
                                // is expected.
                                var ProductInfo = sm_IR_InspectionRecords.ProductInfo.Where(x => x.CoatType != "SC").FirstOrDefault();
                                // Passes when DFT was not measured (false or null), or when it was
                                // measured and min, max and average are all filled; measured with
                                // any of the three missing fails.
                                if (((ProductInfo.DFTMeasured == true) && ((ProductInfo.DFTMin != null) && (ProductInfo.DFTMax != null) && (ProductInfo.DFTAvg != null)))
                                    || ((ProductInfo.DFTMeasured == false || ProductInfo.DFTMeasured == null)))
                                {
                                    IsComplete = true;
                                }
                            }
                    }
                }
            }
            return IsComplete;
        }
        #endregion

        #region ValidateCompleteStatusDCForMultiZone       
        /// <summary>
        /// Validation for Completion status.
        /// </summary>
        public static bool ValidateCompleteStatusDCForMultiZone(InspectionRecordBO sm_IR_InspectionRecords)
        {
            // Applies only the product DFT rule of ValidateCompleteStatusDC, with no photo, date,
            // duration or attendee gates; a null or empty ProductInfo list gives false.
            bool IsComplete = false;
            if (sm_IR_InspectionRecords.ProductInfo != null && sm_IR_InspectionRecords.ProductInfo.Count > 0)
            {
                var ProductInfo = sm_IR_InspectionRecords.ProductInfo.Where(x => x.CoatType != "SC").FirstOrDefault();
                if (((ProductInfo.DFTMeasured == true) && ((ProductInfo.DFTMin != null) && (ProductInfo.DFTMax != null) && (ProductInfo.DFTAvg != null)))
                    || ((ProductInfo.DFTMeasured == false || ProductInfo.DFTMeasured == null)))
                {
                    IsComplete = true;
                }
            }
            return IsComplete;
        }
        #endregion

        #region ValidateCompleteStatusACForMultiZone
        /// <summary>
        /// Validation for Completion status for Application
        /// </summary>
        public static bool ValidateCompleteStatusACForMultiZone(InspectionRecordBO sm_IR_InspectionRecords)
        {
            // An application record is complete when the first non-"SC" product has thinning,
            // volume and either an actual or other extent, and batch entries cover that product's
            // components.
            bool IsComplete = false;
            if (sm_IR_InspectionRecords.ProductInfo != null && sm_IR_InspectionRecords.ProductInfo.Count > 0)
            {
                var ProductInfo = sm_IR_InspectionRecords.ProductInfo.Where(x => x.CoatType != "SC").FirstOrDefault();
                long productId = ProductInfo.Productid;
                if ((ProductInfo.ActualThinning != null) && (ProductInfo.ActualVolume != null) && ((ProductInfo.ActualExtent != null) || (ProductInfo.OtherExtent != null)))
                {
                    if (sm_IR_InspectionRecords.batchSummaryBOs != null)
                    {
                        // Null entries in batchSummaryBOs are skipped, so a list holding only
                        // nulls gives false.
                        var lstBatchSummeryForProduct = sm_IR_InspectionRecords.batchSummaryBOs.Where(c => c != null);
                        if (lstBatchSummeryForProduct.Count() > 0)
                        {
                            // Batches are grouped by CompNo, so several batches for one component
                            // count once; entries for components 1, 1 and 2 give 2.
                            var EntereBatches = sm_IR_InspectionRecords.batchSummaryBOs.Where(a => a != null).GroupBy(c => c.CompNo).Count();
                            // The distinct count must equal exactly what RCDL reports for the
                            // product id, so a two-component product needs batches for both
                            // components, and extra distinct components also fail.
                            if (RCDL.GetComponentCountByProduct(productId) == EntereBatches)
                                IsComplete = true;
                        }
                    }
                }
            }
            return IsComplete;
        }
        #endregion

        #region CompleteStatusGeneral
        /// <summary>
        /// Validation for Completion status.
        /// </summary>
        public static bool CompleteStatusGeneral(InspectionRecordBO sm_IR_InspectionRecords)
        {
            // Like ValidateCompleteStatusDC but without the photo or product rules, and it also
            // requires a start time.
            bool IsComplete = false;
            if ((string.IsNullOrEmpty(sm_IR_InspectionRecords.InspectionDate.ToString()) != true) || (sm_IR_InspectionRecords.NATimeline == true))
            {
                // NATimeline exempts both the inspection date and the start time.
                if ((string.IsNullOrEmpty(sm_IR_InspectionRecords.StartTime.ToString()) != true) || (sm_IR_InspectionRecords.NATimeline == true))
                {
                    if ((string.IsNullOrEmpty(sm_IR_InspectionRecords.Duration.ToString()) != true) || (sm_IR_InspectionRecords.NADuration == true))
                    {
                        // Attendees must be non-null here, since Count is read without the null
                        // check used in ValidateCompleteStatusDC.
                        if ((sm_IR_InspectionRecords.Attendees.Count > 0) || (sm_IR_InspectionRecords.NAAttendees == true))
                            IsComplete = true;
                    }
                }
            }
            return IsComplete;
        }

        #endregion
    }
}
