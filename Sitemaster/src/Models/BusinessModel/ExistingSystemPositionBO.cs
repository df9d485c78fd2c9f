/*
 * Plain result of a system position lookup: nullable position, tank and site spec ids plus a
 * presence flag, with no logic.
 */
namespace Sitemaster.Models.BusinessModel
{
    public class ExistingSystemPositionBO
    {
        public long? NonspecCCSPositionId { get; set; }
        public long? SitespecPositionId { get; set; }
        public long SitespecId { get; set; }
        public bool IsSystemPositionPresent { get; set; }
        public long? TankId { get; set; }
        public long? PositionId { get; set; }
    }
}
