namespace Sitemaster.Models.BusinessModel
{
    /// <summary>
    /// A reference standard a surface preparation step can be judged by.
    /// </summary>
    public class RefStdBO
    {
        public long ReferenceCodeID { get; set; }
        public string ReferenceCode { get; set; }
        public string RefValue { get; set; }
    }
}
