/*
 * Gathers the minimum-immersion recoat rows for one project and one IR system position. It starts
 * from the system positions on the latest issued site specs, follows their main coating systems
 * and coats, and ends at the recoat times of final coats. Each step loads a table through the
 * shared _connection, filtered by the ID list gathered in the step before, and then joins the rows
 * in memory. Reference-code IDs on each result are then turned into display text, using codes that
 * are loaded once before the loop.
 */
using AutoMapper;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Plugin.DeviceInfo;
using SQLite;
using SQLiteNetExtensions.Extensions;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;



namespace Sitemaster.DataBase
{
    public partial class FIIRDL : DBHelper
    {


        /// <summary>
        /// Returns one RecoatTimesBO per matching system position, final coat and recoat time. If
        /// no position matches, the joins produce nothing and an empty list is returned. Any
        /// exception raised while querying is thrown on to the caller.
        /// </summary>
        public static List<RecoatTimesBO> getminImmersionSections(long projectId, long IRSysPosId)
        {

            try
            {
                var _recoatTimesList = new List<RecoatTimesBO>();

                // Positions are kept only when their SiteSpecId is in this list, so rows from
                // older site spec issues are left out.
                var latestSiteSpecIssuedlist = HLVLLVDL.GetLatesttSiteSpecs(projectId);

                List<SM_SS_MainSystemCoats> _mainSystemCoats;
                List<SM_SYS_ReferenceCodes> _referenceCodes;

                // The MainCoatingSystemId null check drops positions that have no coating system,
                // so every ID collected below points at a real system.
                var _systemPositions = _connection.Table<SM_SS_SystemPositions>().Where(
                                        a =>
                                        a.ProjectId == projectId &&
                                        a.IrSysPosId == IRSysPosId &&
                                        latestSiteSpecIssuedlist.Contains(a.SiteSpecId) &&
                                        a.IsDeleted == false &&
                                        a.MainCoatingSystemId != null).ToList();

                // Distinct keeps the ID list short when several positions share one coating
                // system.
                var _MainCoatingSystemIdList = _systemPositions.Select(a => a.MainCoatingSystemId).Distinct().ToList();

                var _mainCoatingSystems = _connection.Table<SM_SS_MainCoatingSystems>().Where(
                                        a =>
                                        _MainCoatingSystemIdList.Contains(a.Id) &&
                                        a.IsDeleted == false).ToList();



                // All coats of the selected systems are loaded here. The final-coat filter is
                // applied later, inside the join.
                _mainSystemCoats = _connection.Table<SM_SS_MainSystemCoats>().Where(
                                        a => _MainCoatingSystemIdList.Contains(a.MainCoatingSystemId) &&
                                        a.IsDeleted == false).ToList();
                var _mainSystemCoatIdList = _mainSystemCoats.Select(a => a.Id).Distinct().ToList();




               // Recoat times are fetched for every coat in the list, including non-final coats.
               // The join below drops the ones that do not belong to a final coat.
               var _recoatTimes = _connection.Table<SM_SS_RecoatTimes>().Where(
                                        a => _mainSystemCoatIdList.Contains(a.MainCoatsId) &&
                                        a.IsDeleted == false).ToList();
                // Only these four categories are loaded, and every later text lookup searches this
                // in-memory list rather than the database.
                _referenceCodes = _connection.Table<SM_SYS_ReferenceCodes>().Where(
                                        a => a.ReferenceCategory == "Temperature"
                                        || a.ReferenceCategory == "CoatType" ||
                                        a.ReferenceCategory == "MinimumImmersionType"
                                        || a.ReferenceCategory == "TimeUnit").ToList();

                var _lstTimeUnitrefIDReferenceCategory = (from T in _connection.Table<SM_SYS_ReferenceCodes>() where T.ReferenceCode == "CTSC1" && T.IsDeleted == false select T.ReferenceCodeId).ToList();

                long _lstTimeUnitID = _lstTimeUnitrefIDReferenceCategory.FirstOrDefault();


                // Rows multiply along the chain. If two positions share one coating system whose
                // final coat has one recoat time, that recoat time appears twice, once for each
                // position.
                _recoatTimesList = (from sp in _systemPositions
                                    join mainCoating in _mainCoatingSystems
                                    on sp.MainCoatingSystemId equals mainCoating.Id
                                    join msc in _mainSystemCoats.Where(a => a.IsFinalCoat == true)
                                      on mainCoating.Id equals msc.MainCoatingSystemId
                                    join recoat in _recoatTimes
                                    on msc.Id equals recoat.MainCoatsId

                                    select new RecoatTimesBO
                                    {

                                        // The from/to value strings are copied as they are. The ID
                                        // fields are copied raw here and turned into text in the
                                        // loop below.
                                        MinImmersionTimeFrom = recoat.MinImmersionTimeFrom,
                                        MinImmersionTimeTo = recoat.MinImmersionTimeTo,
                                        MinImmersionFromValueString = recoat.MinImmersionTimeFromValue,
                                        MinImmersionToValueString = recoat.MinImmersionTimeToValue,
                                        MinImmersionTimeFromValueUnit = recoat.MinImmersionTimeFromValueUnit,
                                        MinImmersionTimeToValueUnit = recoat.MinImmersionTimeToValueUnit,
                                        Id = recoat.Id,
                                        ShowMinImmersion = recoat.ShowMinImmersion,
                                        MinImmersionType = recoat.MinImmersionType,
                                        MainSystemCoatsId = recoat.MainCoatsId,


                                    }).ToList();




                // Each nullable reference ID becomes its text value. A null ID gives an empty
                // string, while an ID missing from _referenceCodes gives null through
                // FirstOrDefault.
                foreach (var item in _recoatTimesList)
                {

                    // MinImmersionTimeFrom holds a reference-code ID, and its Value is shown as
                    // MinImmersionTimeFromText.
                    if (item.MinImmersionTimeFrom != null)
                    {


                        item.MinImmersionTimeFromText = _referenceCodes
                                                       .Where(a => a.ReferenceCodeId == item.MinImmersionTimeFrom)
                                                       .Select(refrn => refrn.Value).FirstOrDefault();

                    }
                    else { item.MinImmersionTimeFromText = string.Empty; }

                    if (item.MinImmersionTimeTo != null)
                    {

                        item.MinImmersionTimeToText = _referenceCodes
                                                      .Where(a => a.ReferenceCodeId == item.MinImmersionTimeTo)
                                                      .Select(refrn => refrn.Value).FirstOrDefault();


                    }
                    else { item.MinImmersionTimeToText = string.Empty; }

                    // Unit IDs are looked up in the same list, so any unit whose code falls
                    // outside the four loaded categories ends up null.
                    if (item.MinImmersionTimeFromValueUnit != null)
                    {

                        item.MinImmTimeFromUnit = _referenceCodes
                                                .Where(a => a.ReferenceCodeId == item.MinImmersionTimeFromValueUnit)

                                                .Select(refrn => refrn.Value).FirstOrDefault();
                    }
                    else { item.MinImmTimeFromUnit = string.Empty; }

                    if (item.MinImmersionTimeToValueUnit != null)
                    {

                        item.MinImmTimeToUnit = _referenceCodes
                                                .Where(a => a.ReferenceCodeId == item.MinImmersionTimeToValueUnit)

                                                .Select(refrn => refrn.Value).FirstOrDefault();
                    }
                    else { item.MinImmTimeToUnit = string.Empty; }

                    // The immersion type name is found the same way as the other fields, by
                    // matching ReferenceCodeId against the preloaded codes.
                    if (item.MinImmersionType != null)
                    {


                        item.MinImmersionTypeName = _referenceCodes.Where(a => a.ReferenceCodeId == item.MinImmersionType)
                                                    .Select(refrn => refrn.Value).FirstOrDefault();
                    }
                    else { item.MinImmersionTypeName = string.Empty; }
                }
             

                // Every item is filled in place before the list is returned, so callers receive
                // text fields alongside the raw IDs.
                return _recoatTimesList;
            }
            catch (Exception ex)
            {
                throw ex;
            }




        }


      







    }
}
