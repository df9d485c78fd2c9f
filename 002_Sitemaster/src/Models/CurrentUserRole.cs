namespace Sitemaster.Models
{
    /// <summary>
    /// Role of the signed-in user in the selected project.
    /// </summary>
    public enum CurrentUserRole
    {
        LCA,
        TSM,
        CoCA,
        Others
    }
}
