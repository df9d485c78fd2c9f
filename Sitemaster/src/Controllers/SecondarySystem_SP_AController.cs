/*
 * Edits one secondary-system inspection record. For a new record, the constructor fills in the
 * task type, system and project from the static DataFlowClass, sets progress to 100 and preloads
 * the system's products. For an existing record, it loads the stored one. In both cases it then
 * clears the change flags and subscribes to property and audio changes. ValidateAndSave gathers
 * data-layer validation errors and throws them as one IRValidationException. Otherwise it saves
 * the record and then writes one coat row per product. CoatingSystemExceptionList runs only the
 * coating checks and saves nothing.
 */
using Plugin.Connectivity;
using Sitemaster.Constants;
using Sitemaster.DataBase;
using Sitemaster.Interfaces;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Resource;
using Sitemaster.Utility;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sitemaster.Controllers.Sync;

namespace Sitemaster.Controllers
{
    public class SecondarySystem_SP_AController : BaseIRController
    {
        public SecondarySystem_SP_AController(IUpdateScreen _updateScreen, long inspectionRecordId, string editype = "")
        {
            decimal progress = 100;

            updateScreen = _updateScreen;

            if (inspectionRecordId == 0)
            {
                sM_IR_InspectionRecords = new InspectionRecordBO();

                // DataFlowClass.TaskTypeCode, SystemId and ProjectId must already be set before a
                // new record is created.
                sM_IR_InspectionRecords.TaskTypeCode = DataFlowClass.TaskTypeCode;
                sM_IR_InspectionRecords.SSISystemPositionId = DataFlowClass.SystemId;
                sM_IR_InspectionRecords.ProjectId = DataFlowClass.ProjectId;

                sM_IR_InspectionRecords.InspectionProgress = progress;
                sM_IR_InspectionRecords.WorkstepProgressed = true;

                // The baseline copy is taken before ProductInfo is filled, so the preloaded
                // products are not part of it.
                baseInspectionRecord = sM_IR_InspectionRecords.copyByValue();

                List<BELRANIXProductsInfoBO> productList = new List<BELRANIXProductsInfoBO>();
                productList = MiscSPIRDL.FetchProductsForSecondarySP(DataFlowClass.ProjectId, DataFlowClass.SystemId);
                sM_IR_InspectionRecords.ProductInfo = new ObservableCollection<BELRANIXProductsInfoBO>(productList);
            }
            else
            {
                // GetRecordDetail runs first, and then sM_IR_InspectionRecords is replaced by the
                // record read through MiscSPIRDL.
                GetRecordDetail(inspectionRecordId, editype);
                sM_IR_InspectionRecords = MiscSPIRDL.GetMiscSPIRDetails(inspectionRecordId, DataFlowClass.ProjectId);
            }

            // The flags are cleared after loading, and the handlers are attached only afterwards,
            // so building the record does not count as an edit.
            hasChanged = false;
            hasMediaChanged = false;

            sM_IR_InspectionRecords.PropertyChanged += SM_IR_InspectionRecords_PropertyChanged;

            // When Audios is null, no collection handler is attached, so audio changes are not
            // tracked until it exists.
            if (sM_IR_InspectionRecords.Audios != null)
            {
                sM_IR_InspectionRecords.Audios.CollectionChanged += Audios_CollectionChanged;
            }
        }
        #region Save

        public override void ValidateAndSave()
        {
            try
            {
                //Conditions sequence is very important. Should not change. 
                if ((hasChanged || hasMediaChanged || isRecording) && sM_IR_InspectionRecords.InspectionRecordsID != 0 || sM_IR_InspectionRecords.InspectionRecordsID == 0)
                {
                    // The list is cleared first so that messages from an earlier attempt are not
                    // thrown again.
                    ExceptionList.Clear();

                    List<ErrorMessage> errList = MiscSPIRDL.ValidationsBeforeSave(sM_IR_InspectionRecords);
                    if (errList != null && errList.Count > 0)
                    {
                        foreach (ErrorMessage msg in errList)
                        {
                            ExceptionList.Add(msg);
                        }

                        throw new IRValidationException(ExceptionList);
                    }

                    // The coat rows are written after Save, using the InspectionRecordsID that the
                    // record holds once Save returns.
                    Save();
                    // The record reads its products back through their coat rows (product and colour).
                    iRCommonDL.SaveAdditionalCoats(sM_IR_InspectionRecords.ProductInfo.Select(x => new SM_IR_AdditionalCoats { MasterProductId = x.Productid, ProductOtherColor = x.ProductOtherColor }).ToList(), sM_IR_InspectionRecords.InspectionRecordsID);

                }
            }
            catch (IRValidationException iRValidationException)
            {
                // Validation failures reach the caller without being logged, unlike the other
                // exceptions below.
                throw iRValidationException;
            }
            catch (Exception exception)
            {
                // Non-validation errors are logged and then passed on to the caller.
                DBHelper.TraceErrorLog(exception, 0, "", IncompleteSyncStatus.OtherError);
                throw;
            }
        }

       /// <summary>
       /// This runs only the coating-system validation, clears ExceptionList first, and throws when
       /// any message comes back. Otherwise it returns with nothing saved.
       /// </summary>
       public void CoatingSystemExceptionList()
        {
            ExceptionList.Clear();
            List<ErrorMessage> errList = MiscSPIRDL.CoatingSystemvalidation(sM_IR_InspectionRecords);

            if (errList != null && errList.Count > 0)
            {
                foreach (ErrorMessage msg in errList)
                {
                    ExceptionList.Add(msg);
                }
                throw new IRValidationException(ExceptionList);
            }


        }
        #endregion

    }
}
