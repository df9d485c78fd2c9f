/*
 * Registers every AutoMapper type pair the app converts between: the SQLite row classes (SM_
 * names) and their working business objects (mostly BO names). BootStrap takes a private lock,
 * checks and sets a static flag, then calls the static Mapper.Initialize with one configuration
 * lambda, so every later static Mapper.Map call reads this one set of maps. Most pairs are
 * declared in both directions and copy same-named members by convention. A few rename members with
 * MapFrom or leave members unset with Ignore. BootStrap has to run before any static Mapper.Map
 * call.
 */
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
    public static partial class AutoMapperBootstrapper
    {
        /// <summary>
        /// Can be called from any thread any number of times. The lock makes the check and the set
        /// of isBootStrapped one step, so two threads arriving together cannot both reach
        /// Initialize.
        /// </summary>
        public static void BootStrap()
        {
            // The static Mapper of AutoMapper 8 takes one Initialize per process; later calls keep it.
            lock (bootStrapLock)
            {
            // A repeat call, or a call that waited on the lock while the first one ran, finds the
            // flag true and leaves the existing configuration as it is.
            if (isBootStrapped)
            {
                return;
            }
            // The flag is set before Initialize runs. If Initialize throws, the flag stays true
            // and later calls return here without building the maps again.
            isBootStrapped = true;
            // The lambda only declares maps, and AutoMapper builds the configuration from them
            // while Initialize runs. After that the static Mapper serves every Map call in the
            // process. A static Mapper.Map call made before this point throws, because the static
            // mapper has no configuration yet.
            Mapper.Initialize(cfg =>
            {
            // AutoMapper 8 tries every extension method of Enumerable as a source member; on .NET 7+
            // its private generic helpers (MaxFloat, ...) throw on MakeGenericMethod, so keep the public ones.
            ((List<System.Reflection.MethodInfo>)((AutoMapper.Configuration.IProfileConfiguration)cfg).SourceExtensionMethods).RemoveAll(m => !m.IsPublic);
            #region IndexProjects
            // CreateMap with no options fills each destination member from the source member of
            // the same name, or from a flattened path such as Foo.Bar for FooBar. Each direction
            // needs its own CreateMap, which is why most pairs here appear twice.
            cfg.CreateMap<SM_Mob_IndexProjects, IndexProjectsBO>();
            cfg.CreateMap<IndexProjectsBO, SM_Mob_IndexProjects>();
            #endregion             
            #region StepExtent
            cfg.CreateMap<SM_IR_Steps, StepExtentBO>();
            cfg.CreateMap<StepExtentBO, SM_IR_Steps>();
            #endregion
            #region Attendees
            cfg.CreateMap<SM_IR_Attendees, AttendeesBO>();
            cfg.CreateMap<AttendeesBO, SM_IR_Attendees>();
            #endregion
            #region InspectionFindings
            cfg.CreateMap<SM_IR_InspectionFindings, InspectionFindingsBO>();
            cfg.CreateMap<InspectionFindingsBO, SM_IR_InspectionFindings>();
            #endregion
            #region TaskMediaMapping
            // The linked media object goes with the mapping: MediaLibrary on the working object is
            // MLs on the stored row (the photo screens and SaveImages read it).
            cfg.CreateMap<SM_ML_TaskMediaMapping, TaskMediaMappingBO>()
                .ForMember(dest => dest.MediaLibrary, opt => opt.MapFrom(src => src.MLs));
            // The reverse map renames the member back, so a TaskMediaMappingBO saved as a row
            // carries its media object as MLs. AutoMapper converts that nested object with the
            // MediaLibraryBO to SM_ML_MediaLibrary map declared in this same lambda.
            cfg.CreateMap<TaskMediaMappingBO, SM_ML_TaskMediaMapping>()
                .ForMember(dest => dest.MLs, opt => opt.MapFrom(src => src.MediaLibrary));
            #endregion
            #region ShipPartImage
            cfg.CreateMap<SM_ML_ShipPartImages, ShipPartImageBO>();
            cfg.CreateMap<ShipPartImageBO, SM_ML_ShipPartImages>();
            #endregion
            #region InspectionAudio
            cfg.CreateMap<SM_IR_Audio, InspectionAudioBO>();
            cfg.CreateMap<InspectionAudioBO, SM_IR_Audio>();
            #endregion
            #region AdditionalOperations
            cfg.CreateMap<SM_IR_AdditionalOperations, AdditionalOperationsBO>();
            cfg.CreateMap<AdditionalOperationsBO, SM_IR_AdditionalOperations>();
            #endregion
            #region BELRANIXProductsInfo
            // OtherExtent, AdditionalCoatInfo and batchSummaryBOs are ignored, so this map never
            // fills them. A BO built from a product row carries only the same-named product
            // fields.
            cfg.CreateMap<SM_IR_ProductsInfo, BELRANIXProductsInfoBO>()
                    .ForMember(dest => dest.OtherExtent, opt => opt.Ignore())
                    .ForMember(dest => dest.AdditionalCoatInfo, opt => opt.Ignore())
                    .ForMember(dest => dest.batchSummaryBOs, opt => opt.Ignore());
            // The row's OtherActualExtent, AdditionalCoats and bSR_BatchSummaries keep whatever
            // the destination already held. On a newly created row they stay at their defaults.
            cfg.CreateMap<BELRANIXProductsInfoBO, SM_IR_ProductsInfo>()
                    .ForMember(dest => dest.OtherActualExtent, opt => opt.Ignore())
                    .ForMember(dest => dest.AdditionalCoats, opt => opt.Ignore())
                    .ForMember(dest => dest.bSR_BatchSummaries, opt => opt.Ignore());
            #endregion
            #region CoatingDefects
            cfg.CreateMap<SM_IR_CoatingDefects, CoatingDefectsBO>();
            cfg.CreateMap<CoatingDefectsBO, SM_IR_CoatingDefects>();
            #endregion
            #region AmbientConditions
            cfg.CreateMap<SM_IR_AC_AmbientConditions, AmbientConditionsBO>();
            cfg.CreateMap<AmbientConditionsBO, SM_IR_AC_AmbientConditions>();
            #endregion
            #region Measurements
            cfg.CreateMap<SM_IR_Measurements, MeasurementsBO>();
            cfg.CreateMap<MeasurementsBO, SM_IR_Measurements>();
            #endregion
            #region MeasurementFindings
            cfg.CreateMap<SM_IR_MeasurementFindings, MeasurementFindingsBO>();
            cfg.CreateMap<MeasurementFindingsBO, SM_IR_MeasurementFindings>();
            #endregion
            #region Steps
            cfg.CreateMap<SM_IR_Steps, StepExtentBO>();
            cfg.CreateMap<StepExtentBO, SM_IR_Steps>();
            #endregion
            #region HullMap SM_IR_HullMapImages
            // The deleted and cancelled flags carry different names on each side
            // (SSSysPosIsDeleted and SSSysPosIsCancelled on the BO, SSIsDeletedStatus and
            // SSIsCancelledStatus on the row). Ignore keeps them out of convention matching in
            // both directions.
            cfg.CreateMap<SM_IR_HullMapImages, HLVLLVHullMapBO>()
                    .ForMember(dest => dest.SSSysPosIsDeleted, opt => opt.Ignore())
                    .ForMember(dest => dest.SSSysPosIsCancelled, opt => opt.Ignore());
            cfg.CreateMap<HLVLLVHullMapBO, SM_IR_HullMapImages>()
                 .ForMember(dest => dest.SSIsDeletedStatus, opt => opt.Ignore())
                 .ForMember(dest => dest.SSIsCancelledStatus, opt => opt.Ignore());
            #endregion
            #region TankMapHLV
            cfg.CreateMap<SM_IR_TankMapHLV, TankMapHLVBO>();
            cfg.CreateMap<TankMapHLVBO, SM_IR_TankMapHLV>();
            #endregion
            #region BELRANIXTankData
            cfg.CreateMap<SM_TankData_LLV, BELRANIXTankDataBO>();
            cfg.CreateMap<BELRANIXTankDataBO, SM_TankData_LLV>();
            cfg.CreateMap<SM_TankData_LLVImages, BELRANIXTankDataImagesBO>();
            cfg.CreateMap<BELRANIXTankDataImagesBO, SM_TankData_LLVImages>();
            #endregion
            #region MediaLibrary
            cfg.CreateMap<SM_ML_MediaLibrary, MediaLibraryBO>();
            cfg.CreateMap<MediaLibraryBO, SM_ML_MediaLibrary>();
            #endregion
            #region BatchSummary
            cfg.CreateMap<SM_BSR_BatchSummary, BatchSummaryBO>();
            cfg.CreateMap<BatchSummaryBO, SM_BSR_BatchSummary>();
            #endregion
            #region SurfacePrepMethod
            cfg.CreateMap<SM_IR_SurfacePreparation, BELRANIXSurfacePrepMethodBO>();
            cfg.CreateMap<BELRANIXSurfacePrepMethodBO, SM_IR_SurfacePreparation>();
            #endregion
            #region , BatchSummaries
            // Saving an inspection record copies only its own columns, because every child member
            // is ignored. Mapper.Map<SM_IR_InspectionRecords>(bo) therefore returns a row whose
            // child members are left as the destination had them. The child types each have their
            // own map in this lambda for separate conversion.
            cfg.CreateMap<InspectionRecordBO, SM_IR_InspectionRecords>()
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
            // Loading ignores the BO's child members, some of which are named differently from the
            // row's (for example ProductInfo, AmbientCondition, ApplyCoatsForDC). None of them is
            // filled by this map.
            cfg.CreateMap<SM_IR_InspectionRecords, InspectionRecordBO>()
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
            cfg.CreateMap<SM_IR_HullMapImages, HLVLLVHullMapBO>();
            cfg.CreateMap<HLVLLVHullMapBO, SM_IR_HullMapImages>();
            #endregion
            #region RecentEdits
            cfg.CreateMap<SM_SYS_RecentEdits, RecentEditsBO>();
            cfg.CreateMap<RecentEditsBO, SM_SYS_RecentEdits>();
            #endregion
            #region New Menu Mapper Lists
            #region Site Spec Menu
            // The site spec, company, project member and reference code tables from here on are
            // declared in one direction only, from row to BO. SystemPositionsBO is the one
            // exception, with its BO-to-row map declared further down in this lambda.
            cfg.CreateMap<SM_SS_SiteSpecMenu, SiteSpecMenuBO>();
            #endregion Site Spec Menu

            #region SM_SS_SiteSpec_SS_MainCoatingSystems
            cfg.CreateMap<SM_SS_MainCoatingSystems, SSMainCoatingSystemsBO>();
            #endregion SM_SS_SiteSpec_SS_MainCoatingSystems
            #region SM_SS_MainSystemCoats
            cfg.CreateMap<SM_SS_MainSystemCoats, SSMainSystemCoatsBO>();
            #endregion SM_SS_MainSystemCoats
            #region SM_SS_MinorSystemCoats
            cfg.CreateMap<SM_SS_MinorSystemCoats, SSMinorSystemCoatsBO>();
            #endregion SM_SS_MinorSystemCoats

            #region SM_SS_MinorSystems
            cfg.CreateMap<SM_SS_MinorSystems, SSMinorSystemsBO>();
            #endregion SM_SS_MinorSystems

            #region SM_SS_QualityVerification
            cfg.CreateMap<SM_SS_QualityVerification, SSQualityVerificationBO>();
            #endregion SM_SS_QualityVerification

            #region SM_SS_RecoatTimes
            cfg.CreateMap<SM_SS_RecoatTimes, SSRecoatTimesBO>();
            #endregion SM_SS_RecoatTimes

            #region SM_SS_SiteSpec
            cfg.CreateMap<SM_SS_SiteSpec, SSSiteSpecBO>();
            #endregion SM_SS_SiteSpec

            #region SM_SS_SiteSpecMain
            cfg.CreateMap<SM_SS_SiteSpecMain, SSSiteSpecMainBO>();
            #endregion SM_SS_SiteSpecMain

            #region SM_SS_SurfacePrepSteps
            cfg.CreateMap<SM_SS_SurfacePrepSteps, SSSurfacePrepStepsBO>();
            #endregion SM_SS_SurfacePrepSteps

            #region SM_SS_SurfacePrepStepsNotes
            cfg.CreateMap<SM_SS_SurfacePrepStepsNotes, SSSurfacePrepStepsNotesBO>();
            #endregion SM_SS_SurfacePrepStepsNotes

            #region SM_SS_SystemPositions
            cfg.CreateMap<SM_SS_SystemPositions, SystemPositionsBO>();
            #endregion SM_SS_SystemPositions

            //Site Spec Master
            #region SM_CompanyMaster
            cfg.CreateMap<SM_CompanyMaster, SMCompanyMasterBO>();
            #endregion SM_CompanyMaster

            #region SM_Mob_ProjectMemebers
            cfg.CreateMap<SM_Mob_ProjectMembers, SMMobProjectMembersBO>();
            #endregion SM_Mob_ProjectMemebers

            #region SM_SYS_ReferenceCodes
            cfg.CreateMap<SM_SYS_ReferenceCodes, ReferenceCodesBO>();
            #endregion SM_SYS_ReferenceCodes
            #endregion New Menu Mapper Lists
            #region SiteSpecIssued
            // This map ignores the listed SM_SS_SiteSpec members, so mapping from a
            // SiteSpecIssuedBO writes only the remaining same-named members. With Mapper.Map(bo,
            // row) on a loaded row, every ignored column keeps its loaded value. A newly created
            // row gets defaults for those columns.
            cfg.CreateMap<SiteSpecIssuedBO, SM_SS_SiteSpec>()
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
            // The reverse direction ignores the BO's issue-related members (issueDate, issueTime,
            // SignatureFlag, Revision, ProjectId and others). A BO built from a site spec row
            // carries only its other same-named members.
            cfg.CreateMap<SM_SS_SiteSpec, SiteSpecIssuedBO>()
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
            // The folder key is id on the working object (the server's folder id) and FolderId on
            // the row; the row's own Id stays local.
            cfg.CreateMap<SM_ML_FolderSync, MediaFolderSyncBO>()
                  .ForMember(dest => dest.id, opt => opt.MapFrom(src => src.FolderId));
            // Mapper.Map(bo, row) on an existing row therefore keeps row.Id. For example, a BO
            // with id 42 sets FolderId to 42 and leaves the row's Id unchanged.
            cfg.CreateMap<MediaFolderSyncBO, SM_ML_FolderSync>()
               .ForMember(dest => dest.FolderId, opt => opt.MapFrom(src => src.id))
               .ForMember(dest => dest.Id, opt => opt.Ignore());
            #endregion
            #region MobMediaLibrary
            // The ship-part image of a media item goes with it, under its name on each side.
            cfg.CreateMap<SM_ML_MediaLibrary, MediaLibraryBO>()
                  .ForMember(dest => dest.ShipPartImage, opt => opt.MapFrom(src => src.SM_ML_ShipPartImages));
            // The nested ship-part image is converted in each direction with the ShipPartImageBO
            // and SM_ML_ShipPartImages maps declared earlier in this lambda.
            cfg.CreateMap<MediaLibraryBO, SM_ML_MediaLibrary>()
                  .ForMember(dest => dest.SM_ML_ShipPartImages, opt => opt.MapFrom(src => src.ShipPartImage));
            #endregion

            #region AC_DC
            // IRDCID is left unset when a BO becomes a row, and InspectionRecordsID is left unset
            // when a row becomes a BO. In each direction the destination keeps its own value for
            // that member.
            cfg.CreateMap<AC_DCBO, SM_IR_AC_DC>()
                  .ForMember(dest => dest.IRDCID, opt => opt.Ignore());
            cfg.CreateMap<SM_IR_AC_DC, AC_DCBO>()
                  .ForMember(dest => dest.InspectionRecordsID, opt => opt.Ignore());
            #endregion
            #region SchemeMaster
            // AutoMapper pairs members by name only, so the differing type names SDMSchemaBO and
            // SM_SYS_SDMScheme do not affect which members are copied.
            cfg.CreateMap<SM_SYS_SDMScheme, SDMSchemaBO>();
            cfg.CreateMap<SDMSchemaBO, SM_SYS_SDMScheme>();

            #endregion

            #region AC_Component
            cfg.CreateMap<SM_IR_AC_Component, BELRANIXComponentBO>();
            cfg.CreateMap<BELRANIXComponentBO, SM_IR_AC_Component>();
            #endregion
            #region BSR_BatchSummary
            // In this direction the row's WebBatchId is never written from the BO. It keeps the
            // destination's value, or its default on a new row.
            cfg.CreateMap<BatchSummaryBO, SM_BSR_BatchSummary>()
                  .ForMember(dest => dest.WebBatchId, opt => opt.Ignore());
            cfg.CreateMap<SM_BSR_BatchSummary, BatchSummaryBO>();
            #endregion

            #region MDProduct
            cfg.CreateMap<SM_MD_Products, MDProductBO>();
            cfg.CreateMap<MDProductBO, SM_MD_Products>();
            #endregion
            #region AdditionalCoats
            cfg.CreateMap<SM_IR_AdditionalCoats, BELRANIXAdditionalCoatsBO>();
            cfg.CreateMap<BELRANIXAdditionalCoatsBO, SM_IR_AdditionalCoats>();
            #endregion
            #region TechSpecIndex
            cfg.CreateMap<SM_CDI_ProjectVesselSchedule, CDIProjectVesselScheduleBO>();
            cfg.CreateMap<CDIProjectVesselScheduleBO, SM_CDI_ProjectVesselSchedule>();
            #endregion
            #region Documents
             
            // Documents map row to BO here and BO to row in the later SM_ML_Documents region. Both
            // directions exist because both declarations sit inside this single Initialize lambda.
            cfg.CreateMap<SM_ML_Documents, DocumentsBO>();


            #endregion
            #region PDP
            cfg.CreateMap<SM_MISC_PDPMaster, PDPDataBO>();
            #endregion
            #region SM_CDI_MenuExtraTask
            // MenuId on the BO and CI_MenuId on the row differ in name, so convention matching
            // would not pair them. Each direction renames the member explicitly with MapFrom.
            cfg.CreateMap<SM_CDI_MenuExtraTask, MenuExtraTaskForTSMobileBO>().ForMember(dest => dest.MenuId, opt => opt.MapFrom(src => src.CI_MenuId));
            cfg.CreateMap<MenuExtraTaskForTSMobileBO, SM_CDI_MenuExtraTask>().ForMember(dest => dest.CI_MenuId, opt => opt.MapFrom(src => src.MenuId));
            #endregion

            #region TechServiceSpecific
            cfg.CreateMap<SM_CDI_ProjectTSSpecs, TechServiceSpecificMobileBO>();
            cfg.CreateMap<TechServiceSpecificMobileBO, SM_CDI_ProjectTSSpecs>();
            #endregion
            #region CDIHistoryOfLastAFApplication

            // The history record and its product type are two separate pairs, each declared in
            // both directions, so either type can be converted on its own.
            cfg.CreateMap<SM_CDI_HistoryOfLastAFApplication, CDIHistoryOfLastAFApplicatioBO>();
            cfg.CreateMap<CDIHistoryOfLastAFApplicatioBO, SM_CDI_HistoryOfLastAFApplication>();
            cfg.CreateMap<SM_CDI_HistoryOfLastAFApplication_Product, CDIHistoryOfLastAFApplicatioProductBO>();
            cfg.CreateMap<CDIHistoryOfLastAFApplicatioProductBO, SM_CDI_HistoryOfLastAFApplication_Product>();
            #endregion
            #region SM_CDI_ProjectVessel
            cfg.CreateMap<SM_CDI_ProjectVessel, VesselDataBO>();
            cfg.CreateMap<VesselDataBO, SM_CDI_ProjectVessel>();
            #endregion
            #region CompetitorMasterData
            cfg.CreateMap<SM_INT_Competitor, CompetitorMasterDataBO>();
            cfg.CreateMap<CompetitorMasterDataBO, SM_INT_Competitor>();
            cfg.CreateMap<SM_INT_CompetitorName, CompetitorNameMobileBo >();
            cfg.CreateMap<CompetitorNameMobileBo , SM_INT_CompetitorName>();
            #endregion
            #region Documents SM_ML_Documents
            cfg.CreateMap<DocumentsBO, SM_ML_Documents>();
            #endregion
            #region SM_Mob_ProjectReminders
            cfg.CreateMap<SM_Mob_ProjectReminders, RemindersBO>();
            cfg.CreateMap<RemindersBO, SM_Mob_ProjectReminders>();
            cfg.CreateMap<SM_Mob_ProjectReminders, List<RemindersBO>>();
            cfg.CreateMap<List<RemindersBO>, SM_Mob_ProjectReminders>();
            #endregion
            //reference code free text
            #region SM_SYS_FreeTextCntrl
            cfg.CreateMap<SM_SYS_FreeTextCntrl, ReferenceCodeFreeTextBO>();
            cfg.CreateMap<ReferenceCodeFreeTextBO, SM_SYS_FreeTextCntrl>();
            #endregion     
            #region PipeMasterTable
            cfg.CreateMap<SM_PM_PropertyMap_Master, PMPropertyMapMasterBO>();
            cfg.CreateMap<PMPropertyMapMasterBO, SM_PM_PropertyMap_Master>();
            #endregion
            #region PositionDetails
            cfg.CreateMap<SM_MISC_PDPPositionDetails, PDPPositionDetailsBO>();
            cfg.CreateMap<PDPPositionDetailsBO, SM_MISC_PDPPositionDetails>();
            #endregion 
            #region System Position
            cfg.CreateMap<SystemPositionsBO, SM_SS_SystemPositions>();
            #endregion
            #region Immersion.V.Temp
            // This is the last pair inside the Initialize lambda. A new pair must also go inside
            // this lambda, because maps declared after Initialize has run are not part of the
            // static configuration.
            cfg.CreateMap<SM_MD_ProductsImmersionTemperature, MDProductsImmersionTemperature>();
            cfg.CreateMap<MDProductsImmersionTemperature, SM_MD_ProductsImmersionTemperature>();
            #endregion
            });
            }
        }

        /// <summary>
        /// A private lock object, so no code outside this class can take the same lock and stall
        /// BootStrap.
        /// </summary>
        private static readonly object bootStrapLock = new object();
        /// <summary>
        /// BootStrap reads and writes this flag only while holding the lock. Nothing shown here
        /// sets it back to false.
        /// </summary>
        private static bool isBootStrapped;
    }
}
