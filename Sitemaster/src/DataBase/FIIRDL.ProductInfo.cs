/*
 * Refreshes the product entries already attached to an inspection record, using the site-spec
 * coating data held in the local SQLite database. It goes from system positions to main system
 * coats, then to spec products and master products, and joins these in memory with the record's
 * own product entries. Entries that pass the joins have their fields reassigned and, for non-"SC"
 * coat types, their coat type looked up again. The record's collection is changed in place, and a
 * new collection sorted by SNo is returned. If anything throws, the error is logged and null is
 * returned.
 */
using AutoMapper;
using SQLite;
using SQLiteNetExtensions.Extensions;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json;
using Microsoft.WindowsAzure.Storage.Blob;
using Microsoft.WindowsAzure.Storage;


namespace Sitemaster.DataBase
{
    public partial class FIIRDL : DBHelper
    {
        /// <summary>
        /// Returns the entries of iRecord.ProductInfo, changed in place, in a new collection.
        /// Entries that drop out of the joins are still returned, unchanged.
        /// </summary>
        static public ObservableCollection<BELRANIXProductsInfoBO> GetProductInfoForFI(InspectionRecordBO iRecord)
        {
            try
            {

                long siteSpecid = 0;

                // Only positions with a MainCoatingSystemId are read, so the GetValueOrDefault
                // below never falls back to 0.
                List<SM_SS_SystemPositions> sm_Sytemp = _connection.Table<SM_SS_SystemPositions>().Where(x => x.ProjectId == iRecord.ProjectId && x.IrSysPosId == iRecord.SSISystemPositionId && x.MainCoatingSystemId != null).ToList();

                // Only the first position's SiteSpecId is used. With no matching positions it
                // stays 0, and the coat query below then matches only rows whose SiteSpecId is 0.
                siteSpecid = sm_Sytemp.Select(a => a.SiteSpecId).FirstOrDefault();

                List<long> mainCoatingSystemIdList = sm_Sytemp.Select(a => a.MainCoatingSystemId.GetValueOrDefault()).ToList();

                List<SM_SS_MainSystemCoats> mainSystemCoats = _connection.Table<SM_SS_MainSystemCoats>().Where(x => x.SiteSpecId == siteSpecid && x.IsDeleted == false && mainCoatingSystemIdList.Contains(x.MainCoatingSystemId)).ToList();

                List<long?> mainSystemCoatIds = new List<long?>();
                foreach (SM_SS_MainSystemCoats mscoats in mainSystemCoats)
                {
                    mainSystemCoatIds.Add(mscoats.Id);
                }

                List<SM_SS_Products> ssProducts = _connection.Table<SM_SS_Products>().Where(x => x.IsDeleted == false && mainSystemCoatIds.Contains(x.MainSystemCoatId)).ToList();

                List<long?> masterProductList = new List<long?>();
                foreach (var ss in ssProducts)
                {
                    masterProductList.Add(ss.MasterProductId);
                }

                // Every non-deleted reference code is loaded, because the Type of a coat is
                // resolved against these codes in the join below.
                List<SM_SYS_ReferenceCodes> ReferenceCodes = _connection.Table<SM_SYS_ReferenceCodes>().Where(x => x.IsDeleted == false).ToList();

                // This is the record's own collection, not a copy, so the assignments in the loop
                // below change iRecord.ProductInfo directly.
                ObservableCollection<BELRANIXProductsInfoBO> productsInfoList = iRecord.ProductInfo;
                List<long> masterProdAddList = productsInfoList.Select(a => a.productid).ToList();

                List<long?> productsInfoIdList = productsInfoList.Select(a => a.productsInfoId).ToList();

                List<SM_IR_AdditionalCoats> additionCoats = _connection.Table<SM_IR_AdditionalCoats>().Where(a => productsInfoIdList.Contains(a.ProductsInfoId)).ToList();

                // Master products are loaded both for the spec products and for products already
                // on the record, so an entry added outside the spec still passes the inner join
                // below.
                List<SM_MD_Products> mdProductList = _connection.Table<SM_MD_Products>().Where(x => x.IsDeleted == false && (masterProductList.Contains(x.ProductId) || masterProdAddList.Contains(x.ProductId))).ToList();

                #region Detail View
                // Inner joins, so a spec product is dropped if its coat, position or type
                // reference code is missing.
                var specCoats = (from ss in ssProducts
                          join msc in mainSystemCoats on ss.MainSystemCoatId equals msc.Id
                          join sp in sm_Sytemp on msc.MainCoatingSystemId equals sp.MainCoatingSystemId
                          join refC in ReferenceCodes on msc.Type equals refC.ReferenceCodeId
                          select new
                          {
                              msc.CoatGroupId,
                              refC.Value,
                              msc.IRCoatsId,
                              ss.ProductOtherColor,
                              msc.DFT,
                              ss.MasterProductId
                          }).ToList();
                #endregion

                // The left join keeps entries that have no spec coat. The colour filter then drops
                // an entry only when both colours are set and differ, e.g. Colour "Red" against
                // ProductOtherColor "Blue". The result holds the record's own entry objects and
                // can hold one several times.
                var viewItems = (from prodInfo in productsInfoList
                                 join md in mdProductList on prodInfo.Productid equals md.ProductId
                                 join ss in specCoats on md.ProductId equals ss.MasterProductId into _ss
                                 from ss1 in _ss.DefaultIfEmpty()
                                 where ss1 == null || prodInfo.Colour == null || (ss1 != null && prodInfo.Colour != null && prodInfo.Colour.Equals(ss1.ProductOtherColor))
                                 join addCoats in additionCoats on prodInfo.productsInfoId equals addCoats.ProductsInfoId into _addCoats
                                 from addCoats in _addCoats.DefaultIfEmpty()
                                 select prodInfo).ToList();



                foreach (var prodInfo in productsInfoList)
                {

                    // An entry with a ProductsInfoId is matched by id. An entry without one can
                    // only match itself.
                    var find = viewItems.FirstOrDefault(x => prodInfo.ProductsInfoId != null ? x.ProductsInfoId == prodInfo.ProductsInfoId : ReferenceEquals(x, prodInfo));

                    if (find != null)
                    {
                        prodInfo.SNo = find.SNo;

                        // The ToUpper makes the "SC" check case-insensitive. Empty or null coat
                        // types also keep their current value.
                        if (find.CoatType != null && find.CoatType != string.Empty && find.CoatType.ToUpper() != "SC")
                        {
                            // Null ids and a null SNo are passed as 0.
                            prodInfo.CoatType = GetCoatType(iRecord.SSISystemPositionId.GetValueOrDefault(), prodInfo.SNo.GetValueOrDefault(), iRecord.HullMapId.GetValueOrDefault(), iRecord.ProjectId);
                        }

                        prodInfo.SSMainSystemCoatsId = find.SSMainSystemCoatsId;
                        prodInfo.Productid = find.Productid;
                        prodInfo.ProductName = find.ProductName;
                        prodInfo.BrandFamilyDetail = find.BrandFamilyDetail;
                        prodInfo.Colour = find.Colour;
                        prodInfo.ProductOtherColor = find.ProductOtherColor;
                        prodInfo.DFT = find.DFT;
                        prodInfo.ComponentCount = find.ComponentCount;
                    }
                }

                // OrderBy puts entries with a null SNo first, since Comparer<long?> orders null
                // below any value.
                return productsInfoList = new ObservableCollection<BELRANIXProductsInfoBO>(productsInfoList.OrderBy(x => x.SNo).ToList());
            }
            catch (Exception ex)
            {
                // Errors are logged with an OtherError sync status, and the method falls through
                // to return null.
                TraceErrorLog(ex, 0, "", IncompleteSyncStatus.OtherError);
            }

            return null;
        }

    }
}
