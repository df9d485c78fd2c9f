namespace Sitemaster.Models.BusinessModel
{
    /// <summary>
    /// The project and positional group a position look-up is for.
    /// </summary>
    public class GetMainPositionMessageBO
    {
        public long projectId { get; set; }
        public long positionGroup { get; set; }
    }
}
