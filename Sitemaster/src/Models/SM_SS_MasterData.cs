/*
 * Container for site spec master data lists: coating systems and coats, products, surface
 * preparation steps and notes, quality verification, recoat times, notes, project members and
 * companies, plus the last sync time. It has no primary key attribute and no logic of its own. The
 * OneToMany attributes come from SQLiteNetExtensions.
 */
using System;
using System.Collections.Generic;
using SQLiteNetExtensions.Attributes;

namespace Sitemaster.Models
{
    public class SM_SS_MasterData
    {
        #region Property

        /// <summary>
        /// SiteSpecMenu and SiteSpecMenuNew are two separate lists of the same row type.
        /// </summary>
        [OneToMany]
        public List<SM_SS_SiteSpecMenu> SiteSpecMenu { get; set; }

        [OneToMany]
        public List<SM_SS_MainCoatingSystems> MainCoatingSystem { get; set; }

        [OneToMany]
        public List<SM_SS_MainSystemCoats> MainSystemCoat { get; set; }

        [OneToMany]
        public List<SM_SS_MinorSystems> MinorCoatSystem { get; set; }

        [OneToMany]
        public List<SM_SS_MinorSystemCoats> MinorSystemCoat { get; set; }

        [OneToMany]
        public List<SM_SS_Products> Product { get; set; }

        [OneToMany]
        public List<SM_SS_QualityVerification> QualityVerification { get; set; }

        [OneToMany]
        public List<SM_SS_RecoatTimes> RecoatTime { get; set; }

        [OneToMany]
        public List<SM_SS_SiteSpec> SiteSpec { get; set; }
        [OneToMany]
        public List<SM_SS_SystemPositions> SystemPosition { get; set; }

        [OneToMany]
        public List<SM_SS_SurfacePrepStepsNotes> SurfacePrepStepNotes { get; set; }

        [OneToMany]
        public List<SM_SS_SurfacePrepSteps> SurfacePrepSteps { get; set; }

        [OneToMany]
        public List<SM_SS_SiteSpecMain> SiteSpecMain { get; set; }

        [OneToMany]
        public List<SM_SYS_ReqRecNotes> SiteSpecReqRecNotes { get; set; }

        [OneToMany]
        public List<SM_SYS_SDMScheme> SDMData { get; set; }

        [OneToMany]
        public List<SM_Mob_ProjectMembers> ProjectMembersData { get; set; }

        [OneToMany]
        public List<SM_CompanyMaster> ProjectCompanyData { get; set; }

        [OneToMany]
        public List<SM_SS_SiteSpecMenu> SiteSpecMenuNew { get; set; }

        /// <summary>
        /// A plain non-nullable DateTime, so it holds DateTime.MinValue until set.
        /// </summary>
        public DateTime LastSyncDateTime { get; set; }

        #endregion
    }

}
