/*
 * Converts objects between business-object classes and local database row classes using
 * AutoMapper. The types covered are site specs, media folder sync, media library and AC/DC
 * records, plus a copy of a batch summary. Each method builds its own MapperConfiguration with a
 * single CreateMap for its source and destination pair, then creates a mapper and maps the
 * argument into a new destination object. Members not named in ForMember are paired by
 * AutoMapper's same-name convention, so the ForMember lines cover only renamed members or members
 * to skip. Most methods come in pairs that apply the same renames in opposite directions, and no
 * state is shared between calls.
 */
using System;
using AutoMapper;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;

// ReSharper disable once CheckNamespace
namespace AutoMapper
{
    public static partial class AutoMapperBootstrapper
    {
        #region SiteSpec 

        #region Local Models To BO

        /// <summary>
        /// Maps BO with local DB Class "SM_SS_SiteSpec" local DB "Site Spec"
        /// </summary>
        public static SM_SS_SiteSpec MapLocalSiteSpecToBO(SiteSpecIssuedBO data)
        {
            // The configuration is built inside the call and never cached, so every call pays
            // again for building and compiling the map.
            var mapper = new MapperConfiguration(cfg =>
            {
                // The map runs from SiteSpecIssuedBO to SM_SS_SiteSpec, so the argument is the BO
                // and the result is the row. CreatedDate and UpdatedDate both take
                // ClientCurrentDateTimeUTC, so a BO stamped 10:00 yields a row whose creation and
                // update times are both 10:00. IsParentSyncCompeted is ignored and keeps whatever
                // value the new row object starts with.
                cfg.CreateMap<SiteSpecIssuedBO, SM_SS_SiteSpec>()
                    .ForMember(dest => dest.Id,
                        opt => opt.MapFrom(src => src.Id))
                    .ForMember(dest => dest.CreatedDate,
                        opt => opt.MapFrom(src => src.ClientCurrentDateTimeUTC))
                    .ForMember(dest => dest.UpdatedBy,
                        opt => opt.MapFrom(src => src.UpdatedBy))
                    .ForMember(dest => dest.IssuedByMobile,
                        opt => opt.MapFrom(src => src.IssuedByMobile))
                    .ForMember(dest => dest.CustomerApproval,
                        opt => opt.MapFrom(src => src.CustomerApproval))
                    .ForMember(dest => dest.CustomerRepName,
                        opt => opt.MapFrom(src => src.CustomerRepName))
                    .ForMember(dest => dest.UpdatedDate,
                        opt => opt.MapFrom(src => src.ClientCurrentDateTimeUTC))
                    .ForMember(dest => dest.IssuedDate,
                        opt => opt.MapFrom(src => src.issueDate))
                    .ForMember(dest => dest.CustomerRepNameFreeText,
                        opt => opt.MapFrom(src => src.CustomerRepNameFreeText))
                    .ForMember(dest => dest.IssuedByUserRole,
                        opt => opt.MapFrom(src => src.IssuedByUserRole))
                    .ForMember(dest => dest.IssuedTime,
                        opt => opt.MapFrom(src => src.issueTime))
                    .ForMember(dest => dest.IssuedBy,
                        opt => opt.MapFrom(src => src.IssuedBy))
                    .ForMember(dest => dest.Signature,
                        opt => opt.MapFrom(src => src.SignatureFlag))
                    .ForMember(dest => dest.IsParentSyncCompeted, o => o.Ignore());
            });

            // Map builds a fresh SM_SS_SiteSpec from the BO's members; the BO passed in is not
            // written to.
            var maps = mapper.CreateMapper().Map<SiteSpecIssuedBO, SM_SS_SiteSpec>(data);

            return maps;
        }

        #endregion

        #region BO to Local Model

        /// <summary>
        /// Maps Local DB Model of <c>SM_SS_SiteSpec</c> into BO
        /// </summary>
        public static SiteSpecIssuedBO MapSiteSpecToBO(SM_SS_SiteSpec data)
        {
            // Because this configuration is local to the call, the extension-method filtering
            // below affects only this map and not the other methods in the class.
            var mapper = new MapperConfiguration(cfg =>
            {
                // As in BootStrap: only the public Enumerable helpers are tried as source members on .NET 7+.
                ((System.Collections.Generic.List<System.Reflection.MethodInfo>)((AutoMapper.Configuration.IProfileConfiguration)cfg).SourceExtensionMethods).RemoveAll(m => !m.IsPublic);
                // Id comes from Id and SignatureFlag from Signature. The reverse method uses the
                // same pairs, so these values survive a round trip between the row and the BO.
                cfg.CreateMap<SM_SS_SiteSpec, SiteSpecIssuedBO>()
                    .ForMember(dest => dest.Id,
                        opt => opt.MapFrom(src => src.Id))
                    .ForMember(dest => dest.Revision,
                        opt => opt.MapFrom(src => src.RevisionNo))
                    .ForMember(dest => dest.Status,
                        opt => opt.MapFrom(src => src.Status))
                    .ForMember(dest => dest.LastUpdatedDate,
                        opt => opt.MapFrom(src => src.UpdatedDate))
                    .ForMember(dest => dest.ProjectId,
                        opt => opt.MapFrom(src => src.ProjectId))
                    .ForMember(dest => dest.UpdatedBy,
                        opt => opt.MapFrom(src => src.UpdatedBy))
                    .ForMember(dest => dest.IssuedByMobile,
                        opt => opt.MapFrom(src => src.IssuedByMobile))
                    .ForMember(dest => dest.CustomerApproval,
                        opt => opt.MapFrom(src => src.CustomerApproval))
                    .ForMember(dest => dest.CustomerRepName,
                        opt => opt.MapFrom(src => src.CustomerRepName))
                    .ForMember(dest => dest.LastUpdatedDate,
                        opt => opt.MapFrom(src => src.UpdatedDate))
                    .ForMember(dest => dest.issueDate,
                        opt => opt.MapFrom(src => src.IssuedDate))
                    .ForMember(dest => dest.CustomerRepNameFreeText,
                        opt => opt.MapFrom(src => src.CustomerRepNameFreeText))
                    .ForMember(dest => dest.IssuedByUserRole,
                        opt => opt.MapFrom(src => src.IssuedByUserRole))
                    .ForMember(dest => dest.issueTime,
                        opt => opt.MapFrom(src => src.IssuedTime))
                    .ForMember(dest => dest.IssuedBy,
                        opt => opt.MapFrom(src => src.IssuedBy))
                    .ForMember(dest => dest.SignatureFlag,
                        opt => opt.MapFrom(src => src.Signature))
                    .ForMember(dest => dest.CustomerCompleteFlag, o => o.Ignore())
                    .ForMember(dest => dest.CustomerEmailAddress, o => o.Ignore())
                    .ForMember(dest => dest.DeletedFlag, o => o.Ignore())
                    .ForMember(dest => dest.IssuedDateTimeUTC, o => o.Ignore())
                    .ForMember(dest => dest.NextProcessGroupID, o => o.Ignore())
                    .ForMember(dest => dest.StatusId, o => o.Ignore())
                    .ForMember(dest => dest.SiteSpecGuid, o => o.Ignore());
            });

            // Revision is read from RevisionNo and issueDate and issueTime from IssuedDate and
            // IssuedTime. The members marked Ignore, such as StatusId, SiteSpecGuid and
            // IssuedDateTimeUTC, get nothing from the row and stay as the new BO initialises them,
            // so callers needing them must set them afterwards.
            var maps = mapper.CreateMapper().Map<SM_SS_SiteSpec, SiteSpecIssuedBO>(data);

            return maps;
        }

        #endregion 
        #endregion

        #region Media Folder
        /// <summary>
        /// Maps BO with local DB Class "SM_ML_FolderSync"
        /// </summary>
        public static SM_ML_FolderSync MapLocalMediaFolderPastToBO(MediaFolderSyncBO data)
        {
            // Only FolderId needs an explicit rule, because the BO calls it id; every other member
            // of SM_ML_FolderSync is filled from the same-named BO member.
            var mapper = new MapperConfiguration(cfg =>
            {
                cfg.CreateMap<MediaFolderSyncBO, SM_ML_FolderSync>().ForMember(dest => dest.FolderId,
                        opt => opt.MapFrom(src => src.id));
            });

            // The result is a new SM_ML_FolderSync row built from the BO, with FolderId taken from
            // the BO's id.
            var maps = mapper.CreateMapper().Map<MediaFolderSyncBO, SM_ML_FolderSync>(data);

            return maps;
        }
        /// <summary>
        /// Maps Local DB Model of <c>SM_ML_FolderSync</c> into BO
        /// </summary>
        public static MediaFolderSyncBO MapMediaFolderPastToBO(SM_ML_FolderSync data)
        {

            // Mirrors the rule in MapLocalMediaFolderPastToBO, so a folder's id survives a trip
            // from BO to row and back.
            var mapper = new MapperConfiguration(cfg =>
            {
                cfg.CreateMap<SM_ML_FolderSync, MediaFolderSyncBO>().ForMember(dest => dest.id,
                    opt => opt.MapFrom(src => src.FolderId));
            });

            // The result is a new MediaFolderSyncBO whose id comes from the row's FolderId.
            var maps = mapper.CreateMapper().Map<SM_ML_FolderSync, MediaFolderSyncBO>(data);

            return maps;
        }
        #endregion

        #region Media Library

        /// <summary>
        /// Maps BO with local DB Class "SM_ML_MediaLibrary"
        /// </summary>
        public static SM_ML_MediaLibrary MapLocalMediaLibraryToBO(MediaLibraryBO data)
        {
            // The row's SM_ML_ShipPartImages and the BO's ShipPartImage differ in name, so without
            // this rule convention matching would leave that member unset.
            var mapper = new MapperConfiguration(cfg =>
            {
                cfg.CreateMap<MediaLibraryBO, SM_ML_MediaLibrary>().ForMember(dest => dest.SM_ML_ShipPartImages,
                        opt => opt.MapFrom(src => src.ShipPartImage));
            });

            // Produces a new SM_ML_MediaLibrary row from the BO, including the renamed ship-part
            // image member.
            var maps = mapper.CreateMapper().Map<MediaLibraryBO, SM_ML_MediaLibrary>(data);

            return maps;
        }

        /// <summary>
        /// Maps Local DB Model of <c>SM_ML_MediaLibrary</c> into BO
        /// </summary>
        public static MediaLibraryBO MapMediaLibraryToBO(SM_ML_MediaLibrary data)
        {

            // The reverse of MapLocalMediaLibraryToBO, pairing the same two image members in the
            // other direction.
            var mapper = new MapperConfiguration(cfg =>
            {
                cfg.CreateMap<SM_ML_MediaLibrary, MediaLibraryBO>().ForMember(dest => dest.ShipPartImage,
                    opt => opt.MapFrom(src => src.SM_ML_ShipPartImages));
            });

            // Produces a new MediaLibraryBO from the row, with ShipPartImage filled from
            // SM_ML_ShipPartImages.
            var maps = mapper.CreateMapper().Map<SM_ML_MediaLibrary, MediaLibraryBO>(data);

            return maps;
        }

        #endregion

        #region ACDCPage MyRegion

       

        /// <summary>
        /// Maps BO with local DB Class "SM_IR_AC_DC"
        /// </summary>
        public static SM_IR_AC_DC MapLocalACDCToBO(AC_DCBO data)
        {
            // The row's key IRDCID is filled from the BO's InspectionRecordsID; remaining members
            // match by name.
            var mapper = new MapperConfiguration(cfg =>
            {
                cfg.CreateMap<AC_DCBO, SM_IR_AC_DC>()
                .ForMember(dest => dest.IRDCID,
                        opt => opt.MapFrom(src => src.InspectionRecordsID));
            });

            // The result is a new SM_IR_AC_DC row built from the AC_DCBO.
            var maps = mapper.CreateMapper().Map<AC_DCBO, SM_IR_AC_DC>(data);

            return maps;
        }

        /// <summary>
        /// Maps Local DB Model of <c>SM_IR_AC_DC</c> into BO
        /// </summary>
        public static AC_DCBO MapSM_IR_AC_DCToBO(SM_IR_AC_DC data)
        {
            // The mirror of MapLocalACDCToBO, so InspectionRecordsID is restored from IRDCID when
            // a row is read back.
            var mapper = new MapperConfiguration(cfg =>
            {
                cfg.CreateMap<SM_IR_AC_DC, AC_DCBO>()
                .ForMember(dest => dest.InspectionRecordsID,
                        opt => opt.MapFrom(src => src.IRDCID));             
                
            });

            // The result is a new AC_DCBO built from the row.
            var maps = mapper.CreateMapper().Map<SM_IR_AC_DC, AC_DCBO>(data);

            return maps;
        }

        #endregion
        #region BatchSummary

        /// <summary>
        /// Copies a <c>BatchSummaryBO</c> into a new BO
        /// </summary>
        public static BatchSummaryBO MapBatchSummaryBOToBO(BatchSummaryBO data)
        {
            // A map from BatchSummaryBO to itself copies members into a new instance, so the
            // caller gets an object separate from data.
            var mapper = new MapperConfiguration(cfg =>
            {
                // The BatchId rule names the same member on both sides, which is the pairing the
                // same-name convention already gives.
                cfg.CreateMap<BatchSummaryBO, BatchSummaryBO>()
                   .ForMember(dest => dest.BatchId,
                        opt => opt.MapFrom(src => src.BatchId));

            });
            try
            {
                // Errors raised while creating the mapper or mapping propagate unchanged to the
                // caller.
                var maps = mapper.CreateMapper().Map<BatchSummaryBO, BatchSummaryBO>(data);

                return maps;
            }
            catch (Exception)
            {
                throw;
            }
        }
        #endregion
    }
}
