/*
 * Fills a product record for one IR system position using the project's latest site specification.
 * It finds the site spec from the position's rows and the latest spec ids, then loads that spec's
 * main system coats and their spec products, master products, thinners and coat-type reference
 * codes. It keeps only coats whose type is not "CTSC1" and whose applied stage is derived from the
 * task sequence. A join chain then yields candidate products, and the first one's fields are
 * copied onto the caller's object, which is returned either way.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Sitemaster.DataBase
{
    public partial class DCIRDL : DBHelper
    {

        ///<summary>
        ///Getting detail of the product.
        ///</summary>
        ///<param name="productInfo">Product details.</param>
        ///<param name="irSysPosId">IRSystemPositionId.</param>
        ///<param name="projectId">Project Id to get the latest SiteSpecId.</param>
        ///<returns>Returns the clear Product details.</returns>
        public static Models.SM_IR_ProductsInfo GetProductDetails(Models.SM_IR_ProductsInfo productInfo, long irSysPosId, long projectId, int taskSequence)
        {
            long siteSpecId;
            List<long> mainSystemCoatIds;
            List<long> TypeList;
            List<long?> masterProductIdlist;
            int noOfCoatsApplied;

            //get the latest SSId
            List<long> latestSSId = HLVLLVDL.GetLatesttSiteSpecs(projectId);
            // Every non-deleted site-spec row for this IR position; besides choosing the site
            // spec, the list is joined later on main coating system id.
            List<Models.SM_SS_SystemPositions> siteSpecSystemPosition = _connection.Table<Models.SM_SS_SystemPositions>().Where(c => c.IrSysPosId == irSysPosId && c.IsDeleted == false).ToList();
            // The first row whose site spec is among the latest ones decides the spec that scopes
            // every later query.
            siteSpecId = siteSpecSystemPosition.FirstOrDefault(x => latestSSId.Contains(x.SiteSpecId)).SiteSpecId;
            List<Models.SM_SS_MainSystemCoats> ssMainSystemCoat = _connection.Table<Models.SM_SS_MainSystemCoats>().Where(x => x.SiteSpecId == siteSpecId && x.IsDeleted == false).ToList();

            // create a Type list to get the 'Reference code' form the refereces table.
            mainSystemCoatIds = ssMainSystemCoat.Select(x => x.Id).ToList();
            // All non-deleted spec products are loaded and then filtered in memory to those tied
            // to one of this spec's coats; rows with no MainSystemCoatId are dropped.
            var ssproductsList = _connection.Table<Models.SM_SS_Products>().Where(x => x.IsDeleted == false).ToList().Where(a => a.MainSystemCoatId.HasValue && mainSystemCoatIds.Contains(a.MainSystemCoatId.Value)).ToList();
            // Master products referenced by at least one of those spec products.
            var mdproductlist = _connection.Table<Models.SM_MD_Products>().Where(x => x.IsDeleted == false).ToList().Where(b => ssproductsList.Any(ssp => ssp.MasterProductId == b.ProductId)).ToList();
            // Distinct coat type ids, used to load the reference rows whose Value becomes
            // CoatType.
            TypeList = ssMainSystemCoat.Select(x => x.Type).Distinct().ToList();
            List<Models.SM_SYS_ReferenceCodes> reflist =
                _connection.Table<Models.SM_SYS_ReferenceCodes>().Where(x => x.IsDeleted == false && TypeList.Contains(x.ReferenceCodeId)).ToList();

            //To get the mainproducts in the productId we have to get the masterproductId from products table.
            masterProductIdlist = ssproductsList.Select(a => a.MasterProductId).ToList();


            // Thinner rows are matched here by product id, but the final join links them to a spec
            // product's Thinner value through their Id.
            var prolist = _connection.Table<Models.DBModels.SM_MD_ProductThinner>().Where(x => masterProductIdlist.Contains(x.ProductId)).ToList();

            //Keep only the coats whose coat type is not 'CTSC1'.
            List<Models.SM_SYS_ReferenceCodes> coatTypeList = _connection.Table<Models.SM_SYS_ReferenceCodes>().Where(a => a.ReferenceCategory == "CoatType" && a.IsDeleted == false).ToList();
            // This is an inner join, so a coat whose type has no CoatType reference row is dropped
            // as well as a "CTSC1" coat.
            ssMainSystemCoat = (from msc in ssMainSystemCoat
                                join reference in coatTypeList on msc.Type equals reference.ReferenceCodeId
                                where reference.ReferenceCode != "CTSC1"
                                select msc).ToList();

            // The stage is ceil((taskSequence - 4) / 2), worked in decimal so the half is not
            // truncated: 7 gives 1.5, then 2; 6 gives 1; 4 gives 0.
            noOfCoatsApplied = Convert.ToInt32(Math.Ceiling((Convert.ToDecimal(taskSequence) - 4) / 2));
            // Only coats applied at that stage remain, so a product is returned only for the
            // matching coat stage.
            ssMainSystemCoat = ssMainSystemCoat.Where(x => x.StageApplied == noOfCoatsApplied).ToList();

            // A row needs a matching spec product, coat, position with the same main coating
            // system, and reference code; the thinner is a left join, so a missing thinner gives
            // null and an empty ThinnerNo.
            var list = (from l1 in mdproductlist
                        join l in ssproductsList on l1.ProductId equals l.MasterProductId
                        join l2 in ssMainSystemCoat on l.MainSystemCoatId equals l2.Id
                        join l3 in siteSpecSystemPosition on l2.MainCoatingSystemId equals l3.MainCoatingSystemId
                        join l4 in reflist on l2.Type equals l4.ReferenceCodeId
                        join ProThing in prolist on l.Thinner equals ProThing.Id into Result
                        from t5 in Result.DefaultIfEmpty()
                        select new
                        {
                            // Colour prefers the spec product's other colour and falls back to the
                            // master colour; ProductName is the brand, a space, then that same
                            // colour.
                            productId = l1.ProductId,
                            MSCId = l2.MainCoatingSystemId,
                            ssproducts = l,
                            type = l4,
                            StageApplied = l2.StageApplied,
                            PType = l1.BasicProductType,
                            pname = l1.BrandFamilyDetail,
                            pcolor = (string.IsNullOrEmpty(l.ProductOtherColor) ? l1.Colour : l.ProductOtherColor),
                            ppvs = l1.VolumeSolids,
                            pprodLossfactor = l2.Loss,
                            pthinner = t5,
                            StageAppId = l2,
                            Component = l1.Component,
                            brand = l1.BrandFamilyDetail,
                        }).Select(a => new Models.SM_IR_ProductsInfo
                        {
                            Productid = a.productId,
                            Colour = (string.IsNullOrEmpty(a.ssproducts.ProductOtherColor) || a.ssproducts.ProductOtherColor == null) ? a.pcolor : a.ssproducts.ProductOtherColor,
                            CoatType = a.type.Value,
                            BasicProductType = a.PType,
                            ProductName = a.brand + ' ' + ((string.IsNullOrEmpty(a.ssproducts.ProductOtherColor) || a.ssproducts.ProductOtherColor == null) ? a.pcolor : a.ssproducts.ProductOtherColor),
                            VolumeSolids = a.ppvs,
                            LossFactor = a.pprodLossfactor,
                            ThinnerNo = a.pthinner == null ? string.Empty : a.pthinner.ThinnerNo,
                            SSMainSystemCoatsId = a.StageAppId.IRCoatsId,
                            ComponentCount = a.Component,
                            BrandFamilyDetail = a.brand

                        });
            // The query runs only here, and only its first row is used.
            var prdDetails = list.FirstOrDefault();
            // With no match, productInfo is returned unchanged; on a match, every listed field
            // except Productid is overwritten.
            if (prdDetails != null)
            {
                productInfo.Colour = prdDetails.Colour;
                productInfo.CoatType = prdDetails.CoatType;
                productInfo.BasicProductType = prdDetails.BasicProductType;
                productInfo.ProductName = prdDetails.ProductName;
                productInfo.VolumeSolids = prdDetails.VolumeSolids;
                productInfo.LossFactor = prdDetails.LossFactor;
                productInfo.ThinnerNo = prdDetails.ThinnerNo;
                productInfo.SSMainSystemCoatsId = prdDetails.SSMainSystemCoatsId;
                productInfo.ComponentCount = prdDetails.ComponentCount;
                productInfo.BrandFamilyDetail = prdDetails.BrandFamilyDetail;
            }

            // The same instance the caller passed in is returned.
            return productInfo;
        }
    }
}
