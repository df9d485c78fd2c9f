/*
 * Builds the product list for an "Apply Coat" inspection step from the local SQLite tables reached
 * through DBHelper._connection. GetSiteSpecDataForAppyCoat does the main work. It resolves the
 * system position, finds the task just before the current one in the task sequence, and asks
 * GetIRCoatsID for the coats belonging to the current task; GetIRCoatsID ranks the reference codes
 * through GetReferenceCodesForIR. It then joins those coats with products, extents, coat types and
 * thinners, adds inspection progress totals, and attaches default batches for each product
 * component. GetProductInfoForAC runs that lookup for a saved inspection record and overlays the
 * values saved for each product. The GetTopProductData overloads map a brand family to its lowest
 * ProductId, which is the id used for batch lookups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sitemaster.Models;

using Sitemaster.Models.BusinessModel;

using Sitemaster.Models.DBModels;
using SQLite;

namespace Sitemaster.DataBase
{
    /// <summary>
    /// Holds only static query methods; each method reads the shared connection directly, so there
    /// is no instance state.
    /// </summary>
    public class ACIRDL : Sitemaster.DataBase.DBHelper
    {
        // Get Data for AC
        public static List<BELRANIXProductsInfoBO> GetSiteSpecDataForAppyCoat(long projectID, long systemID, long hullMapID, long currentaskTypeId)
        {
            // Stays empty when no system position matches or when no IR coat ids are found for the
            // current task, so callers get an empty list rather than null.
            List<BELRANIXProductsInfoBO> inspProd = new List<BELRANIXProductsInfoBO>();

            // Find the previous Task from Sequence
            var TaskTypeSeqLst = DBHelper._connection.Table<SM_IR_TaskTypeCodes>().ToList();
            // Get Site Spec Data and Inspection actual and recommended data for AC IR
            SM_SS_SystemPositions siteSpecDetails = DBHelper._connection.Table<SM_SS_SystemPositions>().Where(x => x.IrSysPosId == systemID && x.IsDeleted == false && (x.NonSpecCcsPosition == null || x.NonSpecCcsPosition == 0)).FirstOrDefault();
            if (siteSpecDetails != null)
            {
                // If no row has currentaskTypeId, FirstOrDefault yields 0 and the previous task is
                // looked for at sequence -1. Example: current sequence 3 gives the row with
                // sequence 2 as the previous task, or null if there is none.
                int currentIndex = TaskTypeSeqLst.Where(T => T.ReferenceCodeId == currentaskTypeId).Select(T => T.TaskSequence).FirstOrDefault();
                SM_IR_TaskTypeCodes previousTask = TaskTypeSeqLst.Where(T => T.TaskSequence == (currentIndex - 1)).FirstOrDefault();

                var coatTypeLst = DBHelper._connection.Table<SM_SYS_ReferenceCodes>().Where(x => x.ReferenceCategory == "TaskType" && x.ReferenceSubCategory == "Apply Coat").ToList();
                // With no previous task this list is empty, so the join that computes
                // ACInspectionProgress produces no rows and its sum is 0.
                var coatTypeLatestLst = previousTask == null ? new List<SM_SYS_ReferenceCodes>() : DBHelper._connection.Table<SM_SYS_ReferenceCodes>().Where(x => x.ReferenceCategory == "TaskType" && x.ReferenceCodeId == previousTask.ReferenceCodeId).ToList();
                // A hullMapID of 0 matches every record; otherwise it may match either HullMapId
                // or IRLLVImageId. Only progressed, undeleted records of this project and system
                // are kept.
                List<SM_IR_InspectionRecords> existingIRRecLst = DBHelper._connection.Table<SM_IR_InspectionRecords>().Where(
                    c =>
                        c.SSISystemPositionId == systemID
                        && (c.HullMapId == hullMapID || c.IRLLVImageId == hullMapID || hullMapID == 0)
                        && c.ProjectId == projectID
                        && c.IsDeleted == false
                        && c.WorkstepProgressed == true)
                        .ToList();

                // Both totals stay 0 when no IR coat ids are found, and they are copied unchanged
                // into every product row.
                decimal? PreviousInspectionProgress = 0;
                decimal? ACInspectionProgress = 0;

                List<SM_MD_Products> lstProducts = new List<SM_MD_Products>();
                // Convert.ToInt32 throws OverflowException if systemID is outside the int range.
                var IRCoatdsID = GetIRCoatsID(siteSpecDetails.SiteSpecId, Convert.ToInt32(systemID), currentaskTypeId, "Apply Coat");
                if (IRCoatdsID.Count > 0)
                {
                    // Restricts coats to this site spec, to the coats picked for the current task,
                    // and to the position's own main coating system.
                    var mainsyscoatesList = DBHelper._connection.Table<SM_SS_MainSystemCoats>().Where(x => x.SiteSpecId == siteSpecDetails.SiteSpecId && x.IsDeleted == false && IRCoatdsID.Contains((long)x.IRCoatsId) && x.MainCoatingSystemId == siteSpecDetails.MainCoatingSystemId).ToList();
                    // The ids are stored as long? so they match the nullable MainSystemCoatId in
                    // the Contains filter below.
                    List<long?> mainsystemCoatIdlist = new List<long?>();
                    foreach (SM_SS_MainSystemCoats item in mainsyscoatesList)
                    {
                        mainsystemCoatIdlist.Add(new long?(item.Id));
                    }


                    List<SM_SS_MainCoatingSystems> MCSLst = DBHelper._connection.Table<SM_SS_MainCoatingSystems>().Where(x => x.IsDeleted == false && x.Id == siteSpecDetails.MainCoatingSystemId).ToList();
                    var ProductList = DBHelper._connection.Table<SM_SS_Products>().Where(a => a.IsDeleted == false && mainsystemCoatIdlist.Contains(a.MainSystemCoatId)).ToList();
                    var masterProductIdlist = ProductList.Select(a => a.MasterProductId).ToList();
                    lstProducts = DBHelper._connection.Table<SM_MD_Products>().Where(a => (masterProductIdlist.Contains(a.ProductId))).ToList();
                    // Extent and Type ids are resolved to reference rows. The later inner joins
                    // drop any coat whose extent or type has no undeleted reference row.
                    var ExtentList = mainsyscoatesList.Select(x => x.Extent).Distinct().ToList();
                    var TypeList = mainsyscoatesList.Select(x => x.Type).Distinct().ToList();
                    var ExtentCodeLst = DBHelper._connection.Table<SM_SYS_ReferenceCodes>().Where(x => x.IsDeleted == false && ExtentList.Contains(x.ReferenceCodeId)).ToList();
                    var TypeCodeLst = DBHelper._connection.Table<SM_SYS_ReferenceCodes>().Where(x => x.IsDeleted == false && TypeList.Contains(x.ReferenceCodeId)).ToList();
                    var ProThinList = DBHelper._connection.Table<SM_MD_ProductThinner>().Where(x => masterProductIdlist.Contains(x.ProductId)).ToList();
                    var coatCompTypeLst = DBHelper._connection.Table<SM_SYS_ReferenceCodes>().Where(x => x.IsDeleted == false && x.ReferenceCategory == "ProductComponent").ToList();
                    // Sums the progress of existing records of the previous task type. Example:
                    // two records at 40 and 30 give 70. Null progress values are ignored by the
                    // nullable Sum.
                    PreviousInspectionProgress = existingIRRecLst.Where(x => previousTask != null && x.TaskTypeCode == previousTask.ReferenceCodeId && x.WorkstepProgressed == true).Select(x => x.InspectionProgress).Sum();
                    // Picks the Apply Coat code whose sort order is one higher than the previous
                    // task's sort order, then sums the progress of records of that task type.
                    // Example: a previous task with sort order 2 selects the Apply Coat code with
                    // sort order 3.
                    ACInspectionProgress = (from Ref in coatTypeLst
                                            join ACRef in coatTypeLatestLst
                                            on Ref.ReferenceSortOrder equals ACRef.ReferenceSortOrder + 1
                                            join IR in existingIRRecLst
                                            on Ref.ReferenceCodeId equals IR.TaskTypeCode
                                            select IR.InspectionProgress
                                          ).Sum();
                    // Inner joins give one row per coat and product pair. The thinner is a left
                    // join, so a product with no thinner still appears, with an empty ThinnerNo.
                    // Rows are ordered by MainSeqNo.
                    inspProd = (from MSC in mainsyscoatesList
                                join SP in ProductList
                                on MSC.Id equals SP.MainSystemCoatId
                                join MP in lstProducts
                                on SP.MasterProductId equals MP.ProductId
                                join MCS in MCSLst
                                on MSC.MainCoatingSystemId equals MCS.Id
                                join REF in ExtentCodeLst
                                on MSC.Extent equals REF.ReferenceCodeId
                                join CT in TypeCodeLst
                                on MSC.Type equals CT.ReferenceCodeId
                                join PT in ProThinList
                                on SP.Thinner equals PT.Id into ProThin
                                from ProThin1 in ProThin.DefaultIfEmpty()
                                orderby MSC.MainSeqNo
                                select new BELRANIXProductsInfoBO
                                {

                                    CoatType = CT.Value,
                                    CoatTypeRefCode = CT.ReferenceCode,
                                    Productid = MP.ProductId,
                                    MainSeqNo = MSC.MainSeqNo,
                                    SNo = (int?)(MSC.CoatGroupId),
                                    BasicProductType = MP.BasicProductType,
                                    ProductName = MP.BrandFamilyDetail + ' ' + ((SP.ProductOtherColor == string.Empty || SP.ProductOtherColor == null) ? MP.Colour : SP.ProductOtherColor),
                                    SSMainSysCoatExtent = REF.Value,
                                    WFT = MSC.WFT,
                                    DFT = MSC.DFT,
                                    VolumeSolids = MP.VolumeSolids,
                                    LossFactor = MSC.Loss,
                                    ThinnerNo = ProThin1 != null ? ProThin1.ThinnerNo : string.Empty,
                                    SSMainSystemCoatsId = MSC.IRCoatsId,
                                    RecommVolume = (((MP.VolumeSolids * 10) / MSC.DFT) * (1 - ((MSC.Loss) / 100))),
                                    Note = MCS.Notes,
                                    InspectionProgress = PreviousInspectionProgress,
                                    InspectionProgressAC = ACInspectionProgress,
                                    ComponentCount = MP.Component,
                                    BrandFamilyDetail = MP.BrandFamilyDetail,
                                    Colour = ((SP.ProductOtherColor == "" || SP.ProductOtherColor == null) ? MP.Colour : SP.ProductOtherColor),
                                    isSinglePackProduct = MP.IsSinglePackProduct.GetValueOrDefault()

                                }).ToList();

                    // Default batches are attached to every product except those whose coat type
                    // reference code is "CTSC1".
                    foreach (var item in inspProd)
                    {
                        if (item.CoatTypeRefCode != "CTSC1")
                        {
                            // Batches are looked up under the lowest ProductId sharing this brand
                            // family, not under the product's own id.
                            int ProductIDLatest = Convert.ToInt32(GetTopProductData(item.BrandFamilyDetail));
                            int ComponentCount = Convert.ToInt32(item.ComponentCount);
                            string productActColor = item.Colour;
                            // One pass per component. A ComponentCount of 0 or null produces no
                            // batches.
                            for (int j = 1; j <= ComponentCount; j++)
                            {
                                string objColor = string.Empty;
                                // Takes the component reference id whose sort order equals j among
                                // the three component codes. It requires such a row for every j up
                                // to ComponentCount.
                                var compNo = DBHelper._connection.Table<SM_SYS_ReferenceCodes>().Where(a => (a.ReferenceCode == "CMP01" || a.ReferenceCode == "CMP02" || a.ReferenceCode == "CMP03") && a.ReferenceSortOrder == j).FirstOrDefault().ReferenceCodeId;
                                if (item.BrandFamilyDetail != null)
                                {
                                    // For the three listed brand families (two matched by full
                                    // name, one by its first four letters), components 1 and 3 use
                                    // the colour "N/A". For any other family, component 2 does.
                                    // The remaining components use the product colour. Example:
                                    // another family with two components gives its colour to
                                    // component 1 and "N/A" to component 2. Substring(0, 4) needs
                                    // a name of at least four characters. A null family leaves the
                                    // colour empty.
                                    if ((item.BrandFamilyDetail.ToUpper() == "BALLOXY HB LIGHT" || item.BrandFamilyDetail.ToUpper() == "JOTACOTE UHB" || item.BrandFamilyDetail.Substring(0, 4).ToUpper() == "MUKI") && j == 1)
                                    {
                                        objColor = "N/A";
                                    }
                                    else if (item.BrandFamilyDetail.ToUpper() != "BALLOXY HB LIGHT" && item.BrandFamilyDetail.ToUpper() != "JOTACOTE UHB" && item.BrandFamilyDetail.Substring(0, 4).ToUpper() != "MUKI" && j == 2)
                                    {
                                        objColor = "N/A";
                                    }
                                    else if ((item.BrandFamilyDetail.ToUpper() == "BALLOXY HB LIGHT" || item.BrandFamilyDetail.ToUpper() == "JOTACOTE UHB" || item.BrandFamilyDetail.Substring(0, 4).ToUpper() == "MUKI") && j == 3)
                                    {
                                        objColor = "N/A";
                                    }
                                    else
                                    {
                                        objColor = productActColor;
                                    }

                                }

                                // Colours are compared case-insensitively by upper-casing both
                                // sides. Only default-checked, undeleted batches of this project,
                                // product and component count.
                                var defaultBatches = DBHelper._connection.Table<SM_BSR_BatchSummary>().Where(a => a.ProductId == ProductIDLatest && (a.Colour.ToUpper()) == (objColor.ToUpper()) && a.CompNo == compNo && a.DefaultChecked == true && a.IsDeleted == false && a.ProjectId == projectID).ToList().Select(batchSummary => batchSummary).ToList();

                                if (defaultBatches.Count > 0)
                                {
                                    var refpos = coatCompTypeLst.Where(x => x.ReferenceCodeId == compNo).Select(x => x.ReferenceSortOrder).FirstOrDefault();
                                    List<BatchSummaryBO> batchsummarybo = new List<BatchSummaryBO>();
                                    // Copies each batch row into a BatchSummaryBO, setting CompNo
                                    // to the component's reference id rather than the stored
                                    // value.
                                    for (int i = 0; i < defaultBatches.Count; i++)
                                    {
                                        BatchSummaryBO batchsummaryboval = new BatchSummaryBO();
                                        batchsummaryboval.ProductId = defaultBatches[i].ProductId;
                                        batchsummaryboval.BatchId = defaultBatches[i].BatchId;
                                        batchsummaryboval.SiteId = defaultBatches[i].SiteId;
                                        batchsummaryboval.BatchCode = defaultBatches[i].BatchCode;
                                        batchsummaryboval.CompNo = Convert.ToInt32(compNo);
                                        batchsummaryboval.Colour = defaultBatches[i].Colour;
                                        batchsummaryboval.ThinnerId = defaultBatches[i].ThinnerId;
                                        batchsummaryboval.UsedInIR = defaultBatches[i].UsedInIR;
                                        batchsummaryboval.UsedInBSR = defaultBatches[i].UsedInBSR;
                                        batchsummarybo.Add(batchsummaryboval);
                                    }
                                    // Batches from successive components accumulate in one list
                                    // per product.
                                    if (item.batchSummaryBOs == null)
                                    {
                                        item.batchSummaryBOs = batchsummarybo;
                                    }
                                    else
                                    {
                                        item.batchSummaryBOs.AddRange(batchsummarybo);
                                    }

                                }
                            }
                        }

                    }
                }

            }
            return inspProd;
        }

        // Get IRCoatsId for AC
        public static List<long> GetIRCoatsID(long siteSpecID, int systemID, long taskTypeId, string referencecategory)
        {
            // Stays empty when the category has no codes, when taskTypeId is not among them, or
            // when no coat has the matching group.
            List<long> retval = new List<long>();
            long taskTypeOrder = 0;
            Dictionary<int, long> referenceCodes = GetReferenceCodesForIR(referencecategory);
            // Finds the rank whose code equals taskTypeId; if several ranks match, the last one
            // wins. Ranks start at 1, so 0 means not found.
            foreach (var pair in referenceCodes)
            {
                if (pair.Value == taskTypeId)
                {
                    taskTypeOrder = pair.Key;
                }
            }
            if (taskTypeOrder > 0)
            {
                List<SM_SS_MainSystemCoats> mainsyscoatesList = DBHelper._connection.Table<SM_SS_MainSystemCoats>().Where(x => x.SiteSpecId == siteSpecID && x.IsDeleted == false).ToList();
                List<SM_SS_MainCoatingSystems> mainsysCoat = DBHelper._connection.Table<SM_SS_MainCoatingSystems>().Where(x => x.SiteSpecId == siteSpecID && x.IsDeleted == false).ToList();
                List<SM_SS_SystemPositions> syspos = DBHelper._connection.Table<SM_SS_SystemPositions>().Where(x => x.IrSysPosId == systemID && x.IsDeleted == false && (x.NonSpecCcsPosition == null || x.NonSpecCcsPosition == 0)).ToList();
                // Joins coats to their coating system and to this system's positions, then keeps
                // distinct pairs of IRCoatsId and CoatGroupId.
                var result = (from msc in mainsyscoatesList
                              join mc in mainsysCoat
                              on msc.MainCoatingSystemId equals mc.Id
                              join ss in syspos
                              on mc.Id equals ss.MainCoatingSystemId
                              select new { msc.IRCoatsId, msc.CoatGroupId }).Distinct().OrderBy(a => a.CoatGroupId).ToList();
                if (result.Count() > 0)
                {
                    // Keeps the coats whose CoatGroupId equals the task's rank. Example: the
                    // second Apply Coat code by sort order selects coats in group 2. A null
                    // IRCoatsId becomes 0.
                    retval = result.Where(x => x.CoatGroupId == taskTypeOrder).Select(x => x.IRCoatsId.GetValueOrDefault()).ToList();
                }
            }
            return retval;
        }

        // Get Reference Codes For IR
        public static Dictionary<int, long> GetReferenceCodesForIR(string referencecategory)
        {
            Dictionary<int, long> retval = new Dictionary<int, long>();

            // Codes are grouped by sort order, since the sub-category is the same for all of them.
            // The groups are numbered from 1 in sort order, and every code in a group gets that
            // number. Example: sort orders 10, 20, 30 give ranks 1, 2, 3.
            var lst = DBHelper._connection.Table<SM_SYS_ReferenceCodes>().Where(x => x.ReferenceSubCategory == referencecategory).
                GroupBy(x => new { x.ReferenceSubCategory, x.ReferenceSortOrder })
                .OrderBy(g => g.Key.ReferenceSortOrder)
                .ThenBy(g => g.Key.ReferenceSubCategory)
                .AsEnumerable()
                .Select((g, i) => new { g, i })
                .SelectMany(
                       x => x.g.Select(
                                y => new { DenseRank = x.i + 1, y.ReferenceCodeId })).ToList();

            foreach (var row in lst)
            {
                // Dictionary.Add throws ArgumentException on a repeated key, so two codes with the
                // same sort order make this method throw.
                retval.Add(row.DenseRank, row.ReferenceCodeId);
            }
            return retval;
        }

        // Get Product Info For AC
        public static List<BELRANIXProductsInfoBO> GetProductInfoForAC(long inspectionRecordId, long siteSpecId)
        {
            try
            {
                var inspRecord = DBHelper._connection.Table<SM_IR_InspectionRecords>().Where(x => x.InspectionRecordsID == inspectionRecordId).FirstOrDefault();
                // The hull map id is preferred; if it is null or 0, the LLV image id is used; if
                // both are empty, 0 is passed, which matches every hull map and image.
                long hullMapIdOrIRLLVImageId = (inspRecord.HullMapId == null || inspRecord.HullMapId == 0) ? (inspRecord.IRLLVImageId == null || inspRecord.IRLLVImageId == 0) ? 0 : (long)inspRecord.IRLLVImageId : (long)inspRecord.HullMapId;

                // A missing TaskTypeCode is passed as 0. SSISystemPositionId goes through
                // Convert.ToInt32 before widening back to long.
                List<BELRANIXProductsInfoBO> prodInfo = ACIRDL.GetSiteSpecDataForAppyCoat(inspRecord.ProjectId, Convert.ToInt32(inspRecord.SSISystemPositionId), hullMapIdOrIRLLVImageId, inspRecord.TaskTypeCode.GetValueOrDefault());
                var IRProdLst = DBHelper._connection.Table<SM_IR_ProductsInfo>().Where(x => x.InspectionRecordId == inspectionRecordId && x.IsDeleted == false).ToList();
                // Saved values overlay computed products matched by Productid, using the first
                // saved row for each product. Products without a saved row keep their computed
                // values and default batches.
                foreach (BELRANIXProductsInfoBO prod in prodInfo)
                {
                    var savedProdInfo = IRProdLst.Where(x => x.Productid == prod.Productid).FirstOrDefault();
                    if (savedProdInfo != null)
                    {
                        var actualExtentCode = RCDL.GetReferenceCodeModel(savedProdInfo.ActualExtent.GetValueOrDefault());
                        prod.ActualExtent = savedProdInfo.ActualExtent;
                        if (actualExtentCode != null)
                        {
                            prod.ActualValueOfExtent = actualExtentCode.Value;
                        }
                        prod.ActualThinning = savedProdInfo.ActualThinning;
                        prod.LossFactor = savedProdInfo.LossFactor;
                        prod.ActualVolume = savedProdInfo.ActualVolume;
                        prod.InspectionRecordId = savedProdInfo.InspectionRecordId;
                        prod.recommVolume = savedProdInfo.RecommVolume;
                        prod.RecomExtent = savedProdInfo.RecomExtent;
                        prod.OtherRecomExtent = savedProdInfo.OtherRecomExtent;
                        prod.ProductsInfoId = savedProdInfo.ProductsInfoId;
                        prod.OtherExtent = savedProdInfo.OtherActualExtent;
                        prod.DryingAvgSurfaceTemp = savedProdInfo.DryingAvgSurfaceTemp;
                        // A product that already has saved info carries no default batches.
                        prod.batchSummaryBOs = null;
                    }
                }
                return prodInfo;
            }
            catch (Exception ex)
            {
                // Any exception, including a record id that does not exist, is logged and null is
                // returned, so callers must tell null apart from an empty list.
                DBHelper.TraceErrorLog(ex, 0, "", Models.IncompleteSyncStatus.OtherError, null);
                return null;
            }
        }
        public static string GetWeatherWindConditionForAC(long systemId)
        {
            try
            {
                // Uses the first position of this system that has a coating system, then returns
                // the ReferenceCode of its positional group. Any exception, such as no matching
                // row, yields null.
                long positionGroup = DBHelper._connection.Table<SM_SS_SystemPositions>().Where(x => x.IrSysPosId == systemId && x.MainCoatingSystemId != null).FirstOrDefault().PositionalGroup;
                return DBHelper._connection.Table<SM_SYS_ReferenceCodes>().Where(x => x.ReferenceCodeId == positionGroup).FirstOrDefault().ReferenceCode;
            }
            catch
            {
                return null;
            }
        }

        public static long GetTopProductData(string brandFamilyDetail)
        {
            // Returns the lowest ProductId for the brand family. The value is narrowed with
            // Convert.ToInt32 and widened back to long on return.
            var BrandfamilyInfo = DBHelper._connection.Table<SM_MD_Products>().Where(a => a.BrandFamilyDetail == brandFamilyDetail).OrderBy(x => x.ProductId).FirstOrDefault();
            var Info = Convert.ToInt32(BrandfamilyInfo.ProductId);
            return Info;
        }
        public static long GetTopProductData(long productId)
        {
            // Resolves the product's brand family first, then returns the lowest ProductId in that
            // family; a product can therefore map to a different id.
            var brandFamilyDetail = DBHelper._connection.Table<SM_MD_Products>().Where(a => a.ProductId == productId).FirstOrDefault().BrandFamilyDetail;
            var BrandfamilyInfo = DBHelper._connection.Table<SM_MD_Products>().Where(a => a.BrandFamilyDetail == brandFamilyDetail).OrderBy(x => x.ProductId).FirstOrDefault();
            var Info = Convert.ToInt32(BrandfamilyInfo.ProductId);
            return Info;
        }
    }
}
