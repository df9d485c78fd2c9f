/*
 * Assembles the coating-product list for one system position of a project from the SQLite tables
 * through the single static method FetchProductsForFI. It loads the position's main coating
 * system, that system's coats, their site-spec and master products, and the progressed inspection
 * records. It then sums inspection progress per task sequence to decide which coats are Open. A
 * second pass totals extent times progress to set each item's coat type and builds up to three
 * component entries with default batch codes. Every read goes through the _connection inherited
 * from DBHelper, and the result is sorted by SNo, then MainSeqNo.
 */
using System;
using System.Linq;
using Sitemaster.Models;
using System.Collections.Generic;
using Sitemaster.Models.BusinessModel;
using SQLite;
using Sitemaster.Models.DBModels;

namespace Sitemaster.DataBase
{
    /// <summary>
    /// IP P-DL(Inspection Point Progress Data Access)
    /// </summary>
    public partial class FIIRDL : DBHelper
    {
        /// <summary>
        /// Fetches the products for IP P.
        /// </summary>
        /// <returns>ProductsInfo.</returns>
        /// <param name="projectId">Project identifier.</param>
        /// <param name="IRsysPosId">IR sys position identifier.</param> 
        /// <param name="hullMapId">Hull map identifier.</param> 
        /// <param name="inspectionRecordsId">Inspection records identifier.</param> 
        public static List<BELRANIXProductsInfoBO> FetchProductsForFI(long projectId, long IRsysPosId, long hullMapId, long inspectionRecordsId)
        {
            // The table query lambdas read the parameters through this anonymous object rather
            // than through the parameters themselves.
            var irv = new
            {
                projectId = projectId,
                IRsysPosId = IRsysPosId,
                hullMapId = hullMapId,
                inspectionRecordsId = inspectionRecordsId
            };
            try
            {
                // Only live positions that have a main coating system are kept, so a position
                // without one yields no products at all.
                var systemPositions = _connection.Table<SM_SS_SystemPositions>().Where(a => (a.ProjectId == irv.projectId && a.IrSysPosId == irv.IRsysPosId && a.IsDeleted == false) && a.MainCoatingSystemId != null).ToList();
                // Both ids come from the first matching position; when none match, both are the
                // default value and the coat query finds whatever matches that default.
                var mainCoatingSystemId = systemPositions.Select(c => c.MainCoatingSystemId).FirstOrDefault();
                var siteSpecId = systemPositions.Select(c => c.SiteSpecId).FirstOrDefault();

                var mainSystemCoatssitespecList = _connection.Table<SM_SS_MainSystemCoats>().Where(a => a.MainCoatingSystemId == mainCoatingSystemId && a.SiteSpecId == siteSpecId && a.IsDeleted == false).ToList();
                // This one list serves three later joins: it maps each coat's Type to its code, it
                // maps each record's task type, and it maps ActualExtent to an extent value.
                var referenceCodeList = _connection.Table<SM_SYS_ReferenceCodes>().Where(a => (a.ReferenceCategory == "CoatType" || a.ReferenceCategory == "IRExtentPercentage" || a.ReferenceCategory == "TaskType") && a.IsDeleted == false).ToList();
                var _mainSystemCoatIdList = new List<long?>();
                foreach (var item in mainSystemCoatssitespecList)
                {
                    _mainSystemCoatIdList.Add(item.Id);
                }

                // Site-spec products belonging to any of the collected coats; MasterProductId then
                // links each one to its master product row.
                var ssproductList = _connection.Table<SM_SS_Products>().Where(a => _mainSystemCoatIdList.Contains(a.MainSystemCoatId) && a.IsDeleted == false).ToList();
                var _productIdList = ssproductList.Select(a => a.MasterProductId).ToList();

                var mdProductsList = _connection.Table<SM_MD_Products>().Where(a => _productIdList.Contains(a.ProductId)).ToList();

                // A hullMapId of 0 disables the hull-map filter, and an inspectionRecordsId of 0
                // excludes nothing; otherwise that record is left out. Only progressed, live
                // records whose NonSpecCCSFlag is not true are counted.
                var inspectionRecordsList = _connection.Table<SM_IR_InspectionRecords>().Where(a => a.ProjectId == irv.projectId && a.SSISystemPositionId == irv.IRsysPosId && (a.HullMapId == irv.hullMapId || a.IRLLVImageId == irv.hullMapId || irv.hullMapId == 0L) && a.IsDeleted == (Boolean?)false && a.WorkstepProgressed == true && (a.NonSpecCCSFlag != true || a.NonSpecCCSFlag == null) && (a.InspectionRecordsID != irv.inspectionRecordsId || irv.inspectionRecordsId == 0L)).ToList();
                var _inspectionRecordsList = inspectionRecordsList.Select(c => c.InspectionRecordsID).ToList();

                var productsInfoList = _connection.Table<SM_IR_ProductsInfo>().Where(a => _inspectionRecordsList.Contains(a.InspectionRecordId) && a.IsDeleted == false).ToList();
                var taskTypeCodeList = _connection.Table<SM_IR_TaskTypeCodes>().ToList();

                // The task type with code FISNP is treated as the final task; every other task
                // type counts as an earlier step.
                var _finalReferenceCodeId = _connection.Table<SM_SYS_ReferenceCodes>().Where(a => a.ReferenceCategory == "TaskType" && a.IsDeleted == false && a.ReferenceCode == "FISNP").Select(Ref => Ref.ReferenceCodeId).FirstOrDefault();

                var BELRANIXList = new List<BELRANIXProductsInfoBO>();

                // Records are matched to their task type code, then grouped by sequence and code
                // with progress summed. For example, two sequence-3 records with progress 60 and
                // 40 give one group with SumProgress 100.
                var groupedData = inspectionRecordsList.Join(taskTypeCodeList, ir => ir.TaskTypeCode, taskType => taskType.ReferenceCodeId
                , (ir, taskType) => new
                {
                    taskType.TaskSequence,
                    taskTypeCode = taskType.ReferenceCodeId,
                    ir.InspectionProgress
                }).ToList().GroupBy(c => new { c.TaskSequence, TaskTypeCode = c.taskTypeCode }).
                               Select(a => new
                               {
                                   Sequence = a.Key.TaskSequence,
                                   SumProgress = a.Sum(c => c.InspectionProgress),
                                   TaskTypeCode = a.Key.TaskTypeCode
                               }).ToList();
                var prevTaskSequence = 0L;
                decimal? prevCoatInspectionProgress = 0.0M;
                decimal? currentFIInspectonProgress = 0.0M;
                if (groupedData != null && groupedData.Count() > 0)
                {
                    // If every group's task type is the final one, the previous sequence stays 0.
                    prevTaskSequence = groupedData.Where(a => a.TaskTypeCode != _finalReferenceCodeId).Select(c => c.Sequence).DefaultIfEmpty().Max();
                    // If several task types share that sequence, only the first group's sum is
                    // taken.
                    prevCoatInspectionProgress = groupedData.Where(c => c.Sequence == prevTaskSequence).Select(a => a.SumProgress).FirstOrDefault();
                    // Progress already recorded against the final task type; with no such group
                    // this falls back to the default value.
                    currentFIInspectonProgress = groupedData.Where(c => c.TaskTypeCode == _finalReferenceCodeId).Select(a => a.SumProgress).FirstOrDefault();
                }
                // Position, coat, site-spec product, master product and coat-type code are chained
                // by inner joins, so a row missing at any link drops the product. A coat is Open
                // only when its TaskSequence is the previous step, that step is at least 100 and
                // the final step is under 100. Example: previous step summed to 100 and final at
                // 40, so coats at that sequence are Open and all others Closed.
                BELRANIXList = systemPositions.Join(mainSystemCoatssitespecList, sp => sp.MainCoatingSystemId, msc => msc.MainCoatingSystemId, (sp, msc) => new { sp, msc })
                          .Join(ssproductList, a => a.msc.Id, ss => ss.MainSystemCoatId, (a, ss) => new { a, ss })
                          .Join(mdProductsList, a => a.ss.MasterProductId, md => md.ProductId, (a, md) => new { a, md })
                          .Join(referenceCodeList, a => a.a.a.msc.Type, referen => referen.ReferenceCodeId, (a, referen) => new BELRANIXProductsInfoBO

                          {
                              MasterProductId = a.md.ProductId,
                              Productid = a.a.ss.MasterProductId ?? 0,
                              BELRANIXStatus = ((prevTaskSequence == referen.TaskSequence) && (prevCoatInspectionProgress >= 100) && (currentFIInspectonProgress < 100)) ? "Open" : "Closed",
                              SNo = a.a.ss.SNo,
                              SystemPosition = a.a.a.sp.Description,
                              SystemPosId = a.a.a.sp.SystemPosId,
                              IrSysPostionId = a.a.a.sp.IrSysPosId,
                              SSMainSystemCoatsId = a.a.a.msc.MainCoatingSystemId,
                              CoatType = referen.ReferenceCode,
                              ComponentCount = a.a.ss.ComponentCount,
                              Colour = a.a.ss.Colour,
                              BrandFamilyDetail = a.md.BrandFamilyDetail,
                              BreadCrumbs1 = referen.BreadCrumbs1,
                              CoatingDescription = referen.Description,
                              MainSeqNo = referen.TaskSequence,
                              IsSingleUnit = a.a.a.sp.IsSingleUnit
                          }).ToList();

                foreach (var imp in BELRANIXList)
                {
                    var irBatchSummary = new List<IRBatchSummaryDetailsBO>();

                    // Joins records to their product infos and task types, then left-joins
                    // ActualExtent to a reference code. Rows with an ActualExtent that matches no
                    // code are dropped. Otherwise the extent is that code's Value, or
                    // OtherActualExtent (0 if null) when ActualExtent is null. The query uses only
                    // the lists loaded above, not imp.
                    var irCalculation = inspectionRecordsList.Join(productsInfoList, ir => ir.InspectionRecordsID, prodInfo => prodInfo.InspectionRecordId, (ir, prodInfo) => new { ir, prodInfo }).Join(referenceCodeList, a => a.ir.TaskTypeCode, taskType => taskType.ReferenceCodeId, (a, taskType) => new { a, taskType }).GroupJoin(referenceCodeList, a => a.a.prodInfo.ActualExtent, Ref => Ref.ReferenceCodeId, (a, refern) => new { a, refern }).SelectMany(a => a.refern.DefaultIfEmpty(), (a, _refern) => new { a, _refern }).Where(a => a.a.a.a.prodInfo.ActualExtent == null || a._refern != null).Select(a => new
                    {
                        ExtentValue = a.a.a.a.prodInfo.ActualExtent != null ? Convert.ToDecimal(a._refern.Value) : a.a.a.a.prodInfo.OtherActualExtent ?? 0,
                        InspectionProgress = a.a.a.a.ir.InspectionProgress
                    }).ToList();

                    var result = 0.0M;
                    for (var i = 0; i < irCalculation.Count(); i++)
                    {
                        // Each row adds extent percent times progress. Example: extent 50 at
                        // progress 100 adds 50, so two such rows total 100.
                        result = result + (((irCalculation[i].ExtentValue / (Convert.ToDecimal(100))) * Convert.ToDecimal(irCalculation[i].InspectionProgress)));
                    }
                    imp.CalculatedExtentVal = result;
                    // Convert.ToInt32 rounds to the nearest whole number, so 99.6 counts as 100
                    // and gives FC, while 100.6 becomes 101 and gives TU. SC is never replaced.
                    if (Convert.ToInt32(imp.CalculatedExtentVal) == 100 && imp.CoatType != "SC")
                    {
                        imp.CoatType = "FC";
                    }
                    else if (imp.CoatType != "SC")
                    {
                        imp.CoatType = "TU";
                    }
                    else
                    {
                        imp.CoatType = "SC";
                    }

                    var brandfamilydetail = imp.BrandFamilyDetail;
                    // Batch lookups use the lowest ProductId sharing this brand family, not the
                    // item's own product id; when nothing matches this is 0.
                    var productIdLatest = _connection.Table<SM_MD_Products>().Where(a => a.BrandFamilyDetail == brandfamilydetail).OrderBy(mdrLatest => mdrLatest.ProductId).Select(mdrLatest => mdrLatest.ProductId).FirstOrDefault();
                    // Only components 1 to 3 produce entries, so a larger ComponentCount adds
                    // nothing further and a count of 0 or less leaves the list empty.
                    for (var i = 1; i <= Convert.ToInt32(imp.ComponentCount); i++)
                    {
                        var objColor = string.Empty;
                        long component;

                        if (i == 1)
                        {
                            // The component number is the reference code id of CMP01, or 0 if that
                            // code is missing.
                            component = _connection.Table<SM_SYS_ReferenceCodes>().Where(a => a.ReferenceCode == "CMP01" && a.IsDeleted == false).Select(Reference => Reference.ReferenceCodeId).FirstOrDefault();
                            // The uppercase comparison makes the match ignore case. For the three
                            // listed brand families, component 1 is looked up with colour N/A; for
                            // all others it uses the item's colour.
                            if ((brandfamilydetail.ToUpper() == "BALLOXY HB LIGHT" || brandfamilydetail.ToUpper() == "JOTACOTE UHB" || brandfamilydetail.ToUpper().Contains("MUKI")))
                            {
                                objColor = "N/A";
                            }
                            else
                            {
                                objColor = imp.Colour;
                            }
                            // Only a batch marked DefaultChecked for this project, product,
                            // component and colour is used; when none exists the entry keeps only
                            // its component number.
                            var defaultBatch = _connection.Table<SM_BSR_BatchSummary>().Where(a => a.ProjectId == irv.projectId && a.ProductId == productIdLatest && a.CompNo == component && a.Colour == objColor && a.DefaultChecked == true && a.IsDeleted == false).FirstOrDefault();
                            var batchDetails = new IRBatchSummaryDetailsBO();

                            // Each entry fills only its own letter's fields (A here, B and C
                            // below), so the list holds one partly filled object per component.
                            batchDetails.compNoA = Convert.ToInt32(component);
                            if (defaultBatch != null)
                            {
                                batchDetails.SiteIdA = defaultBatch.SiteId;
                                batchDetails.BatchCodeA = defaultBatch.BatchCode;
                            }
                            irBatchSummary.Add(batchDetails);
                        }

                        if (i == 2)
                        {
                            // Same lookup for the second component, using code CMP02.
                            component = _connection.Table<SM_SYS_ReferenceCodes>().Where(a => a.ReferenceCode == "CMP02" && a.IsDeleted == false).Select(Reference => Reference.ReferenceCodeId).FirstOrDefault();
                            // For the second component the colour rule is reversed: the listed
                            // brand families use the item's colour and all others use N/A.
                            if ((brandfamilydetail.ToUpper() == "BALLOXY HB LIGHT" || brandfamilydetail.ToUpper() == "JOTACOTE UHB" || brandfamilydetail.ToUpper().Contains("MUKI")))
                            {

                                objColor = imp.Colour;
                            }
                            else
                            {
                                objColor = "N/A";
                            }
                            var defaultBatch = _connection.Table<SM_BSR_BatchSummary>().Where(a => a.ProjectId == irv.projectId && a.ProductId == productIdLatest && a.CompNo == component && a.Colour == objColor && a.DefaultChecked == true && a.IsDeleted == false).FirstOrDefault();
                            var batchDetails = new IRBatchSummaryDetailsBO
                            {
                                compNoB = Convert.ToInt32(component)
                            };
                            if (defaultBatch != null)
                            {
                                batchDetails.SiteIdB = defaultBatch.SiteId;
                                batchDetails.BatchCodeB = defaultBatch.BatchCode;
                            }
                            irBatchSummary.Add(batchDetails);
                        }
                        if (i == 3)
                        {
                            // Same lookup for the third component, using code CMP03; its colour
                            // rule matches the first component's.
                            component = _connection.Table<SM_SYS_ReferenceCodes>().Where(a => a.ReferenceCode == "CMP03" && a.IsDeleted == false).Select(Reference => Reference.ReferenceCodeId).FirstOrDefault();
                            if ((brandfamilydetail.ToUpper() == "BALLOXY HB LIGHT" || brandfamilydetail.ToUpper() == "JOTACOTE UHB" || brandfamilydetail.ToUpper().Contains("MUKI")))
                            {

                                objColor = "N/A";
                            }
                            else
                            {
                                objColor = imp.Colour;
                            }
                            var defaultBatch = _connection.Table<SM_BSR_BatchSummary>().Where(a => a.ProjectId == irv.projectId && a.ProductId == productIdLatest && a.CompNo == component && a.Colour == objColor && a.DefaultChecked == true && a.IsDeleted == false).FirstOrDefault();
                            var batchDetails = new IRBatchSummaryDetailsBO
                            {
                                compNoC = Convert.ToInt32(component)
                            };
                            if (defaultBatch != null)
                            {
                                batchDetails.SiteIdC = defaultBatch.SiteId;
                                batchDetails.BatchCodeC = defaultBatch.BatchCode;
                            }
                            irBatchSummary.Add(batchDetails);
                        }
                    }
                    // The batch list replaces any earlier value on the item.
                    imp.IRBatchSummary = irBatchSummary;
                }
                // Items are sorted by SNo, and items with equal SNo by their coat's task sequence.
                return BELRANIXList.OrderBy(x => x.SNo).ThenBy(y => y.MainSeqNo).ToList();
            }
            catch (Exception ex)
            {
                // Any failure while querying or building the list is passed on to the caller.
                throw ex;
            }
        }
    }
}
