using SQLite;

namespace Sitemaster.Models
{
    /// <summary>
    /// Module whose data was overwritten from the web, under the conflict log Error_Id.
    /// </summary>
    public class SM_Mob_ConflictModules
    {
        [PrimaryKey, AutoIncrement]
        public long Id { get; set; }

        public long Error_Id { get; set; }

        public string ModuleName { get; set; }
    }
}
