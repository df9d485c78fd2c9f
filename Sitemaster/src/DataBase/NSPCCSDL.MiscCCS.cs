/*
 * Builds non-spec CCS data from the local SQLite store reached through DDI.ddiDbConnection.
 * GetMiscCCSListNSPDetails picks the uncoated non-spec positions of the latest site specs and runs
 * one left-joined query per position to build its display rows. GetMiscNonSpecNSPTaskDetails first
 * collects position image references, then resolves each one against media rows to build blob
 * URLs. GetAllTechPosForMisc returns a sorted pick list. IsMiscCCSExists works inside one
 * transaction: it may soft-delete tablet client reports older than the install date, then counts
 * rows and commits before it answers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Sitemaster.Models;
using SQLite;
using Plugin.Connectivity;
using Sitemaster.Service;
using Sitemaster.Models.DBModels;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Core;
using SQLiteNetExtensions.Extensions;
using System.Net.Http;
using Newtonsoft.Json;
using Sitemaster.CrossPlatformUtilities.Helpers;
using System.Collections.ObjectModel;
using Sitemaster.Models.Converters;
using Newtonsoft.Json.Converters;
using Sitemaster.CrossPlatformUtilities.Service.Interfaces;
using Sitemaster.CrossPlatformUtilities.UserDialog.Interfaces;
using Sitemaster.CrossPlatformUtilities.PopUpDialogs.Interfaces;
using Sitemaster.CrossPlatformUtilities.Extensions;
using Sitemaster.BlobAzureStorage.Interfaces;
using Sitemaster.AzureADServices.Interfaces;
using System.Runtime.CompilerServices;

namespace Sitemaster.DataBase
{
    public partial class NSPCCSDL : DBHelper
    {
        #region Public Methods

        /// <summary>
        /// There is no await in this method, so the queries run on the calling thread and the
        /// returned task is already complete. CCSReportStatusRef must not be null, because its
        /// ReferenceCodeId is read for every row.
        /// </summary>
        public async Task<List<MiscCCSListBO>> GetMiscCCSListNSPDetails(List<long> latestSiteSpecArray, long projectId, long positionGrpTypeReferenceCodeId, long positionTypeReferenceCodeId, long ccs_TaskTypeCode_Nss, long workStepTypeReferenceCodeId, SM_SYS_ReferenceCodes CCSReportStatusRef)
        {
            // A position is kept when it is in one of the latest site specs, has
            // NonSpecCcsPosition 1, has neither a main nor a minor coating system, and is not
            // deleted. Because the test is != true, a null IsDeleted counts as live.
            List<SM_SS_SystemPositions> systemPosition_LastestSSs = DDI.ddiDbConnection.Table<SM_SS_SystemPositions>().Where(sp => latestSiteSpecArray.Contains(sp.SiteSpecId) && sp.NonSpecCcsPosition == 1
             && sp.MainCoatingSystemId == null && sp.MinorCoatingSystemId == null && sp.IsDeleted != true).Distinct().ToList();
            // Rows from every position are gathered here in the order the positions were read. The
            // list stays empty when no position matches.
            List<MiscCCSListBO> miscCCSListBOs = new List<MiscCCSListBO>();
            // A separate query runs for each position, so ten matching positions mean ten round
            // trips to the database.
            foreach (SM_SS_SystemPositions systemPosition_LastestSS in systemPosition_LastestSSs)
            {
                // When the latest position has a PrevIrSysPosId, the path, names and flags come
                // from that earlier position rather than from the latest one.
                var sourceSysPosId = systemPosition_LastestSS.PrevIrSysPosId == null ? systemPosition_LastestSS.IrSysPosId : (long)systemPosition_LastestSS.PrevIrSysPosId;
                // Each lookup is a left join through DefaultIfEmpty, so a missing free text,
                // reference code, hull map, tank image or tank name gives null and the row is
                // kept. Position reads group, then zone or position with tank name, then
                // sub-positions, then notes in brackets. For example, group "Hull", a hull map
                // zone "Bow", SubPosition2 "Deck" and Notes "aft" give "Hull > Bow > Deck (aft)".
                // TaskName takes the first that applies: SubPosition2, free text, SubPosition1,
                // zone note for tank groups, hull zone name, then position value.
                List<MiscCCSListBO> listBOs = (from inspRecords in DDI.ddiDbConnection.Table<SM_IR_InspectionRecords>()
                                               from SP in DDI.ddiDbConnection.Table<SM_SS_SystemPositions>().Where(sp => sp.IrSysPosId == sourceSysPosId)
                                               join freeText in DDI.ddiDbConnection.Table<SM_SYS_FreeTextCntrl>() on SP.SubPosition1Freetext equals freeText.FreeTextCntrlId into freeTextGroup
                                               from _freeTextcntrl in freeTextGroup.DefaultIfEmpty()
                                               join subPosition1 in DDI.ddiDbConnection.Table<SM_SYS_ReferenceCodes>() on SP.SubPosition1 equals subPosition1.ReferenceCodeId into subPosition1Group
                                               from _referenceCode_SubPosition1 in subPosition1Group.DefaultIfEmpty()
                                               join positionalGrp in DDI.ddiDbConnection.Table<SM_SYS_ReferenceCodes>().Where(rfc => rfc.ReferenceCodeTypeId == positionGrpTypeReferenceCodeId) on SP.PositionalGroup equals positionalGrp.ReferenceCodeId into positionalGrpGroup
                                               from _referenceCode_PositionalGrp in positionalGrpGroup.DefaultIfEmpty()
                                               join position in DDI.ddiDbConnection.Table<SM_SYS_ReferenceCodes>().Where(ref1 => ref1.ReferenceCodeTypeId == positionTypeReferenceCodeId) on SP.Position equals position.ReferenceCodeId into positionGroup
                                               from _referenceCode_Position in positionGroup.DefaultIfEmpty()
                                               join hullMap in DDI.ddiDbConnection.Table<SM_IR_HullMapImages>() on SP.HullImageId equals hullMap.SharedHullMapId into hullMapGroup
                                               from _hullMapImages in hullMapGroup.DefaultIfEmpty()
                                               join tankImage in DDI.ddiDbConnection.Table<SM_TankData_LLVImages>() on SP.HullImageId equals tankImage.LLVImageId into tankImageGroup
                                               from _tankLLVImages in tankImageGroup.DefaultIfEmpty()
                                               join tankMapping in (from tankLLV in DDI.ddiDbConnection.Table<SM_TankData_LLV>()
                                                                    where tankLLV.ProjectId == projectId
                                                                    select new { ReferenceCodeId = (long?)tankLLV.ReferenceCodeId, tankLLV.TankName }) on SP.Position equals tankMapping.ReferenceCodeId into tankMappingGroup
                                               from _tmappings in tankMappingGroup.DefaultIfEmpty()
                                               select new MiscCCSListBO
                                               {
                                                   // Only the Hours and Minutes parts are shown, so
                                                   // 1:30:00 gives "1 h, 30 mins" and whole days are
                                                   // not shown. A null Duration gives "".
                                                   InspectionRecordsID = inspRecords.InspectionRecordsID,
                                                   Duration = (inspRecords.Duration == null ? "" : inspRecords.Duration.Value.Hours + " h, " + inspRecords.Duration.Value.Minutes + " mins"),
                                                   CreateDate = inspRecords.CreatedDate,
                                                   CreateId = inspRecords.CreatedBy,
                                                   CompleteStatus = (SP.CCSReportStatus != null && SP.CCSReportStatus != 0 && SP.CCSReportStatus == CCSReportStatusRef.ReferenceCodeId ? "Published" : (inspRecords.CompleteStatus == true ? "Ready for Publish" : "Incomplete")),
                                                   Position = (_referenceCode_PositionalGrp == null || _referenceCode_PositionalGrp.Value == null ? "" : _referenceCode_PositionalGrp.Value) + (SP.Position != null && SP.Position != 0 ? " > " + (_hullMapImages != null && _hullMapImages.UnifiedZoneName != null ? _hullMapImages.UnifiedZoneName : (_referenceCode_Position.Value + (SP.No != null ? " " + (_tmappings == null || _tmappings.TankName == null ? "" : _tmappings.TankName) : ""))) : "") + ((SP.SubPosition1Freetext != null && SP.SubPosition1Freetext != 0) ? " > " + _freeTextcntrl.Value : (SP.SubPosition1 != null && SP.SubPosition1 != 0) ? " > " + _referenceCode_SubPosition1.Value : "") + (SP.SubPosition2 != null ? " > " + SP.SubPosition2 : "") + (string.IsNullOrEmpty(SP.Notes) ? "" : " (" + SP.Notes + ")"),
                                                   TaskNumber = 0,
                                                   TaskName = (SP.SubPosition2 != null ? SP.SubPosition2 : (SP.SubPosition1Freetext != null && SP.SubPosition1Freetext != 0 ? (_freeTextcntrl.Value != null ? _freeTextcntrl.Value : "") : (SP.SubPosition1 != null && SP.SubPosition1 != 0 ? (_referenceCode_SubPosition1 != null && _referenceCode_SubPosition1.Value != null ? _referenceCode_SubPosition1.Value : "") : (_referenceCode_PositionalGrp != null && _referenceCode_PositionalGrp.ReferenceCode != null && (_referenceCode_PositionalGrp.ReferenceCode == "SPGCH" || _referenceCode_PositionalGrp.ReferenceCode == "SPGBT" || _referenceCode_PositionalGrp.ReferenceCode == "SPGCT") ? (_tankLLVImages == null || _tankLLVImages.ZoneNote == null ? "" : _tankLLVImages.ZoneNote) : (_referenceCode_PositionalGrp != null && _referenceCode_PositionalGrp.ReferenceCode != null && _referenceCode_PositionalGrp.ReferenceCode == "SPGHU" ? (_hullMapImages == null || _hullMapImages.ZoneName == null ? "" : _hullMapImages.ZoneName) : (_referenceCode_Position == null || _referenceCode_Position.Value == null ? "" : _referenceCode_Position.Value)))))),
                                                   SystemPositionId = SP.IrSysPosId,
                                                   SiteSpecId = SP.SiteSpecId,
                                                   GroupingID = (inspRecords.GroupingID == null ? 0 : inspRecords.GroupingID.Value),
                                                   TankId = (SP.No == null ? 0 : SP.No.Value),
                                                   TankName = (_tmappings == null || _tmappings.TankName == null ? "" : _tmappings.TankName),
                                                   IsDeleted = inspRecords.IsDeleted.Value,
                                                   IsOtherPosition = ((SP.SubPosition1 == null || SP.SubPosition1 == 0) && (SP.SubPosition1Freetext == null || SP.SubPosition1Freetext == 0) ? false : true),
                                                   IsHull = ((_referenceCode_PositionalGrp != null && _referenceCode_PositionalGrp.ReferenceCode == "SPGHU") ? true : false),
                                                   IsTank = (_referenceCode_PositionalGrp != null && ((_referenceCode_PositionalGrp.ReferenceCode == "SPGCH" && _referenceCode_Position != null && (_referenceCode_Position.ReferenceCode == "SPHOL" || _referenceCode_Position.ReferenceCode == "SPHBL")) || (_referenceCode_PositionalGrp.ReferenceCode == "SPGBT" && _referenceCode_Position != null && (_referenceCode_Position.ReferenceCode == "SPFPK" || _referenceCode_Position.ReferenceCode == "SPAfP" || _referenceCode_Position.ReferenceCode == "SPUSW" || _referenceCode_Position.ReferenceCode == "SPLSW" || _referenceCode_Position.ReferenceCode == "SPSDW" || _referenceCode_Position.ReferenceCode == "SPDBM")) || (_referenceCode_PositionalGrp.ReferenceCode == "SPGCT" && _referenceCode_Position != null && _referenceCode_Position.ReferenceCode == "SPTAN")) ? true : false),
                                                   CCSReportStatus = (long?)(SP.CCSReportStatus ?? 0),
                                               }).ToList<MiscCCSListBO>();
                // The rows are appended in the order the query returns them, after the rows of
                // earlier positions.
                miscCCSListBOs.AddRange(listBOs);
            }
            // The returned task is already complete when the caller receives it.
            return miscCCSListBOs;
        }

        /// <summary>
        /// Collects the photos of non-spec positions. With IRSysPosId null, it takes every such
        /// position of the latest site specs, and an image must belong to a tank row whose
        /// reference code equals the position. With an id, it takes that one position in the
        /// project without either of those filters.
        /// </summary>
        public async Task<List<TaskMediaMappingBO>> GetMiscNonSpecNSPTaskDetails(long projectId, long? IRSysPosId, long TaskTypeCode)
        {
            // The result gets one entry per resolved media row. Position rows that resolve to no
            // media add nothing.
            List<TaskMediaMappingBO> miscCCSListBOs = new List<TaskMediaMappingBO>();
            // All queries below use this single connection.
            var connection = DDI.ddiDbConnection;
            // The site spec ids are read only by the branch where IRSysPosId is null.
            var latestSiteSpecArray = DDI.GetLatestIRSiteSpecUsingProjectId(projectId);
            // Both branches below replace this empty collection.
            ObservableCollection<TaskMediaMappingBO> tankDetails = new ObservableCollection<TaskMediaMappingBO>();
            // A null id means every matching position of the latest site specs is taken. Otherwise
            // only the one given position is taken.
            if (IRSysPosId == null)
            {
                // SelectMany pairs each position with the image rows that both belong to it and
                // join a tank row by LlvImageId. A position with no such image gives no row.
                // Project_ID and Position_ID are looked up separately for each row produced.
                tankDetails = connection.Table<SM_SS_SystemPositions>().Where(sp => latestSiteSpecArray.Contains(sp.SiteSpecId) && sp.NonSpecCcsPosition == 1
                 && sp.MainCoatingSystemId == null && sp.MinorCoatingSystemId == null && sp.IsDeleted != true).Distinct()
                    .SelectMany(SP => connection.Table<SM_SS_SystemPositionsImages>().Join(connection.Table<SM_TankData_LLV>(), q => q.LlvImageId, q => q.LLVImageId, (q, TL) => new { q, TL }).Where(q => q.TL.ProjectId == projectId && q.TL.ReferenceCodeId == SP.Position && q.q.IrSysPosId == SP.IrSysPosId),
                    (SP, IC) => new TaskMediaMappingBO
                    {
                        IRSysPosId = SP.IrSysPosId,
                        ProjectId = projectId,
                        Project_ID = (projectId == 0 || projectId == null ? "" : connection.Table<SM_ML_Project>().Where(x => x.ProjectId == projectId).Select(pj => pj.DisplayProjectId).FirstOrDefault()),
                        PositionId = SP.Position,
                        Position_ID = (5) + (SP.Position == 1000 || SP.Position == null ? "" : connection.Table<SM_SYS_ReferenceCodes>().Where(config => config.ReferenceCodeId == SP.Position).FirstOrDefault().ReferenceCode),
                        PositionalGrpId = SP.PositionalGroup,
                        SysPosHeaderImages = IC.q.ImageURL
                    }).ToList().ToObservableCollection<TaskMediaMappingBO>();
            }
            else
            {
                // This branch still leaves out deleted positions and positions that have a main or
                // minor coating system. The image only has to join a tank row of this project.
                tankDetails = connection.Table<SM_SS_SystemPositions>().Where(sp => sp.ProjectId == projectId && sp.IrSysPosId == IRSysPosId
             && sp.MainCoatingSystemId == null && sp.MinorCoatingSystemId == null && sp.IsDeleted != true).Distinct()
                    .SelectMany(SP => connection.Table<SM_SS_SystemPositionsImages>().Join(connection.Table<SM_TankData_LLV>(), q => q.LlvImageId, q => q.LLVImageId, (q, TL) => new { q, TL }).Where(q => q.TL.ProjectId == projectId && q.q.IrSysPosId == SP.IrSysPosId),
                    (SP, IC) => new TaskMediaMappingBO
                    {
                        IRSysPosId = SP.IrSysPosId,
                        ProjectId = projectId,
                        Project_ID = (projectId == 0 || projectId == null ? "" : connection.Table<SM_ML_Project>().Where(x => x.ProjectId == projectId).Select(pj => pj.DisplayProjectId).FirstOrDefault()),
                        PositionId = SP.Position,
                        Position_ID = (SP.Position == 1000 || SP.Position == null ? "" : 5 + connection.Table<SM_SYS_ReferenceCodes>().Where(config => config.ReferenceCodeId == SP.Position).FirstOrDefault().ReferenceCode),
                        PositionalGrpId = SP.PositionalGroup,
                        SysPosHeaderImages = IC.q.ImageURL
                    }).ToList().ToObservableCollection<TaskMediaMappingBO>();
            }

            // SysPosHeaderImages holds the image's ImageURL, and this value is matched below as a
            // media UniqueRefId.
            foreach (var taskMedia in tankDetails)
            {
                // Null rows are skipped so that reading their fields cannot throw.
                if (taskMedia == null)
                    continue;

                // With a header image, every media row that shares its UniqueRefId becomes an
                // entry.
                if (taskMedia.SysPosHeaderImages != null)
                {
                    // Several media rows can share one UniqueRefId, and each of them becomes its
                    // own entry.
                    var taskMediaList = connection.Table<SM_ML_Media>().Where(media => media.UniqueRefId == taskMedia.SysPosHeaderImages).ToList<SM_ML_Media>();
                    // When no media row matches, this position row adds nothing to the result.
                    if (taskMediaList != null && taskMediaList.Any())
                    {
                        // Entries are added in the order the media rows are read.
                        foreach (var media in taskMediaList)
                        {
                            // A null media row is skipped.
                            if (media == null)
                                continue;

                            // Each entry is a new object. Of the position row's fields, only the
                            // header, the image id and IRSysPosId are copied across.
                            var taskMediaMapping = new TaskMediaMappingBO();
                            // MediaId is also used below to build ImgName.
                            taskMediaMapping.MediaId = media.MediaId;
                            // The stored thumb path is used only when it contains the UniqueRefId.
                            // Otherwise the URL is built as blob path + ContainerName + "/" +
                            // UniqueRefId + "?" + BlobSasUri.
                            taskMediaMapping.ImageURL = media.BlobUrlThumbPath != null && media.BlobUrlThumbPath.Contains(media.UniqueRefId) ? media.BlobUrlThumbPath : AppConstants.sitemaster_blobpath + media.ContainerName + "/" + media.UniqueRefId + "?" + media.BlobSasUri;
                            // BlobUrlPath is preferred whenever it is non-empty.
                            taskMediaMapping.MediaUrl = string.IsNullOrEmpty(media.BlobUrlPath) ? AppConstants.sitemaster_blobpath + media.ContainerName + "/" + media.UniqueRefId + "?" + media.BlobSasUri : media.BlobUrlPath;
                            // FileExtension and ImgName both come from FileType.
                            taskMediaMapping.FileExtension = media.FileType;
                            // DateTimeTaken is null when the media row has no CreatedOnDevice.
                            taskMediaMapping.DateTimeTaken = media.CreatedOnDevice ?? media.CreatedOnDevice;
                            // Entries keep the header value, so the caller can group the media
                            // rows that share it.
                            taskMediaMapping.MediaHeader = taskMedia.SysPosHeaderImages;
                            // SysPosIamgeId is copied from the position row as it is.
                            taskMediaMapping.SysPosIamgeId = taskMedia.SysPosIamgeId;
                            // ThumbUrl is always built from the blob path and the SAS token, never
                            // taken from BlobUrlThumbPath.
                            taskMediaMapping.ThumbUrl = AppConstants.sitemaster_blobpath + media.ContainerName + "/" + media.UniqueRefId + "?" + media.BlobSasUri;
                            // FileName is taken as stored and is not used to build the URLs.
                            taskMediaMapping.FileName = media.FileName;
                            // For example, MediaId 42 with FileType "jpg" gives "42.jpg".
                            taskMediaMapping.ImgName = media.MediaId + "." + media.FileType;
                            // A null IRSysPosId becomes 0.
                            taskMediaMapping.IRSysPosId = taskMedia.IRSysPosId ?? default(long);
                            // Entries are added to the list that the method returns.
                            miscCCSListBOs.Add(taskMediaMapping);
                        }
                    }
                }
                else if (taskMedia.SysPosIamgeId != 0)
                {
                    // This branch runs only when the row has no header value. It looks up the
                    // first image whose LlvImageId equals SysPosIamgeId.
                    var sysPosImage = connection.Table<SM_SS_SystemPositionsImages>().Where(sysImg => sysImg.LlvImageId == taskMedia.SysPosIamgeId).FirstOrDefault();
                    // When no image is found the list stays null, and the check below then skips
                    // the row.
                    var taskMediaList = sysPosImage == null ? null : connection.Table<SM_ML_Media>().Where(media => media.UniqueRefId == sysPosImage.ImageURL).ToList<SM_ML_Media>();
                    // Nothing is added when the image's URL matches no media row.
                    if (taskMediaList != null && taskMediaList.Any())
                    {
                        // Only the first matching media row is used here, while the header branch
                        // adds every match.
                        var media = taskMediaList.FirstOrDefault();
                        // The fields are filled the same way as in the header branch.
                        var taskMediaMapping = new TaskMediaMappingBO();
                        // MediaId feeds ImgName below.
                        taskMediaMapping.MediaId = media.MediaId;
                        // The thumb path is used only when it contains the UniqueRefId. Otherwise
                        // the URL is built from the blob path and the SAS token.
                        taskMediaMapping.ImageURL = media.BlobUrlThumbPath != null && media.BlobUrlThumbPath.Contains(media.UniqueRefId) ? media.BlobUrlThumbPath : AppConstants.sitemaster_blobpath + media.ContainerName + "/" + media.UniqueRefId + "?" + media.BlobSasUri;
                        // A non-empty BlobUrlPath is preferred. Otherwise the same built URL is
                        // used.
                        taskMediaMapping.MediaUrl = string.IsNullOrEmpty(media.BlobUrlPath) ? AppConstants.sitemaster_blobpath + media.ContainerName + "/" + media.UniqueRefId + "?" + media.BlobSasUri : media.BlobUrlPath;
                        // FileExtension is taken straight from FileType.
                        taskMediaMapping.FileExtension = media.FileType;
                        // DateTimeTaken stays null when CreatedOnDevice is null.
                        taskMediaMapping.DateTimeTaken = media.CreatedOnDevice ?? media.CreatedOnDevice;
                        // MediaHeader is null here, because this branch runs only when there is no
                        // header.
                        taskMediaMapping.MediaHeader = taskMedia.SysPosHeaderImages;
                        // The image id that drove this lookup is kept on the entry.
                        taskMediaMapping.SysPosIamgeId = taskMedia.SysPosIamgeId;
                        // ThumbUrl is always built from the blob path.
                        taskMediaMapping.ThumbUrl = AppConstants.sitemaster_blobpath + media.ContainerName + "/" + media.UniqueRefId + "?" + media.BlobSasUri;
                        // FileName is copied as stored.
                        taskMediaMapping.FileName = media.FileName;
                        // For example, MediaId 7 with FileType "png" gives "7.png".
                        taskMediaMapping.ImgName = media.MediaId + "." + media.FileType;
                        // A null IRSysPosId becomes 0.
                        taskMediaMapping.IRSysPosId = taskMedia.IRSysPosId ?? default(long);
                        // This branch adds at most one entry for each position row.
                        miscCCSListBOs.Add(taskMediaMapping);
                    }
                }
            }
            // The list keeps the order of the position rows, and for each row the order of its
            // media.
            return miscCCSListBOs;
        }

        /// <summary>
        /// Lists the undeleted positions of one site spec that match both the position and the
        /// positional group codes.
        /// </summary>
        public List<UpdateMiscCCSListBO> GetAllTechPosForMisc(long ProjectId, long SSId, long positionReferencecodeId, long positionGrpReferencecodeId)
        {

            // Value joins the id and the position code, so IrSysPosId 12 with Position 7 gives
            // "12.7". Text is "" when No is null or 0. The sort compares strings, so "100.7" comes
            // before "12.7".
            return DDI.ddiDbConnection.Table<SM_SS_SystemPositions>().Where(sp1 => sp1.ProjectId == ProjectId && sp1.SiteSpecId == SSId && sp1.Position == positionReferencecodeId
            && sp1.PositionalGroup == positionGrpReferencecodeId && sp1.IsDeleted == false).Select(
                sp => new UpdateMiscCCSListBO { Value = sp.IrSysPosId + "." + sp.Position, Text = (sp.No == null || sp.No == 0) ? "" : (sp.No.ToString()) }).OrderBy(sp => sp.Value).ToList();
        }

        /// <summary>
        /// Returns AppConstants.True only when the project has no undeleted tablet client report
        /// and at least one undeleted proc group execution row. Otherwise it returns
        /// AppConstants.False. It can also soft-delete the tablet client reports made before the
        /// app's install date, so it is not a read-only check.
        /// </summary>
        public string IsMiscCCSExists(long projectId)
        {
            #region Local Variable Decleration
            // The count starts at 0, so a count that throws below leaves the answer as False.
            long MiscCCSCount = 0;
            // IRCount also starts at 0, and the answer is True only when it is above 0.
            long IRCount = 0;
            #endregion

            // The transaction, both updates and both counts all use this one connection.
            var connection = DDI.ddiDbConnection;
            // Both updates and both counts share this transaction and are written together at the
            // Commit below. SQLite-net throws if a transaction is already open on this connection.
            connection.BeginTransaction();

            // MLDL is used here only to read the app install date.
            var _mLRepository = new MLDL();

            #region Delete MiscCCS after ReInstall App
            // A null date means no install date has been recorded, and the deletion block is
            // skipped.
            DateTime? DeleteAppDataInsallAppDate = _mLRepository.GetAppInstalledDate();

            // The deletion runs only when an app install date has been recorded.
            if (DeleteAppDataInsallAppDate != null)
            {
                // The time is cut off so the test below keeps reports made on the install day
                // itself. For example, with an install at 14:00, a report made at 09:00 that day
                // is not before midnight and is kept.
                DeleteAppDataInsallAppDate = DeleteAppDataInsallAppDate.Value.Date;

                // Only live tablet client reports of this project made before the install date are
                // picked for deletion.
                var inspectionRecords = connection.Table<SM_IR_InspectionRecords>().Where(x => x.ProjectId == projectId && x.IsDeleted == false && x.CreatedDevice == AppConstants.TabletDevice && x.RecordName == AppConstants.ClientReport && x.CreatedDate < DeleteAppDataInsallAppDate).ToList<SM_IR_InspectionRecords>();

                // Grouping by InspectionRecordsID makes each record get one update. Of these built
                // records, only the ID and the three Modified fields are used.
                var localAssetModels = inspectionRecords.GroupBy(x => new { x.InspectionRecordsID }).Select(y => new SM_IR_InspectionRecords
                {
                    InspectionRecordsID = y.Key.InspectionRecordsID,
                    ProjectId = DDI.LoginInformation.ProjectId,
                    SiteSpecId = DDI.LoginInformation.SiteSpecRefId,
                    RecordName = AppConstants.ClientReport,
                    RecordType = AppConstants.IR_RecordType.Replace("{0}", "SP"),
                    RecordStatus = AppConstants.Incomplete,
                    CompleteStatus = false,
                    IsDeleted = false,
                    CreatedBy = DDI.LoginInformation.LoginName,
                    CreatedDevice = AppConstants.TabletDevice,
                    CreatedDate = DateTime.UtcNow.Date,
                    ModifiedBy = AppConstants.SyncPending,
                    ModifiedDevice = AppConstants.TabletDevice,
                    ModifiedDate = DateTime.UtcNow.Date
                }).ToList();

                // One UPDATE runs for each picked report, with its InspectionRecordsID as the key.
                foreach (var asset in localAssetModels)
                {
                    // This is a soft delete. ModifiedBy is set to AppConstants.SyncPending, and
                    // ModifiedDate is today's UTC date with no time part.
                    connection.Execute("Update " + DDI.DBTableName.SM_IR_InspectionRecords + " set IsDeleted = ?,ModifiedBy = ?, ModifiedDate = ?,ModifiedDevice = ? Where InspectionRecordsID = ?",
                        true,
                        asset.ModifiedBy,
                        asset.ModifiedDate,
                        asset.ModifiedDevice,
                        asset.InspectionRecordsID);
                }
                // This flags every tablet client report of the project as modified, including ones
                // already deleted before this call.
                DDI.ddiDbConnection.Query<SM_IR_InspectionRecords>(@"Update SM_IR_InspectionRecords set Ismodified=1 Where RecordName= ? and ProjectId= ? and CreatedDevice = ?",
                    AppConstants.ClientReport,
                    projectId,
                    AppConstants.TabletDevice);
            }
            #endregion

            #region CreateMiscCCS
            // This count decides whether any live tablet client report remains for the project.
            try
            {
                // This count runs after the deletion block in the same transaction, so it already
                // sees those deletions. After a reinstall it counts only the reports made since
                // the install date.
                MiscCCSCount = connection.ExecuteScalar<long>(@"Select Count(*) from " + DDI.DBTableName.SM_IR_InspectionRecords + " where IsDeleted = 0 and ProjectId = ? and CreatedDevice = ? and RecordName = ?",
                    projectId,
                    AppConstants.TabletDevice,
                    AppConstants.ClientReport);
            }
            catch (Exception e)
            {

                // If the count fails, the error is tracked and MiscCCSCount stays 0.
                e.Track();
            }

            // Proc group execution rows show whether the project has positions to build a misc CCS
            // on.
            try
            {
                // count(IRSysPosId) skips rows where IRSysPosId is null, so those rows do not add
                // to IRCount.
                IRCount = connection.ExecuteScalar<long>("select count(IRSysPosId) from " + DDI.DBTableName.SM_IR_ProcGroupExecution + "  where ProjectId=? and IsDeleted = 0", projectId);

            }
            catch (Exception e)
            {
                // If the count fails, the error is tracked and IRCount stays 0, which makes the
                // answer AppConstants.False.
                e.Track();
            }

            #endregion

            // The commit writes the soft deletes and the Ismodified flags together.
            connection.Commit();

            // For example, MiscCCSCount 0 and IRCount 3 give True. MiscCCSCount 1 gives False
            // whatever IRCount is.
            string response = (MiscCCSCount == 0 && IRCount > 0) ? AppConstants.True : AppConstants.False;

            // The answer is the string AppConstants.True or AppConstants.False, not a bool.
            return response;
        }

        #endregion
    }
}
