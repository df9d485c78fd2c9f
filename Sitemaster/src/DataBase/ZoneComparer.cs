/*
 * Gives ZoneBO value equality over zone name, shared hull map ID, tank ID and position ID, for use
 * in hash sets, dictionaries and LINQ set operations. GetHashCode mixes the same four fields, so
 * zones that compare equal also hash alike.
 */
using System;
using System.Collections.Generic;
using Sitemaster.Models.BusinessModel;

namespace Sitemaster.DataBase
{
    public class ZoneComparer : IEqualityComparer<ZoneBO>
    {
        public bool Equals(ZoneBO x, ZoneBO y)
        {
            // Also covers both arguments being null, which counts as equal before the single-null
            // check.
            if (Object.ReferenceEquals(x, y)) return true;
               if (x == null || y == null)
                   return false;

            if (x.ZoneName == y.ZoneName && x.SharedHullMapID == y.SharedHullMapID && x.TankId == y.TankId && x.PositionId == y.PositionId) 
                
                 return true;       
            else
                   return false;
              
        }

        public int GetHashCode(ZoneBO Zone)
        {   
            if (Zone == null)
                return 0;
            // A null name hashes to 0, which matches Equals, where two null names compare equal
            // through ==.
            int hashZoneName = Zone.ZoneName == null ? 0 : Zone.ZoneName.GetHashCode();
            int hashTankId = Zone.TankId.GetHashCode();
            int hashPositionId = Zone.PositionId.GetHashCode();
            int hashSharedHullMapID = Zone.SharedHullMapID.GetHashCode();

            return hashZoneName ^ hashTankId ^ hashSharedHullMapID ^ hashPositionId;
        }

       
    }
}
