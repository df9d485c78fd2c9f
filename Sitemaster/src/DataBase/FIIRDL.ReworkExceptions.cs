/*
 * Validates an inspection record's rework coating system and returns an ErrorMessage for each
 * missing or inconsistent value, all tagged for the rework tab and the FINAL inspection type. For
 * each product it checks the required product fields, then walks the product's batch summaries.
 * For each batch it maps the component to A, B or C through the reference-code table, numbers the
 * sets, checks site and batch code, writes a colour back onto the batch and flags repeated site
 * and batch-code pairs. It then checks that product's ambient-condition rows. Lookups read the
 * shared DBHelper SQLite connection, and Id and ParentId locate the offending row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SQLite;
using Sitemaster.Models;
using Sitemaster.Resource;
using Sitemaster.Constants;
using Sitemaster.Models.BusinessModel;
using AutoMapper;
using System.Dynamic;
using Newtonsoft.Json;

using Plugin.Connectivity;

namespace Sitemaster.DataBase
{
    public partial class FIIRDL : DBHelper
    {
        /// <summary>
        /// Instance state: each FIIRDL object gets its own HLVLLVDL when it is constructed,
        /// separate from the static method below.
        /// </summary>
        private HLVLLVDL _hlvllvdl = new HLVLLVDL();

        /// <summary>
        /// Static, so callers need no FIIRDL instance. Product-level messages set Id to the
        /// product's position in IR.ProductInfo. Batch messages set Id to the batch's position in
        /// that product's batchSummaryBOs and ParentId to the product position. Ambient messages
        /// also carry AmbientErrorId with the row's own id. A null IR throws inside the try, so the
        /// caller gets an empty list.
        /// </summary>
        public static List<ErrorMessage> ReworkCoatingSystemExceptionList(InspectionRecordBO IR)
        {
            // Inclusive upper bound for relative humidity: 100 passes, while 101 or -1 produce an
            // out-of-range message.
            int maxHumidity = 100;

            List<ErrorMessage> lstexceptions = new List<ErrorMessage>();
            // Any exception thrown below, for example from a database lookup, ends the checks
            // early, and the messages collected up to that point are returned.
            try
            {
                // With a null or empty product list nothing is checked, ambient rows included,
                // because the ambient checks run inside the per-product loop.
                if (IR.ProductInfo != null && IR.ProductInfo.Count > 0)
                {
                    var productCol = IR.ProductInfo;
                    foreach (var item in productCol)
                    {

                        // Recreated for each product, so the duplicate site and batch-code check
                        // compares only batches that belong to the same product.
                        List<BatchSummaryBO> lstbatch = new List<BatchSummaryBO>();

                        // The required-field checks apply only when ObservedByValdalor is true;
                        // null counts as false.
                        if (item.ObservedByValdalor == true)
                        {
                            if (item.InspectionDate == null)
                            {
                                // IndexOf returns the first position holding this object, so Id is
                                // the product's row in IR.ProductInfo for the UI to point at.
                                lstexceptions.Add(new ErrorMessage
                                {
                                    Text = ResourceConstants.MiscSPSelectProductInspectionDate + item.ProductName,
                                    TabTypeText = AppResources.ReworkSystem,
                                    InspectionType = "FINAL",
                                    Id = productCol.IndexOf(item),
                                    ModelProperty = "InspectionDate_Product",
                                });
                            }
                            // Extent counts as missing only when both ActualExtent and OtherExtent
                            // are null; either one satisfies the check, and the message targets
                            // OtherExtent.
                            if (item.ActualExtent == null)
                            {
                                if (item.OtherExtent == null)
                                {
                                    lstexceptions.Add(new ErrorMessage
                                    {
                                        Text = ResourceConstants.MiscSPSelectProductExtent + item.ProductName,
                                        TabTypeText = AppResources.ReworkSystem,
                                        InspectionType = "FINAL",
                                        Id = productCol.IndexOf(item),
                                        ModelProperty = "OtherExtent"
                                    });
                                }

                            }

                            // Volume has no fallback field, unlike extent, so a null ActualVolume
                            // is always reported for an observed product.
                            if (item.ActualVolume == null)
                            {
                                lstexceptions.Add(new ErrorMessage
                                {
                                    Text = ResourceConstants.MiscSPSelectProductVolume + item.ProductName,
                                    TabTypeText = AppResources.ReworkSystem,
                                    InspectionType = "FINAL",
                                    Id = productCol.IndexOf(item),
                                    ModelProperty = "ActualVolume"
                                });
                            }
                        }


                        // A null ComponentCount converts to 0, so no batch can pass the A or B
                        // bounds below. For example, a count of 2 admits sort orders 1 and 2.
                        int noOfComponents = Convert.ToInt32(item.ComponentCount);
                        if (item.batchSummaryBOs != null && item.batchSummaryBOs.Count > 0)
                        {
                            // Per-component counters that number the sets in messages, reset for
                            // each product: the second counted batch with sort order 1 is reported
                            // as A set 2, and the first with sort order 3 as C set 1.
                            long firstcount = 0;
                            long Secondcount = 0;
                            long ThirdCount = 0;

                            foreach (BatchSummaryBO obj in item.batchSummaryBOs)
                            {
                                // Reads BrandFamilyDetail of the master product whose ProductId
                                // equals item.Productid; FirstOrDefault yields null when no row
                                // matches.
                                string productname = DBHelper._connection.Table<SM_MD_Products>().Where(a => a.ProductId == item.Productid).ToList().Select(a => a.BrandFamilyDetail).FirstOrDefault();
                                // A batch is handled here only when the item's BrandFamilyDetail
                                // equals the master value. Otherwise it gets no set number, no
                                // site or batch-code checks and keeps its Colour, though it still
                                // takes part in the duplicate check further down.
                                if (item.BrandFamilyDetail == productname)
                                {
                                    // ReferenceSortOrder of the batch's component, among
                                    // non-deleted reference codes, selects the branch: 1 is A, 2
                                    // is B, 3 is C. With no matching row FirstOrDefault gives 0,
                                    // no branch runs, and the batch's Colour becomes an empty
                                    // string.
                                    short reference = DBHelper._connection.Table<SM_SYS_ReferenceCodes>().Where(a => a.ReferenceCodeId == obj.CompNo && a.IsDeleted == false).ToList().Select(a => a.ReferenceSortOrder).FirstOrDefault();
                                    string name = string.Empty;
                                    // Component A counts only when the product has at least one
                                    // component, so a ComponentCount of 0 skips it.
                                    if (reference == 1 && reference <= noOfComponents)
                                    {
                                        // For the three listed brand families, A and C get N/A and
                                        // B gets the product colour; every other product gets the
                                        // colour on A and C and N/A on B. The first two names
                                        // match exactly and the third by substring, all compared
                                        // in upper case.
                                        if (productname.ToUpper() == "BALLOXY HB LIGHT" || productname.ToUpper() == "JOTACOTE UHB" || productname.ToUpper().Contains("MUKI"))
                                        {
                                            name = "N/A";
                                        }
                                        else
                                        {
                                            name = item.Colour;
                                        }
                                        // Incremented before the observed check, so set numbers
                                        // cover every counted A batch whether or not any message
                                        // is raised for it.
                                        firstcount = firstcount + 1;
                                        if (item.ObservedByValdalor == true)
                                        {
                                            // Null and 0 are both rejected, with different texts:
                                            // a null site asks for a site to be selected, a 0 asks
                                            // for a correct one.
                                            if (obj.SiteId == 0 || obj.SiteId == null)
                                            {
                                                string addcounttext = (obj.SiteId == null ? ResourceConstants.MiscSPSelectSiteId : ResourceConstants.MiscSPSelectCorrectSiteId);
                                                addcounttext = addcounttext + " A " + ResourceConstants.MiscSPSet + ' ' + firstcount.ToString() + ' ' + ResourceConstants.MiscSPProduct + item.BrandFamilyDetail;
                                                lstexceptions.Add(new ErrorMessage
                                                {
                                                    Text = addcounttext,
                                                    TabTypeText = AppResources.ReworkSystem,
                                                    InspectionType = "FINAL",
                                                    ModelProperty = "SiteId_Final",
                                                    Id = item.batchSummaryBOs.IndexOf(obj),
                                                    ParentId = productCol.IndexOf(item),
                                                });
                                            }

                                            // Only a null BatchCode is reported here; the message
                                            // reuses the same A set number as the site message.
                                            if (obj.BatchCode == null)
                                            {
                                                lstexceptions.Add(new ErrorMessage
                                                {
                                                    Text = ResourceConstants.MiscSPSelectBatchCode + " A " + ResourceConstants.MiscSPSet + ' ' + firstcount.ToString() + ' ' + ResourceConstants.MiscSPProduct + item.BrandFamilyDetail,
                                                    TabTypeText = AppResources.ReworkSystem,
                                                    InspectionType = "FINAL",
                                                    ModelProperty = "BatchCode_Final",
                                                    Id = item.batchSummaryBOs.IndexOf(obj),
                                                    ParentId = productCol.IndexOf(item),
                                                });
                                            }
                                        }
                                    }
                                    else if (reference == 2 && reference <= noOfComponents)
                                    {
                                        // Component B needs a ComponentCount of at least 2. With a
                                        // count of 1, a sort-order-2 batch matches no branch,
                                        // stays uncounted and gets an empty Colour.
                                        if (productname.ToUpper() == "BALLOXY HB LIGHT" || productname.ToUpper() == "JOTACOTE UHB" || productname.ToUpper().Contains("MUKI"))
                                        {
                                            name = item.Colour;
                                        }
                                        else
                                        {
                                            name = "N/A";
                                        }
                                        // Same numbering rule as A, counting B batches only.
                                        Secondcount = Secondcount + 1;
                                        if (item.ObservedByValdalor == true)
                                        {
                                            if (obj.SiteId == 0 || obj.SiteId == null)
                                            {
                                                string addcounttext = (obj.SiteId == null ? ResourceConstants.MiscSPSelectSiteId : ResourceConstants.MiscSPSelectCorrectSiteId);
                                                addcounttext = addcounttext + " B " + ResourceConstants.MiscSPSet + ' ' + Secondcount.ToString() + ' ' + ResourceConstants.MiscSPProduct + item.BrandFamilyDetail;
                                                lstexceptions.Add(new ErrorMessage
                                                {
                                                    Text = addcounttext,
                                                    TabTypeText = AppResources.ReworkSystem,
                                                    InspectionType = "FINAL",
                                                    ModelProperty = "SiteId_Final",
                                                    Id = item.batchSummaryBOs.IndexOf(obj),
                                                    ParentId = productCol.IndexOf(item),
                                                });
                                            }

                                            if (obj.BatchCode == null)
                                            {
                                                lstexceptions.Add(new ErrorMessage
                                                {
                                                    Text = ResourceConstants.MiscSPSelectBatchCode + " B " + ResourceConstants.MiscSPSet + ' ' + Secondcount.ToString() + ' ' + ResourceConstants.MiscSPProduct + item.BrandFamilyDetail,
                                                    TabTypeText = AppResources.ReworkSystem,
                                                    InspectionType = "FINAL",
                                                    ModelProperty = "BatchCode_Final",
                                                    Id = item.batchSummaryBOs.IndexOf(obj),
                                                    ParentId = productCol.IndexOf(item),
                                                });
                                            }
                                        }
                                    }


                                    else if (reference == 3)
                                    {
                                        // Component C has no ComponentCount bound, so a
                                        // sort-order-3 batch is numbered and checked even when
                                        // ComponentCount is 0 or 2.
                                        if (productname.ToUpper() == "BALLOXY HB LIGHT" || productname.ToUpper() == "JOTACOTE UHB" || productname.ToUpper().Contains("MUKI"))
                                        {
                                            name = "N/A";
                                        }
                                        else
                                        {
                                            name = item.Colour;
                                        }
                                        ThirdCount = ThirdCount + 1;
                                        if (item.ObservedByValdalor == true)
                                        {
                                            if (obj.SiteId == 0 || obj.SiteId == null)
                                            {
                                                string addcounttext = (obj.SiteId == null ? ResourceConstants.MiscSPSelectSiteId : ResourceConstants.MiscSPSelectCorrectSiteId);
                                                addcounttext = addcounttext + " C " + ResourceConstants.MiscSPSet + ' ' + ThirdCount.ToString() + ' ' + ResourceConstants.MiscSPProduct + item.BrandFamilyDetail;
                                                lstexceptions.Add(new ErrorMessage
                                                {
                                                    Text = addcounttext,
                                                    TabTypeText = AppResources.ReworkSystem,
                                                    InspectionType = "FINAL",
                                                    ModelProperty = "SiteId_Final",
                                                    Id = item.batchSummaryBOs.IndexOf(obj),
                                                    ParentId = productCol.IndexOf(item),
                                                });
                                            }

                                            if (obj.BatchCode == null)
                                            {
                                                string text = ResourceConstants.MiscSPSelectBatchCode + " C " + ResourceConstants.MiscSPSet + ' ' + ThirdCount.ToString() + ' ' + ResourceConstants.MiscSPProduct + item.BrandFamilyDetail;
                                                lstexceptions.Add(new ErrorMessage
                                                {
                                                    Text = text,
                                                    TabTypeText = AppResources.ReworkSystem,
                                                    InspectionType = "FINAL",
                                                    ModelProperty = "BatchCode_Final",
                                                    Id = item.batchSummaryBOs.IndexOf(obj),
                                                    ParentId = productCol.IndexOf(item),
                                                });
                                            }
                                        }
                                    }

                                    // Writes back onto the caller's batch object, so the input
                                    // record itself is modified by this method. name stays empty
                                    // when no component branch matched.
                                    obj.Colour = name;




                                }
                            }
                            // Copies this product's batches so the duplicate scan iterates a
                            // separate list; IndexOf on the original list still finds the same
                            // objects for Id.
                            lstbatch.AddRange(item.batchSummaryBOs);
                            foreach (var obj in lstbatch)
                            {
                                // Duplicates are judged only among batches that have both
                                // BatchCode and SiteId set.
                                if (obj.BatchCode != null)
                                {
                                    if (obj.SiteId != null)
                                    {
                                        // The component's reference Value, used only to name the
                                        // component in the duplicate message; null when no
                                        // non-deleted code matches CompNo.
                                        string referencevalue = DBHelper._connection.Table<SM_SYS_ReferenceCodes>().Where(a => a.ReferenceCodeId == obj.CompNo && a.IsDeleted == false).ToList().Select(a => a.Value).FirstOrDefault();
                                        // The count includes the batch itself, so more than 1
                                        // means a repeat, and the component is not part of the
                                        // key. Two batches with site 5 and the same code each get
                                        // their own message, with Ids 0 and 1.
                                        if (lstbatch.Where(a => a.SiteId == obj.SiteId && a.BatchCode == obj.BatchCode).Count() > 1)
                                        {
                                            // Fills the BatchValidation resource format with the
                                            // component's reference value and the product name.
                                            string batchText = string.Format(ResourceConstants.BatchValidation, referencevalue, item.ProductName);
                                            lstexceptions.Add(new ErrorMessage
                                            {
                                                Text = batchText,
                                                TabTypeText = AppResources.ReworkSystem,
                                                InspectionType = "FINAL",
                                                ModelProperty = "BatchCode_Final",
                                                Id = item.batchSummaryBOs.IndexOf(obj),
                                                ParentId = productCol.IndexOf(item),
                                            });
                                        }
                                    }
                                }

                            }
                        }

                        // ambientRowNo numbers this product's ambient rows from 1 in messages.
                        // Id = ambientRowNo - 1 is the row's position among them, not its index in
                        // IR.AmbientCondition.
                        int ambientRowNo = 0;
                        // Ambient rows belong to a product when their ProductId equals
                        // item.productid; rows that match no product are never checked.
                        if (IR.AmbientCondition != null && IR.AmbientCondition.Count > 0)
                        {

                            foreach (AmbientConditionsBO objAmb in IR.AmbientCondition)
                            {
                                if (objAmb.ProductId == item.productid)
                                {
                                    ambientRowNo = ambientRowNo + 1;
                                    // The humidity, wet-bulb, steel and delta checks run only when
                                    // both dry-bulb and wet-bulb temperatures are present; a row
                                    // missing either one skips all four.
                                    if (objAmb.DryBulbTemp != null)
                                    {
                                        if (objAmb.WetBulbTemp != null)
                                        {
                                            if (objAmb.RelHumidity == null)
                                            {
                                                lstexceptions.Add(new ErrorMessage
                                                {
                                                    Text = string.Format("{0} {1} {2}", ResourceConstants.IRAmbientMsg, ambientRowNo, ResourceConstants.IRAMbRelHumitityMsg),
                                                    TabTypeText = AppResources.ReworkSystem,
                                                    InspectionType = "FINAL",
                                                    Id = ambientRowNo - 1,
                                                    AmbientErrorId = objAmb.AmbientConditionsid,
                                                    ModelProperty = "RelHumidity",
                                                    ParentId = productCol.IndexOf(item),
                                                });
                                            }
                                            else
                                            {
                                                // Rejects humidity below 0 or above maxHumidity;
                                                // both ends are allowed, so 0 and 100 pass.
                                                if (objAmb.RelHumidity < 0 || objAmb.RelHumidity > maxHumidity)
                                                {
                                                    lstexceptions.Add(new ErrorMessage
                                                    {
                                                        Text = string.Format("{0} {1} {2}", ResourceConstants.IRAmbientMsg, ambientRowNo, ResourceConstants.IRAMbvalidRelHumitityMsg),
                                                        TabTypeText = AppResources.ReworkSystem,
                                                        InspectionType = "FINAL",
                                                        Id = ambientRowNo - 1,
                                                        AmbientErrorId = objAmb.AmbientConditionsid,
                                                        ModelProperty = "RelHumidity",
                                                        ParentId = productCol.IndexOf(item),
                                                    });
                                                }
                                            }


                                            if (objAmb.DryBulbTemp != null)
                                            {
                                                // Wet bulb may equal but not exceed dry bulb: wet 22
                                                // with dry 20 is reported, 20 with 20 is not.
                                                if (objAmb.WetBulbTemp > objAmb.DryBulbTemp)
                                                {
                                                    lstexceptions.Add(new ErrorMessage
                                                    {
                                                        Text = string.Format("{0} {1}", ResourceConstants.IRWetBulpTempMsg, ambientRowNo),
                                                        TabTypeText = AppResources.ReworkSystem,
                                                        InspectionType = "FINAL",
                                                        Id = ambientRowNo - 1,
                                                        AmbientErrorId = objAmb.AmbientConditionsid,
                                                        ModelProperty = "WetBulbTemp",
                                                        ParentId = productCol.IndexOf(item),
                                                    });
                                                }
                                            }

                                            // Steel and delta temperatures are required whenever
                                            // both bulb readings exist, independent of the
                                            // humidity result.
                                            if (objAmb.SteelTemp == null)
                                            {
                                                lstexceptions.Add(new ErrorMessage
                                                {
                                                    Text = string.Format("{0} {1} {2}", ResourceConstants.IRAmbientMsg, ambientRowNo, ResourceConstants.IRAmbtempMsg),
                                                    TabTypeText = AppResources.ReworkSystem,
                                                    InspectionType = "FINAL",
                                                    Id = ambientRowNo - 1,
                                                    AmbientErrorId = objAmb.AmbientConditionsid,
                                                    ModelProperty = "SteelTemp",
                                                    ParentId = productCol.IndexOf(item),
                                                });
                                            }

                                            if (objAmb.DeltaTemp == null)
                                            {
                                                lstexceptions.Add(new ErrorMessage
                                                {
                                                    Text = string.Format("{0} {1} {2}", ResourceConstants.IRAmbientMsg, ambientRowNo, ResourceConstants.IRAmbDeltaTempMsg),
                                                    TabTypeText = AppResources.ReworkSystem,
                                                    InspectionType = "FINAL",
                                                    Id = ambientRowNo - 1,
                                                    AmbientErrorId = objAmb.AmbientConditionsid,
                                                    ModelProperty = "DeltaTemp",
                                                    ParentId = productCol.IndexOf(item),
                                                });
                                            }
                                        }
                                    }

                                    // Weather and wind condition code for the record's system
                                    // position, looked up with 0 when SSISystemPositionId is null.
                                    // Below, it decides whether the second weather field counts as
                                    // entered data.
                                    string weatherconditionvalue = ACIRDL.GetWeatherWindConditionForAC(IR.SSISystemPositionId.GetValueOrDefault());
                                    // A missing time is accepted only when the rest of the row is
                                    // blank.
                                    if (objAmb.Hrs == null)
                                    {
                                        // The row counts as blank when every reading and the first
                                        // weather field are null, and the second weather field is
                                        // either null or disregarded because the position's code
                                        // is neither of the two listed. Example: Hrs null with
                                        // only SteelTemp set gives a time message.
                                        if (objAmb.DryBulbTemp == null && objAmb.RelHumidity == null && objAmb.WetBulbTemp == null && objAmb.SteelTemp == null && objAmb.DeltaTemp == null && objAmb.Weather_Conditions_and_Wind_1 == null && (objAmb.Weather_Conditions_and_Wind_2 == null || (weatherconditionvalue != "SPGHU" && weatherconditionvalue != "SPGEI")))
                                        {


                                        }
                                        else
                                        {
                                            lstexceptions.Add(new ErrorMessage
                                            {
                                                Text = string.Format("{0} {1} {2}", ResourceConstants.IRAmbientMsg, ambientRowNo, ResourceConstants.IRAmbTime),
                                                TabTypeText = AppResources.ReworkSystem,
                                                InspectionType = "FINAL",
                                                Id = ambientRowNo - 1,
                                                AmbientErrorId = objAmb.AmbientConditionsid,
                                                ModelProperty = "FI_Amb_HrsMins",
                                                ParentId = productCol.IndexOf(item),
                                            });

                                        }

                                    }
                                }



                            }

                        }






                    }
                }
                // Distinct drops messages that are equal under ErrorMessage's equality.
                if (lstexceptions.Count() > 0)
                {
                    lstexceptions = lstexceptions.Distinct().ToList();
                }
            }
            catch (Exception)
            {

            }
            // Empty when nothing was reported; the list itself is never null.
            return lstexceptions;
        }
    }
}
