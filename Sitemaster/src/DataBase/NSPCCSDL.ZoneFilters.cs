/*
 * Resolves tank and zone lists for the NSPCCS inspection screens by matching position-group and
 * position reference codes. Code names such as SPGCH or SPHOL are turned into reference code IDs
 * through GetReferenceCodeIDByCodeName, and those IDs decide which branch applies. GetTankList
 * admits only certain group/position pairs and hands them to GetTankForPositions. That method
 * reads tank rows for the project, filters them by position, keeps one row per tank number and
 * maps them to business objects through AutoMapper. The zone methods fetch project zones through
 * GetZoneNamesByProjectId and narrow them by group, position or tank. These methods keep no fields
 * of their own and share the DBHelper connection.
 */
using Sitemaster.Models;
using Sitemaster.Constants;
using AutoMapper;
using Sitemaster.Models.BusinessModel;
using System.Collections.Generic;
using System;
using System.Linq;

namespace Sitemaster.DataBase
{
    /// <summary>
    /// Database for master/NSPCCS inspection module
    /// </summary>
    public partial class NSPCCSDL : DBHelper
    {
        /// <summary>
        /// Gets the tank for positions.
        /// </summary>
        /// <returns>The tank for positions.</returns>
        /// <param name="_projectId">Project identifier.</param>
        /// <param name="_positonalGroupId">Positonal group identifier.</param>
        /// <param name="_positionId">Position identifier.</param>
        public List<TankMapHLVBO> GetTankForPositions(long _projectId, long _positonalGroupId, long _positionId)
        {
            // Code names are resolved to reference code IDs on every call. The IDs, not the codes,
            // are then compared with the arguments and with the stored PositionId and
            // PositionGroupId values.
            long positionIdForAnnular = GetReferenceCodeIDByCodeName("SPGCH");
            long positionIdForHull = GetReferenceCodeIDByCodeName("SPHOL");
            long positionIdForHullBL = GetReferenceCodeIDByCodeName("SPHBL");
            // Both start as the requested position. Only position2ndRing can be swapped below, so
            // positionAnnular keeps the caller's ID for the annular filter.
            long positionAnnular = _positionId;
            long position2ndRing = _positionId;
            long positionIdForDBM = GetReferenceCodeIDByCodeName("SPDBM");
            long positionIdForLSW = GetReferenceCodeIDByCodeName("SPLSW");
            long positionIdForSDW = GetReferenceCodeIDByCodeName("SPSDW");
            long positionIdForUSW = GetReferenceCodeIDByCodeName("SPUSW");

            // Reads the code name behind _positionId so the SPHBL case can be spotted. It is null
            // when no reference row has that ID, and then no swap happens.
            string positionCode = DBHelper._connection.Table<SM_SYS_ReferenceCodes>().
                Where(a => a.ReferenceCodeId == _positionId).ToList().Select(a => a.ReferenceCode).FirstOrDefault();
            // An SPHBL position is read from rows stored under SPHOL. For example, a request for
            // the SPHBL ID loads tank rows whose PositionId is the SPHOL ID.
            if (positionCode == "SPHBL")
            {
                position2ndRing = positionIdForHull;
            }

            // Every later filter works on this list. Results therefore only include rows of this
            // project and group, at position2ndRing, and not flagged by IsPMTMDeleted.
            List<SM_TankData_LLV> masterList = DBHelper._connection.Table<SM_TankData_LLV>().
                Where(x => x.ProjectId == _projectId && x.PositionId == position2ndRing &&
                x.PositionGroupId == _positonalGroupId &&
                x.IsPMTMDeleted == false).ToList();

            List<SM_IR_TankMapHLV> tankList = new List<SM_IR_TankMapHLV>();
            // SPGCH branch. masterList already holds only this group, so the group test inside
            // repeats the load filter.
            if (_positonalGroupId == positionIdForAnnular)
            {
                // Keeps rows at SPHOL, SPHBL or the requested position unless that position is one
                // of SPDBM, SPLSW, SPSDW or SPUSW. It then groups by tank number and keeps the
                // first row of each group. Worked example: rows with No 3, 3 and 5 give two
                // entries, and rows with a null No share TankId 0 and collapse into one.
                tankList = (from tank in masterList
                            where
                            tank.PositionGroupId == positionIdForAnnular
                            && (tank.PositionId == positionIdForHull || tank.PositionId == positionIdForHullBL || tank.PositionId == positionAnnular)
                            && tank.PositionId != positionIdForDBM && tank.PositionId != positionIdForLSW && tank.PositionId != positionIdForSDW
                            && tank.PositionId != positionIdForUSW
                            select new SM_IR_TankMapHLV
                            {
                                // This branch copies ProjectID but not Id, while the other branch
                                // copies Id but not ProjectID.
                                LLVId = tank.LLVImageId,
                                TankName = tank.TankName,
                                TankId = tank.No ?? 0,
                                PositionGroupId = tank.PositionGroupId,
                                PositionId = tank.PositionId,
                                ProjectID = tank.ProjectId
                            } into x
                            group x by x.TankId into grp
                            select grp.FirstOrDefault()).ToList();
            }
            else
            {
                // Drops rows at SPHOL and keeps a row at SPDBM, SPLSW, SPSDW or SPUSW only if it
                // is the requested position. Because masterList is already limited to
                // position2ndRing, a request for SPDBM keeps its own rows.
                tankList = (from tank in masterList.ToList()
                            where tank.PositionGroupId != positionIdForAnnular
                            && tank.PositionId != positionIdForHull
                            && (tank.PositionId == _positionId || (tank.PositionId != positionIdForDBM && tank.PositionId != positionIdForLSW && tank.PositionId != positionIdForSDW
                            && tank.PositionId != positionIdForUSW))
                            select new SM_IR_TankMapHLV
                            {
                                // Same grouping as the other branch: one row per TankId, and the
                                // first row wins.
                                Id = tank.Id,
                                LLVId = tank.LLVImageId,
                                TankName = tank.TankName,
                                TankId = tank.No ?? 0,
                                PositionGroupId = tank.PositionGroupId,
                                PositionId = tank.PositionId
                            } into x
                            group x by x.TankId into grp
                            select grp.FirstOrDefault()).ToList();
            }
            // AutoMapper converts the entity rows to TankMapHLVBO. The sort runs after mapping, so
            // entries come back in ascending TankId order.
            var mapHLVData = Mapper.Map<List<SM_IR_TankMapHLV>, List<TankMapHLVBO>>(tankList);
            return mapHLVData.OrderBy(x => x.TankId).ToList();
        }

        /// <summary>
        /// Gets the master details by field.
        /// </summary>
        /// <returns>The master details.</returns>
        /// <param name="parentId">Parent identifier.</param>
        /// <param name="filterBy">Filter by.</param>
        /// <param name="conditionField">Condition field.</param>
        public List<ReferenceCodesBO> GetMasterDetailsByField(long parentId, int filterBy, string conditionField)
        {
            // Loads the non-deleted children of parentId, sorted by ReferenceCategory then
            // ReferenceSortOrder. The filters below keep that order.
            List<SM_SYS_ReferenceCodes> alldata = DBHelper._connection.Table<SM_SYS_ReferenceCodes>().Where(e => e.IsDeleted == false
                                                                                    && e.ParentId == (long?)parentId).OrderBy(r => r.ReferenceCategory).ThenBy(s => s.ReferenceSortOrder).ToList();

            // Any filterBy other than Equal or NotEqual leaves the list unfiltered.
            switch (filterBy)
            {
                case (int)SortType.Equal:
                    // Only the stored code is trimmed, so conditionField must have no surrounding
                    // spaces to match. Trim also needs a non-null ReferenceCode.
                    alldata = alldata.Where(child => child.ReferenceCode.Trim() == conditionField).ToList();
                    break;
                case (int)SortType.NotEqual:
                    alldata = alldata.Where(child => child.ReferenceCode.Trim() != conditionField).ToList();
                    break;
            }
            return Mapper.Map<List<SM_SYS_ReferenceCodes>, List<ReferenceCodesBO>>(alldata);
        }

        /// <summary>
        /// Gets the MasterDetails for Other Position By ScopeId.
        /// </summary>
        /// <returns>The other position by scope id.</returns>
        /// <param name="parentId">Parent identifier.</param>
        public List<ReferenceCodesBO> GetOtherPositionByScopeId(long parentId)
        {
            // Returns the children of parentId whose trimmed code equals
            // NSPCCSConstants.SubPosition1, in the sort order of GetMasterDetailsByField.
            return GetMasterDetailsByField(parentId, (int)SortType.Equal, NSPCCSConstants.SubPosition1);
        }

        /// <summary>
        /// Show the list of filtered tanks according to the user selection.
        /// </summary>
        /// <param name="projectId">Get the projectID</param>
        /// <param name="positionGroupReferenceCodeId">Get the ReferenceCodeId of the Position Group</param>
        /// <param name="positionReferenceCodeId">Get the ReferenceCodeId of the Position</param>
        public List<TankMapHLVBO> GetTankList(long projectId, long positionGroupReferenceCodeId, long positionReferenceCodeId)
        {
            // Resolves the group and position IDs that decide which selections have a tank list.
            long positionalGroupIdForAnnular = GetReferenceCodeIDByCodeName("SPGCH");
            long positionIdForCHCanthook = GetReferenceCodeIDByCodeName("SPHOL");
            long positionIdForCHCanthookbulkhead = GetReferenceCodeIDByCodeName("SPHBL");
            long positionalGroupIdForShipBoundaryTank = GetReferenceCodeIDByCodeName("SPGBT");
            long positionIdForDB = GetReferenceCodeIDByCodeName("SPDBM");
            long positionIdForLSW = GetReferenceCodeIDByCodeName("SPLSW");
            long positionIdForSDW = GetReferenceCodeIDByCodeName("SPSDW");
            long positionIdForUSW = GetReferenceCodeIDByCodeName("SPUSW");
            long positionalGroupIdForOtherArea = GetReferenceCodeIDByCodeName("SPGCT");
            long positionIdForTank = GetReferenceCodeIDByCodeName("SPTAN");

            // Only three kinds of pair qualify: SPGCH with SPHOL or SPHBL, SPGBT with SPDBM,
            // SPLSW, SPSDW or SPUSW, or SPGCT with SPTAN.
            if ((positionGroupReferenceCodeId == positionalGroupIdForAnnular && (positionReferenceCodeId == positionIdForCHCanthook || positionReferenceCodeId == positionIdForCHCanthookbulkhead)) ||
                (positionGroupReferenceCodeId == positionalGroupIdForShipBoundaryTank && (positionReferenceCodeId == positionIdForDB || positionReferenceCodeId == positionIdForLSW || positionReferenceCodeId == positionIdForSDW || positionReferenceCodeId == positionIdForUSW)) ||
                (positionGroupReferenceCodeId == positionalGroupIdForOtherArea && positionReferenceCodeId == positionIdForTank))
            {
                // For qualifying pairs the arguments pass through unchanged, so the group ID
                // becomes the PositionGroupId filter in GetTankForPositions.
                return GetTankForPositions(projectId, positionGroupReferenceCodeId, positionReferenceCodeId);
            }
            else
            {
                // Other selections get null, not an empty list, so callers must check for null
                // before using the result.
                return null;
            }
        }

        /// <summary>
        /// Filters the zone by positional group.
        /// </summary>
        /// <returns>The zone by positional group.</returns>
        /// <param name="positionGroupReferenceCodeId">Position group reference code identifier.</param>
        /// <param name="positionalGroupId">Positional group identifier.</param>
        /// <param name="projectId">Project identifier.</param>
        public List<ZoneBO> FilterZoneByPositionalGroup(long positionGroupReferenceCodeId, long positionalGroupId, long projectId)
        {
            // Starts empty, so a group matching neither branch yields an empty list rather than
            // null.
            var zoneData = new List<ZoneBO>();
            long positionalGroupIdForAnnular = GetReferenceCodeIDByCodeName("SPGCH");
            long positionalGroupIdForShipBoundaryTank = GetReferenceCodeIDByCodeName("SPGBT");
            long positionGroupIdForOtherArea = GetReferenceCodeIDByCodeName("SPGCT");
            long positionalGroupIdForHull = GetReferenceCodeIDByCodeName("SPGHU");

            // positionGroupReferenceCodeId only selects the branch. positionalGroupId is what is
            // passed on as the zone filter.
            if (positionGroupReferenceCodeId == positionalGroupIdForAnnular || positionGroupReferenceCodeId == positionalGroupIdForShipBoundaryTank || positionGroupReferenceCodeId == positionGroupIdForOtherArea)
            {
                zoneData = GetZoneNamesByProjectId(projectId, positionalGroupId);
            }
            else if (positionGroupReferenceCodeId == positionalGroupIdForHull)
            {
                // For the SPGHU group, null is passed instead of positionalGroupId, unlike the
                // branch above.
                zoneData = GetZoneNamesByProjectId(projectId, null);
            }

            return zoneData;
        }

        /// <summary>
        /// Updates the zone list for hull.
        /// </summary>
        /// <returns>The zone list for hull.</returns>
        /// <param name="positionData">Position data.</param>
        /// <param name="projectId">Project identifier.</param>
        /// <param name="positionalGroupId">Positional group identifier.</param>
        public List<ZoneBO> UpdateZoneListForHull(ReferenceCodesBO positionData, long projectId, long positionalGroupId)
        {
            // An empty list is returned when positionData is null or the group/position pair does
            // not qualify.
            var zoneData = new List<ZoneBO>();
            long positionalGroupIdForHull = GetReferenceCodeIDByCodeName("SPGHU");
            long positionalGroupIdForShipBoundaryTank = GetReferenceCodeIDByCodeName("SPGBT");
            long positionIdForFlatPlateKeel = GetReferenceCodeIDByCodeName("SPFPK");
            long positionIdForAfterPeak = GetReferenceCodeIDByCodeName("SPAfP");

            // Qualifies for SPGHU with any position, or for SPGBT only when the position is SPFPK
            // or SPAfP. Here positionalGroupId itself is compared with the group IDs, unlike
            // FilterZoneByPositionalGroup, which tests a separate reference code argument.
            if (positionData != null && (positionalGroupId == positionalGroupIdForHull || (positionalGroupId == positionalGroupIdForShipBoundaryTank && (positionData.ReferenceCodeId == positionIdForFlatPlateKeel || positionData.ReferenceCodeId == positionIdForAfterPeak))))
            {
                var zoneResult = GetZoneNamesByProjectId(projectId, positionalGroupId);

                foreach (var zoneElement in zoneResult)
                {
                    // Keeps only zones at the selected position. For example, with ReferenceCodeId
                    // 12, a zone with PositionId 12 is kept and one with 15 is dropped.
                    if (zoneElement.PositionId == positionData.ReferenceCodeId)
                    {
                        zoneData.Add(zoneElement);
                    }
                }
            }

            return zoneData;
        }

        /// <summary>
        /// Updates the zones for other areas.
        /// </summary>
        /// <returns>The zones for other areas.</returns>
        /// <param name="tankZoneModel">Tank zone model.</param>
        /// <param name="positionGroupReferenceCodeId">Position group reference code identifier.</param>
        /// <param name="projectId">Project identifier.</param>
        /// <param name="positionalGroupId">Positional group identifier.</param>
        public List<ZoneBO> UpdateZonesForOtherAreas(ZoneBO tankZoneModel, long positionGroupReferenceCodeId, long projectId, long positionalGroupId)
        {
            // As in the other zone methods, a null model or an unlisted group gives an empty list,
            // never null.
            var zoneData = new List<ZoneBO>();
            long positionalGroupIdForAnnular = GetReferenceCodeIDByCodeName("SPGCH");
            long positionalGroupIdForShipBoundaryTank = GetReferenceCodeIDByCodeName("SPGBT");
            long positionGroupIdForOtherArea = GetReferenceCodeIDByCodeName("SPGCT");

            if (tankZoneModel != null)
            {
                // Same three groups as in FilterZoneByPositionalGroup. SPGHU is not handled here
                // and gives an empty list.
                if (positionGroupReferenceCodeId == positionalGroupIdForAnnular || positionGroupReferenceCodeId == positionalGroupIdForShipBoundaryTank || positionGroupReferenceCodeId == positionGroupIdForOtherArea)
                {
                    var zonesResult = GetZoneNamesByProjectId(projectId, positionalGroupId);

                    foreach (var zoneValue in zonesResult)
                    {
                        // Keeps only zones of the selected tank, so the result depends on
                        // tankZoneModel.TankId and on no other field of the model.
                        if (zoneValue.TankId == tankZoneModel.TankId)
                        {
                            zoneData.Add(zoneValue);
                        }
                    }
                }
            }

            return zoneData;
        }
    }
}
