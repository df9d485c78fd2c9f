namespace Sitemaster.Models.BusinessModel
{
    /// <summary>
    /// One reference standard quality offered for a surface preparation step.
    /// </summary>
    public class RefStdBO
    {
        public long ReferenceCodeID { get; set; }
        public string ReferenceCode { get; set; }
        public string RefValue { get; set; }
    }
}
