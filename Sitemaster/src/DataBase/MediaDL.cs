/*
 * Builds the folder list for one project's coating media screen from the local SQLite tables,
 * using the inherited _connection and TraceErrorLog. It loads system positions, site specs, folder
 * sync rows, coating systems and reference and task code tables into memory, then joins them with
 * LINQ to Objects. The joined positions are split into main, minor and NSPCCS lists, and main
 * positions without live inspection records are dropped. Each folder sync row becomes a
 * MediaFolderSyncBO. Position (FOTPO) folders take their position's name and computed order, other
 * folders are appended after them, and a last pass applies custom names and cancelled or deleted
 * prefixes.
 */
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Resource;
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using SQLite;

namespace Sitemaster.DataBase
{
    public partial class MediaDL : DBHelper
    {
        /// <summary>
        /// This method helps to set Media Folder Data from DataBase on CoatingMedia Screen
        /// </summary>
        /// <param name="projectId">this is selected projectId</param>
        /// <returns>list of media folder</returns>
        public List<MediaFolderSyncBO> FetchFolderData(long projectId)
        {
            try
            {
                // Filled only by the loop over taskTypeAdHoc further down; the position lists only
                // rename and reorder entries taken from it.
                List<MediaFolderSyncBO> _lstMediaFolders = new List<MediaFolderSyncBO>();

                //Capturing positionIDs for the latest siteSpec generation
                var _lstSitePosition = _connection.Table<SM_SS_SystemPositions>().Where(x => x.ProjectId == projectId && ((x.NonSpecAfpPosition == true && x.IsDeleted == false) || (x.MainCoatingSystemId != null || x.MinorCoatingSystemId != null) || (x.NonSpecCcsPosition == 1 && x.IsDeleted == false)))
                        .ToList();

                // These SiteSpecIds limit the next query to the site specs the selected positions
                // point to. The later inner join on ss drops any position whose SiteSpecId has no
                // row there.
                List<long> _lstSitePositionIds = _lstSitePosition.Select(a => a.SiteSpecId).ToList();

                // Each matching spec supplies the SiteSpecMainId that the positions later carry as
                // a sort key.
                var _lstlatestSiteSpecs = _connection.Table<SM_SS_SiteSpec>().Where(x => _lstSitePositionIds.Contains(x.Id)).ToList();

                // The position query below joins on these mapped business objects, not on the raw
                // table rows.
                var sitePosition = Mapper.Map<List<SystemPositionsBO>>(_lstSitePosition);

                //Now Get Folder For FolderSync.
                var folders = _connection.Table<SM_ML_FolderSync>().Where(a => (a.ProjectId == projectId || a.ProjectId == null)
                              && a.MNRDoNotRetain == false).Distinct().ToList();

                // These tables are read in full. The large query below then joins them in memory
                // rather than in SQLite.
                var refrenceCodes = _connection.Table<SM_SYS_ReferenceCodes>().Where(a => a.IsDeleted == false).ToList();
                var tankData = _connection.Table<SM_TankData_LLV>().Where(a => a.IsDeletedStatus == false).ToList();
                var freeTextReferen = _connection.Table<SM_SYS_FreeTextCntrl>().Where(a => a.IsDeleted == false).ToList();
                var taskTypeWorkSteps = _connection.Table<SM_IR_TaskTypeCodes>().ToList();
                var taskTypeCoatsMinor = _connection.Table<SM_IR_TaskTypeCodes_MinorSystems>().ToList();

                var folderTypeCode = _connection.Table<SM_SYS_ReferenceCodes>().Where(a => a.IsDeleted == false && a.ReferenceCode == "FOTPO").FirstOrDefault();
                var mainCoats = _connection.Table<SM_SS_MainCoatingSystems>().ToList();
                var minorCoats = _connection.Table<SM_SS_MinorSystems>().ToList();
                var tankMap = _connection.Table<SM_IR_TankMapHLV>().ToList();
                long folderTypeCodeId = 0;

                //Fetch Only latest Site Spec MainId
                var siteSpec = HLVLLVDL.GetLatesttSiteSpecs(projectId);

                //Filter Only applicable mainCoats & minorCoats
                mainCoats = mainCoats.Where(a => siteSpec.Contains(a.SiteSpecId)).ToList();
                // Coating systems from older site specs are removed here, so the left joins below
                // find no match for them. For example, a position whose MainCoatingSystemId points
                // to an old spec, and which has no current minor system, gets SystemNo 0.
                minorCoats = minorCoats.Where(a => siteSpec.Contains(a.SiteSpecId)).ToList();

                if (folderTypeCode != null)
                {
                    folderTypeCodeId = folderTypeCode.ReferenceCodeId;
                }

                //Fetch Data for Menu Positions
                List<MediaPositionBO> englMainPositions = (from sp in sitePosition
                                                           join fs in folders on sp.IrSysPosId equals fs.IRSysPosId
                                                           join sRef in refrenceCodes on sp.PositionalGroup equals sRef.ReferenceCodeId
                                                           join ss in _lstlatestSiteSpecs on sp.SiteSpecId equals ss.Id
                                                           join _tankData in tankData on sp.No equals _tankData.No into tank
                                                           from _tankData in tank.DefaultIfEmpty()
                                                           join _ssMain in mainCoats on sp.MainCoatingSystemId equals _ssMain.Id into main
                                                           from _ssMain in main.DefaultIfEmpty()
                                                           join _ssMinor in minorCoats on sp.MinorCoatingSystemId equals _ssMinor.Id into minor // do a left join to get other properties of marks
                                                           from _ssMinor in minor.DefaultIfEmpty()
                                                           join _tankMap in tankMap on sp.No equals _tankMap.TankId into tankmap
                                                           from _tankMap in tankmap.DefaultIfEmpty()
                                                           select new
                                                           {
                                                               // The joins to folders, refrenceCodes and the site
                                                               // specs are inner joins, so a position missing any
                                                               // of them is dropped. Tank, coating and tank map
                                                               // joins are left joins that yield null. A left join
                                                               // with several matches, such as two tank rows
                                                               // sharing No, repeats the position. For
                                                               // PositionName, "P1" with tank "T2" becomes "P1 T2".
                                                               // SystemNo prefers the main system over the minor
                                                               // one. isOtherPos is 0 only when both sub-position
                                                               // fields are null.
                                                               tankMap = _tankMap,
                                                               ssMain = _ssMain,
                                                               ssMinor = _ssMinor,
                                                               tankData = _tankData,
                                                               sRef = sRef,
                                                               ss = ss,
                                                               sp = sp,
                                                               fs = fs
                                                           }).Where(a => a.sp.NonSpecCcsPosition != 1).Select(x => new MediaPositionBO
                                                           {
                                                               FolderId = x.fs.FolderId,
                                                               PositionName = string.Format("{0} {1}", x.sp.FolderPositionName, x.tankData != null ? x.tankData.TankName : string.Empty),
                                                               IsCancelled = x.sp.IsCancelled ?? false,
                                                               IsDeleted = x.sp.IsDeleted,
                                                               IrSysPosId = x.sp.IrSysPosId,
                                                               MainOrMinor = x.fs.MainOrMinor ?? false,
                                                               ReferenceSortOrder = x.sRef.ReferenceSortOrder,
                                                               SubPosition1 = x.sp.SubPosition1,
                                                               SubPosition1FreeText = x.sp.SubPosition1Freetext,
                                                               SystemNo = x.ssMain != null ? (int)x.ssMain.SystemNo : (x.ssMinor != null ? (int)x.ssMinor.SystemNo : 0),
                                                               CellId = (x.tankMap != null ? x.tankMap.CellId : 0),
                                                               NonSpecCCS = x.sp.NonSpecCcsPosition > 0,
                                                               SiteSpecMainId = x.ss.SiteSpecMainId,
                                                               isOtherPos = (x.sp.SubPosition1 == null && x.sp.SubPosition1Freetext == null) ? 0 : 1,
                                                               isSubPosition1Freetext = x.sp.SubPosition1Freetext != null
                                                           }).ToList();

                // Keeps positions that have a SubPosition1 or a non-zero free text sub-position.
                // SubSort comes from the matching reference code's sort order, else from the free
                // text control's, else 0. SubPosition1FreeText is not copied into these new
                // objects.
                var freeTextPositions = (from _mPos in englMainPositions
                                         join _mrefren in refrenceCodes on _mPos.SubPosition1 equals _mrefren.ReferenceCodeId into mrefren
                                         from _mrefren in mrefren.DefaultIfEmpty()
                                         join freetextreferen in freeTextReferen on _mPos.SubPosition1FreeText equals freetextreferen.ReferenceCodeId into _freetextreferen
                                         from freetextreferen in _freetextreferen.DefaultIfEmpty()
                                         where ((_mPos.SubPosition1 != null || (_mPos.SubPosition1FreeText != null && _mPos.SubPosition1FreeText != 0)))
                                         orderby _mPos.ReferenceSortOrder, _mPos.SystemNo, _mPos.PositionName
                                         select new MediaPositionBO
                                         {
                                             FolderId = _mPos.FolderId,
                                             PositionName = _mPos.PositionName,
                                             IsCancelled = _mPos.IsCancelled,
                                             IsDeleted = _mPos.IsDeleted,
                                             IrSysPosId = _mPos.IrSysPosId,
                                             MainOrMinor = _mPos.MainOrMinor,
                                             ReferenceSortOrder = _mPos.ReferenceSortOrder,
                                             SubPosition1 = _mPos.SubPosition1,
                                             SubSort = _mrefren != null ? _mrefren.ReferenceSortOrder : (freetextreferen != null ? freetextreferen.ReferenceSortOrder : 0),
                                             SystemNo = _mPos.SystemNo,
                                             CellId = _mPos.CellId,
                                             NonSpecCCS = _mPos.NonSpecCCS,
                                             SiteSpecMainId = _mPos.SiteSpecMainId,
                                             isOtherPos = _mPos.isOtherPos,
                                             isSubPosition1Freetext = _mPos.isSubPosition1Freetext
                                         }).ToList();

                // Positions with no sub-position of either kind, where a value of 0 counts the
                // same as null.
                var listMainPositions = englMainPositions.Where(x => (x.SubPosition1 == 0 || x.SubPosition1 == null) && (x.SubPosition1FreeText == 0 || x.SubPosition1FreeText == null)).ToList();

                if (freeTextPositions != null && freeTextPositions.Count() > 0)
                {
                    // Union relies on MediaPositionBO's equality to drop duplicates. The free text
                    // entries are new objects built above.
                    listMainPositions = listMainPositions.Union(freeTextPositions).ToList();
                }                

                //Capture NSPCCS Position to send them to sub folder, and remove prior to building NSPCCS folders
                var mainPositions = listMainPositions.OrderBy(x => x.SubSort).OrderBy(x => x.PositionName).OrderBy(x => x.CellId).OrderBy(x => x.SystemNo).OrderBy(x => x.IsDeleted).OrderBy(x => x.isOtherPos).OrderBy(x => x.isSubPosition1Freetext).OrderBy(x => x.SiteSpecMainId).OrderBy(x => x.ReferenceSortOrder).Where(x => x.MainOrMinor == true && x.NonSpecCCS == false).ToList();
                // As with mainPositions above, each OrderBy re-sorts the whole list stably, so the
                // last key, ReferenceSortOrder, is primary and each earlier key only breaks
                // remaining ties. This list omits the PositionName and IsDeleted keys. It takes
                // every NonSpecCCS position, main or minor.
                var listNSPCCS = listMainPositions.OrderBy(x => x.SubSort).OrderBy(x => x.CellId).OrderBy(x => x.SystemNo).OrderBy(x => x.isOtherPos).OrderBy(x => x.isSubPosition1Freetext).OrderBy(x => x.SiteSpecMainId).OrderBy(x => x.ReferenceSortOrder).Where(x => x.NonSpecCCS == true).ToList();
                // Same reverse-chain rule as mainPositions, but IsDeleted ranks above isOtherPos
                // here, the opposite of mainPositions. Minor positions are taken whatever their
                // NonSpecCCS value.
                var minorPositions = listMainPositions.OrderBy(x => x.SubSort).OrderBy(x => x.PositionName).OrderBy(x => x.CellId).OrderBy(x => x.SystemNo).OrderBy(x => x.isOtherPos).OrderBy(x => x.IsDeleted).OrderBy(x => x.isSubPosition1Freetext).OrderBy(x => x.SiteSpecMainId).OrderBy(x => x.ReferenceSortOrder).Where(x => x.MainOrMinor == false).ToList();

                if (mainPositions.Any())
                {
                    // Loop over a copy, because removing from mainPositions while enumerating it
                    // directly would throw InvalidOperationException. Every entry already has
                    // NonSpecCCS false, so the Where filters nothing.
                    foreach (var position in mainPositions.Where(x => x.NonSpecCCS == false).ToList())
                    {
                        // One query per main position counts its inspection records for this
                        // project that are not deleted and whose NonSpecCCSFlag is null or false.
                        var positionNSPCCS = _connection.Table<SM_IR_InspectionRecords>().Where(x => x.ProjectId == projectId && x.SSISystemPositionId == position.IrSysPosId && x.IsDeleted == false
                                            && (x.NonSpecCCSFlag == null || x.NonSpecCCSFlag == false)).ToList();
                        if (positionNSPCCS.Count() == 0)
                        {
                            // A main position with no such record is removed from the screen's
                            // main list.
                            mainPositions.Remove(position);
                        }
                        else
                        {
                            // A main position that has records stays, and the first NSPCCS entry
                            // with the same IrSysPosId is removed so the position is not listed
                            // twice. Next, survivors and leftover NSPCCS entries are merged and
                            // unioned with minorPositions. ReferenceSortOrder is the primary key
                            // there and main comes first within ties. The list is reduced by
                            // Distinct on FolderId, PositionName, IsCancelled and IrSysPosId, and
                            // the Select index numbers the result from 1 in that order.
                            listNSPCCS.Remove(listNSPCCS.FirstOrDefault(x => x.IrSysPosId == position.IrSysPosId));
                        }
                    }
                }

                //Add NSPCCS safely to main list
                listMainPositions = mainPositions.Union(listNSPCCS).OrderBy(x => x.NonSpecCCS).OrderBy(x => x.SiteSpecMainId).OrderBy(x => x.ReferenceSortOrder).ToList();

                //Add folderId and positionName in Union List
                var PosFolders = listMainPositions.Union(minorPositions).OrderByDescending(x => x.MainOrMinor).OrderBy(x => x.ReferenceSortOrder).Select(m => new { m.FolderId, m.PositionName, m.IsCancelled, m.IrSysPosId}).Distinct().Select((a, index) =>
                new
                {
                    a.FolderId,
                    a.PositionName,
                    a.IsCancelled,
                    a.IrSysPosId,
                    Id = index + 1
                })
                .ToList();

                //Additional Taskcodes (ones without main & minor coatings eg. FT84...etc.)
                var taskTypeAdHoc = (from ir in folders
                                     join _ref in refrenceCodes on ir.FolderNameRefCodeId equals _ref.ReferenceCodeId into refr
                                     from _ref in refr.DefaultIfEmpty()
                                     join _ttWorkStepNames in taskTypeWorkSteps on ir.FolderNameRefCodeId equals _ttWorkStepNames.ReferenceCodeId into ttWorkStepNames
                                     from _ttWorkStepNames in ttWorkStepNames.DefaultIfEmpty()
                                     join FolderReference in refrenceCodes on ir.FolderTypeCodeId equals FolderReference.ReferenceCodeId into folderreference
                                     from refr2 in folderreference.DefaultIfEmpty()
                                     join FolderNamesttCodes in taskTypeWorkSteps on ir.FolderNameRefCodeId equals FolderNamesttCodes.ReferenceCodeId into ttCodes
                                     from tTC in ttCodes.DefaultIfEmpty()
                                     join tTCMinor in taskTypeCoatsMinor on ir.FolderNameRefCodeId equals tTCMinor.ReferenceCodeId into taskTypeCoats_MinorSystems
                                     from tTCMinor in taskTypeCoats_MinorSystems.DefaultIfEmpty()
                                     select new
                                     {
                                         // Every folder row is kept through the left joins, and
                                         // several matches in one table repeat the row. Missing
                                         // matches give empty names and zero for TaskSequence and
                                         // ReferenceSortPosGrp.
                                         id = ir.FolderId,
                                         IRSysPosId = ir.IRSysPosId,
                                         PositionalgroupId = ir.PositionalgroupId,
                                         TaskTypeCodesId = ir.TaskTypeCodesId,
                                         ParentId = ir.ParentId,
                                         MainOrMinor = ir.MainOrMinor,
                                         IsDeleted = ir.IsDeleted,
                                         TaskTypeName = (_ttWorkStepNames != null ? _ttWorkStepNames.TaskTypeName : string.Empty),
                                         TaskSequence = (_ttWorkStepNames != null ? _ttWorkStepNames.TaskSequence : 0),
                                         RefrValue = ((_ref != null ? _ref.Value : string.Empty)),
                                         MinorTaskName = tTCMinor != null ? tTCMinor.TaskTypeName : string.Empty,
                                         FolderTypeCode = ((refr2 != null) ? refr2.ReferenceCode : string.Empty),
                                         ProjectId = ir.ProjectId,
                                         CustomFolderName = ir.CustomFolderName,
                                         ReferenceSortPosGrp = _ref != null ? (int)_ref.ReferenceSortOrder : 0
                                     }).ToList();

                // Turns each joined folder row into the screen's folder object. The name depends
                // on MainOrMinor == true. A main FOTWS folder uses the work step task name, and
                // any other main folder uses the reference value. A folder whose MainOrMinor is
                // false or null uses the minor task name.
                foreach (var ir in taskTypeAdHoc)
                {
                    MediaFolderSyncBO mediaFolderSyncBO = new MediaFolderSyncBO()
                    {
                        id = ir.id,
                        IRSysPosId = ir.IRSysPosId,
                        PositionalgroupId = ir.PositionalgroupId,
                        TaskTypeCodesId = ir.TaskTypeCodesId,
                        TaskSequence = ir.TaskSequence,
                        ParentId = ir.ParentId,
                        MainOrMinor = ir.MainOrMinor,
                        name = ((ir.MainOrMinor == true) ? ((ir.FolderTypeCode == "FOTWS") ? ir.TaskTypeName : ir.RefrValue) : ir.MinorTaskName),
                        FolderTypeCode = ir.FolderTypeCode,
                        ProjectId = ir.ProjectId,
                        CustomFolderName = ir.CustomFolderName,
                        IsDeleted = ir.IsDeleted,
                        RefrenceSortOrderPosGrp = ir.ReferenceSortPosGrp,
                    };
                    // Position folders are renamed from PosFolders in the merge below.
                    _lstMediaFolders.Add(mediaFolderSyncBO);
                }

                //Merge List To Get Folders with Positions
                var postionsData = ((from a in _lstMediaFolders
                                     join b in PosFolders on a.id equals b.FolderId
                                     where a.FolderTypeCode == "FOTPO"
                                     select new MediaFolderSyncBO
                                     {
                                         // Only FOTPO folders with a matching PosFolders entry
                                         // survive. An FOTPO folder without a position is dropped
                                         // here and is not re-added below. A null MainOrMinor
                                         // counts as minor, as in the position list above.
                                         // For example,
                                         // minor position "P1 " becomes "SecSys_P1 ". The final
                                         // OrderByDescending puts main folders first, with ties
                                         // keeping the 1-based SortOrderPositions order.
                                         id = a.id,
                                         IRSysPosId = a.IRSysPosId,
                                         PositionalgroupId = a.PositionalgroupId,
                                         TaskTypeCodesId = a.TaskTypeCodesId,
                                         TaskSequence = a.TaskSequence,
                                         ParentId = a.ParentId,
                                         name = a.FolderTypeCode == "FOTPO" ? (((a.MainOrMinor ?? false) == false) ? "SecSys_" : "") + b.PositionName : a.name,
                                         FolderTypeCode = a.FolderTypeCode,
                                         ProjectId = a.ProjectId,
                                         IsDeleted = a.IsDeleted,
                                         IsCancelled = b.IsCancelled,
                                         MainOrMinor = a.MainOrMinor,
                                         SortOrderPositions = b.Id,
                                         RefrenceSortOrderPosGrp = a.RefrenceSortOrderPosGrp,
                                     }).OrderBy(x => x.SortOrderPositions).OrderByDescending(x => x.MainOrMinor)).ToList();

                // Non-position folders are appended after the ordered position folders, in the
                // order taskTypeAdHoc produced them, without further sorting.
                postionsData.AddRange(((from a in _lstMediaFolders
                                        where a.FolderTypeCode != "FOTPO"
                                        select a)).ToList());

                // The order of these steps sets the final text. A custom name replaces the name
                // first, then the cancelled prefix is added, and the deleted prefix goes
                // outermost. A folder both cancelled and deleted reads StrDeleted + StrCancelled +
                // name. Only FOTPO entries get IsCancelled set, taken from their position.
                foreach (MediaFolderSyncBO folder in postionsData)
                {
                    // FOTCF folders show CustomFolderName in place of any name built above.
                    folder.name = folder.FolderTypeCode == "FOTCF" ? folder.CustomFolderName : folder.name;
                    folder.name = folder.IsCancelled == true ? AppResources.StrCancelled + folder.name : folder.name;
                    folder.name = folder.IsDeleted == true ? AppResources.StrDeleted + folder.name : folder.name;
                }

                // Distinct relies on MediaFolderSyncBO's equality.
                return postionsData.Distinct().ToList();

            }
            catch(Exception ex)
            {
                // Any exception in the queries or joins is logged and swallowed.
                TraceErrorLog(ex);
            }
            // Reached only after an exception, so callers get null rather than an empty list and
            // must check for it.
            return null;
        }
    }
}
