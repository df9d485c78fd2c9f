/*
 * Pairs a numeric sync status and sync-date text with a CDILiveBO payload.
 */
using Sitemaster.Models.DBModels;

namespace Sitemaster.Models.BusinessModel
{
    public class CDISyncBO
    {
        public long IsSyncStatus { get; set; }
        public string LastSyncDate { get; set; }
        public CDILiveBO CDIData { get; set; }
    }
}
