/*
 * Saves the scanned product list of one inspection record into the local SQLite store. Products
 * missing from the list are soft-deleted, and each remaining product is updated or inserted along
 * with its additional coats and batch-component links. The record's task type is resolved to a
 * reference code twice: once among all codes and once among non-deleted codes only. The first
 * user-details row supplies the id stamped on every created or updated row. For an "FISNP"
 * activity on a non-rework record, the method only soft-deletes the record's products and their
 * children and then returns.
 */
using SQLite;
using Sitemaster.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using Sitemaster.Models.DBModels;
namespace Sitemaster.DataBase
{
    // Inspection
    public partial class IRCommonDL : DBHelper
    {

        //SAVE product details after product scan -- from createproduct controller
        public void SaveProductInfo(List<SM_IR_ProductsInfo> productsInfo, long InspectionRecordID)
        {
            //get the task type & activity
            string activityCode, activeActivityCode;
            long? taskType;
            long CurrentUserId;

            // The record must exist, because the next line reads TaskTypeCode from it without a
            // null check.
            var inspectionRecord = _connection.Table<SM_IR_InspectionRecords>().Where(a => a.InspectionRecordsID == InspectionRecordID).FirstOrDefault();
            taskType = inspectionRecord.TaskTypeCode;
            // This lookup ignores IsDeleted, so a deleted reference code still drives the FISNP
            // branch. The next lookup yields null for a deleted code, which turns off the
            // single-coat skip further down.
            activityCode = _connection.Table<SM_SYS_ReferenceCodes>().Where(a => a.ReferenceCodeId == taskType).Select(a => a.ReferenceCode).ToList().FirstOrDefault();
            activeActivityCode = _connection.Table<SM_SYS_ReferenceCodes>().Where(a => a.ReferenceCodeId == taskType && a.IsDeleted == false).Select(a => a.ReferenceCode).ToList().FirstOrDefault();
            // ElementAt(0) needs at least one user-details row. Its EmployeeId becomes CreatedBy
            // and UpdatedBy on everything written below.
            CurrentUserId = _connection.Table<SM_Mob_UserDetails>().ToList().ElementAt(0).EmployeeId;


            // delete the products in that task (because....hmmm  this will make any products disappear)
            if (activityCode == "FISNP" && (inspectionRecord.Rework == false || inspectionRecord.Rework == null))
            {
                // Every product row of the record is marked, including ones already soft-deleted.
                // Their components and additional coats are marked too, and nothing is physically
                // removed.
                foreach (var item in _connection.Table<SM_IR_ProductsInfo>().Where(a => a.InspectionRecordId == InspectionRecordID).ToList())
                {
                    item.IsDeleted = true;
                    _connection.Update(item);

                    foreach (var comp in _connection.Table<SM_IR_AC_Component>().Where(a => a.ProductInfoId == item.ProductsInfoId).ToList())
                    {
                        comp.IsDeleted = true;
                        _connection.Update(comp);
                    }
                    foreach (var addc in _connection.Table<SM_IR_AdditionalCoats>().Where(a => a.ProductsInfoId == item.ProductsInfoId).ToList())
                    {
                        addc.IsDeleted = true;
                        _connection.Update(addc);
                    }
                }

                // productsInfo is never read on this path, so none of the incoming products are
                // saved.
                return;
            }

            // A null list changes nothing. An empty list soft-deletes every active product of the
            // record, because no ids are kept.
            if (productsInfo != null)
            {
                // Example: incoming ids [5, 0] and active stored products 5 and 7. Product 7 is
                // soft-deleted with its children; 5 is kept; the 0 entry matches no stored row and
                // is handled below.
                var productsInfoList = productsInfo.Select(a => a.ProductsInfoId).ToList();

                foreach (var item in _connection.Table<SM_IR_ProductsInfo>().Where(a => !productsInfoList.Contains(a.ProductsInfoId) && a.InspectionRecordId == InspectionRecordID && a.IsDeleted == false).ToList())
                {
                    item.IsDeleted = true;
                    _connection.Update(item);

                    foreach (var comp in _connection.Table<SM_IR_AC_Component>().Where(a => a.ProductInfoId == item.ProductsInfoId).ToList())
                    {
                        comp.IsDeleted = true;
                        _connection.Update(comp);
                    }
                    foreach (var addc in _connection.Table<SM_IR_AdditionalCoats>().Where(a => a.ProductsInfoId == item.ProductsInfoId).ToList())
                    {
                        addc.IsDeleted = true;
                        _connection.Update(addc);
                    }
                }

                foreach (var productInfo in productsInfo)
                {
                    //if product info has productinfoid, update
                    if (productInfo.CoatType == "SC" && activeActivityCode != null && (activeActivityCode.Contains("ACSR") || activeActivityCode.Contains("DCSR")) && productInfo.CoatType != null)
                    {
                        // Single-coat ("SC") products are skipped when the active activity code
                        // contains ACSR or DCSR. Their id is in the incoming list, so they were
                        // not soft-deleted above, and their stored rows stay unchanged.
                        continue;
                    }

                    // A stored row matches on local id or on web id, limited to active rows of
                    // this record. The WebProductsInfoId != 0 test stops every row with a zero web
                    // id from matching an incoming product whose web id is also zero.
                    var dbProductInfo = _connection.Table<SM_IR_ProductsInfo>().Where(x => x.InspectionRecordId == InspectionRecordID && (x.ProductsInfoId == productInfo.ProductsInfoId || (x.WebProductsInfoId == productInfo.WebProductsInfoId && x.WebProductsInfoId != 0)) && x.IsDeleted == false)
                                                       .FirstOrDefault();

                    // The update path needs both a match and a nonzero incoming id. An incoming
                    // product with id 0 that matched only by web id goes to the insert branch and
                    // gets a new row.
                    if (dbProductInfo != null && productInfo.ProductsInfoId != 0)
                    {
                        // The incoming child lists are copied onto the loaded row, and the coat
                        // and batch steps below read them from there.
                        dbProductInfo.AdditionalCoats = productInfo.AdditionalCoats;
                        dbProductInfo.bSR_BatchSummaries = productInfo.bSR_BatchSummaries;

                        // When the match came through the web id, the stored id can differ from
                        // the incoming one. Copying it makes Update target the stored row.
                        productInfo.ProductsInfoId = dbProductInfo.ProductsInfoId;
                        productInfo.InspectionRecordId = InspectionRecordID;
                        // FirstOrDefault gives the default value when the product is missing from
                        // master data.
                        var isSinglePackProduct = _connection.Table<SM_MD_Products>().Where(a => a.ProductId == dbProductInfo.Productid).Select(a => a.IsSinglePackProduct).ToList().FirstOrDefault();
                        productInfo.UpdatedBy = CurrentUserId;
                        productInfo.UpdatedDate = DateTime.Now;

                        //if no value saved in local db, then saved local db observe by valdalor as default false
                        if (productInfo.ObservedByValdalor == null)
                            productInfo.ObservedByValdalor = false;

                        // The incoming object itself is written, so its column values replace the
                        // stored row's values.
                        _connection.Update(productInfo);

                        // update products addtional coats
                        // delete the coats in that product and insert
                        if (dbProductInfo.AdditionalCoats != null)
                        {
                            // Coats are replaced by delete-then-insert. A null list leaves the
                            // existing coats untouched, while an empty list removes them all.
                            _connection.Table<SM_IR_AdditionalCoats>().Delete(x => x.InspectionRecordsID == InspectionRecordID && x.ProductsInfoId == productInfo.ProductsInfoId);

                            for (int addProd = 0; addProd < dbProductInfo.AdditionalCoats.Count(); addProd++)
                            {
                                dbProductInfo.AdditionalCoats[addProd].InspectionRecordsID = InspectionRecordID;
                                dbProductInfo.AdditionalCoats[addProd].ProductsInfoId = productInfo.ProductsInfoId;
                                dbProductInfo.AdditionalCoats[addProd].CreatedBy = CurrentUserId;
                                dbProductInfo.AdditionalCoats[addProd].CreatedDate = DateTime.Now;
                                dbProductInfo.AdditionalCoats[addProd].UpdatedBy = CurrentUserId;
                                dbProductInfo.AdditionalCoats[addProd].UpdatedDate = DateTime.Now;

                                _connection.Insert(dbProductInfo.AdditionalCoats[addProd]);
                            }
                        }

                        // update pbrs
                        if (dbProductInfo.bSR_BatchSummaries != null)
                        {

                            // Existing component links for the product are deleted first. Only
                            // batch summaries with a nonzero SiteId and a non-empty BatchCode get
                            // a new link; the rest are skipped.
                            _connection.Table<SM_IR_AC_Component>().Delete(x => x.ProductInfoId == productInfo.ProductsInfoId);
                            foreach (var batchSummaries in dbProductInfo.bSR_BatchSummaries.Where(a => a.SiteId != null && a.SiteId != 0 && a.BatchCode != null && a.BatchCode != string.Empty))
                            {
                                SM_IR_AC_Component comp = new SM_IR_AC_Component();
                                comp.ProductInfoId = dbProductInfo.ProductsInfoId;
                                batchSummaries.ProductId = dbProductInfo.Productid;
                                batchSummaries.IsSinglePackProduct = isSinglePackProduct;
                                comp.CreatedBy = CurrentUserId;
                                comp.CreatedDate = DateTime.Now;
                                comp.UpdatedBy = CurrentUserId;
                                comp.UpdatedDate = DateTime.Now;
                                batchSummaries.CreatedBy = CurrentUserId;
                                batchSummaries.CreatedDate = DateTime.Now;
                                batchSummaries.UpdatedBy = CurrentUserId;
                                batchSummaries.UpdatedDate = DateTime.Now;
                                // ProductId, IsSinglePackProduct and the audit fields are set on
                                // the summary before this call. SaveBatchSummaryDetails returns
                                // the id that links the new component row to the batch.
                                comp.BatchId = this.SaveBatchSummaryDetails(batchSummaries);
                                _connection.Insert(comp);
                            }
                        }

                    }
                    else
                    {
                        // New product: InspectionRecordId and both the created and updated audit
                        // fields are stamped before the insert.
                        productInfo.InspectionRecordId = InspectionRecordID;
                        productInfo.CreatedBy = CurrentUserId;
                        productInfo.CreatedDate = DateTime.Now;
                        productInfo.UpdatedBy = CurrentUserId;
                        productInfo.UpdatedDate = DateTime.Now;

                        var isSinglePackProduct = _connection.Table<SM_MD_Products>().Where(a => a.ProductId == productInfo.Productid).Select(a => a.IsSinglePackProduct).ToList().FirstOrDefault();

                        //if no value saved in local db, then saved local db observe by valdalor as default false
                        if (productInfo.ObservedByValdalor == null)
                            productInfo.ObservedByValdalor = false;

                        _connection.Insert(productInfo);
                        // last_insert_rowid returns the id SQLite assigned to the latest insert on
                        // this connection. It must be read right after the product insert, before
                        // any coat or component insert changes it.
                        var productInfoId = _connection.ExecuteScalar<int>("SELECT last_insert_rowid()");

                        // update products addtional coats
                        // delete the coats in that product and insert
                        if (productInfo.AdditionalCoats != null)
                        {
                            // The id is new, so this delete normally finds nothing. It keeps the
                            // same replace pattern as the update path.
                            _connection.Table<SM_IR_AdditionalCoats>().Delete(x => x.InspectionRecordsID == InspectionRecordID && x.ProductsInfoId == productInfoId);

                            // Each coat is tied to the record and to the id read just after the
                            // product insert, then inserted as a new row.
                            for (int addProd = 0; addProd < productInfo.AdditionalCoats.Count(); addProd++)
                            {
                                productInfo.AdditionalCoats[addProd].InspectionRecordsID = InspectionRecordID;
                                productInfo.AdditionalCoats[addProd].ProductsInfoId = productInfoId;
                                productInfo.AdditionalCoats[addProd].CreatedBy = CurrentUserId;
                                productInfo.AdditionalCoats[addProd].CreatedDate = DateTime.Now;
                                productInfo.AdditionalCoats[addProd].UpdatedBy = CurrentUserId;
                                productInfo.AdditionalCoats[addProd].UpdatedDate = DateTime.Now;

                                _connection.Insert(productInfo.AdditionalCoats[addProd]);
                            }
                        }

                        // update pbrs
                        if (productInfo.bSR_BatchSummaries != null)
                        {

                            _connection.Table<SM_IR_AC_Component>().Delete(x => x.ProductInfoId == productInfoId);
                            // The same SiteId and BatchCode filter applies as on the update path,
                            // so incomplete summaries get no component link.
                            foreach (var batchSummaries in productInfo.bSR_BatchSummaries.Where(a => a.SiteId != null && a.SiteId != 0 && a.BatchCode != null && a.BatchCode != string.Empty))
                            {
                                SM_IR_AC_Component comp = new SM_IR_AC_Component();
                                comp.ProductInfoId = productInfoId;
                                // Here only IsSinglePackProduct is set on the summary. Its
                                // ProductId and audit fields stay as they arrived before it is
                                // saved.
                                batchSummaries.IsSinglePackProduct = isSinglePackProduct;
                                comp.BatchId = this.SaveBatchSummaryDetails(batchSummaries);
                                comp.CreatedBy = CurrentUserId;
                                comp.CreatedDate = DateTime.Now;
                                comp.UpdatedBy = CurrentUserId;
                                comp.UpdatedDate = DateTime.Now;
                                // Each component row links the new product id to the batch id
                                // returned by SaveBatchSummaryDetails.
                                _connection.Insert(comp);
                            }
                        }

                    }
                }
            }
        }

    }
}
