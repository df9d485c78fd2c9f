using System.Collections.Generic;
using System.Linq;
using Sitemaster.Interfaces;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;

namespace Sitemaster.DataBase
{
    /// <summary>
    /// Reads of the project sync: the stored tanks and tank map, and the records to push.
    /// </summary>
    public partial class SyncDataDL : DBHelper
    {
        public List<SM_TankData_LLV> FetchTankDataMobile(long projectId)
        {
            return _connection.Table<SM_TankData_LLV>().Where(x => x.ProjectId == projectId).ToList();
        }

        public List<SM_IR_TankMapHLV> FetchTankMapMobile(long projectId)
        {
            return _connection.Table<SM_IR_TankMapHLV>().Where(x => x.ProjectID == projectId).ToList();
        }

        /// <summary>
        /// Merges the records changed on the web with the device's unsynced ones, in the order
        /// given: a record changed on both sides goes with the device's change; every other web
        /// record goes as the web has it, so the server's answer brings it down.
        /// </summary>
        public List<InspectionRecordBO> GetIRListForSync(List<InspectionRecordBO> webInspectionRecords, List<InspectionRecordBO> mobileInspectionRecords, IUpdateScreen updateScreen)
        {
            List<InspectionRecordBO> irListForSync = new List<InspectionRecordBO>();
            foreach (InspectionRecordBO webRecord in webInspectionRecords)
            {
                InspectionRecordBO mobileRecord = mobileInspectionRecords.Where(x => x.WebInspectionRecordsID != 0 && x.WebInspectionRecordsID == webRecord.WebInspectionRecordsID).FirstOrDefault();
                irListForSync.Add(mobileRecord ?? webRecord);
            }
            return irListForSync;
        }
    }
}
