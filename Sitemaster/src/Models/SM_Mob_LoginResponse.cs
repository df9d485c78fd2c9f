/*
 * Stored login token row extending BaseModal.
 */
using Sitemaster.Models.DBModels;
using SQLite;

namespace Sitemaster.Models
{
    public class SM_Mob_LoginResponse : BaseModal
    {
        [PrimaryKey, AutoIncrement]
        public long Id { get; set; } = 0;
        public string access_token { get; set; }
        public string token_type { get; set; }
        public long expires_in { get; set; }
    }
}
