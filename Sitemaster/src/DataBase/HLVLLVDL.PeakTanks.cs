/*
 * Reads project system positions from the SQLite tables through the shared static _connection. One
 * method reports whether a position's reference code is SPFPK. The other returns distinct
 * positions that share a Position value with ballast tanks, which are those in the SPGBT
 * positional group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sitemaster.Models;
using SQLite;
using Sitemaster.Models.BusinessModel;

namespace Sitemaster.DataBase
{
    public partial class HLVLLVDL : DBHelper
    {
        /// This fucntion will return true if given id is actually FPT ELSE RETURN FALSE
        public static bool GetIsFPT(long IRSysPosId)
        {
            // FirstOrDefault yields null for an unknown id, and the check below then returns
            // false.
            SM_SS_SystemPositions systemPositionBO = _connection.Table<SM_SS_SystemPositions>().Where(x => x.IrSysPosId == IRSysPosId).FirstOrDefault();

            // Unset or zero positions are rejected before the reference code lookup runs.
            if (systemPositionBO != null && systemPositionBO.Position != null && systemPositionBO.Position != 0 && DBHelper.GetDBHelper().GetReferenceCodesId(systemPositionBO.Position).ReferenceCode.ToUpper() == "SPFPK".ToUpper())
            {
                return true;
            }
            return false;
        }

        public List<PositionalTabsBO> GetAftPeak_ForePeak_BallestTank(long projectId)
        {
            // Only live rows with a main coating system and no minor one count as tank candidates.
            var criteriaTankPos = _connection.Table<SM_SS_SystemPositions>().Where(x => x.ProjectId == projectId && x.MinorCoatingSystemId == null && x.MainCoatingSystemId != null && x.IsDeleted == false).ToList();

            var refBallest = _connection.Table<SM_SYS_ReferenceCodes>().Where(x => x.IsDeleted == false
                         && x.ReferenceCode == "SPGBT").ToList();

            // Keeps each candidate's Position where its PositionalGroup matches a ballast code id.
            var positionIds = criteriaTankPos.Join(refBallest,
                                      sp => sp.PositionalGroup,
                                      rf => rf.ReferenceCodeId,
                                      (sp, refc) => sp.Position
                ).Distinct().ToList();

            var data = from x in _connection.Table<SM_SS_SystemPositions>()
                       where (x.ProjectId == projectId && positionIds.Contains(x.Position))
                       select new PositionalTabsBO { Position = Convert.ToInt32(x.Position) };

            // Keeps one entry per position, dropping duplicates across the project.
            var locationList = data.GroupBy(t => t.Position).Select(g => g.First()).OrderBy(y => y.SortOrder).ToList();

            return locationList;
        }
    }
}
