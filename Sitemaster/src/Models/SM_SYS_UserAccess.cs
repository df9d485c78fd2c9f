/*
 * Internal access row: for one module code, a yes/no flag for each role name, plus comments and
 * audit fields.
 */
using System;
using SQLite;

namespace Sitemaster.Models
{
    class SM_SYS_UserAccess
    {
        public Int64 UserAccessId { get; set; }
        public string ModuleCode { get; set; }
        /// <summary>
        /// Each role column is a plain bool, so a value that was never set reads as false.
        /// </summary>
        public bool CoCA { get; set; }
        public bool LCA { get; set; }
        public bool TSM { get; set; }
        public bool SAR { get; set; }
        public bool CoSAR { get; set; }
        public bool TSDS { get; set; }
        public bool BuyingCo { get; set; }
        public bool SolutionOwner { get; set; }
        public bool Administrator { get; set; }
        /// <summary>
        /// CreateId is a non-nullable int and reads as 0 when unset, while UpdateId can be null.
        /// </summary>
        public int CreateId { get; set; }
        public DateTime CreateDate { get; set; }
        public int? UpdateId { get; set; }
        public DateTime? UpdateDate { get; set; }
        public bool IsDeleted { get; set; }
        public string Comments { get; set; }
    }
}
