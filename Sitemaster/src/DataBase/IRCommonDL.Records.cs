using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using AutoMapper;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Models.DBModels;

namespace Sitemaster.DataBase
{
    /// <summary>
    /// Saving, reading and deleting inspection records for the record controllers and screens.
    /// </summary>
    public partial class IRCommonDL : DBHelper
    {
        #region Save

        /// <summary>
        /// Stores a record and all its details; returns its id. A record for several positions
        /// (MultiPositionList) or zones (MultizoneList) is stored once for each, the records
        /// joined by a shared MultiPosGroupingID or GroupingID as the record list's M-Pos and
        /// M-Zone edits read them back; the id returned is the active one's, which alone keeps
        /// the photos.
        /// </summary>
        public long SaveInspectionRecord(InspectionRecordBO irBoData)
        {
            // A new record is stored as not deleted; the record queries filter on IsDeleted.
            if (irBoData.InspectionRecordsID == 0)
            {
                irBoData.IsDeleted = false;
            }
            AddPendingDetailsInIR(ref irBoData);
            long activeId = 0;
            if (irBoData.MultiPositionList != null && irBoData.MultiPositionList.Count > 1)
            {
                irBoData.MultiPosGroupingID = irBoData.MultiPosGroupingID > 0 ? irBoData.MultiPosGroupingID : _connection.ExecuteScalar<long>("SELECT IFNULL(MAX(MultiPosGroupingID), 0) + 1 FROM SM_IR_InspectionRecords");
                foreach (var position in irBoData.MultiPositionList)
                {
                    // The active one is the position the record was opened on; a stored position
                    // record keeps its own place.
                    bool isActive = position.IrSysPosId == irBoData.SSISystemPositionId;
                    var record = irBoData.copyByValue();
                    var stored = _connection.Table<SM_IR_InspectionRecords>().Where(x => x.InspectionRecordsID == position.InspectionRecordId).FirstOrDefault();
                    record.InspectionRecordsID = position.InspectionRecordId;
                    record.SSISystemPositionId = position.IrSysPosId;
                    record.HullMapId = stored != null ? stored.HullMapId : record.HullMapId;
                    record.IRLLVImageId = stored != null ? stored.IRLLVImageId : record.IRLLVImageId;
                    record.TankID = stored != null ? stored.TankID : record.TankID;
                    position.InspectionRecordId = SaveRecord(record, isActive);
                    activeId = isActive ? position.InspectionRecordId : activeId;
                }
                return activeId;
            }
            if (irBoData.MultizoneList != null && irBoData.MultizoneList.Count > 1)
            {
                irBoData.GroupingID = irBoData.GroupingID > 0 ? irBoData.GroupingID : _connection.ExecuteScalar<long>("SELECT IFNULL(MAX(GroupingID), 0) + 1 FROM SM_IR_InspectionRecords");
                foreach (var zone in irBoData.MultizoneList)
                {
                    // Zones placed on the hull map or on a tank's images, as the active one is;
                    // a stored zone keeps its own progress.
                    var record = irBoData.copyByValue();
                    record.InspectionRecordsID = zone.InspectionRecordId;
                    record.HullMapId = irBoData.HullMapId == null ? null : (long?)zone.ZoneId;
                    record.IRLLVImageId = irBoData.IRLLVImageId == null ? null : (long?)zone.ZoneId;
                    record.InspectionProgress = zone.Active ? irBoData.InspectionProgress : zone.InspectionProgress ?? irBoData.InspectionProgress;
                    zone.InspectionRecordId = SaveRecord(record, zone.Active);
                    activeId = zone.Active && activeId == 0 ? zone.InspectionRecordId : activeId;
                }
                return activeId;
            }
            return SaveRecord(irBoData, true);
        }

        /// <summary>
        /// Stores one record and its details; only the active one takes the photos.
        /// </summary>
        private long SaveRecord(InspectionRecordBO irBoData, bool isActive)
        {
            SM_IR_InspectionRecords irData = Mapper.Map<InspectionRecordBO, SM_IR_InspectionRecords>(irBoData);
            MapChildren(irBoData, irData);
            long inspectionRecordId = SaveUpdateInspectionRecord(irData, isActive);
            if (inspectionRecordId == 0)
            {
                return 0;
            }
            irBoData.InspectionRecordsID = inspectionRecordId;
            SaveIRDetails(irBoData, inspectionRecordId);
            if (irBoData.ProductInfo != null)
            {
                var productsInfo = Mapper.Map<List<SM_IR_ProductsInfo>>(irBoData.ProductInfo.ToList());
                // The record's batch numbers are those of its applied product (the first that is
                // not a stripe coat); the product map leaves them out.
                var appliedProduct = productsInfo.FirstOrDefault(x => x.CoatType != "SC");
                if (appliedProduct != null && irData.bSR_BatchSummaries != null)
                {
                    appliedProduct.bSR_BatchSummaries = irData.bSR_BatchSummaries;
                }
                SaveProductInfo(productsInfo, inspectionRecordId);
            }
            if (isActive && irBoData.TaskMediaMapping != null)
            {
                SaveImages(MapTaskMedia(irBoData.TaskMediaMapping), inspectionRecordId);
            }
            if (irData.WorkstepProgressed)
            {
                SetSubPhases(irBoData.ProjectId, irBoData.TaskTypeCode.GetValueOrDefault(), irData.CompleteStatus == true);
            }
            return inspectionRecordId;
        }

        /// <summary>
        /// The record maps leave the child lists out, so they are copied here.
        /// </summary>
        private static void MapChildren(InspectionRecordBO source, SM_IR_InspectionRecords target)
        {
            target.Attendees = Mapper.Map<List<SM_IR_Attendees>>(source.Attendees);
            target.InspectionFindings = Mapper.Map<List<SM_IR_InspectionFindings>>(source.InspectionFindings);
            target.StepExtentInfo = Mapper.Map<List<SM_IR_Steps>>(source.StepExtentInfo);
            target.Audios = Mapper.Map<List<SM_IR_Audio>>(source.Audios);
            target.AdditionalOperationsInfo = Mapper.Map<List<SM_IR_AdditionalOperations>>(source.AdditionalOperationsInfo);
            target.AmbientConditions = Mapper.Map<List<SM_IR_AC_AmbientConditions>>(source.AmbientCondition);
            target.CoatingDefectsInfo = Mapper.Map<List<SM_IR_CoatingDefects>>(source.CoatingDefectsInfo);
            target.MeasurementsInfo = Mapper.Map<List<SM_IR_Measurements>>(source.MeasurementsInfo);
            target.MeasurementFindingsInfo = Mapper.Map<List<SM_IR_MeasurementFindings>>(source.MeasurementFindingsInfo);
            target.SurfacePrepMethodsInfo = Mapper.Map<List<SM_IR_SurfacePreparation>>(source.SurfacePrepMethodsInfo);
            target.ProductsInfo = Mapper.Map<List<SM_IR_ProductsInfo>>(source.ProductInfo);
            target.bSR_BatchSummaries = Mapper.Map<List<SM_BSR_BatchSummary>>(source.batchSummaryBOs);
        }

        /// <summary>
        /// The record as a business object with its child lists, for the completeness checks.
        /// </summary>
        private static InspectionRecordBO ToInspectionRecordBO(SM_IR_InspectionRecords record)
        {
            var recordBO = Mapper.Map<InspectionRecordBO>(record);
            MapChildren(record, recordBO);
            return recordBO;
        }

        private static void MapChildren(SM_IR_InspectionRecords source, InspectionRecordBO target)
        {
            target.Attendees = Mapper.Map<ObservableCollection<AttendeesBO>>(source.Attendees);
            target.InspectionFindings = Mapper.Map<ObservableCollection<InspectionFindingsBO>>(source.InspectionFindings);
            target.StepExtentInfo = Mapper.Map<List<StepExtentBO>>(source.StepExtentInfo);
            target.Audios = Mapper.Map<ObservableCollection<InspectionAudioBO>>(source.Audios);
            target.AdditionalOperationsInfo = Mapper.Map<ObservableCollection<AdditionalOperationsBO>>(source.AdditionalOperationsInfo);
            target.AmbientCondition = Mapper.Map<ObservableCollection<AmbientConditionsBO>>(source.AmbientConditions);
            target.CoatingDefectsInfo = Mapper.Map<ObservableCollection<CoatingDefectsBO>>(source.CoatingDefectsInfo);
            target.MeasurementsInfo = Mapper.Map<List<MeasurementsBO>>(source.MeasurementsInfo);
            target.MeasurementFindingsInfo = Mapper.Map<ObservableCollection<MeasurementFindingsBO>>(source.MeasurementFindingsInfo);
            target.SurfacePrepMethodsInfo = Mapper.Map<List<BELRANIXSurfacePrepMethodBO>>(source.SurfacePrepMethodsInfo);
            target.ProductInfo = Mapper.Map<ObservableCollection<BELRANIXProductsInfoBO>>(source.ProductsInfo);
            target.batchSummaryBOs = Mapper.Map<ObservableCollection<BatchSummaryBO>>(source.bSR_BatchSummaries);
            var media = new ObservableCollection<TaskMediaMappingBO>();
            foreach (var item in source.TaskMediaMapping ?? new List<SM_ML_TaskMediaMapping>())
            {
                var mediaBO = Mapper.Map<TaskMediaMappingBO>(item);
                mediaBO.MediaLibrary = Mapper.Map<MediaLibraryBO>(item.MLs);
                media.Add(mediaBO);
            }
            target.TaskMediaMapping = media;
        }

        /// <summary>
        /// The media map leaves the linked library row out; SaveImages reads it.
        /// </summary>
        private static List<SM_ML_TaskMediaMapping> MapTaskMedia(IEnumerable<TaskMediaMappingBO> media)
        {
            var result = new List<SM_ML_TaskMediaMapping>();
            foreach (var item in media)
            {
                var row = Mapper.Map<SM_ML_TaskMediaMapping>(item);
                row.MLs = Mapper.Map<SM_ML_MediaLibrary>(item.MediaLibrary);
                result.Add(row);
            }
            return result;
        }

        /// <summary>
        /// AC records of the previous step in the same area that no other progressed dry coat
        /// covers yet, linked to this dry coat record.
        /// </summary>
        private List<SM_IR_AC_DC> GetDCDatas(InspectionRecordBO irBoData, long inspectionRecordId)
        {
            var previousRecords = GetStepRecords(irBoData, -1);
            var previousIds = previousRecords.Select(x => x.InspectionRecordsID).ToList();
            var links = _connection.Table<SM_IR_AC_DC>().Where(x => previousIds.Contains(x.IRACID) && x.IsDeleted == false).ToList();
            var otherDCIds = links.Where(x => x.IRDCID != inspectionRecordId).Select(x => x.IRDCID).ToList();
            var progressedDCIds = _connection.Table<SM_IR_InspectionRecords>().Where(x => otherDCIds.Contains(x.InspectionRecordsID) && x.WorkstepProgressed == true && x.IsDeleted == false).Select(x => x.InspectionRecordsID).ToList();
            var covered = links.Where(x => progressedDCIds.Contains(x.IRDCID)).Select(x => x.IRACID).ToList();
            return previousRecords.Where(x => !covered.Contains(x.InspectionRecordsID))
                .Select(x => new SM_IR_AC_DC { IRACID = x.InspectionRecordsID, IRDCID = inspectionRecordId, IsDeleted = false }).ToList();
        }

        /// <summary>
        /// Stores one batch summary and returns its id; a batch already stored under the same
        /// id is updated.
        /// </summary>
        public long SaveBatchSummaryDetails(SM_BSR_BatchSummary batchSummary)
        {
            var stored = batchSummary.BatchId > 0 ? _connection.Table<SM_BSR_BatchSummary>().Where(x => x.BatchId == batchSummary.BatchId).FirstOrDefault() : null;
            if (stored != null)
            {
                // The row mapped from the record has no WebBatchId (the map leaves it out): the stored server id stays.
                batchSummary.WebBatchId = batchSummary.WebBatchId ?? stored.WebBatchId;
                _connection.Update(batchSummary);
                return batchSummary.BatchId;
            }
            _connection.Insert(batchSummary);
            return _connection.ExecuteScalar<long>("SELECT last_insert_rowid()");
        }

        /// <summary>
        /// Replaces the components stored for a product line.
        /// </summary>
        public void SaveComponentsInfo(List<SM_IR_AC_Component> components, long productsInfoId)
        {
            _connection.Table<SM_IR_AC_Component>().Delete(x => x.ProductInfoId == productsInfoId);
            foreach (var component in components)
            {
                component.ProductInfoId = productsInfoId;
                // A downloaded component names the server's batch: the tablet's row of that batch
                // stands for it, as the upload swapped the ids the other way.
                if (component.BatchId.HasValue)
                {
                    long webBatchId = component.BatchId.Value;
                    var batch = _connection.Table<SM_BSR_BatchSummary>().Where(x => x.WebBatchId == webBatchId).FirstOrDefault();
                    if (batch != null)
                    {
                        component.BatchId = batch.BatchId;
                    }
                }
                _connection.Insert(component);
            }
        }

        #endregion

        #region Read

        /// <summary>
        /// Records of a position in one zone (hull map or LLV image; 0 for any), newest first.
        /// </summary>
        public static List<InspectionRecordBO> GetLLVIRLog(long projectId, long mapId, long systemId, bool isActive)
        {
            var records = _connection.Table<SM_IR_InspectionRecords>().Where(x => x.ProjectId == projectId && x.SSISystemPositionId == systemId).ToList()
                .Where(x => (mapId == 0 || x.HullMapId == mapId || x.IRLLVImageId == mapId) && (!isActive || x.IsDeleted != true))
                .OrderByDescending(x => x.CreatedDate).ToList();
            return Mapper.Map<List<SM_IR_InspectionRecords>, List<InspectionRecordBO>>(records);
        }

        /// <summary>
        /// Zones of the record: every record of its group in multi-zone edit, otherwise its own.
        /// </summary>
        private static List<MultizoneBO> GetZoneData(InspectionRecordBO record, bool isMultiZoneEdit)
        {
            var records = new List<SM_IR_InspectionRecords>();
            if (isMultiZoneEdit && record.GroupingID > 0)
            {
                records = _connection.Table<SM_IR_InspectionRecords>().Where(x => x.GroupingID == record.GroupingID && x.IsDeleted == false).ToList();
            }
            else
            {
                records = _connection.Table<SM_IR_InspectionRecords>().Where(x => x.InspectionRecordsID == record.InspectionRecordsID).ToList();
            }
            return records.Where(x => x.HullMapId.GetValueOrDefault() != 0 || x.IRLLVImageId.GetValueOrDefault() != 0).Select(x => new MultizoneBO
            {
                ZoneId = x.HullMapId.GetValueOrDefault() != 0 ? x.HullMapId.Value : x.IRLLVImageId.Value,
                ZoneName = GetZoneName(x),
                Active = x.InspectionRecordsID == record.InspectionRecordsID,
                InspectionRecordId = x.InspectionRecordsID,
                InspectionProgress = x.InspectionProgress
            }).ToList();
        }

        private static string GetZoneName(SM_IR_InspectionRecords record)
        {
            if (record.HullMapId.GetValueOrDefault() != 0)
            {
                return _connection.Table<SM_IR_HullMapImages>().Where(a => a.SharedHullMapId == record.HullMapId.Value && a.IsDelete == false).Select(a => a.ZoneName).FirstOrDefault();
            }
            return _connection.Table<SM_TankData_LLVImages>().Where(a => a.LLVImageId == record.IRLLVImageId.Value).Select(a => a.ZoneName).FirstOrDefault();
        }

        public long GetTaskTypeCodesForInpsections(string taskTypeCode)
        {
            return RCDL.GetReferenceCodeByCode(taskTypeCode).ReferenceCodeId;
        }

        public List<SM_SYS_ReferenceCodes> GetRefMultipleCodes(List<string> referenceCodes)
        {
            return _connection.Table<SM_SYS_ReferenceCodes>().Where(x => referenceCodes.Contains(x.ReferenceCode) && x.IsDeleted == false).ToList();
        }

        public static bool CheckIfSecondarySystemsByID(long IRSysPosId)
        {
            return new IRCommonDL().checkIfSecondarySystems(IRSysPosId);
        }

        public static TimeSpan RemoveSeconds(TimeSpan time)
        {
            return new TimeSpan(time.Days, time.Hours, time.Minutes, 0);
        }

        /// <summary>
        /// Whether the dry coat step before this record found coating defects in the same zone.
        /// </summary>
        public bool CheckCoatingDefectsExist(long projectId, long taskTypeCode, long? hullMapId, long irSysPosId)
        {
            var recordIds = _connection.Table<SM_IR_InspectionRecords>().Where(x => x.ProjectId == projectId && x.TaskTypeCode == taskTypeCode && x.SSISystemPositionId == irSysPosId && x.IsDeleted == false).ToList()
                .Where(x => hullMapId.GetValueOrDefault() == 0 || x.HullMapId == hullMapId || x.IRLLVImageId == hullMapId).Select(x => x.InspectionRecordsID).ToList();
            return _connection.Table<SM_IR_CoatingDefects>().Where(x => recordIds.Contains(x.InspectionRecordId) && x.IsDeleted == false).Count() > 0;
        }

        /// <summary>
        /// Batch codes stored in the project for one component of a product family and colour.
        /// </summary>
        public List<string> GetBatchCodes(string brandFamilyDetail, string colour, long compNo, long projectId)
        {
            long productId = ACIRDL.GetTopProductData(brandFamilyDetail);
            return _connection.Table<SM_BSR_BatchSummary>().Where(x => x.ProjectId == projectId && x.ProductId == productId && x.CompNo == compNo && x.IsDeleted != true).ToList()
                .Where(x => string.Equals(x.Colour, colour, StringComparison.OrdinalIgnoreCase) && !string.IsNullOrEmpty(x.BatchCode)).Select(x => x.BatchCode).Distinct().ToList();
        }

        #endregion

        #region Progress

        /// <summary>
        /// Progressed, undeleted records of the same project, position and zone whose task type
        /// is the given number of steps from the record's own (0 = same step, -1 = previous).
        /// </summary>
        private static List<SM_IR_InspectionRecords> GetStepRecords(InspectionRecordBO IR, int stepOffset)
        {
            var taskTypes = _connection.Table<SM_IR_TaskTypeCodes>().ToList();
            var current = taskTypes.Where(x => x.ReferenceCodeId == IR.TaskTypeCode).FirstOrDefault();
            if (current == null)
            {
                return new List<SM_IR_InspectionRecords>();
            }
            long? stepTaskType = stepOffset == 0 ? IR.TaskTypeCode : taskTypes.Where(x => x.TaskSequence == current.TaskSequence + stepOffset).Select(x => (long?)x.ReferenceCodeId).FirstOrDefault();
            long? zoneId = IR.HullMapId.GetValueOrDefault() != 0 ? IR.HullMapId : IR.IRLLVImageId;
            return _connection.Table<SM_IR_InspectionRecords>().Where(x => x.ProjectId == IR.ProjectId && x.SSISystemPositionId == IR.SSISystemPositionId && x.TaskTypeCode == stepTaskType && x.IsDeleted == false && x.WorkstepProgressed == true).ToList()
                .Where(x => x.InspectionRecordsID != IR.InspectionRecordsID && (zoneId.GetValueOrDefault() == 0 || x.HullMapId == zoneId || x.IRLLVImageId == zoneId)).ToList();
        }

        private static decimal SumProgress(List<SM_IR_InspectionRecords> records)
        {
            return records.Sum(x => x.InspectionProgress) ?? 0;
        }

        /// <summary>
        /// Progress already booked by the other records of this step in the same zone.
        /// </summary>
        public static decimal GetTotalInspectionProgressDetails(InspectionRecordBO IR)
        {
            return SumProgress(GetStepRecords(IR, 0));
        }

        /// <summary>
        /// Progress booked for a task type on a position.
        /// </summary>
        public static decimal GetProgressedPercentageforOtherPositions(long irSysPosId, long taskTypeCode, long projectId)
        {
            return _connection.Table<SM_IR_InspectionRecords>().Where(x => x.ProjectId == projectId && x.SSISystemPositionId == irSysPosId && x.TaskTypeCode == taskTypeCode && x.IsDeleted == false && x.WorkstepProgressed == true).ToList().Sum(x => x.InspectionProgress) ?? 0;
        }

        /// <summary>
        /// Progress booked by the previous step in the same zone.
        /// </summary>
        public static decimal GetSurfacePreparationInspectionProcessDetails(InspectionRecordBO IR)
        {
            return SumProgress(GetStepRecords(IR, -1));
        }

        /// <summary>
        /// Progress booked by the next step in the same zone.
        /// </summary>
        public decimal GetNextInspectionProgress(InspectionRecordBO IR)
        {
            return SumProgress(GetStepRecords(IR, 1));
        }

        public decimal GetApplyCoatTotalInspectionProcess(InspectionRecordBO IR)
        {
            return GetTotalInspectionProgressDetails(IR);
        }

        /// <summary>
        /// Progress of the dry coat step that follows this apply coat.
        /// </summary>
        public decimal GetDryCoatInspectionProcess(InspectionRecordBO IR)
        {
            return GetNextInspectionProgress(IR);
        }

        public static decimal GetTotalDCProgress(InspectionRecordBO IR)
        {
            return GetTotalInspectionProgressDetails(IR);
        }

        /// <summary>
        /// Progress of the apply coat step this dry coat follows.
        /// </summary>
        public static decimal GetTotalAcInspectionProgres(InspectionRecordBO IR)
        {
            return GetSurfacePreparationInspectionProcessDetails(IR);
        }

        /// <summary>
        /// True when another progressed cleaning record exists for the same zone.
        /// </summary>
        public static bool CheckExistingFWCIR(InspectionRecordBO IR)
        {
            return GetStepRecords(IR, 0).Count > 0;
        }

        /// <summary>
        /// A non-spec survey is complete once it has photos (or none are available) and no
        /// warning.
        /// </summary>
        public static void CheckCompleteStatus(long projectId, long inspectionRecordId, long irSysPosId)
        {
            var record = _connection.Table<SM_IR_InspectionRecords>().Where(x => x.ProjectId == projectId && x.InspectionRecordsID == inspectionRecordId && x.SSISystemPositionId == irSysPosId).FirstOrDefault();
            if (record == null)
            {
                return;
            }
            bool hasPhoto = record.NoPhotoAvailable == true || _connection.Table<SM_ML_TaskMediaMapping>().Where(x => x.TaskId == inspectionRecordId && x.isDelete == false).Count() > 0;
            record.PhotoObligatoryStatusMobile = !hasPhoto;
            record.CompleteStatus = hasPhoto && record.ExclamationStatus != true;
            _connection.Update(record);
        }

        /// <summary>
        /// Share of a tank zone in its system, in percent.
        /// </summary>
        public static decimal GetTankZoneAreValue(long irSysPosId, long llvImageId)
        {
            var tankZone = _connection.Table<SM_TankData_LLV>().Where(x => x.irsysposid == irSysPosId && x.LLVImageId == llvImageId).FirstOrDefault();
            return tankZone == null ? 0 : tankZone.ZoneArea;
        }

        #endregion

        #region Products

        /// <summary>
        /// Puts the site-spec products on the record's product list.
        /// </summary>
        public static InspectionRecordBO MappingProductInfo(InspectionRecordBO inspectionRecord, List<BELRANIXProductsInfoBO> productData)
        {
            if (productData != null)
            {
                inspectionRecord.ProductInfo = new ObservableCollection<BELRANIXProductsInfoBO>(productData);
            }
            return inspectionRecord;
        }

        /// <summary>
        /// Choices for the next empty level of a product pick: type, family, market name, then
        /// colour.
        /// </summary>
        public static List<string> GetProductDetails(ProductDetailsFetch productDetails)
        {
            var products = _connection.Table<SM_MD_Products>().Where(x => x.IsDeleted != true).ToList();
            if (string.IsNullOrEmpty(productDetails.BasicProductType))
            {
                return products.Select(x => x.BasicProductType).Where(x => !string.IsNullOrEmpty(x)).Distinct().OrderBy(x => x).ToList();
            }
            products = products.Where(x => x.BasicProductType == productDetails.BasicProductType).ToList();
            if (string.IsNullOrEmpty(productDetails.BrandFamily))
            {
                return products.Select(x => x.BrandFamily).Where(x => !string.IsNullOrEmpty(x)).Distinct().OrderBy(x => x).ToList();
            }
            products = products.Where(x => x.BrandFamily == productDetails.BrandFamily).ToList();
            if (string.IsNullOrEmpty(productDetails.BrandFamilyDetail))
            {
                return products.Select(x => x.BrandFamilyDetail).Where(x => !string.IsNullOrEmpty(x)).Distinct().OrderBy(x => x).ToList();
            }
            return products.Where(x => x.BrandFamilyDetail == productDetails.BrandFamilyDetail).Select(x => x.Colour).Where(x => !string.IsNullOrEmpty(x)).Distinct().OrderBy(x => x).ToList();
        }

        /// <summary>
        /// Product pick for a secondary system; colours end with "Other" for a free colour.
        /// </summary>
        public static List<string> GetSecondarySystemProductDetails(ProductDetailsFetch productDetails)
        {
            var choices = GetProductDetails(productDetails);
            if (!string.IsNullOrEmpty(productDetails.BasicProductType) && !string.IsNullOrEmpty(productDetails.BrandFamily) && !string.IsNullOrEmpty(productDetails.BrandFamilyDetail))
            {
                choices.Add("Other");
            }
            return choices;
        }

        /// <summary>
        /// Master product of the picked family and market name.
        /// </summary>
        public static long GetProductIdForCDI(ProductDetailsFetch productDetails)
        {
            return _connection.Table<SM_MD_Products>().Where(x => x.BrandFamily == productDetails.BrandFamily && x.BrandFamilyDetail == productDetails.BrandFamilyDetail && x.IsDeleted != true).ToList().Select(x => x.ProductId).FirstOrDefault();
        }

        /// <summary>
        /// Choices for the next empty level of a competitor product pick: family, then name.
        /// </summary>
        public static List<string> GetCompetitorDetails(CompetitorDetailsFetch competitorDetails)
        {
            var products = _connection.Table<SM_INT_Competitor>().Where(x => x.IsDeleted == false && x.CompetitorNameId == competitorDetails.competitorNameId && x.FunctionalArea == competitorDetails.FunctionalArea).ToList();
            if (string.IsNullOrEmpty(competitorDetails.ProductFamily))
            {
                return products.Select(x => x.ProductFamily).Where(x => !string.IsNullOrEmpty(x)).Distinct().OrderBy(x => x).ToList();
            }
            return products.Where(x => x.ProductFamily == competitorDetails.ProductFamily).Select(x => x.ProductName).Where(x => !string.IsNullOrEmpty(x)).Distinct().OrderBy(x => x).ToList();
        }

        /// <summary>
        /// Competitor product of the picked family and name.
        /// </summary>
        public static long GetCompetitorIdForCDI(CompetitorDetailsFetch competitorDetails)
        {
            return _connection.Table<SM_INT_Competitor>().Where(x => x.IsDeleted == false && x.CompetitorNameId == competitorDetails.competitorNameId && x.ProductFamily == competitorDetails.ProductFamily && x.ProductName == competitorDetails.ProductName).ToList().Select(x => x.CompetitorId).FirstOrDefault();
        }

        /// <summary>
        /// The picked product as a new product line, numbered after maxProductSequenceId.
        /// </summary>
        public static BELRANIXProductsInfoBO FetchProductDetails(ProductDetailsFetch productDetails, long projectId, long maxProductSequenceId)
        {
            var family = _connection.Table<SM_MD_Products>().Where(x => x.BrandFamilyDetail == productDetails.BrandFamilyDetail && x.IsDeleted != true).ToList();
            var product = family.FirstOrDefault(x => string.Equals(x.Colour, productDetails.Colour, StringComparison.OrdinalIgnoreCase)) ?? family.FirstOrDefault();
            if (product == null)
            {
                return null;
            }
            return new BELRANIXProductsInfoBO
            {
                Productid = product.ProductId,
                ProductSequenceID = maxProductSequenceId + 1,
                BasicProductType = product.BasicProductType,
                BrandFamilyDetail = product.BrandFamilyDetail,
                Colour = productDetails.Colour,
                ProductName = product.BrandFamilyDetail + " " + productDetails.Colour,
                VolumeSolids = product.VolumeSolids,
                ComponentCount = product.Component,
                isSinglePackProduct = product.IsSinglePackProduct.GetValueOrDefault()
            };
        }

        #endregion

        #region Delete

        /// <summary>
        /// A record can be deleted while it is not published and no later step builds on it.
        /// </summary>
        public bool checkIRcanbeDeleted(InspectionRecordBO inspectionRecord)
        {
            if (inspectionRecord.IsPublished)
            {
                return false;
            }
            return GetStepRecords(inspectionRecord, 1).Count == 0;
        }

        /// <summary>
        /// Soft-deletes a record with its details, unlinks its photos and drops its recent edits
        /// and sub-phase. syncStatus is the Sync value the record keeps.
        /// </summary>
        public void DeleteIR(InspectionRecordBO inspectionRecord, int syncStatus = 0)
        {
            long id = inspectionRecord.InspectionRecordsID;
            var record = _connection.Table<SM_IR_InspectionRecords>().Where(x => x.InspectionRecordsID == id).FirstOrDefault();
            if (record == null)
            {
                return;
            }
            DeleteMeasurementsFindings(_connection.Table<SM_IR_MeasurementFindings>().Where(x => x.InspectionRecordId == id).ToList(), id);
            DeleteMeasurements(_connection.Table<SM_IR_Measurements>().Where(x => x.InspectionRecordId == id).ToList(), id);
            DeleteCoatingDefectsInfo(_connection.Table<SM_IR_CoatingDefects>().Where(x => x.InspectionRecordId == id).ToList(), id);
            DeleteAmbient(_connection.Table<SM_IR_AC_AmbientConditions>().Where(x => x.InspectionRecordId == id).ToList(), id);
            DeleteProductInfo(_connection.Table<SM_IR_ProductsInfo>().Where(x => x.InspectionRecordId == id).ToList(), id);
            DeleteAdditionalOperation(_connection.Table<SM_IR_AdditionalOperations>().Where(x => x.InspectionRecordId == id).ToList(), id);
            DeleteFindings(_connection.Table<SM_IR_InspectionFindings>().Where(x => x.InspectionRecordsID == id).ToList(), id);
            DeleteExtent(_connection.Table<SM_IR_Steps>().Where(x => x.InspectionRecordId == id).ToList(), id);
            DeleteAttendees(_connection.Table<SM_IR_Attendees>().Where(x => x.InspectionRecordsID == id).ToList(), id);
            DeleteAudio(_connection.Table<SM_IR_Audio>().Where(x => x.InspectionRecordId == id).ToList(), id);
            DeleteIR_AC_DC(_connection.Table<SM_IR_AC_DC>().Where(x => x.IRDCID == id).ToList(), id);
            DeleteImages(_connection.Table<SM_ML_TaskMediaMapping>().Where(x => x.TaskId == id && x.isDelete == false).ToList(), id);
            DeleteRecentEdits(record, id);
            // The record leaves its multi-zone and multi-position groups while it still counts
            // as a member.
            CheckAndRemoveMultizone(record.GroupingID.GetValueOrDefault(), id);
            CheckAndRemoveMultiPosition(record.MultiPosGroupingID.GetValueOrDefault(), id);
            record.Sync = syncStatus;
            record.UpdatedDate = DateTime.Now;
            DeleteInspectionRecord(record, id);
            DeleteSubPhase(record.TaskTypeCode.GetValueOrDefault(), record.ProjectId);
        }

        #endregion
    }
}
