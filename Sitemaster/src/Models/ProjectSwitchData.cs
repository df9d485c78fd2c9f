using SQLite;

namespace Sitemaster.Models
{
    /// <summary>
    /// A switch of a project as the server sets it, kept by the sync's client-toggle step;
    /// ProjectSwitchMasterId names the switch (ProjectSwitchMasterEnum).
    /// </summary>
    public class ProjectSwitchData
    {
        [PrimaryKey, AutoIncrement]
        public long Id { get; set; }
        public long ProjectId { get; set; }
        public int ProjectSwitchMasterId { get; set; }
        public bool ProjectSwitchSelected { get; set; }
    }
}
