namespace Sitemaster.Models.BusinessModel.IR
{
    /// <summary>
    /// A tank of a non-spec survey: its number and name.
    /// </summary>
    public class TankImages
    {
        public long? ReferenceId { get; set; }
        public string ReferenceName { get; set; }
    }
}
