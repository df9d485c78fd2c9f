/*
 * Builds the position tabs for a project's positional group from SQLite system-position rows.
 * HLVOtherPosition loads rows that have a main coating system, narrows them by the group's
 * reference code, and drops deleted rows that have no usable inspection record. GetMainPositionHLV
 * and GetOtherPositionHLV take a row list from HLVMainPosition or HLVOtherPosition and keep its
 * live rows. They add back deleted, cancelled rows that GetSystemIRPositions ties to progressed
 * inspection records, then reduce the result to one named tab per position. Every query goes
 * through the shared _connection.
 */
using AutoMapper;
using Newtonsoft.Json;
using SQLite;
using Sitemaster.DataBase;
using SQLiteNetExtensions.Extensions;
using Sitemaster.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using Plugin.DeviceInfo;
using Sitemaster.Models.BusinessModel;

namespace Sitemaster.DataBase
{
    public partial class HLVLLVDL : DBHelper
    {

        public static List<SM_SS_SystemPositions> HLVOtherPosition(long projectId, long positionGroup)
        {
            GetMainPositionMessageBO match = new GetMainPositionMessageBO();
            match.projectId = projectId;
            match.positionGroup = positionGroup;

            // The reference code of the group id chooses the filter below; a code that matches no
            // branch leaves the rows unfiltered.
            string positions = RCDL.GetReferenceCodeModel(Convert.ToInt64(match.positionGroup)).ReferenceCode;

            var data = _connection.Table<SM_SS_SystemPositions>().Where(x => x.ProjectId == match.projectId &&
            x.PositionalGroup == match.positionGroup && x.MainCoatingSystemId != null).ToList();

            if (positions == "SPGHU")
            {
                data = data.Where(x => x.SubPosition1 != null || x.SubPosition2 != null || x.SubPosition1Freetext != null).ToList();
            }
            else if (positions == "SPGBT" || positions == "SPGCT" || positions == "SPGCH")
            {
                // A row is kept when it has a Position but no No, or when any sub-position or the
                // freetext is set.
                data = data.Where(x => (x.Position != null && x.No == null) || ((x.SubPosition1 != null || x.SubPosition2 != null) || x.SubPosition1Freetext != null)).ToList();

            }
            else if (positions == "SPGEI" || positions == "SPGIS" || positions == "SPGMT")
            {
                data = data.Where(x => x.Position != null || ((x.SubPosition1 != null || x.SubPosition2 != null) || x.SubPosition1Freetext != null)).ToList();
            }

            if (data.Any(x => x.IsDeleted))
            {
                // Looping over a ToList copy lets data.Remove run while iterating.
                foreach (var positionalDataItem in data.Where(x => x.IsDeleted).ToList())
                {
                    // A deleted row stays only if at least one non-deleted inspection record
                    // points at its IrSysPosId with NonSpecCCSFlag null or false.
                    var IrData = _connection.Table<SM_IR_InspectionRecords>().Where(x => x.ProjectId == match.projectId && x.SSISystemPositionId == positionalDataItem.IrSysPosId && x.IsDeleted == false && (x.NonSpecCCSFlag == null || x.NonSpecCCSFlag == false)).ToList();
                    if (IrData.Count() == 0)
                    {
                        data.Remove(positionalDataItem);
                    }
                }
            }

            return data;
        }

        public List<PositionalTabsBO> GetMainPositionHLV(long projectId, long positionGroup)
        {
            GetMainPositionMessageBO match = new GetMainPositionMessageBO();
            match.projectId = projectId;
            List<SM_SS_SystemPositions> data;
            List<SM_SS_SystemPositions> tabData = new List<SM_SS_SystemPositions>();
            data = HLVMainPosition(match.projectId, positionGroup);


            // Only deleted rows with IsCancelled true can come back as tabs, and then only through
            // GetSystemIRPositions.
            var deletedData = data.Where(x => x.IsDeleted && x.IsCancelled == true).ToList();

            var irdata = _connection.Table<SM_IR_InspectionRecords>().Where(x => x.ProjectId == match.projectId).ToList();

            var liveData = data.Where(x => x.IsDeleted == false).ToList();

            // If no such rows exist, data stays the full list, and all of it is appended below,
            // including live rows already in tabData; the grouping step collapses those repeats.
            if (deletedData.Count() > 0)
            {
                // When any such rows exist, data becomes only the ones with qualifying inspection
                // records, and the live rows from HLVMainPosition come from liveData.
                data = GetSystemIRPositions(deletedData.Where(x => x.IsDeleted).ToList(), match.projectId);
            }

            if (liveData.Count() > 0)
            {
                // tabData becomes the liveData list itself, so the later Add calls grow that list.
                tabData = liveData;
            }


            foreach (var position in data)
            {
                tabData.Add(position);
            }

            // Grouping by Position keeps the first tab per value; for example, positions 5, 3, 5
            // give two tabs, 5 and 3.
            var positionTabs = tabData.Select(c => new PositionalTabsBO
            {
                Position = Convert.ToInt32(c.Position),
            }).GroupBy(t => t.Position).Select(g => g.First()).OrderBy(y => y.SortOrder).ToList();

            foreach (var position in positionTabs)
            {
                // The tab's Position is used as a reference-code id to fetch its display name.
                position.PositionalName = DBHelper.GetDBHelper().GetReferenceCodesId(position.Position).Value;
            }

            return positionTabs;
        }


        public List<PositionalTabsBO> GetOtherPositionHLV(long projectId, long positionGroup)
        {
            List<SM_SS_SystemPositions> data;
            List<SM_SS_SystemPositions> tabData = new List<SM_SS_SystemPositions>();
            data = HLVOtherPosition(projectId, positionGroup);

            var deletedData = data.Where(x => x.IsDeleted && x.IsCancelled == true).ToList();

            var liveData = data.Where(x => x.IsDeleted == false).ToList();

            if (deletedData.Count() > 0)
            {
                // Same merge as GetMainPositionHLV, except the rows come from HLVOtherPosition.
                data = GetSystemIRPositions(deletedData.Where(x => x.IsDeleted).ToList(), projectId);
            }

            if (liveData.Count() > 0)
            {
                tabData = liveData;
            }

            foreach (var position in data)
            {
                tabData.Add(position);
            }

            var positionTabs = tabData.Select(c => new PositionalTabsBO
            {
                Position = Convert.ToInt32(c.Position),
            }).GroupBy(t => t.Position).Select(g => g.First()).OrderBy(y => y.SortOrder).ToList();

            foreach (var position in positionTabs)
            {
                position.PositionalName = DBHelper.GetDBHelper().GetReferenceCodesId(position.Position).Value;
            }

            return positionTabs;

        }

        /// <summary>
        /// Inner-joins rows to the project's inspection records on IrSysPosId, keeping rows that
        /// have a progressed, non-deleted record whose NonSpecCCSFlag is exactly false. Null does
        /// not pass here, unlike in HLVOtherPosition.
        /// </summary>
        public List<SM_SS_SystemPositions> GetSystemIRPositions(List<SM_SS_SystemPositions> data, long projectId)
        {
            GetMainPositionMessageBO match = new GetMainPositionMessageBO();
            match.projectId = projectId;

            List<SM_SS_SystemPositions> distinctData = new List<SM_SS_SystemPositions>();
            var irdata = _connection.Table<SM_IR_InspectionRecords>().Where(x => x.ProjectId == match.projectId).ToList();

            // An empty input returns an empty list without running the join.
            if (data.Count() > 0)
            {
                // Distinct stops a row from appearing once for each matching record when several
                // records match it.
                distinctData = (from _data in data 
                                join sp in irdata on _data.IrSysPosId equals sp.SSISystemPositionId
                                where sp.WorkstepProgressed == true &&  sp.IsDeleted == false && sp.NonSpecCCSFlag == false
                                select _data).Distinct().ToList();
            }
            return distinctData;
        }


    }
}
