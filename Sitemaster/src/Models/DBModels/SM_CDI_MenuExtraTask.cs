namespace Sitemaster.Models.DBModels
{
    /// <summary>
    /// Extra task menu entry of a project (MenuExtraTaskForTSMobileBO); CI_MenuId is the web menu
    /// id, Id the local row.
    /// </summary>
    public class SM_CDI_MenuExtraTask
    {
        [SQLite.PrimaryKey]
        [SQLite.AutoIncrement]
        public long Id { get; set; }

        public long CI_MenuId { get; set; }

        public long projectId { get; set; }

        public string MenuOfExtraTask { get; set; }

        public string SuggestedActionPredocking { get; set; }

        public string ExtraData { get; set; }

        public bool IsChecked { get; set; }
    }
}
