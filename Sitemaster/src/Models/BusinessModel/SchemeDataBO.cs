/*
 * Pairs a column id with one selected id, both as longs.
 */
namespace Sitemaster.Models.BusinessModel
{
    public class SchemeDataBO
    {
        public long columnId { get; set; }
        public long columnSelectedIds { get; set; }
    }
}
