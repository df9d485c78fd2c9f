using System.Collections.Generic;
using System.Linq;
using Sitemaster.Models;

namespace Sitemaster.DataBase
{
    /// <summary>
    /// Anti-fouling survey look-ups. A hull zone with a boot top is split for the survey into an
    /// upper part (the split-case image, " (U)") and a lower part (" (L)").
    /// </summary>
    public class AFPDL : DBHelper
    {
        /// <summary>
        /// True when the position has split hull zones.
        /// </summary>
        public bool CheckIfSplitCaseForPopup(long projectId, long irSysPosId)
        {
            return _connection.Table<SM_IR_HullMapImages>().Where(x => x.ProjectId == projectId && x.IRSysPosId == irSysPosId && x.SplitCase == true && x.IsDelete == false).Count() > 0;
        }

        /// <summary>
        /// Hull map ids of the upper (" (U)") and lower (" (L)") part of a split zone.
        /// </summary>
        public Dictionary<string, long> GetLSBUSBDetailForAFP(long projectId, long irSysPosId, long zoneId)
        {
            var zoneImages = _connection.Table<SM_IR_HullMapImages>().Where(x => x.ProjectId == projectId && x.IRSysPosId == irSysPosId && x.ZoneId == zoneId && x.IsDelete == false).ToList();
            var result = new Dictionary<string, long>();
            var upper = zoneImages.FirstOrDefault(x => x.SplitCase == true);
            var lower = zoneImages.FirstOrDefault(x => x.SplitCase != true);
            if (upper != null)
            {
                result.Add(" (U)", upper.SharedHullMapId);
            }
            if (lower != null)
            {
                result.Add(" (L)", lower.SharedHullMapId);
            }
            return result;
        }

        /// <summary>
        /// Zone name of a survey record; a part of a split zone gets its " (U)" or " (L)" suffix.
        /// </summary>
        public string GetSplitZoneName(long projectId, long irSysPosId, long hullMapId)
        {
            var image = _connection.Table<SM_IR_HullMapImages>().Where(x => x.ProjectId == projectId && x.SharedHullMapId == hullMapId && x.IsDelete == false).FirstOrDefault();
            if (image == null)
            {
                return null;
            }
            var parts = GetLSBUSBDetailForAFP(projectId, irSysPosId, image.ZoneId);
            if (parts.Count < 2)
            {
                return image.ZoneName;
            }
            return image.ZoneName + parts.First(x => x.Value == hullMapId).Key;
        }

        /// <summary>
        /// Stores the estimated total area of a non-spec survey position.
        /// </summary>
        public void UpdateSystemPositionArea(long projectId, long positionId, long? irSysPosId, decimal? estimatedArea)
        {
            var position = _connection.Table<SM_SS_SystemPositions>().Where(x => x.ProjectId == projectId && x.IrSysPosId == irSysPosId && x.NonSpecAfpPosition == true).FirstOrDefault();
            if (position != null)
            {
                position.SysPosEstArea = estimatedArea;
                _connection.Update(position);
            }
        }
    }
}
