/*
 * Reads and writes project batch summary rows in the local SQLite store through the `_connection`
 * that the class inherits from `DBHelper`, and maps between the stored `SM_BSR_BatchSummary` rows
 * and `BatchSummaryBO` objects with AutoMapper. `GetBatchSummaryDetailsByProjectId` builds one
 * combined list of product component rows followed by thinner rows. The filtered and grouped
 * readers below re-run that query and narrow its result. `UpdateBSRDetail` saves user edits: it
 * goes through `GetProductColour`, then `Update` or `Save`, and ends each item with
 * `DeleteEmptyBatchRows`. `SaveBatchSummaryData` stores batches that came from the server and
 * repoints IR components to local ids. Several writes use the shared `DataFlowClass.ProjectId`
 * rather than the item's own project id.
 */
using SQLite;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using System;
using System.Collections.ObjectModel;
using Sitemaster.Constants;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Utility;
using Sitemaster.Models;
using Sitemaster.Models.DBModels;

namespace Sitemaster.DataBase
{
    /// <summary>
    /// Data access for batch summary records, with component reference codes, products, thinners
    /// and factory sites used as lookups.
    /// </summary>
    public class BSRDL : DBHelper
    {
        #region GetBatchSummaryDetailsByProjectId Get all batch summary on basis of project id to populate on Batch Summary Record and IR

        /// <summary>
        /// Gets the batch summary details by project identifier.
        /// </summary>
        /// <param name="projectId">The project identifier.</param>
        /// <returns></returns>
        public List<BatchSummaryBO> GetBatchSummaryDetailsByProjectId(long projectId)
        {
            // Only non-deleted rows of the project are loaded. The lookup tables below are then
            // loaded for just the ids these rows use, so the joins that follow run in memory.
            var batchSummaryDetails = BSRDL._connection.Table<SM_BSR_BatchSummary>().Where(w => w.ProjectId == projectId && w.IsDeleted == false).ToList();
            var Siteidlist = batchSummaryDetails.Select(x => x.SiteId).Distinct().ToList();
            var factorySiteMaster = BSRDL._connection.Table<SM_FactorySitesMaster>().Where(x => Siteidlist.Contains(x.SiteId)).ToList();
            // Components are picked by their reference code text but joined by `ReferenceCodeId`
            // against each row's `CompNo`, so deleted codes never produce a product row.
            var componentRefrenceCodeDetails = BSRDL._connection.Table<SM_SYS_ReferenceCodes>().Where(w => w.IsDeleted != true && (w.ReferenceCode == "CMP01" || w.ReferenceCode == "CMP02" || w.ReferenceCode == "CMP03")).ToList();
            // `ProductId` is nullable on the stored row, and null ids are left out so the
            // `Contains` lookup only sees real keys.
            var ProductListofSummary = batchSummaryDetails.Where(a => a.ProductId != null).Select(x => x.ProductId).Distinct().ToList();
            var productCodeListMaster = BSRDL._connection.Table<SM_MD_Products>().Where(x => ProductListofSummary.Contains(x.ProductId)).ToList();            
            // Thinner rows are found through `ThinnerId` in the same way. A row that has both a
            // product and a thinner id can appear in both result lists.
            var ThinnerListSummary = batchSummaryDetails.Where(a => a.ThinnerId != null).Select(x => x.ThinnerId).Distinct().ToList();
            var ThinnerCodeListMaster = BSRDL._connection.Table<SM_MD_ProductThinner>().Where(x => ThinnerListSummary.Contains(x.Id)).ToList();
            // The product and component joins are inner joins. Rows without a product, or whose
            // CompNo is not one of the live CMP01 to CMP03 codes, are dropped here; thinner rows
            // come from the second query. The site is a left join, so a row without a matching
            // site still appears, and SiteCodeText is empty when SiteId is null or matches no site.
            var dataSource = batchSummaryDetails
                .Join(productCodeListMaster, BS => BS.ProductId, MD => MD.ProductId, (BS, MD) => new { BS, MD })
                .Join(componentRefrenceCodeDetails, a => a.BS.CompNo, RC => RC.ReferenceCodeId, (a, RC) => new { a, RC })
                .SelectMany(a => factorySiteMaster.Where(w => w.SiteId == a.a.BS.SiteId).DefaultIfEmpty(), (a, FSM) => new BatchSummaryBO
                {
                    BatchId = a.a.BS.BatchId,
                    ProjectId = projectId,
                    BatchCode = a.a.BS.BatchCode,
                    ProductId = a.a.BS.ProductId,
                    ComponentName = a.a.BS.IsSinglePackProduct == true ? "Batch no:" : a.RC.Value,
                    Colour = a.a.BS.Colour,
                    BrandFamilyDetail = a.a.MD.BrandFamilyDetail,
                    SiteCodeText = a.a.BS.SiteId != null && FSM != null ? FSM.SiteCode : string.Empty,
                    DefaultChecked = a.a.BS.DefaultChecked,
                    UsedInIR = a.a.BS.UsedInIR,
                    UsedInBSR = a.a.BS.UsedInBSR,
                    SiteId = a.a.BS.SiteId,
                    CompNo = a.a.BS.CompNo,
                    ProductFlag=true
                }).ToList();

            // Builds the thinner rows. `GroupJoin` with `DefaultIfEmpty` makes the site a left
            // join. `ThinnerId` is stored in `ProductId` and `ProductFlag` is false, so callers
            // filtering by `ProductId` tell the two kinds apart by the flag. The label is built
            // from `ThinnerNo`: an all-digit value such as "17" becomes "THINNER NO. 17", three
            // fixed codes get fixed labels, and anything else gets an empty label.
            var dataSourceOfThinner = batchSummaryDetails
                .Join(ThinnerCodeListMaster, BS => BS.ThinnerId, TD => TD.Id, (BS, TD) => new { BS, TD})
              .GroupJoin(factorySiteMaster, a => a.BS.SiteId, FSM => FSM.SiteId, (a, fsm) => new { a, fsm })
              .SelectMany(a => a.fsm.DefaultIfEmpty(), (a, _fsm) => new BatchSummaryBO
              {
                  BatchId = a.a.BS.BatchId,
                  ProjectId = projectId,
                  BatchCode = a.a.BS.BatchCode,
                  ProductId = a.a.BS.ThinnerId,
                  ComponentName = "Batch no:",
                  Colour = a.a.BS.Colour,
                  BrandFamilyDetail = IsNumeric(a.a.TD.ThinnerNo) ? "THINNER NO. " + a.a.TD.ThinnerNo : a.a.TD.ThinnerNo == "STY" ? "STYRENE" : a.a.TD.ThinnerNo == "VLT" ? "VINYLTOLUENE" : a.a.TD.ThinnerNo == "JWS" ? "Valdalor White SPIRIT" : string.Empty,
                  SiteCodeText = a.a.BS.SiteId != null && _fsm != null ? _fsm.SiteCode : string.Empty,
                  DefaultChecked = a.a.BS.DefaultChecked,
                  UsedInIR = a.a.BS.UsedInIR,
                  UsedInBSR = a.a.BS.UsedInBSR,
                  SiteId = a.a.BS.SiteId,
                  CompNo = a.a.BS.CompNo,
                  ProductFlag=false
              }).ToList();

            // The list from `ToList` is never null, so the check only skips the merge when there
            // are no thinner rows.
            if (dataSourceOfThinner != null && dataSourceOfThinner.Count() > 0)
            {
                // Thinner rows with an empty label, whose `ThinnerNo` is neither all digits nor
                // one of the three codes, are dropped. Product rows stay first in the returned
                // list.
                dataSource.AddRange(dataSourceOfThinner.Where(a => a.BrandFamilyDetail != string.Empty).ToList());
            }
            return dataSource;
        }

        #endregion GetBatchSummaryDetailsByProjectId
        /// <summary>
        /// Builds in-memory batch summary entries, one per component of the product, and appends
        /// them to `product.batchSummaryBOs`. Nothing is written to the database here.
        /// </summary>
        public void AddBSRProduct(BELRANIXProductsInfoBO product, long ProjectId)
        {
            // Each of these lookups returns 0 when its code is missing, and that 0 then becomes
            // the entry's `CompNo`.
            long comp01 = GetBatchNumberID("CMP01");
            long comp02 = GetBatchNumberID("CMP02");
            long comp03 = GetBatchNumberID("CMP03");
            // `int.Parse` throws `FormatException` for a non-numeric count. A count of 0 adds
            // nothing. Counts above three still add only three entries, because only the indexes 0
            // to 2 are handled.
            int componentCount = int.Parse(product.ComponentCount);
            if(product.batchSummaryBOs==null)
            {
                product.batchSummaryBOs = new List<BatchSummaryBO>();
            }
            for (int i = 0; i < componentCount; i++)
            {
                // Picks the lowest `ProductId` sharing the brand family, or 0 when none exists.
                // The query does not depend on `i`, so every entry gets the same id.
                long productId = BSRDL._connection.Table<SM_MD_Products>().Where(a => a.BrandFamilyDetail == product.BrandFamilyDetail).OrderBy(mdrLatest => mdrLatest.ProductId).Select(mdrLatest => mdrLatest.ProductId)
                 .FirstOrDefault();
                // Example: a `ComponentCount` of "2" adds a CMP01 entry and a CMP02 entry, each
                // with its colour passed through `GetProductColour`.
                if (i == 0)
                {
                    BatchSummaryBO objComponent1 = new BatchSummaryBO
                    {
                        ProjectId = ProjectId,
                        Colour = GetProductColour(product.BrandFamilyDetail, comp01, product.Colour),
                        BrandFamilyDetail = product.BrandFamilyDetail,
                        ProductId = productId,
                        CompNo = comp01
                    };
                    product.batchSummaryBOs.Add(objComponent1);
                }

                if (i == 1)
                {
                    BatchSummaryBO objCompoment2 = new BatchSummaryBO
                    {
                        ProjectId = ProjectId,
                        Colour = GetProductColour(product.BrandFamilyDetail, comp02, product.Colour),
                        BrandFamilyDetail = product.BrandFamilyDetail,
                        ProductId = productId,
                        CompNo = comp02
                    };
                    product.batchSummaryBOs.Add(objCompoment2);
                }

                if (i == 2)
                {
                    BatchSummaryBO objCompoment3 = new BatchSummaryBO
                    {
                        ProjectId = ProjectId,
                        Colour = GetProductColour(product.BrandFamilyDetail, comp03, product.Colour),
                        BrandFamilyDetail = product.BrandFamilyDetail,
                        ProductId = productId,
                        CompNo = comp03
                    };
                    product.batchSummaryBOs.Add(objCompoment3);
                }
            }
        }

        /// <summary>
        /// Check Number or Not
        /// </summary>
        /// <param name="ThinnerNo">The thinner number.</param>
        /// <returns></returns>
        public bool IsNumeric(string ThinnerNo)
        {
            // Every character must satisfy `Char.IsDigit`, which also accepts non-ASCII Unicode
            // digits. An empty string returns true because the loop never runs.
            foreach (char c in ThinnerNo)
            {
                if (!Char.IsDigit(c))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Gets the batch summary product details by project identifier.
        /// </summary>
        /// <param name="projectId">The project identifier.</param>
        /// <param name="productId">The product identifier.</param>
        /// <returns></returns>
        internal List<BatchSummaryBO> GetBatchSummaryProductDetailsByProjectId(long projectId, long productId,bool ProductFlag)
        {
            // Re-runs the full project query, then keeps one product's rows. `ProductFlag` is
            // needed because thinner rows reuse `ProductId` for the thinner id. The result is
            // ordered by component, then colour.
            return GetBatchSummaryDetailsByProjectId(projectId).Where(W => (W.ProjectId == projectId) && W.ProductId == productId && W.ProductFlag == ProductFlag).OrderBy(x => x.CompNo).ThenBy(o => o.Colour).ToList();
        }

        /// <summary>
        /// Gets the batch summary product list.
        /// </summary>
        /// <param name="projectId">The project identifier.</param>
        /// <returns></returns>
        internal List<BatchSummaryBO> GetBatchSummaryProductList(long projectId)
        {
            // Keeps the first row for each `BrandFamilyDetail` in combined order. Where a product
            // row and a thinner row share a label, the product row wins.
            return GetBatchSummaryDetailsByProjectId(projectId).GroupBy(g => g.BrandFamilyDetail).Select(s => s.First()).ToList();
        }

        /// <summary>
        /// Fetches the manufacture nation code.
        /// </summary>
        /// <param name="siteId">The site identifier.</param>
        /// <returns></returns>
        internal string FetchManufactureNationCode(long? siteId)
        {
            // Loads the whole site table into memory before filtering. Returns null when no site
            // has the given id.
            return BSRDL._connection.Table<SM_FactorySitesMaster>().ToList().Where(x => x.SiteId == siteId).Select(x => x.SiteCode).FirstOrDefault();
        }

        /// <summary>
        /// Gets all manufacture nation list.
        /// </summary>
        /// <returns>List of all manufacturing nation</returns>
        public List<SM_FactorySitesMaster> GetAllManufactureNationList()
        {
            // Returns every site row with no filter.
            return BSRDL._connection.Table<SM_FactorySitesMaster>().ToList();
        }

        #region  GetBatchNumberID Get the Batch number ID
        /// <summary>
        /// Gets the batch number identifier.
        /// </summary>
        /// <param name="comp_RefrerenceCode">The comp_ refrerence code.</param>
        /// <returns></returns>
        internal long GetBatchNumberID(string comp_RefrerenceCode)
        {
            // Returns the first matching id, or 0 when no row matches. Deleted reference codes are
            // matched here as well.
            return BSRDL._connection.Table<SM_SYS_ReferenceCodes>().Where(compId => compId.ReferenceCode == comp_RefrerenceCode).Select(compId => compId.ReferenceCodeId)
                 .FirstOrDefault();
        }
        #endregion GetBatchNumberID
        #region GetCompCode to Fetch the Comp Protected Refrerence Code
        /// <summary>
        /// Gets the comp code.
        /// </summary>
        /// <param name="comp_RefrerenceId">The comp_ refrerence identifier.</param>
        /// <returns></returns>
        internal string GetCompCode(long comp_RefrerenceId)
        {
            // Reverse lookup of the method above. Returns null when the id is unknown.
            return BSRDL._connection.Table<SM_SYS_ReferenceCodes>().Where(compId => compId.ReferenceCodeId == comp_RefrerenceId).Select(compId => compId.ReferenceCode)
                 .FirstOrDefault();
        }
        #endregion GetCompCode to Fetch the Comp Protected Refrerence Code
        /// <summary>
        /// Method to update colour, batch code and manufacturing nation value to BSR Batch Summary Table.
        /// </summary>
        /// <param name="bsrData">The BSR Data.</param>
        /// <returns></returns>
        public bool UpdateBSRDetail(ObservableCollection<BatchSummaryBO> bsrData)
        {
            // Declared outside the `try` so the `catch` can log the project id of the row last
            // worked on.
            var batchData = new SM_BSR_BatchSummary();
            // Returns true when every item is processed, including when `bsrData` is null. Any
            // exception is logged and turns into false, and items already written stay written.
            try
            {
                if (bsrData != null)
                {
                    foreach (var item in bsrData)
                    {
                        // Items missing a site or a batch code are skipped and are not written at
                        // all.
                        if (item.SiteId != null && item.BatchCode != null)
                        {
                            // `CompNo` must be set on every kept item, since `.Value` is read
                            // below.
                            var BrandFamilyDetail = BSRDL._connection.Table<SM_MD_Products>().Where(a => a.ProductId == item.ProductId).Select(a => a.BrandFamilyDetail).ToList().FirstOrDefault();
                            // `productIdLatest` is the first product in table order that shares
                            // the item's brand family. It is used only to match existing rows,
                            // while the save keeps the item's own `ProductId`.
                            var productIdLatest = BSRDL._connection.Table<SM_MD_Products>().Where(a => a.BrandFamilyDetail == BrandFamilyDetail).Select(a => a.ProductId).FirstOrDefault();
                            // The colour is normalised before matching, so a colour that reads
                            // "N/A" for this component compares equal to the stored row.
                            var objColour = GetProductColour(BrandFamilyDetail, item.CompNo.Value, item.Colour);

                            /*BSR modification for each project. if exist present data else create */
                            batchData = BSRDL._connection.Table<SM_BSR_BatchSummary>().Where(a => a.BatchId == item.BatchId && a.IsDeleted == false).FirstOrDefault();

                            // No live row has this `BatchId`, as with a new item whose id is 0.
                            if (batchData == null)
                            {
                                // Looks for an identical live row in the current project, by
                                // product, component, colour, batch code and site. If one exists
                                // it is reused rather than duplicated, and its id and colour are
                                // copied back to the item.
                                batchData = BSRDL._connection.Table<SM_BSR_BatchSummary>().Where(a => a.ProjectId == DataFlowClass.ProjectId && a.ProductId == productIdLatest && a.CompNo == item.CompNo && a.Colour == objColour && a.BatchCode == item.BatchCode && a.SiteId == item.SiteId && a.IsDeleted == false).FirstOrDefault();
                                if (batchData != null)
                                {
                                    Update(batchData);
                                    item.Colour = objColour;
                                    item.BatchId = batchData.BatchId;
                                }
                                else
                                {
                                    // `Save` inserts the row and writes the new local id back to
                                    // `item.BatchId`.
                                    Save(item, objColour);
                                }
                            }
                            else
                            {
                                // A batch already referenced by an IR component is left untouched,
                                // so earlier inspection records keep their batch code and site; so
                                // is one the server has (a WebBatchId), as an edited batch is never
                                // sent up. The edit then goes to a matching row or a new one instead.
                                if ((batchData.WebBatchId == null || batchData.WebBatchId == default(long)) && BSRDL._connection.Table<SM_IR_AC_Component>().Where(w => w.BatchId == batchData.BatchId).ToList().Count() == 0)
                                {
                                    // Only batch code and site are edited in place, and colour,
                                    // product and component stay as stored.
                                    batchData.BatchCode = item.BatchCode;
                                    batchData.SiteId = item.SiteId;
                                    Update(batchData);
                                }
                                else
                                {
                                    // Same duplicate check as above, so a locked batch's edit
                                    // reuses an identical row when there is one.
                                    batchData = BSRDL._connection.Table<SM_BSR_BatchSummary>().Where(a => a.ProjectId == DataFlowClass.ProjectId && a.ProductId == productIdLatest && a.CompNo == item.CompNo && a.Colour == objColour && a.BatchCode == item.BatchCode && a.SiteId == item.SiteId && a.IsDeleted == false).FirstOrDefault();
                                    if (batchData != null)
                                    {
                                        Update(batchData);
                                        item.Colour = objColour;
                                        item.BatchId = batchData.BatchId;
                                    }
                                    else
                                    {
                                        Save(item, objColour);
                                    }
                                }
                            }
                            // After each saved item, placeholder rows for the same product,
                            // component and colour that have neither a site nor a batch code are
                            // deleted.
                            DeleteEmptyBatchRows(DataFlowClass.ProjectId, item.ProductId.Value, item.CompNo.Value, objColour);
                        }
                            
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                // The logged project id comes from the last row looked up, or from
                // `DataFlowClass.ProjectId` when that lookup found nothing.
                BSRDL.TraceErrorLog(ex, batchData != null ? batchData.ProjectId : DataFlowClass.ProjectId, "", IncompleteSyncStatus.OtherError, null); return false;
            }
        }

        /// <summary>
        /// Marks the batch summary as used in IR and updates it in the BSR Batch Summary Table.
        /// </summary>
        /// <param name="batchData">The batch summary.</param>
        private void Update(SM_BSR_BatchSummary batchData)
        {
            // Every row reused or edited through `UpdateBSRDetail` is marked as used in IR.
            batchData.UsedInIR = true;

            // A site id of 0 is stored as null, so it counts as no site.
            batchData.SiteId = batchData.SiteId == 0 ? null : batchData.SiteId;

            // `DateTime.Now.ToUniversalTime()` gives the same instant as `DateTime.UtcNow`.
            batchData.UpdatedDate = DateTime.Now.ToUniversalTime();

            BSRDL._connection.Update(batchData);
        }
        /// <summary>
        /// Inserts a new record with the given colour into the BSR Batch Summary Table.
        /// </summary>
        /// <param name="item">The batch summary.</param>
        /// <param name="colour">The colour.</param>
        public void Save(BatchSummaryBO item, string colour)
        {
            // The item is changed in place, so the caller's object matches the stored row after
            // the insert.
            item.Colour = colour;
            // `BatchId` is reset to 0 so the mapped row does not carry an old id into the insert.
            item.BatchId = 0;
            item.UsedInIR = true;
            item.DefaultChecked = false;
            item.UsedInBSR = false;
            item.SiteId = item.SiteId == 0 ? null : item.SiteId;
            item.CreatedDate = DateTime.Now.ToUniversalTime();

            var mobileModel = Mapper.Map<SM_BSR_BatchSummary>(item);
            BSRDL._connection.Insert(mobileModel);
            // `last_insert_rowid()` reads the rowid of the latest insert on this connection, so it
            // must run on the same connection right after `Insert`.
            item.BatchId = _connection.ExecuteScalar<int>("SELECT last_insert_rowid()");
        }

        /// <summary>
        /// Method to check for new batches.
        /// </summary>
        /// <param name="bsrData">The BSR Data.</param>
        /// <returns></returns>
        public ObservableCollection<BatchSummaryBO> CheckForNewBatches(ObservableCollection<BatchSummaryBO> bsrData, long _inspectionRecordID)
        {
            var batchSummaryData = new ObservableCollection<BatchSummaryBO>();

            // Uses the first products-info row of the inspection record. Such a row must exist,
            // because its id is read on the next line.
            var productInfo = BSRDL._connection.Table<SM_IR_ProductsInfo>().Where(x => x.InspectionRecordId == _inspectionRecordID).FirstOrDefault();

            var IRComponent = BSRDL._connection.Table<SM_IR_AC_Component>().Where(x => x.ProductInfoId == productInfo.ProductsInfoId).ToList();

            // Keeps, in input order, the items whose `BatchId` no IR component of that
            // products-info refers to. The input collection is not changed.
            foreach (var item in bsrData)
            {
                if (IRComponent.Where(x => x.BatchId == item.BatchId).FirstOrDefault() == null)
                {
                    batchSummaryData.Add(item);
                }
            }

            return batchSummaryData;
        }
        #region GetNewlyAddedBSRData

        /// <summary>
        /// Gets the newly added BSR data.
        /// </summary>
        /// <param name="projectId">The project identifier.</param>
        /// <returns></returns>
        internal ObservableCollection<BatchSummaryBO> GetNewlyAddedBSRData(long projectId)
        {
            // Returns the project's rows that have no server id and whose `SiteId` is not 0. No
            // `IsDeleted` filter is applied.
            return AutoMapper.Mapper.Map<ObservableCollection<BatchSummaryBO>>(BSRDL._connection.Table<SM_BSR_BatchSummary>().Where(x => x.ProjectId == projectId && (x.WebBatchId == null || x.WebBatchId == default(long)) && x.SiteId != default(long)).ToList());
        }
        #endregion GetNewlyAddedBSRData
        /// <summary>
        /// Gets the component count for product.
        /// </summary>
        /// <param name="productId">The product identifier.</param>
        /// <returns></returns>
        public static string GetComponentCountForProduct(long productId)
        {
            // Returns the `Component` text of a live product.
            string component = BSRDL._connection.Table<SM_MD_Products>().Where(x => x.ProductId == productId && x.IsDeleted == false).Select(x => x.Component).FirstOrDefault();

            // A missing product, a deleted product or an empty value gives "0". Callers that parse
            // the value, as `AddBSRProduct` does, then get zero components.
            if (string.IsNullOrEmpty(component))
            {
                component = "0";
            }

            return component;
        }

        /// <summary>
        /// Saves the batch summary data.
        /// </summary>
        /// <param name="batchSummaryData">The batch summary data.</param>
        public void SaveBatchSummaryData(List<BatchSummaryBO> batchSummaryData)
        {
            try
            {
                foreach (var item in batchSummaryData)
                {

                    // An incoming item's `BatchId` is the server id. A stored row matches when its
                    // `WebBatchId` equals it, or when its local `BatchId` equals the
                    // `MobileBatchId` echoed back, within the same project.
                    var batchSummary = BSRDL._connection.Table<SM_BSR_BatchSummary>().Where(x => (x.WebBatchId == item.BatchId || x.BatchId == item.MobileBatchId) && x.ProjectId == item.ProjectId).FirstOrDefault();
                    bool isNew = batchSummary == null;


                    var model = AutoMapper.Mapper.Map<SM_BSR_BatchSummary>(item);
                    // A batch from the server keeps the server's id, so it is not sent again as new.
                    model.WebBatchId = item.BatchId;
                    if (isNew)
                    {
                        BSRDL._connection.Insert(model);
                    }
                    else
                    {
                        // The local key is kept so `Update` overwrites the existing row instead of
                        // missing it.
                        model.BatchId = batchSummary.BatchId;
                        // When the server echoes a mobile id, that id is used as the local key.
                        if (item.MobileBatchId.HasValue)
                        {
                            model.WebBatchId = item.BatchId;
                            model.BatchId = item.MobileBatchId.GetValueOrDefault();
                        }
                        BSRDL._connection.Update(model);
                    }
                }
                // Second pass over all IR components. Any component whose `BatchId` equals some
                // row's `WebBatchId` is repointed to that row's local `BatchId`. Every component
                // is written back, changed or not.
                foreach (var item in BSRDL._connection.Table<SM_IR_AC_Component>().ToList())
                {
                    var objComp = item;
                    var batchSummary = BSRDL._connection.Table<SM_BSR_BatchSummary>().Where(x => x.WebBatchId == objComp.BatchId).FirstOrDefault();
                    if (batchSummary != null)
                    {
                        objComp.BatchId = batchSummary.BatchId;
                    }
                    BSRDL._connection.Update(objComp);
                }
            }
            catch (Exception ex)
            {
                // Logs against the project of the first item, then raises one generic sync message
                // naming the batch summary step.
                BSRDL.TraceErrorLog(ex, batchSummaryData.FirstOrDefault().ProjectId, "", IncompleteSyncStatus.OtherError, null);
                throw new Exception(string.Format(ResourceConstants.SYNC_ERROR_MESSAGE_DURING, "Batch Summary"));
            }
        }

        /// <summary>
        /// Deletes the empty batch rows.
        /// </summary>
        /// <param name="projectId">The project identifier.</param>
        /// <param name="productId">The product identifier.</param>
        /// <param name="compNo">The comp no.</param>
        public void DeleteEmptyBatchRows(long projectId, long? productId, long? compNo, string Color)
        {
            try
            {
                // Colour is compared case-insensitively through `ToUpper`. Only live rows with
                // both `SiteId` and `BatchCode` null are removed, and they are removed by `Delete`
                // rather than by setting `IsDeleted`.
                foreach (var item in BSRDL._connection.Table<SM_BSR_BatchSummary>().Where(a => a.ProjectId == projectId && a.ProductId == productId && a.CompNo == compNo && a.Colour.ToUpper() == Color.ToUpper() && a.IsDeleted != true && a.SiteId == null && a.BatchCode == null)
                    .Select(IR => IR).ToList())
                {
                    BSRDL._connection.Delete(item);
                }

            }
            catch (Exception ex)
            {
                // Errors are logged and then rethrown as a sync message. Inside `UpdateBSRDetail`
                // that exception is caught there and makes it return false.
                BSRDL.TraceErrorLog(ex, projectId, "", IncompleteSyncStatus.OtherError, null);
                throw new Exception(string.Format(ResourceConstants.SYNC_ERROR_MESSAGE_DURING, "Batch Summary: Delete empty row"));
            }
        }

        /// <summary>
        /// Decides which components of a product carry a colour. The match uses the component's
        /// reference code and case-insensitive substrings of the product name.
        /// </summary>
        public string GetProductColour(string productName, long compNo, string colour)
        {
            // `compNo` is resolved to its reference code among non-deleted codes only. An unknown
            // or deleted id gives null.
            var compNoRefrenceCode = BSRDL._connection.Table<SM_SYS_ReferenceCodes>().Where(a => a.ReferenceCodeId == compNo && a.IsDeleted == false).Select(a => a.ReferenceCode).ToList().FirstOrDefault();
            string objColour = string.Empty;

            // For CMP01 and CMP03, products whose name contains one of three fixed fragments get
            // "N/A", and all others keep the given colour.
            if (compNoRefrenceCode == "CMP01" || compNoRefrenceCode == "CMP03")
            {
                if (productName.ToUpper().Contains("BALLOXY HB LIGHT") || productName.ToUpper().Contains("JOTACOTE UHB") || productName.ToUpper().Contains("MUKI"))
                {
                    objColour = "N/A";
                }
                else
                {
                    objColour = colour;
                }
            }
            else if (compNoRefrenceCode == "CMP02")
            {
                // CMP02 is the reverse case: example, a name without any of the fragments gives
                // "N/A".
                if (productName.ToUpper().Contains("BALLOXY HB LIGHT") || productName.ToUpper().Contains("JOTACOTE UHB") || productName.ToUpper().Contains("MUKI"))
                {
                    objColour = colour;
                }
                else
                {
                    objColour = "N/A";
                }
            }

            // Any other reference code, or none, returns an empty string.
            return objColour;
        }

        /// <summary>
        /// Fetches whether the product is a single pack product.
        /// </summary>
        /// <param name="productId">The product identifier.</param>
        /// <returns></returns>
        public static bool FetchIsSinglePackFlagforProduct(long productId)
        {
            // A null `IsSinglePackProduct` counts as false, and a missing product also gives false
            // as the default of `bool`.
            bool isSinglepackProduct = BSRDL._connection.Table<SM_MD_Products>().Where(a => a.ProductId == productId).Select(a => a.IsSinglePackProduct ?? false).ToList().FirstOrDefault();
            return isSinglepackProduct;
        }
    }
}
