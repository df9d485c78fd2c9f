/*
 * Carries immersion temperature rows for products, and a wrapper that pairs them with a last sync
 * date string for mobile sync.
 */
using Sitemaster.Models.DBModels;
using System.Collections.Generic;

namespace Sitemaster.Models.BusinessModel
{
    /// <summary>
    /// Dummy products immersion temperature class added for validation immersion temp
    /// </summary>
    public class MDProductsImmersionTemperature
    {
        public long Id { get; set; }
        public long? ProductId { get; set; }
        public long? Temperature { get; set; }
        public string TemperatureValue { get; set; }
        public long? TemperatureUnit { get; set; }
        public bool isServiceImmersionFlag { get; set; }
    }

    public class MD_MobProductsTemperatureBO
    {
        public string LastSyncDate { get; set; }
        /// <summary>
        /// Declared as a public field, not a property, unlike the other members in these classes.
        /// </summary>
        public List<MDProductsImmersionTemperature> objMinImmersionTemperatureList;
    }
}
