using System.Collections.Generic;
using System.Xml.Serialization;
using SQLite;
using Sitemaster.Models;
using SQLiteNetExtensions.Extensions;
using Newtonsoft.Json;
using Plugin.Connectivity;
using Plugin.DeviceInfo;
using Plugin.DeviceInfo.Abstractions;
using AutoMapper;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Models.DBModels;

namespace AutoMapper
{
    /// <summary>
    /// Registers every stored-record ↔ working-object conversion in the static Mapper, in both
    /// directions unless a pair is listed only one way. Any Mapper.Map call for a pair not
    /// registered here fails at run time, so BootStrap has to run before the first such call.
    /// </summary>
    public static class AutoMapperBootstrapper
    {
        /// <summary>
        /// Should run once at startup. Members marked Ignore are never written by the map: a
        /// freshly created destination keeps its default value, and mapping onto an existing object
        /// keeps whatever that object already held.
        /// </summary>
        public static void BootStrap()
        {
            #region IndexProjects
            Mapper.CreateMap<SM_Mob_IndexProjects, IndexProjectsBO>();
            Mapper.CreateMap<IndexProjectsBO, SM_Mob_IndexProjects>();
            #endregion             
            #region StepExtent
            Mapper.CreateMap<SM_IR_Steps, StepExtentBO>();
            Mapper.CreateMap<StepExtentBO, SM_IR_Steps>();
            #endregion
            #region Attendees
            Mapper.CreateMap<SM_IR_Attendees, AttendeesBO>();
            Mapper.CreateMap<AttendeesBO, SM_IR_Attendees>();
            #endregion
            #region InspectionFindings
            Mapper.CreateMap<SM_IR_InspectionFindings, InspectionFindingsBO>();
            Mapper.CreateMap<InspectionFindingsBO, SM_IR_InspectionFindings>();
            #endregion
            #region TaskMediaMapping
            // The linked media object is not carried: MediaLibrary on the working object and MLs
            // on the stored row both stay untouched.
            Mapper.CreateMap<SM_ML_TaskMediaMapping, TaskMediaMappingBO>()
                .ForMember(dest => dest.MediaLibrary, opt => opt.Ignore());
            Mapper.CreateMap<TaskMediaMappingBO, SM_ML_TaskMediaMapping>()
                .ForMember(dest => dest.MLs, opt => opt.Ignore());
            #endregion
            #region ShipPartImage
            Mapper.CreateMap<SM_ML_ShipPartImages, ShipPartImageBO>();
            Mapper.CreateMap<ShipPartImageBO, SM_ML_ShipPartImages>();
            #endregion
            #region InspectionAudio
            Mapper.CreateMap<SM_IR_Audio, InspectionAudioBO>();
            Mapper.CreateMap<InspectionAudioBO, SM_IR_Audio>();
            #endregion
            #region AdditionalOperations
            Mapper.CreateMap<SM_IR_AdditionalOperations, AdditionalOperationsBO>();
            Mapper.CreateMap<AdditionalOperationsBO, SM_IR_AdditionalOperations>();
            #endregion
            #region BELRANIXProductsInfo
            // The three child lists on a product entry are named differently on each side
            // (OtherExtent/OtherActualExtent, AdditionalCoatInfo/AdditionalCoats,
            // batchSummaryBOs/bSR_BatchSummaries). They are ignored both ways, so the additional
            // coats and batch summaries of a product are never copied by this map.
            Mapper.CreateMap<SM_IR_ProductsInfo, BELRANIXProductsInfoBO>()
                    .ForMember(dest => dest.OtherExtent, opt => opt.Ignore())
                    .ForMember(dest => dest.AdditionalCoatInfo, opt => opt.Ignore())
                    .ForMember(dest => dest.batchSummaryBOs, opt => opt.Ignore());
            Mapper.CreateMap<BELRANIXProductsInfoBO, SM_IR_ProductsInfo>()
                    .ForMember(dest => dest.OtherActualExtent, opt => opt.Ignore())
                    .ForMember(dest => dest.AdditionalCoats, opt => opt.Ignore())
                    .ForMember(dest => dest.bSR_BatchSummaries, opt => opt.Ignore());
            #endregion
            #region CoatingDefects
            Mapper.CreateMap<SM_IR_CoatingDefects, CoatingDefectsBO>();
            Mapper.CreateMap<CoatingDefectsBO, SM_IR_CoatingDefects>();
            #endregion
            #region AmbientConditions
            Mapper.CreateMap<SM_IR_AC_AmbientConditions, AmbientConditionsBO>();
            Mapper.CreateMap<AmbientConditionsBO, SM_IR_AC_AmbientConditions>();
            #endregion
            #region Measurements
            Mapper.CreateMap<SM_IR_Measurements, MeasurementsBO>();
            Mapper.CreateMap<MeasurementsBO, SM_IR_Measurements>();
            #endregion
            #region MeasurementFindings
            Mapper.CreateMap<SM_IR_MeasurementFindings, MeasurementFindingsBO>();
            Mapper.CreateMap<MeasurementFindingsBO, SM_IR_MeasurementFindings>();
            #endregion
            #region Steps
            Mapper.CreateMap<SM_IR_Steps, StepExtentBO>();
            Mapper.CreateMap<StepExtentBO, SM_IR_Steps>();
            #endregion
            #region HullMap SM_IR_HullMapImages
            // The system-position deleted and cancelled flags are named differently on each side
            // (SSSysPosIsDeleted/SSIsDeletedStatus, SSSysPosIsCancelled/SSIsCancelledStatus). This
            // registration skips them both ways.
            Mapper.CreateMap<SM_IR_HullMapImages, HLVLLVHullMapBO>()
                    .ForMember(dest => dest.SSSysPosIsDeleted, opt => opt.Ignore())
                    .ForMember(dest => dest.SSSysPosIsCancelled, opt => opt.Ignore());
            Mapper.CreateMap<HLVLLVHullMapBO, SM_IR_HullMapImages>()
                 .ForMember(dest => dest.SSIsDeletedStatus, opt => opt.Ignore())
                 .ForMember(dest => dest.SSIsCancelledStatus, opt => opt.Ignore());
            #endregion
            #region TankMapHLV
            Mapper.CreateMap<SM_IR_TankMapHLV, TankMapHLVBO>();
            Mapper.CreateMap<TankMapHLVBO, SM_IR_TankMapHLV>();
            #endregion
            #region BELRANIXTankData
            // The tank-data row and its images are separate pairs. Mapping a tank-data row does
            // not by itself convert image rows unless the member names and types line up with the
            // images pair below.
            Mapper.CreateMap<SM_TankData_LLV, BELRANIXTankDataBO>();
            Mapper.CreateMap<BELRANIXTankDataBO, SM_TankData_LLV>();
            Mapper.CreateMap<SM_TankData_LLVImages, BELRANIXTankDataImagesBO>();
            Mapper.CreateMap<BELRANIXTankDataImagesBO, SM_TankData_LLVImages>();
            #endregion
            #region MediaLibrary
            Mapper.CreateMap<SM_ML_MediaLibrary, MediaLibraryBO>();
            Mapper.CreateMap<MediaLibraryBO, SM_ML_MediaLibrary>();
            #endregion
            #region BatchSummary
            Mapper.CreateMap<SM_BSR_BatchSummary, BatchSummaryBO>();
            Mapper.CreateMap<BatchSummaryBO, SM_BSR_BatchSummary>();
            #endregion
            #region SurfacePrepMethod
            Mapper.CreateMap<SM_IR_SurfacePreparation, BELRANIXSurfacePrepMethodBO>();
            Mapper.CreateMap<BELRANIXSurfacePrepMethodBO, SM_IR_SurfacePreparation>();
            #endregion
            #region , BatchSummaries
            // None of the child collections of an inspection record are carried across in either
            // direction. Their element types differ between the two sides (SM_IR_* rows against
            // *BO objects), so a caller that needs findings, attendees, media, products and the
            // rest has to fill them itself.
            Mapper.CreateMap<InspectionRecordBO, SM_IR_InspectionRecords>()
                .ForMember(dest => dest.InspectionFindings, opt => opt.Ignore())
                .ForMember(dest => dest.Attendees, opt => opt.Ignore())
                .ForMember(dest => dest.TaskMediaMapping, opt => opt.Ignore())
                .ForMember(dest => dest.StepExtentInfo, opt => opt.Ignore())
                .ForMember(dest => dest.Audios, opt => opt.Ignore())
                .ForMember(dest => dest.AdditionalOperationsInfo, opt => opt.Ignore())
                .ForMember(dest => dest.ProductsInfo, opt => opt.Ignore())
                .ForMember(dest => dest.CoatingDefectsInfo, opt => opt.Ignore())
                .ForMember(dest => dest.AmbientConditions, opt => opt.Ignore())
                .ForMember(dest => dest.MeasurementsInfo, opt => opt.Ignore())
                .ForMember(dest => dest.MeasurementFindingsInfo, opt => opt.Ignore())
                .ForMember(dest => dest.bSR_BatchSummaries, opt => opt.Ignore())
                .ForMember(dest => dest.AC_DCs, opt => opt.Ignore())
                .ForMember(dest => dest.SurfacePrepMethodsInfo, opt => opt.Ignore());
            // Several child members have different names on each side (ProductsInfo/ProductInfo,
            // AmbientConditions/AmbientCondition, AC_DCs/ApplyCoatsForDC,
            // bSR_BatchSummaries/batchSummaryBOs). Each must be ignored under its own side's name,
            // so a rename on either class needs a matching change here.
            Mapper.CreateMap<SM_IR_InspectionRecords, InspectionRecordBO>()
                .ForMember(dest => dest.InspectionFindings, opt => opt.Ignore())
                .ForMember(dest => dest.Attendees, opt => opt.Ignore())
                .ForMember(dest => dest.TaskMediaMapping, opt => opt.Ignore())
                .ForMember(dest => dest.StepExtentInfo, opt => opt.Ignore())
                .ForMember(dest => dest.Audios, opt => opt.Ignore())
                .ForMember(dest => dest.AdditionalOperationsInfo, opt => opt.Ignore())
                .ForMember(dest => dest.ProductInfo, opt => opt.Ignore())
                .ForMember(dest => dest.CoatingDefectsInfo, opt => opt.Ignore())
                .ForMember(dest => dest.AmbientCondition, opt => opt.Ignore())
                .ForMember(dest => dest.MeasurementsInfo, opt => opt.Ignore())
                .ForMember(dest => dest.MeasurementFindingsInfo, opt => opt.Ignore())
                .ForMember(dest => dest.batchSummaryBOs, opt => opt.Ignore())
                .ForMember(dest => dest.ApplyCoatsForDC, opt => opt.Ignore())
                .ForMember(dest => dest.SurfacePrepMethodsInfo, opt => opt.Ignore());
            #endregion
            #region HullMapBO
            Mapper.CreateMap<SM_IR_HullMapImages, HLVLLVHullMapBO>();
            Mapper.CreateMap<HLVLLVHullMapBO, SM_IR_HullMapImages>();
            #endregion
            #region RecentEdits
            Mapper.CreateMap<SM_SYS_RecentEdits, RecentEditsBO>();
            Mapper.CreateMap<RecentEditsBO, SM_SYS_RecentEdits>();
            #endregion
            #region New Menu Mapper Lists
            #region Site Spec Menu
            // The site-spec menu and master-data maps from here down go from stored record to
            // working object only. Converting any of these working objects back to its stored type
            // needs its own registration.
            Mapper.CreateMap<SM_SS_SiteSpecMenu, SiteSpecMenuBO>();
            #endregion Site Spec Menu

            #region SM_SS_SiteSpec_SS_MainCoatingSystems
            Mapper.CreateMap<SM_SS_MainCoatingSystems, SSMainCoatingSystemsBO>();
            #endregion SM_SS_SiteSpec_SS_MainCoatingSystems
            #region SM_SS_MainSystemCoats
            Mapper.CreateMap<SM_SS_MainSystemCoats, SSMainSystemCoatsBO>();
            #endregion SM_SS_MainSystemCoats
            #region SM_SS_MinorSystemCoats
            Mapper.CreateMap<SM_SS_MinorSystemCoats, SSMinorSystemCoatsBO>();
            #endregion SM_SS_MinorSystemCoats

            #region SM_SS_MinorSystems
            Mapper.CreateMap<SM_SS_MinorSystems, SSMinorSystemsBO>();
            #endregion SM_SS_MinorSystems

            #region SM_SS_QualityVerification
            Mapper.CreateMap<SM_SS_QualityVerification, SSQualityVerificationBO>();
            #endregion SM_SS_QualityVerification

            #region SM_SS_RecoatTimes
            Mapper.CreateMap<SM_SS_RecoatTimes, SSRecoatTimesBO>();
            #endregion SM_SS_RecoatTimes

            #region SM_SS_SiteSpec
            Mapper.CreateMap<SM_SS_SiteSpec, SSSiteSpecBO>();
            #endregion SM_SS_SiteSpec

            #region SM_SS_SiteSpecMain
            Mapper.CreateMap<SM_SS_SiteSpecMain, SSSiteSpecMainBO>();
            #endregion SM_SS_SiteSpecMain

            #region SM_SS_SurfacePrepSteps
            Mapper.CreateMap<SM_SS_SurfacePrepSteps, SSSurfacePrepStepsBO>();
            #endregion SM_SS_SurfacePrepSteps

            #region SM_SS_SurfacePrepStepsNotes
            Mapper.CreateMap<SM_SS_SurfacePrepStepsNotes, SSSurfacePrepStepsNotesBO>();
            #endregion SM_SS_SurfacePrepStepsNotes

            #region SM_SS_SystemPositions
            Mapper.CreateMap<SM_SS_SystemPositions, SystemPositionsBO>();
            #endregion SM_SS_SystemPositions

            //Site Spec Master
            #region SM_CompanyMaster
            Mapper.CreateMap<SM_CompanyMaster, SMCompanyMasterBO>();
            #endregion SM_CompanyMaster

            #region SM_Mob_ProjectMemebers
            Mapper.CreateMap<SM_Mob_ProjectMembers, SMMobProjectMembersBO>();
            #endregion SM_Mob_ProjectMemebers

            #region SM_SYS_ReferenceCodes
            Mapper.CreateMap<SM_SYS_ReferenceCodes, ReferenceCodesBO>();
            #endregion SM_SYS_ReferenceCodes
            #endregion New Menu Mapper Lists
            #region SiteSpecIssued
            // Only the members not listed here are copied from the issued-spec object into the
            // stored spec. Id, audit fields, issuance, approval and signature fields are all
            // skipped. Mapping onto an already loaded row therefore keeps its key and its issuance
            // data, while mapping into a new row leaves them at their defaults.
            Mapper.CreateMap<SiteSpecIssuedBO, SM_SS_SiteSpec>()
                  .ForMember(dest => dest.SiteSpecMainId, opt => opt.Ignore())
                  .ForMember(dest => dest.JotSpecId, opt => opt.Ignore())
                  .ForMember(dest => dest.RevisionNo, opt=>opt.Ignore())
                  .ForMember(dest=>dest.IsSailingSpec, opt=>opt.Ignore())
                  .ForMember(dest => dest.ExpAvgSpeed, opt => opt.Ignore())
                  .ForMember(dest => dest.ExpAvgTemp , opt => opt.Ignore())
                  .ForMember(dest => dest.ExpDockingInt  , opt => opt.Ignore())
                  .ForMember(dest => dest.CalcAFLife , opt => opt.Ignore())
                  .ForMember(dest => dest.Status , opt => opt.Ignore())
                  .ForMember(dest => dest.SubmittedForPR , opt => opt.Ignore())
                  .ForMember(dest => dest.PRSubmissionDate , opt => opt.Ignore())
                  .ForMember(dest => dest.PRSubmittedBy , opt => opt.Ignore())
                  .ForMember(dest => dest.IssuanceDeadLine , opt => opt.Ignore())
                  .ForMember(dest => dest.TransferredDate , opt => opt.Ignore())
                  .ForMember(dest => dest.TransferredBy , opt => opt.Ignore())
                  .ForMember(dest => dest.CustomerApprovalDatetime, opt => opt.Ignore())
                  .ForMember(dest => dest.IsDeleted , opt => opt.Ignore())
                  .ForMember(dest => dest.CreatedBy , opt => opt.Ignore())
                  .ForMember(dest => dest.CreatedDate , opt => opt.Ignore())
                  .ForMember(dest => dest.LeadCA , opt => opt.Ignore())
                  .ForMember(dest => dest.SeqNo , opt => opt.Ignore())
                  .ForMember(dest => dest.ExpAvgVoyageFactor , opt => opt.Ignore())
                  .ForMember(dest => dest.ExpAvgVoyageFactorUnit, opt => opt.Ignore())
                  .ForMember(dest => dest.TransferJustification , opt => opt.Ignore())
                  .ForMember(dest => dest.Color , opt => opt.Ignore())
                  .ForMember(dest => dest.Remarks , opt => opt.Ignore())
                  .ForMember(dest => dest.PRSubmittedByRole , opt => opt.Ignore())
                  .ForMember(dest => dest.TransferredByRole , opt => opt.Ignore())
                  .ForMember(dest => dest.LeadCAOther , opt => opt.Ignore())
                  .ForMember(dest => dest.OtherCustomerRepName , opt => opt.Ignore())
                  .ForMember(dest => dest.Id , opt => opt.Ignore())
                  .ForMember(dest => dest.UpdatedDate , opt => opt.Ignore())
                  .ForMember(dest => dest.UpdatedBy , opt => opt.Ignore())
                  .ForMember(dest => dest.IssuedByMobile , opt => opt.Ignore())
                  .ForMember(dest => dest.CustomerApproval , opt => opt.Ignore())
                  .ForMember(dest => dest.CustomerRepName , opt => opt.Ignore())
                  .ForMember(dest => dest.IssuedDate , opt => opt.Ignore())
                  .ForMember(dest => dest.CustomerRepNameFreeText, opt => opt.Ignore())
                  .ForMember(dest => dest.IssuedByUserRole , opt => opt.Ignore())
                  .ForMember(dest => dest.IssuedTime , opt => opt.Ignore())
                  .ForMember(dest => dest.IssuedBy, opt => opt.Ignore())
                  .ForMember(dest => dest.Signature , opt => opt.Ignore());
            // In this direction Id, Status, issue date and time, revision and ProjectId are not
            // taken from the stored spec. Callers that need them on the issued-spec object have to
            // set them themselves.
            Mapper.CreateMap<SM_SS_SiteSpec, SiteSpecIssuedBO>()
                    .ForMember(dest => dest.Id, opt => opt.Ignore())
                     .ForMember(dest => dest.UpdatedBy, opt => opt.Ignore())
                   .ForMember(dest => dest.IssuedByMobile, opt => opt.Ignore())
                   .ForMember(dest => dest.CustomerApproval, opt => opt.Ignore())
                   .ForMember(dest => dest.ClientCurrentDateTimeUTC, opt => opt.Ignore())
                   .ForMember(dest => dest.CustomerRepName, opt => opt.Ignore())
                   .ForMember(dest => dest.issueDate, opt => opt.Ignore())
                   .ForMember(dest => dest.CustomerRepNameFreeText, opt => opt.Ignore())
                   .ForMember(dest => dest.IssuedByUserRole, opt => opt.Ignore())
                   .ForMember(dest => dest.SignatureFlag, opt => opt.Ignore())
                   .ForMember(dest => dest.issueTime, opt => opt.Ignore())
                   .ForMember(dest => dest.Revision, opt => opt.Ignore())
                   .ForMember(dest => dest.Status, opt => opt.Ignore())
                   .ForMember(dest => dest.LastUpdatedDate, opt => opt.Ignore())
                   .ForMember(dest => dest.ProjectId, opt => opt.Ignore());
            #endregion             
            #region MobMediaFolderSync
            // The folder keys are not exchanged: id on the working object is not filled from the
            // row, and FolderId on the row is not filled from the working object. Mapping onto an
            // existing row keeps its FolderId.
            Mapper.CreateMap<SM_ML_FolderSync, MediaFolderSyncBO>()
                  .ForMember(dest => dest.id, opt => opt.Ignore());
            Mapper.CreateMap<MediaFolderSyncBO, SM_ML_FolderSync>()
               .ForMember(dest => dest.FolderId, opt => opt.Ignore());
            #endregion
            #region MobMediaLibrary
            // The ship-part images attached to a media item are not carried in either direction.
            Mapper.CreateMap<SM_ML_MediaLibrary, MediaLibraryBO>()
                  .ForMember(dest => dest.ShipPartImage, opt => opt.Ignore());
            Mapper.CreateMap<MediaLibraryBO, SM_ML_MediaLibrary>()
                  .ForMember(dest => dest.SM_ML_ShipPartImages, opt => opt.Ignore());
            #endregion

            #region AC_DC
            // IRDCID is not taken from the working object, so mapping onto a loaded row keeps its
            // own value. In the other direction, InspectionRecordsID on the working object is not
            // filled from the row.
            Mapper.CreateMap<AC_DCBO, SM_IR_AC_DC>()
                  .ForMember(dest => dest.IRDCID, opt => opt.Ignore());
            Mapper.CreateMap<SM_IR_AC_DC, AC_DCBO>()
                  .ForMember(dest => dest.InspectionRecordsID, opt => opt.Ignore());
            #endregion
            #region SchemeMaster
            Mapper.CreateMap<SM_SYS_SDMScheme, SDMSchemaBO>();
            Mapper.CreateMap<SDMSchemaBO, SM_SYS_SDMScheme>();

            #endregion

            #region AC_Component
            Mapper.CreateMap<SM_IR_AC_Component, BELRANIXComponentBO>();
            Mapper.CreateMap<BELRANIXComponentBO, SM_IR_AC_Component>();
            #endregion
            #region BSR_BatchSummary
            // WebBatchId is never written when converting a batch summary back to its stored row.
            // Mapping onto an existing row keeps the value it already has.
            Mapper.CreateMap<BatchSummaryBO, SM_BSR_BatchSummary>()
                  .ForMember(dest => dest.WebBatchId, opt => opt.Ignore());
            Mapper.CreateMap<SM_BSR_BatchSummary, BatchSummaryBO>();
            #endregion

            #region MDProduct
            Mapper.CreateMap<SM_MD_Products, MDProductBO>();
            Mapper.CreateMap<MDProductBO, SM_MD_Products>();
            #endregion
            #region AdditionalCoats
            Mapper.CreateMap<SM_IR_AdditionalCoats, BELRANIXAdditionalCoatsBO>();
            Mapper.CreateMap<BELRANIXAdditionalCoatsBO, SM_IR_AdditionalCoats>();
            #endregion
            #region TechSpecIndex
            Mapper.CreateMap<SM_CDI_ProjectVesselSchedule, CDIProjectVesselScheduleBO>();
            Mapper.CreateMap<CDIProjectVesselScheduleBO, SM_CDI_ProjectVesselSchedule>();
            #endregion
            #region Documents
             
            Mapper.CreateMap<SM_ML_Documents, DocumentsBO>();


            #endregion
            #region PDP
            // One-way only: PDP master rows can be read into PDPDataBO but not written back
            // through the mapper.
            Mapper.CreateMap<SM_MISC_PDPMaster, PDPDataBO>();
            #endregion
            #region SM_CDI_MenuExtraTask
            Mapper.CreateMap<SM_CDI_MenuExtraTask, MenuExtraTaskForTSMobileBO>();
            Mapper.CreateMap<MenuExtraTaskForTSMobileBO, SM_CDI_MenuExtraTask>();
            #endregion

            #region TechServiceSpecific
            Mapper.CreateMap<SM_CDI_ProjectTSSpecs, TechServiceSpecificMobileBO>();
            Mapper.CreateMap<TechServiceSpecificMobileBO, SM_CDI_ProjectTSSpecs>();
            #endregion
            #region CDIHistoryOfLastAFApplication

            // History of the last AF application and its products are registered as separate
            // pairs, each both ways.
            Mapper.CreateMap<SM_CDI_HistoryOfLastAFApplication, CDIHistoryOfLastAFApplicatioBO>();
            Mapper.CreateMap<CDIHistoryOfLastAFApplicatioBO, SM_CDI_HistoryOfLastAFApplication>();
            Mapper.CreateMap<SM_CDI_HistoryOfLastAFApplication_Product, CDIHistoryOfLastAFApplicatioProductBO>();
            Mapper.CreateMap<CDIHistoryOfLastAFApplicatioProductBO, SM_CDI_HistoryOfLastAFApplication_Product>();
            #endregion
            #region SM_CDI_ProjectVessel
            Mapper.CreateMap<SM_CDI_ProjectVessel, VesselDataBO>();
            Mapper.CreateMap<VesselDataBO, SM_CDI_ProjectVessel>();
            #endregion
            #region CompetitorMasterData
            Mapper.CreateMap<SM_INT_Competitor, CompetitorMasterDataBO>();
            Mapper.CreateMap<CompetitorMasterDataBO, SM_INT_Competitor>();
            Mapper.CreateMap<SM_INT_CompetitorName, CompetitorNameMobileBo >();
            Mapper.CreateMap<CompetitorNameMobileBo , SM_INT_CompetitorName>();
            #endregion
            #region Documents SM_ML_Documents
            // Adds the reverse of the documents map registered above, so documents can be written
            // back.
            Mapper.CreateMap<DocumentsBO, SM_ML_Documents>();
            #endregion
            #region SM_Mob_ProjectReminders
            Mapper.CreateMap<SM_Mob_ProjectReminders, RemindersBO>();
            Mapper.CreateMap<RemindersBO, SM_Mob_ProjectReminders>();
            // These two pairs convert between a single reminder row and a list of reminder
            // objects, separately from the one-to-one pair above.
            Mapper.CreateMap<SM_Mob_ProjectReminders, List<RemindersBO>>();
            Mapper.CreateMap<List<RemindersBO>, SM_Mob_ProjectReminders>();
            #endregion
            //reference code free text
            #region SM_SYS_FreeTextCntrl
            Mapper.CreateMap<SM_SYS_FreeTextCntrl, ReferenceCodeFreeTextBO>();
            Mapper.CreateMap<ReferenceCodeFreeTextBO, SM_SYS_FreeTextCntrl>();
            #endregion     
            #region PipeMasterTable
            Mapper.CreateMap<SM_PM_PropertyMap_Master, PMPropertyMapMasterBO>();
            Mapper.CreateMap<PMPropertyMapMasterBO, SM_PM_PropertyMap_Master>();
            #endregion
            #region PositionDetails
            Mapper.CreateMap<SM_MISC_PDPPositionDetails, PDPPositionDetailsBO>();
            Mapper.CreateMap<PDPPositionDetailsBO, SM_MISC_PDPPositionDetails>();
            #endregion 
            #region System Position
            // Adds the reverse of the system-positions map registered above, so system positions
            // can be written back.
            Mapper.CreateMap<SystemPositionsBO, SM_SS_SystemPositions>();
            #endregion
            #region Immersion.V.Temp
            // Products immersion-temperature rows map both ways to MDProductsImmersionTemperature.
            Mapper.CreateMap<SM_MD_ProductsImmersionTemperature, MDProductsImmersionTemperature>();
            Mapper.CreateMap<MDProductsImmersionTemperature, SM_MD_ProductsImmersionTemperature>();
            #endregion
        }
    }
}
