/*
 * Holds one company with its codes, country and region ids, audit fields and role flags.
 */
using System;

namespace Sitemaster.Models.BusinessModel
{
    public class SMCompanyMasterBO
    {
        public long CompanyId { get; set; }
        public string CompanyName { get; set; }
        public string CompanyNationCode { get; set; }
        public long? CountryCodeRefID { get; set; }
        public string CompanyCode { get; set; }
        public long? CreateId { get; set; }
        public DateTime? CreateDate { get; set; }
        public long? UpdateId { get; set; }
        public DateTime? UpdateDate { get; set; }
        /// <summary>
        /// Some role flags are bool, defaulting to false; TechServiceCompany, Subcontractor and
        /// TechManager are bool? and default to null. Nothing here limits how many roles are true.
        /// </summary>
        public bool SellingCompany { get; set; }
        public bool? TechServiceCompany { get; set; }
        public bool SupplyingCompany { get; set; }
        public bool BuyingCompany { get; set; }
        public bool Shipyard { get; set; }
        public bool VesselTechMgmt { get; set; }
        public bool VesselOwner { get; set; }
        public bool? Subcontractor { get; set; }
        public bool? TechManager { get; set; }
        public bool ClassificationSociety { get; set; }
        public bool Other { get; set; }
        /// <summary>
        /// The three key account flags are stored separately from the matching BuyingCompany,
        /// VesselTechMgmt and VesselOwner flags; nothing here ties them together.
        /// </summary>
        public bool IsBuyingCompanyGlobalKeyAccount { get; set; }
        public bool IsVesselTechMgmtCompanyGlobalKeyAccount { get; set; }
        public bool IsVesselOwnerCompanyGlobalKeyAccount { get; set; }
        public string Responsible { get; set; }
        public bool IsDeleted { get; set; }
        public long? RegionID { get; set; }

        public long? TSDEmailID { get; set; }
    }
}
