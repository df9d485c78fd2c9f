/*
 * Reads site positions through DynamicConnection and returns them as MediaPositionBO lists, plus
 * folder-name and sub-position lookups. Each position method builds the same two-stage query. The
 * first stage joins a position to its folder, its name reference code and usually its site spec,
 * and adds optional tank data, coating system and tank map rows. The second stage attaches the
 * sort order of the position's sub-position. The methods differ only in which rows their where
 * clauses keep. No state is held between calls, and each query runs only when ToList enumerates
 * it.
 */
using Sitemaster.Models.BusinessModel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Sitemaster.DataBase
{
    public partial class MediaDL : DBHelper
    {
        /// <summary>
        /// Gets the media positions.
        /// </summary>
        /// <returns>List of MediaPositionBO</returns>
        public List<MediaPositionBO> GetMediaPositions()
        {
            // Stage one. The join clauses are inner joins: a position with no FolderSync row, no
            // reference code for FolderPositionNameRefCodeId, or a folder with no SiteSpec row is
            // dropped. Each "from ... Where(...).DefaultIfEmpty()" is a left join that yields null
            // when nothing matches. It yields one row per match, so two tank-data rows for one
            // position produce two output rows. Coating systems are looked up only when tank data
            // was found, and minor systems only when a coating system was found. This query is
            // deferred and runs inside the ToList below.
            var mediaPositions = from sp in DynamicConnection.Table<Models.SM_SA_SitePosition>()
                                 join fs in DynamicConnection.Table<Models.SM_ML_FolderSync>() on sp.FolderId equals fs.FolderId
                                 join sRef in DynamicConnection.Table<Models.SM_SYS_ReferenceCodes>() on sp.FolderPositionNameRefCodeId equals sRef.ReferenceCodeId
                                 join ss in DynamicConnection.Table<Models.SM_SS_SiteSpec>() on fs.SiteSpecMainId equals ss.SiteSpecMainId

                                 from tld in DynamicConnection.Table<Models.SM_TankData_LLV>().Where(x => sp.FolderPositionName == x.TankName && sp.IrSysPosId == x.IrSysPosId).DefaultIfEmpty()
                                 from mCat in DynamicConnection.Table<Models.SM_SS_MainCoatingSystems>().Where(x => tld != null && x.CoatingNoId == tld.CoatingNoId && x.SiteSpecMainId == ss.SiteSpecMainId).DefaultIfEmpty()
                                 from mOther in DynamicConnection.Table<Models.SM_SS_MinorSystems>().Where(x => mCat != null && x.SystemNoId == mCat.SystemNoId && x.SiteSpecMainId == ss.SiteSpecMainId).DefaultIfEmpty()
                                 from tankMap in DynamicConnection.Table<Models.SM_IR_TankMapHLV>().Where(x => x.SiteId == ss.SiteId && x.IrSysPosId == sp.IrSysPosId && x.TankName == sp.FolderPositionName).DefaultIfEmpty()

                                 select new MediaPositionBO
                                 {
                                     // PositionName is the position name, a space, then the tank
                                     // name or an empty string. For example, position "P1" with no
                                     // tank-data match becomes "P1 " with a trailing space. The
                                     // nullable IsCancelled and MainOrMinor become false when
                                     // null. NonSpecCCS is true only for a value above zero, so
                                     // null, 0 and -1 all give false. isOtherPos is 1 when either
                                     // sub-position column is set. SystemNo and CellId become 0
                                     // when their lookup row is missing.
                                     FolderId = fs.FolderId,
                                     PositionName = $"{sp.FolderPositionName} {(tld != null ? tld.TankName : string.Empty)}",
                                     IsCancelled = sp.IsCancelled ?? false,
                                     IsDeleted = sp.IsDeleted,
                                     IrSysPosId = sp.IrSysPosId,
                                     MainOrMinor = fs.MainOrMinor ?? false,
                                     ReferenceSortOrder = sRef.ReferenceSortOrder,
                                     SubPosition1 = sp.SubPosition1,
                                     SubPosition1FreeText = sp.SubPosition1Freetext,
                                     SystemNo = (mCat != null ? mCat.SystemNo : mOther != null ? mOther.SystemNo : 0),
                                     CellId = tankMap != null ? tankMap.CellId : 0,
                                     NonSpecCCS = sp.NonSpecCcsPosition == null || sp.NonSpecCcsPosition <= 0 ? false : true,
                                     SiteSpecMainId = ss.SiteSpecMainId,
                                     isOtherPos = sp.SubPosition1 != null || sp.SubPosition1Freetext != null ? 1 : 0,
                                     isSubPosition1Freetext = sp.SubPosition1Freetext == null ? false : true
                                 }
                // The semicolon ends only the query definition, and no database work has happened
                // yet.
                ;
            // Stage two left-joins the sub-position id to ReferenceCodes and the free-text id to
            // FreeTextCntrl, so rows are never removed here. A duplicate code id on either table
            // would repeat the row. No orderby is applied, so list order follows the data source,
            // and ReferenceSortOrder and SubSort are only carried as fields.
            List<MediaPositionBO> ml = (from mr in mediaPositions
                                        join mrefren in DynamicConnection.Table<Models.SM_SYS_ReferenceCodes>() on mr.SubPosition1 equals mrefren.ReferenceCodeId into ds
                                        from _mrefren in ds.DefaultIfEmpty()
                                        join freetext in DynamicConnection.Table<Models.SM_SYS_FreeTextCntrl>() on mr.SubPosition1FreeText equals freetext.ReferenceCodeId into fs
                                        from freetextreferen in fs.DefaultIfEmpty()
                                        select new MediaPositionBO
                                        {
                                            // SubSort takes the reference code's sort order first,
                                            // then the free-text row's, then 0. For example, a
                                            // position with SubPosition1 null whose free-text row
                                            // has sort order 3 gets 3, and one with neither match
                                            // gets 0. SubPosition1FreeText is not assigned in this
                                            // projection, so only isSubPosition1Freetext and
                                            // SubSort reflect the free-text id in the returned
                                            // objects.
                                            FolderId = mr.FolderId,
                                            PositionName = mr.PositionName,
                                            IsCancelled = mr.IsCancelled,
                                            IsDeleted = mr.IsDeleted,
                                            IrSysPosId = mr.IrSysPosId,
                                            MainOrMinor = mr.MainOrMinor,
                                            ReferenceSortOrder = mr.ReferenceSortOrder,
                                            SubPosition1 = mr.SubPosition1,
                                            SubSort = _mrefren == null ? (freetextreferen == null ? 0 : freetextreferen.ReferenceSortOrder) : _mrefren.ReferenceSortOrder,
                                            SystemNo = mr.SystemNo,
                                            CellId = mr.CellId,
                                            NonSpecCCS = mr.NonSpecCCS,
                                            SiteSpecMainId = mr.SiteSpecMainId,
                                            isOtherPos = mr.isOtherPos,
                                            isSubPosition1Freetext = mr.isSubPosition1Freetext,

                                        }
                ).ToList();
            // Returns every joined position with no status filter, so deleted and cancelled rows
            // are included with their flags set.
            return ml;
        }

        /// <summary>
        /// Gets the media positions of one folder.
        /// </summary>
        /// <param name="siteSpecMainId">SiteSpecMainId</param>
        /// <param name="folderID">FolderId</param>
        /// <returns>List of MediaPositionBO</returns>
        public List<MediaPositionBO> GetUniqueMediaPositions(long siteSpecMainId, long folderID)
        {
            // Builds a subquery of folder ids, never enumerated on its own, that can only contain
            // folderID. It is non-empty only if that folder has at least one position that is not
            // deleted, has IsCancelled exactly false (a null IsCancelled does not match) and
            // belongs to siteSpecMainId.
            var uniqueMediaPositions = from mp in DynamicConnection.Table<Models.SM_SA_SitePosition>()
                                       where mp.IsDeleted == false && mp.IsCancelled == false
                                       where mp.SiteSpecMainId == siteSpecMainId
                                       where mp.FolderId == folderID

                                       select mp.FolderId;

            // Unlike the other methods, this one has no SiteSpec join. SiteSpecMainId and SiteId
            // come from the position row itself, so positions whose folder lacks a SiteSpec row
            // still appear. The Contains filter only decides whether the folder qualifies. Once it
            // does, every position of folderID is returned, including deleted, cancelled or
            // other-spec positions. If the folder does not qualify, the result is empty.
            var mediaPositions = from sp in DynamicConnection.Table<Models.SM_SA_SitePosition>()
                                 join fs in DynamicConnection.Table<Models.SM_ML_FolderSync>() on sp.FolderId equals fs.FolderId
                                 join sRef in DynamicConnection.Table<Models.SM_SYS_ReferenceCodes>() on sp.FolderPositionNameRefCodeId equals sRef.ReferenceCodeId

                                 from tld in DynamicConnection.Table<Models.SM_TankData_LLV>().Where(x => sp.FolderPositionName == x.TankName && sp.IrSysPosId == x.IrSysPosId).DefaultIfEmpty()
                                 from mCat in DynamicConnection.Table<Models.SM_SS_MainCoatingSystems>().Where(x => tld != null && x.CoatingNoId == tld.CoatingNoId && x.SiteSpecMainId == sp.SiteSpecMainId).DefaultIfEmpty()
                                 from mOther in DynamicConnection.Table<Models.SM_SS_MinorSystems>().Where(x => mCat != null && x.SystemNoId == mCat.SystemNoId && x.SiteSpecMainId == sp.SiteSpecMainId).DefaultIfEmpty()
                                 from tankMap in DynamicConnection.Table<Models.SM_IR_TankMapHLV>().Where(x => x.SiteId == sp.SiteId && x.IrSysPosId == sp.IrSysPosId && x.TankName == sp.FolderPositionName).DefaultIfEmpty()

                                 where uniqueMediaPositions.Contains(sp.FolderId)

                                 select new MediaPositionBO


                                 {
                                     // Same field rules as in GetMediaPositions. SiteSpecMainId
                                     // comes from the position, not from the folder's SiteSpec
                                     // row.
                                     FolderId = fs.FolderId,
                                     PositionName = $"{sp.FolderPositionName} {(tld != null ? tld.TankName : string.Empty)}",
                                     IsCancelled = sp.IsCancelled ?? false,
                                     IsDeleted = sp.IsDeleted,
                                     IrSysPosId = sp.IrSysPosId,
                                     MainOrMinor = fs.MainOrMinor ?? false,
                                     ReferenceSortOrder = sRef.ReferenceSortOrder,
                                     SubPosition1 = sp.SubPosition1,
                                     SubPosition1FreeText = sp.SubPosition1Freetext,
                                     SystemNo = (mCat != null ? mCat.SystemNo : mOther != null ? mOther.SystemNo : 0),
                                     CellId = tankMap != null ? tankMap.CellId : 0,
                                     NonSpecCCS = sp.NonSpecCcsPosition == null || sp.NonSpecCcsPosition <= 0 ? false : true,
                                     SiteSpecMainId = sp.SiteSpecMainId,
                                     isOtherPos = sp.SubPosition1 != null || sp.SubPosition1Freetext != null ? 1 : 0,
                                     isSubPosition1Freetext = sp.SubPosition1Freetext == null ? false : true
                                 };
            // Attaches SubSort exactly as in GetMediaPositions and keeps rows with no
            // sub-position. The enumeration here also evaluates the folder-id subquery.
            List<MediaPositionBO> ml = (from mr in mediaPositions
                                        join mrefren in DynamicConnection.Table<Models.SM_SYS_ReferenceCodes>() on mr.SubPosition1 equals mrefren.ReferenceCodeId into ds
                                        from _mrefren in ds.DefaultIfEmpty()
                                        join freetext in DynamicConnection.Table<Models.SM_SYS_FreeTextCntrl>() on mr.SubPosition1FreeText equals freetext.ReferenceCodeId into fs
                                        from freetextreferen in fs.DefaultIfEmpty()
                                        select new MediaPositionBO
                                        {
                                            // SubSort prefers the reference code's order, then the
                                            // free-text order, then 0. SubPosition1FreeText is
                                            // again left unassigned.
                                            FolderId = mr.FolderId,
                                            PositionName = mr.PositionName,
                                            IsCancelled = mr.IsCancelled,
                                            IsDeleted = mr.IsDeleted,
                                            IrSysPosId = mr.IrSysPosId,
                                            MainOrMinor = mr.MainOrMinor,
                                            ReferenceSortOrder = mr.ReferenceSortOrder,
                                            SubPosition1 = mr.SubPosition1,
                                            SubSort = _mrefren == null ? (freetextreferen == null ? 0 : freetextreferen.ReferenceSortOrder) : _mrefren.ReferenceSortOrder,
                                            SystemNo = mr.SystemNo,
                                            CellId = mr.CellId,
                                            NonSpecCCS = mr.NonSpecCCS,
                                            SiteSpecMainId = mr.SiteSpecMainId,
                                            isOtherPos = mr.isOtherPos,
                                            isSubPosition1Freetext = mr.isSubPosition1Freetext,
                                        }
                ).ToList();
            // The returned list holds positions of folderID only, or none at all.
            return ml;
        }

        /// <summary>
        /// Gets the media position selected.
        /// </summary>
        /// <returns></returns>
        public List<MediaPositionBO> GetMediaPositionSelected()
        {
            // Same joins as GetMediaPositions, but only positions whose folder has IsSelected
            // equal to 1 are kept. Any other IsSelected value, including 0, excludes the folder's
            // positions whatever their own status.
            var mediaPositionSelect = from sp in DynamicConnection.Table<Models.SM_SA_SitePosition>()
                                      join fs in DynamicConnection.Table<Models.SM_ML_FolderSync>() on sp.FolderId equals fs.FolderId
                                      join sRef in DynamicConnection.Table<Models.SM_SYS_ReferenceCodes>() on sp.FolderPositionNameRefCodeId equals sRef.ReferenceCodeId
                                      join ss in DynamicConnection.Table<Models.SM_SS_SiteSpec>() on fs.SiteSpecMainId equals ss.SiteSpecMainId

                                      from tld in DynamicConnection.Table<Models.SM_TankData_LLV>().Where(x => sp.FolderPositionName == x.TankName && sp.IrSysPosId == x.IrSysPosId).DefaultIfEmpty()
                                      from mCat in DynamicConnection.Table<Models.SM_SS_MainCoatingSystems>().Where(x => tld != null && x.CoatingNoId == tld.CoatingNoId && x.SiteSpecMainId == ss.SiteSpecMainId).DefaultIfEmpty()
                                      from mOther in DynamicConnection.Table<Models.SM_SS_MinorSystems>().Where(x => mCat != null && x.SystemNoId == mCat.SystemNoId && x.SiteSpecMainId == ss.SiteSpecMainId).DefaultIfEmpty()
                                      from tankMap in DynamicConnection.Table<Models.SM_IR_TankMapHLV>().Where(x => x.SiteId == ss.SiteId && x.IrSysPosId == sp.IrSysPosId && x.TankName == sp.FolderPositionName).DefaultIfEmpty()
                                      where fs.IsSelected == 1
                                      select new MediaPositionBO
                                      {
                                          // PositionName, NonSpecCCS, isOtherPos and the 0
                                          // fallbacks for SystemNo and CellId follow the same
                                          // rules as in GetMediaPositions.
                                          FolderId = fs.FolderId,
                                          PositionName = $"{sp.FolderPositionName} {(tld != null ? tld.TankName : string.Empty)}",
                                          IsCancelled = sp.IsCancelled ?? false,
                                          IsDeleted = sp.IsDeleted,
                                          IrSysPosId = sp.IrSysPosId,
                                          MainOrMinor = fs.MainOrMinor ?? false,
                                          ReferenceSortOrder = sRef.ReferenceSortOrder,
                                          SubPosition1 = sp.SubPosition1,
                                          SubPosition1FreeText = sp.SubPosition1Freetext,
                                          SystemNo = (mCat != null ? mCat.SystemNo : mOther != null ? mOther.SystemNo : 0),
                                          CellId = tankMap != null ? tankMap.CellId : 0,
                                          NonSpecCCS = sp.NonSpecCcsPosition == null || sp.NonSpecCcsPosition <= 0 ? false : true,
                                          SiteSpecMainId = ss.SiteSpecMainId,
                                          isOtherPos = sp.SubPosition1 != null || sp.SubPosition1Freetext != null ? 1 : 0,
                                          isSubPosition1Freetext = sp.SubPosition1Freetext == null ? false : true
                                      };
            // Attaches SubSort with no further filter, so selected positions without a
            // sub-position are returned with SubSort 0 and isOtherPos 0.
            List<MediaPositionBO> ml = (from mr in mediaPositionSelect
                                        join mrefren in DynamicConnection.Table<Models.SM_SYS_ReferenceCodes>() on mr.SubPosition1 equals mrefren.ReferenceCodeId into ds
                                        from _mrefren in ds.DefaultIfEmpty()
                                        join freetext in DynamicConnection.Table<Models.SM_SYS_FreeTextCntrl>() on mr.SubPosition1FreeText equals freetext.ReferenceCodeId into fs
                                        from freetextreferen in fs.DefaultIfEmpty()
                                        select new MediaPositionBO
                                        {
                                            // SubPosition1FreeText is not copied here either. Only
                                            // the flag and SubSort carry the free-text
                                            // information.
                                            FolderId = mr.FolderId,
                                            PositionName = mr.PositionName,
                                            IsCancelled = mr.IsCancelled,
                                            IsDeleted = mr.IsDeleted,
                                            IrSysPosId = mr.IrSysPosId,
                                            MainOrMinor = mr.MainOrMinor,
                                            ReferenceSortOrder = mr.ReferenceSortOrder,
                                            SubPosition1 = mr.SubPosition1,
                                            SubSort = _mrefren == null ? (freetextreferen == null ? 0 : freetextreferen.ReferenceSortOrder) : _mrefren.ReferenceSortOrder,
                                            SystemNo = mr.SystemNo,
                                            CellId = mr.CellId,
                                            NonSpecCCS = mr.NonSpecCCS,
                                            SiteSpecMainId = mr.SiteSpecMainId,
                                            isOtherPos = mr.isOtherPos,
                                            isSubPosition1Freetext = mr.isSubPosition1Freetext,
                                        }
                ).ToList();
            // The returned list may include deleted or cancelled positions, since only the
            // folder's selection flag is tested.
            return ml;
        }

        /// <summary>
        /// Gets the main media positions.
        /// </summary>
        /// <returns></returns>
        public List<MediaPositionBO> GetMainMediaPositions()
        {
            // Keeps non-deleted positions in folders marked main and not cancelled. Folders whose
            // MainOrMinor or IsCancelled is null fail these comparisons and are left out.
            // NonSpecCcsPosition must be null or exactly 0, so positive and negative values are
            // both excluded. As a result, every row here has NonSpecCCS false. The position's own
            // IsCancelled is not tested, only the folder's.
            var mediaPositions = from sp in DynamicConnection.Table<Models.SM_SA_SitePosition>()
                                 join fs in DynamicConnection.Table<Models.SM_ML_FolderSync>() on sp.FolderId equals fs.FolderId
                                 join sRef in DynamicConnection.Table<Models.SM_SYS_ReferenceCodes>() on sp.FolderPositionNameRefCodeId equals sRef.ReferenceCodeId
                                 join ss in DynamicConnection.Table<Models.SM_SS_SiteSpec>() on fs.SiteSpecMainId equals ss.SiteSpecMainId

                                 from tld in DynamicConnection.Table<Models.SM_TankData_LLV>().Where(x => sp.FolderPositionName == x.TankName && sp.IrSysPosId == x.IrSysPosId).DefaultIfEmpty()
                                 from mCat in DynamicConnection.Table<Models.SM_SS_MainCoatingSystems>().Where(x => tld != null && x.CoatingNoId == tld.CoatingNoId && x.SiteSpecMainId == ss.SiteSpecMainId).DefaultIfEmpty()
                                 from mOther in DynamicConnection.Table<Models.SM_SS_MinorSystems>().Where(x => mCat != null && x.SystemNoId == mCat.SystemNoId && x.SiteSpecMainId == ss.SiteSpecMainId).DefaultIfEmpty()
                                 from tankMap in DynamicConnection.Table<Models.SM_IR_TankMapHLV>().Where(x => x.SiteId == ss.SiteId && x.IrSysPosId == sp.IrSysPosId && x.TankName == sp.FolderPositionName).DefaultIfEmpty()

                                 where sp.IsDeleted == false && fs.MainOrMinor == true && fs.IsCancelled == false && (sp.NonSpecCcsPosition == null || sp.NonSpecCcsPosition == 0)

                                 select new MediaPositionBO
                                 {
                                     // Because of the filter above, MainOrMinor is always true and
                                     // NonSpecCCS always false in these rows.
                                     FolderId = fs.FolderId,
                                     PositionName = $"{sp.FolderPositionName} {(tld != null ? tld.TankName : string.Empty)}",
                                     IsCancelled = sp.IsCancelled ?? false,
                                     IsDeleted = sp.IsDeleted,
                                     IrSysPosId = sp.IrSysPosId,
                                     MainOrMinor = fs.MainOrMinor ?? false,
                                     ReferenceSortOrder = sRef.ReferenceSortOrder,
                                     SubPosition1 = sp.SubPosition1,
                                     SubPosition1FreeText = sp.SubPosition1Freetext,
                                     SystemNo = (mCat != null ? mCat.SystemNo : mOther != null ? mOther.SystemNo : 0),
                                     CellId = tankMap != null ? tankMap.CellId : 0,
                                     NonSpecCCS = sp.NonSpecCcsPosition == null || sp.NonSpecCcsPosition <= 0 ? false : true,
                                     SiteSpecMainId = ss.SiteSpecMainId,
                                     isOtherPos = sp.SubPosition1 != null || sp.SubPosition1Freetext != null ? 1 : 0,
                                     isSubPosition1Freetext = sp.SubPosition1Freetext == null ? false : true
                                 };
            // The extra where clause drops positions with neither SubPosition1 nor free text.
            // Every returned row therefore has isOtherPos 1, and SubSort falls back to 0 only when
            // the set id matches no code row.
            List<MediaPositionBO> ml = (from mr in mediaPositions
                                        join mrefren in DynamicConnection.Table<Models.SM_SYS_ReferenceCodes>() on mr.SubPosition1 equals mrefren.ReferenceCodeId into ds
                                        from _mrefren in ds.DefaultIfEmpty()
                                        join freetext in DynamicConnection.Table<Models.SM_SYS_FreeTextCntrl>() on mr.SubPosition1FreeText equals freetext.ReferenceCodeId into fs
                                        from freetextreferen in fs.DefaultIfEmpty()
                                        where mr.SubPosition1 != null || mr.SubPosition1FreeText != null
                                        select new MediaPositionBO
                                        {
                                            // SubSort resolves in the same order as in the other
                                            // methods: reference code, then free text, then 0.
                                            FolderId = mr.FolderId,
                                            PositionName = mr.PositionName,
                                            IsCancelled = mr.IsCancelled,
                                            IsDeleted = mr.IsDeleted,
                                            IrSysPosId = mr.IrSysPosId,
                                            MainOrMinor = mr.MainOrMinor,
                                            ReferenceSortOrder = mr.ReferenceSortOrder,
                                            SubPosition1 = mr.SubPosition1,
                                            SubSort = _mrefren == null ? (freetextreferen == null ? 0 : freetextreferen.ReferenceSortOrder) : _mrefren.ReferenceSortOrder,
                                            SystemNo = mr.SystemNo,
                                            CellId = mr.CellId,
                                            NonSpecCCS = mr.NonSpecCCS,
                                            SiteSpecMainId = mr.SiteSpecMainId,
                                            isOtherPos = mr.isOtherPos,
                                            isSubPosition1Freetext = mr.isSubPosition1Freetext,
                                        }
                ).ToList();
            // Returns main-folder positions that have a sub-position, in data-source order.
            return ml;
        }

        /// <summary>
        /// Gets the minors media positions.
        /// </summary>
        /// <returns></returns>
        public List<MediaPositionBO> GetMinorsMediaPositions()
        {
            // Mirrors GetMainMediaPositions with MainOrMinor == false. A folder whose MainOrMinor
            // is null is neither main nor minor, and it appears in neither method's result.
            var mediaPositions = from sp in DynamicConnection.Table<Models.SM_SA_SitePosition>()
                                 join fs in DynamicConnection.Table<Models.SM_ML_FolderSync>() on sp.FolderId equals fs.FolderId
                                 join sRef in DynamicConnection.Table<Models.SM_SYS_ReferenceCodes>() on sp.FolderPositionNameRefCodeId equals sRef.ReferenceCodeId
                                 join ss in DynamicConnection.Table<Models.SM_SS_SiteSpec>() on fs.SiteSpecMainId equals ss.SiteSpecMainId

                                 from tld in DynamicConnection.Table<Models.SM_TankData_LLV>().Where(x => sp.FolderPositionName == x.TankName && sp.IrSysPosId == x.IrSysPosId).DefaultIfEmpty()
                                 from mCat in DynamicConnection.Table<Models.SM_SS_MainCoatingSystems>().Where(x => tld != null && x.CoatingNoId == tld.CoatingNoId && x.SiteSpecMainId == ss.SiteSpecMainId).DefaultIfEmpty()
                                 from mOther in DynamicConnection.Table<Models.SM_SS_MinorSystems>().Where(x => mCat != null && x.SystemNoId == mCat.SystemNoId && x.SiteSpecMainId == ss.SiteSpecMainId).DefaultIfEmpty()
                                 from tankMap in DynamicConnection.Table<Models.SM_IR_TankMapHLV>().Where(x => x.SiteId == ss.SiteId && x.IrSysPosId == sp.IrSysPosId && x.TankName == sp.FolderPositionName).DefaultIfEmpty()

                                 where sp.IsDeleted == false && fs.MainOrMinor == false && fs.IsCancelled == false && (sp.NonSpecCcsPosition == null || sp.NonSpecCcsPosition == 0)

                                 select new MediaPositionBO
                                 {
                                     // After the filter, MainOrMinor is false and NonSpecCCS is
                                     // false for each row.
                                     FolderId = fs.FolderId,
                                     PositionName = $"{sp.FolderPositionName} {(tld != null ? tld.TankName : string.Empty)}",
                                     IsCancelled = sp.IsCancelled ?? false,
                                     IsDeleted = sp.IsDeleted,
                                     IrSysPosId = sp.IrSysPosId,
                                     MainOrMinor = fs.MainOrMinor ?? false,
                                     ReferenceSortOrder = sRef.ReferenceSortOrder,
                                     SubPosition1 = sp.SubPosition1,
                                     SubPosition1FreeText = sp.SubPosition1Freetext,
                                     SystemNo = (mCat != null ? mCat.SystemNo : mOther != null ? mOther.SystemNo : 0),
                                     CellId = tankMap != null ? tankMap.CellId : 0,
                                     NonSpecCCS = sp.NonSpecCcsPosition == null || sp.NonSpecCcsPosition <= 0 ? false : true,
                                     SiteSpecMainId = ss.SiteSpecMainId,
                                     isOtherPos = sp.SubPosition1 != null || sp.SubPosition1Freetext != null ? 1 : 0,
                                     isSubPosition1Freetext = sp.SubPosition1Freetext == null ? false : true
                                 };
            // As in GetMainMediaPositions, positions with neither sub-position column set are
            // dropped before projection.
            List<MediaPositionBO> ml = (from mr in mediaPositions
                                        join mrefren in DynamicConnection.Table<Models.SM_SYS_ReferenceCodes>() on mr.SubPosition1 equals mrefren.ReferenceCodeId into ds
                                        from _mrefren in ds.DefaultIfEmpty()
                                        join freetext in DynamicConnection.Table<Models.SM_SYS_FreeTextCntrl>() on mr.SubPosition1FreeText equals freetext.ReferenceCodeId into fs
                                        from freetextreferen in fs.DefaultIfEmpty()
                                        where mr.SubPosition1 != null || mr.SubPosition1FreeText != null
                                        select new MediaPositionBO
                                        {
                                            // SubSort takes the first available sort order, or 0
                                            // when neither lookup matched.
                                            FolderId = mr.FolderId,
                                            PositionName = mr.PositionName,
                                            IsCancelled = mr.IsCancelled,
                                            IsDeleted = mr.IsDeleted,
                                            IrSysPosId = mr.IrSysPosId,
                                            MainOrMinor = mr.MainOrMinor,
                                            ReferenceSortOrder = mr.ReferenceSortOrder,
                                            SubPosition1 = mr.SubPosition1,
                                            SubSort = _mrefren == null ? (freetextreferen == null ? 0 : freetextreferen.ReferenceSortOrder) : _mrefren.ReferenceSortOrder,
                                            SystemNo = mr.SystemNo,
                                            CellId = mr.CellId,
                                            NonSpecCCS = mr.NonSpecCCS,
                                            SiteSpecMainId = mr.SiteSpecMainId,
                                            isOtherPos = mr.isOtherPos,
                                            isSubPosition1Freetext = mr.isSubPosition1Freetext,
                                        }
                ).ToList();
            // Returns minor-folder positions that have a sub-position.
            return ml;
        }

        /// <summary>
        /// Gets the ccs positions.
        /// </summary>
        /// <returns></returns>
        public List<MediaPositionBO> GetCCSPositions()
        {
            // Keeps non-deleted positions with a non-null, non-zero NonSpecCcsPosition. Neither
            // the folder's main/minor flag nor either cancellation flag is tested. A value of -1
            // passes this filter but still yields NonSpecCCS false, because the projection
            // requires a value above zero.
            var mediaPositions = from sp in DynamicConnection.Table<Models.SM_SA_SitePosition>()
                                 join fs in DynamicConnection.Table<Models.SM_ML_FolderSync>() on sp.FolderId equals fs.FolderId
                                 join sRef in DynamicConnection.Table<Models.SM_SYS_ReferenceCodes>() on sp.FolderPositionNameRefCodeId equals sRef.ReferenceCodeId
                                 join ss in DynamicConnection.Table<Models.SM_SS_SiteSpec>() on fs.SiteSpecMainId equals ss.SiteSpecMainId

                                 from tld in DynamicConnection.Table<Models.SM_TankData_LLV>().Where(x => sp.FolderPositionName == x.TankName && sp.IrSysPosId == x.IrSysPosId).DefaultIfEmpty()
                                 from mCat in DynamicConnection.Table<Models.SM_SS_MainCoatingSystems>().Where(x => tld != null && x.CoatingNoId == tld.CoatingNoId && x.SiteSpecMainId == ss.SiteSpecMainId).DefaultIfEmpty()
                                 from mOther in DynamicConnection.Table<Models.SM_SS_MinorSystems>().Where(x => mCat != null && x.SystemNoId == mCat.SystemNoId && x.SiteSpecMainId == ss.SiteSpecMainId).DefaultIfEmpty()
                                 from tankMap in DynamicConnection.Table<Models.SM_IR_TankMapHLV>().Where(x => x.SiteId == ss.SiteId && x.IrSysPosId == sp.IrSysPosId && x.TankName == sp.FolderPositionName).DefaultIfEmpty()

                                 where sp.IsDeleted == false && (sp.NonSpecCcsPosition != null && sp.NonSpecCcsPosition != 0)

                                 select new MediaPositionBO
                                 {
                                     // NonSpecCCS is true for these rows only when
                                     // NonSpecCcsPosition is positive.
                                     FolderId = fs.FolderId,
                                     PositionName = $"{sp.FolderPositionName} {(tld != null ? tld.TankName : string.Empty)}",
                                     IsCancelled = sp.IsCancelled ?? false,
                                     IsDeleted = sp.IsDeleted,
                                     IrSysPosId = sp.IrSysPosId,
                                     MainOrMinor = fs.MainOrMinor ?? false,
                                     ReferenceSortOrder = sRef.ReferenceSortOrder,
                                     SubPosition1 = sp.SubPosition1,
                                     SubPosition1FreeText = sp.SubPosition1Freetext,
                                     SystemNo = (mCat != null ? mCat.SystemNo : mOther != null ? mOther.SystemNo : 0),
                                     CellId = tankMap != null ? tankMap.CellId : 0,
                                     NonSpecCCS = sp.NonSpecCcsPosition == null || sp.NonSpecCcsPosition <= 0 ? false : true,
                                     SiteSpecMainId = ss.SiteSpecMainId,
                                     isOtherPos = sp.SubPosition1 != null || sp.SubPosition1Freetext != null ? 1 : 0,
                                     isSubPosition1Freetext = sp.SubPosition1Freetext == null ? false : true
                                 };
            // Drops positions with no sub-position, the same as the main and minor lists.
            List<MediaPositionBO> ml = (from mr in mediaPositions
                                        join mrefren in DynamicConnection.Table<Models.SM_SYS_ReferenceCodes>() on mr.SubPosition1 equals mrefren.ReferenceCodeId into ds
                                        from _mrefren in ds.DefaultIfEmpty()
                                        join freetext in DynamicConnection.Table<Models.SM_SYS_FreeTextCntrl>() on mr.SubPosition1FreeText equals freetext.ReferenceCodeId into fs
                                        from freetextreferen in fs.DefaultIfEmpty()
                                        where mr.SubPosition1 != null || mr.SubPosition1FreeText != null
                                        select new MediaPositionBO
                                        {
                                            // SubSort uses the same fallback chain.
                                            // SubPosition1FreeText stays unassigned.
                                            FolderId = mr.FolderId,
                                            PositionName = mr.PositionName,
                                            IsCancelled = mr.IsCancelled,
                                            IsDeleted = mr.IsDeleted,
                                            IrSysPosId = mr.IrSysPosId,
                                            MainOrMinor = mr.MainOrMinor,
                                            ReferenceSortOrder = mr.ReferenceSortOrder,
                                            SubPosition1 = mr.SubPosition1,
                                            SubSort = _mrefren == null ? (freetextreferen == null ? 0 : freetextreferen.ReferenceSortOrder) : _mrefren.ReferenceSortOrder,
                                            SystemNo = mr.SystemNo,
                                            CellId = mr.CellId,
                                            NonSpecCCS = mr.NonSpecCCS,
                                            SiteSpecMainId = mr.SiteSpecMainId,
                                            isOtherPos = mr.isOtherPos,
                                            isSubPosition1Freetext = mr.isSubPosition1Freetext,
                                        }
                ).ToList();
            // Returns non-CCS-spec positions that carry a sub-position, including cancelled ones.
            return ml;
        }

        /// <summary>
        /// Get Non Spec CCS Positions
        /// </summary>
        /// <param name="siteSpecMainId">SiteSpecMainId</param>
        /// <param name="folderID">FolderID</param>
        /// <returns></returns>
        public List<NewNonSpecCCSBO> GetUniqueNonSpecCCSPositions(long siteSpecMainId, long folderID)
        {
            // Reads every FolderSync row, without using siteSpecMainId or folderID, and left-joins
            // three lookups. The first is the folder-name reference code, the second is a
            // task-type code on the same id, and the third is the folder-type reference code. Each
            // left join yields one row per match, so a folder matching two code rows appears twice
            // before the distinct step.
            var _nSpecCCSPOs = from mlFolder in DynamicConnection.Table<Models.SM_ML_FolderSync>()
                               join foldRefs in DynamicConnection.Table<Models.SM_SYS_ReferenceCodes>() on mlFolder.FolderNameRefCodeId equals foldRefs.ReferenceCodeId into forderRefGroup
                               from _folderReferenceCodes in forderRefGroup.DefaultIfEmpty()
                               join ttWorkStep in DynamicConnection.Table<Models.SM_IR_TaskTypeCodes>() on mlFolder.FolderNameRefCodeId equals ttWorkStep.ReferenceCodeId into ttWorkStepGroups
                               from ttWorkStepNames in ttWorkStepGroups.DefaultIfEmpty()
                               join foldRefe2 in DynamicConnection.Table<Models.SM_SYS_ReferenceCodes>() on mlFolder.FolderTypeCodeId equals foldRefe2.ReferenceCodeId into forderRefGroup2
                               from _folderReference in forderRefGroup2.DefaultIfEmpty()
                               select new NewNonSpecCCSBO
                               {
                                   // FolderName uses the reference code when it is non-empty,
                                   // otherwise the task-type code, otherwise null. For example, a
                                   // name code of "" with task type "X" gives "X". The id uses the
                                   // name reference code only when FolderTypeCodeId is null, and
                                   // the type reference code otherwise. Either falls back to 0
                                   // when its lookup row is missing.
                                   FolderName = _folderReferenceCodes == null ||
                                   string.IsNullOrEmpty(_folderReferenceCodes.ReferenceCode) ? (ttWorkStepNames == null ? null : ttWorkStepNames.TaskTypeCode)
                                                       : _folderReferenceCodes.ReferenceCode,
                                   SortOrder = _folderReferenceCodes == null ? 0 : _folderReferenceCodes.ReferenceSortOrder,
                                   FolderNameRefCodeId = mlFolder.FolderTypeCodeId == null ? (_folderReferenceCodes == null ? 0 : _folderReferenceCodes.ReferenceCodeId)
                                   : (_folderReference == null ? 0 : _folderReference.ReferenceCodeId)
                               };

            // DistinctBy keeps one entry per FolderName, and all null names count as a single key.
            // With no orderby, which folder's SortOrder and id survive for a shared name depends
            // on source order.
            return _nSpecCCSPOs.DistinctBy(x => x.FolderName).ToList();
        }

        /// <summary>
        /// Get SubPosition Values
        /// </summary>
        /// <param name="folderID">FolderId</param>
        /// <param name="irSysPosID">IrSysPosId</param>
        /// <returns>post</returns>
        public List<SubPosBO> GetSubPositions(long folderID, long irSysPosID)
        {
            // Returns one entry per position row in the folder at that IrSysPos, with no deleted
            // or cancelled filter. Both sub-position values are passed through as stored, nulls
            // included.
            var post = from subPos in DynamicConnection.Table<Models.SM_SA_SitePosition>()
                       where subPos.FolderId == folderID && subPos.IrSysPosId == irSysPosID
                       select new SubPosBO { SubPosition1Id = subPos.SubPosition1, SubPosition1FreeText = subPos.SubPosition1Freetext };

            // Enumerates the query now. If no row matches, the list is empty, not null.
            return post.ToList();
        }
    }
}
