using System;
using System.Collections.Generic;
using System.Linq;
using Sitemaster.Interfaces;
using Sitemaster.Utility;
using Sitemaster.DataBase;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using System.Collections.ObjectModel;
using AutoMapper;

namespace Sitemaster.Controllers
{
    /// <summary>
    /// implements the controller for BSR screen
    /// </summary>
    public class BSRController : BaseController
    {
        /// <summary>
        /// create instance of BSR DL
        /// </summary>
        BSRDL batchSummaryDL = new BSRDL();
        /// <summary>
        /// initializes the constructor
        /// </summary>
        /// <param name="updateScreen">instance of IUpdateScreen</param>
        public BSRController(IUpdateScreen updateScreen)
        {
            this.updateScreen = updateScreen;
        }
        /// <summary>
        /// Gets the BatchSummaryProductList for the project
        /// </summary>
        /// <param name="projectId">project id to get the batch summary product list</param>
        /// <returns>list of BatchSummaryBO</returns>
        public List<BatchSummaryBO> GetBatchSummaryProductList(long projectId)
        {
            // Any data-layer exception is swallowed and null returned. Callers must treat null as
            // failure, distinct from an empty list.
            try
            {
                return batchSummaryDL.GetBatchSummaryProductList(projectId);
            }
            catch (Exception ex)
            {
                return null;
            }
        }
        /// <summary>
        /// Gets the BatchSummaryProduct details 
        /// </summary>
        /// <param name="projectId">selected project id</param>
        /// <param name="productId">selected product id</param>
        /// <param name="ProductFlag">selected product type flag</param>
        /// <returns>list of batch summary product details</returns>
        public List<BatchSummaryBO> GetBatchSummaryProductDetails(long projectId, long productId, bool ProductFlag)
        {
            // Same contract as the list getter: an exception yields null, not an empty list.
            try
            {
                return batchSummaryDL.GetBatchSummaryProductDetailsByProjectId(projectId, productId, ProductFlag);
            }
            catch (Exception ex)
            {
                return null;
            }
        }
        /// <summary>
        /// Not wrapped in try/catch, so data-layer exceptions reach the caller.
        /// </summary>
        public List<SM_FactorySitesMaster> GetAllManufactureNation()
        {
              return batchSummaryDL.GetAllManufactureNationList();
        }
        /// <summary>
        /// updates the BSR Detail
        /// </summary>
        /// <param name="bsrData">collection of BatchSummaryBO</param>
        /// <returns>true if BSR details are updated successfully</returns>
        public bool UpdataBSRDetailInIR(ObservableCollection<BatchSummaryBO> bsrData)
        {
           // The success flag comes straight from the data layer. This controller adds no
           // validation of bsrData.
           return batchSummaryDL.UpdateBSRDetail(bsrData);
        }
        /// <summary>
        /// Method to Check for new batches are created/ Updated in Offline Mode
        /// </summary>
        /// <param name="bsrData">collection of BatchSummaryBO</param>
        /// <param name="_inspectionRecordID">inspection record id</param>
        /// <returns>collection of BatchSummaryBO</returns>
        public ObservableCollection<BatchSummaryBO> CheckForNewBatches(ObservableCollection<BatchSummaryBO> bsrData,long _inspectionRecordID)
        {
            // Compares the given rows against stored batches for the inspection record to pick up
            // batches created or changed while offline.
            return batchSummaryDL.CheckForNewBatches(bsrData, _inspectionRecordID);            
        }

        /// <summary>
        /// Method to get the manufacture nation code using siteid
        /// </summary>
        /// <param name="siteId">The site id for manufacture nation</param>
        /// <returns>MN code</returns>
        public string FetchManufactureNationCode(long? siteId)
        {
            return batchSummaryDL.FetchManufactureNationCode(siteId);
        }

        /// <summary>
        /// Get Added BatchID from admin through Reference ID
        /// Note: Only for BatchSummary
        /// </summary>
        /// <param name="comp_RefrerenceCode">Batch Number</param>
        /// <returns>Batch ID for BatchNumber</returns>
        public long GetBatchNumberID(string comp_RefrerenceCode)
        {
            // The reference code string is the batch number, and the data layer resolves it to the
            // id an admin assigned.
            return batchSummaryDL.GetBatchNumberID(comp_RefrerenceCode);
        }

        /// <summary>
        /// Gets the CompCode for MaterialSpecification using Component_Reference_ID if Component is not Batch Summary
        /// </summary>
        /// <param name="comp_RefrerenceId">Component_Reference_ID</param>
        /// <returns>CompCode</returns>
        public string GetCompCode(long comp_RefrerenceId)
        {
            return batchSummaryDL.GetCompCode(comp_RefrerenceId);
        }        
    }
}
