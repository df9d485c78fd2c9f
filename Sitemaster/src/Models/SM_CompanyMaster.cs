/*
 * sqlite-net table row for a company, keyed by CompanyId, with name and code fields, audit ids and
 * dates, a set of role flags and a deletion flag.
 */
using SQLite;
using System;


namespace Sitemaster.Models
{
    public class SM_CompanyMaster
    {
        /// <summary>
        /// No AutoIncrement, so CompanyId must be supplied, and a sqlite-net Insert with a key
        /// already in the table fails.
        /// </summary>
        [PrimaryKey]
        public long CompanyId { get; set; }
        public string CompanyName { get; set; }
        public string CompanyNationCode { get; set; }
        public long? CountryCodeRefID { get; set; }
        public string CompanyCode { get; set; }
        public long? CreateId { get; set; }
        public DateTime? CreateDate { get; set; }
        public long? UpdateId { get; set; }
        public DateTime? UpdateDate { get; set; }
        public bool SellingCompany { get; set; }
        /// <summary>
        /// TechServiceCompany, Subcontractor and TechManager are nullable, so for them null is a
        /// third state beside true and false, unlike the other role flags.
        /// </summary>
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
        public bool IsBuyingCompanyGlobalKeyAccount { get; set; }
        public bool IsVesselTechMgmtCompanyGlobalKeyAccount { get; set; }
        public bool IsVesselOwnerCompanyGlobalKeyAccount { get; set; }
        public string Responsible { get; set; }
        /// <summary>
        /// An ordinary column; setting it doesn't remove the row.
        /// </summary>
        public bool IsDeleted { get; set; }
        public long? RegionID { get; set; }
        public long? TSDEmailID { get; set; }

    }
}
