/*
 * Replaces the surface preparation steps, additional coats and ambient conditions stored for one
 * inspection record by deleting that record's existing rows through _connection and then inserting
 * the supplied list. A null list leaves the stored rows untouched, while an empty list clears
 * them. For surface preparation and ambient conditions, a record whose task type resolves to the
 * reference code FISNP and whose Rework is false or null has its rows cleared and nothing
 * inserted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sitemaster.Models;

namespace Sitemaster.DataBase
{
    public partial class IRCommonDL : DBHelper
    {
        #region

        /// <summary>
        /// Saves the surface preparation steps.
        /// </summary>
        /// <param name="surfacePrepStepBO">The surface preparation step Model.</param>
        /// <param name="InspectionRecordID">The inspection record identifier.</param>
        public void SaveSurfacePrepSteps(List<SM_IR_SurfacePreparation> surfacePrepStepBO, long InspectionRecordID)
        {
            //Delete all steps before adding new ones.
            if (surfacePrepStepBO != null)
            {
                // The record's TaskTypeCode holds a ReferenceCodeId, which the next line resolves
                // to its ReferenceCode text; if no reference row matches, taskTypeCode is null and
                // the FISNP branch is skipped.
                var taskType = _connection.Table<SM_IR_InspectionRecords>().Where(a => a.InspectionRecordsID == InspectionRecordID).FirstOrDefault().TaskTypeCode;
                var taskTypeCode = _connection.Table<SM_SYS_ReferenceCodes>().Where(a => a.ReferenceCodeId == taskType).Select(a => a.ReferenceCode).ToList().FirstOrDefault();
                // A Rework of false or null counts as not rework, so of the FISNP records only
                // those marked as rework go on to the insert loop below.
                if (taskTypeCode == "FISNP" && (_connection.Table<SM_IR_InspectionRecords>().Where(a => a.InspectionRecordsID == InspectionRecordID).FirstOrDefault().Rework == false || _connection.Table<SM_IR_InspectionRecords>().Where(a => a.InspectionRecordsID == InspectionRecordID).FirstOrDefault().Rework == null))
                {
                    _connection.Table<SM_IR_SurfacePreparation>().Delete(x => x.InspectionRecordId == InspectionRecordID);
                    return;
                }

                // Deleting before inserting means a second save replaces the rows instead of
                // duplicating them; with an empty list the record ends up with no steps.
                _connection.Table<SM_IR_SurfacePreparation>().Delete(x => x.InspectionRecordId == InspectionRecordID);

                for (int i = 0; i < surfacePrepStepBO.Count; i++)
                {
                    // Each item is stamped with this record id before insert, so any
                    // InspectionRecordId the caller set is overwritten.
                    surfacePrepStepBO[i].InspectionRecordId = InspectionRecordID;
                    bool? observedByValdalor = surfacePrepStepBO[i].ObservedByValdalor;
                    // A missing ObservedByValdalor value is stored as false.
                    if (!observedByValdalor.HasValue)
                    {
                        surfacePrepStepBO[i].ObservedByValdalor = false;
                    }
                    _connection.Insert(surfacePrepStepBO[i]);
                }
            }
        }

        /// <summary>
        /// Saves the additional coats.
        /// </summary>
        /// <param name="InspectionRecordID">The inspection record identifier.</param>
        public void SaveAdditionalCoats(List<SM_IR_AdditionalCoats> additionalCoatsInfo, long InspectionRecordID)
        {
            if (additionalCoatsInfo != null)
            {

                // Unlike the other two saves, this one has no task-type check, so the coats are
                // always replaced when the list is non-null.
                _connection.Table<SM_IR_AdditionalCoats>().Delete(x => x.InspectionRecordsID == InspectionRecordID);

                for (int i = 0; i < additionalCoatsInfo.Count(); i++)
                {
                    var masterProductId = additionalCoatsInfo[i].MasterProductId;
                    // Links the coat to this record's product info row for the same product; with
                    // no match, FirstOrDefault yields the default value, so a coat for product 7
                    // on a record that lists only product 3 gets that default as its
                    // ProductsInfoId.
                    var proudctsInfoId = _connection.Table<SM_IR_ProductsInfo>().Where(a => a.InspectionRecordId == InspectionRecordID && a.Productid == masterProductId).Select(a => a.ProductsInfoId).ToList().FirstOrDefault();
                    additionalCoatsInfo[i].InspectionRecordsID = InspectionRecordID;
                    additionalCoatsInfo[i].ProductsInfoId = proudctsInfoId;
                    _connection.Insert(additionalCoatsInfo[i]);
                }
            }

        }

        /// <summary>
        /// Saves the ambient.
        /// </summary>
        /// <param name="ambientConditions">The ambient conditions.</param>
        /// <param name="inspectionRecordID">The inspection record identifier.</param>
        public void SaveAmbient(List<SM_IR_AC_AmbientConditions> ambientConditions, long inspectionRecordID)
        {
            if (ambientConditions != null)
            {

                var taskType = _connection.Table<SM_IR_InspectionRecords>().Where(a => a.InspectionRecordsID == inspectionRecordID).FirstOrDefault().TaskTypeCode;
                var taskTypeCode = _connection.Table<SM_SYS_ReferenceCodes>().Where(a => a.ReferenceCodeId == taskType).Select(a => a.ReferenceCode).ToList().FirstOrDefault();
                // This applies the same FISNP and non-rework rule as surface preparation, so such
                // a record keeps no ambient rows.
                if (taskTypeCode == "FISNP" && (_connection.Table<SM_IR_InspectionRecords>().Where(a => a.InspectionRecordsID == inspectionRecordID).FirstOrDefault().Rework == false || _connection.Table<SM_IR_InspectionRecords>().Where(a => a.InspectionRecordsID == inspectionRecordID).FirstOrDefault().Rework == null))
                {
                    _connection.Table<SM_IR_AC_AmbientConditions>().Delete(x => x.InspectionRecordId == inspectionRecordID);
                    return;
                }

                _connection.Table<SM_IR_AC_AmbientConditions>().Delete(x => x.InspectionRecordId == inspectionRecordID);

                // Rows are inserted as given apart from the record id, and no defaults are filled
                // in here, unlike ObservedByValdalor for the steps.
                for (int i = 0; i < ambientConditions.Count; i++)
                {
                    ambientConditions[i].InspectionRecordId = inspectionRecordID;
                    _connection.Insert(ambientConditions[i]);
                }
            }
        }
        #endregion
    }
}
