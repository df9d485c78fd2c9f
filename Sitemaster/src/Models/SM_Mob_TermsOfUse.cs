using SQLite;
using System;

namespace Sitemaster.Models
{
    /// <summary>
    /// Acceptance of the terms of use on this device; at most one row.
    /// </summary>
    public class SM_Mob_TermsOfUse
    {
        [PrimaryKey, AutoIncrement]
        public long Id { get; set; }

        public long UserId { get; set; }

        public bool HasAccepted { get; set; }

        public DateTime CreatedDate { get; set; }

        public DateTime UpdatedDate { get; set; }
    }
}
