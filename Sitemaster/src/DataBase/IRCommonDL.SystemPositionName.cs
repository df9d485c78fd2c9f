/*
 * Classifies a system position as "Tank", "Hull" or "Other Position". It loads every stored record
 * for the id, takes the last one whose upload id is within the latest site-spec upload, then tests
 * its positional group and sub-positions.
 */
using System;
using System.Linq;
using SQLite;
using Sitemaster.Models;
using System.Net.Http;
using SQLiteNetExtensions.Extensions;
using Newtonsoft.Json;

namespace Sitemaster.DataBase
{
    public partial class IRCommonDL : DBHelper
    {
        #region IRColumnMasters

        public static string GetSystemPositionName(long? systemPositionId)
        {
            string positionName = string.Empty;
            var systemPosition = _connection.Table<SM_SS_SystemPositions>().Where(a => a.IrSysPosId == systemPositionId).ToList();
            if (systemPosition.Count == 0)
                return positionName;
            // The first record's project id alone decides which site-spec upload counts as latest.
            var latestSSId = HLVLLVDL.GetLatesttSiteSpecs(systemPosition.FirstOrDefault().ProjectId);
            // The upload-id limit is computed per row from that row's project id; if no row
            // passes, an empty name is returned.
            var latestPosition = (from a in systemPosition where a.LVUploadId <= HLVLLVDL.GetLocalHighestLowestValuesLastestFileId(a.ProjectId, DateTime.MinValue, latestSSId) select a).LastOrDefault();
            if (latestPosition != null)
            {
                var positionalGroup = RCDL.GetReferenceCodeObject(latestPosition.PositionalGroup);
                // A numbered position without any sub-position counts as a tank whatever its
                // group.
                if (latestPosition.No != null && latestPosition.SubPosition1 == null && latestPosition.SubPosition2 == null && (latestPosition.SubPosition1Freetext == null || latestPosition.SubPosition1Freetext == 0))
                {
                    positionName = "Tank";
                }
                else if (positionalGroup.ReferenceCode == "SPGBT" && latestPosition.SubPosition1 == null && latestPosition.SubPosition2 == null && (latestPosition.SubPosition1Freetext == null || latestPosition.SubPosition1Freetext == 0))
                {
                    positionName = "Tank";
                }
                else if (positionalGroup.ReferenceCode == "SPGHU" && latestPosition.SubPosition1 == null && latestPosition.SubPosition2 == null && (latestPosition.SubPosition1Freetext == null || latestPosition.SubPosition1Freetext == 0))
                {
                    positionName = "Hull";
                }
                else
                {
                    // Any sub-position, or another group, ends here.
                    positionName = "Other Position";
                }
            }
            return positionName;
        }
        #endregion
    }
}
