/*
 * Decides whether one coat group on a system position is fully covered by adding up
 * extent-weighted inspection progress. It loads progressed, non-deleted inspection records, finds
 * the task-type reference code for the coat group, and joins each record's product info to
 * reference codes to get an extent percentage. It returns "FC" when the weighted total rounds to
 * 100, otherwise "TU".
 */
namespace Sitemaster.DataBase
{
    using Models;
    using SQLite;
    using SQLiteNetExtensions;
    using SQLiteNetExtensions.Extensions;
    using System;
    using System.Linq;
    using Microsoft.WindowsAzure.Storage;
    using Microsoft.WindowsAzure.Storage.Blob;
    using Plugin.Connectivity;

    //#FIIR->Functions related to Field Intensified Inspection Records.
    public partial class FIIRDL : DBHelper
    {

        public static string GetCoatType(long SSISystemPositionId, long CoatGroupId, long hullMapId, long projectId)
        {

            // A hullMapId of 0 matches every hull map; otherwise a record matches on either
            // HullMapId or IRLLVImageId.
            var inspectionRecordsList = _connection.Table<SM_IR_InspectionRecords>().Where(a =>
                                         a.SSISystemPositionId == SSISystemPositionId
                                         && a.ProjectId == projectId
                                         && (a.HullMapId == hullMapId || (a.IRLLVImageId == hullMapId) || hullMapId == 0)
                                         && a.WorkstepProgressed == true
                                         && a.IsDeleted == false)
                                         .ToList();

            // Maps the coat group to an odd task sequence: group 1 gives 5, group 2 gives 7.
            var taskSeq = 4 + (2 * CoatGroupId) - 1;

            // When no task code has that sequence, this is the default value, so no product coat
            // type is likely to match.
            var acReferenceCodeId = _connection.Table<SM_IR_TaskTypeCodes>().Where(a => a.TaskSequence == taskSeq)
                                    .Select(a => a.ReferenceCodeId).ToList().FirstOrDefault();
            var inspectionRecordsIdList = inspectionRecordsList.Select(a => a.InspectionRecordsID).ToList();

            var prodInfoList = _connection.Table<SM_IR_ProductsInfo>().Where(a => inspectionRecordsIdList.Contains(a.InspectionRecordId)).ToList();

            var refList = _connection.Table<SM_SYS_ReferenceCodes>().Where(a => (a.ReferenceCategory == "CoatType" || a.ReferenceCategory == "IRExtentPercentage" || a.ReferenceCategory == "TaskType") && a.IsDeleted == false).ToList();
            var result = (from ir in inspectionRecordsList
                          join prodInfo in prodInfoList on ir.InspectionRecordsID equals prodInfo.InspectionRecordId
                          join Ref in refList
                              on prodInfo.ActualExtent equals Ref.ReferenceCodeId into tempRef
                          from _refern in tempRef.DefaultIfEmpty()
                          where acReferenceCodeId == prodInfo.ProductCoatType
                          select new
                          {
                              // This is a left join, so a missing reference code gives a null
                              // Value, which Convert.ToDecimal turns into 0.
                              ExtentValue = prodInfo.ActualExtent != null ? Convert.ToDecimal(_refern?.Value) : Convert.ToDecimal(prodInfo.OtherActualExtent ?? 0),
                              InspectionProgress = ir.InspectionProgress

                          }).ToList();

            decimal completeExtent = 0;
            for (int i = 0; i < result.Count(); i++)
            {
                // Each row adds extent% times progress; for example, two rows at 50% extent and
                // progress 100 give 50 + 50 = 100.
                completeExtent += (result[i].ExtentValue / Convert.ToDecimal(100)) * Convert.ToDecimal(result[i].InspectionProgress);
            }

            // Convert.ToInt32 rounds, so 99.6 counts as 100, while totals above 100.5 return "TU".
            if (Convert.ToInt32(completeExtent) == 100)
            {
                return "FC";
            }
            else
                return "TU";

        }

    }
}
