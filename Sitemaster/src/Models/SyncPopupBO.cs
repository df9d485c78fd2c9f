/*
 * Settings for a sync popup, with no logic: three messages, a flag for each of five buttons,
 * placeholder strings, and whether to close after a sync that ended with an error.
 */
using System.Collections.Generic;

namespace Sitemaster.Models
{
    public class SyncPopupBO
    {
        public string FirstBlackMessage { get; set; }

        public string SecondRedMessage { get; set; }

        public string ThirdBlackMessage { get; set; }

        public bool CancelButton { get; set; }

        public bool GoToLogButton { get; set; }

        public bool NotifyGSDButton { get; set; }

        public bool RestartSyncButton { get; set; }

        public bool GoBackButton { get; set; }

        public List<string> PlaceholderStrings { get; set; }

        public bool ClosePopupAfterSyncWithError { get; set; }
    }
}
