/*
 * Records recent-edit entries for inspection records, saves conflict updates and soft deletes
 * through the shared SQLite connection, and sums inspection progress for a task. The write methods
 * map the business object to the table entity, stamp the update date and current employee, and
 * update the row. Each write method catches any exception, logs it and returns false.
 */
using AutoMapper;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Models.DBModels;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Sitemaster.DataBase
{
    public partial class IRCommonDL : DBHelper
    {
        public void RecentEdit(SM_IR_InspectionRecords irData, bool sInsert, DateTime sREDate)
        {
            string screenName = _connection.Table<SM_SYS_ReferenceCodes>().Where(a => a.ReferenceCodeId == irData.TaskTypeCode && a.IsDeleted == false).Select(a => a.ReferenceCode).FirstOrDefault();
            bool isSS = checkIfSecondarySystems(irData.SSISystemPositionId.GetValueOrDefault());
            screenName = string.Empty;

            // The screen name depends on whether the record's system position is a secondary
            // system; TaskTypeCode must have a value here, or Value throws.
            if (isSS == true)
            {
                screenName = GetSecondarySystemScreenName(irData.TaskTypeCode.Value, sInsert);
            }
            else
            {
                screenName = GetScreenName(irData.TaskTypeCode.Value, sInsert, irData.NonSpecCCSFlag.GetValueOrDefault());
            }

            SM_SYS_RecentEdits redit = new SM_SYS_RecentEdits();

            redit.ProjectId = irData.ProjectId;

            redit.LastUpdate = sREDate;
            redit.ScreenName = screenName;
            redit.InspectionRecordId = irData.InspectionRecordsID;
            redit.Sync = 0;
            // No recent-edit row is saved when neither lookup yields a screen name.
            if (!string.IsNullOrEmpty(screenName))
            {
                SaveUpdateRecentEdits(redit);
            }
        }

		public bool UpdateInspectionForConflict(InspectionRecordBO inspectionRecord) {
			bool result = true;
			try {
				SM_IR_InspectionRecords updateInspectionRecord = Mapper.Map<SM_IR_InspectionRecords>(inspectionRecord);
				// Sync is set to 2 here, unlike 1 in DeleteIRData.
				updateInspectionRecord.Sync = 2;
				updateInspectionRecord.UpdatedDate = DateTime.Now;
				updateInspectionRecord.UpdatedBy = GetDBHelper().GetUserDetails().EmployeeId;
				// sqlite-net's Update matches the row by its primary key, so the mapped record
				// must carry the existing key.
				_connection.Update(updateInspectionRecord);
			} catch (Exception ex) {
                TraceErrorLog(ex, 0, "", IncompleteSyncStatus.OtherError);
				result = false;
			}

			return result;
		}

		public bool DeleteIRData(InspectionRecordBO inspectionRecord) {
			bool result = true;
			try {
				SM_IR_InspectionRecords updateInspectionRecord = Mapper.Map<SM_IR_InspectionRecords>(inspectionRecord);
				updateInspectionRecord.Sync = 1;
				// The delete is soft: the row stays and is only flagged, so queries that filter on
				// IsDeleted skip it.
				updateInspectionRecord.IsDeleted = true;
				updateInspectionRecord.UpdatedDate = DateTime.Now;
				updateInspectionRecord.UpdatedBy = GetDBHelper().GetUserDetails().EmployeeId;
				_connection.Update(updateInspectionRecord);
			} catch (Exception ex) {
                TraceErrorLog(ex, 0, "", IncompleteSyncStatus.OtherError);
                result = false;
			}

			return result;
		}

		public decimal GetIRProgressforTask(InspectionRecordBO inspectionRecord, long? taskTypeCode) {
			decimal? percentComplete = 0;
            List<InspectionRecordBO> inspectionRecords = new List<InspectionRecordBO>();
            
            List<SM_IR_InspectionRecords> irCommonList = _connection.Table<SM_IR_InspectionRecords>().Where(x => x.ProjectId == inspectionRecord.ProjectId && x.SSISystemPositionId == inspectionRecord.SSISystemPositionId && x.TaskTypeCode == taskTypeCode && x.WorkstepProgressed == true && x.IsDeleted == false).ToList();
            // A record without a positive id is treated as new and gets 0, as does any position
            // name other than the three matched below.
            if (inspectionRecord.InspectionRecordsID > 0)
			{
				string position = GetSystemPositionName(inspectionRecord.SSISystemPositionId);
                // Hull and Tank narrow the sum to the same hull map or tank. For example, two
                // progressed records of 30 and 45 on one hull map give 75.
                if (position.Equals("Hull"))
                {
                    irCommonList = irCommonList.Where(x => x.HullMapId == inspectionRecord.HullMapId).ToList();
                    percentComplete = irCommonList.Select(x => x.InspectionProgress).Sum();
                }
                else if (position.Equals("Tank"))
                {
                    irCommonList = irCommonList.Where(x => x.TankID == inspectionRecord.TankID).ToList();
                    percentComplete = irCommonList.Select(x => x.InspectionProgress).Sum();
                }
                else if (position.Equals("Other Position"))
                {
                    percentComplete = irCommonList.Select(x => x.InspectionProgress).Sum();
                }
            }
            // Sum over nullable decimals skips nulls and gives 0 for an empty list, so Value has a
            // value in every branch.
            return percentComplete.Value;
		}

    }
}
