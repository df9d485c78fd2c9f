/*
 * A product's immersion temperature row, keyed by Id without auto-increment; the temperature is
 * held as a nullable number, as text and with a unit id.
 */
namespace Sitemaster.Models.DBModels
{
    /// <summary>
    /// Minimum immersion temperature of a product (MDProductsImmersionTemperature).
    /// </summary>
    public class SM_MD_ProductsImmersionTemperature
    {
        [SQLite.PrimaryKey]
        public long Id { get; set; }

        public long? ProductId { get; set; }

        public long? Temperature { get; set; }

        public string TemperatureValue { get; set; }

        public long? TemperatureUnit { get; set; }

        public bool isServiceImmersionFlag { get; set; }
    }
}
