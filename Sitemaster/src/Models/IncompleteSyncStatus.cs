namespace Sitemaster.Models
{
    /// <summary>
    /// Kind of an entry in the error log (SM_Mobile_ErrorLogs.status). A DataConflict log of a
    /// project is kept active across syncs, so the conflicts that later syncs add to it stay
    /// listed.
    /// </summary>
    public enum IncompleteSyncStatus
    {
        ConnectionLost = 0,
        DataConflict = 1,
        NetworkError = 2,
        OtherError = 3,
        SyncError = 4,
        InspectionRecordSync = 5,
        RecentEditsSync = 6,
        InvalidInput = 7,
        Error = 8
    }
}
