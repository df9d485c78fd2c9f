using System;
using System.Collections.Generic;

namespace Sitemaster.Models.BusinessModel
{
    /// <summary>
    /// TO BE USED BY MOB_SERVICESPECIFATIONS TABLE
    /// AND MOB_EXTRATASK TABLE AS OUR TRANSPORT OBJECT
    /// </summary>
    public class MenuExtraTaskForTSMobileBO
    {
        public Int64 MenuId { get; set; }
        public Int64 projectId { get; set; }
        public String MenuOfExtraTask { get; set; }
        public String SuggestedActionPredocking { get; set; }
        public String ExtraData { get; set; }
        /// <summary>
        /// This is a plain property, so ticking it raises no change event.
        /// </summary>
        public Boolean IsChecked { get; set; }

    }

    /// <summary>
    /// Both lists start null. TSHasChanged is a plain flag, and nothing here sets it when an item
    /// in either list changes.
    /// </summary>
    public class CDICAExtraTaskBO
    {
        public List<TechServiceSpecificMobileBO> TechServiceSpecificMobileBOList { get; set; }
        public List<MenuExtraTaskForTSMobileBO> MenuExtraTaskForTSMobileBOList { get; set; }
        public Boolean RequestExtraTaskUpdate { get; set; }
        /// <summary>
        /// Will be TRUE only if any technical service value has changed
        /// </summary>
        public Boolean TSHasChanged { get; set; }
        public String ExtentofTSworkRequiredText { get; set; }
    }
}
