/*
 * SQLite table row for a user, keyed by an auto-incrementing integer.
 */
using SQLite;

namespace Sitemaster
{
    public class Users
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public string UserName { get; set; }

        [MaxLength(8)]
        public string Password { get; set; }
    }
}
