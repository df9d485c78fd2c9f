/*
 * Syncs system positions, inspection record maps and hull map images between device lists and the
 * shared _db connection, and reads positions and lookup rows back. The read queries left-join
 * positions to the reference code and free-text tables, so unmatched rows still appear. Each sync
 * method updates a row whose id already exists on the server, inserts any other, and counts the
 * calls that affect exactly one row. The list it returns reports the outcome: items are echoed
 * back only when every item counted as a success.
 */
using System;
using System.Net.Http;
using System.Collections.Generic;
using System.Linq;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Models.DBModels;

namespace Sitemaster.DataBase
{
    public partial class NSPCCSDL : DBHelper
    {

        /// <summary>
        /// Gets all the System Position List along with freetext controls based on Reference Code Id and Subpostion Freetext.
        /// Used for Making Tank Cluster Based on Position
        /// </summary>
        /// <returns>List of System Positions</returns>
        public List<SystemPositionsBO> GetSystemPositionsList()
        {
            List<SystemPositionsBO> systemPostionsListBO;

            // Left joins keep every undeleted position, ordered by No, even when its SubPosition1
            // or free-text id matches nothing. Only reference codes of the rc_SubPosition1 kind
            // are joined, so the name comes from that group alone.
            var systemPositionsList = (from SP in _db.Table<SM_SS_SystemPositions>().Where(x => x.IsDeleted == false).OrderBy(x => x.No)
                                       join SSRef in _db.Table<SM_SYS_ReferenceCodes>().Where(x => x.ReferenceCode == rc_SubPosition1)
                                           on SP.SubPosition1 equals (long?)SSRef.ReferenceCodeId into SSRefCodes
                                       from _SSRefCodes in SSRefCodes.DefaultIfEmpty()
                                       join SSFreeText in _db.Table<SM_SYS_FreeTextCntrl>()
                                           on SP.SubPosition1Freetext equals (long?)SSFreeText.ReferenceCodeId into SSSubPosFreeText
                                       from _SSSubPosFreeText in SSSubPosFreeText.DefaultIfEmpty()
                                       select new SystemPositionsBO()
                                       {
                                           // After DefaultIfEmpty an unmatched join yields null,
                                           // and the null-conditional reads then set
                                           // SSSubPosition1Name or SSSubPosition1FreeTextName to
                                           // null instead of throwing.
                                           SiteSpecId = SP.SiteSpecId,
                                           IrSysPosId = SP.IrSysPosId,
                                           PositionalGroup = SP.PositionalGroup,
                                           Position = SP.Position,
                                           SubPosition1 = SP.SubPosition1,
                                           SubPosition1Freetext = SP.SubPosition1Freetext,
                                           SubPosition2 = SP.SubPosition2,
                                           No = SP.No,
                                           IsDeleted = SP.IsDeleted,
                                           SSSubPosition1Name = _SSRefCodes?.Value,
                                           SSSubPosition1FreeTextName = _SSSubPosFreeText?.Value,
                                       }).ToList();

            systemPostionsListBO = systemPositionsList;

            return systemPostionsListBO;
        }


        /// <summary>
        /// Gets the System Reference Data for the Cluster item.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns></returns>
        public ReferenceCodesBO GetSystemRefDataForCluster(ReferenceCodesBO item)
        {
            // Returns the same object it was given, unchanged, so a null argument returns null.
            ReferenceCodesBO data = item;

            return data;
        }


        /// <summary>
        /// Gets the Reference Data for the Property Map item.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns></returns>
        public ReferenceCodesBO GetReferenceDataForPropMapMaster(ReferenceCodesBO item)
        {
            // Returns the argument reference unchanged, like GetSystemRefDataForCluster.
            ReferenceCodesBO data = item;

            return data;
        }

        /// <summary>
        /// Gets the Property Map Code for the Project
        /// </summary>
        /// <returns></returns>
        public SM_PM_PropertyMap_Master GetPropertyMapCode()
        {
            // Takes the first master row whose PropertyMapIdFk is 2, or null when no row has that
            // value.
            SM_PM_PropertyMap_Master data =
                _db.Table<SM_PM_PropertyMap_Master>()
                    .Where(x => x.PropertyMapIdFk == 2)
                    .Select(x => x)
                    .FirstOrDefault();

            return data;
        }

        /// <summary>
        /// Gets the Inspection Record By Hull Map Id and System Position ID
        /// </summary>
        /// <param name="tankMap">The tank map.</param>
        /// <returns></returns>
        public SM_IR_InspectionRecordMap GetInspectionRecordByTankMap(SM_IR_TankMapHLV tankMap)
        {
            // A map matches only when both HullMapId and SystemPositionId agree with the tank map.
            // Null is returned when none does.
            return _db.Table<SM_IR_InspectionRecordMap>()
                    .Where(a => a.HullMapId == tankMap.HullMapId && a.SystemPositionId == tankMap.SystemPositionId)
                    .FirstOrDefault();
        }
        /// <summary>
        /// Insert or Update System Position Data to Cloud
        /// </summary>
        /// <param name="SP">SYSTem Postitions List From Device</param>
        /// <returns></returns>
        public List<SM_SS_SystemPositions> InsertOrUpdateCloudSystemPositions(List<SM_SS_SystemPositions> SP)
        {
            List<SM_SS_SystemPositions> Result = new List<SM_SS_SystemPositions>();
            // The whole table is loaded only to test that it has rows. If the server table is
            // empty, nothing is written and an empty list is returned.
            var SS = _db.Table<SM_SS_SystemPositions>().ToList();
            if (SS != null && SS.Count > 0)
            {
                // t holds the rows affected by the last Update or Insert. s counts the device
                // items treated as successful.
                int t = 0;
                int s = 0;
                var serverTankIDs = _db.Table<SM_SS_SystemPositions>().Select(a => a.IrSysPosId).ToList();
                foreach (var a in SP)
                {
                    if (!a.IsDeleted)
                    {
                        // An id already on the server is updated and any other id is inserted.
                        // Contains scans the id list once per item.
                        if (serverTankIDs != null && serverTankIDs.Contains(a.IrSysPosId))
                            t = _db.Update(a);
                        else
                            t = _db.Insert(a);

                        // Only a call that affects exactly one row counts. A result of 0 leaves s
                        // short of the item count.
                        if (t == 1)
                            s = s + t;
                    }
                    else
                    {
                        // Deleted items are never written to the database. They are added to the
                        // result at once and counted as successes.
                        Result.Add(a);
                        s = s + 1;
                    }
                }

                // Example: three items with one deleted and two saved with t = 1 give s = 3, so
                // the result is the deleted item plus the two saved ones. If one save returns 0, s
                // = 2 and only the deleted item is returned.
                if (SP.Count == s)
                {
                    Result.AddRange(SP.Where(x => x.IsDeleted == false).ToList());
                }
            }

            return Result;
        }


        /// <summary>
        /// Gets the System Positions of the Non Spec CCS Inspection Records
        /// </summary>
        /// <param name="inspectionRecords">Inspection Records to be Synched</param>
        /// <returns></returns>
        public List<SM_SS_SystemPositions> InsertOrUpdateNonSpecCcs(List<SM_IR_InspectionRecords> inspectionRecords)
        {
            // The first join is an inner join, so only records flagged NonSpecCCSFlag whose
            // SSISystemPositionId matches a position with NonSpecCcsPosition equal to 1 produce
            // output. Only SP is selected, so the left-joined rows are discarded. Each one that
            // matches several rows still repeats the position, and a position also repeats once
            // per matching record.
            return (from inspRecords in inspectionRecords.Where(a => a.NonSpecCCSFlag == true)
                    join SP in _db.Table<SM_SS_SystemPositions>().Where(x => x.NonSpecCcsPosition == 1)
                        on inspRecords.SSISystemPositionId equals (long?)SP.IrSysPosId
                    join FT in _db.Table<SM_SYS_FreeTextCntrl>()
                        on SP.SubPosition1Freetext equals (long?)FT.ReferenceCodeId into freeTextcntrl
                    from _freeTextcntrl in freeTextcntrl.DefaultIfEmpty()
                    join RC in _db.Table<SM_SYS_ReferenceCodes>().Where(x => x.ReferenceCode == rc_SubPosition1)
                        on SP.SubPosition1 equals (long?)RC.ReferenceCodeId into referenceCode2
                    from _referenceCode_SubPosition1 in referenceCode2.DefaultIfEmpty()
                    join SYSReferenceCodePositionalGrp in _db.Table<SM_SYS_ReferenceCodes>().Where(x => x.ReferenceCode == SSPositionalGroup)
                        on SP.PositionalGroup equals SYSReferenceCodePositionalGrp.ReferenceCodeId into referenceCode3
                    from _referenceCode_PositionalGrp in referenceCode3.DefaultIfEmpty()
                    join SYSReferenceCodePosition in _db.Table<SM_SYS_ReferenceCodes>().Where(x => x.ReferenceCode == SSPosition)
                        on SP.Position equals (long?)SYSReferenceCodePosition.ReferenceCodeId into referenceCode4
                    from _referenceCode_Position in referenceCode4.DefaultIfEmpty()
                    join HullMapImages in _db.Table<SM_IR_HullMapImages>()
                        on inspRecords.HullMapId equals (long?)HullMapImages.SharedHullMapId into hullMapImages
                    from _hullMapImages in hullMapImages.DefaultIfEmpty()
                    select SP).ToList();
        }

        /// <summary>
        /// Inserts or Updates the Inspection Record Map
        /// </summary>
        /// <param name="IR">Inspection Record Map List From Device</param>
        /// <returns></returns>
        public List<SM_IR_InspectionRecordMap> InsertOrUPDateInspectionRecordMap(List<SM_IR_InspectionRecordMap> IR)
        {
            List<SM_IR_InspectionRecordMap> Result = new List<SM_IR_InspectionRecordMap>();
            // These existing rows decide between update and insert. If the result is null or
            // empty, no row is written and an empty list is returned.
            var serverInspRecordIDs = GetInspectionRecordMap();

            var inspRecordMapFromMobile = IR;
            // inspRecordMapFromMobile refers to the same list as IR, so the caller's list is
            // sorted in place. The order is ascending by InspRecordMapId, taken from the sign of
            // the id difference.
            inspRecordMapFromMobile.Sort((a, b) => { return Convert.ToInt32(a.InspRecordMapId - b.InspRecordMapId); });
            if (serverInspRecordIDs != null && serverInspRecordIDs.Count > 0)
            {
                int t = 0;
                int s = 0;
                foreach (var b in inspRecordMapFromMobile)
                {
                    if (!b.IsDeleted)
                    {
                        // Exists scans the server list once per item. A match updates the row and
                        // anything else is inserted.
                        if (serverInspRecordIDs != null && serverInspRecordIDs.Exists(a => a.InspRecordMapId == b.InspRecordMapId))
                            t = _db.Update(b);
                        else
                            t = _db.Insert(b);

                        // As with system positions, only a single-row result adds to s.
                        if (t == 1)
                            s = s + t;
                    }
                    else
                    {
                        // Deleted maps skip the database and are echoed back as successes.
                        Result.Add(b);
                        s = s + 1;
                    }
                }

                // The non-deleted maps join the result only when every item counted. Otherwise
                // only the deleted ones are returned.
                if (IR.Count == s)
                {
                    Result.AddRange(IR.Where(x => x.IsDeleted == false).ToList());
                }
            }

            return Result;
        }



        /// <summary>
        /// Inserts or Updates the HullmapImages 
        /// </summary>
        /// <param name="hullMapImages">The hull map images.</param>
        /// <returns></returns>
        public List<SM_IR_HullMapImages> InsertOrUpdateHullMapImage(List<SM_IR_HullMapImages> hullMapImages)
        {
            List<SM_IR_HullMapImages> Result = new List<SM_IR_HullMapImages>();
            // Unlike the other two syncs, an empty server table does not stop the loop. All
            // non-deleted images are then inserted.
            var serverHullMapImagesId = _db.Table<SM_IR_HullMapImages>().ToList();

            if (serverHullMapImagesId != null)
            {
                int t = 0;
                int s = 0;
                // Deleted images are left out entirely. They are neither written nor returned.
                foreach (var a in hullMapImages.Where(x => x.IsDeleted == false))
                {
                    if (serverHullMapImagesId.Exists(x => x.HullMapImageId == a.HullMapImageId))
                        t = _db.Update(a);
                    else
                        t = _db.Insert(a);

                    if (t == 1)
                        s = s + t;
                }

                // Example: two non-deleted images that each affect one row give s = 2, so both are
                // returned. If one save returns 0, the result is empty.
                if (hullMapImages.Where(x => x.IsDeleted == false).ToList().Count == s)
                {
                    Result.AddRange(hullMapImages.Where(x => x.IsDeleted == false).ToList());
                }

            }

            return Result;
        }
    }
}
