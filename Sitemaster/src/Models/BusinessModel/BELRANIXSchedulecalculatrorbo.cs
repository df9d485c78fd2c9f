namespace Sitemaster.Models.BusinessModel
{
    /// <summary>
    /// Done and total of one progress query.
    /// </summary>
    public class BELRANIXSchedulecalculatrorbo
    {
        public decimal ProgressDone { get; set; }
        public decimal ProgressTotal { get; set; }
    }
}
