using System.Collections.Generic;
using System.Linq;
using Sitemaster.Constants;
using Sitemaster.DataBase;
using Sitemaster.Interfaces;
using Sitemaster.Models;

namespace Sitemaster.Controllers
{
    /// <summary>
    /// Builds the sync popup data and lists the incomplete-sync log over IncompleteSyncLogDL.
    /// </summary>
    public class IncompleteSyncLogController
    {
        private IUpdateScreen updateScreen;

        public IncompleteSyncLogController(IUpdateScreen updateScreen)
        {
            this.updateScreen = updateScreen;
        }

        /// <summary>
        /// Fills the popup handed to IUpdateScreen.ShowDialog: three message lines, the buttons in
        /// the order of SyncPopupBO, the placeholder strings and whether the popup closes after an error.
        /// </summary>
        public static SyncPopupBO SetSyncPopupDetails(string sender, string header, string message = "", bool isLoader = false, bool isCheckIconShow = false, bool isErrorIconShow = false, bool isSummaryOnly = false, bool isConflictOnly = false, List<string> objsyncResultBO = null, bool closePopupAfterSyncWithError = false)
        {
            SyncPopupBO syncPopup = new SyncPopupBO();
            syncPopup.FirstBlackMessage = sender;
            syncPopup.SecondRedMessage = header;
            syncPopup.ThirdBlackMessage = message;
            syncPopup.CancelButton = isLoader;
            syncPopup.GoToLogButton = isCheckIconShow;
            syncPopup.NotifyGSDButton = isErrorIconShow;
            syncPopup.RestartSyncButton = isSummaryOnly;
            syncPopup.GoBackButton = isConflictOnly;
            syncPopup.PlaceholderStrings = objsyncResultBO;
            syncPopup.ClosePopupAfterSyncWithError = closePopupAfterSyncWithError;
            return syncPopup;
        }

        /// <summary>
        /// Deactivates the project's earlier logs before a new sync starts.
        /// </summary>
        public static void DeleteExistingLogs(long projectId)
        {
            new IncompleteSyncLogDL().DeleteExistingLogs(projectId);
        }

        /// <summary>
        /// The active sync logs of the user's open projects, newest first.
        /// </summary>
        public List<IncompleteSyncLogBO> GetIncompleteSyncLogs()
        {
            IncompleteSyncLogDL incompleteSyncLogDL = new IncompleteSyncLogDL();
            List<SM_Mobile_ErrorLogs> syncErrors = incompleteSyncLogDL.GetSyncErrors();
            List<SM_Mob_IndexProjects> projects = incompleteSyncLogDL.GetProjectDetails(syncErrors.Select(x => x.ProjectId).Distinct().ToList());
            List<IncompleteSyncLogBO> incompleteSyncLogs = new List<IncompleteSyncLogBO>();
            foreach (SM_Mobile_ErrorLogs syncError in syncErrors.OrderByDescending(x => x.TimeStamp))
            {
                IncompleteSyncLogBO incompleteSyncLog = new IncompleteSyncLogBO();
                incompleteSyncLog.Id = syncError.Error_Id;
                incompleteSyncLog.ProjectId = syncError.ProjectId;
                incompleteSyncLog.ProjectName = projects.Where(x => x.ProjectId == syncError.ProjectId).Select(x => x.ProjectName).FirstOrDefault();
                incompleteSyncLog.DisplayDateTime = syncError.TimeStamp;
                incompleteSyncLog.ErrorText = syncError.Error_Message;
                if (syncError.status == IncompleteSyncStatus.DataConflict)
                {
                    // The conflict lists the modules overwritten from the web and the records involved.
                    incompleteSyncLog.IsConflict = true;
                    incompleteSyncLog.DataConflictList = incompleteSyncLogDL.GetModuleDetails(syncError.Error_Id);
                    foreach (SM_IR_InspectionRecords inspectionRecord in incompleteSyncLogDL.GetIRDetails(syncError.Error_Id))
                    {
                        string deletedIRName = incompleteSyncLogDL.GetDeletedIRName(inspectionRecord.InspectionRecordsID, syncError.Error_Id);
                        incompleteSyncLog.DataConflictList.Add(string.IsNullOrEmpty(deletedIRName) ? inspectionRecord.RecordName : deletedIRName);
                    }
                }
                else if (syncError.status == IncompleteSyncStatus.SyncError)
                {
                    // A sync error is reported to support by its reference id.
                    incompleteSyncLog.ErrorType = ResourceConstants.SYNC_ERROR;
                    incompleteSyncLog.ErrorText = syncError.ErrorRefId.ToString();
                }
                else if (syncError.Error_Message != null && syncError.Error_Message.Contains(SyncConstants.SYNC_CANCEL_MESSAGE))
                {
                    incompleteSyncLog.ErrorType = ResourceConstants.SYNC_STOPPED;
                }
                else
                {
                    incompleteSyncLog.ErrorType = ResourceConstants.CONNECTION_LOST;
                }
                incompleteSyncLogs.Add(incompleteSyncLog);
            }
            return incompleteSyncLogs;
        }
    }
}
