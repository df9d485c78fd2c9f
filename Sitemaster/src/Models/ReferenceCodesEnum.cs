namespace Sitemaster.Models
{
    /// <summary>
    /// Reference codes looked up by name.
    /// </summary>
    public static class ReferenceCodesEnum
    {
        public const string SPGHU = "SPGHU";
    }
}
