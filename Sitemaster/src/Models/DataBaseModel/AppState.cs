/*
 * SQLite table row keyed by Id that stores one string of app data.
 */
using SQLite;

namespace Sitemaster.Models.DataBaseModel
{
    public class AppState
    {
        [PrimaryKey]
        public int Id { get; set; }
        public string AppData { get; set; }
    }
}
