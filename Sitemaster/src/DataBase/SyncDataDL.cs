/*
 * Collects a project's local inspection records that still need syncing (Sync 0 or 2), ordered by
 * their task type's TaskSequence. It attaches each record's child rows from SQLite and maps
 * everything to InspectionRecordBO objects through AutoMapper. Local ids in the result are then
 * swapped for web ids where the web id is known. Every failure leaves the method as one of a small
 * set of exception messages, which callers can match on. The attendee repair step also writes
 * updated attendees back to the local database.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Linq;
using System.Threading.Tasks;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Models.DBModels;
using System.Collections.Generic;
using Sitemaster.Constants;
using Newtonsoft.Json;
using SQLiteNetExtensions.Extensions;
using AutoMapper;
using SQLite;
using Sitemaster.Interfaces;

namespace Sitemaster.DataBase
{
    public partial class SyncDataDL : DBHelper
    {
        /// <summary>
        /// Get Latest Inspection Records (IR) record for Batch and Single IR Screen
        /// </summary>
        public async Task<List<Models.BusinessModel.InspectionRecordBO>> GetMobileInspectionRecords(long ProjectId, IUpdateScreen updateScreen = null, bool CalledFRMsizeAPI = false)
        {
            // Any exception thrown inside this block ends in the catch below, which rethrows it
            // unchanged, rethrows it under a new message, or logs it and replaces it with a
            // generic sync error.
            try
            {
                // Local Table SM_IR_InspectionRecords 
                //IR Need sync when OfflineStatus (sync = 0) or Edit by Lead inspector (sync = 2) with ProjectId ....
                var InspectionRecords = _connection.Table<Models.SM_IR_InspectionRecords>().Where(p => (p.Sync == 0 || p.Sync == 2) && p.ProjectId == ProjectId).ToList();
                // All task type codes are read into memory, so the join below runs as
                // LINQ-to-objects, not as SQL.
                var TaskTypeCodes = _connection.Table<Models.SM_IR_TaskTypeCodes>().ToList();

                // This is an inner join. A record whose TaskTypeCode matches no ReferenceCodeId is
                // dropped from the sync. A record matching two codes appears twice. Example: codes
                // with TaskSequence 2 and 1 put the second code's records first.
                List<Models.SM_IR_InspectionRecords> IRList = (from IRs in InspectionRecords
                                                               join Task in TaskTypeCodes on IRs.TaskTypeCode equals (Task.ReferenceCodeId)
                                                               orderby Task.TaskSequence
                                                               select IRs).ToList();

                // The list is replaced by whatever CheckIfProductChanged returns. That call runs
                // on a new SyncDataDL instance and receives updateScreen.
                IRList = new SyncDataDL().CheckIfProductChanged(IRList, updateScreen);

                // Mapper for getting all inspection record related tables required for sync
                foreach (var inspectionRecord in IRList)
                {
                    // Per-record guard. If reading one record's children throws, the error is
                    // logged and the loop moves on. That record stays in IRList with only the
                    // children attached before the failure, and it is still mapped and returned.
                    try
                    {
                        //Inspection Findings
                        var InspectionFindings = _connection.Table<SM_IR_InspectionFindings>().Where(p => p.InspectionRecordsID == inspectionRecord.InspectionRecordsID).ToList();
                        inspectionRecord.InspectionFindings = InspectionFindings;

                        //Attendess
                        var Attendees = _connection.Table<SM_IR_Attendees>().Where(p => p.InspectionRecordsID == inspectionRecord.InspectionRecordsID).ToList();
                        // Attendees with a null or zero ProjectTSSpecsId are not linked to a
                        // project person. The block below links them to the signed-in user when a
                        // project member's name matches.
                        if (Attendees.Any(x => x.ProjectTSSpecsId == null || x.ProjectTSSpecsId == 0))
                        {
                            // This is a deferred filter over the same attendee objects held in
                            // Attendees. Changes made in the loop below therefore also appear in
                            // the list assigned to the record.
                            var attndcollection = Attendees.Where(x => (x.ProjectTSSpecsId == null || x.ProjectTSSpecsId == 0));
                            var projectMemberList = GetProjectMembersList(ProjectId);
                            // The user details are stored in the shared sM_Mob_UserDetails member
                            // and reloaded for every record that has unlinked attendees.
                            sM_Mob_UserDetails = GetUserDetails();
                            if (projectMemberList.Any() && sM_Mob_UserDetails != null)
                            {
                                // Names are compared in lower case as first name, one space, last
                                // name. Example: FirstName "Ann" and LastName "Lee" give "ann
                                // lee", which matches FullName "Ann Lee". When several members
                                // match, the first one wins.
                                var matchingMember = projectMemberList.Where(x => x.FirstName?.ToLower() + ' ' + x.LastName?.ToLower() == sM_Mob_UserDetails.FullName?.ToLower()).FirstOrDefault();
                                if (matchingMember != null)
                                {
                                    foreach (var attendee in attndcollection)
                                    {
                                        attendee.ProjectTSSpecsId = matchingMember.PersonId;
                                        // Each repaired attendee is saved at once. The new link
                                        // stays in the database even if the sync fails later.
                                        _connection.Update(attendee);
                                    }
                                }
                            }
                        }
                        inspectionRecord.Attendees = Attendees;

                        // Fetching Task Media Mapping
                        var TaskMediaMapping = _connection.Table<Models.SM_ML_TaskMediaMapping>().Where(p => p.TaskId == inspectionRecord.InspectionRecordsID && p.isDelete == false).ToList();
                        inspectionRecord.TaskMediaMapping = TaskMediaMapping;

                        // Fetching Step Extent
                        var StepExtentInfo = _connection.Table<Models.SM_IR_Steps>().Where(p => p.InspectionRecordId == inspectionRecord.InspectionRecordsID).ToList();
                        inspectionRecord.StepExtentInfo = StepExtentInfo;

                        //Additional Operations
                        var AdditionalOperationsInfo = _connection.Table<Models.SM_IR_AdditionalOperations>().Where(p => p.InspectionRecordId == inspectionRecord.InspectionRecordsID).ToList();
                        var RefCodes = _connection.Table<Models.SM_SYS_ReferenceCodes>().ToList();

                        // Only operations whose OperationId matches a reference code survive this
                        // join. They are ordered by that code's ReferenceSortOrder.
                        inspectionRecord.AdditionalOperationsInfo = (from codeData in RefCodes
                                                        join addData in AdditionalOperationsInfo
                                                        on codeData.ReferenceCodeId equals addData.OperationId
                                                        orderby codeData.ReferenceSortOrder
                                                        select addData).ToList();

                        // Fetching IR AC Ambient Conditions
                        var AmbientConditions = _connection.Table<Models.SM_IR_AC_AmbientConditions>().Where(p => p.InspectionRecordId == inspectionRecord.InspectionRecordsID).ToList();
                        inspectionRecord.AmbientConditions = AmbientConditions;

                        // Fetching SM_IR_CoatingDefects
                        var CoatingDefectsInfo = _connection.Table<Models.SM_IR_CoatingDefects>().Where(p => p.InspectionRecordId == inspectionRecord.InspectionRecordsID).ToList();
                        inspectionRecord.CoatingDefectsInfo = CoatingDefectsInfo;

                        // Fetching SM_IR_Measurements
                        var MeasurementsInfo = _connection.Table<SM_IR_Measurements>().Where(x => x.InspectionRecordId == inspectionRecord.InspectionRecordsID).ToList();
                        inspectionRecord.MeasurementsInfo = MeasurementsInfo;

                        // Fetching SM_IR_MeasurementFindings
                        var MeasurementFindingsInfo = _connection.Table<SM_IR_MeasurementFindings>().Where(x => x.InspectionRecordId == inspectionRecord.InspectionRecordsID).ToList();
                        inspectionRecord.MeasurementFindingsInfo = MeasurementFindingsInfo;

                        // Fetching Products Info
                        var ProductsInfo = _connection.Table<SM_IR_ProductsInfo>().Where(x => x.InspectionRecordId == inspectionRecord.InspectionRecordsID && x.IsDeleted == false).ToList();
                        if (ProductsInfo != null)
                        {
                            foreach (var data in ProductsInfo)
                            {
                                // Additional coats must match both this record and the product, so
                                // coats for another product of the same record stay separate.
                                var AdditionalCoatsList = _connection.Table<Models.SM_IR_AdditionalCoats>().Where(p => p.InspectionRecordsID == inspectionRecord.InspectionRecordsID && p.ProductsInfoId == data.ProductsInfoId).ToList();
                                data.AdditionalCoats = AdditionalCoatsList;
                            }
                        }
                        inspectionRecord.ProductsInfo = ProductsInfo;

                        // Fetching SM_IR_SurfacePreparation
                        var SurfacePrepMethodsInfo = _connection.Table<SM_IR_SurfacePreparation>().Where(x => x.InspectionRecordId == inspectionRecord.InspectionRecordsID).ToList();
                        inspectionRecord.SurfacePrepMethodsInfo = SurfacePrepMethodsInfo;

                        // Fetching SM_IR_AC_DC for DC
                        var AC_DCs = _connection.Table<SM_IR_AC_DC>().Where(x => x.IRDCID == inspectionRecord.InspectionRecordsID).ToList();
                        inspectionRecord.AC_DCs = AC_DCs;

                        // Image validation
                        if (inspectionRecord.IRLLVImageId is 0)
                            inspectionRecord.IRLLVImageId = null;

                    }
                    catch (Exception e)
                    {
                        TraceErrorLog(e);
                        continue;
                    }
                }

                // Mapping to BO 
                List<Models.BusinessModel.InspectionRecordBO> mappedIRCollection = AutoMapper.Mapper.Map<List<Models.SM_IR_InspectionRecords>, List<Models.BusinessModel.InspectionRecordBO>>(IRList);
                // The record map leaves child rows out; the ones read below go across here.
                for (int i = 0; i < IRList.Count; i++)
                {
                    // Index i pairs each entity with its mapped BO. This relies on the mapper
                    // keeping the list's count and order. Any null child list is mapped from an
                    // empty list, which gives empty collections that the loops below can
                    // enumerate.
                    mappedIRCollection[i].TaskMediaMapping = new System.Collections.ObjectModel.ObservableCollection<TaskMediaMappingBO>(AutoMapper.Mapper.Map<List<TaskMediaMappingBO>>(IRList[i].TaskMediaMapping ?? new List<SM_ML_TaskMediaMapping>()));
                    mappedIRCollection[i].ProductInfo = new System.Collections.ObjectModel.ObservableCollection<BELRANIXProductsInfoBO>(AutoMapper.Mapper.Map<List<BELRANIXProductsInfoBO>>(IRList[i].ProductsInfo ?? new List<SM_IR_ProductsInfo>()));
                    mappedIRCollection[i].ApplyCoatsForDC = AutoMapper.Mapper.Map<List<AC_DCBO>>(IRList[i].AC_DCs ?? new List<SM_IR_AC_DC>());
                    mappedIRCollection[i].InspectionFindings = new System.Collections.ObjectModel.ObservableCollection<InspectionFindingsBO>(AutoMapper.Mapper.Map<List<InspectionFindingsBO>>(IRList[i].InspectionFindings ?? new List<SM_IR_InspectionFindings>()));
                    mappedIRCollection[i].Attendees = new System.Collections.ObjectModel.ObservableCollection<AttendeesBO>(AutoMapper.Mapper.Map<List<AttendeesBO>>(IRList[i].Attendees ?? new List<SM_IR_Attendees>()));
                    mappedIRCollection[i].StepExtentInfo = AutoMapper.Mapper.Map<List<StepExtentBO>>(IRList[i].StepExtentInfo ?? new List<SM_IR_Steps>());
                    mappedIRCollection[i].AdditionalOperationsInfo = new System.Collections.ObjectModel.ObservableCollection<AdditionalOperationsBO>(AutoMapper.Mapper.Map<List<AdditionalOperationsBO>>(IRList[i].AdditionalOperationsInfo ?? new List<SM_IR_AdditionalOperations>()));
                    mappedIRCollection[i].AmbientCondition = new System.Collections.ObjectModel.ObservableCollection<AmbientConditionsBO>(AutoMapper.Mapper.Map<List<AmbientConditionsBO>>(IRList[i].AmbientConditions ?? new List<SM_IR_AC_AmbientConditions>()));
                    mappedIRCollection[i].CoatingDefectsInfo = new System.Collections.ObjectModel.ObservableCollection<CoatingDefectsBO>(AutoMapper.Mapper.Map<List<CoatingDefectsBO>>(IRList[i].CoatingDefectsInfo ?? new List<SM_IR_CoatingDefects>()));
                    mappedIRCollection[i].MeasurementsInfo = AutoMapper.Mapper.Map<List<MeasurementsBO>>(IRList[i].MeasurementsInfo ?? new List<SM_IR_Measurements>());
                    mappedIRCollection[i].MeasurementFindingsInfo = new System.Collections.ObjectModel.ObservableCollection<MeasurementFindingsBO>(AutoMapper.Mapper.Map<List<MeasurementFindingsBO>>(IRList[i].MeasurementFindingsInfo ?? new List<SM_IR_MeasurementFindings>()));
                    mappedIRCollection[i].SurfacePrepMethodsInfo = AutoMapper.Mapper.Map<List<BELRANIXSurfacePrepMethodBO>>(IRList[i].SurfacePrepMethodsInfo ?? new List<SM_IR_SurfacePreparation>());
                }

                foreach (var IR in mappedIRCollection)
                {
                    // Mapping Component info 
                    foreach (var item in IR.ProductInfo)
                    {
                        // Components are read per product using the mapped product's
                        // ProductsInfoId.
                        var ComponentInfo = _connection.Table<Models.SM_IR_AC_Component>().Where(p => p.ProductInfoId == item.ProductsInfoId).ToList();
                        if (ComponentInfo.Any())
                        {
                            // Replacing mobile batch wise id with webbatch id 
                            foreach (var component in ComponentInfo)
                            {
                                // Only components with a batch get their mobile batch id swapped
                                // for the server's WebBatchId. If no batch summary row exists, the
                                // local id is kept. Example: BatchId 7 whose summary has
                                // WebBatchId 1203 is sent as 1203. The change is made in memory
                                // only and is not saved.
                                if (component.BatchId.HasValue == true)
                                {
                                    var batchSummary = _connection.Table<Models.DBModels.SM_BSR_BatchSummary>().Where(x => x.BatchId == component.BatchId).FirstOrDefault();
                                    if (batchSummary != null)
                                    {
                                        component.BatchId = batchSummary.WebBatchId;
                                    }
                                }
                            }
                            // ComponentInfo is set only when components exist. Otherwise it keeps
                            // whatever the record mapping produced.
                            item.ComponentInfo = AutoMapper.Mapper.Map<List<Models.BusinessModel.BELRANIXComponentBO>>(ComponentInfo);
                        }
                    }
                    // To Map NSP Data
                    if (IR.NonSpecCCSFlag == true)
                    {
                        // Non-spec records carry their system position, found by matching
                        // SSISystemPositionId to IrSysPosId. They also carry the free-text control
                        // named by that position's SubPosition1Freetext.
                        var systemPosition = _connection.Table<Models.SM_SS_SystemPositions>().Where(x => x.IrSysPosId == IR.SSISystemPositionId).FirstOrDefault();
                        IR.SystemPositionNSPData = AutoMapper.Mapper.Map<Models.SM_SS_SystemPositions, SystemPositionsBO>(systemPosition);
                        var subPostionFreeText = _connection.Table<Models.SM_SYS_FreeTextCntrl>().Where(y => y.ReferenceCodeId == systemPosition.SubPosition1Freetext).FirstOrDefault();
                        IR.ReferenceCodeFreeTextData = AutoMapper.Mapper.Map<Models.SM_SYS_FreeTextCntrl, ReferenceCodeFreeTextBO>(subPostionFreeText);
                    }
                    // Mapping MediaLibrary and ShipPartImage
                    foreach (var item in IR.TaskMediaMapping)
                    {

                        // Each media mapping is joined to its library entry by MediaObjectId. When
                        // none is found, MediaLibrary keeps the value from the earlier mapping.
                        var MediaLibrary = _connection.Table<Models.SM_ML_MediaLibrary>().Where(x => x.MediaObjectId == item.MediaObjectId).FirstOrDefault();

                        if (MediaLibrary != null)
                        {
                            item.MediaLibrary = AutoMapper.Mapper.Map<MediaLibraryBO>(MediaLibrary);

                            var shipPartImage = _connection.Table<Models.SM_ML_ShipPartImages>().Where(x => x.ImageId == MediaLibrary.ImageId).FirstOrDefault();
                            if (shipPartImage != null)
                            {
                                item.MediaLibrary.ShipPartImage = AutoMapper.Mapper.Map<ShipPartImageBO>(shipPartImage);
                                // The image bytes are cleared, so the returned record carries the
                                // ship part image's details without its data.
                                item.MediaLibrary.ShipPartImage.ImageData = null;
                            }
                        }

                        // Unless called for the size calculation, a linked image with no ImagePath
                        // counts as a failed upload. It is logged with file name, link label and
                        // position, and the FluctuatingNetwork exception aborts the whole call,
                        // not just this record.
                        if (!CalledFRMsizeAPI)
                        {
                            if (item.MediaLibrary != null && item.MediaLibrary.ShipPartImage != null && item.MediaLibrary.ShipPartImage.ImagePath == null)
                            {
                                DBHelper.TraceErrorLog(new Exception("Linked Image upload has failed for " + item.MediaLibrary.ShipPartImage.FileName + " bearing linklabel -" + item.MediaLibrary.ShipPartImage.LinkLabel + " for Position - " + IR.SystemName + " with SystemPositionID - " + IR.SSISystemPositionId),
                                ProjectId, "GetMobileInspectionRecords", Models.IncompleteSyncStatus.SyncError);
                                throw new Exception(ResourceConstants.FluctuatingNetwork);
                            }
                        }

                    }

                    // Only records already known to the server (non-zero web id) have their AC
                    // links rewritten.
                    if (IR.WebInspectionRecordsID != 0)
                    {
                        // Mapping IR AC data (Applies Coats for DC) 
                        foreach (var acDc in IR.ApplyCoatsForDC)
                        {
                            // IRACID holds a local record id. It is replaced with that record's
                            // web id when one exists. Example: IRACID 15, where local record 15
                            // has web id 880, is sent as 880. A linked record with no web id keeps
                            // its local id.
                            var irData = _connection.Table<SM_IR_InspectionRecords>().Where(x => x.InspectionRecordsID == acDc.IRACID).FirstOrDefault();
                            if (irData != null && irData.WebInspectionRecordsID != 0)
                            {
                                acDc.IRACID = irData.WebInspectionRecordsID;
                            }
                        }
                    }

                }

                // Returned in task-sequence order from the join, minus any records
                // CheckIfProductChanged removed.
                return mappedIRCollection;
            }

            catch (Exception e)
            {
                // Messages are matched case-insensitively by substring, and the first check that
                // matches decides the outcome. A lost connection passes through unchanged.
                if (e.Message.ToUpper().Contains(ResourceConstants.CONNECTION_LOST.ToUpper()))
                {
                    throw e;
                }

                // The failed-upload path lands here, already logged at the point of failure. It is
                // rethrown as a fresh exception with the same message.
                if (e.Message.ToUpper().Contains(ResourceConstants.FluctuatingNetwork.ToUpper()))
                {
                    throw new Exception(ResourceConstants.FluctuatingNetwork);
                }

                // A sync error is rethrown with a message naming the Inspection Record stage.
                if (e.Message.ToUpper().Contains(ResourceConstants.SYNC_ERROR.ToUpper()))
                {
                    throw new Exception(string.Format(ResourceConstants.SYNC_ERROR_MESSAGE_DURING, "Inspection Record"));
                }

                // The literal text SYNC_CANCEL_MESSAGE is matched, not a constant. A message
                // containing it passes through unchanged.
                if (e.Message.ToUpper().Contains("SYNC_CANCEL_MESSAGE".ToUpper()))
                {
                    throw e;
                }
                // Any other failure is logged with the project id and SyncError status. The caller
                // then gets the same Inspection Record sync message as above.
                DBHelper.TraceErrorLog(e, ProjectId, "GetMobileInspectionRecords", Models.IncompleteSyncStatus.SyncError);
                throw new Exception(string.Format(ResourceConstants.SYNC_ERROR_MESSAGE_DURING, "Inspection Record"));
            }
        }
    }
}
