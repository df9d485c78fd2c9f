/*
 * Internal sqlite-net row for a country, keyed by CountryId, holding its name, several country
 * codes, currency and a description.
 */
using SQLite;


namespace Sitemaster.Models
{
    internal class SM_CountryMaster
    {
        [PrimaryKey]
        public long CountryId { get; set; }
        /// <summary>
        /// An int? here, while CountryId is a long.
        /// </summary>
        public int? SysReferenceCodeID { get; set; }
        public string CountryName { get; set; }
        public string ISO3166CountryName { get; set; }
        public string ISOCountryCode { get; set; }

        public string ValdalorCode { get; set; }
        public string ISO2Code { get; set; }
        public string ISO3Code { get; set; }

        public string Currency { get; set; }
        public string Description { get; set; }
    }
}
