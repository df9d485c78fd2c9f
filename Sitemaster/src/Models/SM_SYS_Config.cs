/*
 * Internal key-value row: one configuration value stored as text under a category and code, keyed
 * by SysRefId.
 */
using System;
using SQLite;

namespace Sitemaster.Models
{
    class SM_SYS_Config
    {
        [PrimaryKey]
        public Int64 SysRefId { get; set; }
        public string SysRefCategory { get; set; }
        public string SysRefCode { get; set; }
        /// <summary>
        /// Value is a string, so readers parse it into the type they need.
        /// </summary>
        public string Value { get; set; }
        public Int32? CreateId { get; set; }
        public DateTime? CreateDate { get; set; }
        public Int32? UpdateId { get; set; }
        public DateTime? UpdatedDate { get; set; }
    }
}
