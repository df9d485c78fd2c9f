/*
 * Lookup helpers on IRCommonDL that query the shared SQLite _connection. They cover a project's
 * actual TS start date, whether selected system positions carry the AFP survey flag, reference
 * code text, resetting an inspection record's photo flags once no media remain, and a tank name
 * found through a system position's No.
 */
using Sitemaster.Models;
using Sitemaster.Models.DBModels;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Sitemaster.DataBase
{
    public partial class IRCommonDL : DBHelper
    {
        #region Get Project TS Start Actual Date
        /// <summary>
        /// Get project TS Start Date
        /// </summary>
        public static DateTime GetProjectTSActualStartDate(long ProjectId)
        {
            // Takes the first non-deleted vessel schedule row for the project.
            var row = _connection.Table<SM_CDI_ProjectVesselSchedule>().Where(a => a.ProjectId == ProjectId && a.IsDeleted == false).FirstOrDefault();
            // Returns default(DateTime), which is DateTime.MinValue, when there is no row or its
            // date is null.
            return (row?.TSStartActualDate).GetValueOrDefault();
        }

        #endregion

        #region AFP flag check for the systemID
        public bool? IsAFPExists(List<long> SystemPositionIds, long ProjectID)
        {
            bool? isPosition = false;
            List<long?> systemPositionList = new List<long?>();
            SM_SYS_SystemPositionsCodes positionCode = new SM_SYS_SystemPositionsCodes();

            foreach (var item in SystemPositionIds)
            {
                // Only positions in this project that have a main coating system are considered;
                // ids with no match are skipped.
                var positionData = _connection.Table<SM_SS_SystemPositions>().Where(x => x.IrSysPosId == item && x.ProjectId == ProjectID
              && x.MainCoatingSystemId != null).FirstOrDefault();
                if (positionData == null)
                    continue;

                // A position with SubPosition2 text or a nonzero SubPosition1Freetext gets no code
                // lookup. Otherwise SubPosition1 is tried before Position.
                if (!string.IsNullOrEmpty(positionData.SubPosition2)
                    || (positionData.SubPosition1Freetext != null && positionData.SubPosition1Freetext != 0))
                {
                    isPosition = false;
                }
                else if (positionData.SubPosition1 != null && positionData.SubPosition1 != 0)
                    positionCode = _connection.Table<SM_SYS_SystemPositionsCodes>().Where(x => x.ReferenceCodeId == positionData.SubPosition1).FirstOrDefault();
                else if (positionData.Position != null && positionData.Position != 0)
                    positionCode = _connection.Table<SM_SYS_SystemPositionsCodes>().Where(x => x.ReferenceCodeId == positionData.Position).FirstOrDefault();

                if (positionCode != null)
                {
                    if (positionCode.AFPSurveyFlag.GetValueOrDefault())
                        systemPositionList.Add(item);
                }
            }
            // The result is true if at least one position's code has AFPSurveyFlag set, and false
            // otherwise. The method never returns null.
            if (systemPositionList.Count > 0)
                isPosition = true;
            return isPosition;
        }
        #endregion

        #region get task type code
        public string GetTaskTypeCode(long? taskTypeCode)
        {

            // Returns null when no non-deleted reference code matches, including when taskTypeCode
            // is null.
            return _connection.Table<SM_SYS_ReferenceCodes>().Where(a => a.ReferenceCodeId == taskTypeCode
            && a.IsDeleted == false).ToList().Select(a => a.ReferenceCode).FirstOrDefault();
        }

        /// <summary>
        /// Marks the inspection record as needing a photo and incomplete, but only when no
        /// undeleted media mappings remain for it. Errors are logged and the method still returns
        /// true.
        /// </summary>
        public bool UpdateIRDetailsOnLLVPhotoDelete(long InspectionRecordsId)
        {
            try
            {
                List<SM_ML_TaskMediaMapping> taskMedia = _connection.Table<SM_ML_TaskMediaMapping>().Where(x => x.TaskId == InspectionRecordsId && x.isDelete == false).ToList();
                if (taskMedia == null || taskMedia.Count == 0)
                {

                    SM_IR_InspectionRecords inspectionRecord = _connection.Table<SM_IR_InspectionRecords>().Where(x => x.InspectionRecordsID == InspectionRecordsId).FirstOrDefault();

                    if (inspectionRecord != null)
                    {
                        inspectionRecord.NoPhotoAvailable = false;
                        inspectionRecord.PhotoObligatoryStatusMobile = true;
                        inspectionRecord.CompleteStatus = false;
                        _connection.Update(inspectionRecord);
                    }
                }
            }
            catch (Exception ex)
            {
                TraceErrorLog(ex, 0, "");
            }
            return true;
        }
        #endregion
        #region get Tankdata
        public static string GetTankName(long projectId, long SSIsystemPositionId)
        {
            // Collects the No values of the matching non-deleted positions; tank rows are matched
            // on No within the same project.
            List<long?> TankNo = _connection.Table<SM_SS_SystemPositions>().Where(x => x.ProjectId == projectId && x.IrSysPosId == SSIsystemPositionId
             && x.IsDeleted == false).ToList().Select(a => a.No).ToList();

            var rows = _connection.Table<SM_TankData_LLV>().Where(a => a.ProjectId == projectId && TankNo.Contains(a.No)).ToList();
            if (rows != null && rows.Any())
            {
                return rows.Select(row => row.TankName).FirstOrDefault();
            }
            // Returns an empty string, not null, when no tank matches.
            return "";
        }

        #endregion
    }
}
