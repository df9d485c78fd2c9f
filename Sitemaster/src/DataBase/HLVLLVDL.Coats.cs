/*
 * Counts the coats in a system position's main coating system, using the shared SQLite connection.
 * It reads the position, then the non-deleted coats for its main coating system and site spec, and
 * keeps only coats whose type matches a non-deleted "CoatType" reference code other than "CTSC1".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sitemaster.Models;
using SQLiteNetExtensions.Extensions;
using SQLiteNetExtensions;
using SQLite;
using Plugin.Connectivity;

namespace Sitemaster.DataBase
{
    public partial class HLVLLVDL : DBHelper
    {
        public static int getNoOfCoats(long sysPosid)
        {
            try
            {
                int count = 0;
                // A position without a main coating system yields null here, so the count stays 0.
                SM_SS_SystemPositions sysPos = _connection.Table<SM_SS_SystemPositions>().Where(a => a.Id == sysPosid && a.MainCoatingSystemId != null)
                    .Select(SP => SP).FirstOrDefault();
                List<SM_SYS_ReferenceCodes> Coats = _connection.Table<SM_SYS_ReferenceCodes>().Where(a => a.ReferenceCategory == "CoatType" && a.IsDeleted == false)
                    .ToList();
                if (sysPos != null)
                {
                    long? mainCoatingSystemid = sysPos.MainCoatingSystemId;
                    long? irSysPosId = sysPos.IrSysPosId;
                    long? sitesSpecid = sysPos.SiteSpecId;

                    // The inner join drops coats whose Type matches no active CoatType code. With
                    // 4 coats, one typed CTSC1 and one with a deleted type, the result is 2.
                    count = _connection.Table<SM_SS_MainSystemCoats>()
                        .Where(a => a.MainCoatingSystemId == mainCoatingSystemid && a.SiteSpecId == sitesSpecid && a.IsDeleted == false).ToList()
                        .Join(Coats,
                        msc => msc.Type,
                        reference => reference.ReferenceCodeId,
                        (msc, reference) => new
                        {
                            msc = msc, // this is the name of the previous result
                            reference = reference // this is the joined entity
                        })
                        .Where(a => a.reference.ReferenceCode != "CTSC1")
                        .Select(msc => msc.msc)
                        .Count();
                }
                    return count;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
