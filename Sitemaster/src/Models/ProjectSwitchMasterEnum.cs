namespace Sitemaster.Models
{
    /// <summary>
    /// The switches a project has (ProjectSwitchData.ProjectSwitchMasterId).
    /// </summary>
    public enum ProjectSwitchMasterEnum
    {
        ClientToggle = 1
    }
}
