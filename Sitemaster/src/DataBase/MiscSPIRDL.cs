/*
 * Reads and checks the data of an inspection record for the secondary system's
 * preparation-and-apply step, using the local SQLite tables through the _connection inherited from
 * DBHelper and turning table rows into business objects with AutoMapper's static Mapper. Products
 * reach the screen by one of two paths: for a new record they come from the system tables of a
 * position's minor coating system, with each component's default batch filled in; for a saved
 * record they come from the record tables together with surface preparation, media and audio. Each
 * product object carries two batch lists, IRBatchSummary and batchSummaryBOs, which the validators
 * read later. The coating-system validator also writes a colour into each batch before it looks
 * for duplicates. Four methods catch any exception and then return null, so callers must handle a
 * null result.
 */
using AutoMapper;
using Sitemaster.Constants;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Models.DBModels;
using SQLite;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Sitemaster.DataBase
{
    /// <summary>
    /// Static data-access class. Every method works on the shared _connection from DBHelper, and
    /// the class keeps no state of its own between calls.
    /// </summary>
    public class MiscSPIRDL : DBHelper
    {

        /// <summary>
        /// Builds the product list of a position's minor coating system. The chain runs from the
        /// position to its minor system, then to the system's coats, the system products on those
        /// coats and the master product rows. These are joined, sorted by the coat's MainSeqNo, and
        /// each product gets the project's default batch for each of its components. Any exception
        /// makes the method return null.
        /// </summary>
        public static List<BELRANIXProductsInfoBO> FetchProductsForSecondarySP(long projectId, long IRSysPosId)
        {
            try
            {
                #region Local Variables
                List<BELRANIXProductsInfoBO> listMiscSP = new List<BELRANIXProductsInfoBO>();
                #endregion

                #region Fetching Minor Systems and MinorSystemCoats for Master ProductID
                // Keeps only positions that are not deleted and have a minor coating system. This
                // list is also the outer source of the final join, so when no position matches,
                // the result is an empty list rather than null.
                var objMinorSystemPosition = _connection.Table<Models.SM_SS_SystemPositions>().Where
                    (a => a.IrSysPosId == IRSysPosId && a.ProjectId == projectId && a.MinorCoatingSystemId != null && a.IsDeleted == false).ToList();
                // Only the first position's minor system id is used. A position that points to
                // another id finds no minor system row below, so it drops out of the join.
                var objMinorCoatingSystemId = objMinorSystemPosition.Select(a => a.MinorCoatingSystemId).FirstOrDefault();

                // The minor system row and its coats are both selected by that one id. Deleted
                // rows are left out of both.
                var objMinorSystemsList = _connection.Table<Models.SM_SS_MinorSystems>().Where
                    (a => a.Id == objMinorCoatingSystemId && a.IsDeleted == false).ToList();

                var objMinorSystemCoatsList = _connection.Table<Models.SM_SS_MinorSystemCoats>().Where
                    (a => a.MinorCoatingSystemId == objMinorCoatingSystemId && a.IsDeleted == false).ToList();

                // The coat ids are collected as long? so that Contains in the next query can
                // compare them with the nullable MinorSystemCoatId.
                List<long?> objMinorSystemCoatIds = new List<long?>();
                foreach (var row in objMinorSystemCoatsList)
                {
                    objMinorSystemCoatIds.Add(row.Id);
                }
                #endregion

                #region Master ProductIDs Mapping to fill master productIds
                // These are the system's product rows. Their MasterProductId links each one to the
                // master data, and ProductOtherColor can override the master colour.
                var objMasterProductIDsList = _connection.Table<Models.SM_SS_Products>().Where
                    (a => objMinorSystemCoatIds.Contains(a.MinorSystemCoatId) && a.IsDeleted == false).ToList();

                List<long?> objMasterProductList = new List<long?>();
                foreach (var row in objMasterProductIDsList)
                {
                    objMasterProductList.Add(row.MasterProductId);
                }
                #endregion

                #region Ordering of Master &System Details

                // This loads master product details only for the master ids found above, so the
                // join below gets its names, colours and component counts from these rows.
                var objMasterDetails = _connection.Table<Models.SM_MD_Products>().Where
                  (a => objMasterProductList.Contains(a.ProductId)).ToList();

                // All joins are inner joins. A row appears only when the position, minor system,
                // coat, system product and master product all match, so a system product without a
                // master row is dropped. The (long?) casts let nullable foreign keys be compared
                // with non-nullable ids. One row comes out per system product, ordered by the
                // coat's MainSeqNo.
                listMiscSP = (from sp in objMinorSystemPosition
                              join ms in objMinorSystemsList on sp.MinorCoatingSystemId equals (long?)ms.Id
                              join msc in objMinorSystemCoatsList on ms.Id equals msc.MinorCoatingSystemId
                              join ss in objMasterProductIDsList on (long?)msc.Id equals ss.MinorSystemCoatId
                              join md in objMasterDetails on ss.MasterProductId equals (long?)md.ProductId
                              select new BELRANIXProductsInfoBO
                              {
                                  // ProductName joins the brand family and the colour with a
                                  // space, and a non-empty other colour wins over the master
                                  // colour. For example, family "Alpha" with other colour "" and
                                  // master colour "Grey" gives the name "Alpha Grey", Colour
                                  // "Grey" and ProductOtherColor null.
                                  SNo = msc.MainSeqNo,
                                  Productid = md.ProductId,
                                  ProductName = md.BrandFamilyDetail + " " + (ss.ProductOtherColor != null && ss.ProductOtherColor != string.Empty ? ss.ProductOtherColor : md.Colour),
                                  ComponentCount = md.Component,
                                  SSMinorSystemCoatsId = msc.MinorCoatingSystemId,
                                  BrandFamilyDetail = md.BrandFamilyDetail,
                                  Colour = ss.ProductOtherColor != null && ss.ProductOtherColor != string.Empty ? ss.ProductOtherColor : md.Colour,
                                  ProductOtherColor = ss.ProductOtherColor != null && ss.ProductOtherColor != string.Empty ? ss.ProductOtherColor : null
                              }).OrderBy(x => x.SNo).ToList();

                #endregion

                #region Loop for binding batch summary details
                // For each product, this fills one IRBatchSummary entry per handled component,
                // plus the default batch rows that were found.
                foreach (var item in listMiscSP)
                {
                    #region Binding batchsummary data for all component as present in Product L
                    List<BatchSummaryBO> batchSummaryBOs = new List<BatchSummaryBO>();
                    var brandfamilydetail = item.BrandFamilyDetail;
                    // Batches are looked up under the lowest ProductId that shares this brand
                    // family detail, not under the product's own id. As a result, every product of
                    // one family searches the same batch rows, and only the Colour in the query
                    // tells them apart.
                    var productIdLatest = _connection.Table<SM_MD_Products>().Where(a => a.BrandFamilyDetail == brandfamilydetail).OrderBy(mdrLatest => mdrLatest.ProductId).Select(mdrLatest => mdrLatest.ProductId).FirstOrDefault();


                    List<IRBatchSummaryDetailsBO> objModelList = new List<IRBatchSummaryDetailsBO>();
                    List<SM_BSR_BatchSummary> objEntityList = new List<SM_BSR_BatchSummary>();

                    // Components are numbered from 1 up to ComponentCount, and only numbers 1, 2
                    // and 3 have a branch. A count of zero adds no entries, and numbers above 3
                    // add nothing.
                    for (int i = 1; i <= Convert.ToInt32(item.ComponentCount); i++)
                    {
                        long component = 0;
                        string objColor = string.Empty;
                        if (i == 1)
                        {
                            #region IR Model

                            // The component number stored on a batch is the ReferenceCodeId of the
                            // code "CMP01". If that code is missing, FirstOrDefault gives 0, and
                            // the batch lookup then searches for CompNo 0.
                            component = _connection.Table<SM_SYS_ReferenceCodes>().Where(a => a.ReferenceCode == "CMP01" && a.IsDeleted == false).Select(Reference => Reference.ReferenceCodeId).FirstOrDefault();

                            // For the three brand families tested here (two exact upper-case names
                            // and one substring), component 1 is looked up under colour "N/A" and
                            // component 2 under the product colour. Every other family gets the
                            // reverse, and component 3 follows component 1's rule. ToUpper makes
                            // the tests ignore case, but a null BrandFamilyDetail throws here,
                            // which ends in a null return.
                            if (brandfamilydetail.ToUpper() == "BALLOXY HB LIGHT" || brandfamilydetail.ToUpper() == "JOTACOTE UHB" || brandfamilydetail.ToUpper().Contains("MUKI"))
                            {
                                objColor = "N/A";
                            }
                            else
                            {
                                objColor = item.Colour;
                            }

                            // Takes the batch for this project, family product id, component and
                            // colour that is marked DefaultChecked and not deleted. If several
                            // rows match, FirstOrDefault takes the first row SQLite returns.
                            var getSiteBatch = _connection.Table<SM_BSR_BatchSummary>().Where(a => a.ProjectId == projectId && a.ProductId == productIdLatest && a.CompNo == component && a.Colour == objColor && a.DefaultChecked == true && a.IsDeleted == false).FirstOrDefault();
                            var model = new IRBatchSummaryDetailsBO();
                            // Each entry fills only the fields of its own component letter, here
                            // the A fields. The others keep their default values.
                            model.compNoA = Convert.ToInt32(component);
                            if (getSiteBatch != null)
                            {
                                model.SiteIdA = getSiteBatch.SiteId;
                                model.BatchCodeA = getSiteBatch.BatchCode;
                                objEntityList.Add(getSiteBatch);
                            }
                            // The entry is added even when no batch was found. IRBatchSummary
                            // therefore always holds one entry per handled component, while
                            // objEntityList holds only the batches that were found.
                            objModelList.Add(model);
                            #endregion
                        }

                        // The second component uses the "CMP02" code, the B fields and the swapped
                        // colour rule.
                        if (i == 2)
                        {
                            #region IR Model

                            component = _connection.Table<SM_SYS_ReferenceCodes>().Where(a => a.ReferenceCode == "CMP02" && a.IsDeleted == false).Select(Reference => Reference.ReferenceCodeId).FirstOrDefault();

                            if (brandfamilydetail.ToUpper() == "BALLOXY HB LIGHT" || brandfamilydetail.ToUpper() == "JOTACOTE UHB" || brandfamilydetail.ToUpper().Contains("MUKI"))
                            {
                                objColor = item.Colour;
                            }
                            else
                            {
                                objColor = "N/A";
                            }
                            var getSiteBatch = _connection.Table<SM_BSR_BatchSummary>().Where(a => a.ProjectId == projectId && a.ProductId == productIdLatest && a.CompNo == component && a.Colour == objColor && a.DefaultChecked == true && a.IsDeleted == false).FirstOrDefault();
                            var model = new IRBatchSummaryDetailsBO();
                            model.compNoB = Convert.ToInt32(component);
                            if (getSiteBatch != null)
                            {
                                model.SiteIdB = getSiteBatch.SiteId;
                                model.BatchCodeB = getSiteBatch.BatchCode;
                                objEntityList.Add(getSiteBatch);
                            }
                            objModelList.Add(model);
                            #endregion
                        }

                        // The third component uses the "CMP03" code, the C fields and the same
                        // colour rule as component 1.
                        if (i == 3)
                        {
                            #region IR Model
                            component = _connection.Table<SM_SYS_ReferenceCodes>().Where(a => a.ReferenceCode == "CMP03" && a.IsDeleted == false).Select(Reference => Reference.ReferenceCodeId).FirstOrDefault();

                            if (brandfamilydetail.ToUpper() == "BALLOXY HB LIGHT" || brandfamilydetail.ToUpper() == "JOTACOTE UHB" || brandfamilydetail.ToUpper().Contains("MUKI"))
                            {
                                objColor = "N/A";
                            }
                            else
                            {
                                objColor = item.Colour;
                            }
                            var getSiteBatch = _connection.Table<SM_BSR_BatchSummary>().Where(a => a.ProjectId == projectId && a.ProductId == productIdLatest && a.CompNo == component && a.Colour == objColor && a.DefaultChecked == true && a.IsDeleted == false).FirstOrDefault();
                            var model = new IRBatchSummaryDetailsBO();
                            model.compNoC = Convert.ToInt32(component);
                            if (getSiteBatch != null)
                            {
                                model.SiteIdC = getSiteBatch.SiteId;
                                model.BatchCodeC = getSiteBatch.BatchCode;
                                objEntityList.Add(getSiteBatch);
                            }
                            objModelList.Add(model);
                            #endregion
                        }
                    }
                    // IRBatchSummary keeps the per-component view with its letter fields.
                    // batchSummaryBOs holds the found batch rows mapped to BatchSummaryBO, and
                    // CoatingSystemvalidation and ValidateProductInfo later check that list.
                    item.IRBatchSummary = objModelList;
                    batchSummaryBOs = Mapper.Map<List<SM_BSR_BatchSummary>, List<BatchSummaryBO>>(objEntityList);
                    item.batchSummaryBOs = batchSummaryBOs;
                    #endregion

                }
                #endregion

                return listMiscSP;
            }

            catch (Exception ex)
            {
            }
            // This line is reached only after an exception, so the caller gets null instead of an
            // empty list.
            return null;
        }

        /// <summary>
        /// Returns the core-assessment choices of subcategory "ALL_NO" that are not deleted.
        /// LoadCoreAssessmentOnChange picks the same list when no product has ObservedByValdalor
        /// true and the surface step's flag is not true. Any exception makes the method return
        /// null.
        /// </summary>
        public static List<ReferenceCodesBO> LoadCoreAssessmentOnPageLoad()
        {
            try
            {
                List<ReferenceCodesBO> lisAssessments = new List<ReferenceCodesBO>();
                lisAssessments = Mapper.Map<List<ReferenceCodesBO>>(_connection.Table<Models.SM_SYS_ReferenceCodes>().Where(a => a.ReferenceCategory == "SP-MISC-CoreAssessment" &&
                a.ReferenceSubCategory == "ALL_NO" && a.IsDeleted == false)
                    .ToList());

                return lisAssessments;
            }
            catch (Exception ex)
            {

            }
            return null;
        }


        /// <summary>
        /// Chooses which core-assessment subcategory to offer from the ObservedByValdalor flags.
        /// For example, 3 of 3 products true with the surface step true gives "ALL_YES"; 0 of 3
        /// true with the surface step false or null gives "ALL_NO"; 2 of 3 true gives "YES_NO". An
        /// empty product list passes the first test because 0 equals 0, so it gives ALL_YES when
        /// the surface flag is true and ALL_NO otherwise.
        /// </summary>
        public static List<ReferenceCodesBO> LoadCoreAssessmentOnChange(List<BELRANIXProductsInfoBO> objProductsInfo, List<BELRANIXSurfacePrepMethodBO> surfacePrepMethodInfoList)
        {
            try
            {
                #region Local Variables
                List<ReferenceCodesBO> lisAssessments = new List<ReferenceCodesBO>();
                #endregion

                // Only the first surface preparation entry counts. When the list is empty,
                // getSurfaceInfo is null, and any branch test that reaches it throws, so the
                // method returns null. A mixed product list never reaches that read and returns
                // YES_NO.
                var getSurfaceInfo = surfacePrepMethodInfoList.FirstOrDefault();
                if ((from a in objProductsInfo
                     where a.ObservedByValdalor == true
                     select a).Count() == (from a in objProductsInfo
                                           select a).Count() && getSurfaceInfo.ObservedByValdalor == true)

                    lisAssessments = Mapper.Map<List<ReferenceCodesBO>>(_connection.Table<Models.SM_SYS_ReferenceCodes>().Where(a => a.ReferenceCategory == "SP-MISC-CoreAssessment" &&
                       a.ReferenceSubCategory == "ALL_YES" && a.IsDeleted == false).ToList());

                else if ((from a in objProductsInfo
                          where a.ObservedByValdalor == true
                          select a).Count() == 0 && getSurfaceInfo.ObservedByValdalor != true)

                    lisAssessments = Mapper.Map<List<ReferenceCodesBO>>(_connection.Table<Models.SM_SYS_ReferenceCodes>().Where(a => a.ReferenceCategory == "SP-MISC-CoreAssessment" &&
                        a.ReferenceSubCategory == "ALL_NO" && a.IsDeleted == false).ToList());
                else
                    lisAssessments = Mapper.Map<List<ReferenceCodesBO>>(_connection.Table<Models.SM_SYS_ReferenceCodes>().Where(a => a.ReferenceCategory == "SP-MISC-CoreAssessment" &&
                    a.ReferenceSubCategory == "YES_NO" && a.IsDeleted == false).ToList());

                return lisAssessments;
            }
            catch (Exception ex)
            {

            }
            return null;
        }

        /// <summary>
        /// Collects save-time errors for the surface-preparation step, the core assessment and the
        /// audio notes. Every check sits inside the test that SurfacePrepMethodsInfo has entries,
        /// so a null or empty list gives an empty result, and only the first entry is checked.
        /// Record-level errors use Id -1 and a ModelProperty key. An exception returns whatever
        /// errors were gathered up to that point.
        /// </summary>
        public static List<ErrorMessage> ValidationsBeforeSave(InspectionRecordBO IR)
        {
            List<ErrorMessage> errorMessagesList = new List<ErrorMessage>();

            try
            {
                #region Mandatory validations for Surface prep & Method
                if (IR.SurfacePrepMethodsInfo != null && IR.SurfacePrepMethodsInfo.Count() > 0)
                {
                    var objSurfacePrepMethodInfo = IR.SurfacePrepMethodsInfo.FirstOrDefault();
                    if ((objSurfacePrepMethodInfo.MethodId == null && objSurfacePrepMethodInfo.MethodId == 0) != true)
                    {
                        // When the chosen method is the reference code "SPMTH3", free text is
                        // required. Text that is blank or only whitespace counts as missing.
                        var ReferencecodeId = RCDL.GetReferenceCodeByCode("SPMTH3").ReferenceCodeId;
                        if (objSurfacePrepMethodInfo.MethodId == ReferencecodeId && String.IsNullOrWhiteSpace(objSurfacePrepMethodInfo.OthersFreeText))
                        {
                            errorMessagesList.Add(new ErrorMessage()
                            {
                                Text = ResourceConstants.SecotherFreetext,
                                TabTypeText = Resource.AppResources.SSMethod,
                                InspectionType = "SecSys_Prep_&_Apply",
                                Id = -1,
                                ModelProperty = "MethodId_Free_Text"
                            });
                        }
                    }

                    // Method, extent and inspection date are required only when the step's
                    // ObservedByValdalor is true. A null or false flag skips these three checks.
                    if (objSurfacePrepMethodInfo.ObservedByValdalor == true)
                    {
                        // A MethodId of 0 counts as not chosen, the same as null.
                        if ((objSurfacePrepMethodInfo.MethodId == null || objSurfacePrepMethodInfo.MethodId == 0) == true)
                        {
                            errorMessagesList.Add(new ErrorMessage()
                            {
                                Text = ResourceConstants.MiscSPSelectMethod,
                                TabTypeText = Resource.AppResources.SSMethod,
                                InspectionType = "SecSys_Prep_&_Apply",
                                Id = -1,
                                ModelProperty = "MethodId"
                            });
                        }
                        // The extent counts as missing only when both ExtentId and OtherExtent are
                        // null, so either one satisfies the check.
                        if ((objSurfacePrepMethodInfo.ExtentId == null) == true)
                        {
                            if (objSurfacePrepMethodInfo.OtherExtent == null)
                            {
                                errorMessagesList.Add(new ErrorMessage()
                                {
                                    Text = ResourceConstants.MiscSPSelectExtent,
                                    TabTypeText = Resource.AppResources.SSMethod,
                                    InspectionType = "SecSys_Prep_&_Apply",
                                    Id = -1,
                                    ModelProperty = "ExtentId"
                                });
                            }
                        }

                        if ((objSurfacePrepMethodInfo.InspectionDate == null) == true)
                        {
                            errorMessagesList.Add(new ErrorMessage()
                            {
                                Text = ResourceConstants.MiscSPSelectInspectionDate,
                                TabTypeText = Resource.AppResources.Timing,
                                InspectionType = "SecSys_Prep_&_Apply",
                                Id = -1,
                                ModelProperty = "InspectionDate_SPStep"
                            });
                        }
                    }
                    // The core assessment is required whether or not the step was observed, and 0
                    // counts as not chosen, like null.
                    if ((IR.CoreAssessment == null || IR.CoreAssessment == 0) == true)
                    {
                        errorMessagesList.Add(new ErrorMessage()
                        {
                            Text = ResourceConstants.MiscSPSelectCoreAssessment,
                            TabTypeText = Resource.AppResources.Assessment,
                            InspectionType = "SecSys_Prep_&_Apply",
                            Id = -1,
                            ModelProperty = "CoreAssessment_Sp"
                        });
                    }




                    #region Audio validations

                    // Adds one error for each audio whose name is null or empty. Its Id is that
                    // audio's position in IR.Audios as found by IndexOf.
                    if (IR.Audios != null && IR.Audios.Any())
                    {
                        if (IR.Audios.Any(x => string.IsNullOrEmpty(x.AudioName)))
                        {
                            string errorMsg = ResourceConstants.BLANK_AUDIO_NAME;
                            foreach (var audio in IR.Audios.Where(x => string.IsNullOrEmpty(x.AudioName)))
                            {
                                errorMessagesList.Add(new ErrorMessage()
                                {
                                    Text = errorMsg,
                                    TabTypeText = Resource.AppResources.Notes,
                                    InspectionType = "SecSys_Prep_&_Apply",
                                    Id = IR.Audios.IndexOf(audio),
                                    ModelProperty = "Audios"
                                });
                            }

                        }
                    }
                    #endregion

                    #region Removing duplicate error messages
                    // Distinct removes repeats using ErrorMessage's own equality.
                    if (errorMessagesList.Count() > 0)
                        errorMessagesList = errorMessagesList.Distinct().ToList();
                    #endregion
                }
                #endregion


            }

            catch (Exception ex)
            {

            }
            return errorMessagesList;
        }


        /// <summary>
        /// Loads a saved inspection record into one InspectionRecordBO. The result holds the
        /// record's products with their batches, its surface preparation, its media mappings and
        /// its audio. It returns null when no record has the id or when any step throws.
        /// </summary>
        public static InspectionRecordBO GetMiscSPIRDetails(long InspectionRecordId, long projectId)
        {
            try
            {
                #region Fetching Data for InspectionRecords
                // The record is selected by id only, without a deleted filter. The view at the end
                // takes the first row.
                var objetInspectionRecordList = _connection.Table<Models.SM_IR_InspectionRecords>().Where(a => a.InspectionRecordsID == InspectionRecordId).ToList();
                var objReferenceCodeList = _connection.Table<Models.SM_SYS_ReferenceCodes>().Where(a => a.ReferenceCategory == "SP-MISC-CoreAssessment"
                && a.IsDeleted == false).ToList();

                // Surface preparation rows of this record that are not deleted. Each row becomes
                // one BELRANIXSurfacePrepMethodBO below.
                var objetSurfacePreparationList = _connection.Table<Models.SM_IR_SurfacePreparation>().Where(a => a.InspectionRecordId == InspectionRecordId && a.IsDeleted == false).ToList();

                #region Fetching ProductInfoDetails
                // Product info rows of the record that are not deleted. Their ProductsInfoId
                // values select the additional coats and component batches below.
                var objetProductInfoList = _connection.Table<Models.SM_IR_ProductsInfo>().Where(a => a.InspectionRecordId == InspectionRecordId && a.IsDeleted == false).ToList();
                List<long?> productsInfoIdList = new List<long?>();
                foreach (var row in objetProductInfoList)
                {
                    productsInfoIdList.Add(row.ProductsInfoId);
                }

                // Master product ids of these rows, used to load names, colours and component
                // counts.
                var objMasterProductList = new List<long>();
                objMasterProductList = (from a in objetProductInfoList
                                        select a.Productid).ToList();


                // An additional coat must belong both to one of these product infos and to this
                // record.
                var objAdditionalCoatsList = _connection.Table<Models.SM_IR_AdditionalCoats>().Where(a => productsInfoIdList.Contains(a.ProductsInfoId) && a.InspectionRecordsID == InspectionRecordId && a.IsDeleted == false).ToList();

                var objMasterProductsList = _connection.Table<Models.SM_MD_Products>().Where(a => objMasterProductList.Contains(a.ProductId)).ToList();

                #region Fetching BatchIds


                // Component rows link each product info to its batch ids.
                var objAC_ComponentList = _connection.Table<SM_IR_AC_Component>().Where
                    (a => productsInfoIdList.Contains(a.ProductInfoId) && a.IsDeleted == false).ToList();

                List<long?> batchIdList = new List<long?>();
                foreach (var row in objAC_ComponentList)
                {
                    batchIdList.Add(row.BatchId);
                }

                #endregion

                #region Geting Batch info
                var objBatch = _connection.Table<SM_BSR_BatchSummary>().Where(a => batchIdList.Contains(a.BatchId) && a.IsDeleted == false).ToList();

                #endregion
                // All joins are inner joins. A product info row appears only when it has a master
                // product and an additional coat that matches both its master product id and its
                // ProductsInfoId; several matching coats repeat the row. GetValueOrDefault turns a
                // null coat ProductsInfoId into 0 so that the anonymous keys have the same types.
                // For example, product info 7 for product 42 joins the coat with MasterProductId
                // 42 and ProductsInfoId 7.
                var objProductInformationPrepationList = (from prodInfo in objetProductInfoList
                                                          join md in objMasterProductsList on prodInfo.Productid equals md.ProductId
                                                          join addCoats in objAdditionalCoatsList on new { id1 = md.ProductId, id2 = prodInfo.ProductsInfoId } equals new { id1 = addCoats.MasterProductId, id2 = addCoats.ProductsInfoId.GetValueOrDefault() }
                                                          select new BELRANIXProductsInfoBO
                                                          {
                                                              SSMainSystemCoatsId = prodInfo.SSMainSystemCoatsId,
                                                              ProductsInfoId = prodInfo.ProductsInfoId,
                                                              ActualVolume = prodInfo.ActualVolume,
                                                              ActualExtent = prodInfo.ActualExtent,
                                                              Productid = prodInfo.Productid,
                                                              OtherExtent = prodInfo.OtherActualExtent,
                                                              ActualValueOfExtent = prodInfo.ActualExtent == null ? null : _connection.Table<Models.SM_SYS_ReferenceCodes>().Where(a => a.ReferenceCodeId == prodInfo.ActualExtent && a.IsDeleted == false)
                                                              .Select(h => h.Value).FirstOrDefault(),
                                                              ProductName = md.BrandFamilyDetail + " " + (addCoats.ProductOtherColor != null && addCoats.ProductOtherColor != string.Empty ? addCoats.ProductOtherColor : md.Colour),
                                                              BrandFamilyDetail = md.BrandFamilyDetail,
                                                              ProductOtherColor = addCoats.ProductOtherColor,
                                                              Colour = addCoats.ProductOtherColor != null && addCoats.ProductOtherColor != string.Empty ? addCoats.ProductOtherColor : md.Colour,
                                                              ComponentCount = md.Component,
                                                              InspectionDate = prodInfo.InspectionDate,
                                                              ObservedByValdalor = prodInfo.ObservedByValdalor,
                                                              WebProductsInfoId = prodInfo.WebProductsInfoId
                                                          }).ToList();
                if (objProductInformationPrepationList != null && objProductInformationPrepationList.Count() > 0)
                {
                    #region Loop for binding batch summary details
                    foreach (var item in objProductInformationPrepationList)
                    {
                        var SNo = objProductInformationPrepationList.Max(x => x.ProductSequenceID) + 1;
                        item.ProductSequenceID = SNo;
                        // The product's component rows are queried again by its own
                        // ProductsInfoId, keeping only rows that are not deleted.
                        var objAC_ComponentListTemp = (from component in _connection.Table<Models.SM_IR_AC_Component>().Where
                                                   (a => a.ProductInfoId == item.ProductsInfoId && a.IsDeleted == false).ToList()
                                                       select component).ToList();

                        #region Binding batchsummary data for all component as present in Product L
                        // Unlike the new-record path, entries here exist only for batches that
                        // were saved, and each one carries its BatchId.
                        List<IRBatchSummaryDetailsBO> objModelList = new List<IRBatchSummaryDetailsBO>();
                        List<SM_BSR_BatchSummary> objEntityList = new List<SM_BSR_BatchSummary>();

                        List<BatchSummaryBO> batchSummaryBOs = new List<BatchSummaryBO>();


                        foreach (var row in objAC_ComponentListTemp)
                        {
                            // Finds the batch by BatchId alone, with no deleted filter. A
                            // component whose batch row is missing adds nothing to either list.
                            var batchData = _connection.Table<SM_BSR_BatchSummary>().Where(p => p.BatchId == row.BatchId).FirstOrDefault();
                            if (batchData != null)
                            {
                                // The batch's CompNo is a reference code id. Its code, "CMP01" to
                                // "CMP03", decides whether the A, B or C fields are filled, and
                                // the same id is stored in compNoA, compNoB or compNoC.
                                var compNo = _connection.Table<Models.SM_SYS_ReferenceCodes>().Where(a => a.ReferenceCodeId == batchData.CompNo && a.IsDeleted == false).Select(a => a.ReferenceCode).FirstOrDefault();
                                IRBatchSummaryDetailsBO model = new IRBatchSummaryDetailsBO();

                                if (compNo == "CMP01")
                                {
                                    model.BatchId = batchData.BatchId;
                                    model.compNoA = Convert.ToInt32(batchData.CompNo);
                                    model.SiteIdA = batchData.SiteId;
                                    model.BatchCodeA = batchData.BatchCode;
                                    objModelList.Add(model);
                                }
                                else if (compNo == "CMP02")
                                {
                                    model.BatchId = batchData.BatchId;
                                    model.compNoB = Convert.ToInt32(batchData.CompNo);
                                    model.SiteIdB = batchData.SiteId;
                                    model.BatchCodeB = batchData.BatchCode;
                                    objModelList.Add(model);
                                }
                                else if (compNo == "CMP03")
                                {
                                    model.BatchId = batchData.BatchId;
                                    model.compNoC = Convert.ToInt32(batchData.CompNo);
                                    model.SiteIdC = batchData.SiteId;
                                    model.BatchCodeC = batchData.BatchCode;
                                    objModelList.Add(model);
                                }

                                // Every batch found goes into batchSummaryBOs, including one whose
                                // component code is none of the three and so has no IRBatchSummary
                                // entry.
                                objEntityList.Add(batchData);
                            }

                        }

                        item.IRBatchSummary = objModelList;
                        batchSummaryBOs = Mapper.Map<List<SM_BSR_BatchSummary>, List<BatchSummaryBO>>(objEntityList);
                        item.batchSummaryBOs = batchSummaryBOs;
                        #endregion
                    }
                    #endregion
                }
                #endregion

                // Wraps the product list in an ObservableCollection for ProductInfo. An empty list
                // gives an empty collection.
                ObservableCollection<BELRANIXProductsInfoBO> tempProductInfoList = new ObservableCollection<BELRANIXProductsInfoBO>(objProductInformationPrepationList);

                #region Surface Preparation Method Details
                // Builds one entry per surface preparation row, turning the method and extent ids
                // into their reference Value text. Rows whose code is deleted or missing get null
                // text.
                var objetSurfacePreparationInfoList = (from sp in objetSurfacePreparationList
                                                       select new BELRANIXSurfacePrepMethodBO
                                                       {
                                                           MethodId = sp.MethodId,
                                                           MethodText = _connection.Table<Models.SM_SYS_ReferenceCodes>().Where(a => a.ReferenceCodeId == sp.MethodId && a.IsDeleted == false).Select(a => a.Value).FirstOrDefault(),
                                                           InspectionDate = sp.InspectionDate,
                                                           InspectionDateDDMMYYYY=sp.InspectionDate.GetValueOrDefault().ToString(ResourceConstants.DateFormat),
                                                           ExtentId = sp.ExtentId,
                                                           ExtentText = sp.ExtentId == null ? null : _connection.Table<Models.SM_SYS_ReferenceCodes>().Where(a => a.ReferenceCodeId == sp.ExtentId && a.IsDeleted == false).Select(a => a.Value).FirstOrDefault(),
                                                           OtherExtent = sp.OtherExtent,
                                                           OthersFreeText = sp.OthersFreeText,
                                                           ObservedByValdalor=sp.ObservedByValdalor
                                                       }).ToList();
                #endregion

                #endregion



                #region Mapping Data into InspectionsBO


                // This is a left join on CoreAssessment, so a record whose CoreAssessment is null,
                // or is not an active SP-MISC-CoreAssessment code, still produces its row.
                var objMiscSPDetailsView = (from ir in objetInspectionRecordList
                                            join referen in objReferenceCodeList on ir.CoreAssessment equals referen.ReferenceCodeId into referens
                                            from referen in referens.DefaultIfEmpty()
                                            select new InspectionRecordBO
                                            {
                                                // Only these record columns are copied. The product,
                                                // surface, media and audio lists are attached after
                                                // the query.
                                                InspectionRecordsID = ir.InspectionRecordsID,
                                                CoreAssessment = ir.CoreAssessment,
                                                NoPhotoAvailable = ir.NoPhotoAvailable,
                                                CreatedDate = ir.CreatedDate,
                                                UpdatedDate = ir.UpdatedDate,
                                                TaskTypeCode = ir.TaskTypeCode,
                                                SSISystemPositionId = ir.SSISystemPositionId,
                                                NotificationComment = ir.NotificationComment,
                                                InspectionProgress = ir.InspectionProgress,
                                                WorkstepProgressed = ir.WorkstepProgressed,
                                                CompleteStatus = ir.CompleteStatus,
                                                ExclamationStatus = ir.ExclamationStatus,
                                                PhotoObligatoryStatusMobile = ir.PhotoObligatoryStatusMobile,
                                                ProjectId = ir.ProjectId,
                                                IsDeleted = ir.IsDeleted,
                                                IsWebSync = ir.IsWebSync

                                            }).FirstOrDefault();

                // When no record has InspectionRecordId, objMiscSPDetailsView is null and this
                // assignment throws, so the catch makes the method return null.
                objMiscSPDetailsView.SurfacePrepMethodsInfo = objetSurfacePreparationInfoList;
                objMiscSPDetailsView.ProductInfo = tempProductInfoList;


                // Media mappings are found by TaskId equal to the inspection record id, keeping
                // those not marked deleted.
                var objTaskMediaMappingList = new ObservableCollection<Models.SM_ML_TaskMediaMapping>(_connection.Table<Models.SM_ML_TaskMediaMapping>().Where(x => x.TaskId == InspectionRecordId && x.isDelete == false).ToList());

                #region logic for adding media library locally

                // Each mapping gets its media row, with the ship part image attached, as MLs
                // before mapping. A mapping whose media row is missing gets MLs null.
                foreach (var row in objTaskMediaMappingList)
                {
                    var mediaData = _connection.Table<SM_ML_MediaLibrary>().Where(p => p.MediaObjectId == row.MediaObjectId).FirstOrDefault();
                    if (mediaData != null)
                    {
                        mediaData.SM_ML_ShipPartImages = _connection.Table<SM_ML_ShipPartImages>().Where(x => x.ImageId == mediaData.ImageId).FirstOrDefault();
                        if (mediaData.SM_ML_ShipPartImages != null)
                        {
                            // Clears the image bytes on the loaded object so that the mapped
                            // business objects carry none. Nothing is written back to the table
                            // here.
                            mediaData.SM_ML_ShipPartImages.ImageData = null;
                        }
                    }
                    row.MLs = mediaData;
                }


                #endregion

                // Maps the whole collection in one call, then copies the result into a new
                // ObservableCollection for TaskMediaMapping.
                var tempList = Mapper.Map<ObservableCollection<Models.SM_ML_TaskMediaMapping>, ObservableCollection<Sitemaster.Models.BusinessModel.TaskMediaMappingBO>>(objTaskMediaMappingList);
                objMiscSPDetailsView.TaskMediaMapping = new ObservableCollection<Sitemaster.Models.BusinessModel.TaskMediaMappingBO>(tempList);

                // Audio rows are selected by the record's id and mapped to InspectionAudioBO for
                // Audios, which ValidationsBeforeSave later checks for blank names.
                var objetInspectionRecordAudioList = _connection.Table<Models.SM_IR_Audio>().Where(p => p.InspectionRecordId == objMiscSPDetailsView.InspectionRecordsID).ToList();
                var tempInspectionAudioList = Mapper.Map<ObservableCollection<SM_IR_Audio>, ObservableCollection<Sitemaster.Models.BusinessModel.InspectionAudioBO>>(new ObservableCollection<SM_IR_Audio>(objetInspectionRecordAudioList));

                objMiscSPDetailsView.Audios = tempInspectionAudioList;
            
                return objMiscSPDetailsView;
                #endregion
            }
            catch (Exception ex)
            {
            }

            return null;
        }

        /// <summary>
        /// Checks each product's observed fields and its batches. Each error carries the product's
        /// index, as Id for product fields and as ParentId for batch errors, where Id is the
        /// batch's index. The method has no catch, so exceptions reach the caller. It also writes
        /// Colour into the batches it handles.
        /// </summary>
        public static List<ErrorMessage> CoatingSystemvalidation(InspectionRecordBO IR)
        {
            List<ErrorMessage> errorMessagesList = new List<ErrorMessage>();

            if (IR.ProductInfo != null && IR.ProductInfo.Count > 0)
            {
                #region ProductInfo

                foreach (var item in IR.ProductInfo)
                {
                    // The list is rebuilt per product, so the duplicate test below compares only
                    // the batches of the same product.
                    List<BatchSummaryBO> allBatchSummaryBOList = new List<BatchSummaryBO>();
                    // Inspection date, extent and volume are required only when the product's
                    // ObservedByValdalor is true.
                    if (item.ObservedByValdalor == true)
                    {
                        if ((item.InspectionDate == null) == true)
                        {
                            // The product name is appended to the message so each error names its
                            // product.
                            string errorMsg = ResourceConstants.MiscSPSelectProductInspectionDate + item.ProductName;
                            errorMessagesList.Add(new ErrorMessage()
                            {
                                Text = errorMsg,
                                TabTypeText = Resource.AppResources.CoatingSystem,
                                InspectionType = "SecSys_Prep_&_Apply",
                                Id = IR.ProductInfo.IndexOf(item),
                                ModelProperty = "InspectionDate"
                            });
                        }

                        // The extent counts as missing only when both ActualExtent and OtherExtent
                        // are null.
                        if (item.ActualExtent == null)
                        {
                            if (item.OtherExtent == null)
                            {
                                string errorMsg = ResourceConstants.MiscSPSelectProductExtent + item.ProductName;
                                errorMessagesList.Add(new ErrorMessage()
                                {
                                    Text = errorMsg,
                                    TabTypeText = Resource.AppResources.CoatingSystem,
                                    InspectionType = "SecSys_Prep_&_Apply",
                                    Id = IR.ProductInfo.IndexOf(item),
                                    ModelProperty = "OtherExtent"
                                });
                            }
                        }

                        if ((item.ActualVolume == null) == true)
                        {
                            string errorMsg = ResourceConstants.MiscSPSelectProductVolume + item.ProductName;
                            errorMessagesList.Add(new ErrorMessage()
                            {
                                Text = errorMsg,
                                TabTypeText = Resource.AppResources.CoatingSystem,
                                InspectionType = "SecSys_Prep_&_Apply",
                                Id = IR.ProductInfo.IndexOf(item),
                                ModelProperty = "ActualVolume"
                            });
                        }
                    }
                    // The component count limits which components 1 and 2 are accepted below.
                    int compNo = Convert.ToInt32(item.ComponentCount);
                    if (item.batchSummaryBOs != null)
                    {
                        foreach (var obj in item.batchSummaryBOs)
                        {
                            // Reads the brand family again from the master row of item.Productid
                            // for each batch. When it differs from the product's
                            // BrandFamilyDetail, or no master row exists, the batch skips these
                            // checks and keeps its Colour.
                            var BrandFamilyDetailSummary = _connection.Table<Models.SM_MD_Products>().Where(a => a.ProductId == item.Productid).Select(a => a.BrandFamilyDetail)
                                .ToList().FirstOrDefault();
                            long count1 = 0; long count2 = 0; long count3 = 0;
                            string objColor = string.Empty;
                            if (item.BrandFamilyDetail == BrandFamilyDetailSummary)
                            {
                                // compSort is the ReferenceSortOrder of the batch's component
                                // code. The values 1, 2 and 3 stand for letters A, B and C in the
                                // messages.
                                var compType = _connection.Table<Models.SM_SYS_ReferenceCodes>().Where(a => a.ReferenceCodeId == obj.CompNo && a.IsDeleted == false).ToList();
                                var compSort = compType.Select(a => a.ReferenceSortOrder).FirstOrDefault();
                                var compCode = compType.Select(a => a.Value).FirstOrDefault();

                                // Sorts 1 and 2 are handled only when they do not exceed
                                // ComponentCount. For example, with a count of 1, a sort-2 batch
                                // adds no error, and objColor stays string.Empty, so its Colour
                                // becomes "".
                                if (compSort == 1 && compSort <= compNo)
                                {
                                    // Uses the same colour rule as FetchProductsForSecondarySP:
                                    // "N/A" for components 1 and 3 of the three tested families
                                    // and for component 2 of the others, and the product colour
                                    // otherwise. This way the colour written to the batch matches
                                    // the colour its default batch was looked up under.
                                    if (BrandFamilyDetailSummary.ToUpper() == "BALLOXY HB LIGHT" || BrandFamilyDetailSummary.ToUpper() == "JOTACOTE UHB" || BrandFamilyDetailSummary.ToUpper().Contains("MUKI"))
                                    {
                                        objColor = "N/A";
                                    }
                                    else
                                    {
                                        objColor = item.Colour;
                                    }

                                    count1 = count1 + 1;
                                    if (item.ObservedByValdalor == true)
                                    {
                                        // A null site and a site of 0 both fail, but with
                                        // different messages. The message is built from the text,
                                        // " A ", MiscSPSet, the counter, MiscSPProduct and the
                                        // brand family.
                                        if (obj.SiteId == null || obj.SiteId == 0)
                                        {
                                            string errorMsg = obj.SiteId == null ? ResourceConstants.MiscSPSelectSiteId : ResourceConstants.MiscSPSelectCorrectSiteId;
                                            errorMsg = errorMsg + " A " + ResourceConstants.MiscSPSet + " " + count1 + " " + ResourceConstants.MiscSPProduct + item.BrandFamilyDetail;
                                            errorMessagesList.Add(new ErrorMessage()
                                            {
                                                Text = errorMsg,
                                                TabTypeText = Resource.AppResources.CoatingSystem,
                                                InspectionType = "SecSys_Prep_&_Apply",
                                                Id = item.batchSummaryBOs.IndexOf(obj),
                                                ModelProperty = "SiteId_Final",
                                                ParentId = IR.ProductInfo.IndexOf(item)

                                            });
                                        }
                                        // A null or empty BatchCode adds its own error, separate
                                        // from the site error.
                                        if (string.IsNullOrEmpty(obj.BatchCode))
                                        {
                                            string errorMsg2 = ResourceConstants.MiscSPSelectBatchCode + " A " + ResourceConstants.MiscSPSet + " " + count1 + " " + ResourceConstants.MiscSPProduct + item.BrandFamilyDetail;
                                            errorMessagesList.Add(new ErrorMessage()
                                            {
                                                Text = errorMsg2,
                                                TabTypeText = Resource.AppResources.CoatingSystem,
                                                InspectionType = "SecSys_Prep_&_Apply",
                                                Id = item.batchSummaryBOs.IndexOf(obj),
                                                ModelProperty = "BatchCode_Final",
                                                ParentId = IR.ProductInfo.IndexOf(item)
                                            });
                                        }
                                    }
                                }
                                else if (compSort == 2 && compSort <= compNo)
                                {
                                    if (BrandFamilyDetailSummary.ToUpper() == "BALLOXY HB LIGHT" || BrandFamilyDetailSummary.ToUpper() == "JOTACOTE UHB" || BrandFamilyDetailSummary.ToUpper().Contains("MUKI"))
                                    {
                                        objColor = item.Colour;
                                    }
                                    else
                                    {
                                        objColor = "N/A";
                                    }

                                    count2 = count2 + 1;
                                    if (item.ObservedByValdalor == true)
                                    {
                                        if (obj.SiteId == null || obj.SiteId == 0)
                                        {
                                            string errorMsg = obj.SiteId == null ? ResourceConstants.MiscSPSelectSiteId : ResourceConstants.MiscSPSelectCorrectSiteId;
                                            errorMsg = errorMsg + " B " + ResourceConstants.MiscSPSet + " " + count2 + " " + ResourceConstants.MiscSPProduct + item.BrandFamilyDetail;
                                            errorMessagesList.Add(new ErrorMessage()
                                            {
                                                Text = errorMsg,
                                                TabTypeText = Resource.AppResources.CoatingSystem,
                                                InspectionType = "SecSys_Prep_&_Apply",
                                                Id = item.batchSummaryBOs.IndexOf(obj),
                                                ModelProperty = "SiteId_Final",
                                                ParentId = IR.ProductInfo.IndexOf(item)

                                            });
                                        }
                                        if (string.IsNullOrEmpty(obj.BatchCode))
                                        {
                                            string errorMsg2 = ResourceConstants.MiscSPSelectBatchCode + " B " + ResourceConstants.MiscSPSet + " " + count2 + " " + ResourceConstants.MiscSPProduct + item.BrandFamilyDetail;
                                            errorMessagesList.Add(new ErrorMessage()
                                            {
                                                Text = errorMsg2,
                                                TabTypeText = Resource.AppResources.CoatingSystem,
                                                InspectionType = "SecSys_Prep_&_Apply",
                                                Id = item.batchSummaryBOs.IndexOf(obj),
                                                ModelProperty = "BatchCode_Final",
                                                ParentId = IR.ProductInfo.IndexOf(item)
                                            });
                                        }
                                    }

                                }
                                else if (compSort == 3)
                                {
                                    if (BrandFamilyDetailSummary.ToUpper() == "BALLOXY HB LIGHT" || BrandFamilyDetailSummary.ToUpper() == "JOTACOTE UHB" || BrandFamilyDetailSummary.ToUpper().Contains("MUKI"))
                                    {
                                        objColor = "N/A";
                                    }
                                    else
                                    {
                                        objColor = item.Colour;
                                    }

                                    count3 = count3 + 1;
                                    if (item.ObservedByValdalor == true)
                                    {
                                        if (obj.SiteId == null || obj.SiteId == 0)
                                        {
                                            string errorMsg = obj.SiteId == null ? ResourceConstants.MiscSPSelectSiteId : ResourceConstants.MiscSPSelectCorrectSiteId;
                                            errorMsg = errorMsg + " C " + ResourceConstants.MiscSPSet + " " + count3 + " " + ResourceConstants.MiscSPProduct + item.BrandFamilyDetail;
                                            errorMessagesList.Add(new ErrorMessage()
                                            {
                                                Text = errorMsg,
                                                TabTypeText = Resource.AppResources.CoatingSystem,
                                                InspectionType = "SecSys_Prep_&_Apply",
                                                Id = item.batchSummaryBOs.IndexOf(obj),
                                                ModelProperty = "SiteId_Final",
                                                ParentId = IR.ProductInfo.IndexOf(item)

                                            });
                                        }
                                        if (string.IsNullOrEmpty(obj.BatchCode))
                                        {
                                            string errorMsg2 = ResourceConstants.MiscSPSelectBatchCode + " C " + ResourceConstants.MiscSPSet + " " + count3 + " " + ResourceConstants.MiscSPProduct + item.BrandFamilyDetail;
                                            errorMessagesList.Add(new ErrorMessage()
                                            {
                                                Text = errorMsg2,
                                                TabTypeText = Resource.AppResources.CoatingSystem,
                                                InspectionType = "SecSys_Prep_&_Apply",
                                                Id = item.batchSummaryBOs.IndexOf(obj),
                                                ModelProperty = "BatchCode_Final",
                                                ParentId = IR.ProductInfo.IndexOf(item)
                                            });
                                        }
                                    }
                                }
                                // This writes into the caller's batch object, and the duplicate
                                // test below compares this Colour.
                                obj.Colour = objColor;
                            }
                        }
                        allBatchSummaryBOList.AddRange(item.batchSummaryBOs);
                        // Only batches with both a code and a site are tested. A batch is a
                        // duplicate when another batch of this product has the same code, site,
                        // CompNo and Colour, and both carry the product's BrandFamilyDetail. The
                        // batch counts itself, so a count above 1 means a second match. For
                        // example, two batches with code "B1", site 5, component A and colour
                        // "Grey" each add one error, two in all.
                        foreach (var obj in allBatchSummaryBOList)
                        {
                            if (!string.IsNullOrEmpty(obj.BatchCode))
                            {
                                if (obj.SiteId != null)
                                {

                                    var compName = _connection.Table<Models.SM_SYS_ReferenceCodes>().Where(a => a.ReferenceCodeId == obj.CompNo && a.IsDeleted == false).ToList();
                                    var compCode = compName.Select(a => a.ReferenceSortOrder).FirstOrDefault();
                                    var compNameHyp = compName.Select(a => a.Value).FirstOrDefault();

                                    if (allBatchSummaryBOList.Where(a => a.BatchCode == obj.BatchCode && a.SiteId == obj.SiteId && a.BrandFamilyDetail == item.BrandFamilyDetail && a.CompNo == obj.CompNo && a.Colour == obj.Colour).Count() > 1)
                                    {
                                        // The message is formatted with the component's Value text
                                        // and the product name.
                                        string errorMsg1 = string.Format(ResourceConstants.BatchValidation, compNameHyp, item.ProductName);
                                        errorMessagesList.Add(new ErrorMessage()
                                        {
                                            Text = errorMsg1,
                                            TabTypeText = Resource.AppResources.CoatingSystem,
                                            InspectionType = "SecSys_Prep_&_Apply",
                                            Id = item.batchSummaryBOs.IndexOf(obj),
                                            ModelProperty = "BatchCode",
                                            ParentId = IR.ProductInfo.IndexOf(item)
                                        });
                                    }
                                }
                            }
                        }

                    }

                }
                #endregion
            }

            return errorMessagesList;
        }

        /// <summary>
        /// This returns true only when every product's ObservedByValdalor is either null or true,
        /// and each product marked true has a batch list in which every batch has a code and a
        /// site. A product marked false, or one marked true with no batch list, returns false at
        /// once. An empty or null ProductInfo returns true.
        /// </summary>
        public static bool ValidateProductInfo(InspectionRecordBO IR)
        {
            #region Local Variables
            bool status = true;
            #endregion

            try
            {
                if (IR.ProductInfo != null)
                {
                    foreach (var item in IR.ProductInfo)
                    {
                        if (item.ObservedByValdalor != null)
                        {
                            if (item.ObservedByValdalor == true && item.batchSummaryBOs != null)
                            {
                                // An empty batch list passes and leaves status true.
                                foreach (var obj in item.batchSummaryBOs)
                                {
                                    if (!string.IsNullOrEmpty(obj.BatchCode))
                                    {
                                        if (obj.SiteId != null)
                                        {
                                            status = true;
                                        }
                                        else
                                        {
                                            return false;
                                        }
                                    }
                                    else
                                    {
                                        return false;
                                    }
                                }
                            }
                            else
                            {
                                return false;
                            }
                        }
                        else
                        {
                            status = true;
                        }
                    }
                    return status;
                }
                return status;
            }
            catch (Exception ex)
            {
                // Any exception makes the result false.
                status = false;
            }

            return status;
        }
    }
}
