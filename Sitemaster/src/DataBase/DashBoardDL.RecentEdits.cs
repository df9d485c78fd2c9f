using AutoMapper;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Models.DBModels;
using System.Collections.Generic;
using System.Linq;

namespace Sitemaster.DataBase
{
    public partial class DashBoardDL
    {
        /// <summary>
        /// The project's recent edits for the dashboard. An edit of an inspection record carries
        /// the record's position, zone, tank, task type and progress; an edit whose record is
        /// gone or deleted is left out. Edits of other screens (media, docking info) come as stored.
        /// </summary>
        public static List<RecentEditsBO> GetRecentEdits(long projectId)
        {
            List<RecentEditsBO> recentEdits = new List<RecentEditsBO>();
            foreach (SM_SYS_RecentEdits edit in _connection.Table<SM_SYS_RecentEdits>().Where(x => x.ProjectId == projectId).ToList())
            {
                RecentEditsBO recentEdit = Mapper.Map<SM_SYS_RecentEdits, RecentEditsBO>(edit);
                if (edit.InspectionRecordId > 0)
                {
                    SM_IR_InspectionRecords record = _connection.Table<SM_IR_InspectionRecords>().Where(x => x.InspectionRecordsID == edit.InspectionRecordId).FirstOrDefault();
                    if (record == null || record.IsDeleted == true)
                    {
                        continue;
                    }
                    recentEdit.SystemId = record.SSISystemPositionId.GetValueOrDefault();
                    recentEdit.PositionId = record.PositionId;
                    recentEdit.HullMapId = record.HullMapId;
                    recentEdit.LLVImageID = record.IRLLVImageId;
                    recentEdit.TankID = record.TankID;
                    recentEdit.TaskTypeCode = record.TaskTypeCode.GetValueOrDefault();
                    recentEdit.InspectionProgress = record.InspectionProgress;
                }
                recentEdits.Add(recentEdit);
            }
            return recentEdits;
        }
    }
}
