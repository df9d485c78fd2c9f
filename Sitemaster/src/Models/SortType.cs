namespace Sitemaster.Models
{
    /// <summary>
    /// How a reference code filter compares the code.
    /// </summary>
    public enum SortType
    {
        Equal,
        NotEqual
    }
}
