using Sitemaster.Models.DBModels;
using System;
using System.Collections.Generic;

namespace Sitemaster.Models.BusinessModel
{
    /// <summary>
    /// Container for one project's live state. Every list and child object starts null, so callers
    /// must create them before use.
    /// </summary>
    public class CDILiveBO
    {
        /// <summary>
        /// Use - To store schedule
        /// </summary>
        public CDIProjectVesselScheduleBO CDIProjectVesselScheduleBO { get; set; }

        /// <summary>
        /// USE - to store Service Specification
        /// </summary>
        public CDICAExtraTaskBO CDICAExtraTaskBOData { get; set; }

        /// <summary>
        /// USE - to store SM_Mob_ProjectMembers
        /// </summary>
        public List<SM_Mob_ProjectMembers> CDIMobileProjectDataMembersDataBO { get; set; }

        public List<CDIProjectMembersDisplayBO> CDIDisplayProjectDataMembers { get; set; }
        /// <summary>
        /// USE - to store Mob_HistoryofLastAF
        /// </summary>
        public CDIHistoryOfLastAFApplicatioBO CDIHistoryOfLastAFApplicationBOData { get; set; }

        /// <summary>
        /// USE - to store Mob_Vessel
        /// </summary>
        public Models.BusinessModel.VesselDataBO CDIVesselData { get; set; }

        /// <summary>
        /// Project Data
        /// </summary>
        public SM_CDI_Project ProjectData { get; set; }
        public String AdviceFromSAR { get; set; }

        /// <summary>
        /// USE - to store LastSyncDate
        /// </summary>
        public String LastSyncDate { get; set; }
        public Boolean IsEnabled { get; set; }
        public int RecentEidtID { get; set; }
        public Nullable<Int64> projectId { get; set; }
        public String moreInfoAboutCA { get; set; }
        /// <summary>
        /// To detect changes when going back to the "welcome page"
        /// </summary>
        public ValueWrapper<bool> HasChanged { get; set; }
        public List<Int64> DeletedWebInspectionRecordId { get; set; }
    }

    /// <summary>
    /// Holds a struct inside a reference so several owners share one value. A change made through
    /// one holder is seen by all, which a copied bool would not do.
    /// </summary>
    public class ValueWrapper<T> where T : struct
    {
        private T value;
        public T Value
        {
            get
            {
                return value;
            }
            set
            {
                this.value = value;
            }
        }
        /// <summary>
        /// The struct constraint rules out reference types and Nullable types for T.
        /// </summary>
        public ValueWrapper(T value)
        {
            this.Value = value;
        }
    }
}
