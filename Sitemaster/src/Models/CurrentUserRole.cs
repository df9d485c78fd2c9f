namespace Sitemaster.Models
{
    /// <summary>
    /// Role of the signed-in user in the current project.
    /// </summary>
    public enum CurrentUserRole
    {
        Others,
        LCA,
        TSM,
        CoCA
    }
}
