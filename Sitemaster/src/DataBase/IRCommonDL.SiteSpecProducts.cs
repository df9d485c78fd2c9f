/*
 * Decides whether a product, matched by its brand family and optionally by colour, already appears
 * in a project's latest site specs. It reads the product's brand family, then gathers the active
 * main and minor system coats of those specs and their active products. Each of those products is
 * joined to its master product row to get a brand family and an effective colour. Any exception is
 * logged and the answer becomes false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http.Headers;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Utility;

namespace Sitemaster.DataBase
{
    public partial class IRCommonDL : DBHelper
    {
        /// <summary>
        /// Passing "N/A" as colour, in any letter case, skips the colour test so that only the
        /// brand family must match.
        /// </summary>
        public bool IsProductExistsInSiteSpec(long projectId, long productId, string color)
        {
            try
            {
                bool isProductExist = false;
                // FirstOrDefault leaves this null when no master row has the id; the later ToLower
                // on it then throws once any joined row is compared, and the catch turns that into
                // false.
                var strBrandFamilyDetail = _connection.Table<SM_MD_Products>()
                  .Where(w => w.ProductId == productId).Select(select => select.BrandFamilyDetail).ToList().FirstOrDefault();

                // These spec ids filter both coat tables through Contains, so coats of older specs
                // are never considered.
                var latestSiteSpecId = GetLatestSiteSpecIdsByProjectId(projectId);

                var mailSystemCoats = _connection.Table<SM_SS_MainSystemCoats>().Where(a => latestSiteSpecId.Contains(a.SiteSpecId) &&
                                          a.IsDeleted == false)
                    .ToList();

                // The ids of the active main coats link spec products to their coat in the next
                // query.
                var mainSystemCoatIdList = new List<long?>();
                foreach (
                    SM_SS_MainSystemCoats mainSystemCoat in
                        mailSystemCoats)
                {
                    mainSystemCoatIdList.Add(mainSystemCoat.Id);
                }

                var ssProducts = _connection.Table<SM_SS_Products>().Where(p =>
                    mainSystemCoatIdList.Contains(p.MainSystemCoatId) && p.IsDeleted == false).ToList();

                // Master product ids are collected so that only the master rows actually
                // referenced are loaded.
                var masterProductIdList = ssProducts
                    .Select(a => a.MasterProductId)
                    .ToList();

                var mdProducts = _connection.Table<SM_MD_Products>().Where(a => masterProductIdList.Contains(a.ProductId)).ToList();


                // Both joins are inner joins, so a spec product without a matching master row is
                // dropped. The spec product's own colour wins when set: ProductOtherColor "" with
                // master Colour "White" gives "White", while "Blue" gives "Blue".
                var belraNixProductsInfoBOMainSystemCoat = mailSystemCoats.Join(ssProducts,
                    msc => msc.Id,
                    ss => ss.MainSystemCoatId,
                    (msc, ss) => new
                    {
                        msc = msc,
                        ss = ss
                    }
                    ).Join(mdProducts,
                    a => a.ss.MasterProductId,
                    md => md.ProductId,
                    (a, md) => new BELRANIXProductsInfoBO
                    {
                        BrandFamilyDetail = md.BrandFamilyDetail,
                        Colour = a.ss.ProductOtherColor != null && a.ss.ProductOtherColor != string.Empty ? a.ss.ProductOtherColor : md.Colour
                    }).ToList();

                // The same pipeline repeats for minor coats, linked through MinorSystemCoatId
                // instead of MainSystemCoatId.
                var minorSystemCoats = _connection.Table<SM_SS_MinorSystemCoats>().Where(a => latestSiteSpecId.Contains(a.SiteSpecId) &&
                                         a.IsDeleted == false)
                    .ToList();

                var _minorSystemCoatIdList = new List<long?>();
                foreach (
                    SM_SS_MinorSystemCoats minorSystemCoat in
                        minorSystemCoats)
                {
                    _minorSystemCoatIdList.Add(minorSystemCoat.Id);
                }

                var ssProductsSecondaryList = _connection.Table<SM_SS_Products>().Where(p =>
                _minorSystemCoatIdList.Contains(p.MinorSystemCoatId) && p.IsDeleted == false).ToList();

                var masterProductIdSecondaryList = ssProductsSecondaryList
                    .Select(a => a.MasterProductId)
                    .ToList();

                var mdProductsSecondary = _connection.Table<SM_MD_Products>().Where(a => masterProductIdSecondaryList.Contains(a.ProductId)).ToList();

                var belraNixProductsInfoBOMinorSystemCoat = minorSystemCoats.Join(ssProductsSecondaryList,
                       msc => msc.Id,
                       ss => ss.MinorSystemCoatId,
                       (msc, ss) => new
                       {
                           msc = msc,
                           ss = ss
                       }
                    ).Join(mdProductsSecondary,
                    a => a.ss.MasterProductId,
                    md => md.ProductId,
                    (a, md) => new BELRANIXProductsInfoBO
                    {
                        BrandFamilyDetail = md.BrandFamilyDetail,
                        Colour = a.ss.ProductOtherColor != null && a.ss.ProductOtherColor != string.Empty ? a.ss.ProductOtherColor : md.Colour
                    }).ToList();

                // A null colour throws here and ends in the catch. A colour of "n/a" upper-cases
                // to "N/A" and takes the brand-only branch.
                if (color.ToUpper() != "N/A")
                {
                    // Comparisons lower-case both sides, so "Matt White" matches "MATT WHITE".
                    // Both lists are checked, and a hit in either one sets the flag.
                    if (belraNixProductsInfoBOMainSystemCoat != null && belraNixProductsInfoBOMainSystemCoat.Where(a => a.BrandFamilyDetail.ToLower() == strBrandFamilyDetail.ToLower()
                        && a.Colour.ToLower() == color.ToLower()).Count() > 0)
                    {
                        isProductExist = true;
                    }

                    if (belraNixProductsInfoBOMinorSystemCoat != null && belraNixProductsInfoBOMinorSystemCoat.Where(a => a.BrandFamilyDetail.ToLower() == strBrandFamilyDetail.ToLower()
                       && a.Colour.ToLower() == color.ToLower()).Count() > 0)
                    {
                        isProductExist = true;
                    }
                }
                else if (color.ToUpper() == "N/A")
                {
                    // Here any joined row with the same brand family counts, whatever its colour.
                    if (belraNixProductsInfoBOMainSystemCoat != null && belraNixProductsInfoBOMainSystemCoat.Where(a => a.BrandFamilyDetail.ToLower() == strBrandFamilyDetail.ToLower()).Count() > 0)
                    {
                        isProductExist = true;
                    }

                    if (belraNixProductsInfoBOMinorSystemCoat != null && belraNixProductsInfoBOMinorSystemCoat.Where(a => a.BrandFamilyDetail.ToLower() == strBrandFamilyDetail.ToLower()).Count() > 0)
                    {
                        isProductExist = true;
                    }
                }

                return isProductExist;

            }
            catch (Exception ex)
            {
                // The error is logged with a zero id and the OtherError status, and execution then
                // falls through to return false.
                DBHelper.TraceErrorLog(ex, 0, "", IncompleteSyncStatus.OtherError, null, "", "");
            }
            // Only reached after an exception, so a failure reads the same as "not found".
            return false;
        }
    }
}
