/*
 * Builds the dry-coat product list for one inspection record. It reads the record, chooses a hull
 * map or image id, and fetches the site-spec products for it. It then copies the drying and DFT
 * values saved for that record onto the matching products. Any exception is logged and the method
 * returns null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sitemaster.Models;
using SQLite;
using Sitemaster.Models.BusinessModel;

namespace Sitemaster.DataBase
{
    public partial class DCIRDL : DBHelper
    {
        public static List<BELRANIXProductsInfoBO> GetProductInfoForDC(long inspectionRecordId, long siteSpecId)
        {
            try
            {
                // If no record matches, this yields null, and the next line throws; the catch then
                // returns null.
                var inspectionData = (from x in _connection.Table<SM_IR_InspectionRecords>()
                                      where x.InspectionRecordsID == inspectionRecordId
                                      select x).FirstOrDefault();

                // The hull map id is used when it is set and nonzero, else the image id under the
                // same test, else 0. For example, a null HullMapId with IRLLVImageId 7 gives 7.
                long hullmapOrImageId = inspectionData.HullMapId != null && inspectionData.HullMapId != 0 ? inspectionData.HullMapId ?? 0 : inspectionData.IRLLVImageId != null && inspectionData.IRLLVImageId != 0 ? inspectionData.IRLLVImageId ?? 0 : 0;
                List<BELRANIXProductsInfoBO> siteSpecData = GetSiteSpecDataForDryCoat(inspectionData.ProjectId, inspectionData.SSISystemPositionId.Value, hullmapOrImageId, Convert.ToInt32(inspectionData.TaskTypeCode), inspectionRecordId);

                var productsInfo = (from x in _connection.Table<SM_IR_ProductsInfo>()
                                    where x.InspectionRecordId == inspectionRecordId && x.IsDeleted == false
                                    select x).ToList();

                // Products with CoatType "SC" keep the values the spec returned. For the rest,
                // only the first saved row with the same Productid is applied.
                foreach (BELRANIXProductsInfoBO prodInfo in siteSpecData.Where(x => x.CoatType != "SC"))
                {
                    var data = (from x in productsInfo
                                where x.Productid == prodInfo.Productid && x.CoatType != "SC"
                                select x).FirstOrDefault();

                    // Products with no saved row keep their spec values and get no
                    // InspectionRecordId.
                    if (data != null)
                    {
                        prodInfo.DryingAvgSurfaceTemp = data.DryingAvgSurfaceTemp;
                        prodInfo.DFTMin = data.DFTMin;
                        prodInfo.DFTAvg = data.DFTAvg;
                        prodInfo.DFTMax = data.DFTMax;
                        prodInfo.DFTMeasured = data.DFTMeasured;
                        prodInfo.InspectionRecordId = inspectionData.InspectionRecordsID;
                        prodInfo.InspectionProgress = inspectionData.InspectionProgress;
                        prodInfo.ProductsInfoId = data.ProductsInfoId;
                        prodInfo.CreatedBy = data.CreatedBy ?? 0;
                        prodInfo.CreatedDate = data.CreatedDate;
                        prodInfo.UpdatedBy = data.UpdatedBy;
                        prodInfo.UpdatedDate = data.UpdatedDate;
                    }
                }

                return siteSpecData;
            }
            catch (Exception e)
            {
                TraceErrorLog(e, 0, "", IncompleteSyncStatus.OtherError);
                return null;
            }
        }
    }
}
