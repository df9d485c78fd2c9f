/*
 * One dropdown option: id, display value, sort position, an optional CDI product flag and a
 * reference code.
 */
namespace Sitemaster.Models.BusinessModel
{
    public class DropdownDetailsBO
    {
        public long id { get; set; }
        public string Value { get; set; }
        public int sortOrder { get; set; }
        public bool? isCDIProduct { get; set; }
        public string RefCode { get; set; }
    }
}
